/*
 * Shows the add-hero prompt for an empty party slot. When pressed, it opens the party and hero
 * list screens with that slot stored as selected.
 */
using UnityEngine;

public class HeroAddItem : MonoBehaviour
{
    public GameObject _Visible;
    public UILabel _Label;
    int _SlotNum;

    public void SetItem(int _SlotNum, int _HeroIDX)
    {
        this._SlotNum = _SlotNum;
        // A negative hero index marks an empty slot, the only case where the prompt shows.
        _Visible.SetActive(_HeroIDX < 0);
        _Label.text = SingleTon<TableMgr>.Instance.GetLanguage(_Label, 532);
    }

    public void Click_Add()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        SingleTon<BottomUIMgr>.Instance.Click_Close();
        // The slot is stored on PartyMgr before its screens are opened.
        SingleTon<PartyMgr>.Instance._Selected = _SlotNum;
        SingleTon<PartyMgr>.Instance.Show(0);
        SingleTon<HeroListMgr>.Instance.Show();

        if(SingleTon<TutorialMgr>.Instance._Visible[0].activeSelf) SingleTon<TutorialMgr>.Instance.Party();
    }
}
