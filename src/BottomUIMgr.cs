/*
 * Runs the bottom menu bar: five tab buttons, a sliding background, a gear rotation and hero
 * buttons refreshed every frame. A tab click closes every panel the bar manages and reverses the
 * previous tab's tween. It then plays the new tab's button, background and gear tweens forward.
 * BottomBackgroundEnd runs when the background tween ends and opens the panel for _SelectedButton
 * once the bar is up. _Show lets OpenBottomUIWithOutShow raise the bar once without a panel, and
 * _ShowState records whether the bar last finished up or down.
 */
using UnityEngine;

public class BottomUIMgr: NormalPopup<BottomUIMgr>
{
    public UILabel[] _Label;
    public TweenScale[] _BottomButton;
    public TweenPosition _BottomBackground;
    public TweenRotation _BigGear;
    public Transform[] _SmallGear;

    public HeroBtn[] _HeroBtn;

    /// <summary>
    /// Current tab, 0 to 4. Click_Close also uses it to pick which button tween to reverse.
    /// </summary>
    private int _SelectedButton;
    public enum ShowState { Up, Down }
    private ShowState _ShowState = ShowState.Down;
    /// <summary>
    /// When false, the next forward end of the background tween skips opening a panel and sets this
    /// back to true.
    /// </summary>
    private bool _Show = true;

    public ShowState GetShowState()
    {
        return _ShowState;
    }

    public void Show()
    {
        Open();
        SetScreen();
    }

    /// <summary>
    /// Refreshes the hero buttons each frame, but only while a UnitMgr exists.
    /// </summary>
    void Update()
    {
        if (SingleTon<UnitMgr>.Instance != null)
        {
            for (int i = 0; i < _HeroBtn.Length; i++)
            {
                _HeroBtn[i].SkillOnOff();
                _HeroBtn[i].CheckHP();
            }
        }
    }

