/*
 * One row of the event list. SetScreen works out which event table row it shows, then sets its
 * name, description and reward icon. Update re-reads the player's progress every frame to refresh
 * the counter, the progress bar and the reward button. The row comes from EventMgr's selected tab
 * plus this item's scroll index, so EventMgr._Selected has to be set before the list builds its
 * items.
 */
using UnityEngine;

public class EventItem : DynamicScrollItem
{
    public UILabel[] _Labels;
    public UIProgressBar _ProgressBar;
    public UIButton _RewardButton;
    public UISprite _ItemIcon;
    public UITexture _HeroIcon;
	public UISprite _ArtifactIcon;
    public UISprite _ExpIcon;

    /// <summary>
    /// Cached by SetScreen; Update and Click_Reward both act on whichever event the last SetScreen
    /// picked.
    /// </summary>
    private int _EventIDX;
    private int _AchivementValue;

    public override void SetScreen()
    {
        // The day argument is one-based: tab 0 selected in EventMgr asks for day 1, and _Num picks
        // the row within that day.
        _EventIDX = SingleTon<TableMgr>.Instance.GetEventIDX(SingleTon<EventMgr>.Instance._Selected + 1, _Num);

        _AchivementValue = SingleTon<TableMgr>.Instance.GetEventAchivementValue(_EventIDX);

        _Labels[0].text = SingleTon<TableMgr>.Instance.GetEventName(_Labels[0], _EventIDX);
        _Labels[1].text = string.Format(SingleTon<TableMgr>.Instance.GetEventDescription(_Labels[1], _EventIDX), _AchivementValue);
        // Starts at 0; Update overwrites it with the real count on the next frame.
        _Labels[2].text = string.Format("{0} / {1}", 0, _AchivementValue);

        // Reward type shows exactly one of the four icons: 0 an item sprite, 1 a hero face
        // texture, 2 an artifact sprite, 3 the exp icon, 4 a fixed chest sprite on the item icon.
        // Any other value hides all four and leaves the count label unchanged.
        switch (SingleTon<TableMgr>.Instance.GetEventRewardType(_EventIDX))
        {
        case 0:
            if(SingleTon<TableMgr>.Instance.GetEventRewardIDX(_EventIDX) == (int)ResourceID.Gold)
            {
                _Labels[4].text = string.Format("x {0}", SingleTon<SystemMgr>.Instance.GetDoubleString(SingleTon<TableMgr>.Instance.GetEventRewardCount(_EventIDX)));
            }
            else
            {
                _Labels[4].text = string.Format("x {0}", SingleTon<TableMgr>.Instance.GetEventRewardCount(_EventIDX));
            }
			
            _HeroIcon.gameObject.SetActive(false);
            _ItemIcon.gameObject.SetActive(true);
            _ArtifactIcon.gameObject.SetActive(false);
            _ExpIcon.gameObject.SetActive(false);
				
            _ItemIcon.spriteName = string.Format("Item{0}", SingleTon<TableMgr>.Instance.GetEventRewardIDX(_EventIDX));
            break;
        case 1:
            _Labels[4].text = string.Format("x {0}", SingleTon<TableMgr>.Instance.GetEventRewardCount(_EventIDX));

            _HeroIcon.gameObject.SetActive(true);
            _ItemIcon.gameObject.SetActive(false);
            _ArtifactIcon.gameObject.SetActive(false);
            _ExpIcon.gameObject.SetActive(false);
				
            _HeroIcon.mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("face", SingleTon<TableMgr>.Instance.GetEventRewardIDX(_EventIDX));
            break;
        case 2:
            _Labels[4].text = string.Format("x {0}", SingleTon<TableMgr>.Instance.GetEventRewardCount(_EventIDX));

            _HeroIcon.gameObject.SetActive(false);
            _ItemIcon.gameObject.SetActive(false);
            _ArtifactIcon.gameObject.SetActive(true);
            _ExpIcon.gameObject.SetActive(false);
				
            _ArtifactIcon.spriteName = string.Format("Artifact{0}", SingleTon<TableMgr>.Instance.GetEventRewardIDX(_EventIDX));
            break;
        case 3:
            _Labels[4].text = string.Format("x {0}", SingleTon<TableMgr>.Instance.GetEventRewardCount(_EventIDX));

            _HeroIcon.gameObject.SetActive(false);
            _ItemIcon.gameObject.SetActive(false);
            _ArtifactIcon.gameObject.SetActive(false);
            _ExpIcon.gameObject.SetActive(true);
				
            break;
        case 4:
            _Labels[4].text = string.Format("x {0}", SingleTon<TableMgr>.Instance.GetEventRewardCount(_EventIDX));
			
            _HeroIcon.gameObject.SetActive(false);
            _ItemIcon.gameObject.SetActive(true);
            _ArtifactIcon.gameObject.SetActive(false);
            _ExpIcon.gameObject.SetActive(false);
				
            _ItemIcon.spriteName = "TreasureChest_01";
            break;
        default:
            _HeroIcon.gameObject.SetActive(false);
            _ItemIcon.gameObject.SetActive(false);
            _ArtifactIcon.gameObject.SetActive(false);
            _ExpIcon.gameObject.SetActive(false);
            break;
        }
    }

    void Update ()
    {
        if(SingleTon<TableMgr>.Instance == null || SingleTon<PlayerMgr>.Instance == null)
        {
            return;
        }

        int _AchivementType = SingleTon<TableMgr>.Instance.GetEventAchivementType(_EventIDX);
        int _AchivementValue = SingleTon<TableMgr>.Instance.GetEventAchivementValue(_EventIDX);

        int _Cur = SingleTon<PlayerMgr>.Instance.GetEventValueFromType(_AchivementType);

        // For achievement types 11, 14 and 7 the shown count is the stored value plus one, capped
        // at the target. For example, stored 2 with target 3 shows 3 / 3 and enables the button.
        // Other types cap the stored value alone.
        switch(_AchivementType)
        {
        case 11:
        case 14:
        case 7:
            _Cur = Mathf.Min(_Cur + 1, _AchivementValue);
            break;
        default:
            _Cur = Mathf.Min(_Cur, _AchivementValue);
            break;
        }

        bool _EventCheck = SingleTon<PlayerMgr>.Instance.GetEventCheck(_EventIDX);
        _Labels[2].text = string.Format("{0} / {1}", _Cur, _AchivementValue);
        _ProgressBar.value = (float)_Cur / _AchivementValue;

        // A claimed event disables the button and swaps its caption. Otherwise the button is
        // enabled only once the displayed count reaches the target.
        if(SingleTon<PlayerMgr>.Instance.GetEventCheck(_EventIDX))
        {
            _RewardButton.isEnabled = false;
            _Labels[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[3], 1526);
        }
        else
        {
            _RewardButton.isEnabled = _Cur >= _AchivementValue;
            _Labels[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[3], 234);
        }
    }

    public void Click_Reward ()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        // The guard reads the stored value through GetEventValueFromIDX rather than the type-based
        // value Update displays. A passing check marks the event claimed with CompleteEventCheck,
        // then opens a one-button popup.
        if(SingleTon<PlayerMgr>.Instance.GetEventCheck(_EventIDX) == false &&
            SingleTon<PlayerMgr>.Instance.GetEventValueFromIDX(_EventIDX) >= SingleTon<TableMgr>.Instance.GetEventAchivementValue(_EventIDX))
        {
            SingleTon<PlayerMgr>.Instance.CompleteEventCheck(_EventIDX);
            SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, 1642);
        }
    }
}
