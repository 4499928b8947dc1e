using UnityEngine;

/// <summary>
/// One difficulty row, where _Num is the difficulty. The content comes from DungeonDifficultyMgr,
/// which holds -1 while closed, so it must be shown before these rows build.
/// </summary>
public class DungeonDifficultyItem : DynamicScrollItem 
{
	public int _DungeonIDX;
	public UILabel[] _Labels;
	public UISprite _Icon;

	public override void SetScreen()
	{
		//던전인덱스를 구합니다.
		_DungeonIDX = SingleTon<TableMgr>.Instance.GetDungeonIDX(SingleTon<DungeonDifficultyMgr>.Instance._SelectedContent, _Num);
		//난이도명을 출력합니다.
		_Labels[0].text = SingleTon<TableMgr>.Instance.GetDungeonDifficultyName(_Labels[0], _Num);
		//던전의 설명을 출력합니다.
		_Labels[1].text = SingleTon<TableMgr>.Instance.GetDungeonDescription(_Labels[1], _DungeonIDX);
		//입장텍스트를 출력합니다.
		_Labels[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[2], 891);
		//던전의 보상 아이템 아이콘을 출력합니다.
		_Icon.spriteName = string.Format("Item{0}", SingleTon<TableMgr>.Instance.GetDungeonRewardIDX(_DungeonIDX));
	}

	public void Click_Enter()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
        //플레이 던전을 설정합니다.
        SingleTon<PlayerMgr>.Instance._PlayDungeon = _DungeonIDX;
        //상단 버튼을 집어넣습니다.
        SingleTon<BottomUIMgr>.Instance.Click_Close();
        //던전으로 넘어갑니다
        SingleTon<SystemMgr>.Instance.MoveScene("Dungeon", false);
	}
}
