/*
 * Challenge menu listing four content entries. Show opens the popup, shows and resets its scroll
 * view and sets the static labels. Update then rewrites each entry's status line every frame while
 * the popup is visible. The player's stage achievement value gates the entries: dungeon at 30,
 * raid at 40 and tower at 100. The click handlers check the same limits, then either close this
 * popup and open the content or show a one-button message with the required value.
 */
using UnityEngine;

public class ChallengeMgr : NormalPopup<ChallengeMgr>
{
    public UIScrollView _Scroll;
    public UIGrid _Grid;
    public UILabel[] _Label;
    public UILabel[] _ChallengeName;
    public UILabel[] _Entrance;

    public void Show()
    {
        Open();
        _Scroll.gameObject.SetActive(true);
        _Scroll.ResetPosition();
        SetScreen();
    }

    public void SetScreen()
    {
        _Label[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], 883);
        _Label[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[1], 884);
        _Label[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[2], 1494);

        _ChallengeName[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_ChallengeName[0], 885);
        _ChallengeName[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_ChallengeName[1], 912);
        _ChallengeName[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_ChallengeName[2], 521);
        _ChallengeName[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_ChallengeName[3], 1802);
    }

    void Update()
    {
        // Skips the refresh while either singleton is not yet available.
        if (SingleTon<TableMgr>.Instance == null || SingleTon<PlayerMgr>.Instance == null)
            return;

        if (_Visible[0].activeSelf)
        {
            // Below the limit, the line shows the locked message with the required value. At or
            // above it, the line shows the current and maximum dungeon values through another
            // format.
            if (SingleTon<PlayerMgr>.Instance.GetAchievementValue((int)E_Achievement.Stage, 7) < 30)
                _Entrance[0].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Entrance[0], 1764), 30);
            else
                _Entrance[0].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Entrance[0], 886), SingleTon<PlayerMgr>.Instance.GetDungeon(), SingleTon<PlayerMgr>.Instance.GetMaxDungeon());

            if (SingleTon<PlayerMgr>.Instance.GetAchievementValue((int)E_Achievement.Stage, 7) < 40)
                _Entrance[1].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Entrance[1], 1764), 40);
            else
                _Entrance[1].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Entrance[1], 886), SingleTon<PlayerMgr>.Instance.GetChargedItem(2), SingleTon<TableMgr>.Instance.GetChargedItemMax(2));

            if (SingleTon<PlayerMgr>.Instance.GetAchievementValue((int)E_Achievement.Stage, 7) < 100)
                _Entrance[2].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Entrance[2], 1764), 100);
            else
                _Entrance[2].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Entrance[2], 886), SingleTon<PlayerMgr>.Instance.GetTower(), 1);

            // Click_Event checks for this same placeholder text before opening the event content.
            _Entrance[3].text = "COMMINGSOON";
        }
    }

    /// <summary>
    /// Hides the scroll view before the base close. Because it is declared new, it runs only when
    /// called through a ChallengeMgr reference.
    /// </summary>
    public new void Close()
    {        
        _Scroll.gameObject.SetActive(false);
        base.Close();
    }

    public void Click_Help()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        SingleTon<ChallengeHelpMgr>.Instance.Show();
    }

    public void Click_Dungeon()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        // Uses the same stage limit as the dungeon line in Update, so a locked entry shows its
        // requirement instead of opening.
        if (SingleTon<PlayerMgr>.Instance.GetAchievementValue((int)E_Achievement.Stage, 7) >= 30)
        {
            Close();
            SingleTon<DungeonContentMgr>.Instance.Show();
        }
        else
        {
            SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton,
            string.Format(SingleTon<TableMgr>.Instance.GetLanguage(null, 1633), 30));
        }
    }

    public void Click_Raid()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        if (SingleTon<PlayerMgr>.Instance.GetAchievementValue((int)E_Achievement.Stage, 7) >= 40)
        {
            Close();
            SingleTon<RaidContentMgr>.Instance.Show();
        }
        else
        {
            SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton,
            string.Format(SingleTon<TableMgr>.Instance.GetLanguage(null, 1633), 40));
        }
    }

    public void Click_Tower()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        if (SingleTon<PlayerMgr>.Instance.GetAchievementValue((int)E_Achievement.Stage, 7) >= 100)
        {
            Close();
            SingleTon<TowerInfoMgr>.Instance.Show();
        }
        else
        {
            SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton,
            string.Format(SingleTon<TableMgr>.Instance.GetLanguage(null, 1633), 100));
        }
    }

    public void Click_Event()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        // Opens the event content only when the label holds something other than the placeholder
        // text.
        if (_Entrance[3].text != "COMMINGSOON")
        {
            Close();
            SingleTon<EventContentMgr>.Instance.Show();
        }
    }
}
