/*
 * Popup listing the dungeon content types: Show sizes the scroll from the table count, builds it
 * and rewinds it, then fills the labels, including current and maximum entrances.
 */
using UnityEngine;

public class DungeonContentMgr : ScrollPopup<DungeonContentMgr> 
{
	public UILabel[] _Labels;

	public void Show()
	{
		Open();
		_DynamicScroll[0].SetCnt(SingleTon<TableMgr>.Instance.GetDungeonContentCount());
		_DynamicScroll[0].SetList();
		_DynamicScroll[0].PositionReset();
		SetScreen();
	}

	public void SetScreen()
	{
		_Labels[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[0], 885);
		_Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], 892);
		_Labels[2].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Labels[2], 886), SingleTon<PlayerMgr>.Instance.GetDungeon(), SingleTon<PlayerMgr>.Instance.GetMaxDungeon());
		_Labels[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[3], 890);
	}

	public void Close()
	{
		base.Close();
	}

    public void Click_Close()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        Close();
        // Closing returns to the challenge popup instead of only hiding this one.
        SingleTon<ChallengeMgr>.Instance.Show();
    }
}
