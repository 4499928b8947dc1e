/*
 * Runs the store popup, which has a menu screen and a tab screen. Show opens it, empties the
 * scroll of the previously used menu, then either draws the menu screen for a negative menu or
 * jumps straight to a menu and tab. ShowStoreTab stores _Menu, sets up the tab buttons for that
 * menu and selects a tab; ChangeTab sets _Tab and fills _DynamicScroll[_Menu] with that tab's row
 * count. The row items read _Menu and _Tab back through the singleton to find their table entries,
 * and a coroutine keeps the currency display current.
 */
using System.Collections;
using UnityEngine;

public class StoreMgr : ScrollPopup<StoreMgr> {
    public UILabel[] _Label;
    public UISprite _Sprite;
    public GameObject[] _Store;
    public GameObject _BtnBack;
    public UIButton[] _Button;

    public UILabel[] _LabelTab;

    /// <summary>
    /// _Menu picks the list (0 normal, 1 daily, 2 achievement) and indexes _DynamicScroll; _Tab is
    /// the tab inside it, set before the rows are rebuilt.
    /// </summary>
    [HideInInspector] public int _Menu;
    [HideInInspector] public int _Tab;

    public void Show(int _Menu, int _Tab) {
        Open();

        // This uses this._Menu, the menu from the previous visit, not the parameter, so the old
        // list is emptied before anything new is drawn.
        _DynamicScroll[this._Menu].SetCnt(0);
        _DynamicScroll[this._Menu].SetList();
        _DynamicScroll[this._Menu].PositionReset();

        if (_Menu < 0) {
            SetScreen();
        }
        else {
            ShowStoreTab(_Menu, _Tab);
        }
    }
    private void SetScreen() {
        // Stopping first keeps a single refresh chain when SetScreen runs again from Click_Back.
        StopCoroutine("SetResource");
        StartCoroutine("SetResource");

        _Label[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], 553);

