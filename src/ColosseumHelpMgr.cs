/*
 * Colosseum help popup with a rules tab and a rewards tab. Show opens it, and SetScreen then fills
 * the localized titles, the rank names and a fixed table of rank values before switching to the
 * rules tab. Each tab method disables the button of the tab it shows, so that button cannot be
 * pressed again while its view is visible.
 */
using UnityEngine;

public class ColosseumHelpMgr : NormalPopup<ColosseumHelpMgr>
{
    public UILabel[] _Labels;
    public UIButton[] _TabButtons;
    public GameObject[] _TabViews;
    public UILabel[] _RankName;
    public UILabel[] _RankValue;

    int _Selected;

    public void Show()
    {
        Open();
        SetScreen();
    }

    void SetScreen()
    {
        _Labels[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[0], 507);
        _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], 1498);
        _Labels[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[2], 1499);
        _Labels[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[4], 1525);
        _Labels[4].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[4], 1524);
        // Rank names come from consecutive language IDs, so entry i uses 1510 + i; for example,
        // _RankName[3] gets text 1513.
        for (int i = 0; i < _RankName.Length; i++)
        {
            _RankName[i].text = SingleTon<TableMgr>.Instance.GetLanguage(_RankName[i], 1510 + i);
        }
        // Fourteen values are written by fixed index, so _RankValue needs at least 14 elements or
        // this throws IndexOutOfRangeException.
        _RankValue[0].text = "3500";
        _RankValue[1].text = "3000";
        _RankValue[2].text = "2500";
        _RankValue[3].text = "2000";
        _RankValue[4].text = "1500";
        _RankValue[5].text = "1200";
        _RankValue[6].text = "1000";
        _RankValue[7].text = "800";
        _RankValue[8].text = "700";
        _RankValue[9].text = "600";
        _RankValue[10].text = "500";
        _RankValue[11].text = "400";
        _RankValue[12].text = "200";
        _RankValue[13].text = "100";

        // Every opening lands on the rules tab, and because Tab_Rule plays the click sound,
        // opening the popup plays it as well.
        Tab_Rule();
    }

    public void Click_Close()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        Close();
    }

    public void Tab_Rule()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        _Selected = 0;
        _TabButtons[0].isEnabled = false;
        _TabButtons[1].isEnabled = true;
        _TabViews[0].SetActive(true);
        _TabViews[1].SetActive(false);
    }

    public void Tab_Reward()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        _Selected = 1;
        _TabButtons[0].isEnabled = true;
        _TabButtons[1].isEnabled = false;
        _TabViews[0].SetActive(false);
        _TabViews[1].SetActive(true);
    }
}
