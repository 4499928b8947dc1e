/*
 * Drives the hero-and-fairy popup. SetScreen fills each party slot's level-up and add items, sums
 * attack, defense and HP over the filled slots, and writes the fairy's level, cost and reward
 * labels. Update runs every frame: it enables the fairy level-up button and calls UpdateFairyWork.
 * On the first frame with PlayerMgr._CheckTime set, that pays the gold earned while away, plus a
 * stage jump after a resurrection; afterwards it runs the repeating fairy work cycle with its
 * countdown label and gauge. _Up is the level step shared by the cost label, the button check and
 * Click_FairyLvUp.
 */
using UnityEngine;

public class HeroAndFairyMgr : NormalPopup<HeroAndFairyMgr>
{
    public HeroLVUPItem[] _HeroLvUpItems;
    public HeroAddItem[] _HeroAddItems;
    public UITexture _FairyPortrait;
    

    public UILabel[] _Labels;
    /// <summary>
    /// False until the offline payout has run; it is reset whenever _CheckTime is false, so the
    /// payout runs again the next time that flag turns true.
    /// </summary>
    bool _OffineGoldReceived;

    public UIProgressBar _FairyWorkGage;
    public UIButton _FairyLvUpButton;
    public UIButton _PartyButton;
    

    /// <summary>
    /// Level-up step, cycled by Click_Up through 1, 10 and 100.
    /// </summary>
    [SerializeField]
    int _Up = 1;
    
    public void Show()
    {
        Open();
        SetScreen();
    }

