/*
 * Lists the raid types in a scroll popup and passes the chosen one to the difficulty popup.
 * RaidContentMgr sizes the scroll from the table's raid type count, and each RaidContentItem row,
 * keyed by its _Num, shows that raid's name, description and boss image. The popup and its rows
 * both refresh every frame from charged item 2. The popup shows the current count over the
 * maximum. Each row shows either a full text or a countdown and swaps its button sprite, which
 * Click_Enter then reads back as the enabled state.
 */
using UnityEngine;

public class RaidContentItem : DynamicScrollItem {
    public UILabel[] _Labels;
    public UISprite _Image;
    public UIButton _Button;
    
    private void Update() {
        if(this.gameObject.activeSelf) {
            if(SingleTon<PlayerMgr>.Instance.GetChargedItem(2) >= SingleTon<TableMgr>.Instance.GetChargedItemMax(2)) {
                _Labels[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[2], new int[1] { 891 });
            } else {
                // The remaining time is the table's charge interval plus the gap between the last
                // charge time and now. With an interval of 600, a last charge at 1000 and now at
                // 1300, 600 + (1000 - 1300) = 300 is passed to GetDateTime.
                _Labels[2].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Labels[2], new int[1] { 1658 }), SingleTon<SystemMgr>.Instance.GetDateTime(SingleTon<TableMgr>.Instance.GetChargedItemTime(2) + (SingleTon<PlayerMgr>.Instance.GetChargedTime(2) - SingleTon<SystemMgr>.Instance.GetTimestamp()), DateTimeType.CHARGE));
            }
            
            if(SingleTon<PlayerMgr>.Instance.GetChargedItem(2) > 0) {
                _Button.normalSprite = "Button_005";
            } else {
                _Button.normalSprite = "Button_006";
            }
        }
    }
    
    public override void SetScreen() {
        _Labels[0].text = SingleTon<TableMgr>.Instance.GetRaidName(_Labels[0], _Num);
        switch(_Num) {
            case 0:
                _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], new int[1] { 913 });
                break;
            case 1:
                _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], new int[1] { 914 });
                break;
            case 2:
                _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], new int[1] { 915 });
                break;
        }
        _Image.spriteName = string.Format("Boss_Image{0}", _Num);
    }
    
    public void Click_Enter() {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        // The sprite set in Update is the only gate here, so a row can be entered whenever charged
        // item 2 is above zero.
        if(_Button.normalSprite == "Button_005") {
            SingleTon<RaidContentMgr>.Instance.SelectContents(_Num);
        }
    }
}

public class RaidContentMgr : ScrollPopup<RaidContentMgr> {
    public UILabel[] _Labels;
    private int _SelectedContent = -1;
    
    public void Show() {
        Open();
        this.SetScreen();
    }
    
    private void Update() {
        if(_Visible[0].activeSelf) {
            _Labels[2].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Labels[2], new int[1] { 886 }), SingleTon<PlayerMgr>.Instance.GetChargedItem(2), SingleTon<TableMgr>.Instance.GetChargedItemMax(2));
        }
    }
    
    public void SetScreen() {
        _DynamicScroll[0].SetCnt(SingleTon<TableMgr>.Instance.GetRaidTypeCnt());
        _DynamicScroll[0].SetList();
        _DynamicScroll[0].PositionReset();
        
        _Labels[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[0], new int[1] { 912 });
        _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], new int[1] { 1083 });
        _Labels[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[3], new int[1] { 890 });
    }
    
    public new void Close() {
        base.Close();
    }
    
    public void Click_Close() {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        this.Close();
        SingleTon<ChallengeMgr>.Instance.Show();
    }
    
    /// <summary>
    /// A negative argument, which is the default, keeps the previously stored choice, so the
    /// difficulty popup can be reopened for the same raid type. The stored value starts at -1.
    /// </summary>
    public void SelectContents(int _ContentsNum = -1) {
        if(_ContentsNum >= 0) {
            _SelectedContent = _ContentsNum;
        }
        this.Close();
        SingleTon<RaidDifficultyMgr>.Instance.Show(_SelectedContent);
    }
}
