/*
 * Caches player settings in fields and mirrors each one to PlayerPrefs. Every setter writes both
 * the field and its key at once, but getters return only the field, so their values are meaningful
 * only after LoadPrefs runs. LoadPrefs reads each key with a default and passes it through the
 * matching setter. Those setters also push audio volumes onto the SystemMgr sources, so
 * SystemMgr's language list and audio arrays must be populated first. Notice and prologue values
 * skip the cache and read PlayerPrefs directly.
 */
using UnityEngine;

public class PrefsMgr : SingleTon<PrefsMgr>
{
	/// <summary>
	/// When set in the inspector, Start deletes every stored PlayerPrefs key, so the next LoadPrefs
	/// falls back to all defaults.
	/// </summary>
	public bool _Reset;
	private int _Term;
	private string _LoginType;
	private string _LoginID;
	private int _LoginServer;
	private int _Language;
	private float _BGMVolumn;
	private float _FXVolumn;
	private int[] _Position = new int[2];
	private int _HeroHPOnOff;
	private int _EnemyHPOnOff;
	private int _SpeedOnOff;
	private int _SkillOnOff;
	private int _BossAuto;
	private int _CameraShakeOnOff;
	private int _EffectOnOff;

	private void Start()
	{
		if (_Reset)
			PlayerPrefs.DeleteAll();
	}

	public void LoadPrefs()
	{
		SetTerm(PlayerPrefs.GetInt("Term", 0));
		SetLoginType(PlayerPrefs.GetString("L_Type", "None"));
		SetLoginID(PlayerPrefs.GetString("LoginID", "None"));
		SetLoginServer(PlayerPrefs.GetInt("LoginServer", 0));

		// A stored language index is used only if it is below the size of SystemMgr's language
		// list. Otherwise the device language's position in that list is taken, or index 1 when
		// the device language is not listed.
		if (PlayerPrefs.HasKey("Language") && PlayerPrefs.GetInt("Language") < SingleTon<SystemMgr>.Instance._LanguageList.Count)
			SetLanguage(PlayerPrefs.GetInt("Language"));
		else
		{
			int language = 1;

			if (SingleTon<SystemMgr>.Instance._LanguageList.Contains(Application.systemLanguage))
				language = SingleTon<SystemMgr>.Instance._LanguageList.FindIndex(_Language => _Language == Application.systemLanguage);

			SetLanguage(language);
		}

		// First-run defaults are volumes of 0.5, position (1,1) and skill and boss-auto toggles of
		// 1, with every other toggle at 0.
		SetBGM(PlayerPrefs.GetFloat("BGM", 0.5f));
		SetFX(PlayerPrefs.GetFloat("FX", 0.5f));
		SetPosition(PlayerPrefs.GetInt("PositionX", 1), PlayerPrefs.GetInt("PositionY", 1));
		SetHeroHPOnOff(PlayerPrefs.GetInt("HeroHPOnOff", 0));
		SetEnemyHPOnOff(PlayerPrefs.GetInt("EnemyHPOnOff", 0));
		SetSpeedOnOff(PlayerPrefs.GetInt("SpeedOnOff", 0));
		SetSkillOnOff(PlayerPrefs.GetInt("SkillOnOff", 1));
		SetBossAuto(PlayerPrefs.GetInt("BossAuto", 1));
		SetCameraShakeOnOff(PlayerPrefs.GetInt("CameraShakeOnOff", 0));
		SetEffectOnOff(PlayerPrefs.GetInt("EffectOnOff", 0));
	}

	public void SetTerm(int _Num)
	{
		_Term = _Num;
		PlayerPrefs.SetInt("Term", _Term);
	}

	public int GetTerm()
	{
		return _Term;
	}

	public void SetLoginType(string _Type)
	{
		_LoginType = _Type;
		PlayerPrefs.SetString("L_Type", _LoginType);
	}

	public string GetLoginType()
	{
		return _LoginType;
	}

	public void SetLoginID(string _ID)
	{
		_LoginID = _ID;
		PlayerPrefs.SetString("LoginID", _LoginID);
	}

	public string GetLoginID()
	{
		return _LoginID;
	}

	public void SetLoginServer(int _Num)
	{
		_LoginServer = _Num;
		PlayerPrefs.SetInt("LoginServer", _LoginServer);
	}

	public int GetLoginServer()
	{
		return _LoginServer;
	}

	public void SetLanguage(int _Num)
	{
		_Language = _Num;
		PlayerPrefs.SetInt("Language", _Num);
	}

	public int GetLanguage()
	{
		return _Language;
	}

