using UnityEngine;

/// <summary>
/// The event battle against the first wave of the player's stage; EventResultMgr calls Next when
/// its popup closes.
/// </summary>
public class EventStageMgr : ContentBattleMgr<EventStageMgr>
{
	protected override int[] GetEnemy()
	{
		int _Stage = SingleTon<PlayerMgr>.Instance.GetStageFull();
		int[] _Enemies = new int[SingleTon<TableMgr>.Instance.GetStageEnemyCount(_Stage, 0)];

		for(int ii = 0; ii < _Enemies.Length; ii++)
		{
			_Enemies[ii] = SingleTon<TableMgr>.Instance.GetStageEnemy(_Stage, 0, ii);
		}

		return _Enemies;
	}

	/// <summary>
	/// Called by name when the event stage is won or lost: the result popup pays its box.
	/// </summary>
	public void NextStage()
	{
		SingleTon<EventResultMgr>.Instance.Show();
	}
}
