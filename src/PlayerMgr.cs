using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's state: filled by NetworkMgr.LoginReceive and changed by the screens. A setter or
/// adder whose last parameter is a bool sends the change to the server when it is true; the other
/// changes a screen makes are sent at once, except where the caller sends them itself.
/// </summary>
public class PlayerMgr : SingleTon<PlayerMgr>
{
	private class Artifact
	{
		public int _IDX;
		public int _Type;
		public int _Enchant;
		public int _Awaken;
		public int _Equip;
	}

	private class SecretStore
	{
		public int _Num;
		public int _Limit;
		public int _Cnt;
	}

	public bool _CheckTime;
	public bool _ExplorationCheck;
	public bool _ConnectionCheck;
	public bool[] _AchieveChecks = new bool[0];
	public List<float[]> _C_PartyBuff = new List<float[]>();
	public List<float[]> _T_PartyBuff = new List<float[]>();
	public int _PlayDungeon;
	public int _PlayRaidIDX;
	public int _BossAutoCnt = 11;

	// Account
	private int _IDX = -1;
	private string _Name;
	private int _Lv;
	private int _Exp;
	private int _FirstAccess;
	private int _Attendance;
	private int _Resurrection;

	// Stage, tower, dungeon
	private int _Stage;
	private int _Floor;
	private int _Tower;
	private int _Dungeon;
	private Dictionary<int, int> _DungeonEEntranceCount = new Dictionary<int, int>();
	private Dictionary<int, int> _DungeonEBuyCount = new Dictionary<int, int>();

	// Resources, charged items, store
	private Dictionary<int, double> _Resource = new Dictionary<int, double>();
	private Dictionary<int, int> _ChargedItem = new Dictionary<int, int>();
	private Dictionary<int, double> _ChargedTime = new Dictionary<int, double>();
	private Dictionary<int, int> _StoreDaily = new Dictionary<int, int>();
	private Dictionary<int, int> _ResetItem = new Dictionary<int, int>();
	private Dictionary<(int, int), SecretStore> _SecretStore = new Dictionary<(int, int), SecretStore>();
	private Dictionary<int, int> _AchievementPackage = new Dictionary<int, int>();
	private int _PlaySpeed;
	private double _PlaySpeedTime;
	private const int _SecretStoreSlotCnt = 20;

	// Heroes and slots
	private Dictionary<int, int> _HeroLv = new Dictionary<int, int>();
	private Dictionary<int, int> _HeroGrade = new Dictionary<int, int>();
	private Dictionary<int, int> _HeroAwaken = new Dictionary<int, int>();
	private int[] _HeroSlot = new int[] { -1, -1, -1, -1 };
	private int[] _TowerHeroSlot = new int[] { -1, -1, -1, -1 };
	private int[] _ColosseumHeroSlot = new int[] { -1, -1, -1, -1 };
	private List<int> _TeamColor = new List<int>();

	// Colosseum
	private int _ColosseumNum;
	private int _ColosseumRank;
	private int _ColosseumScore;
	private int _ColosseumWin;
	private int _ColosseumCnt;
	private int _SaveRank = -1;
	private int _SaveScore;
	private int _SaveLast = -1;

	// Artifacts and player skills
	private List<Artifact> _Artifact = new List<Artifact>();
	private int _ArtifactNext;
	private Dictionary<int, int> _PlayerSkillEnchant = new Dictionary<int, int>();
	private float[] _PlayerSkillBuff = new float[System.Enum.GetValues(typeof(AbilityType)).Length];

	// Fairy
	private int _Fairy;
	private int _FairyLv;
	private double _FairyWorkTime;
	private List<int> _FairyAlbum = new List<int>();

	// Achievements, events, connections, tutorials
	private Dictionary<(int, int), int> _AchievementChecker = new Dictionary<(int, int), int>();
	private Dictionary<(int, int), double> _AchievementValue = new Dictionary<(int, int), double>();
	private int _EventDays;
	private string _EventEndDate = string.Empty;
	private Dictionary<int, double> _EventValue = new Dictionary<int, double>();
	private Dictionary<int, bool> _EventCheck = new Dictionary<int, bool>();
	private bool[] _EventCheckable = new bool[0];
	private List<int> _Connection = new List<int>();
	private Dictionary<string, int> _Tuto = new Dictionary<string, int>();

	// Exploration
	private Dictionary<int, double> _ExplorationTime = new Dictionary<int, double>();
	private Dictionary<int, List<int>> _ExplorationHero = new Dictionary<int, List<int>>();



	// **** Non-public

	private static V GetValue<K, V>(Dictionary<K, V> _Dictionary, K _Key, V _Default)
	{
		V _Value;

		if (_Dictionary.TryGetValue(_Key, out _Value))
			return _Value;

		return _Default;
	}

	private Artifact FindArtifact(int _A_IDX)
	{
		return _Artifact.Find((Artifact _Item) => { return _Item._IDX == _A_IDX; });
	}

	private List<float[]> ToFloatBuffs(List<int[]> _Buffs)
	{
		List<float[]> _Result = new List<float[]>();

		for (int i = 0; i < _Buffs.Count; i++)
		{
			float[] _Row = new float[_Buffs[i].Length];

			for (int j = 0; j < _Row.Length; j++)
				_Row[j] = _Buffs[i][j];

			_Result.Add(_Row);
		}

		return _Result;
	}



	// **** Public

	/// <summary>
	/// Clears everything Login fills, so a restart at Title starts from an empty player.
	/// </summary>
	public void SetArray()
	{
		_CheckTime = false;
		_ExplorationCheck = false;
		_ConnectionCheck = false;
		_AchieveChecks = new bool[0];
		_C_PartyBuff = new List<float[]>();
		_T_PartyBuff = new List<float[]>();
		_PlayDungeon = 0;
		_PlayRaidIDX = 0;
		_BossAutoCnt = 11;

		_IDX = -1;
		_Name = null;
		_Lv = 0;
		_Exp = 0;
		_FirstAccess = 0;
		_Attendance = 0;
		_Resurrection = 0;

		_Stage = 0;
		_Floor = 0;
		_Tower = 0;
		_Dungeon = 0;
		_DungeonEEntranceCount.Clear();
		_DungeonEBuyCount.Clear();

		_Resource.Clear();
		_ChargedItem.Clear();
		_ChargedTime.Clear();
		_StoreDaily.Clear();
		_ResetItem.Clear();
		_SecretStore.Clear();
		_AchievementPackage.Clear();
		_PlaySpeed = 0;
		_PlaySpeedTime = 0;

		_HeroLv.Clear();
		_HeroGrade.Clear();
		_HeroAwaken.Clear();
		ResetHeroSlot();
		ResetTowerHeroSlot();
		ResetColosseumHeroSlot();
		_TeamColor.Clear();

		_ColosseumNum = 0;
		_ColosseumRank = 0;
		_ColosseumScore = 0;
		_ColosseumWin = 0;
		_ColosseumCnt = 0;
		SetSaveRank(-1, 0, -1);

		_Artifact.Clear();
		_ArtifactNext = 0;
		_PlayerSkillEnchant.Clear();
		System.Array.Clear(_PlayerSkillBuff, 0, _PlayerSkillBuff.Length);

		_Fairy = 0;
		_FairyLv = 0;
		_FairyWorkTime = 0;
		_FairyAlbum.Clear();

		_AchievementChecker.Clear();
		_AchievementValue.Clear();
		_EventDays = 0;
		_EventEndDate = string.Empty;
		_EventValue.Clear();
		_EventCheck.Clear();
		_EventCheckable = new bool[0];
		_Connection.Clear();
		_Tuto.Clear();

		_ExplorationTime.Clear();
		_ExplorationHero.Clear();
	}

