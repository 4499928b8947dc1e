using UnityEngine;

/// <summary>
/// The event battle; EventResultMgr calls Next when its popup closes.
/// </summary>
public class EventStageMgr : BattleMgr<EventStageMgr>
{
	/// <summary>
	/// Called by name when the event stage is won or lost.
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
