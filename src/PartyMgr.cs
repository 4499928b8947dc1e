using UnityEngine;

/// <summary>
/// The party screen: Show(0) the stage party, Show(1) the colosseum's, Show(2) the tower's.
/// _HeroSlot holds the hero of each slot (negative: empty), _PartyItem draws them, and
/// _Selected is the slot whose hero the hero list changes (negative: none). Click_Apply keeps
/// the slots for that party.
/// </summary>
public class PartyMgr : NormalPopup<PartyMgr>
{
	public PartyItem[] _PartyItem;
	public UIButton _ApplyButton;

	[HideInInspector]
	public int[] _HeroSlot;
	[HideInInspector]
	public int _Selected = -1;

	private int _Type;

	/// <summary>
	/// Opens on a copy of that party's slots. _Selected is kept: the level-up panel sets it before.
	/// </summary>
	public void Show(int _Type)
	{
		this._Type = _Type;
		_HeroSlot = new int[_PartyItem.Length];

		for (int i = 0; i < _HeroSlot.Length; i++)
		{
			switch (_Type)
			{
				case 1: _HeroSlot[i] = SingleTon<PlayerMgr>.Instance.GetColosseumHeroSlot(i); break;
				case 2: _HeroSlot[i] = SingleTon<PlayerMgr>.Instance.GetTowerHeroSlot(i); break;
				default: _HeroSlot[i] = SingleTon<PlayerMgr>.Instance.GetHeroSlot(i); break;
			}
		}

		Open();
		SetScreen();
	}

	private void SetScreen()
	{
		for (int i = 0; i < _PartyItem.Length; i++)
			_PartyItem[i].SetItem(i);
	}

	/// <summary>
	/// Puts an owned hero in the selected slot; one already in another slot swaps with the hero of
	/// the selected slot.
	/// </summary>
	public void ChangeHero(int _HeroNum)
	{
		if (_Selected < 0 || SingleTon<PlayerMgr>.Instance.GetHeroLv(_HeroNum) < 0)
			return;

		int _Slot = System.Array.IndexOf(_HeroSlot, _HeroNum);

		if (_Slot >= 0)
			_HeroSlot[_Slot] = _HeroSlot[_Selected];

		_HeroSlot[_Selected] = _HeroNum;
		_Selected = -1;
		SetScreen();
	}

	/// <summary>
	/// Keeps the slots for the party shown and tells the server; the stage is played again with a
	/// new stage party.
	/// </summary>
	public void Click_Apply()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();

		for (int i = 0; i < _HeroSlot.Length; i++)
		{
			switch (_Type)
			{
				case 1: SingleTon<PlayerMgr>.Instance.SetColosseumHeroSlot(i, _HeroSlot[i]); break;
				case 2: SingleTon<PlayerMgr>.Instance.SetTowerHeroSlot(i, _HeroSlot[i]); break;
				default: SingleTon<PlayerMgr>.Instance.SetHeroSlot(i, _HeroSlot[i]); break;
			}
		}

		switch (_Type)
		{
			case 1:
				SingleTon<NetworkMgr>.Instance.UpdateColosseum();
				SingleTon<PlayerMgr>.Instance.CheckColosseumTeamColor();
				SingleTon<ColosseumInfoMgr>.Instance.SetScreen();
				break;
			case 2:
				SingleTon<NetworkMgr>.Instance.UpdatePlayerTowerHeroSlot();
				SingleTon<PlayerMgr>.Instance.CheckTowerTeamColor();
				SingleTon<TowerInfoMgr>.Instance.SetScreen();
				break;
			default:
				SingleTon<NetworkMgr>.Instance.UpdatePlayerHeroSlot();
				SingleTon<PlayerMgr>.Instance.CheckTeamColor();

				if (SingleTon<StageMgr>.Instance != null)
					SingleTon<StageMgr>.Instance.MoveStageScene();
				break;
		}

		Close();

		if (SingleTon<TutorialMgr>.Instance._Visible[0].activeSelf)
		{
			SingleTon<TutorialMgr>.Instance.PartyB();
			SingleTon<TutorialMgr>.Instance.Party();
		}
	}

	/// <summary>
	/// The team colours, on the races' tab.
	/// </summary>
	public void Click_TeamColor()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		SingleTon<TeamColorMgr>.Instance.Show(0);
	}

	public void Click_Close()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		Close();
	}

	public new void Close()
	{
		_Selected = -1;
		base.Close();
	}
}
