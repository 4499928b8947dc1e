using UnityEngine;

/// <summary>
/// The raid battle; RaidResultMgr reads _Result and calls Next when its popup closes.
/// </summary>
public class RaidMgr : BattleMgr<RaidMgr>
{
	/// <summary>
	/// Called by name when the raid is won or lost.
	/// </summary>
	public void NextStage()
	{
		throw new System.NotImplementedException("issue 9");
	}

	/// <summary>
	/// Goes on after the result popup is closed.
	/// </summary>
	public void Next()
	{
		throw new System.NotImplementedException("issue 9");
	}
}