	// Account

	public int GetIDX()
	{
		return _IDX;
	}

	public void SetIDX(int _IDX)
	{
		this._IDX = _IDX;
	}

	public string GetName()
	{
		return _Name;
	}

	public void SetName(string _Name)
	{
		this._Name = _Name;
	}

	/// <summary>
	/// 0-based; the screens show GetLv() + 1.
	/// </summary>
	public int GetLv()
	{
		return _Lv;
	}

	public void SetLv(int _Lv)
	{
		this._Lv = _Lv;
	}

	public int GetExp()
	{
		return _Exp;
	}

	public void SetExp(int _Exp)
	{
		this._Exp = _Exp;
	}

	/// <summary>
	/// Each level needs TableMgr.GetNeedExp(level) more; the spare experience carries over, and a
	/// level reached shows the level-up popup. The server is told either way.
	/// </summary>
	public void AddEXP(int _Value)
	{
		bool _LvUp = false;
		_Exp += _Value;

		while (SingleTon<TableMgr>.Instance.GetNeedExp(_Lv) > 0 && _Exp >= SingleTon<TableMgr>.Instance.GetNeedExp(_Lv))
		{
			_Exp -= SingleTon<TableMgr>.Instance.GetNeedExp(_Lv);
			_Lv++;
			_LvUp = true;
		}

		SingleTon<NetworkMgr>.Instance.UpdatePlayerExp();

		if (_LvUp)
			SingleTon<LvUPEffectMgr>.Instance.Show();
	}

	public void SetFirstAccess(int _FirstAccess)
	{
		this._FirstAccess = _FirstAccess;
	}

	/// <summary>
	/// The day of the attendance calendar reached, 0-based: the server counts a new day's first
	/// login and mails that day's reward; the days below it are past.
	/// </summary>
	public int GetAttendance()
	{
		return _Attendance;
	}

	public void SetAttendance(int _Attendance)
	{
		this._Attendance = _Attendance;
	}

	// Stage

	public int GetStageFull()
	{
		return _Stage;
	}

	/// <summary>
	/// Ten stages make an episode; 9 is the boss stage.
	/// </summary>
	public int GetStageInEpisode()
	{
		return _Stage % 10;
	}

	public int GetEpisodeInTable()
	{
		return _Stage / 10;
	}

	/// <summary>
	/// A stage beyond the best one reached becomes the best (achievement type 7 of each category,
	/// which the rankings, the challenge gates and the offline jump read).
	/// </summary>
	public void SetStage(int _Stage, bool _Update)
	{
		this._Stage = _Stage;

		if (_Update)
			SingleTon<NetworkMgr>.Instance.UpdatePlayerStage();

		if (_Stage > GetAchievementValue((int)E_Achievement.Stage, 7))
		{
			for (int c = 0; c < 3; c++)
			{
				SetAchievementValue(c, 7, _Stage);

				if (_Update)
					SingleTon<NetworkMgr>.Instance.UpdateAchievementValue(c, 7);
			}

			UpdateAchiveCheck();
		}
	}

	public void AddStage(bool _Update, int _Value)
	{
		SetStage(_Stage + _Value, _Update);
	}

	// Resources

	public double GetResource(int _Num)
	{
		return GetValue(_Resource, _Num, 0d);
	}

	public void SetResource(int _Num, double _Value)
	{
		_Resource[_Num] = _Value;
	}

	public void AddResource(int _Num, double _Value, bool _Update = true)
	{
		_Resource[_Num] = GetResource(_Num) + _Value;

		if (_Update)
			SingleTon<NetworkMgr>.Instance.UpdateResource(_Num, _Resource[_Num]);
	}

	/// <summary>
	/// Spends _Value if the player has that much, and tells the server; otherwise changes nothing.
	/// </summary>
	public bool UseResource(int _Num, double _Value)
	{
		if (GetResource(_Num) < _Value)
			return false;

		_Resource[_Num] = GetResource(_Num) - _Value;
		SingleTon<NetworkMgr>.Instance.UpdateResource(_Num, _Resource[_Num]);

		return true;
	}

	public void ResetResource(int _Num)
	{
		_Resource[_Num] = 0;
		SingleTon<NetworkMgr>.Instance.UpdateResource(_Num, 0);
	}

	// Charged items

	/// <summary>
	/// Charges come back one every TableMgr.GetChargedItemTime seconds after GetChargedTime, up to
	/// the table's maximum; an item never used is full.
	/// </summary>
	public int GetChargedItem(int _Num)
	{
		int _Cnt = GetValue(_ChargedItem, _Num, 0);
		int _Max = SingleTon<TableMgr>.Instance.GetChargedItemMax(_Num);
		double _Interval = SingleTon<TableMgr>.Instance.GetChargedItemTime(_Num);

		if (_Cnt < _Max && _Interval > 0)
		{
			int _Add = (int)((SingleTon<SystemMgr>.Instance.GetTimestamp() - GetChargedTime(_Num)) / _Interval);

			if (_Add > 0)
			{
				_Cnt = Mathf.Min(_Max, _Cnt + _Add);
				_ChargedItem[_Num] = _Cnt;
				_ChargedTime[_Num] = GetChargedTime(_Num) + _Add * _Interval;
			}
		}

		return _Cnt;
	}

	/// <summary>
	/// The time the last charge was counted from; the next one comes TableMgr.GetChargedItemTime later.
	/// </summary>
	public double GetChargedTime(int _Num)
	{
		return GetValue(_ChargedTime, _Num, 0d);
	}

	public void SetChargedItem(int _Num, int _Cnt, double _Time)
	{
		_ChargedItem[_Num] = _Cnt;
		_ChargedTime[_Num] = _Time;
	}

	/// <summary>
	/// Spending from a full stock starts the recharge clock now.
	/// </summary>
	public void UseChargedItem(int _Num)
	{
		int _Cnt = GetChargedItem(_Num);

		if (_Cnt >= SingleTon<TableMgr>.Instance.GetChargedItemMax(_Num))
			_ChargedTime[_Num] = SingleTon<SystemMgr>.Instance.GetTimestamp();

		_ChargedItem[_Num] = Mathf.Max(0, _Cnt - 1);
		SingleTon<NetworkMgr>.Instance.UpdateChargedItem(_Num);
	}

	// Play speed

	/// <summary>
	/// The bought speed while its time lasts, otherwise 1.
	/// </summary>
	public int GetBoughtPlaySpeed()
	{
		if (_PlaySpeed > 1 && _PlaySpeedTime > SingleTon<SystemMgr>.Instance.GetTimestamp())
			return _PlaySpeed;

		return 1;
	}

	/// <summary>
	/// The game's speed: the bought speed, unless the option turns it off.
	/// </summary>
	public float GetPlaySpeed()
	{
		if (SingleTon<PrefsMgr>.Instance.GetSpeedOnOff() != 0)
			return 1;

		return GetBoughtPlaySpeed();
	}

	public void SetPlaySpeed(int _PlaySpeed)
	{
		this._PlaySpeed = _PlaySpeed;
	}

	/// <summary>
	/// The timestamp the bought speed ends at.
	/// </summary>
	public double GetPlaySpeedTime()
	{
		return _PlaySpeedTime;
	}

	public void SetPlaySpeedTime(double _PlaySpeedTime)
	{
		this._PlaySpeedTime = _PlaySpeedTime;
	}

