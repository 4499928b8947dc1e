/*
 * Shows the difficulty levels of the raid type chosen in the raid content popup and starts the
 * raid from one of them. RaidDifficultyMgr.Show stores the raid type in _SelectedContent before
 * building the scroll. Each RaidDifficultyItem row reads that shared field both to look up its
 * raid index and to pick its description. Every frame, each row locks or unlocks by comparing a
 * stage achievement value with a fixed level for its difficulty. Entering stores the row's raid
 * index on the player before loading the Raid scene, and closing clears the stored raid type and
 * returns to the raid content popup.
 */
using UnityEngine;

public class RaidDifficultyItem : DynamicScrollItem {
    /// <summary>
    /// Raid index for this row's raid type and difficulty. It is set in SetScreen and handed to the
    /// player on entry.
    /// </summary>
    public int _PlayRaidIDX;
    public UILabel[] _Labels;
    public UIButton _EnterButton;
    
    private void Update() {
        // The achievement value plus one is the level compared with each row's requirement. A
        // value of 199 gives 200, which unlocks row 1 because the check is strictly below 200.
        double _Lv = SingleTon<PlayerMgr>.Instance.GetAchievementValue((int)E_Achievement.Stage, 7) + 1;
        switch(_Num) {
            case 0:
                // Below the required level, the row shows text 595 formatted with that level and
                // uses the sprite that Click_Enter treats as disabled. Rows 1 to 3 repeat this
                // pattern with 200, 500 and 2000.
                if(_Lv < 40) {
                    _Labels[1].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], new int[1] { 595 }), 40);
                    _EnterButton.normalSprite = "Button_006";
                } else {
                    // The unlocked text depends on both the difficulty row and the raid type. A
                    // raid type outside 0 to 2 leaves the previous text in place.
                    switch(SingleTon<RaidDifficultyMgr>.Instance._SelectedContent) {
                        case 0: _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], new int[1] { 916 }); break;
                        case 1: _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], new int[1] { 926 }); break;
                        case 2: _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], new int[1] { 929 }); break;
                    }
                    _EnterButton.normalSprite = "Button_005";
                }
                break;
            case 1:
                if(_Lv < 200) {
                    _Labels[1].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], new int[1] { 595 }), 200);
                    _EnterButton.normalSprite = "Button_006";
                } else {
                    switch(SingleTon<RaidDifficultyMgr>.Instance._SelectedContent) {
                        case 0: _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], new int[1] { 917 }); break;
                        case 1: _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], new int[1] { 927 }); break;
                        case 2: _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], new int[1] { 930 }); break;
                    }
                    _EnterButton.normalSprite = "Button_005";
                }
                break;
            case 2:
                if(_Lv < 500) {
                    _Labels[1].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], new int[1] { 595 }), 500);
                    _EnterButton.normalSprite = "Button_006";
                } else {
                    switch(SingleTon<RaidDifficultyMgr>.Instance._SelectedContent) {
                        case 0: _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], new int[1] { 918 }); break;
                        case 1: _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], new int[1] { 928 }); break;
                        case 2: _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], new int[1] { 931 }); break;
                    }
                    _EnterButton.normalSprite = "Button_005";
                }
                break;
            case 3:
                if(_Lv < 2000) {
                    _Labels[1].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], new int[1] { 595 }), 2000);
                    _EnterButton.normalSprite = "Button_006";
                } else {
                    switch(SingleTon<RaidDifficultyMgr>.Instance._SelectedContent) {
                        case 0: _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], new int[1] { 1655 }); break;
                        case 1: _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], new int[1] { 1656 }); break;
                        case 2: _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], new int[1] { 1657 }); break;
                    }
                    _EnterButton.normalSprite = "Button_005";
                }
                break;
        }
    }
    
    public override void SetScreen() {
        // Reads the raid type from the popup, so it must already be set when the scroll builds its
        // rows.
        _PlayRaidIDX = SingleTon<TableMgr>.Instance.GetRaidIDX(SingleTon<RaidDifficultyMgr>.Instance._SelectedContent, _Num);
        _Labels[0].text = SingleTon<TableMgr>.Instance.GetRaidDifficultyName(_Labels[0], _Num);
        _Labels[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[2], new int[1] { 891 });
    }
    
    public void Click_Enter() {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        // Entry needs both at least one charged item 2 and an unlocked row. The raid index is
        // stored on the player before the scene change is requested.
        if(SingleTon<PlayerMgr>.Instance.GetChargedItem(2) > 0 && _EnterButton.normalSprite == "Button_005") {
            SingleTon<BottomUIMgr>.Instance.Click_Close();
            SingleTon<PlayerMgr>.Instance._PlayRaidIDX = _PlayRaidIDX;
            SingleTon<SystemMgr>.Instance.MoveScene("Raid", false);
        }
    }
}

public class RaidDifficultyMgr : ScrollPopup<RaidDifficultyMgr> {
    public UILabel[] _Labels;
    public int _SelectedContent = -1;
    
    public void Show(int _ContentType) {
        // Stored before SetList so that each row's SetScreen sees the new raid type when it looks
        // up its raid index.
        _SelectedContent = _ContentType;
        Open();
        // The row count comes from the table per raid type, while the item's Update only handles
        // rows 0 to 3.
        _DynamicScroll[0].SetCnt(SingleTon<TableMgr>.Instance.GetRaidDifficultyCnt(_SelectedContent));
        _DynamicScroll[0].SetList();
        _DynamicScroll[0].PositionReset();
        this.SetScreen();
    }
    
    private void Update() {
        if(_Visible[0].activeSelf) {
            _Labels[2].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Labels[2], new int[1] { 886 }), SingleTon<PlayerMgr>.Instance.GetChargedItem(2), SingleTon<TableMgr>.Instance.GetChargedItemMax(2));
        }
    }
    
    public void SetScreen() {
        switch(_SelectedContent) {
            case 0:
                _Labels[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[0], new int[1] { 65 });
                _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], new int[1] { 913 });
                break;
            case 1:
                _Labels[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[0], new int[1] { 66 });
                _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], new int[1] { 914 });
                break;
            case 2:
                _Labels[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[0], new int[1] { 67 });
                _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], new int[1] { 915 });
                break;
        }
        _Labels[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[3], new int[1] { 890 });
    }
    
    public new void Close() {
        // Reset to -1 so no stale raid type remains. RaidContentMgr keeps its own copy for
        // reopening.
        _SelectedContent = -1;
        base.Close();
    }
    
    public void Click_Close() {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        this.Close();
        SingleTon<RaidContentMgr>.Instance.Show();
    }
}
