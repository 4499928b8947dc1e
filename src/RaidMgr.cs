using UnityEngine;

/// <summary>
/// The raid battle against the boss of PlayerMgr._PlayRaidIDX; RaidResultMgr reads _Result and
/// calls Next when its popup closes.
/// </summary>
public class RaidMgr : ContentBattleMgr<RaidMgr>
{
	protected override int[] GetEnemy()
	{
		return SingleTon<TableMgr>.Instance.GetRaidEnemy(SingleTon<PlayerMgr>.Instance._PlayRaidIDX);
	}

	/// <summary>
	/// Called by name when the raid is won or lost: the result popup pays a won raid's chest.
	/// </summary>
	public void NextStage()
	{
		SingleTon<RaidResultMgr>.Instance.Show();
	}
}