	public void ChangeSpeed(int _Speed, int _Time)
	{
		ChangeSpeed(_Speed, _Time, false);
	}

	/// <summary>
	/// Buys _Speed for _Time seconds: from now, or added to the time left when _Extend is set (the
	/// callers pass it when the speed is the one already running). The game speeds up at once.
	/// </summary>
	public void ChangeSpeed(int _Speed, double _Time, bool _Extend)
	{
		double _Now = SingleTon<SystemMgr>.Instance.GetTimestamp();

		_PlaySpeedTime = (_Extend && _PlaySpeedTime > _Now ? _PlaySpeedTime : _Now) + _Time;
		_PlaySpeed = _Speed;
		SingleTon<NetworkMgr>.Instance.UpdatePlayerPlaySpeed(_Speed);

		Time.timeScale = GetPlaySpeed();
	}

	// Store

	/// <summary>
	/// The days left on a daily package; it can be bought again when none are left.
	/// </summary>
	public int GetStoreDailyCnt(int _PackageID)
	{
		return GetValue(_StoreDaily, _PackageID, 0);
	}

	public bool CheckStoreDaily(int _PackageID)
	{
		return GetStoreDailyCnt(_PackageID) <= 0;
	}

	/// <summary>
	/// A purchase sets the days and tells the server; Login passes false.
	/// </summary>
	public void SetStoreDaily(int _PackageID, int _Cnt, bool _Update = true)
	{
		_StoreDaily[_PackageID] = _Cnt;

		if (_Update)
			SingleTon<NetworkMgr>.Instance.UpdateStoreDaily(_PackageID, _Cnt);
	}

	public int GetResetItem(int _RI_IDX)
	{
		return GetValue(_ResetItem, _RI_IDX, 0);
	}

	public void SetResetItem(int _RI_IDX, int _Value)
	{
		_ResetItem[_RI_IDX] = _Value;
	}

	public void AddResetItem(int _RI_IDX, int _Value)
	{
		_ResetItem[_RI_IDX] = GetResetItem(_RI_IDX) + _Value;
		SingleTon<NetworkMgr>.Instance.UpdateResetItem(_RI_IDX, _Value);
	}

	/// <summary>
	/// A package's gold grows with the player: its value counts clears of the player's stage.
	/// </summary>
	public double GetRewardGoldWhenBuyProduct(int _PackageID, int _Num)
	{
		return SingleTon<TableMgr>.Instance.GetPackageValue(_PackageID, _Num) * SingleTon<TableMgr>.Instance.GetStageGold(_Stage);
	}

	/// <summary>
	/// Opens the diamond tab of the store, as the HUD's diamond button does.
	/// </summary>
	public void DiaStore()
	{
		SingleTon<StoreMgr>.Instance.Show(0, 2);
	}

	public int GetAchievement_Package(int _AP_IDX)
	{
		return GetValue(_AchievementPackage, _AP_IDX, 0);
	}

	public void SetAchievement_Package(int _AP_IDX, int _Cnt, bool _Update)
	{
		_AchievementPackage[_AP_IDX] = _Cnt;

		if (_Update)
			SingleTon<NetworkMgr>.Instance.UpdateAchievementPackage(_AP_IDX);
	}

	// Secret store: row _Num of tab _Tab holds product S_Num, its limit flag and the count left.

	public int GetSecret_StoreSNum(int _Tab, int _Num)
	{
		SecretStore _Row = GetValue(_SecretStore, (_Tab, _Num), null);
		return (_Row != null ? _Row._Num : -1);
	}

	public int GetSecret_StoreSLimit(int _Tab, int _Num)
	{
		SecretStore _Row = GetValue(_SecretStore, (_Tab, _Num), null);
		return (_Row != null ? _Row._Limit : 0);
	}

	public int GetSecret_StoreSCnt(int _Tab, int _Num)
	{
		SecretStore _Row = GetValue(_SecretStore, (_Tab, _Num), null);
		return (_Row != null ? _Row._Cnt : 0);
	}

	public void SetSecret_Store(int _Tab, int _Num, int _S_Num, int _S_Limit, int _S_Cnt)
	{
		SecretStore _Row = new SecretStore();
		_Row._Num = _S_Num;
		_Row._Limit = _S_Limit;
		_Row._Cnt = _S_Cnt;
		_SecretStore[(_Tab, _Num)] = _Row;
	}

	public void UseSecret_StoreSCnt(int _Tab, int _Num)
	{
		SecretStore _Row = GetValue(_SecretStore, (_Tab, _Num), null);

		if (_Row != null && _Row._Cnt > 0)
		{
			_Row._Cnt--;
			SingleTon<NetworkMgr>.Instance.UpdateSecret_Store(_Tab, _Num);
		}
	}

	/// <summary>
	/// A fresh stock for tab _Tab: each of the tab's slots (SecretStoreMgr lists 20) gets a product
	/// drawn from the tab's rows of the secret store table, with the row's limit flag and count,
	/// and the server is told of each slot.
	/// </summary>
	public void ResetSecret_Store(int _Tab)
	{
		int _Cnt = SingleTon<TableMgr>.Instance.GetSecret_StoreTabCnt(_Tab);

		if (_Cnt <= 0)
			return;

		for (int i = 0; i < _SecretStoreSlotCnt; i++)
		{
			int _S_Num = Random.Range(0, _Cnt);

			SetSecret_Store(_Tab, i, _S_Num, SingleTon<TableMgr>.Instance.GetSecret_StoreLimit(_Tab, _S_Num), SingleTon<TableMgr>.Instance.GetSecret_StoreCnt(_Tab, _S_Num));
			SingleTon<NetworkMgr>.Instance.UpdateSecret_Store(_Tab, i);
		}
	}

	// The product in slot _Num of tab _Tab, from its row of the secret store table.

	public string GetSecret_StoreName(UILabel _Label, int _Tab, int _Num)
	{
		return SingleTon<TableMgr>.Instance.GetSecret_StoreName(_Label, _Tab, GetSecret_StoreSNum(_Tab, _Num));
	}

	public int GetSecret_StorePriceType(int _Tab, int _Num)
	{
		return SingleTon<TableMgr>.Instance.GetSecret_StorePriceType(_Tab, GetSecret_StoreSNum(_Tab, _Num));
	}

	public int GetSecret_StorePriceValue(int _Tab, int _Num)
	{
		return SingleTon<TableMgr>.Instance.GetSecret_StorePriceValue(_Tab, GetSecret_StoreSNum(_Tab, _Num));
	}

	public int GetSecret_StoreProductCount(int _Tab, int _Num)
	{
		return SingleTon<TableMgr>.Instance.GetSecret_StoreProductCount(_Tab, GetSecret_StoreSNum(_Tab, _Num));
	}

	public int GetSecret_StoreProductID(int _Tab, int _Num)
	{
		return SingleTon<TableMgr>.Instance.GetSecret_StoreProductID(_Tab, GetSecret_StoreSNum(_Tab, _Num));
	}

	public int GetSecret_StoreProductSort(int _Tab, int _Num)
	{
		return SingleTon<TableMgr>.Instance.GetSecret_StoreProductSort(_Tab, GetSecret_StoreSNum(_Tab, _Num));
	}

	public int GetSecret_StoreProductType(int _Tab, int _Num)
	{
		return SingleTon<TableMgr>.Instance.GetSecret_StoreProductType(_Tab, GetSecret_StoreSNum(_Tab, _Num));
	}

	// Heroes: a hero the player does not own has level, grade and awaken -1.

	public int GetHeroLv(int _HeroNum)
	{
		return GetValue(_HeroLv, _HeroNum, -1);
	}

