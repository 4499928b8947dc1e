/*
 * Requests and shows AdColony interstitial ads outside the editor. SetADColony subscribes the
 * handlers and configures the SDK with the app ID and zones from ConfigMgr. ShowAD then shows a
 * waiting indicator and requests an ad for one zone. Each handler closes the indicator, then
 * either shows the ad, shows a notice and finishes, or on a granted reward raises two player
 * counters and finishes. In the editor ShowAD finishes at once.
 */
using System;
using UnityEngine;
using AdColony;

public class ADColonyMgr : SingleTon <ADColonyMgr>
{
	/// <summary>
	/// Completion callback from the latest ShowAD call, read by the failure and reward handlers; a
	/// new call replaces it.
	/// </summary>
	Action _OnFinished;

	public void SetADColony()
	{
		if(Application.isEditor == false)
		{
			AdColony.Ads.OnRequestInterstitial += OnRequestInterstitial;
			AdColony.Ads.OnRequestInterstitialFailed += OnRequestInterstitialFailed;
			AdColony.Ads.OnRewardGranted += OnRewardGranted;

			AppOptions _AppOptions = new AppOptions ();

			_AppOptions.AdOrientation = AdColony.AdOrientationType.AdColonyOrientationAll;

			AdColony.Ads.Configure (SingleTon<ConfigMgr>.Instance.GetAppID(), _AppOptions, SingleTon<ConfigMgr>.Instance.GetZoneString());
		}
	}

	void OnRequestInterstitial(AdColony.InterstitialAd _AD)
	{
		SingleTon<WaitingMgr>.Instance.Close();
		AdColony.Ads.ShowAd(_AD);
	}

	void OnRequestInterstitialFailed()
	{
		SingleTon<WaitingMgr>.Instance.Close();

		SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, 579);
		_OnFinished();
	}

	void OnRewardGranted(string _ZoneString, bool _Success, string _Name, int _Amount)
	{
		if(_Success)
		{
			SingleTon<PlayerMgr>.Instance.AddAchievementValue(2, 1, false);
			SingleTon<PlayerMgr>.Instance.AddEventValue(2, 1, false);

			_OnFinished();
		}
	}

	public void ShowAD(Action _OnFinished, int _Num)
	{
		this._OnFinished = _OnFinished;

		if(Application.isEditor == false)
		{
			SingleTon<WaitingMgr>.Instance.Show();
		
			AdColony.AdOptions _Options = new AdColony.AdOptions();

			_Options.ShowPrePopup = false;
			_Options.ShowPostPopup = false;

			AdColony.Ads.RequestInterstitialAd(SingleTon<ConfigMgr>.Instance.GetZoneString(_Num), _Options);
		}
		else
		{
			_OnFinished();
		}
	}
}