    public void SetScreen()
    {
        _Label[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], 9);
        _Label[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[1], 11);
        _Label[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[2], 12);
        _Label[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[3], 883);
        _Label[4].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[4], 502);

        // The listed scenes hide every tab. Elsewhere the first four tabs are always shown, and
        // the fifth only when the player's resurrection count is above zero.
        switch (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name)
        {
            // 던전, 레이드, 콜로세움, 타워, 이벤트
            case "Raid":
            case "Dungeon":
            case "Colosseum":
            case "Tower":
            case "Event":
                {
                    for (int i = 0; i < _BottomButton.Length; i++)
                    {
                        _BottomButton[i].gameObject.SetActive(false);
                    }
                }
                break;
            default:
                {
                    _BottomButton[0].gameObject.SetActive(true);
                    _BottomButton[1].gameObject.SetActive(true);
                    _BottomButton[2].gameObject.SetActive(true);
                    _BottomButton[3].gameObject.SetActive(true);
                    _BottomButton[4].gameObject.SetActive(SingleTon<PlayerMgr>.Instance.GetResurrection() > 0);
                }
                break;
        }

        // Binds each hero button to its position index.
        for (int i = 0; i < _HeroBtn.Length; i++)
        {
            _HeroBtn[i].SetHeroBtn(i);
        }
    }

    public void Close()
    {
        base.Close();
    }

    public void BottomBackgroundEnd()
    {
        // The tween direction tells whether the background finished rising (Forward) or dropping
        // (Reverse).
        switch (_BottomBackground.direction)
        {
            case AnimationOrTween.Direction.Forward:
                {
                    if (_Show)
                    {
                        // Tab index maps to panel: 0 hero and fairy, 1 challenge, 2 equipment, 3
                        // resurrection, 4 colosseum info.
                        switch (_SelectedButton)
                        {
                            case 0: SingleTon<HeroAndFairyMgr>.Instance.Show(); break;
                            case 1: SingleTon<ChallengeMgr>.Instance.Show(); break;
                            case 2: SingleTon<EquipMgr>.Instance.Show(); break;
                            case 3: SingleTon<ResurrectionMgr>.Instance.Show(); break;
                            case 4: SingleTon<ColosseumInfoMgr>.Instance.Show(); break;
                        }
                    }
                    else
                    {
                        _Show = true;
                    }

                    _ShowState = ShowState.Up;
                }
                break;
            case AnimationOrTween.Direction.Reverse:
                {
                    _ShowState = ShowState.Down;
                }
                break;
        }
    }

    public void Click_Close()
    {
        // Reverses the tab that is still selected, so callers must run this before they change
        // _SelectedButton.
        _BottomButton[_SelectedButton].PlayReverse();
        // Closes every panel reachable from the bar, including those opened from inside the
        // challenge panel, so switching tabs leaves no older panel open.
        SingleTon<HeroAndFairyMgr>.Instance.Close();
        SingleTon<EquipMgr>.Instance.Close();
        SingleTon<ResurrectionMgr>.Instance.Close();
        SingleTon<ChallengeMgr>.Instance.Close();
        SingleTon<DungeonContentMgr>.Instance.Close();
        SingleTon<DungeonDifficultyMgr>.Instance.Close();
        SingleTon<RaidContentMgr>.Instance.Close();
        SingleTon<RaidDifficultyMgr>.Instance.Close();
        SingleTon<EventContentMgr>.Instance.Close();
        SingleTon<ColosseumInfoMgr>.Instance.Close(); 
        SingleTon<TowerInfoMgr>.Instance.Close();
        SingleTon<OpponentListMgr>.Instance.Close();
        _BottomBackground.PlayReverse();
        _BigGear.PlayReverse();
    }

    /// <summary>
    /// Raises the bar to tab _Num with the same tweens as a click. Because _Show is false,
    /// BottomBackgroundEnd skips opening the panel.
    /// </summary>
    public void OpenBottomUIWithOutShow(int _Num)
    {
        _Show = false;
        _SelectedButton = _Num;
        _BottomButton[_SelectedButton].PlayForward();
        _BottomBackground.PlayForward();
        _BigGear.PlayForward();
    }

    public void Click_Hero()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        // During the tutorial, advances the tutorial steps tied to the hero tab before switching.
        if (SingleTon<TutorialMgr>.Instance._Visible[0].activeSelf)
        {
            SingleTon<TutorialMgr>.Instance.PartyB();
            SingleTon<TutorialMgr>.Instance.Fairy();
            SingleTon<TutorialMgr>.Instance.Party();
            SingleTon<TutorialMgr>.Instance.LvUp();
        }

        Click_Close();
        _SelectedButton = 0;
        _BottomButton[_SelectedButton].PlayForward();
        _BottomBackground.PlayForward();
        _BigGear.PlayForward();
    }

    public void Click_Challenge()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        Click_Close();
        _SelectedButton = 1;
        _BottomButton[_SelectedButton].PlayForward();
        _BottomBackground.PlayForward();
        _BigGear.PlayForward();

        // Here the tutorial steps run after the tab switch, unlike the hero and equipment tabs.
        if (SingleTon<TutorialMgr>.Instance._Visible[0].activeSelf)
        {
            SingleTon<TutorialMgr>.Instance.Dungeon();
            SingleTon<TutorialMgr>.Instance.Raid();
        }
    }

    public void Click_Equip()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        if (SingleTon<TutorialMgr>.Instance._Visible[0].activeSelf)
        {
            SingleTon<TutorialMgr>.Instance.Raid();
        }

        Click_Close();
        _SelectedButton = 2;
        _BottomButton[_SelectedButton].PlayForward();
        _BottomBackground.PlayForward();
        _BigGear.PlayForward();
    }

    public void Click_Resurrection()
    {
        if (SingleTon<TutorialMgr>.Instance._Visible[0].activeSelf)
        {
            SingleTon<TutorialMgr>.Instance.ResurrectionB();
            SingleTon<TutorialMgr>.Instance.Resurrection();
        }

        SingleTon<SystemMgr>.Instance._FX[0].Play();
        Click_Close();
        _SelectedButton = 3;
        _BottomButton[_SelectedButton].PlayForward();
        _BottomBackground.PlayForward();
        _BigGear.PlayForward();
    }

    public void Click_Colosseum()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        Click_Close();
        _SelectedButton = 4;
        _BottomButton[_SelectedButton].PlayForward();
        _BottomBackground.PlayForward();
        _BigGear.PlayForward();
    }
}
