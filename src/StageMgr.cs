using UnityEngine;

/// <summary>
/// The stage battle: the zones of the stage map, its waves of enemies and the phases that walk the
/// party from zone to zone; a won or lost stage moves on through NextStage.
/// </summary>
public class StageMgr : BattleMgr<StageMgr>
{
	public override void CheckPhase()
	{
		base.CheckPhase();

		throw new System.NotImplementedException("issue 4");
	}

	/// <summary>
	/// Called by name when the stage is won or lost.
	/// </summary>
	public void NextStage()
	{
		throw new System.NotImplementedException("issue 4");
	}

	/// <summary>
	/// Reloads the stage scene, so the stage now reached is played.
	/// </summary>
	public void MoveStageScene()
	{
		SingleTon<SystemMgr>.Instance.MoveScene("Stage", false);
	}
}