	public void SetBGM(float _Volumn)
	{
		_BGMVolumn = _Volumn;

		for (int i = 0; i < SingleTon<SystemMgr>.Instance._BGM.Length; i++)
		{
			SingleTon<SystemMgr>.Instance._BGM[i].volume = _Volumn;
		}

		PlayerPrefs.SetFloat("BGM", _Volumn);
	}

	public float GetBGM()
	{
		return _BGMVolumn;
	}

	public void SetFX(float _Volumn)
	{
		_FXVolumn = _Volumn;

		for (int i = 0; i < SingleTon<SystemMgr>.Instance._FX.Length; i++)
		{
			SingleTon<SystemMgr>.Instance._FX[i].volume = _Volumn;
		}

		PlayerPrefs.SetFloat("FX", _Volumn);
	}

	public float GetFX()
	{
		return _FXVolumn;
	}

	public void SetHeroHPOnOff(int _Num)
	{
		_HeroHPOnOff = _Num;
		PlayerPrefs.SetInt("HeroHPOnOff", _HeroHPOnOff);
	}

	public int GetHeroHPOnOff()
	{
		return _HeroHPOnOff;
	}

	public void SetEnemyHPOnOff(int _Num)
	{
		_EnemyHPOnOff = _Num;
		PlayerPrefs.SetInt("EnemyHPOnOff", _EnemyHPOnOff);
	}

	public int GetEnemyHPOnOff()
	{
		return _EnemyHPOnOff;
	}

	public void SetSpeedOnOff(int _Num)
	{
		_SpeedOnOff = _Num;
		PlayerPrefs.SetInt("SpeedOnOff", _SpeedOnOff);
	}

	public int GetSpeedOnOff()
	{
		return _SpeedOnOff;
	}

	public void SetSkillOnOff(int _Num)
	{
		_SkillOnOff = _Num;
		PlayerPrefs.SetInt("SkillOnOff", _SkillOnOff);
	}

	public int GetSkillOnOff()
	{
		return _SkillOnOff;
	}

	public void SetBossAuto(int _Num)
	{
		_BossAuto = _Num;
		PlayerPrefs.SetInt("BossAuto", _BossAuto);
	}

	public int GetBossAuto()
	{
		return _BossAuto;
	}

	public void SetCameraShakeOnOff(int _Num)
	{
		_CameraShakeOnOff = _Num;
		PlayerPrefs.SetInt("CameraShakeOnOff", _CameraShakeOnOff);
	}

	public int GetCameraShakeOnOff()
	{
		return _CameraShakeOnOff;
	}

	public void SetEffectOnOff(int _Num)
	{
		_EffectOnOff = _Num;
		PlayerPrefs.SetInt("EffectOnOff", _EffectOnOff);
	}

	public int GetEffectOnOff()
	{
		return _EffectOnOff;
	}

	public void SetPosition(int _X, int _Y)
	{
		_Position[0] = _X;
		_Position[1] = _Y;
		PlayerPrefs.SetInt("PositionX", _Position[0]);
		PlayerPrefs.SetInt("PositionY", _Position[1]);
	}

	/// <summary>
	/// _XY selects the axis, 0 for X and 1 for Y; any other value falls outside the two-element
	/// array.
	/// </summary>
	public int GetPosition(int _XY)
	{
		return _Position[_XY];
	}

	/// <summary>
	/// Stores the month and day returned by SystemMgr.GetDate as a four-digit string.
	/// </summary>
	public void SetNoticeDate()
	{
		PlayerPrefs.SetString("NoticeDate", SingleTon<SystemMgr>.Instance.GetDate());
	}

	public string GetNoticeDate()
	{
		return PlayerPrefs.GetString("NoticeDate");
	}

	/// <summary>
	/// Each notice number gets its own key, so number 3 is stored under "NoticeSkip3". Numbers
	/// never set read back as 0.
	/// </summary>
	public void SetNoticeSkip(int _Num, int _Skip)
	{
		PlayerPrefs.SetInt("NoticeSkip" + _Num, _Skip);
	}

	public int GetNoticeSkip(int _Num)
	{
		return PlayerPrefs.GetInt("NoticeSkip" + _Num, 0);
	}

	public bool GetPrologueShowed()
	{
		// Stored as 1 or 0, and any nonzero value counts as shown.
		return PlayerPrefs.GetInt("PrologueShowed", 0) != 0;
	}

	public void SetPrologueShowed(bool _Showed)
	{
		PlayerPrefs.SetInt("PrologueShowed", _Showed ? 1 : 0);
	}

	/// <summary>
	/// ContextMenu lets this reset be run from the component's context menu in the Unity editor.
	/// </summary>
	[ContextMenu("Clear Prologue Showed")]
	public void ClearPrologueShowed()
	{
		PlayerPrefs.SetInt("PrologueShowed", 0);
	}
}
