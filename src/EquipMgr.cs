/// <summary>
/// The bottom menu's artifact panel: a list of equip slots (EquipItem). GetSlotCnt is the last
/// open slot, GetArtifactIDXCnt the number of equipped artifacts and GetArtifactIDX(n) the n-th
/// one's artifact index. BottomUIMgr closes it with the other bottom panels.
/// </summary>
public class EquipMgr : ScrollPopup<EquipMgr>
{
	public void Show()
	{
		throw new System.NotImplementedException("issue 6");
	}

	public void SetScreen()
	{
		throw new System.NotImplementedException("issue 6");
	}

	public int GetSlotCnt()
	{
		throw new System.NotImplementedException("issue 6");
	}

	public int GetArtifactIDXCnt()
	{
		throw new System.NotImplementedException("issue 6");
	}

	public int GetArtifactIDX(int _Num)
	{
		throw new System.NotImplementedException("issue 6");
	}
}
