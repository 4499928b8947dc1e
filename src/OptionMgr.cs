/*
 * Runs the options popup. SetScreen reads every stored setting from the PrefsMgr singleton and
 * redraws the labels, sliders, on/off switches, login buttons and server text. Each click handler
 * changes one stored value and then calls SetScreen again, so the popup keeps matching the stored
 * state. Login handlers use the platform social login or Facebook on a device, and copy IDs from
 * SystemMgr fields in the editor. Every successful login, the logout and the account switch leave
 * through SystemMgr.Restart. Show opens the popup and then fills it.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;

public class OptionMgr : NormalPopup<OptionMgr> 
{
	/// <summary>
	/// Index 0 is the knob position for the stored 0 ("On") state and index 1 is for the 1 ("Off")
	/// state. SetScreen moves sprite 1 of each switch's pair to one of these positions.
	/// </summary>
	public Vector2[] _OnOffPosition;	
	/// <summary>
	/// Background tint for each switch state, indexed the same way as _OnOffPosition. It is applied
	/// to sprite 0 of each switch's pair.
	/// </summary>
	public Color[] _OnOffColor;	

	public UILabel[] _Option;
	/// <summary>
	/// Index 0 holds effect volume and index 1 background music volume. Slider_FX and Slider_BGM
	/// read these same indices back.
	/// </summary>
	public UISlider[] _Slider;

	/// <summary>
	/// Every switch uses a pair of labels and a pair of sprites. Label 0 is the caption and label 1
	/// the On/Off text. Sprite 0 takes the tint and sprite 1 is the knob that moves.
	/// </summary>
	public UILabel[] _HeroHPOnOffLabel;
	public UISprite[] _HeroHPOnOffSprite;
	public UILabel[] _EnemyHPOnOffLabel;
	public UISprite[] _EnemyHPOnOffSprite;
	public UILabel[] _SpeedOnOffLabel;
	public UISprite[] _SpeedOnOffSprite;
	public UILabel[] _SkillOnOffLabel;
	public UISprite[] _SkillOnOffSprite;
	public UILabel[] _CameraShakeOnOffLabel;
	public UISprite[] _CameraShakeOnOffSprite;

	public UILabel[] _EffectOnOffLabel;
	public UISprite[] _EffectOnOffSprite;

	public UILabel[] _LanguageButton;

	/// <summary>
	/// SetScreen shows buttons 0 and 1 only for a "UUID" login type and shows button 2 for every
	/// other type. Button 0 also takes a store-specific sprite.
	/// </summary>
	public UIButton[] _LoginButton;
	public UILabel[] _LoginLabel;
	public UISprite _ButtonSprite;

	public UILabel[] _CouponLabel;
	public UILabel[] _VersionLabel;
	public UILabel[] _AcountLabel;
	public UILabel[] _ServerLabel;
	public UILabel _OutLabel;
	public UIInput _InputCoupon;
	public GameObject _ObjCoupon;

	/// <summary>
	/// Cleared and refilled on each Facebook login attempt, so repeated clicks never collect
	/// duplicate permission entries.
	/// </summary>
	List<string> _Permissions = new List<string>();

	/// <summary>
	/// Opens first and then fills the widgets, so each opening shows the current stored values.
	/// </summary>
	public void Show() 
	{
		Open();
		SetScreen();
	}

	public void SetScreen()
	{
		// Market type 2 is the type this class pairs with Game Center. The coupon area is hidden
		// for it and shown for every other type.
		if (SingleTon<ConfigMgr>.Instance.GetMarketType() == 2)
		{
			_ObjCoupon.SetActive(false);
		}
		else
		{
			_ObjCoupon.SetActive(true);
		}

        // Each text comes from TableMgr by a numeric text id, and the call passes the target label
        // along with the id.
        _Option[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Option[0], 211);
		_Option[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Option[1], 212);
		_Option[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Option[2], 213);
		_Slider[0].value = SingleTon<PrefsMgr>.Instance.GetFX();
		_Slider[1].value = SingleTon<PrefsMgr>.Instance.GetBGM();

		_LanguageButton[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_LanguageButton[0], 214);
		_LanguageButton[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_LanguageButton[1], 34);
		
		_CouponLabel[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_CouponLabel[0], 216);
		_CouponLabel[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_CouponLabel[1], 217);

		_VersionLabel[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_VersionLabel[0], 218);
		
		_AcountLabel[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_AcountLabel[0], 219);
		_AcountLabel[1].text = SingleTon<PrefsMgr>.Instance.GetLoginID();
        _AcountLabel[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_AcountLabel[2], 472);
        _VersionLabel[1].text = SingleTon<SystemMgr>.Instance._Version.ToString();

        _HeroHPOnOffLabel[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_HeroHPOnOffLabel[0], 77);
		// The stored value is 0 for On and 1 for Off. Any other value matches neither case, so the
		// switch keeps whatever it showed last. The On and Off texts are padded with spaces on
		// opposite sides.
		switch(SingleTon<PrefsMgr>.Instance.GetHeroHPOnOff())
		{
		case 0 :
			_HeroHPOnOffSprite[0].color = _OnOffColor[0];
			_HeroHPOnOffSprite[1].transform.localPosition = _OnOffPosition[0];
			_HeroHPOnOffLabel[1].text = "On       ";
			break;
		case 1	:
			_HeroHPOnOffSprite[0].color = _OnOffColor[1];
			_HeroHPOnOffSprite[1].transform.localPosition = _OnOffPosition[1];
			_HeroHPOnOffLabel[1].text = "       Off";
			break;
		}

		// Uses the same 0 = On, 1 = Off layout as the hero switch. The speed, skill, camera shake
		// and effect switches below repeat this pattern, each with its own preference.
		_EnemyHPOnOffLabel[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_EnemyHPOnOffLabel[0], 78);
		switch(SingleTon<PrefsMgr>.Instance.GetEnemyHPOnOff())
		{
                case 0:
                    _EnemyHPOnOffSprite[0].color = _OnOffColor[0];
                    _EnemyHPOnOffSprite[1].transform.localPosition = _OnOffPosition[0];
                    _EnemyHPOnOffLabel[1].text = "On       ";
                    break;
                case 1:
                    _EnemyHPOnOffSprite[0].color = _OnOffColor[1];
                    _EnemyHPOnOffSprite[1].transform.localPosition = _OnOffPosition[1];
                    _EnemyHPOnOffLabel[1].text = "       Off";
                    break;
		}

		_SpeedOnOffLabel[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_SpeedOnOffLabel[0], 79);
		switch(SingleTon<PrefsMgr>.Instance.GetSpeedOnOff())
		{
                case 0:
                    _SpeedOnOffSprite[0].color = _OnOffColor[0];
                    _SpeedOnOffSprite[1].transform.localPosition = _OnOffPosition[0];
                    _SpeedOnOffLabel[1].text = "On       ";
                    break;
                case 1:
                    _SpeedOnOffSprite[0].color = _OnOffColor[1];
                    _SpeedOnOffSprite[1].transform.localPosition = _OnOffPosition[1];
                    _SpeedOnOffLabel[1].text = "       Off";
                    break;
		}

		_SkillOnOffLabel[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_SkillOnOffLabel[0], 80);
		switch(SingleTon<PrefsMgr>.Instance.GetSkillOnOff())
		{
		case 0	:
			_SkillOnOffSprite[0].color = _OnOffColor[0];
			_SkillOnOffSprite[1].transform.localPosition = _OnOffPosition[0];
			_SkillOnOffLabel[1].text = "On       ";
			break;
		case 1	:
			_SkillOnOffSprite[0].color = _OnOffColor[1];
			_SkillOnOffSprite[1].transform.localPosition = _OnOffPosition[1];
			_SkillOnOffLabel[1].text = "       Off";
			break;
		}		
		
		_CameraShakeOnOffLabel[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_CameraShakeOnOffLabel[0], 1651);
		switch(SingleTon<PrefsMgr>.Instance.GetCameraShakeOnOff())
		{
		case 0	:
			_CameraShakeOnOffSprite[0].color = _OnOffColor[0];
			_CameraShakeOnOffSprite[1].transform.localPosition = _OnOffPosition[0];
			_CameraShakeOnOffLabel[1].text = "On       ";
			break;
		case 1	:
			_CameraShakeOnOffSprite[0].color = _OnOffColor[1];
			_CameraShakeOnOffSprite[1].transform.localPosition = _OnOffPosition[1];
			_CameraShakeOnOffLabel[1].text = "       Off";
			break;
		}

		_EffectOnOffLabel[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_EffectOnOffLabel[0], 1650);
		switch(SingleTon<PrefsMgr>.Instance.GetEffectOnOff())
		{
                case 0:
                    _EffectOnOffSprite[0].color = _OnOffColor[0];
                    _EffectOnOffSprite[1].transform.localPosition = _OnOffPosition[0];
                    _EffectOnOffLabel[1].text = "On       ";
                    break;
                case 1:
                    _EffectOnOffSprite[0].color = _OnOffColor[1];
                    _EffectOnOffSprite[1].transform.localPosition = _OnOffPosition[1];
                    _EffectOnOffLabel[1].text = "       Off";
                    break;
		}
		
		// Every login type other than "UUID" shows only button 2. That includes "GPGS",
		// "GameCenter", "Facebook" and the "None" written by Click_LogOut.
		if (SingleTon<PrefsMgr>.Instance.GetLoginType() != "UUID")
        {
            _LoginButton[0].gameObject.SetActive(false);
            _LoginButton[1].gameObject.SetActive(false);
            _LoginButton[2].gameObject.SetActive(true);
        }
        else
        {
            // Market types 0 and 1 get the Google sprites and type 2 gets the Game Center sprites.
            // Any other type leaves the sprites the button already had.
            switch (SingleTon<ConfigMgr>.Instance.GetMarketType())
            {
                case 0:
                case 1:
                    _LoginButton[0].normalSprite = "Button_google";
                    _ButtonSprite.spriteName = "Icon_google";
                    break;
                case 2:
                    _LoginButton[0].normalSprite = "Button_GameCenter";
                    _ButtonSprite.spriteName = "Icon_GameCenter";
                    break;
            }

            _LoginButton[0].gameObject.SetActive(true);
            _LoginButton[1].gameObject.SetActive(true);
            _LoginButton[2].gameObject.SetActive(false);
        }

		
		// Builds two lines: a shared caption above a server-specific name, picked by login server
		// 0 or 1. Any other value leaves the label unchanged.
		switch (SingleTon<PrefsMgr>.Instance.GetLoginServer())
		{
		case 0	: _ServerLabel[0].text = string.Format("{0}\n{1}", SingleTon<TableMgr>.Instance.GetLanguage(_ServerLabel[0], 2137), SingleTon<TableMgr>.Instance.GetLanguage(_ServerLabel[0], 2133)); break;
		case 1	: _ServerLabel[0].text = string.Format("{0}\n{1}", SingleTon<TableMgr>.Instance.GetLanguage(_ServerLabel[0], 2137), SingleTon<TableMgr>.Instance.GetLanguage(_ServerLabel[0], 2134)); break;
		}

		_ServerLabel[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_ServerLabel[1], 2136);
		
		_LoginLabel[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_LoginLabel[0], 201);
		_LoginLabel[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_LoginLabel[1], 201);
		_LoginLabel[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_LoginLabel[2], 220);

		_OutLabel.text = SingleTon<TableMgr>.Instance.GetLanguage(_OutLabel, 221);
	}

	/// <summary>
	/// Plays the shared click sound _FX[0] before closing. The editor login path, Click_LogOut and
	/// OutOK also call this to close the popup.
	/// </summary>
	public void Click_Close()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		Close();
	}

	/// <summary>
	/// Runs when the slider moves. It saves the value and does no redraw, because the slider
	/// already shows that value.
	/// </summary>
	public void Slider_FX()
	{
		SingleTon<PrefsMgr>.Instance.SetFX(_Slider[0].value);
	}

	public void Slider_BGM()
	{
		SingleTon<PrefsMgr>.Instance.SetBGM(_Slider[1].value);
	}

	/// <summary>
	/// Flips the stored 0/1 value, then redraws BottomUIMgr and this popup. Of all the toggles,
	/// only this one also refreshes the bottom UI.
	/// </summary>
	public void Click_HeroHPOnOff()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		switch(SingleTon<PrefsMgr>.Instance.GetHeroHPOnOff())
		{
		case 0 : SingleTon<PrefsMgr>.Instance.SetHeroHPOnOff(1); break;
		case 1 : SingleTon<PrefsMgr>.Instance.SetHeroHPOnOff(0); break;
		}	
		
		SingleTon<BottomUIMgr>.Instance.SetScreen();
		SetScreen();
	}

	public void Click_EnemyHPOnOff()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		switch(SingleTon<PrefsMgr>.Instance.GetEnemyHPOnOff())
		{
		case 0 : SingleTon<PrefsMgr>.Instance.SetEnemyHPOnOff(1); break;
		case 1 : SingleTon<PrefsMgr>.Instance.SetEnemyHPOnOff(0); break;
		}	
		SetScreen();
	}

	public void Click_SpeedOnOff()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		switch(SingleTon<PrefsMgr>.Instance.GetSpeedOnOff())
		{
		case 0 : SingleTon<PrefsMgr>.Instance.SetSpeedOnOff(1); break;
		case 1 : SingleTon<PrefsMgr>.Instance.SetSpeedOnOff(0); break;
		}
		// Applies the new setting at once by setting Time.timeScale from PlayerMgr.GetPlaySpeed
		// after the flip.
		Time.timeScale = SingleTon<PlayerMgr>.Instance.GetPlaySpeed();
		SetScreen();
	}

	public void Click_SkillOnOff()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		switch(SingleTon<PrefsMgr>.Instance.GetSkillOnOff())
		{
		case 0 : SingleTon<PrefsMgr>.Instance.SetSkillOnOff(1); break;
		case 1 : SingleTon<PrefsMgr>.Instance.SetSkillOnOff(0); break;
		}
		SetScreen();
	}

	public void Click_EffectOnOff()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		switch(SingleTon<PrefsMgr>.Instance.GetEffectOnOff())
		{
		case 0 : SingleTon<PrefsMgr>.Instance.SetEffectOnOff(1); break;
		case 1 : SingleTon<PrefsMgr>.Instance.SetEffectOnOff(0); break;
		}
		SetScreen();
	}

	public void Click_CameraShakeOnOff()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		switch(SingleTon<PrefsMgr>.Instance.GetCameraShakeOnOff())
		{
		case 0 : SingleTon<PrefsMgr>.Instance.SetCameraShakeOnOff(1); break;
		case 1 : SingleTon<PrefsMgr>.Instance.SetCameraShakeOnOff(0); break;
		}
		SetScreen();
	}

	/// <summary>
	/// Moves to the next language index and wraps to 0 after the last one. For example, with 3
	/// entries in _LanguageList, index 2 becomes (2+1)%3 = 0. InGameUIMgr, BottomUIMgr and this
	/// popup are then redrawn in the new language.
	/// </summary>
	public void Click_Language()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		int _Change = (SingleTon<PrefsMgr>.Instance.GetLanguage()+1)%SingleTon<SystemMgr>.Instance._LanguageList.Count;
		SingleTon<PrefsMgr>.Instance.SetLanguage(_Change);
		MonoSingleton<InGameUIMgr>.Instance.SetScreen();
		SingleTon<BottomUIMgr>.Instance.SetScreen();
		SetScreen();
	}

	/// <summary>
	/// On a device this shows the waiting popup and authenticates through Unity's Social API,
	/// finishing in GPGS_AuthBack. In the editor it skips authentication, stores an ID from
	/// SystemMgr chosen by market type, then closes and restarts.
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
			
			Click_Close();
			SingleTon<SystemMgr>.Instance.Restart();
		}
	}

	/// <summary>
	/// Always hides the waiting popup first. On failure nothing else changes and the options popup
	/// stays open. On success the login type follows the market type (a type outside 0 to 2 keeps
	/// the old login type), the ID comes from Social.localUser, and the game restarts.
	/// </summary>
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
			Close();
			SingleTon<SystemMgr>.Instance.Restart();
		}
	}

	/// <summary>
	/// On a device this requests the email, public_profile and user_friends read permissions. In
	/// the editor it logs in only when SystemMgr._FacebookID is not empty; otherwise the click just
	/// plays the sound.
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
				Close();
				SingleTon<SystemMgr>.Instance.Restart();
			}
		}
	}

	/// <summary>
	/// Hides the waiting popup, then judges success by FB.IsLoggedIn. On success it stores the
	/// access token's user id as the login ID before closing and restarting.
	/// </summary>
	void Facebook_AuthBack(IResult _Result)
	{
		SingleTon<WaitingMgr>.Instance.Close();
		if (FB.IsLoggedIn)
		{
			SingleTon<PrefsMgr>.Instance.SetLoginType("Facebook");
			SingleTon<PrefsMgr>.Instance.SetLoginID(AccessToken.CurrentAccessToken.UserId);
			Close();
			SingleTon<SystemMgr>.Instance.Restart();
		}
	}

	/// <summary>
	/// Resets HeroAndFairyMgr and closes the popup, then writes "None" to both the login type and
	/// the ID, so both hold "None" when Restart runs.
	/// </summary>
	public void Click_LogOut()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();

		SingleTon<HeroAndFairyMgr>.Instance.ResetUp();

		Click_Close();		
		SingleTon<PrefsMgr>.Instance.SetLoginType("None");
		SingleTon<PrefsMgr>.Instance.SetLoginID("None");
		SingleTon<SystemMgr>.Instance.Restart();
		
	}

	/// <summary>
	/// HeroAndFairyMgr is reset before the confirmation appears, so the reset happens whichever
	/// button the player picks. Only OutOK closes the popup and calls NetworkMgr.Out; the second
	/// callback is null.
	/// </summary>
	public void Click_Out()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();

		SingleTon<HeroAndFairyMgr>.Instance.ResetUp();
		SingleTon<TwoButtonMgr>.Instance.Show(OutOK, null, 2, 3, 772, 1497);
	}

	void OutOK()
	{
		Click_Close();
		SingleTon<NetworkMgr>.Instance.Out();
	}

	/// <summary>
	/// Copies "&lt;provider&gt;,&lt;login id&gt;" to the clipboard and labels a "UUID" login as
	/// Guest. Any other login type, such as "None", copies nothing.
	/// </summary>
	public void Click_Copy()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();

		switch(SingleTon<PrefsMgr>.Instance.GetLoginType())
		{
		case "GPGS" : UniClipboard.SetText("Google,"+SingleTon<PrefsMgr>.Instance.GetLoginID()); break;
		case "Facebook" : UniClipboard.SetText("Facebook,"+SingleTon<PrefsMgr>.Instance.GetLoginID()); break;
		case "GameCenter" : UniClipboard.SetText("GameCenter,"+SingleTon<PrefsMgr>.Instance.GetLoginID()); break;
		case "UUID" : UniClipboard.SetText("Guest,"+SingleTon<PrefsMgr>.Instance.GetLoginID()); break;
		}

	}

	/// <summary>
	/// Only a code of exactly 17 characters goes to NetworkMgr.CheckCoupon. Any other length,
	/// including an empty input, opens a one-button message instead.
	/// </summary>
	public void Click_Coupon()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();

		if (_InputCoupon.value.Length == 17)
		{
			SingleTon<NetworkMgr>.Instance.CheckCoupon(_InputCoupon.value);
		}
		else
		{
			SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, 1086);
		}
	}
}
