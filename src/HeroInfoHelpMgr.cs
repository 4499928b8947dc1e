/*
 * Help popup with a grade tab and an awaken tab. Show opens it, and SetScreen fills the fifteen
 * labels from the language table, sets every face texture, then selects the grade tab. Each tab
 * handler enables the other tab's button and shows only its own view.
 */
using UnityEngine;

public class HeroInfoHelpMgr : NormalPopup<HeroInfoHelpMgr>
{
    public UILabel[] _Labels;
    public UIButton[] _TabButtons;
    public GameObject[] _TabViews;
    public UITexture[] _Faces;

    int _Selected;

    public void Show ()
    {
        Open();

        SetScreen();
    }

    void SetScreen()
    {
        _Labels[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[0], 115);
        _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], 539);
        _Labels[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[2], 540);
        _Labels[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[3], 1492);
        _Labels[4].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[4], 1493);
        _Labels[5].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[5], 1500);
        _Labels[6].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[6], 1501);
        _Labels[7].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[7], 1502);
        _Labels[8].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[8], 1503);
        _Labels[9].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[9], 1504);
        _Labels[10].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[10], 1505);
        _Labels[11].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[11], 1506);
        _Labels[12].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[12], 1507);
        _Labels[13].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[13], 1508);
        _Labels[14].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[14], 1509);

        // Every face slot gets the same face texture.
        for(int i = 0; i < _Faces.Length; i++)
        {
            _Faces[i].mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("face", 14); //상아
        }

        // The popup always opens on the grade tab, which also plays the click sound on opening.
        Tab_Grade();
    }

    public void Click_Close ()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        Close();
    }

    public void Tab_Grade ()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        _Selected = (int)E_Tab.Grade;

        // The shown tab's button is disabled so it cannot be pressed again while its view is up.
        _TabButtons[(int)E_Tab.Grade].isEnabled = false;
        _TabButtons[(int)E_Tab.Awaken].isEnabled = true;

        _TabViews[(int)E_Tab.Grade].SetActive(true);
        _TabViews[(int)E_Tab.Awaken].SetActive(false);
    }

    public void Tab_Awaken ()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        _Selected = (int)E_Tab.Awaken;

        _TabButtons[(int)E_Tab.Grade].isEnabled = true;
        _TabButtons[(int)E_Tab.Awaken].isEnabled = false;

        _TabViews[(int)E_Tab.Grade].SetActive(false);
        _TabViews[(int)E_Tab.Awaken].SetActive(true);
    }
}
