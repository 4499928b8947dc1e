using UnityEngine;

/// <summary>
/// The party screen: Show(0) the stage party, Show(1) the colosseum's, Show(2) the tower's.
/// _HeroSlot holds the hero of each slot (negative: empty), _PartyItem draws them, and
/// _Selected is the slot whose hero the hero list changes (negative: none).
/// </summary>
public class PartyMgr : NormalPopup<PartyMgr>
{
	public PartyItem[] _PartyItem;
	public UIButton _ApplyButton;

	[HideInInspector]
	public int[] _HeroSlot;
	[HideInInspector]
	public int _Selected = -1;

	public void Show(int _Type)
	{
		throw new System.NotImplementedException("issue 5");
	}

	public void ChangeHero(int _HeroNum)
	{
		throw new System.NotImplementedException("issue 5");
	}

	public void Click_Close()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		Close();
	}
}