	public int GetHeroGrade(int _HeroNum)
	{
		return GetValue(_HeroGrade, _HeroNum, -1);
	}

	public int GetHeroAwaken(int _HeroNum)
	{
		return GetValue(_HeroAwaken, _HeroNum, -1);
	}

	public void SetHero(int _HeroNum, int _Lv, int _Grade, int _Awaken)
	{
		_HeroLv[_HeroNum] = _Lv;
		_HeroGrade[_HeroNum] = _Grade;
		_HeroAwaken[_HeroNum] = _Awaken;
		UpdateConnectionCheck();
	}

	/// <summary>
	/// A new hero starts at level 0 with the table's grade and awaken, and true is returned. A hero
	/// the player already has turns into the pieces its summon costs (their count is sent), and
	/// false is returned. _Log is the reason the server logs (H_Log).
	/// </summary>
	public bool AddHero(int _HeroNum, int _Log, bool _Update)
	{
		if (GetHeroLv(_HeroNum) >= 0)
		{
			AddResource(SingleTon<TableMgr>.Instance.GetAwakenItem(_HeroNum), SingleTon<HeroInfoMgr>.Instance.GetHeroSummonItem(_HeroNum), true);
			return false;
		}

		SetHero(_HeroNum, 0, SingleTon<TableMgr>.Instance.GetGrade(_HeroNum), SingleTon<TableMgr>.Instance.GetAwaken(_HeroNum));

		if (_Update)
			SingleTon<NetworkMgr>.Instance.UpdateHero(_HeroNum, _Log);

		return true;
	}

	/// <summary>
	/// Raises the hero's level by _Up (HeroLVUPItem passes the level-up step).
	/// </summary>
	public void SetHeroLv(int _HeroNum, int _Up)
	{
		_HeroLv[_HeroNum] = GetHeroLv(_HeroNum) + _Up;
		SingleTon<NetworkMgr>.Instance.UpdateHero(_HeroNum, -1);
	}

	public void AddHeroGrade(int _HeroNum)
	{
		_HeroGrade[_HeroNum] = GetHeroGrade(_HeroNum) + 1;
		SingleTon<NetworkMgr>.Instance.UpdateHero(_HeroNum, -1);
	}

	public void AddHeroAwaken(int _HeroNum)
	{
		_HeroAwaken[_HeroNum] = GetHeroAwaken(_HeroNum) + 1;
		SingleTon<NetworkMgr>.Instance.UpdateHero(_HeroNum, -1);
	}

	/// <summary>
	/// Every owned hero goes back to level 0; the server resets them all with one call.
	/// </summary>
	public void ResetAllHeroLv()
	{
		List<int> _Heroes = new List<int>(_HeroLv.Keys);

		for (int i = 0; i < _Heroes.Count; i++)
		{
			if (_HeroLv[_Heroes[i]] >= 0)
				_HeroLv[_Heroes[i]] = 0;
		}

		SingleTon<NetworkMgr>.Instance.ResetHero();
	}

	/// <summary>
	/// The count of the hero's awaken item (its summon item while not owned).
	/// </summary>
	public double GetHeroAwakenItem(int _HeroNum)
	{
		return GetResource(SingleTon<TableMgr>.Instance.GetAwakenItem(_HeroNum));
	}

	public double GetHeroUpgradeItem(int _HeroNum)
	{
		return GetResource(SingleTon<TableMgr>.Instance.GetUpgradeItem(_HeroNum));
	}

	/// <summary>
	/// Owned heroes of star tier _Num under the race and type filters (-1 = any), counted as
	/// HeroViewMgr lists them.
	/// </summary>
	public int HeroCnt(int _Num, int _Race, int _Type)
	{
		int _Cnt = 0;

		for (int i = 0; i < SingleTon<TableMgr>.Instance.GetHeroCnt(); i++)
		{
			if (SingleTon<TableMgr>.Instance.GetAwakenItem(i) < 0)
				continue;
			if (_Type >= 0 && SingleTon<TableMgr>.Instance.GetType(i) != _Type)
				continue;
			if (_Race >= 0 && SingleTon<TableMgr>.Instance.GetRace(i) != _Race)
				continue;
			if (SingleTon<TableMgr>.Instance.GetAwaken(i) == _Num && GetHeroLv(i) >= 0)
				_Cnt++;
		}

		return _Cnt;
	}

	// Hero slots: four a party, -1 = empty.

	public int GetHeroSlot(int _Slot)
	{
		return _HeroSlot[_Slot];
	}

	public void SetHeroSlot(int _Slot, int _HeroNum)
	{
		_HeroSlot[_Slot] = _HeroNum;
	}

	public void ResetHeroSlot()
	{
		for (int i = 0; i < _HeroSlot.Length; i++)
			_HeroSlot[i] = -1;
	}

	public int GetHeroLvInSlot(int _Slot)
	{
		return (_HeroSlot[_Slot] >= 0 ? GetHeroLv(_HeroSlot[_Slot]) : -1);
	}

	public List<int> GetTeamColor()
	{
		return _TeamColor;
	}

	/// <summary>
	/// Works out the team colour: the party effects the party in the hero slots has.
	/// </summary>
	public void CheckTeamColor()
	{
		_TeamColor.Clear();
		_TeamColor.AddRange(SingleTon<TableMgr>.Instance.GetActivePartyEffects((int[])_HeroSlot.Clone()));
	}

	public int GetTowerHeroSlot(int _Slot)
	{
		return _TowerHeroSlot[_Slot];
	}

	public void SetTowerHeroSlot(int _Slot, int _HeroNum)
	{
		_TowerHeroSlot[_Slot] = _HeroNum;
	}

	public void ResetTowerHeroSlot()
	{
		for (int i = 0; i < _TowerHeroSlot.Length; i++)
			_TowerHeroSlot[i] = -1;
	}

	public void CheckTowerTeamColor()
	{
		_T_PartyBuff = ToFloatBuffs(SingleTon<TableMgr>.Instance.CalcPartyEffectBuffs((int[])_TowerHeroSlot.Clone()));
	}

	public int GetColosseumHeroSlot(int _Slot)
	{
		return _ColosseumHeroSlot[_Slot];
	}

	public void SetColosseumHeroSlot(int _Slot, int _HeroNum)
	{
		_ColosseumHeroSlot[_Slot] = _HeroNum;
	}

	public void ResetColosseumHeroSlot()
	{
		for (int i = 0; i < _ColosseumHeroSlot.Length; i++)
			_ColosseumHeroSlot[i] = -1;
	}

	public void CheckColosseumTeamColor()
	{
		_C_PartyBuff = ToFloatBuffs(SingleTon<TableMgr>.Instance.CalcPartyEffectBuffs((int[])_ColosseumHeroSlot.Clone()));
	}

	// Player skills: a skill not yet learned has enchant -1.

	public int GetPlayerSkillEnchant(int _IDX)
	{
		return GetValue(_PlayerSkillEnchant, _IDX, -1);
	}

	public void SetPlayerSkillEnchant(int _IDX, int _Enchant)
	{
		_PlayerSkillEnchant[_IDX] = _Enchant;
	}

	public void AddPlayerSkillEnchant(int _IDX, int _Value)
	{
		_PlayerSkillEnchant[_IDX] = GetPlayerSkillEnchant(_IDX) + _Value;
		SingleTon<NetworkMgr>.Instance.UpdatePlayerSkill(_IDX);
	}

