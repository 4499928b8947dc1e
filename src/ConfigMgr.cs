/*
 * Holds game settings read from an encrypted JSON resource. LoadConfig reads the first line of the
 * Config text asset, decrypts it with _Key, parses it and copies the ZoneString array. Every
 * getter reads from that parsed data, so LoadConfig must run before any of them.
 */
using UnityEngine;
using GooglePlayGames;
using SimpleJSON;
using System.IO;

public class ConfigMgr : SingleTon<ConfigMgr>
{
	public bool _Test;

	public string _Key;

	JSONNode _Data;

	string[] _ZoneString;

	public void LoadConfig()
	{
		Object _Asset = Resources.Load("Config");

		StringReader _FReader = new StringReader(_Asset.ToString());

		_Data = JSON.Parse(CryptUtil.AESDecryptString(_FReader.ReadLine(), _Key));

		_FReader.Close();

		_ZoneString = new string[_Data["ZoneString"].Count];

		for(int i = 0; i < _ZoneString.Length; ++i)
		{
			_ZoneString[i] = (string)_Data["ZoneString"][i];
		}
	}

	public string GetCopylight()
	{
		return (string)_Data["Copylight"];
	}

	public int GetMarketType()
	{
		// MarketType is stored as a string in the JSON and parsed to an int here.
		return int.Parse((string)_Data["MarketType"]);
	}

	public string GetStore()
	{
		return (string)_Data["Store"];
	}

	public string GetIP(int _Num)
	{
		// In test mode entry 2 of the IP list is returned whatever _Num is; otherwise _Num picks
		// the entry.
		if(_Test)
		{
			return (string)_Data["IP"][2];
		}

		return (string)_Data["IP"][_Num];
	}

	public string GetAppID()
	{
		return (string)_Data["AppID"];
	}

	public string[] GetZoneString()
	{
		return _ZoneString;
	}

	public string GetZoneString(int _Num)
	{
		return _ZoneString[_Num];
	}

	public string GetOneStore()
	{
		return (string)_Data["OneStore"];
	}

	public string GetGooglePublicKey()
	{
		return ((string)_Data["GooglePublicKey"]);
	}

	public string GetOneStorePublicKey()
	{
		return ((string)_Data["OneStorePublicKey"]);
	}
}
