using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The inventory: its list rows (InventoryItem) draw entry _Num of the parallel arrays _ItemType
/// (0 artifact, 1 hero piece, 2 and 3 currencies), _ItemIDX and _ItemAlarm. _New lights the HUD's
/// inventory badge.
/// </summary>
public class InventoryMgr : ScrollPopup<InventoryMgr>
{
	[HideInInspector]
	public int[] _ItemType;
	[HideInInspector]
	public int[] _ItemIDX;
	[HideInInspector]
	public bool[] _ItemAlarm;
	[HideInInspector]
	public bool _New;

	public UILabel[] _Label;
	public UISprite[] _Tab;
	public UIButton[] _Button;

	// The tab: 0 artifacts, 1 items.
	private int _Selected;
	private int _SelectItem = -1;

	/// <summary>
	/// The badge: an artifact lies unequipped while an equip slot is free.
	/// </summary>
	void Update()
	{
		_New = false;

		if (!GetFreeSlot())
			return;

		for (int i = 0; i < SingleTon<PlayerMgr>.Instance.GetArtifactCnt(); i++)
		{
			if (SingleTon<PlayerMgr>.Instance.GetArtifactEquip(SingleTon<PlayerMgr>.Instance.GetArtifactIDX(i)) == 0)
				_New = true;
		}
	}

	bool GetFreeSlot()
	{
		return SingleTon<EquipMgr>.Instance.GetArtifactIDXCnt() <= SingleTon<EquipMgr>.Instance.GetSlotCnt();
	}

	public void Show()
	{
		Open();
		_SelectItem = -1;
		SetScreen();
	}

	/// <summary>
	/// Rebuilds the current tab's list: the artifacts by grade and awaken, or the items of
	/// Table/Item the player has.
	/// </summary>
	public void SetScreen()
	{
		_Label[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], 6050);
		_Label[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[1], 69);
		_Label[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[2], 6051);
		_Tab[0].spriteName = (_Selected == 0 ? "Tab001" : "Tab002");
		_Tab[1].spriteName = (_Selected == 1 ? "Tab001" : "Tab002");

		List<int> _List = new List<int>();

		if (_Selected == 0)
		{
			for (int i = 0; i < SingleTon<PlayerMgr>.Instance.GetArtifactCnt(); i++)
				_List.Add(SingleTon<PlayerMgr>.Instance.GetArtifactIDX(i));

			_List.Sort(new ArtifactMgr.ArtifactCompare());
		}
		else
		{
			for (int i = 0; i < SingleTon<TableMgr>.Instance.GetItemCnt(); i++)
			{
				if (SingleTon<PlayerMgr>.Instance.GetResource(SingleTon<TableMgr>.Instance.GetItemIDX(i)) > 0)
					_List.Add(SingleTon<TableMgr>.Instance.GetItemIDX(i));
			}
		}

		_ItemType = new int[_List.Count];
		_ItemIDX = _List.ToArray();
		_ItemAlarm = new bool[_List.Count];

		for (int i = 0; i < _List.Count; i++)
		{
			if (_Selected == 0)
				_ItemAlarm[i] = (SingleTon<PlayerMgr>.Instance.GetArtifactEquip(_List[i]) == 0 && GetFreeSlot());
			else
				_ItemType[i] = SingleTon<TableMgr>.Instance.GetItemType(_List[i]);
		}

		_DynamicScroll[0].SetCnt(_List.Count);
		_DynamicScroll[0].SetList();

		SelectItem(_SelectItem < _List.Count ? _SelectItem : -1);
	}

	void SelectTab(int _Num)
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		_Selected = _Num;
		_SelectItem = -1;
		SetScreen();
		_DynamicScroll[0].PositionReset();
	}

	public void Tab_Artifact()
	{
		SelectTab(0);
	}

	public void Tab_Item()
	{
		SelectTab(1);
	}

	/// <summary>
	/// Selects entry _Num of the list; -1 selects nothing. An artifact offers equip or unequip, an
	/// item that Table/Sell lists offers selling.
	/// </summary>
	public void SelectItem(int _Num)
	{
		_SelectItem = _Num;
		_Button[0].gameObject.SetActive(false);
		_Button[1].gameObject.SetActive(false);
		_Label[5].text = string.Empty;
		_Label[6].text = string.Empty;

		if (_SelectItem < 0)
		{
			_Label[3].text = string.Empty;
			_Label[4].text = string.Empty;
			return;
		}

		int _IDX = _ItemIDX[_SelectItem];

		if (_ItemType[_SelectItem] == 0)
		{
			_Label[3].text = string.Format("{0} +{1}", SingleTon<PlayerMgr>.Instance.GetArtifactName(_Label[3], _IDX), SingleTon<PlayerMgr>.Instance.GetArtifactEnchant(_IDX));
			_Label[4].text = SingleTon<PlayerMgr>.Instance.GetArtifactDescription(_Label[4], _IDX);
			_Label[5].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[5], (SingleTon<PlayerMgr>.Instance.GetArtifactEquip(_IDX) > 0 ? 574 : 567));
			_Button[0].gameObject.SetActive(true);
		}
		else
		{
			_Label[3].text = SingleTon<TableMgr>.Instance.GetItemName(_Label[3], _IDX);
			_Label[4].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Label[4], 6053), SingleTon<PlayerMgr>.Instance.GetResource(_IDX));
			if (SingleTon<TableMgr>.Instance.GetItemSellIDX(_IDX) >= 0)
			{
				_Label[6].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[6], 566);
				_Button[1].gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Unequips the chosen artifact, or puts it in the next open equip slot (A_Equip is the slot,
	/// from 1); with every open slot taken it says so.
	/// </summary>
	public void Click_Equip()
	{
		if (!_Button[0].gameObject.activeSelf)
			return;

		SingleTon<SystemMgr>.Instance._FX[0].Play();

		int _IDX = _ItemIDX[_SelectItem];

		if (SingleTon<PlayerMgr>.Instance.GetArtifactEquip(_IDX) > 0)
		{
			SingleTon<PlayerMgr>.Instance.SetArtifactEquip(_IDX, 0);
		}
		else if (GetFreeSlot())
		{
			SingleTon<PlayerMgr>.Instance.SetArtifactEquip(_IDX, SingleTon<EquipMgr>.Instance.GetArtifactIDXCnt() + 1);
		}
		else
		{
			SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, 6052);
			return;
		}

		SetScreen();
	}

	public void Click_Sell()
	{
		if (!_Button[1].gameObject.activeSelf)
			return;

		SingleTon<SystemMgr>.Instance._FX[0].Play();
		SingleTon<SellMgr>.Instance.Show(_ItemType[_SelectItem], _ItemIDX[_SelectItem]);
	}

	public void Click_Close()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		Close();
	}
}
