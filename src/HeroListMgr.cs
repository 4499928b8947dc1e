/*
 * Shows a scrolling list of hero table indices that the player filters with two popup lists and
 * orders with one of three check buttons. Show fills the labels and popup entries, then calls
 * Reflesh. Each filter or sort change rebuilds the list in two steps. GetList scans the table into
 * _HeroList, then Sorting orders it with HeroCompare and hands it to the dynamic scroll through
 * SetScreen. _Type, _Race and _CheckSel hold the current filter and sort state that these steps
 * share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class HeroListMgr : ScrollPopup<HeroListMgr> {
	public UILabel[] _Label;
	public UIPopupList[] _PopupList;
	public GameObject[] _Check;
	/// <summary>
	/// Index into _Check of the visible check mark and also the mode given to HeroCompare; it
	/// starts at 0, the level order.
	/// </summary>
	int _CheckSel;
	public UILabel[] _CheckLabel;
	public List<int> _HeroList = new List<int>();
	/// <summary>
	/// Filter compared with each hero's table type in GetList; any negative value lets every type
	/// through.
	/// </summary>
	int _Type;
	/// <summary>
	/// Filter compared with each hero's table race; any negative value lets every race through.
	/// </summary>
	int _Race;
	public void Show() {
		Open();
		_Label[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], 538);
		_Label[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[1], 1708);

		// Cleared before adding so repeated Show calls do not stack entries; Change_Type matches
		// the selected text against these same language entries.
		_PopupList[0].Clear();
		_PopupList[0].AddItem(	SingleTon<TableMgr>.Instance.GetLanguage(null, 482) );
		_PopupList[0].AddItem(	SingleTon<TableMgr>.Instance.GetLanguage(null, 483) );
		_PopupList[0].AddItem(	SingleTon<TableMgr>.Instance.GetLanguage(null, 484) );
		_PopupList[0].AddItem(	SingleTon<TableMgr>.Instance.GetLanguage(null, 485) );
		_PopupList[0].value = SingleTon<TableMgr>.Instance.GetLanguage(null, 482);
		
		_PopupList[1].Clear();
		_PopupList[1].AddItem(	SingleTon<TableMgr>.Instance.GetLanguage(null, 473) );
		_PopupList[1].AddItem(	SingleTon<TableMgr>.Instance.GetLanguage(null, 474) );
		_PopupList[1].AddItem(	SingleTon<TableMgr>.Instance.GetLanguage(null, 475) );
		_PopupList[1].AddItem(	SingleTon<TableMgr>.Instance.GetLanguage(null, 476) );
		_PopupList[1].AddItem(	SingleTon<TableMgr>.Instance.GetLanguage(null, 477) );
		_PopupList[1].AddItem(	SingleTon<TableMgr>.Instance.GetLanguage(null, 479) );
		_PopupList[1].value = SingleTon<TableMgr>.Instance.GetLanguage(null, 473);	
		
		_CheckLabel[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_CheckLabel[0], 523);
		_CheckLabel[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_CheckLabel[1], 524);
		_CheckLabel[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_CheckLabel[2], 525);
		
		Reflesh();
	}
	public void Reflesh() {
		// Rebuilds only while the first visible root is active, so a refresh while it is hidden
		// does nothing.
		if(_Visible[0].activeSelf) {
			GetList();
			Sorting();
		}
	}
	void GetList() {
		_HeroList.Clear();	
		// Heroes whose awaken item is negative are skipped outright; the rest are kept when each
		// filter is negative or equals the table value. With _Type 1 and _Race -1, every type-1
		// hero with an awaken item is added in index order.
		for(int j=0; j<SingleTon<TableMgr>.Instance.GetHeroCnt(); j++) {
			if(SingleTon<TableMgr>.Instance.GetAwakenItem(j) < 0)	continue;
			if(_Type < 0 || SingleTon<TableMgr>.Instance.GetType(j) == _Type) {
				if(_Race < 0 || SingleTon<TableMgr>.Instance.GetRace(j) == _Race) {
					_HeroList.Add(j);			
				}
			}
		}	
	}
	void Sorting() {
		// A fresh comparer gets the current mode each time, and SetScreen runs after the sort so
		// the scroll is rebuilt against the new order.
		HeroCompare _Compare = new HeroCompare();
		_Compare._Sorting = _CheckSel;
		_HeroList.Sort( _Compare );
		
		SetScreen();
	}
	public void SetScreen() {
		// The count is set before SetList builds rows, and the position is reset last so each
		// rebuild starts from the reset position.
		_DynamicScroll[0].SetCnt(_HeroList.Count);
		_DynamicScroll[0].SetList();
		_DynamicScroll[0].PositionReset();
	}
	public HeroListItem GetHeroListItem(int _Num) {
		// _Num goes straight to the dynamic scroll's GetItem, and that object must carry a
		// HeroListItem component.
		return _DynamicScroll[0].GetItem(_Num).GetComponent<HeroListItem>();
	}
	public void Click_Close() {
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		Close();
	}
	public void Change_Type() {
		// Maps the selected text back to a type by comparing it with each language entry; text
		// matching none leaves _Type unchanged, and the list is rebuilt either way.
		if(_PopupList[0].value == SingleTon<TableMgr>.Instance.GetLanguage(null, 482)) {
			_Type = -1;
		}
		else if(_PopupList[0].value == SingleTon<TableMgr>.Instance.GetLanguage(null, 483)) {
			_Type = 0;
		}
		else if(_PopupList[0].value == SingleTon<TableMgr>.Instance.GetLanguage(null, 484)) {
			_Type = 1;
		}
		else if(_PopupList[0].value == SingleTon<TableMgr>.Instance.GetLanguage(null, 485)) {
			_Type = 2;
		}
	
		GetList();
		Sorting();
	}
	public void Change_Race() {
		// Same text matching as Change_Type, for race; unmatched text keeps the previous _Race.
		if(_PopupList[1].value == SingleTon<TableMgr>.Instance.GetLanguage(null, 473)) {
			_Race = -1;
		}
		else if(_PopupList[1].value == SingleTon<TableMgr>.Instance.GetLanguage(null, 474)) {
			_Race = 0;
		}
		else if(_PopupList[1].value == SingleTon<TableMgr>.Instance.GetLanguage(null, 475)) {
			_Race = 1;
		}
		else if(_PopupList[1].value == SingleTon<TableMgr>.Instance.GetLanguage(null, 476)) {
			_Race = 2;
		}
		else if(_PopupList[1].value == SingleTon<TableMgr>.Instance.GetLanguage(null, 477)) {
			_Race = 3;
		}
		else if(_PopupList[1].value == SingleTon<TableMgr>.Instance.GetLanguage(null, 478)) {
			_Race = 4;
		}
		else if(_PopupList[1].value == SingleTon<TableMgr>.Instance.GetLanguage(null, 479)) {
			_Race = 5;
		}
		else if(_PopupList[1].value == SingleTon<TableMgr>.Instance.GetLanguage(null, 481)) {
			_Race = 7;
		}
		GetList();
		Sorting();
	}
	public void Click_Level() {
		// The old mark is hidden before the switch so only one _Check object stays active; Sorting
		// reorders the current list without rescanning the table.
		_Check[_CheckSel].SetActive(false);
		_CheckSel = 0;
		_Check[_CheckSel].SetActive(true);
		Sorting();
	}
	public void Click_Grade() {
		_Check[_CheckSel].SetActive(false);
		_CheckSel = 1;
		_Check[_CheckSel].SetActive(true);
		Sorting();
	}
	public void Click_Awaken() {
		_Check[_CheckSel].SetActive(false);
		_CheckSel = 2;
		_Check[_CheckSel].SetActive(true);
		Sorting();
	}
	/// <summary>
	/// Orders hero indices from highest to lowest by the chosen stat, with later keys as
	/// tie-breakers and the index last, so equal heroes keep a fixed ascending order.
	/// </summary>
	public class HeroCompare : IComparer<int> {
		public int _Sorting;
		int _Result;
		public int Compare(int x, int y) {
			switch(_Sorting) {
				default: {
					// Comparing y to x gives descending order: if x has level 10 and y level 5,
					// 5.CompareTo(10) is negative, so x sorts first. Any _Sorting other than 1 or
					// 2 lands here.
					_Result = SingleTon<PlayerMgr>.Instance.GetHeroLv(y).CompareTo(SingleTon<PlayerMgr>.Instance.GetHeroLv(x));
					if(_Result == 0) {
						_Result = x.CompareTo(y);
					}
					return _Result;
				}
				case 1: {
					// Grade mode: player grade, then player level, then table grade, then index.
					_Result = SingleTon<PlayerMgr>.Instance.GetHeroGrade(y).CompareTo(SingleTon<PlayerMgr>.Instance.GetHeroGrade(x));
					if(_Result == 0) {
						_Result = SingleTon<PlayerMgr>.Instance.GetHeroLv(y).CompareTo(SingleTon<PlayerMgr>.Instance.GetHeroLv(x));
					}
					if(_Result == 0) {
						_Result = SingleTon<TableMgr>.Instance.GetGrade(y).CompareTo(SingleTon<TableMgr>.Instance.GetGrade(x));
					}
					if(_Result == 0) {
						_Result = x.CompareTo(y);
					}
					return _Result;
				}
				case 2: {
					// Awaken mode mirrors grade mode, using player awaken, player level and table
					// awaken.
					_Result = SingleTon<PlayerMgr>.Instance.GetHeroAwaken(y).CompareTo(SingleTon<PlayerMgr>.Instance.GetHeroAwaken(x));
					if(_Result == 0) {
						_Result = SingleTon<PlayerMgr>.Instance.GetHeroLv(y).CompareTo(SingleTon<PlayerMgr>.Instance.GetHeroLv(x));
					}
					if(_Result == 0) {
						_Result = SingleTon<TableMgr>.Instance.GetAwaken(y).CompareTo(SingleTon<TableMgr>.Instance.GetAwaken(x));
					}
					if(_Result == 0) {
						_Result = x.CompareTo(y);
					}
					return _Result;
				}
			}
		}
	}
}
