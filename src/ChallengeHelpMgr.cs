/*
 * Help popup with two tabs. Show opens it, fills the labels and selects the first tab. Each tab
 * handler plays the click sound, disables its own button, enables the other one and shows only its
 * own view.
 */
using UnityEngine;

public class ChallengeHelpMgr : NormalPopup<ChallengeHelpMgr>
{
    public UILabel[] _Labels;
    public UIButton[] _TabButtons;
    public GameObject[] _TabViews;

    private int _Selected;

    public void Show()
    {
        Open();
        SetScreen();
    }

    private void SetScreen()
    {
        _Labels[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[0], 1494); //도움말
        _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], 885); //던전
        _Labels[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[2], 912); //레이드
        _Labels[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[3], 1495);
        _Labels[4].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[4], 1496);

        // Tab_Dungeon plays the click sound, so opening the popup also plays it.
        Tab_Dungeon();
    }

    public void Click_Close()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        Close();
    }

    public void Tab_Dungeon()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        _Selected = 0;
        // Disabling the current tab's button marks it as selected and keeps it from being clicked
        // again.
        _TabButtons[0].isEnabled = false;
        _TabButtons[1].isEnabled = true;
        _TabViews[0].SetActive(true);
        _TabViews[1].SetActive(false);
    }

    public void Tab_Raid()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        _Selected = 1;
        _TabButtons[0].isEnabled = true;
        _TabButtons[1].isEnabled = false;
        _TabViews[0].SetActive(false);
        _TabViews[1].SetActive(true);
    }
}
