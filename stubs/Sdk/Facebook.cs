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
	// Stand-in for the SDK example's menu base. Its IMGUI is drawn every frame: a text field is an
	// input field of the menu (the console's `<Menu> input n text`), a button is pressed with
	// `<Menu> Press <label>`, and the last result shows on the menu's status line.
	public class MenuBase : MonoBehaviour
	{
		private Dictionary<string, UIInput> _Fields = new Dictionary<string, UIInput>();
		private string _Pressed;

		void Update()
		{
			GetGui();
		}

		protected virtual void GetGui()
		{
		}

		public void Press(string _Label)
		{
			_Pressed = _Label;
		}

		protected bool Button(string _Label)
		{
			if (_Pressed != _Label)
				return false;
			_Pressed = null;
			return true;
		}

		protected void LabelAndTextField(string _Label, ref string _Text)
		{
			UIInput _Field;
			if (!_Fields.TryGetValue(_Label, out _Field))
			{
				_Field = new GameObject(_Label).AddComponent<UIInput>();
				_Field.transform.SetParent(transform);
				_Field.value = _Text;
				_Fields[_Label] = _Field;
			}
			_Text = _Field.value;
		}

		protected void HandleResult(IResult _Result)
		{
			string _Status;
			if (_Result == null)
				_Status = "Null Response";
			else if (_Result.Cancelled)
				_Status = "Cancelled Response: " + (_Result.Error ?? _Result.RawResult);
			else
				_Status = "Success Response: " + _Result.RawResult;
			Debug.Log("Facebook: " + _Status);

			Transform _Line = transform.Find("Status");
			if (_Line == null)
			{
				_Line = new GameObject("Status").AddComponent<UILabel>().transform;
				_Line.SetParent(transform);
			}
			_Line.GetComponent<UILabel>().text = _Status;
		}
	}
}
