using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// The first login's choice, shown by TitleUIMgr while no login type is stored: a guest, Google Play
/// (Game Center on market type 2) or Facebook account. A choice stores the login type and ID in
/// PrefsMgr, closes the popup and logs in; a refused sign-in leaves the popup open and the prefs as
/// they were. Like TermMgr, it has no Click_Close: the title waits for an answer.
/// </summary>
public class LoginMgr : NormalPopup<LoginMgr>
{
	public UILabel[] _Labels;

	List<string> _Permissions = new List<string>();

	public void Show()
	{
		Open();
		_Labels[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[0], 8050);
		_Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], 8051);
		_Labels[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[2], 8052);
	}

	/// <summary>
	/// A guest account is this device: its id is the login ID.
	/// </summary>
	public void Click_Guest()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();

		SingleTon<PrefsMgr>.Instance.SetLoginType("UUID");
		SingleTon<PrefsMgr>.Instance.SetLoginID(SystemInfo.deviceUniqueIdentifier);
		LoginOK();
	}

	/// <summary>
	/// As OptionMgr.Click_GPGS: in the editor the test IDs held by SystemMgr stand for the account.
	/// </summary>
	public void Click_GPGS()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		if (Application.isEditor == false)
		{
			SingleTon<WaitingMgr>.Instance.Show();
			Social.localUser.Authenticate(GPGS_AuthBack);
		}
		else
		{
			switch (SingleTon<ConfigMgr>.Instance.GetMarketType())
			{
			case 0:
			case 1:
				SingleTon<PrefsMgr>.Instance.SetLoginType("GPGS");
				SingleTon<PrefsMgr>.Instance.SetLoginID(SingleTon<SystemMgr>.Instance._GoogleID);
				break;
			case 2:
				SingleTon<PrefsMgr>.Instance.SetLoginType("GameCenter");
				SingleTon<PrefsMgr>.Instance.SetLoginID(SingleTon<SystemMgr>.Instance._GameCenterID);
				break;
			}

			LoginOK();
		}
	}

	void GPGS_AuthBack(bool _Result)
	{
		SingleTon<WaitingMgr>.Instance.Close();
		if (_Result)
		{
			switch (SingleTon<ConfigMgr>.Instance.GetMarketType())
			{
			case 0:
			case 1:
				SingleTon<PrefsMgr>.Instance.SetLoginType("GPGS");
				break;
			case 2:
				SingleTon<PrefsMgr>.Instance.SetLoginType("GameCenter");
				break;
			}

			SingleTon<PrefsMgr>.Instance.SetLoginID(Social.localUser.id);
			LoginOK();
		}
	}

	/// <summary>
	/// As OptionMgr.Click_Facebook: in the editor nothing happens unless a Facebook ID is set.
	/// </summary>
	public void Click_Facebook()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		if (Application.isEditor == false)
		{
			SingleTon<WaitingMgr>.Instance.Show();
			_Permissions.Clear();
			_Permissions.Add("email");
			_Permissions.Add("public_profile");
			_Permissions.Add("user_friends");
			FB.LogInWithReadPermissions(_Permissions, Facebook_AuthBack);
		}
		else
		{
			if (SingleTon<SystemMgr>.Instance._FacebookID != string.Empty)
			{
				SingleTon<PrefsMgr>.Instance.SetLoginType("Facebook");
				SingleTon<PrefsMgr>.Instance.SetLoginID(SingleTon<SystemMgr>.Instance._FacebookID);
				LoginOK();
			}
		}
	}

	void Facebook_AuthBack(IResult _Result)
	{
		SingleTon<WaitingMgr>.Instance.Close();
		if (FB.IsLoggedIn)
		{
			SingleTon<PrefsMgr>.Instance.SetLoginType("Facebook");
			SingleTon<PrefsMgr>.Instance.SetLoginID(AccessToken.CurrentAccessToken.UserId);
			LoginOK();
		}
	}

	void LoginOK()
	{
		Close();
		SingleTon<NetworkMgr>.Instance.Login();
	}
}