	public bool GetPlayerSkillIsMaxEnchant(int _IDX)
	{
		return GetPlayerSkillEnchant(_IDX) >= SingleTon<TableMgr>.Instance.GetPlayerSkillMaxEnchant(_IDX);
	}

	/// <summary>
	/// The price of the next level, base + add * (enchant + 1): one step of the series that
	/// ResurrectionItem prices ten levels with.
	/// </summary>
	public int GetPlayerSkillEnchantTotalPriceValue(int _IDX)
	{
		return SingleTon<TableMgr>.Instance.GetPlayerSkillEnchantPriceValue(_IDX) + SingleTon<TableMgr>.Instance.GetPlayerSkillEnchantAddPriceValue(_IDX) * (GetPlayerSkillEnchant(_IDX) + 1);
	}

	/// <summary>
	/// The player skills of the table, which the rebirth screen lists.
	/// </summary>
	public int GetPlayerSkillCount()
	{
		return SingleTon<TableMgr>.Instance.GetPlayerSkillCnt();
	}

	public int GetPlayerSkillIDX(int _Num)
	{
		return SingleTon<TableMgr>.Instance.GetPlayerSkillIDX(_Num);
	}

	/// <summary>
	/// The player skills' total for one ability, as UpdatePlayerSkillBuff last worked it out.
	/// </summary>
	public float GetPlayerSkillBuff(AbilityType _Type)
	{
		return _PlayerSkillBuff[(int)_Type];
	}

	/// <summary>
	/// Adds up every learned player skill at its enchant, per ability.
	/// </summary>
	public void UpdatePlayerSkillBuff()
	{
		System.Array.Clear(_PlayerSkillBuff, 0, _PlayerSkillBuff.Length);

		for (int i = 0; i < GetPlayerSkillCount(); i++)
		{
			int _IDX = GetPlayerSkillIDX(i);
			int _Enchant = GetPlayerSkillEnchant(_IDX);

			if (_Enchant >= 0)
				_PlayerSkillBuff[(int)SingleTon<TableMgr>.Instance.GetPlayerSkillAbilityType(_IDX)] += SingleTon<TableMgr>.Instance.GetPlayerSkillAbilityValue(_IDX, _Enchant);
		}
	}

	// Artifacts, by their A_IDX

	public int GetArtifactCnt()
	{
		return _Artifact.Count;
	}

	public int GetArtifactIDX(int _Num)
	{
		return _Artifact[_Num]._IDX;
	}

	public int GetArtifactType(int _A_IDX)
	{
		Artifact _Item = FindArtifact(_A_IDX);
		return (_Item != null ? _Item._Type : -1);
	}

	public int GetArtifactEnchant(int _A_IDX)
	{
		Artifact _Item = FindArtifact(_A_IDX);
		return (_Item != null ? _Item._Enchant : 0);
	}

	public int GetArtifactAwaken(int _A_IDX)
	{
		Artifact _Item = FindArtifact(_A_IDX);
		return (_Item != null ? _Item._Awaken : 0);
	}

	/// <summary>
	/// Above 0 while the artifact is equipped.
	/// </summary>
	public int GetArtifactEquip(int _A_IDX)
	{
		Artifact _Item = FindArtifact(_A_IDX);
		return (_Item != null ? _Item._Equip : 0);
	}

	public int GetArtifactGrade(int _A_IDX)
	{
		Artifact _Item = FindArtifact(_A_IDX);
		return (_Item != null ? SingleTon<TableMgr>.Instance.GetArtifactGrade(_Item._Type) : -1);
	}

	/// <summary>
	/// Each awaken level raises the cap the artifact's type gives.
	/// </summary>
	public int GetArtifactMaxEnchant(int _A_IDX)
	{
		return SingleTon<TableMgr>.Instance.GetArtifactMaxEnchant(GetArtifactType(_A_IDX), GetArtifactAwaken(_A_IDX));
	}

	public string GetArtifactName(UILabel _Label, int _Num)
	{
		return SingleTon<TableMgr>.Instance.GetArtifactName(_Label, GetArtifactType(_Num));
	}

	public string GetArtifactDescription(UILabel _Label, int _Num)
	{
		return SingleTon<TableMgr>.Instance.GetArtifactDescription(_Label, GetArtifactType(_Num), GetArtifactEnchant(_Num), GetArtifactAwaken(_Num));
	}

	/// <summary>
	/// An artifact as Login returns it; nothing is sent.
	/// </summary>
	public void AddArtifact(int _A_IDX, int _Type, int _Enchant, int _Awaken, int _Equip)
	{
		Artifact _Item = FindArtifact(_A_IDX);

		if (_Item == null)
		{
			_Item = new Artifact();
			_Item._IDX = _A_IDX;
			_Artifact.Add(_Item);
		}

		_Item._Type = _Type;
		_Item._Enchant = _Enchant;
		_Item._Awaken = _Awaken;
		_Item._Equip = _Equip;
		_ArtifactNext = Mathf.Max(_ArtifactNext, _A_IDX + 1);
	}

	/// <summary>
	/// _Cnt new artifacts of _Type, each with a new A_IDX, unequipped at enchant 0.
	/// </summary>
	public void AddArtifact(int _Type, int _Cnt, int _Awaken)
	{
		for (int i = 0; i < _Cnt; i++)
		{
			int _A_IDX = _ArtifactNext;
			AddArtifact(_A_IDX, _Type, 0, _Awaken, 0);
			SingleTon<NetworkMgr>.Instance.UpdateArtifact(_A_IDX, 0);
		}
	}

	public void AddArtifact(int _Type, int _Cnt)
	{
		AddArtifact(_Type, _Cnt, 0);
	}

	public void RemoveArtifact(int _A_IDX)
	{
		Artifact _Item = FindArtifact(_A_IDX);

		if (_Item != null)
		{
			_Artifact.Remove(_Item);
			SingleTon<NetworkMgr>.Instance.DeleteArtifact(_A_IDX);
		}
	}

	public void AddArtifactEnchant(int _A_IDX, int _Value)
	{
		Artifact _Item = FindArtifact(_A_IDX);

		if (_Item != null)
		{
			_Item._Enchant += _Value;
			SingleTon<NetworkMgr>.Instance.UpdateArtifact(_A_IDX, 0);
		}
	}

	public void SetArtifactEquip(int _A_IDX, int _Equip)
	{
		Artifact _Item = FindArtifact(_A_IDX);

		if (_Item != null)
		{
			_Item._Equip = _Equip;
			SingleTon<NetworkMgr>.Instance.UpdateArtifact(_A_IDX, 0);
		}
	}

	// Fairy: the level is 0-based, and below 0 there is no fairy.

	public int GetFairy()
	{
		return _Fairy;
	}

	public void SetFairy(int _Fairy)
	{
		this._Fairy = _Fairy;
	}

	/// <summary>
	/// Chooses a fairy of the album; one the player does not have can't be chosen.
	/// </summary>
	public void SelectFairy(int _Num)
	{
		if (!GetHasFairyAlbum(_Num))
			return;

		_Fairy = _Num;
		SingleTon<NetworkMgr>.Instance.UpdatePlayerFairy();
	}

	public int GetFairyLv()
	{
		return _FairyLv;
	}

	public void SetFairyLv(int _FairyLv)
	{
		this._FairyLv = _FairyLv;
	}

	public void AddFairyLv(int _Value)
	{
		_FairyLv = Mathf.Min(_FairyLv + _Value, SingleTon<TableMgr>.Instance.GetFairyMaxLv());
		SingleTon<NetworkMgr>.Instance.UpdatePlayerFairyLv();
	}

