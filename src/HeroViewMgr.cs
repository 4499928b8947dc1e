/*
 * Shows every hero with an awaken item, grouped into three sections by the table's awaken value
 * and filtered by two popup lists. GetList sorts heroes into the three lists of _HeroList. The
 * SetScreen coroutine destroys the previous rows and builds each section from 2 down to 0: a
 * header, then rows of five. GetListCnt and GetListHero read the lists by section and position,
 * and _Type and _Race hold the filter, negative meaning off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class HeroViewMgr : NormalPopup<HeroViewMgr> {
	public UIScrollView _UIScrollView;
	public UITable _Table;
	public UILabel _TitleLabel;
	public UIPopupList[] _PopupList;
	/// <summary>
	/// One list per awaken value 0, 1 and 2; the lists are created in Start, so GetList must not
	/// run before it.
	/// </summary>
	public List<int>[] _HeroList = new List<int>[3];
	/// <summary>
	/// Every header and row made by CreatePrefab, kept so they can be destroyed on rebuild and on
	/// close.
	/// </summary>
	List<GameObject> _HeroViewItem = new List<GameObject>();
	public int _Type;
	public int _Race;
	/// <summary>
	/// Scratch reference reused by CreatePrefab for each object it sets up.
	/// </summary>
	GameObject _Obj;
	void Start() {
		for(int i=0; i<_HeroList.Length; i++) {
			_HeroList[i] = new List<int>();
		}
	}
	public void Show() {
		Open();
		_TitleLabel.text = SingleTon<TableMgr>.Instance.GetLanguage(_TitleLabel, 1749);

		_PopupList[0].Clear();
		_PopupList[0].AddItem(	SingleTon<TableMgr>.Instance.GetLanguage(null, 482)	);
		_PopupList[0].AddItem(	SingleTon<TableMgr>.Instance.GetLanguage(null, 483)	);
		_PopupList[0].AddItem(	SingleTon<TableMgr>.Instance.GetLanguage(null, 484)	);
		_PopupList[0].AddItem(	SingleTon<TableMgr>.Instance.GetLanguage(null, 485)	);
		_PopupList[0].value = SingleTon<TableMgr>.Instance.GetLanguage(null, 482);
		
		_PopupList[1].Clear();
		_PopupList[1].AddItem(	SingleTon<TableMgr>.Instance.GetLanguage(null, 473));
		_PopupList[1].AddItem(	SingleTon<TableMgr>.Instance.GetLanguage(null, 474));
		_PopupList[1].AddItem(	SingleTon<TableMgr>.Instance.GetLanguage(null, 475));
		_PopupList[1].AddItem(	SingleTon<TableMgr>.Instance.GetLanguage(null, 476));
		_PopupList[1].AddItem(	SingleTon<TableMgr>.Instance.GetLanguage(null, 477));
		_PopupList[1].AddItem(	SingleTon<TableMgr>.Instance.GetLanguage(null, 479));
		_PopupList[1].value = SingleTon<TableMgr>.Instance.GetLanguage(null, 473);	
		
		// Started by name; the coroutine rebuilds rows from the current contents of _HeroList.
		StartCoroutine("SetScreen");
	}
	// 캐싱하지 않고, 새로 만들어 세팅
	IEnumerator SetScreen() {
		for(int i=0; i<_HeroViewItem.Count; i++) {
			// Destroy only takes effect at the end of the frame, so the coroutine waits before
			// Reposition, by which time the old rows are gone and the new ones are children of the
			// table.
			Destroy(_HeroViewItem[i]);	
		}		
		_HeroViewItem.Clear();
		CreatePrefab(2);
		CreatePrefab(1);
		CreatePrefab(0);
		yield return new WaitForEndOfFrame();
		_Table.Reposition();		
		// A second wait lets the repositioned layout settle before the scroll view resets to its
		// bounds.
		yield return new WaitForEndOfFrame();
		_UIScrollView.ResetPosition();
	}
	/// <summary>
	/// Builds one section: a ScrollObj0 header, one ScrollObj1 row per full group of five heroes,
	/// plus one for a remainder. With 12 heroes, 12/5 gives rows 0 and 1 and 12%5 = 2 adds row 2;
	/// 10 heroes add no extra row; 0 heroes give only the header.
	/// </summary>
	void CreatePrefab(int _Num) {
		_Obj = SingleTon<ResourceMgr>.Instance.GetPrefab("ScrollObj", 0);
		_Obj.transform.parent = _Table.transform;
		// Scale is reset to one after reparenting so the object keeps its prefab size under the
		// table.
		_Obj.transform.localScale = Vector3.one;
		_Obj.GetComponent<ScrollObj0>().SetObj(_Num);
		_HeroViewItem.Add(_Obj);
		for(int i=0; i<_HeroList[_Num].Count/5; i++) {
			_Obj = SingleTon<ResourceMgr>.Instance.GetPrefab("ScrollObj", 1);
			_Obj.transform.parent = _Table.transform;
			_Obj.transform.localScale = Vector3.one;
			_Obj.GetComponent<ScrollObj1>().SetObj(_Num, i);
			_HeroViewItem.Add(_Obj);
		}
		if(_HeroList[_Num].Count%5 > 0) {
			_Obj = SingleTon<ResourceMgr>.Instance.GetPrefab("ScrollObj", 1);
			_Obj.transform.parent = _Table.transform;
			_Obj.transform.localScale = Vector3.one;
			_Obj.GetComponent<ScrollObj1>().SetObj(_Num, _HeroList[_Num].Count/5);
			_HeroViewItem.Add(_Obj);
		}
	}
	void GetList() {
		_HeroList[0].Clear();
		_HeroList[1].Clear();
		_HeroList[2].Clear();
		for(int j=0; j<SingleTon<TableMgr>.Instance.GetHeroCnt(); j++) {
			if(SingleTon<TableMgr>.Instance.GetAwakenItem(j) < 0)	continue;
			if(_Type < 0 || SingleTon<TableMgr>.Instance.GetType(j) == _Type) {
				if(_Race < 0 || SingleTon<TableMgr>.Instance.GetRace(j) == _Race) {
					// The table awaken value picks the section, so it must be 0, 1 or 2 for any
					// hero that passes the filters.
					_HeroList[SingleTon<TableMgr>.Instance.GetAwaken(j)].Add(j);
				}
			}
		}
	}
	public int GetListCnt(int _Num) {
		return _HeroList[_Num].Count;
	}
	public int GetListHero(int _Num, int _Cnt) {
		return _HeroList[_Num][_Cnt];
	}
	public void Click_Close() {
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		// Rows are destroyed before Close so a later rebuild starts from an empty table.
		for(int i=0; i<_HeroViewItem.Count; i++) {
			Destroy(_HeroViewItem[i]);	
		}		
		_HeroViewItem.Clear();
		
		Close();
	}
	public void Change_Type() {
		// Same text-to-value matching as the list popup; unmatched text keeps the old _Type, and
		// both lists and rows are rebuilt.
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
		StartCoroutine("SetScreen");
	}
	public void Change_Race() {
		// Unmatched text keeps the old _Race; the lists and rows are rebuilt either way.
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
		StartCoroutine("SetScreen");
	}
}
