using UnityEngine;

/// <summary>
/// The team colour (party effect) list, Show(tab) opening a tab; _Selected is the tab shown, and
/// on tab 2, the hero teams, TeamColorItem offers each team's reward.
/// </summary>
public class TeamColorMgr : ScrollPopup<TeamColorMgr>
{
	[HideInInspector]
	public int _Selected;

	public void Show(int _Tab)
	{
		throw new System.NotImplementedException("issue 5");
	}

	/// <summary>
	/// The party effect that row _Num of the list shows.
	/// </summary>
	public int GetTeamColorIDX(int _Num)
	{
		throw new System.NotImplementedException("issue 5");
	}

	public void Click_Close()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		Close();
	}
}
