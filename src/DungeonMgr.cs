using UnityEngine;

/// <summary>
/// The dungeon battle against the enemies of PlayerMgr._PlayDungeon; entering spends one of its
/// entries and a win pays the dungeon's reward item.
/// </summary>
public class DungeonMgr : ContentBattleMgr<DungeonMgr>
{
	protected override void Start()
	{
		SingleTon<PlayerMgr>.Instance.UseDungeon(SingleTon<PlayerMgr>.Instance._PlayDungeon);

		base.Start();
	}

	protected override int[] GetEnemy()
	{
		return SingleTon<TableMgr>.Instance.GetDungeonEnemy(SingleTon<PlayerMgr>.Instance._PlayDungeon);
	}

	/// <summary>
	/// Called by name when the dungeon is won or lost: a popup shows the reward paid, or the loss,
	/// over the stage screen it goes back to.
	/// </summary>
	public void NextStage()
	{
		int _DungeonIDX = SingleTon<PlayerMgr>.Instance._PlayDungeon;

		if(_Result == BattleResult.Success)
		{
			int _RewardID = SingleTon<TableMgr>.Instance.GetDungeonRewardIDX(_DungeonIDX);
			double _RewardCount = SingleTon<TableMgr>.Instance.GetDungeonRewardCount(_DungeonIDX);

			SingleTon<PlayerMgr>.Instance.AddResource(_RewardID, _RewardCount, true);
			SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 920, 9030, 0, _RewardID, _RewardCount);
		}
		else
		{
			SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 921, 9031);
		}

		Next();
	}
}
