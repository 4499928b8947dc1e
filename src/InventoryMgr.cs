using UnityEngine;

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

	public void Show()
	{
		throw new System.NotImplementedException("issue 6");
	}

	public void SetScreen()
	{
		throw new System.NotImplementedException("issue 6");
	}

	public void Tab_Artifact()
	{
		throw new System.NotImplementedException("issue 6");
	}

	/// <summary>
	/// Selects entry _Num of the list; -1 selects nothing.
	/// </summary>
	public void SelectItem(int _Num)
	{
		throw new System.NotImplementedException("issue 6");
	}

	public void Click_Close()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		Close();
	}
}
