using UnityEngine;

/// <summary>
/// The bottom menu's artifact panel: a list of equip slots (EquipItem). GetSlotCnt is the last
/// open slot, GetArtifactIDXCnt the number of equipped artifacts and GetArtifactIDX(n) the n-th
/// one's artifact index. BottomUIMgr closes it with the other bottom panels.
/// </summary>
public class EquipMgr : ScrollPopup<EquipMgr>
{
	public UILabel[] _Label;

	// The rows of the list; row n opens at player level n * 5, as its locked label says.
	private const int _SlotMax = 6;

	public void Show()
	{
		Open();
		SetScreen();
	}

	public void SetScreen()
	{
		_Label[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], 12);

		_DynamicScroll[0].SetCnt(_SlotMax);
		_DynamicScroll[0].SetList();
	}

	/// <summary>
	/// The shown level is GetLv() + 1, so slot 0 is open from the start and slot 1 at level 5.
	/// </summary>
	public int GetSlotCnt()
	{
		return Mathf.Min((SingleTon<PlayerMgr>.Instance.GetLv() + 1) / 5, _SlotMax - 1);
	}

	public int GetArtifactIDXCnt()
	{
		int _Cnt = 0;

		for (int i = 0; i < SingleTon<PlayerMgr>.Instance.GetArtifactCnt(); i++)
		{
			if (SingleTon<PlayerMgr>.Instance.GetArtifactEquip(SingleTon<PlayerMgr>.Instance.GetArtifactIDX(i)) > 0)
				_Cnt++;
		}

		return _Cnt;
	}

	/// <summary>
	/// The equipped artifacts fill the rows in the order the player got them.
	/// </summary>
	public int GetArtifactIDX(int _Num)
	{
		for (int i = 0; i < SingleTon<PlayerMgr>.Instance.GetArtifactCnt(); i++)
		{
			int _A_IDX = SingleTon<PlayerMgr>.Instance.GetArtifactIDX(i);

			if (SingleTon<PlayerMgr>.Instance.GetArtifactEquip(_A_IDX) > 0 && _Num-- == 0)
				return _A_IDX;
		}

		return -1;
	}

	/// <summary>
	/// The back key: the panel goes down with the bottom menu.
	/// </summary>
	public void Click_Close()
	{
		SingleTon<BottomUIMgr>.Instance.Click_Close();
	}
}