        _Label[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[2],  2113);
        _Label[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[3],  2114);
        _Label[4].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[4],  2115);
        _Label[5].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[5],  2116);
        _Label[6].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[6],  2117);
        _Label[7].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[7],  2118);

        _Store[0].SetActive(true);
        _Store[1].SetActive(false);
        _BtnBack.SetActive(false);
    }
    private IEnumerator SetResource() {
        // Tab 5 shows resource 9 with the event coin icon; every other tab shows resource 1 with
        // the diamond icon.
        if (_Tab == 5) {
            _Sprite.spriteName = "Event_coin";
            _Label[1].text = string.Format("{0:n0}", SingleTon<PlayerMgr>.Instance.GetResource(9));
        }
        else {
            _Sprite.spriteName = "UI_Diamond";
            _Label[1].text = string.Format("{0:n0}", SingleTon<PlayerMgr>.Instance.GetResource(1));
        }

        // After 0.025 seconds the coroutine starts itself again by name, which is why it is
        // stopped by name in SetScreen.
        yield return new WaitForSeconds(0.025f);

        StartCoroutine("SetResource");
    }

    /********** Button **********/

    public void Click_Back() {
        SingleTon<SystemMgr>.Instance._FX[ 0].Play();

        // Only the current menu's list is emptied before returning to the menu screen.
        _DynamicScroll[_Menu].SetCnt(0);
        _DynamicScroll[_Menu].SetList();
        _DynamicScroll[_Menu].PositionReset();

        SetScreen();
    }
    public void Click_Close() {
        SingleTon<SystemMgr>.Instance._FX[ 0].Play();
        Close();
    }

    public void Click_StoreMenu0() {
        SingleTon<SystemMgr>.Instance._FX[ 0].Play();
        ShowStoreTab(0, 0);
    }
    public void Click_StoreMenu1() {
        SingleTon<SystemMgr>.Instance._FX[ 0].Play();
        ShowStoreTab(1, 0);
    }
    public void Click_StoreMenu2() {
        SingleTon<SystemMgr>.Instance._FX[ 0].Play();
        ShowStoreTab(2, 0);
    }
    private void ShowStoreTab(int _Menu, int _Tab) {
        this._Menu = _Menu;

        switch (_Menu) {
            case 0: SetStoreNormal() ; break;
            case 1: SetStoreDaily() ; break;
            case 2: SetStoreAchieve() ; break;
        }

        // Tab values outside 0 to 5 select nothing, leaving _Tab and the list as they were.
        switch (_Tab) {
            case 0: Click_Tab0() ; break;
            case 1: Click_Tab1() ; break;
            case 2: Click_Tab2() ; break;
            case 3: Click_Tab3() ; break;
            case 4: Click_Tab4() ; break;
            case 5: Click_Tab5() ; break;
        }

        _Store[0].SetActive(false);
        _Store[1].SetActive(true);
        _BtnBack.SetActive(true);
    }
    private void SetStoreNormal() {
        for (int i=0 ; i<_Button.Length ; i++) {
            // Only as many tab buttons as the table count are shown; for example with a count of
            // 2, buttons 0 and 1 stay on and the rest are hidden.
            _Button[i].gameObject.SetActive(i < SingleTon<TableMgr>.Instance.GetStore_NormalCnt());
        }
        _LabelTab[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_LabelTab[0], 554);
        _LabelTab[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_LabelTab[1],  61);
        _LabelTab[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_LabelTab[2],  60);
        _LabelTab[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_LabelTab[3], 556);
        _LabelTab[4].text = SingleTon<TableMgr>.Instance.GetLanguage(_LabelTab[4], 555);
        _LabelTab[5].text = SingleTon<TableMgr>.Instance.GetLanguage(_LabelTab[5], 215);
    }
    private void SetStoreDaily() {
        for (int i=0 ; i<_Button.Length ; i++) {
            _Button[i].gameObject.SetActive(i < SingleTon<TableMgr>.Instance.GetStore_DailyCnt());
        }
        // Only the first tab label is set; the other labels keep earlier text, and their buttons
        // are hidden when the count is 1.
        _LabelTab[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_LabelTab[0], 2120);
    }
    private void SetStoreAchieve() {
        for (int i=0 ; i<_Button.Length ; i++) {
            _Button[i].gameObject.SetActive(i < SingleTon<TableMgr>.Instance.GetStore_AchieveCnt());
        }
        _LabelTab[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_LabelTab[0], 2124);
        _LabelTab[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_LabelTab[1], 2125);
    }

    public void Click_Tab0() { ChangeTab(0); }
    public void Click_Tab1() { ChangeTab(1); }
    public void Click_Tab2() { ChangeTab(2); }
    public void Click_Tab3() { ChangeTab(3); }
    public void Click_Tab4() { ChangeTab(4); }
    public void Click_Tab5() { ChangeTab(5); }
    private void ChangeTab(int _Selected) {
        SingleTon<SystemMgr>.Instance._FX[ 0].Play();

        // The old tab's button is set to Tab002 before _Tab changes and the new one gets Tab001,
        // so the highlight moves to the chosen tab.
        _Button[_Tab].normalSprite = "Tab002";
        _Tab = _Selected;
        _Button[_Tab].normalSprite = "Tab001";

        switch (_Menu) {
            // The row count comes from the current menu's table for this tab; a menu outside 0 to
            // 2 keeps the previous count.
            case 0: _DynamicScroll[_Menu].SetCnt(SingleTon<TableMgr>.Instance.GetStore_NormalTabCnt(_Tab)); break;
            case 1: _DynamicScroll[_Menu].SetCnt(SingleTon<TableMgr>.Instance.GetStore_DailyTabCnt(_Tab)); break;
            case 2: _DynamicScroll[_Menu].SetCnt(SingleTon<TableMgr>.Instance.GetStore_AchieveTabCnt(_Tab)); break;
        }

        // SetList rebuilds the rows after _Tab is updated, so each row's SetScreen reads the new
        // tab; PositionReset then returns the scroll to its start.
        _DynamicScroll[_Menu].SetList();
        _DynamicScroll[_Menu].PositionReset();
    }
}