	public void ResetFairyLv()
	{
		_FairyLv = 0;
		SingleTon<NetworkMgr>.Instance.UpdatePlayerFairyLv();
	}

	public bool GetFairyIsMaxLv()
	{
		return _FairyLv >= SingleTon<TableMgr>.Instance.GetFairyMaxLv();
	}

	/// <summary>
	/// The timestamp the fairy's current work began at; 0 before any.
	/// </summary>
	public double GetFairyWorkTime()
	{
		return _FairyWorkTime;
	}

	public void SetFairyWorkTime(double _FairyWorkTime)
	{
		this._FairyWorkTime = _FairyWorkTime;
	}

	public void StartFairyWork()
	{
		_FairyWorkTime = SingleTon<SystemMgr>.Instance.GetTimestamp();
		SingleTon<NetworkMgr>.Instance.UpdatePlayerFairyWork();
	}

	/// <summary>
	/// Seconds of one work cycle of the chosen fairy, shortened by the player skills.
	/// </summary>
	public double GetFairyTime()
	{
		return System.Math.Round(SingleTon<TableMgr>.Instance.GetFairyTime(_Fairy) * (1000f - GetPlayerSkillBuff(AbilityType.ReduceFairyTimeRate)) / 1000f);
	}

	/// <summary>
	/// Gold of one work cycle at the fairy's level, raised by the player skills.
	/// </summary>
	public double GetFairyReward()
	{
		return SingleTon<TableMgr>.Instance.GetFairyReward(_Fairy, _FairyLv) * (1000f + GetPlayerSkillBuff(AbilityType.AddGetFairyGoldRate)) / 1000f;
	}

	/// <summary>
	/// Gold for _Up more levels, or for those left below the top level, lowered by the player
	/// skills.
	/// </summary>
	public double GetFairyLvUpCost(int _Up)
	{
		double _Cost = 0;
		int _MaxLv = SingleTon<TableMgr>.Instance.GetFairyMaxLv();

		for (int _Lv = _FairyLv; _Lv < _FairyLv + _Up && _Lv < _MaxLv; _Lv++)
			_Cost += SingleTon<TableMgr>.Instance.GetFairyLvUpCost(_Fairy, _Lv);

		return System.Math.Floor(_Cost * (1000f - GetPlayerSkillBuff(AbilityType.ReduceFairyLvUpCostRate)) / 1000f);
	}

	/// <summary>
	/// Adds to the album every fairy whose best stage and rebirths the player has reached, and
	/// sends the album when one joined. The fairy's gold is paid by HeroAndFairyMgr.
	/// </summary>
	public void AutoCollectFairy()
	{
		bool _Added = false;

		for (int i = 0; i < SingleTon<TableMgr>.Instance.GetFairyAlbumCount(); i++)
		{
			if (!_FairyAlbum.Contains(i) && GetAchievementValue((int)E_Achievement.Stage, 7) >= SingleTon<TableMgr>.Instance.GetFairyStage(i) && _Resurrection >= SingleTon<TableMgr>.Instance.GetFairyResurrection(i))
			{
				_FairyAlbum.Add(i);
				_Added = true;
			}
		}

		if (_Added)
			SingleTon<NetworkMgr>.Instance.UpdateFairyAlbum();
	}

	public int GetFairyAlbumCount()
	{
		return _FairyAlbum.Count;
	}

	public int GetFairyAlbumIDX(int _Num)
	{
		return _FairyAlbum[_Num];
	}

	public bool GetHasFairyAlbum(int _Num)
	{
		return _FairyAlbum.Contains(_Num);
	}

	public void SetFairyAlbum(int _Num)
	{
		if (!_FairyAlbum.Contains(_Num))
			_FairyAlbum.Add(_Num);
	}

	// Tower

	/// <summary>
	/// Tower attempts left.
	/// </summary>
	public int GetTower()
	{
		return _Tower;
	}

	public void SetTower(int _Tower)
	{
		this._Tower = _Tower;
	}

	/// <summary>
	/// One attempt, as ChallengeMgr shows the tower's count against 1.
	/// </summary>
	public int GetMaxTower()
	{
		return 1;
	}

	public bool UseTower()
	{
		if (_Tower <= 0)
			return false;

		_Tower--;
		SingleTon<NetworkMgr>.Instance.UpdatePlayerTower();

		return true;
	}

	public int GetFloor()
	{
		return _Floor;
	}

	public void SetFloor(int _Floor)
	{
		this._Floor = _Floor;
	}

	/// <summary>
	/// One more floor cleared.
	/// </summary>
	public void AddFloor()
	{
		_Floor++;
		SingleTon<NetworkMgr>.Instance.UpdatePlayerFloor();
	}

	public void ResetFloor()
	{
		_Floor = 0;
		SingleTon<NetworkMgr>.Instance.UpdatePlayerFloor();
	}

	// Dungeon

	/// <summary>
	/// Dungeon entries left.
	/// </summary>
	public int GetDungeon()
	{
		return _Dungeon;
	}

	public void SetDungeon(int _Dungeon)
	{
		this._Dungeon = _Dungeon;
	}

	/// <summary>
	/// The entries the server gives back each day.
	/// </summary>
	public int GetMaxDungeon()
	{
		return 3;
	}

	/// <summary>
	/// True while the dungeon is open on the server's day of the week.
	/// </summary>
	public bool GetDungeonEnableEntrance(int _DungeonIDX)
	{
		return SingleTon<TableMgr>.Instance.GetDungeonOpen(_DungeonIDX, SingleTon<SystemMgr>.Instance.GetServerWeek());
	}

	/// <summary>
	/// Spends an entry of the dungeon: a daily one while it is open and one is left, as
	/// DungeonContentItem offers them first, otherwise an extra entry of its content.
	/// </summary>
	public void UseDungeon(int _DungeonIDX)
	{
		int _Content = SingleTon<TableMgr>.Instance.GetDungeonContent(_DungeonIDX);

		if (_Dungeon > 0 && GetDungeonEnableEntrance(_DungeonIDX))
		{
			_Dungeon--;
			SingleTon<NetworkMgr>.Instance.UpdatePlayerDungeon();
		}
		else if (GetDungeonEEntranceCount(_Content) > 0)
		{
			_DungeonEEntranceCount[_Content]--;
			SingleTon<NetworkMgr>.Instance.UpdatePlayerDungeonE(_Content);
		}
	}

	/// <summary>
	/// Extra entries of dungeon content _Num, and how many have been bought.
	/// </summary>
	public int GetDungeonEEntranceCount(int _Num)
	{
		return GetValue(_DungeonEEntranceCount, _Num, 0);
	}

	public int GetDungeonEBuyCount(int _Num)
	{
		return GetValue(_DungeonEBuyCount, _Num, 0);
	}

	public void SetDungeonE(int _Num, int _EntranceCount, int _BuyCount)
	{
		_DungeonEEntranceCount[_Num] = _EntranceCount;
		_DungeonEBuyCount[_Num] = _BuyCount;
	}

	/// <summary>
	/// One bought extra entry.
	/// </summary>
	public void AddDungeonE(int _Num)
	{
		_DungeonEEntranceCount[_Num] = GetDungeonEEntranceCount(_Num) + 1;
		_DungeonEBuyCount[_Num] = GetDungeonEBuyCount(_Num) + 1;
		SingleTon<NetworkMgr>.Instance.UpdatePlayerDungeonE(_Num);
	}

	/// <summary>
	/// The diamonds an extra entry costs: DungeonContentItem charges UseResource(0, 500).
	/// </summary>
	public int GetDungeonEPrice()
	{
		return 500;
	}