    public void SetScreen()
    {
        double totalATK = 0;
        double totalDEF = 0;
        double totalHP = 0;

        for(int i = 0; i < _HeroLvUpItems.Length; i++)
        {
            int heroIDX = SingleTon<PlayerMgr>.Instance.GetHeroSlot(i);
            _HeroLvUpItems[i].SetItem(i, heroIDX);
            _HeroAddItems[i].SetItem(i, heroIDX);

            // Empty slots have a negative index and add nothing to the totals.
            if(heroIDX >= 0)
            {
                int heroLv = SingleTon<PlayerMgr>.Instance.GetHeroLv(heroIDX);

                totalATK += SingleTon<TableMgr>.Instance.GetTotalATK(heroIDX, heroLv);
                totalDEF += SingleTon<TableMgr>.Instance.GetTotalDEF(heroIDX, heroLv);
                totalHP += SingleTon<TableMgr>.Instance.GetTotalHP(heroIDX, heroLv);
            }
        }

        int fairyIDX = SingleTon<PlayerMgr>.Instance.GetFairy();
        int fairyLv = SingleTon<PlayerMgr>.Instance.GetFairyLv();
        double fairyLvUpCost = SingleTon<PlayerMgr>.Instance.GetFairyLvUpCost(_Up);
        double fairyReward = SingleTon<PlayerMgr>.Instance.GetFairyReward();

        _FairyPortrait.mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("fairyS", fairyIDX); 

        _Labels[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[0], 84);
        _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], 518);
        _Labels[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[2], 85);
        _Labels[3].text = string.Format("+{0} LV ▶", _Up);
        _Labels[4].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[4], 529);
        _Labels[5].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Labels[5], 30), SingleTon<PlayerMgr>.Instance.GetFairyTime(), SingleTon<SystemMgr>.Instance.GetDoubleString(fairyReward));

        // The stored fairy level is zero-based, so level 0 shows as "Lv. 1".
        _Labels[7].text = string.Format("Lv. {0}", fairyLv + 1);

        // At max level the cost label shows a language text instead of a cost.
        if(fairyLv == SingleTon<TableMgr>.Instance.GetFairyMaxLv())
        {
            _Labels[8].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[8], 8);
        }

        else
        {
            _Labels[8].text = SingleTon<SystemMgr>.Instance.GetDoubleString(fairyLvUpCost);
        }

        _Labels[9].text = SingleTon<SystemMgr>.Instance.GetDoubleString(totalATK);
        _Labels[10].text = SingleTon<SystemMgr>.Instance.GetDoubleString(totalDEF);
        _Labels[11].text = SingleTon<SystemMgr>.Instance.GetDoubleString(totalHP);
    }

    public new void Close()
    {
        base.Close();
    }

    void Update()
    {
        // The button needs the time flag, enough gold for the current _Up step, and a fairy below
        // max level; failing any of these disables it.
        if
        (
            SingleTon<PlayerMgr>.Instance._CheckTime &&
            SingleTon<PlayerMgr>.Instance.GetFairyLvUpCost(_Up) <= SingleTon<PlayerMgr>.Instance.GetResource((int)E_Resource.Gold) &&
            !SingleTon<PlayerMgr>.Instance.GetFairyIsMaxLv()
        )
        {
            _FairyLvUpButton.isEnabled = true;
        }

        else
        {
            _FairyLvUpButton.isEnabled = false;
        }

        UpdateFairyWork();
    }

    void UpdateFairyWork()
    {
        if (!SingleTon<PlayerMgr>.Instance._CheckTime)
        {
            _OffineGoldReceived = false;
            return;
        }

        int fairyLv = SingleTon<PlayerMgr>.Instance.GetFairyLv();

        // A negative level means no fairy, so no work is tracked.
        if(fairyLv < 0) return;

        double fairyWorkTime = SingleTon<PlayerMgr>.Instance.GetFairyWorkTime();
        
        // Seconds since the current work cycle started; totalSec is the length of one cycle.
        double elapsedSec = SingleTon<SystemMgr>.Instance.GetTimestamp() - fairyWorkTime;
        double totalSec = SingleTon<PlayerMgr>.Instance.GetFairyTime();

        int totalItem = 0;   
        int maxStage = 0;

        if(!_OffineGoldReceived)
        {
            // Without a StageMgr the flag stays false, and the payout is tried again on a later
            // frame.
            if(SingleTon<StageMgr>.Instance != null)
            {
                // A zero start time means no cycle was running, so nothing is paid and the next
                // frame starts one.
                if(fairyWorkTime != 0)
                {
                    // Gold scales with the share of a cycle that passed: a reward of 1000, a 3600
                    // s cycle and 7200 s away give 2000.
                    double gold = SingleTon<PlayerMgr>.Instance.GetFairyReward() * (elapsedSec / totalSec);
                    SingleTon<PlayerMgr>.Instance.AddResource((int)E_Resource.Gold, gold, true);
                    SingleTon<PlayerMgr>.Instance.StartFairyWork();

                    //환생 이후일 때 오프라인 점프업 보상
                    if(SingleTon<PlayerMgr>.Instance.GetResurrection() > 0)
                    {

                        //영웅 전체 합산 레벨에 따른 건너뛸 스테이지 수
                        for(int i = 0; i < 3; i++) totalItem += SingleTon<PlayerMgr>.Instance.GetHeroLvInSlot(i) + 1;
                        // The sum of slot levels (each plus 1) sets a per-step stage count,
                        // multiplied by one step per 2400 s away, with time capped at 21600 s (9
                        // steps). Each factor is truncated separately. Example: a sum of 600 gives
                        // 600/1800*30 = 10, and 7200 s gives 3 steps, so 30 stages.
                        totalItem = (int)(totalItem / 1800f * 30f) * (int)(Mathf.Clamp((float)elapsedSec, 0, 21600) / 2400f);
                        
                        //요정 레벨에 따른 최대 스테이지 검사
                        maxStage = (SingleTon<PlayerMgr>.Instance.GetFairyLv() + 1) * 
                            (SingleTon<PlayerMgr>.Instance.GetAchievementValue((int)E_Achievement.Stage, 7) + 1) / (SingleTon<TableMgr>.Instance.GetFairyMaxLv() + 1) - 1;
                        // maxStage grows with fairy level under integer division: fairy level 4 of
                        // max 9 with achievement value 199 gives 5*200/10-1 = 99. The jump is cut
                        // so the stage does not pass maxStage, which can leave it at zero or
                        // below.
                        if(SingleTon<PlayerMgr>.Instance.GetStageFull() + totalItem > maxStage) totalItem = maxStage - SingleTon<PlayerMgr>.Instance.GetStageFull();
                    }

                    //오프라인 보상 알려주기
                    if(totalItem > 0) 
                    {
                        // totalItem is above 0 only when a stage jump was granted; the message
                        // then shows the range from the next stage to the stage after the jump.
                        SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 527, string.Format(SingleTon<TableMgr>.Instance.GetLanguage(null, 528), 
                        SingleTon<SystemMgr>.Instance.GetDateTime(elapsedSec, 2), SingleTon<SystemMgr>.Instance.GetDoubleString(gold), 
                        SingleTon<PlayerMgr>.Instance.GetStageFull() + 1, SingleTon<PlayerMgr>.Instance.GetStageFull() + 1 + totalItem), (int)E_ResourceType.Item, (int)E_Resource.Gold, gold, 0);

                        // The mail count is one per full 1800 s away, with time capped at 21600 s:
                        // 7200 s sends 4.
                        SingleTon<NetworkMgr>.Instance.InsertMail(0, 0, 
                        (int)E_ResourceType.Item, (int)DB_Item.Season_Jump, (int)(Mathf.Clamp((float)elapsedSec, 0, 21600) / 1800f));

                        SingleTon<PlayerMgr>.Instance.AddStage(true, totalItem);
                        SingleTon<StageMgr>.Instance.MoveStageScene();
                    }
                    else SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 527, string.Format(SingleTon<TableMgr>.Instance.GetLanguage(null, 528), 
                        SingleTon<SystemMgr>.Instance.GetDateTime(elapsedSec, 2), SingleTon<SystemMgr>.Instance.GetDoubleString(gold), 
                        SingleTon<PlayerMgr>.Instance.GetStageFull() + 1, SingleTon<PlayerMgr>.Instance.GetStageFull() + 1), (int)E_ResourceType.Item, (int)E_Resource.Gold, gold, 0);           
                }

                // Set even when nothing was paid, so the offline branch runs once per _CheckTime
                // period.
                _OffineGoldReceived = true;
            }            
        }

        else 
        {
            // For the ongoing cycle: start one if none is running; otherwise pay the full reward
            // each time a cycle completes, then restart it.
            if(SingleTon<PlayerMgr>.Instance.GetFairyWorkTime() == 0) SingleTon<PlayerMgr>.Instance.StartFairyWork();

            else
            {
                if(elapsedSec >= totalSec)
                {
                    SingleTon<PlayerMgr>.Instance.AddResource((int)E_Resource.Gold, SingleTon<PlayerMgr>.Instance.GetFairyReward(), true);
                    SingleTon<PlayerMgr>.Instance.StartFairyWork();
                }

                // Remaining seconds are truncated and shown as hh:mm with at least an hour left,
                // mm:ss with at least a minute, else 0:ss; 3725 s shows "01:02".
                System.TimeSpan convertedTime = new System.TimeSpan(0, 0, 0, (int)(totalSec - elapsedSec));

                if(convertedTime.Hours > 0) _Labels[6].text = string.Format("{0:00}:{1:00}", convertedTime.Hours, convertedTime.Minutes);
                else if(convertedTime.Minutes > 0) _Labels[6].text = string.Format("{0:00}:{1:00}", convertedTime.Minutes, convertedTime.Seconds);
                else _Labels[6].text = string.Format("0:{0:00}", convertedTime.Seconds);


                // The gauge fills from 0 to 1 over one cycle.
                _FairyWorkGage.value = (float)elapsedSec / (float)totalSec;
            }
        }
    }

    public void Click_FairyLvUp()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        double cost = SingleTon<PlayerMgr>.Instance.GetFairyLvUpCost(_Up);

        // UseResource reports whether the gold was spent; only then are the levels added and the
        // labels refreshed.
        if (SingleTon<PlayerMgr>.Instance.UseResource((int)E_Resource.Gold, cost))
        {    
            SingleTon<PlayerMgr>.Instance.AddFairyLv(_Up);
            SetScreen();
        }

        // The tutorial step runs whether or not the level-up succeeded.
        if(SingleTon<TutorialMgr>.Instance._Visible[0].activeSelf) SingleTon<TutorialMgr>.Instance.Fairy();
    }

    public void Click_FairyAlbum()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        SingleTon<FairyAlbumMgr>.Instance.Show();
    }

    public void Click_Party()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        SingleTon<BottomUIMgr>.Instance.Click_Close();
        SingleTon<PartyMgr>.Instance.Show(0);

        if(SingleTon<TutorialMgr>.Instance._Visible[0].activeSelf)
        {
            SingleTon<TutorialMgr>.Instance.PartyB();
            SingleTon<TutorialMgr>.Instance.Party();
        }
    }

    public void ResetUp()
    {
        _Up = 1;
    }

    public int GetUp()
    {
        return _Up;
    }

    public void Click_Up()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        // Cycles 1 to 10 to 100 and back to 1; any other value set in the inspector stays as it
        // is.
        switch(_Up)
        {
            case   1 : _Up = 10     ; break;
            case  10 : _Up = 100    ; break;
            case 100 : _Up = 1      ; break;
        }

        // While the tutorial is showing, the step is forced to 10 whatever the cycle gave.
        if(SingleTon<TutorialMgr>.Instance._Visible[0].activeSelf)
        {
            _Up = 10;
            SingleTon<TutorialMgr>.Instance.LvUp();
        }
        
        // Refreshes so the cost and step labels match the new step.
        SetScreen();
    }
}
