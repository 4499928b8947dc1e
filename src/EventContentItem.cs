/*
 * Event entry row: Update refreshes the button every frame from the event-play charges, showing
 * the enter text when a charge is available and a recharge countdown otherwise. Click_Enter moves
 * to the Event scene only in the available state.
 */
using UnityEngine;

public class EventContentItem : DynamicScrollItem
{
    public UILabel[] _Labels;
    public UIButton _Button;

    void Update()
    {
        if(SingleTon<PlayerMgr>.Instance.GetChargedItem(SC_CHARGETYPE.EVENT_PLAY) > 0)
        {
            _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], 891);
            _Button.normalSprite = "Button_005";
        }
        else
        {
            // Remaining time is the recharge interval plus the last charge time minus now,
            // formatted as a charge countdown.
            _Labels[1].text = SingleTon<SystemMgr>.Instance.GetDateTime(SingleTon<TableMgr>.Instance.GetChargedItemTime(SC_CHARGETYPE.EVENT_PLAY) + (SingleTon<PlayerMgr>.Instance.GetChargedTime(SC_CHARGETYPE.EVENT_PLAY) - SingleTon<SystemMgr>.Instance.GetTimestamp()), DateTimeType.CHARGE);
            _Button.normalSprite = "Button_006";
        }
    }

    public override void SetScreen()
    {
        switch(_Num)
        {
            case (int)SC_EVENTS.COINMINE:
                _Labels[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[0], 1804);
                break;
        }
    }

    public void Click_Enter()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        // The sprite that Update set serves as the availability check.
        if(_Button.normalSprite == "Button_005")
        {
            SingleTon<BottomUIMgr>.Instance.Click_Close();
            SingleTon<SystemMgr>.Instance.MoveScene("Event", false);
        }
    }
}
