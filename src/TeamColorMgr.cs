using UnityEngine;

/// <summary>
/// The team colour (party effect) list, Show(tab) opening a tab; _Selected is the tab shown, and
/// on tab 2, the hero teams, TeamColorItem offers each team's reward. The tabs are the party
/// effect types: 0 races, 1 classes, 2 heroes.
/// </summary>
public class TeamColorMgr : ScrollPopup<TeamColorMgr>
{
	[HideInInspector]
	public int _Selected;

	public void Show(int _Tab)
	{
		Open();
		SetScreen(_Tab);
	}

	private void SetScreen(int _Tab)
	{
		_Selected = _Tab;
		_DynamicScroll[0].SetCnt(SingleTon<TableMgr>.Instance.GetPartyEffectCnt(_Tab));
		_DynamicScroll[0].SetList();
		_DynamicScroll[0].PositionReset();
	}

	public void Tab_Race()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		SetScreen(0);
	}

	public void Tab_Class()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		SetScreen(1);
	}

	public void Tab_Hero()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		SetScreen(2);
	}

	/// <summary>
	/// The party effect that row _Num of the list shows.
	/// </summary>
	public int GetTeamColorIDX(int _Num)
	{
		return SingleTon<TableMgr>.Instance.GetPartyEffectIDX(_Selected, _Num);
	}

	public void Click_Close()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		Close();
	}
}
