// Stand-in for the AdColony plug-in: every request is answered with an ad, and showing an ad
// grants its reward at once.
using System;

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

			if (OnRequestInterstitial != null)
				OnRequestInterstitial(_AD);
		}

		// The ad is watched to the end: the zone's reward, one of it, is granted.
		public static void ShowAd(InterstitialAd ad)
		{
			if (OnRewardGranted != null)
				OnRewardGranted(ad.ZoneId, true, "Reward", 1);
		}
	}
}
