/*
 * Five-day event popup. A fixed header block shows the event stored at day 0, row 0 of the table,
 * with its own progress bar and reward button, while the scroll list shows the events of the
 * selected day. SetScreen fills the static text, draws the header's reward icon and selects the
 * first day. Update refreshes the header progress, day locks and new-marks every frame. The tab
 * handlers write _Selected, which each EventItem reads to pick its row, then rebuild the scroll
 * list.
 */
using UnityEngine;

public class EventMgr : ScrollPopup<EventMgr>
{	
    public UISprite[] _Tabs;
    public UILabel[] _Labels;
    public UISprite _RewardIcon;
    public UIProgressBar _ProgressBar;
    public UIButton _RewardButton;
    public UISprite _ItemIcon;
    public UITexture _HeroIcon;
    public UISprite _ArtifactIcon;
    public GameObject[] _NewIcons;
    public GameObject[] _Locks;

    /// <summary>
    /// Zero-based selected tab; the table's day number is this plus one.
    /// </summary>
    public int _Selected = 0;

    public void Show()
    {
        Open();
        SetScreen();
    }

    public void SetScreen()
    {
        // New-marks and locks start hidden; Update sets them each frame, but only while
        // GetEventDays() is above zero.
        for(int i = 0 ; i < _NewIcons.Length ; ++i)
        {
            _NewIcons[i].SetActive(false);
        }

        for(int i = 0 ; i < _Locks.Length ; ++i)
        {
            _Locks[i].SetActive(false);
        }

        _Labels[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[0], 215);
        _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], 1462);
        _Labels[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[2], 1463);
        _Labels[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[3], 1464);
        _Labels[4].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[4], 1465);
        _Labels[5].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[5], 1466);

        int _EventIDX = SingleTon<TableMgr>.Instance.GetEventIDX(0, 0);
		
        _Labels[6].text = SingleTon<TableMgr>.Instance.GetEventName(_Labels[6], _EventIDX);
        _Labels[7].text = string.Format(SingleTon<TableMgr>.Instance.GetEventDescription(_Labels[7], _EventIDX), SingleTon<TableMgr>.Instance.GetEventAchivementValue(_EventIDX));
        _Labels[10].text = string.Format("x {0}", SingleTon<TableMgr>.Instance.GetEventRewardCount(_EventIDX));

        UpdateRewardIcon(SingleTon<TableMgr>.Instance.GetEventRewardType(_EventIDX), SingleTon<TableMgr>.Instance.GetEventRewardIDX(_EventIDX));

        _Labels[11].text = string.Format("{0} {1}", SingleTon<TableMgr>.Instance.GetLanguage(_Labels[11], 572), SingleTon<PlayerMgr>.Instance.GetEventEndDate());

        // Ends by selecting day 1, which also plays the click sound and builds the list for that
        // day.
        Tab_Day1();
    }

    void Update()
    {
        // With no event days, or before the singletons exist, the frame is skipped, leaving the
        // header, locks and marks as last set.
        if(SingleTon<TableMgr>.Instance == null || SingleTon<PlayerMgr>.Instance == null || SingleTon<PlayerMgr>.Instance.GetEventDays() <= 0)
        {
            return;
        }
		
        int _EventIDX = SingleTon<TableMgr>.Instance.GetEventIDX(0, 0);
        int _AchivementValue = SingleTon<TableMgr>.Instance.GetEventAchivementValue(_EventIDX);
        // Progress is capped at the target, so the label never shows more than, say, 5 / 5 and the
        // bar never exceeds 1.
        int _Cur = Mathf.Min(SingleTon<PlayerMgr>.Instance.GetEventValueFromIDX(_EventIDX), _AchivementValue);

        _Labels[9].text = string.Format("{0} / {1}", _Cur, _AchivementValue);
        _ProgressBar.value = (float)_Cur / _AchivementValue;

        if(SingleTon<PlayerMgr>.Instance.GetEventCheck(_EventIDX))
        {
            _RewardButton.isEnabled = false;
            _Labels[8].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[8], 1526);
        }
        else
        {
            _RewardButton.isEnabled = _Cur >= _AchivementValue;
            _Labels[8].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[8], 234);
        }
		
        // Lock i shows while the event days are fewer than i + 1. For example, with 2 days, locks
        // 0 and 1 hide and locks 2 onward stay visible.
        for(int i = 0; i < _Locks.Length ; ++i)
        {
            _Locks[i].SetActive(SingleTon<PlayerMgr>.Instance.GetEventDays() < i + 1);
        }
		
        for(int i = 0; i < _NewIcons.Length ; ++i)
        {
            // New-mark i follows GetEventCheckable for day i + 1.
            _NewIcons[i].SetActive(SingleTon<PlayerMgr>.Instance.GetEventCheckable(i + 1));
        }
    }

    public void Click_Close()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        Close();
    }

    public void Tab_Day1 ()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
		
        _Selected = 0;
        UpdateTabSprite();
        // Sets the item count for day _Selected + 1, then rebuilds the list and resets its
        // position. The five tab handlers differ only in the value written to _Selected.
        _DynamicScroll[0].SetCnt(SingleTon<TableMgr>.Instance.GetEventCount(_Selected + 1));
        _DynamicScroll[0].SetList();
        _DynamicScroll[0].PositionReset();
    }

    public void Tab_Day2 ()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        _Selected = 1;
        UpdateTabSprite();
        _DynamicScroll[0].SetCnt(SingleTon<TableMgr>.Instance.GetEventCount(_Selected + 1));
        _DynamicScroll[0].SetList();
        _DynamicScroll[0].PositionReset();
    }

    public void Tab_Day3 ()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        _Selected = 2;
        UpdateTabSprite();
        _DynamicScroll[0].SetCnt(SingleTon<TableMgr>.Instance.GetEventCount(_Selected + 1));
        _DynamicScroll[0].SetList();
        _DynamicScroll[0].PositionReset();
    }

    public void Tab_Day4 ()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        _Selected = 3;
        UpdateTabSprite();
        _DynamicScroll[0].SetCnt(SingleTon<TableMgr>.Instance.GetEventCount(_Selected + 1));
        _DynamicScroll[0].SetList();
        _DynamicScroll[0].PositionReset();
    }

    public void Tab_Day5 ()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        _Selected = 4;
        UpdateTabSprite();
        _DynamicScroll[0].SetCnt(SingleTon<TableMgr>.Instance.GetEventCount(_Selected + 1));
        _DynamicScroll[0].SetList();
        _DynamicScroll[0].PositionReset();
    }

    public void Click_FinalReward()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
		
        int _EventIDX = SingleTon<TableMgr>.Instance.GetEventIDX(0, 0);
		
        // Same claim rule the header button uses in Update: the event is unclaimed and its stored
        // value is at or above the target. Unlike EventItem.Click_Reward, no popup follows.
        if(SingleTon<PlayerMgr>.Instance.GetEventCheck(_EventIDX) == false &&
            SingleTon<PlayerMgr>.Instance.GetEventValueFromIDX(_EventIDX) >= SingleTon<TableMgr>.Instance.GetEventAchivementValue(_EventIDX))
        {
            SingleTon<PlayerMgr>.Instance.CompleteEventCheck(_EventIDX);
        }
    }

    void UpdateTabSprite ()
    {
        for(int i = 0 ; i < _Tabs.Length ; ++i)
        {
            // Tab001 marks the selected tab, Tab002 every other tab.
            _Tabs[i].spriteName = i == _Selected ? "Tab001" : "Tab002";
        }
    }

    void UpdateRewardIcon (int _RewardType, int _RewardIDX)
    {
        // Reward type 0 shows an item sprite, 1 a hero face and 2 an artifact sprite. Type 3 hides
        // all three icons, and any other type leaves them as they were.
        switch(_RewardType)
        {
        case 0:
            _HeroIcon.gameObject.SetActive(false);
            _ItemIcon.gameObject.SetActive(true);
            _ArtifactIcon.gameObject.SetActive(false);
				
            _ItemIcon.spriteName = string.Format("Item{0}", _RewardIDX);
            break;
        case 1:
            _HeroIcon.gameObject.SetActive(true);
            _ItemIcon.gameObject.SetActive(false);
            _ArtifactIcon.gameObject.SetActive(false);
				
            _HeroIcon.mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("face", _RewardIDX);
            break;
        case 2:
            _HeroIcon.gameObject.SetActive(false);
            _ItemIcon.gameObject.SetActive(false);
            _ArtifactIcon.gameObject.SetActive(true);
				
            _ArtifactIcon.spriteName = string.Format("Artifact{0}", _RewardIDX);
            break;
        case 3:
            _HeroIcon.gameObject.SetActive(false);
            _ItemIcon.gameObject.SetActive(false);
            _ArtifactIcon.gameObject.SetActive(false);
				
            break;
        }
    }
}
