/*
 * Controls the colosseum opponent popup, which has a fixed list of three rows. Each frame it
 * switches the refresh button and its label between charge count and recharge countdown, using
 * charged item 1. Refreshing spends one charge, while entering a challenge spends charged item 0
 * and loads the Colosseum scene.
 */
using UnityEngine;

public class OpponentListMgr : ScrollPopup<OpponentListMgr> {

	public UILabel[] _Labels;
	public UIButton _ReflashButton;

	public bool _EnableFreeReflash;

	void Update()
	{
		// Waits until the player and the charge and language tables exist, because the label needs
		// all of them.
		if(SingleTon<PlayerMgr>.Instance == null || 
		   SingleTon<TableMgr>.Instance.GetChargedItemCnt() <= 0 ||
		   	SingleTon<TableMgr>.Instance.GetLanguageCnt() <= 0)
		{
			return;
		}
		
		int _Charge = SingleTon<PlayerMgr>.Instance.GetChargedItem(1);
		
		if(_Charge > 0)
		{
			_ReflashButton.isEnabled = true;
			
			_Labels[4].text = string.Format( SingleTon<TableMgr>.Instance.GetLanguage( _Labels[4], new int[]{513}), _Charge, SingleTon<TableMgr>.Instance.GetChargedItemMax (1));
		}
		else
		{
			// Remaining seconds are the last charge time plus the recharge interval minus now. For
			// example, 1000 + 600 - 1300 gives 300, which is shown as 5 minutes 0 seconds;
			// fractions are truncated.
			double _Remain = SingleTon<PlayerMgr>.Instance.GetChargedTime(1) + SingleTon<TableMgr>.Instance.GetChargedItemTime(1) - SingleTon<SystemMgr>.Instance.GetTimestamp();
			System.TimeSpan _Span = new System.TimeSpan(0, 0, (int)_Remain);

			_ReflashButton.isEnabled = false;

			_Labels[4].text = string.Format( SingleTon<TableMgr>.Instance.GetLanguage( _Labels[4], new int[]{514}), (int)_Span.TotalMinutes, _Span.Seconds);
		}
	}

	public void Show()
	{
		SingleTon<WaitingMgr>.Instance.Show ();
		Open ();
		SetScreen ();
	}
	
	public void SetScreen()
	{
		// Always three opponent rows, whatever data arrives.
		_DynamicScroll [0].SetCnt (3);
		_DynamicScroll [0].SetList ();
		_DynamicScroll [0].PositionReset ();

		_Labels [0].text = SingleTon<TableMgr>.Instance.GetLanguage (_Labels [0], new int[]{502});
		_Labels [1].text = string.Format( SingleTon<TableMgr>.Instance.GetLanguage( _Labels [1], new int[]{503}), SingleTon<PlayerMgr>.Instance.GetColosseumScore());
		_Labels [2].text = string.Format( SingleTon<TableMgr>.Instance.GetLanguage( _Labels [2], new int[]{1304}), SingleTon<PlayerMgr>.Instance.GetChargedItem(0));
		_Labels [3].text = SingleTon<TableMgr>.Instance.GetLanguage (_Labels [3], new int[]{519});
		// Update overwrites this label every frame once the data is ready.
		_Labels [4].text = SingleTon<TableMgr>.Instance.GetLanguage (_Labels [4], new int[]{513});
	}
	
	public void Close()
	{
		base.Close ();
	}
	
	public void Click_Close()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		
		Close ();

		// Closing returns to the colosseum info popup.
		SingleTon<ColosseumInfoMgr>.Instance.Show ();
	}

	public void Click_Reflash()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		
		// With no charges left the click only plays the sound.
		if(SingleTon<PlayerMgr>.Instance.GetChargedItem(1) > 0)
		{
			SingleTon<PlayerMgr>.Instance.UseChargedItem (1);
			SingleTon<NetworkMgr>.Instance.SelectOpponent (1);
		}
	}
	
	public void EnterChallenge()
	{
		// Counts the entry, spends one charge of item 0 and adds 1 to event and achievement 24
		// before the scene change.
		_EnableFreeReflash = true;
		SingleTon<PlayerMgr>.Instance.AddColosseumCnt ();
		SingleTon<PlayerMgr>.Instance.UseChargedItem (0);
		SingleTon<PlayerMgr>.Instance.AddEventValue (24, 1);
		SingleTon<PlayerMgr>.Instance.AddAchievementValue(24, 1);
		SingleTon<SystemMgr>.Instance.MoveScene ("Colosseum", false);
	}
}