	// Colosseum

	public int GetColosseumNum()
	{
		return _ColosseumNum;
	}

	public void SetColosseumNum(int _ColosseumNum)
	{
		this._ColosseumNum = _ColosseumNum;
	}

	public int GetColosseumRank()
	{
		return _ColosseumRank;
	}

	public void SetColosseumRank(int _ColosseumRank)
	{
		this._ColosseumRank = _ColosseumRank;
	}

	public int GetColosseumScore()
	{
		return _ColosseumScore;
	}

	public void SetColosseumScore(int _ColosseumScore)
	{
		this._ColosseumScore = _ColosseumScore;
	}

	public int GetColosseumWin()
	{
		return _ColosseumWin;
	}

	public void SetColosseumWin(int _ColosseumWin)
	{
		this._ColosseumWin = _ColosseumWin;
	}

	public int GetColosseumCnt()
	{
		return _ColosseumCnt;
	}

	public void SetColosseumCnt(int _ColosseumCnt)
	{
		this._ColosseumCnt = _ColosseumCnt;
	}

	public void AddColosseumCnt()
	{
		_ColosseumCnt++;
	}

	/// <summary>
	/// Wins over battles, 0 before the first battle.
	/// </summary>
	public float GetColosseumWinRate()
	{
		return (_ColosseumCnt > 0 ? (float)_ColosseumWin / _ColosseumCnt : 0f);
	}

	/// <summary>
	/// Last season's rank, score and last place; rank -1 when there is none.
	/// </summary>
	public void SetSaveRank(int _SaveRank, int _SaveScore, int _SaveLast)
	{
		this._SaveRank = _SaveRank;
		this._SaveScore = _SaveScore;
		this._SaveLast = _SaveLast;
	}

	/// <summary>
	/// Pays last season's reward (ColosseumInfoMgr's receive button): the tier the final score
	/// reached pays once, and the result is cleared here and on the server (UpdatePlayerCRank).
	/// </summary>
	public void GetSaveRank()
	{
		int _RewardIDX = SingleTon<TableMgr>.Instance.GetColosseumRewardIDX(_SaveScore);

		if (_SaveRank < 0 || _RewardIDX < 0)
		{
			SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, 10000);
			return;
		}

