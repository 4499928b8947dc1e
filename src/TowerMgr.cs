using UnityEngine;

/// <summary>
/// The tower battle, one floor at a time.
/// </summary>
public class TowerMgr : BattleMgr<TowerMgr>
{
	/// <summary>
	/// Called by name when the floor is won or lost.
	/// </summary>
	public void NextStage()
	{
		throw new System.NotImplementedException("issue 9");
	}
}
