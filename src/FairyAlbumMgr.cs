/*
 * Opens the fairy album popup and sizes its scroll to the table's fairy count, reset to the top,
 * with each row filled by FairyAlbumItem.
 */
using UnityEngine;

public class FairyAlbumMgr : ScrollPopup<FairyAlbumMgr> {
    public UILabel _Label;

    public void Show() {
        Open();
        SetScreen();
    }

    private void SetScreen() {
        _Label.text = SingleTon<TableMgr>.Instance.GetLanguage(_Label, new int[] { 85 });

        _DynamicScroll[0].SetCnt(SingleTon<TableMgr>.Instance.GetFairyAlbumCount());
        _DynamicScroll[0].SetList();
        _DynamicScroll[0].PositionReset();
    }

    public void Close() {
        base.Close();
    }

    public void Click_Close() {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        Close();
    }
}
