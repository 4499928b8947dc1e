/*
 * Shows ranking lists in a tabbed scroll popup. RankingMgr keeps each row in eight parallel lists
 * that SetRanking appends to together. Each RankingItem reads the same _Num index from all of them
 * to fill in its rank, score, level with name, and up to four hero faces. Choosing a tab clears
 * the lists and the player's own row, then asks NetworkMgr.SelectRanking for that tab's ranking.
 * SetScroll sizes the scroll from the number of stored rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RankingItem : DynamicScrollItem {
    public UILabel[] _Label;
    public UITexture[] _Texture;
    
    public override void SetScreen() {
        _Label[0].text = SingleTon<RankingMgr>.Instance._RankList[_Num].ToString();
        _Label[1].text = SingleTon<RankingMgr>.Instance._ScoreList[_Num].ToString();
        // The stored level is shown plus one, so 0 displays as LV1.
        _Label[2].text = "LV" + (SingleTon<RankingMgr>.Instance._LvList[_Num] + 1) + " " + SingleTon<RankingMgr>.Instance._NameList[_Num];

        // A negative hero index clears that slot's face instead of loading one.
        if(SingleTon<RankingMgr>.Instance._H_IDX0List[_Num] >= 0) {
            _Texture[0].mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("face", SingleTon<RankingMgr>.Instance._H_IDX0List[_Num]);
        } else {
            _Texture[0].mainTexture = null;
        }
        if(SingleTon<RankingMgr>.Instance._H_IDX1List[_Num] >= 0) {
            _Texture[1].mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("face", SingleTon<RankingMgr>.Instance._H_IDX1List[_Num]);
        } else {
            _Texture[1].mainTexture = null;
        }
        if(SingleTon<RankingMgr>.Instance._H_IDX2List[_Num] >= 0) {
            _Texture[2].mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("face", SingleTon<RankingMgr>.Instance._H_IDX2List[_Num]);
        } else {
            _Texture[2].mainTexture = null;
        }
        if(SingleTon<RankingMgr>.Instance._H_IDX3List[_Num] >= 0) {
            _Texture[3].mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("face", SingleTon<RankingMgr>.Instance._H_IDX3List[_Num]);
        } else {
            _Texture[3].mainTexture = null;
        }
    }
}

public class RankingMgr : ScrollPopup<RankingMgr> {
    public UISprite[] _Tab;
    /// <summary>
    /// Index of the highlighted tab. It keeps its value between openings, and each tab handler
    /// resets that tab's sprite before moving to the new one.
    /// </summary>
    public int _Selected;
    /// <summary>
    /// Which tab Show opens with. 0 opens the first tab and SC_RANKTYPE.COLOSSEUM_MYSCORE opens the
    /// third, while any other value selects no tab and sends no request.
    /// </summary>
    public int _Show;
    public UILabel[] _Labels;
    public UILabel[] _MyLabels;
    public UITexture[] _MyHero;
    
    /// <summary>
    /// Parallel row lists: index i in each list describes the same row, so all eight must keep
    /// equal lengths.
    /// </summary>
    public List<int> _RankList = new List<int>();
    public List<int> _ScoreList = new List<int>();
    public List<int> _LvList = new List<int>();
    public List<string> _NameList = new List<string>();
    public List<int> _H_IDX0List = new List<int>();
    public List<int> _H_IDX1List = new List<int>();
    public List<int> _H_IDX2List = new List<int>();
    public List<int> _H_IDX3List = new List<int>();

    public void Show(int _Show) {
        this._Show = _Show;
        Open();
        this.SetScreen();
    }
    
    public void SetScreen() {
        _Labels[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[0], new int[1] { 114 });
        _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], new int[1] { 1527 });
        _Labels[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[2], new int[1] { 16 });
        _Labels[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[3], new int[1] { 209 });
        _Labels[4].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[4], new int[1] { 502 });
        _Labels[5].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[5], new int[1] { 1528 });
        _Labels[7].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[7], new int[1] { 1529 });
        switch(_Show) {
            case 0:
                Tab_Ranking0();
                break;
            case SC_RANKTYPE.COLOSSEUM_MYSCORE:
                Tab_Ranking2();
                break;
        }
    }

    public void Click_Close() {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        // The lists are cleared on close, so a later Show starts with no rows.
        ResetScroll();
        this.Close();
    }
    
    public void Tab_Ranking0() {
        _Labels[6].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[6], new int[1] { 16 });
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        // The old tab gets the Tab002 sprite before _Selected changes, then the new one gets
        // Tab001, so only one tab is highlighted.
        _Tab[_Selected].spriteName = "Tab002";
        this._Selected = 0;
        _Tab[_Selected].spriteName = "Tab001";
        // Clearing comes before the request, so rows for the new tab are not appended to those of
        // the old one.
        this.ResetScroll();
        SingleTon<NetworkMgr>.Instance.SelectRanking(_Selected);
    }

    public void Tab_Ranking1() {
        _Labels[6].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[6], new int[1] { 209 });
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        _Tab[_Selected].spriteName = "Tab002";
        this._Selected = 1;
        _Tab[_Selected].spriteName = "Tab001";
        this.ResetScroll();
        SingleTon<NetworkMgr>.Instance.SelectRanking(_Selected);
    }
    
    public void Tab_Ranking2() {
        _Labels[6].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[6], new int[1] { 1934 });
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        _Tab[_Selected].spriteName = "Tab002";
        this._Selected = 2;
        _Tab[_Selected].spriteName = "Tab001";
        this.ResetScroll();
        SingleTon<NetworkMgr>.Instance.SelectRanking(_Selected);
    }

    /// <summary>
    /// Appends one row to all eight lists at once, which keeps them the same length.
    /// </summary>
    public void SetRanking(int _Rank, int _Score, int _Lv, string _Name, int _H_IDX0, int _H_IDX1, int _H_IDX2, int _H_IDX3) {
        _RankList.Add(_Rank);
        _ScoreList.Add(_Score);
        _LvList.Add(_Lv);
        _NameList.Add(_Name);
        _H_IDX0List.Add(_H_IDX0);
        _H_IDX1List.Add(_H_IDX1);
        _H_IDX2List.Add(_H_IDX2);
        _H_IDX3List.Add(_H_IDX3);
    }

    public void SetScroll() {
        // Only _RankList's count sizes the scroll, so rows must be added through SetRanking before
        // this call.
        _DynamicScroll[0].SetCnt(_RankList.Count);
        _DynamicScroll[0].SetList();
        _DynamicScroll[0].PositionReset();
    }

    public void ResetScroll() {
        _RankList.Clear();
        _ScoreList.Clear();
        _LvList.Clear();
        _NameList.Clear();
        _H_IDX0List.Clear();
        _H_IDX1List.Clear();
        _H_IDX2List.Clear();
        _H_IDX3List.Clear();

        _MyLabels[0].text = string.Empty;
        _MyLabels[1].text = string.Empty;
        _MyLabels[2].text = string.Empty;
        _MyHero[0].mainTexture = null;
        _MyHero[1].mainTexture = null;
        _MyHero[2].mainTexture = null;
        _MyHero[3].mainTexture = null;
        // A zero count followed by SetList leaves the scroll with no rows, so no row reads the
        // cleared lists.
        _DynamicScroll[0].SetCnt(0);
        _DynamicScroll[0].SetList();
    }
}
