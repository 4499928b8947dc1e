// Stand-in for the Facebook SDK: answers as a device with no Facebook account signed in, unless a
// test sets FB.StandInUserID, and pays nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.MiniJSON
{
	// The SDK's JSON helper, whose namespace the example menu names; nothing calls it.
}

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool _IsUnityShown);

	public delegate void FacebookDelegate<T>(T _Result) where T : IResult;

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IPayResult : IResult
	{
	}

	// What the stand-in hands to a callback: the user cancelled, with the reason in Error, or (no
	// Error) signed in.
	class StandInResult : ILoginResult, IPayResult
	{
		public string Error { get; private set; }
		public bool Cancelled { get { return Error != null; } }
		public string RawResult { get { return Cancelled ? "{\"cancelled\":true}" : "{}"; } }

		public StandInResult(string _Error)
		{
			Error = _Error;
		}
	}

	public class AccessToken
	{
		// The token of the last sign-in; null while no one is logged in.
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string UserId { get; internal set; }
	}

	public static class FB
	{
		/// <summary>
		/// Only a test sets this: the Facebook account the device is signed in to, which a login
		/// then answers; null is a device with no account.
		/// </summary>
		public static string StandInUserID = null;

		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			if (onInitComplete != null)
				onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			AccessToken.CurrentAccessToken = StandInUserID == null ? null : new AccessToken { UserId = StandInUserID };
			if (callback != null)
				callback(new StandInResult(StandInUserID == null ? "No Facebook account on this device." : null));
		}

		public static class Canvas
		{
			public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null, string requestId = null, string pricepointId = null, string testCurrency = null, FacebookDelegate<IPayResult> callback = null)
			{
				if (callback != null)
					callback(new StandInResult("Facebook payments are not available."));
			}
		}
	}
}

namespace Facebook.Unity.Example
{
	// Stand-in for the SDK example's menu base: there is no on-screen GUI, so no button is ever
	// pressed and text fields keep their text.
	public class MenuBase : MonoBehaviour
	{
		protected virtual void GetGui()
		{
		}

		protected bool Button(string _Label)
		{
			return false;
		}

		protected void LabelAndTextField(string _Label, ref string _Text)
		{
		}

		protected void HandleResult(IResult _Result)
		{
			if (_Result == null)
				Debug.Log("Facebook: no response");
			else if (_Result.Cancelled)
				Debug.Log("Facebook: cancelled: " + _Result.Error);
			else
				Debug.Log("Facebook: " + _Result.RawResult);
		}
	}
}
