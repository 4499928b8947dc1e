/*
 * Popup listing the difficulties of one dungeon content type, whose Click_Close goes back to the
 * content list.
 */
using UnityEngine;

public class DungeonDifficultyMgr : ScrollPopup<DungeonDifficultyMgr> 
{
	public UILabel[] _Labels;
	public int _SelectedContent = -1;

	public void Show(int _ContentType)
	{
		// This must be set before SetList, because each DungeonDifficultyItem reads
		// _SelectedContent to find its dungeon.
		_SelectedContent = _ContentType;
		Open();
		_DynamicScroll[0].SetCnt(SingleTon<TableMgr>.Instance.GetDungeonDifficultyCount(_SelectedContent));
		_DynamicScroll[0].SetList();
		_DynamicScroll[0].PositionReset();
		SetScreen();
	}

	public void SetScreen()
	{
		_Labels[0].text = SingleTon<TableMgr>.Instance.GetDungeonName(_Labels[0], _SelectedContent, 0);
		// Only content types 0 to 2 have a subtitle; other values leave the label unchanged.
		switch(_SelectedContent)
		{
		case 0:
			_Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], 900);
			break;
		case 1:
			_Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], 901);
			break;
		case 2:
			_Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], 902);
			break;
		}
		_Labels[2].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Labels[2], 886), SingleTon<PlayerMgr>.Instance.GetDungeon(), SingleTon<PlayerMgr>.Instance.GetMaxDungeon());
		_Labels[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[3], 890);
	}

	public void Close()
	{
		// It is reset to -1 so that no content stays selected after the popup closes.
		_SelectedContent = -1;
		base.Close();
	}

	public void Click_Close()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
        Close();
        SingleTon<DungeonContentMgr>.Instance.Show();
	}
}
