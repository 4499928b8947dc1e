using UnityEngine;

/// <summary>
/// The colosseum battle against the selected opponent's party.
/// </summary>
public class ColosseumMgr : BattleMgr<ColosseumMgr>
{
	/// <summary>
	/// Called by name when the match is won or lost.
	/// </summary>
	public void NextStage()
	{
		throw new System.NotImplementedException("issue 10");
	}
}
