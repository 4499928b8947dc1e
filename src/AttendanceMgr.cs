/*
 * Attendance popup: Show opens it, sets the title and a header built from the attendance count
 * plus one, and hands each board cell its own index, so cell i shows day i's reward and status.
 */
using UnityEngine;

public class AttendanceMgr : NormalPopup<AttendanceMgr>
{
    public UILabel[] _Labels;
    public AttendanceItem[] _AttendanceItem;

    public void Show()
    {
        Open();
        SetScreen();
    }

    public void SetScreen()
    {
        _Labels[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[0], 804);
        // An attendance count of 0 fills the format with 1.
        _Labels[1].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], 805), SingleTon<PlayerMgr>.Instance.GetAttendance() + 1);

        for (int i = 0; i < _AttendanceItem.Length; i++)
        {
            _AttendanceItem[i].SetItem(i);
        }
    }

    public void Click_Close()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        Close();
    }
}
