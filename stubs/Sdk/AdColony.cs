// Stand-in for the AdColony plug-in: every request is answered with an ad, and showing an ad
// grants its reward at once. Its events are static: a handler whose object is gone (left by an
// earlier start of the game in the same process, as tests make) is not called.
using System;
using System.Collections.Generic;

namespace AdColony
{
	public enum AdOrientationType
	{
		AdColonyOrientationAll,
	}

	public class AppOptions
	{
		public AdOrientationType AdOrientation;
	}

	public class AdOptions
	{
		public bool ShowPrePopup;
		public bool ShowPostPopup;
	}

	public class InterstitialAd
	{
		public string ZoneId;
	}

	public static class Ads
	{
		public static event Action<InterstitialAd> OnRequestInterstitial;
		// Never raised: every request is answered with an ad.
#pragma warning disable CS0067
		public static event Action OnRequestInterstitialFailed;
#pragma warning restore CS0067
		public static event Action<string, bool, string, int> OnRewardGranted;

		/// <summary>
		/// A new start of the program: the handlers of the last run are gone.
		/// </summary>
		public static void Reset()
		{
			OnRequestInterstitial = null;
			OnRequestInterstitialFailed = null;
			OnRewardGranted = null;
		}

		public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
		{
		}

		public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
		{
			InterstitialAd _AD = new InterstitialAd();

			_AD.ZoneId = zoneId;

			foreach (Action<InterstitialAd> _Handler in Live(OnRequestInterstitial))
				_Handler(_AD);
		}

		// The ad is watched to the end: the zone's reward, one of it, is granted.
		public static void ShowAd(InterstitialAd ad)
		{
			foreach (Action<string, bool, string, int> _Handler in Live(OnRewardGranted))
				_Handler(ad.ZoneId, true, "Reward", 1);
		}

		static IEnumerable<T> Live<T>(T _Event) where T : Delegate
		{
			if (_Event == null)
				yield break;
			foreach (Delegate _Handler in _Event.GetInvocationList())
			{
				if (!(_Handler.Target is UnityEngine.Object _Owner) || _Owner != null)
					yield return (T)_Handler;
			}
		}
	}
}
