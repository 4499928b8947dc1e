/*
 * Popup that opens with a one-row scroll list and fills four labels from language text, one of
 * them formatted with the player's charged event-play count; closing it returns to ChallengeMgr's
 * screen.
 */
using UnityEngine;

public class EventContentMgr : ScrollPopup<EventContentMgr>
{	
    public UILabel[] _Labels;
	
    public void Show()
    {
        Open();
		
        _DynamicScroll[0].SetCnt(1);
        _DynamicScroll[0].SetList();
        _DynamicScroll[0].PositionReset();
		
        SetScreen();
    }

    public void SetScreen ()
    {
        _Labels[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[0], 1802);
        _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], 1803);
        // Slot {0} gets the charged EVENT_PLAY count and slot {1} the constant 1.
        _Labels[2].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Labels[2], 886), SingleTon<PlayerMgr>.Instance.GetChargedItem(SC_CHARGETYPE.EVENT_PLAY), 1);
        _Labels[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[3], 890);
    }

    public new void Close()
    {
        base.Close();
    }

    public void Click_Close()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        Close();
        SingleTon<ChallengeMgr>.Instance.Show();
    }
}
