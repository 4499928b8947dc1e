/*
 * Holds the language list, shaders, materials and audio sources set in the inspector. It also
 * wraps scene changes, background-music switching, plugin session calls and formatting of
 * durations and large numbers. SetSystem must run before scene changes, because its sceneLoaded
 * handler is what releases the lock that MoveScene sets. Restart stops network posts and closes
 * popups, bottom UI and tutorial state before forcing a move to Title.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using System.Text;

public class SystemMgr : SingleTon<SystemMgr>
{
	public List<SystemLanguage> _LanguageList = new List<SystemLanguage>();

	public Shader[] _Shader;
	public Material[] _Material;
	public AudioSource[] _BGM;
	public AudioSource[] _FX;

	public int _Version;

	public string _GoogleID = string.Empty;
	public string _FacebookID = string.Empty;
	public string _GameCenterID = string.Empty;

	private int _ServerWeek;
	private string _Scene;
	/// <summary>
	/// These two fields hold the last GetDoubleString input and its formatted result.
	/// </summary>
	private double _DoubleInput;
	private string _DoubleString;

	/// <summary>
	/// MoveScene clears this and MoveEnd sets it again, so only one unforced scene load runs at a
	/// time.
	/// </summary>
	private bool _Movable = true;
	private bool _Show;

	private void Start()
	{
		IgaworksUnityAOS.IgaworksUnityPluginAOS.InitPlugin();
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.setUserId(SystemInfo.deviceUniqueIdentifier);
		IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.initialize();
		IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.requestPopupResource();
		IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.setNotificationIconStyle("ic_stat_white_icon_g", "ic_stat_white_icon", "ffffffff");
	}

	public void SetSystem()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Time.timeScale = 1;

		SceneManager.sceneLoaded += new UnityAction<Scene, LoadSceneMode>(MoveEnd);
	}

	private void OnApplicationFocus(bool _Focus)
	{
		if (_Focus)
		{
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession();
			IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.resume();

			// The null check lets regaining focus proceed when no NetworkMgr instance is present.
			if (SingleTon<NetworkMgr>.Instance != null)
				SingleTon<NetworkMgr>.Instance.Time();
		}
		else
		{
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.endSession();
		}
	}

	public void Restart()
	{
		SingleTon<NetworkMgr>.Instance.StopPost();
		SingleTon<PopupMgr>.Instance.ClearPopup();
		SingleTon<BottomUIMgr>.Instance.Close();
		SingleTon<TutorialMgr>.Instance._PlayingTuto = string.Empty;
		SingleTon<TutorialMgr>.Instance.Click_Close();
		// Passing true bypasses the movement lock, so a restart still runs while another load is
		// pending.
		MoveScene("Title", true);
	}

	public void Quit()
	{
		Application.Quit();
	}

	public void PlayFX(int _Index)
	{
		if (_Index >= 0 && _Index < _FX.Length)
		{
			if (_FX[_Index] != null)
			{
				_FX[_Index].Play();
			}
		}
	}

	public double GetTimestamp()
	{
		return ((DateTime.UtcNow - (new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc))).TotalSeconds);
	}

	/// <summary>
	/// Appends days, hours, minutes, then seconds, skipping units that are zero, and stops once
	/// _Cnt units are written. For example, 90061 seconds with _Cnt 2 gives only the day and hour
	/// parts, and _Cnt 0 gives an empty string. Seconds carry no trailing space.
	/// </summary>
	public string GetDateTime(double _Stamp, int _Cnt)
	{
		TimeSpan dateTime = TimeSpan.FromSeconds(_Stamp);
		StringBuilder result = new StringBuilder();
		int cnt = 0;

		if (dateTime.Days > 0)
		{
			result.AppendFormat("{0}{1} ", dateTime.Days, SingleTon<TableMgr>.Instance.GetLanguage(null, 486));
			++cnt;
		}

		if (cnt >= _Cnt)
			return result.ToString();

		if (dateTime.Hours > 0)
		{
			result.AppendFormat("{0}{1} ", dateTime.Hours, SingleTon<TableMgr>.Instance.GetLanguage(null, 487));
			++cnt;
		}

		if (cnt >= _Cnt)
			return result.ToString();

		if (dateTime.Minutes > 0)
		{
			result.AppendFormat("{0}{1} ", dateTime.Minutes, SingleTon<TableMgr>.Instance.GetLanguage(null, 488));
			++cnt;
		}

		if (cnt >= _Cnt)
			return result.ToString();

		if (dateTime.Seconds > 0)
			result.AppendFormat("{0}{1}", dateTime.Seconds, SingleTon<TableMgr>.Instance.GetLanguage(null, 575));

		return result.ToString();
	}

	public string GetDate()
	{
		// Month and day are zero-padded, so March 5 gives "0305".
		return string.Format("{0:D2}{1:D2}", DateTime.Now.Month, DateTime.Now.Day);
	}

	public int GetServerWeek()
	{
		return _ServerWeek;
	}

	public void SetServerWeek(int _ServerWeek)
	{
		this._ServerWeek = _ServerWeek;
	}

	public string GetSceneName()
	{
		return _Scene;
	}

	public void MoveScene(string _Scene, bool _Ignore = false)
	{
		if(_Movable || _Ignore)
		{
			this._Scene = _Scene;
			_Movable = false;
			
			// Music changes only when the target differs from the active scene. Title plays source
			// 0; Stage, Boss and Dungeon play source 1; any other name keeps the current music.
			if(SceneManager.GetActiveScene().name != _Scene)
			{
				switch(_Scene)
				{
					case "Title":
						_BGM[1].Stop();
						_BGM[0].Play();
						break;
					case "Stage":
						_BGM[0].Stop();
						_BGM[1].Play();
						break;
					case "Boss":
						_BGM[0].Stop();
						_BGM[1].Play();
						break;
					case "Dungeon":
						_BGM[0].Stop();
						_BGM[1].Play();
						break;
				}
			}

			SceneManager.LoadSceneAsync(_Scene);
		}
	}

	private void MoveEnd(Scene _Scene, LoadSceneMode _Mode)
	{
		_Movable = true;
	}

	public Color GetItemFrameColor(int _Grade)
	{
		// Grades -1 and 1 to 4 have fixed colours, and every other value, including 0, falls
		// through to white.
		switch(_Grade)
		{
		case -1:
			return new Color(0.54f, 0.4f, 0.27f, 1);
		default:
			return Color.white;
		case 1:
			return new Color(0.33f, 0.53f, 0.17f, 1);
		case 2:
			return new Color(0.18f, 0.51f, 0.87f, 1);
		case 3:
			return new Color(0.51f, 0.13f, 0.71f, 1);
		case 4:
			return new Color(0.96f, 0.78f, 0.15f, 1);
		}
	}

	public void SetLayer(GameObject _Obj, string _LayerName, bool _ApplyChildren)
	{
		int layer = LayerMask.NameToLayer(_LayerName);

		// NGUITools.SetLayer applies the layer to the object and its whole hierarchy.
		if (_ApplyChildren)
			NGUITools.SetLayer(_Obj, layer);
		else
			_Obj.layer = layer;
	}

	/// <summary>
	/// Scales the number into groups of three digits with a letter suffix and keeps two truncated
	/// decimals. For example, 12345 gives e 4 and n 1.2345, which shifts to n 12.345 with e 3, so
	/// one group and "12.34A". Repeating the previous input returns the cached string.
	/// </summary>
	public string GetDoubleString(double _Input)
	{
		if (_Input == 0)
			return "0";

		if (_Input == _DoubleInput)
			return _DoubleString;
		else
			_DoubleInput = _Input;

		int sign = (_Input < 0 ? -1 : 1);
		_Input *= sign;

		int e = (int)Math.Log10(_Input);
		double n = _Input / Math.Pow(10, e);

		switch (e % 3)
		{
		case 0: break;
		case 1: n *= 10; --e;  break;
		case 2: n *= 100; e -= 2; break;
		}

		e /= 3;

		if (e > 0)
			_DoubleString = string.Format("{0}{1}", Math.Truncate(n * 100) / 100 * sign, GetCode(e));
		else
			_DoubleString = string.Format("{0}", Math.Truncate(n * 100) / 100 * sign);

		return _DoubleString;
	}

	/// <summary>
	/// Maps a group count to spreadsheet-style letters, so 1 gives "A", 26 gives "Z", 27 gives "AA"
	/// and 28 gives "AB".
	/// </summary>
	private string GetCode(int _Length, string _String = "")
	{
		int division = (_Length - 1) / 26;

		if (division > 0)
			_String = string.Format("{0}{1}", _String, GetCode(division, _String));

		int mod = (_Length - 1) % 26;
		_String = string.Format("{0}{1}", _String, (char)(mod + 65));

		return _String;
	}

	public void ShowNotice()
	{
		// The flag is never cleared in this class, so the notice popup shows at most once per
		// instance.
		if (!_Show)
		{
			_Show = true;
			IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.showPopUp("ft_notice");
		}
	}
}