		int _RewardCount = SingleTon<TableMgr>.Instance.GetColosseumRewardCount(_SaveScore);
		string _Info = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(null, 10001), _SaveRank, _SaveLast, _SaveScore);

		AddResource(_RewardIDX, _RewardCount, true);
		SetSaveRank(-1, 0, -1);
		SingleTon<NetworkMgr>.Instance.UpdatePlayerCRank();
		SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, _Info, 0, _RewardIDX, _RewardCount);
	}

	// Resurrection

	public int GetResurrection()
	{
		return _Resurrection;
	}

	public void SetResurrection(int _Resurrection)
	{
		this._Resurrection = _Resurrection;
	}

	public void AddResurrection()
	{
		_Resurrection++;
		SingleTon<NetworkMgr>.Instance.UpdatePlayerResurrection();
	}

	/// <summary>
	/// Rebirth opens once it pays stones.
	/// </summary>
	public bool GetEnableResurrection()
	{
		int _BaseValue, _BonusValue;
		GetReceivableResurrectionStone(out _BaseValue, out _BonusValue);

		return _BaseValue > 0;
	}

	public void GetReceivableResurrectionStone(out int _BaseValue, out int _BonusValue)
	{
		GetReceivableResurrectionStone(out _BaseValue, out _BonusValue, 0, 0);
	}

	/// <summary>
	/// The stones a rebirth pays: from stage 100 on, a stone for each episode reached (stage / 10);
	/// the bonus is the player skills' rate of it, plus it again after an ad and twice for the
	/// diamond rebirth.
	/// </summary>
	public void GetReceivableResurrectionStone(out int _BaseValue, out int _BonusValue, int _IsAdsReward, int _IsDiamondReward)
	{
		_BaseValue = (_Stage >= 100 ? _Stage / 10 : 0);
		_BonusValue = (int)(_BaseValue * GetPlayerSkillBuff(AbilityType.AddResStoneRate) / 1000f) + _BaseValue * _IsAdsReward + _BaseValue * 2 * _IsDiamondReward;
	}

	// Achievements: a value per (category, type), a checker per (category, number).

	public int GetAchievementValue(int _Category, int _Type)
	{
		return (int)GetValue(_AchievementValue, (_Category, _Type), 0d);
	}

	public void SetAchievementValue(int _Category, int _Type, double _Value)
	{
		_AchievementValue[(_Category, _Type)] = _Value;
	}

	/// <summary>
	/// Counts _Value on type _Type of every category (0 to 2), as the game counts kills, wins and
	/// ads; the badge of a category lights when one of its achievements is reached.
	/// </summary>
	public void AddAchievementValue(int _Type, double _Value, bool _Update = false)
	{
		for (int c = 0; c < 3; c++)
		{
			SetAchievementValue(c, _Type, GetValue(_AchievementValue, (c, _Type), 0d) + _Value);

			if (_Update)
				SingleTon<NetworkMgr>.Instance.UpdateAchievementValue(c, _Type);
		}

		UpdateAchiveCheck();
	}

	public int GetAchievementChecker(int _Category, int _Num)
	{
		return GetValue(_AchievementChecker, (_Category, _Num), 0);
	}

	public void SetAchievementChecker(int _Category, int _Num, int _Checker)
	{
		_AchievementChecker[(_Category, _Num)] = _Checker;
	}

	/// <summary>
	/// Sets _AchieveChecks, one flag a category of the achievement table: true when one of its
	/// achievements can be claimed. Achievement _Num of a category pays each time its counter
	/// reaches another multiple of its value, and its checker counts the times claimed, so the
	/// next claim needs the value times (checker + 1).
	/// </summary>
	public void UpdateAchiveCheck()
	{
		_AchieveChecks = new bool[SingleTon<TableMgr>.Instance.GetAchievementCategoryCnt()];

		for (int c = 0; c < _AchieveChecks.Length; c++)
		{
			for (int n = 0; n < SingleTon<TableMgr>.Instance.GetAchievementCnt(c); n++)
			{
				double _Goal = (double)SingleTon<TableMgr>.Instance.GetAchievementValue(c, n) * (GetAchievementChecker(c, n) + 1);

				if (GetAchievementValue(c, SingleTon<TableMgr>.Instance.GetAchievementType(c, n)) >= _Goal)
					_AchieveChecks[c] = true;
			}
		}
	}

	// Events: values by achievement type, checks (claimed) by event index, days 0 (the final
	// prize) to the event's day count.

	public int GetEventDays()
	{
		return _EventDays;
	}

	public void SetEventDays(int _EventDays)
	{
		this._EventDays = _EventDays;
	}

	public string GetEventEndDate()
	{
		return _EventEndDate;
	}

	public void SetEventEndDate(string _EventEndDate)
	{
		this._EventEndDate = _EventEndDate;
	}

	public int GetEventValueFromType(int _Type)
	{
		return (int)GetValue(_EventValue, _Type, 0d);
	}

	public int GetEventValueFromIDX(int _EventIDX)
	{
		return GetEventValueFromType(SingleTon<TableMgr>.Instance.GetEventAchivementType(_EventIDX));
	}

	public void SetEventValue(int _Type, double _Value)
	{
		_EventValue[_Type] = _Value;
	}

	public void AddEventValue(int _Type, double _Value, bool _Update = false)
	{
		_EventValue[_Type] = GetValue(_EventValue, _Type, 0d) + _Value;

		if (_Update)
			SingleTon<NetworkMgr>.Instance.UpdateEventValue(_Type);

		UpdateEventCheckable();
	}

	public bool GetEventCheck(int _EventIDX)
	{
		return GetValue(_EventCheck, _EventIDX, false);
	}

	public void SetEventCheck(int _EventIDX, bool _Check)
	{
		_EventCheck[_EventIDX] = _Check;
	}

	/// <summary>
	/// Claims event _EventIDX: marks it claimed and pays its reward, a reward box by mail (opened in
	/// the mailbox). The server keeps the claim and the counter it was reached with.
	/// </summary>
	public void CompleteEventCheck(int _EventIDX)
	{
		int _ID = SingleTon<TableMgr>.Instance.GetEventRewardIDX(_EventIDX);
		double _Count = SingleTon<TableMgr>.Instance.GetEventRewardCount(_EventIDX);

		SetEventCheck(_EventIDX, true);
		SingleTon<NetworkMgr>.Instance.UpdateEventCheck(_EventIDX);
		SingleTon<NetworkMgr>.Instance.UpdateEventValue(SingleTon<TableMgr>.Instance.GetEventAchivementType(_EventIDX));

		switch (SingleTon<TableMgr>.Instance.GetEventRewardType(_EventIDX))
		{
		case 0: AddResource(_ID, _Count, true); break;
		case 1: AddHero(_ID, 5, true); break;
		case 2: AddArtifact(_ID, (int)_Count, 0); break;
		case 3: AddEXP((int)_Count); break;
		case 4: SingleTon<NetworkMgr>.Instance.InsertMail(215, 8011, 4, _ID, (int)_Count); break;
		}

		UpdateEventCheckable();
	}

	/// <summary>
	/// True when day _Day has an unclaimed event whose goal is met.
	/// </summary>
	public bool GetEventCheckable(int _Day)
	{
		return (_Day >= 0 && _Day < _EventCheckable.Length && _EventCheckable[_Day]);
	}

	/// <summary>
	/// Works out GetEventCheckable for every day the event has opened (day 0 and days 1 to
	/// GetEventDays()); nothing is checkable while there is no event.
	/// </summary>
	public void UpdateEventCheckable()
	{
		if (_EventDays <= 0)
		{
			_EventCheckable = new bool[0];
			return;
		}

		int _DayCnt = SingleTon<TableMgr>.Instance.GetEventDailyTypeCount();
		_EventCheckable = new bool[_DayCnt + 1];

		for (int d = 0; d <= _DayCnt && d <= _EventDays; d++)
		{
			for (int n = 0; n < SingleTon<TableMgr>.Instance.GetEventCount(d); n++)
			{
				int _EventIDX = SingleTon<TableMgr>.Instance.GetEventIDX(d, n);

				if (!GetEventCheck(_EventIDX) && GetEventValueFromIDX(_EventIDX) >= SingleTon<TableMgr>.Instance.GetEventAchivementValue(_EventIDX))
					_EventCheckable[d] = true;
			}
		}
	}

	// Connections: the party effects whose reward has been claimed.

	public bool CheckConnection(int _PE_IDX)
	{
		return !_Connection.Contains(_PE_IDX);
	}

	public void AddConnection(int _PE_IDX, bool _Update)
	{
		if (!_Connection.Contains(_PE_IDX))
			_Connection.Add(_PE_IDX);

		if (_Update)
			SingleTon<NetworkMgr>.Instance.UpdateConnection(_PE_IDX);

		UpdateConnectionCheck();
	}

	/// <summary>
	/// Sets _ConnectionCheck, the HUD's badge: a hero team (party effect type 2) whose heroes the
	/// player all has and whose reward is unclaimed.
	/// </summary>
	private void UpdateConnectionCheck()
	{
		_ConnectionCheck = false;

		for (int n = 0; n < SingleTon<TableMgr>.Instance.GetPartyEffectCnt(2); n++)
		{
			int _PE_IDX = SingleTon<TableMgr>.Instance.GetPartyEffectIDX(2, n);
			bool _Check = CheckConnection(_PE_IDX);

			for (int i = 0; i < SingleTon<TableMgr>.Instance.GetPartyEffectTargetCnt(_PE_IDX); i++)
			{
				if (GetHeroLv(SingleTon<TableMgr>.Instance.GetPartyEffectTarget(_PE_IDX, i)) < 0)
					_Check = false;
			}

			_ConnectionCheck |= _Check;
		}
	}

	// Tutorials: the step each started tutorial has reached.

	public bool CheckTuto(string _Key)
	{
		return _Tuto.ContainsKey(_Key);
	}

	public int GetTuto(string _Key)
	{
		return GetValue(_Tuto, _Key, 0);
	}

	public void AddTuto(string _Key)
	{
		AddTuto(_Key, 0);
	}

	public void AddTuto(string _Key, int _Step)
	{
		_Tuto[_Key] = _Step;
	}

	/// <summary>
	/// Moves the tutorial on to its next step.
	/// </summary>
	public void SetTuto(string _Key)
	{
		_Tuto[_Key] = GetTuto(_Key) + 1;
	}

	// Exploration: the end time of each site (-1 = idle) and the heroes sent there.

	public double GetExplorationTime(int _Num)
	{
		return GetValue(_ExplorationTime, _Num, -1d);
	}

	public void SetExplorationTime(int _Num, double _Time, bool _Update)
	{
		_ExplorationTime[_Num] = _Time;

		if (_Update)
			SingleTon<NetworkMgr>.Instance.UpdateExplorationTime(_Num, _Time);
	}

	public int GetExplorationHeroCnt(int _Num)
	{
		List<int> _Heroes = GetValue(_ExplorationHero, _Num, null);
		return (_Heroes != null ? _Heroes.Count : 0);
	}

	public int GetExplorationHero(int _Num, int _Slot)
	{
		return _ExplorationHero[_Num][_Slot];
	}

	public void AddExplorationHero(int _Num, int _HeroNum, bool _Update)
	{
		if (!_ExplorationHero.ContainsKey(_Num))
			_ExplorationHero[_Num] = new List<int>();

		_ExplorationHero[_Num].Add(_HeroNum);

		if (_Update)
			SingleTon<NetworkMgr>.Instance.InsertExplorationHero(_Num, _HeroNum);
	}

	/// <summary>
	/// Takes the hero in slot _Slot off site _Num.
	/// </summary>
	public void RemoveExplorationHero(int _Num, int _Slot)
	{
		if (_Slot < 0 || _Slot >= GetExplorationHeroCnt(_Num))
			return;

		int _HeroNum = _ExplorationHero[_Num][_Slot];
		_ExplorationHero[_Num].RemoveAt(_Slot);
		SingleTon<NetworkMgr>.Instance.DeleteExplorationHero(_Num, _HeroNum);
	}

	/// <summary>
	/// Lights the HUD's exploration badge while a site has finished and waits to be collected.
	/// </summary>
	private void Update()
	{
		_ExplorationCheck = false;

		foreach (double _Time in _ExplorationTime.Values)
		{
			if (_Time > 0 && _Time < SingleTon<SystemMgr>.Instance.GetTimestamp())
				_ExplorationCheck = true;
		}
	}

	/// <summary>
	/// True while the hero is free: on no site.
	/// </summary>
	public bool CheckExplorationHero(int _HeroNum)
	{
		foreach (List<int> _Heroes in _ExplorationHero.Values)
		{
			if (_Heroes.Contains(_HeroNum))
				return false;
		}

		return true;
	}
}
