using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's data tables. LoadTable reads each table that exists under Resources/Table: one
/// table a file, plain text, tab-separated, the first row naming the columns.
/// </summary>
public class TableMgr : SingleTon<TableMgr>
{
	/// <summary>
	/// One entry of a reward group, as mail, results and packages grant it.
	/// </summary>
	public class RewardGroup
	{
		public int _RewardType;
		public int _RewardID;
		public double _RewardCount;
	}

	// Language rows by ID; each row holds a cell per column of Table/Language.
	private Dictionary<int, Dictionary<string, string>> _Language = new Dictionary<int, Dictionary<string, string>>();

	// Rows by ID: Table/Hero (heroes, enemies and bosses), Table/Episode, Table/PartyEffect, Table/PlayerSkill, Table/Fairy,
	// Table/Event. The lists keep the file's order.
	private Dictionary<int, Dictionary<string, string>> _Hero = new Dictionary<int, Dictionary<string, string>>();
	private List<Dictionary<string, string>> _Episode = new List<Dictionary<string, string>>();
	private List<Dictionary<string, string>> _PartyEffect = new List<Dictionary<string, string>>();
	private List<Dictionary<string, string>> _PlayerSkill = new List<Dictionary<string, string>>();
	private List<Dictionary<string, string>> _Fairy = new List<Dictionary<string, string>>();
	private List<Dictionary<string, string>> _Event = new List<Dictionary<string, string>>();
	private List<Dictionary<string, string>> _HeroInfo = new List<Dictionary<string, string>>();

	// Rows by ID: Table/Exploration by site, Table/RewardBox by reward group, Table/Artifact by
	// artifact type; Table/ColosseumReward one row a tier, best first.
	private List<Dictionary<string, string>> _Exploration = new List<Dictionary<string, string>>();
	private List<Dictionary<string, string>> _RewardBox = new List<Dictionary<string, string>>();
	private List<Dictionary<string, string>> _Artifact = new List<Dictionary<string, string>>();
	private List<Dictionary<string, string>> _ColosseumReward = new List<Dictionary<string, string>>();

	// Rows in the file's order, whose position is the ID: Table/Skill by skill ID, Table/Stage by
	// the stage in the episode, Table/Level by player level.
	private List<Dictionary<string, string>> _Skill = new List<Dictionary<string, string>>();
	private List<Dictionary<string, string>> _StageTable = new List<Dictionary<string, string>>();
	private List<Dictionary<string, string>> _Level = new List<Dictionary<string, string>>();
	// Table/Attendance by the day of the calendar.
	private List<Dictionary<string, string>> _Attendance = new List<Dictionary<string, string>>();

	// Rows by ID: Table/Artifact, Table/Awaken_Probability, Table/Grade_Probability and
	// Table/Upgrade_Result (by grade), Table/Item, Table/Sell; Table/ArtifactAbility by type and slot.
	private List<Dictionary<string, string>> _ArtifactAbility = new List<Dictionary<string, string>>();
	private List<Dictionary<string, string>> _Awaken_Probability = new List<Dictionary<string, string>>();
	private List<Dictionary<string, string>> _Grade_Probability = new List<Dictionary<string, string>>();
	private List<Dictionary<string, string>> _Upgrade_Result = new List<Dictionary<string, string>>();
	private List<Dictionary<string, string>> _Item = new List<Dictionary<string, string>>();
	private List<Dictionary<string, string>> _Sell = new List<Dictionary<string, string>>();

	// Rows grouped by a column (the achievement's category, the event's day, the store's tab); the
	// position in a group is the row's number there.
	private List<Dictionary<string, string>> _RewardGroup = new List<Dictionary<string, string>>();
	private List<Dictionary<string, string>> _ChargedItem = new List<Dictionary<string, string>>();
	private List<Dictionary<string, string>> _Package = new List<Dictionary<string, string>>();
	private List<Dictionary<string, string>> _ResetItem = new List<Dictionary<string, string>>();
	private List<List<Dictionary<string, string>>> _Achievement = new List<List<Dictionary<string, string>>>();
	private List<List<Dictionary<string, string>>> _EventDay = new List<List<Dictionary<string, string>>>();
	private List<List<Dictionary<string, string>>> _Secret_Store = new List<List<Dictionary<string, string>>>();
	private List<List<Dictionary<string, string>>> _Store_Normal = new List<List<Dictionary<string, string>>>();
	private List<List<Dictionary<string, string>>> _Store_Daily = new List<List<Dictionary<string, string>>>();
	private List<List<Dictionary<string, string>>> _Store_Achieve = new List<List<Dictionary<string, string>>>();
	private List<List<Dictionary<string, string>>> _Achievement_Package = new List<List<Dictionary<string, string>>>();

	// Table/Dungeon and Table/Raid by ID and grouped by content; Table/Tower in the file's order.
	private List<Dictionary<string, string>> _Dungeon = new List<Dictionary<string, string>>();
	private List<List<Dictionary<string, string>>> _DungeonContent = new List<List<Dictionary<string, string>>>();
	private List<Dictionary<string, string>> _Raid = new List<Dictionary<string, string>>();
	private List<List<Dictionary<string, string>>> _RaidType = new List<List<Dictionary<string, string>>>();
	private List<Dictionary<string, string>> _Tower = new List<Dictionary<string, string>>();

	// The text of difficulty n (dungeons and raids) is this id plus n.
	private const int _DifficultyName = 9000;

	// **** Loading

	/// <summary>
	/// Loads every table again, so calling it twice (a restart passes Title again) replaces the
	/// rows instead of adding to them. A table whose file does not exist stays empty.
	/// </summary>
	public void LoadTable()
	{
		_Language.Clear();

		foreach (Dictionary<string, string> row in ReadTable("Table/Language"))
			_Language[int.Parse(row["ID"])] = row;

		_Hero.Clear();

		foreach (Dictionary<string, string> row in ReadTable("Table/Hero"))
			_Hero[ToInt(row, "ID")] = row;

		_Episode = ReadTable("Table/Episode");
		_PartyEffect = ReadTable("Table/PartyEffect");
		_PlayerSkill = ReadTable("Table/PlayerSkill");
		_Fairy = ReadTable("Table/Fairy");
		_Event = ReadTable("Table/Event");
		_Exploration = ReadTable("Table/Exploration");
		_RewardBox = ReadTable("Table/RewardBox");
		_ColosseumReward = ReadTable("Table/ColosseumReward");
		_HeroInfo = ReadTable("Table/HeroInfo");
		_Skill = ReadTable("Table/Skill");
		_StageTable = ReadTable("Table/Stage");
		_Level = ReadTable("Table/Level");
		_Attendance = ReadTable("Table/Attendance");
		_Artifact = ReadTable("Table/Artifact");
		_ArtifactAbility = ReadTable("Table/ArtifactAbility");
		_Awaken_Probability = ReadTable("Table/Awaken_Probability");
		_Grade_Probability = ReadTable("Table/Grade_Probability");
		_Upgrade_Result = ReadTable("Table/Upgrade_Result");
		_Item = ReadTable("Table/Item");
		_Sell = ReadTable("Table/Sell");
		_RewardGroup = ReadTable("Table/RewardGroup");
		_ChargedItem = ReadTable("Table/ChargedItem");
		_Package = ReadTable("Table/Package");
		_ResetItem = ReadTable("Table/ResetItem");
		_EventDay = GroupRows(_Event, "Day");
		_Achievement = GroupRows(ReadTable("Table/Achievement"), "Category");
		_Secret_Store = GroupRows(ReadTable("Table/Secret_Store"), "Tab");
		_Store_Normal = GroupRows(ReadTable("Table/Store_Normal"), "Tab");
		_Store_Daily = GroupRows(ReadTable("Table/Store_Daily"), "Tab");
		_Store_Achieve = GroupRows(ReadTable("Table/Store_Achieve"), "Tab");
		_Achievement_Package = GroupRows(ReadTable("Table/Achievement_Package"), "Package");
		_Dungeon = ReadTable("Table/Dungeon");
		_DungeonContent = GroupRows(_Dungeon, "Content");
		_Raid = ReadTable("Table/Raid");
		_RaidType = GroupRows(_Raid, "Type");
		_Tower = ReadTable("Table/Tower");
	}

	/// <summary>
	/// Splits a table resource into rows keyed by its header. Empty lines are skipped and a
	/// missing cell reads as an empty string.
	/// </summary>
	private List<Dictionary<string, string>> ReadTable(string _Name)
	{
		List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
		TextAsset asset = Resources.Load<TextAsset>(_Name);

		if (asset == null)
			return rows;

		string[] header = null;

		foreach (string line in asset.text.Split('\n'))
		{
			string text = line.TrimEnd('\r');

			if (text.Length == 0)
				continue;

			string[] cells = text.Split('\t');

			if (header == null)
			{
				header = cells;

				for (int i = 0; i < header.Length; i++)
					header[i] = header[i].Trim();

				continue;
			}

			Dictionary<string, string> row = new Dictionary<string, string>();

			for (int i = 0; i < header.Length; i++)
				row[header[i]] = (i < cells.Length ? cells[i] : string.Empty);

			rows.Add(row);
		}

		Resources.UnloadAsset(asset);
		return rows;
	}

	/// <summary>
	/// Groups rows by the number in a column, in the file's order: group n holds the rows whose
	/// column reads n, and a number no row has gives an empty group.
	/// </summary>
	private List<List<Dictionary<string, string>>> GroupRows(List<Dictionary<string, string>> _Rows, string _Column)
	{
		List<List<Dictionary<string, string>>> groups = new List<List<Dictionary<string, string>>>();

		foreach (Dictionary<string, string> row in _Rows)
		{
			int group = ToInt(row, _Column);

			while (groups.Count <= group)
				groups.Add(new List<Dictionary<string, string>>());

			groups[group].Add(row);
		}

		return groups;
	}

	/// <summary>
	/// Row _Num of group _Group, or null when there is none.
	/// </summary>
	private Dictionary<string, string> GetRow(List<List<Dictionary<string, string>>> _Groups, int _Group, int _Num)
	{
		if (_Group < 0 || _Group >= _Groups.Count || _Num < 0 || _Num >= _Groups[_Group].Count)
			return null;

		return _Groups[_Group][_Num];
	}

	/// <summary>
	/// The row whose ID column reads _ID, or null.
	/// </summary>
	private Dictionary<string, string> FindRow(List<Dictionary<string, string>> _Rows, int _ID)
	{
		return _Rows.Find((Dictionary<string, string> _Row) => { return ToInt(_Row, "ID") == _ID; });
	}

	// A cell as a number; an empty cell reads 0. Numbers are written with a dot.
	private static int ToInt(Dictionary<string, string> _Row, string _Column)
	{
		string cell = _Row[_Column].Trim();
		return (cell.Length > 0 ? int.Parse(cell, System.Globalization.CultureInfo.InvariantCulture) : 0);
	}

	// A cell listing numbers, comma-separated; an empty cell gives none.
	private static int[] ToInts(Dictionary<string, string> _Row, string _Column)
	{
		string cell = _Row[_Column].Trim();

		if (cell.Length == 0)
			return new int[0];

		return System.Array.ConvertAll(cell.Split(','), (string _Cell) => { return int.Parse(_Cell.Trim()); });
	}

	private static float ToFloat(Dictionary<string, string> _Row, string _Column)
	{
		string cell = _Row[_Column].Trim();
		return (cell.Length > 0 ? float.Parse(cell, System.Globalization.CultureInfo.InvariantCulture) : 0f);
	}

	// A cell naming an AbilityType member, e.g. "AddAttackRate".
	private static AbilityType ToAbilityType(Dictionary<string, string> _Row, string _Column)
	{
		return (AbilityType)System.Enum.Parse(typeof(AbilityType), _Row[_Column].Trim());
	}

	// **** Language / text

	/// <summary>
	/// The text of _Index[0] in the language PrefsMgr names; "\n" in a cell is a line break and an
	/// unknown id gives an empty string. Further values are format arguments of that text, as
	/// ThreeButtonMgr passes them (text 73 with the stone counts). The label may be null and is
	/// left as it is.
	/// </summary>
	public string GetLanguage(UILabel _Label, params int[] _Index)
	{
		if (_Index == null || _Index.Length == 0)
			return string.Empty;

		Dictionary<string, string> row;

		if (!_Language.TryGetValue(_Index[0], out row))
			return string.Empty;

		string text;

		// A language the table has no column for reads the English column.
		if (!row.TryGetValue(GetLanguageColumn(), out text))
			row.TryGetValue("English", out text);

		if (text == null)
			return string.Empty;

		text = text.Replace("\\n", "\n");

		if (_Index.Length == 1)
			return text;

		object[] args = new object[_Index.Length - 1];

		for (int i = 1; i < _Index.Length; i++)
			args[i - 1] = _Index[i];

		return string.Format(text, args);
	}

	/// <summary>
	/// The column of the current language: the SystemLanguage name at PrefsMgr's index in
	/// SystemMgr._LanguageList, e.g. "English" or "Korean".
	/// </summary>
	private string GetLanguageColumn()
	{
		List<SystemLanguage> list = SingleTon<SystemMgr>.Instance._LanguageList;
		int index = SingleTon<PrefsMgr>.Instance.GetLanguage();

		if (list == null || index < 0 || index >= list.Count)
			return "English";

		return list[index].ToString();
	}

	/// <summary>
	/// Number of language rows loaded; 0 until LoadTable has run.
	/// </summary>
	public int GetLanguageCnt()
	{
		return _Language.Count;
	}

	// **** Units: Table/Hero, by ID, one row a unit of the battle. Kind 0 is a hero (the heroes are
	// IDs 0 to GetHeroCnt() - 1), 1 an enemy of the stages, 2 the boss of an episode; the model is
	// Prefab/hero, enemy or boss by the kind, numbered by the ID. A stat at level _LV is the base
	// column plus the Add column times _LV. Critical, Penetration, HitRate and Avoid are per mille,
	// CriticalATK the per mille a critical hit adds. Skill0 to Skill4 are the skill slots (-1 =
	// none): 0 the active skill, 2 the auto skill, 1 and 3 passive skills, 4 the active skill from
	// awakening 4. HitEffect and HitSound belong to the normal attack.

	private Dictionary<string, string> GetUnitRow(int _TableNum)
	{
		Dictionary<string, string> row;
		return (_Hero.TryGetValue(_TableNum, out row) ? row : null);
	}

	private int GetUnitInt(int _TableNum, string _Column, int _Default)
	{
		Dictionary<string, string> row = GetUnitRow(_TableNum);
		return (row != null ? ToInt(row, _Column) : _Default);
	}

	private float GetUnitFloat(int _TableNum, string _Column)
	{
		Dictionary<string, string> row = GetUnitRow(_TableNum);
		return (row != null ? ToFloat(row, _Column) : 0f);
	}

	/// <summary>
	/// The number of heroes (Kind 0), whose IDs run from 0.
	/// </summary>
	public int GetHeroCnt()
	{
		int _Cnt = 0;

		foreach (Dictionary<string, string> row in _Hero.Values)
		{
			if (ToInt(row, "Kind") == 0)
				_Cnt++;
		}

		return _Cnt;
	}

	/// <summary>
	/// 0 a hero, 1 an enemy, 2 a boss; -1 for no such unit.
	/// </summary>
	public int GetUnitKind(int _TableNum)
	{
		return GetUnitInt(_TableNum, "Kind", -1);
	}

	public double GetATK(int _TableNum)
	{
		return GetUnitFloat(_TableNum, "ATK");
	}

	public double GetDEF(int _TableNum)
	{
		return GetUnitFloat(_TableNum, "DEF");
	}

	public double GetHP(int _TableNum)
	{
		return GetUnitFloat(_TableNum, "HP");
	}

	/// <summary>
	/// What each level adds to the attack.
	/// </summary>
	public int GetAddATK(int _TableNum)
	{
		return GetUnitInt(_TableNum, "AddATK", 0);
	}

	public int GetAddDEF(int _TableNum)
	{
		return GetUnitInt(_TableNum, "AddDEF", 0);
	}

	public int GetAddHP(int _TableNum)
	{
		return GetUnitInt(_TableNum, "AddHP", 0);
	}

	/// <summary>
	/// The attack at level _LV (0-based): ATK + AddATK * _LV.
	/// </summary>
	public double GetTotalATK(int _TableNum, int _LV)
	{
		return GetATK(_TableNum) + (double)GetAddATK(_TableNum) * Mathf.Max(0, _LV);
	}

	public double GetTotalDEF(int _TableNum, int _LV)
	{
		return GetDEF(_TableNum) + (double)GetAddDEF(_TableNum) * Mathf.Max(0, _LV);
	}

	public double GetTotalHP(int _TableNum, int _LV)
	{
		return GetHP(_TableNum) + (double)GetAddHP(_TableNum) * Mathf.Max(0, _LV);
	}

	/// <summary>
	/// How near a target must be to be attacked, in world units.
	/// </summary>
	public float GetRange(int _TableNum)
	{
		return GetUnitFloat(_TableNum, "Range");
	}

	public float GetCritical(int _TableNum)
	{
		return GetUnitFloat(_TableNum, "Critical");
	}

	public int GetCriticalATK(int _TableNum)
	{
		return GetUnitInt(_TableNum, "CriticalATK", 0);
	}

	public float GetPenetration(int _TableNum)
	{
		return GetUnitFloat(_TableNum, "Penetration");
	}

	public float GetHitRate(int _TableNum)
	{
		return GetUnitFloat(_TableNum, "HitRate");
	}

	public float GetAvoid(int _TableNum)
	{
		return GetUnitFloat(_TableNum, "Avoid");
	}

	/// <summary>
	/// The race of a hero (Table/Hero), as party effects of type 0 match it; -1 for no such hero.
	/// </summary>
	public int GetRace(int _TableNum)
	{
		Dictionary<string, string> row;
		return (_Hero.TryGetValue(_TableNum, out row) ? ToInt(row, "Race") : -1);
	}

	/// <summary>
	/// The class of a hero or enemy; an overload beside object.GetType(). Party effects of type 1
	/// match it; -1 for no such hero.
	/// </summary>
	public int GetType(int _TableNum)
	{
		Dictionary<string, string> row;
		return (_Hero.TryGetValue(_TableNum, out row) ? ToInt(row, "Type") : -1);
	}

	/// <summary>
	/// The unit's star tier, which a new hero starts at.
	/// </summary>
	public int GetAwaken(int _TableNum)
	{
		return GetUnitInt(_TableNum, "Awaken", 0);
	}

	/// <summary>
	/// The hit effect (Prefab/effect/hiteffect n) of the unit's normal attack.
	/// </summary>
	public int GetNormalHitEffect(int _HeroNum)
	{
		return GetUnitInt(_HeroNum, "HitEffect", -1);
	}

	/// <summary>
	/// The sound (SystemMgr._FX) of the unit's normal attack.
	/// </summary>
	public int GetNormalHitSound(int _HeroNum)
	{
		return GetUnitInt(_HeroNum, "HitSound", -1);
	}

	// **** Skills: Table/Skill, by ID, the IDs running from 0 (EffectMgr keeps an effect pool for
	// each). Type 0 active, 1 passive, 2 auto. Target 0 the caster, 1 every ally, 2 every enemy,
	// 3 one enemy (the caster's target). Effect is the AbilityType the skill works by and Value its
	// amount: per mille of the attack for DamageRate and HealRate, per mille for a rate, the amount
	// for a value; a buff lasts Duration seconds. CoolDown in seconds; TargetEffect and HitSound are
	// the hit effect and sound on each target; Name and Description are text ids.

	private Dictionary<string, string> GetSkillRow(int _SkillID)
	{
		return (_SkillID >= 0 && _SkillID < _Skill.Count ? _Skill[_SkillID] : null);
	}

	public int GetSkillCount()
	{
		return _Skill.Count;
	}

	/// <summary>
	/// The skill in slot _Slot (0 to 4) of the unit, or -1. A hero without an awakened skill of its
	/// own keeps its active skill at awakening 4, so slot 4 then gives slot 0's.
	/// </summary>
	public int GetSkillID(int _TableNum, int _Slot)
	{
		int _ID = GetSkillSlot(_TableNum, _Slot);

		if (_ID < 0 && _Slot == 4)
			_ID = GetSkillSlot(_TableNum, 0);

		return _ID;
	}

	// The skill column of the slot as the table writes it.
	private int GetSkillSlot(int _TableNum, int _Slot)
	{
		if (_Slot < 0 || _Slot >= 5)
			return -1;

		return GetUnitInt(_TableNum, "Skill" + _Slot, -1);
	}

	/// <summary>
	/// The number of skills the hero's slots hold.
	/// </summary>
	public int GetValidSkillCount(int _HeroNum)
	{
		int _Cnt = 0;

		for (int i = 0; i < 5; i++)
		{
			if (GetSkillSlot(_HeroNum, i) >= 0)
				_Cnt++;
		}

		return _Cnt;
	}

	/// <summary>
	/// The _Num-th skill of the hero's slots, in slot order; -1 past the last.
	/// </summary>
	public int GetValidSkillID(int _HeroNum, int _Num)
	{
		for (int i = 0; i < 5; i++)
		{
			int _ID = GetSkillSlot(_HeroNum, i);

			if (_ID < 0)
				continue;

			if (_Num == 0)
				return _ID;

			_Num--;
		}

		return -1;
	}

	/// <summary>
	/// The slot of the skill among the hero's skills, which is also the awakening that unlocks it;
	/// -1 when the hero does not have it.
	/// </summary>
	public int IndexOfHeroSkill(int _HeroNum, int _SkillID)
	{
		for (int i = 0; i < 5; i++)
		{
			if (_SkillID >= 0 && GetSkillSlot(_HeroNum, i) == _SkillID)
				return i;
		}

		return -1;
	}

	/// <summary>
	/// Fills the passive buffs of the hero unit in party slot _SlotNum from the passive skills of
	/// hero _TableNum: one row of _PassiveBuff a skill slot, each passive skill adding its value to
	/// its ability once the player's hero has reached the awakening of its slot.
	/// </summary>
	public void SetPassiveSkill(int _SlotNum, int _TableNum)
	{
		UnitMgr _Units = SingleTon<UnitMgr>.Instance;

		if (_Units == null || _Units._HeroMgr == null || _SlotNum < 0 || _SlotNum >= _Units.GetHeroMgrCnt() || _Units.GetHeroMgr(_SlotNum) == null)
			return;

		float[,] _Buff = _Units.GetHeroMgr(_SlotNum)._PassiveBuff;
		System.Array.Clear(_Buff, 0, _Buff.Length);

		int _Awaken = SingleTon<PlayerMgr>.Instance.GetHeroAwaken(_TableNum);

		for (int i = 0; i < _Buff.GetLength(0); i++)
		{
			int _ID = GetSkillSlot(_TableNum, i);

			if (_ID < 0 || GetSkillType(_ID) != 1 || _Awaken < i)
				continue;

			_Buff[i, (int)GetSkillEffectType(_ID)] += GetSkillEffectValue(_ID);
		}
	}

	/// <summary>
	/// 0 active, 1 passive, 2 auto; -1 for no such skill.
	/// </summary>
	public int GetSkillType(int _SkillID)
	{
		Dictionary<string, string> row = GetSkillRow(_SkillID);
		return (row != null ? ToInt(row, "Type") : -1);
	}

	public string GetSkillName(UILabel _Label, int _SkillID)
	{
		Dictionary<string, string> row = GetSkillRow(_SkillID);
		return (row != null ? GetLanguage(_Label, ToInt(row, "Name")) : string.Empty);
	}

	public string GetSkillDescription(UILabel _Label, int _SkillID)
	{
		Dictionary<string, string> row = GetSkillRow(_SkillID);
		return (row != null ? GetLanguage(_Label, ToInt(row, "Description")) : string.Empty);
	}

	/// <summary>
	/// 0 the caster, 1 every ally, 2 every enemy, 3 one enemy; -1 for no such skill.
	/// </summary>
	public int GetSkillTarget(int _SkillID)
	{
		Dictionary<string, string> row = GetSkillRow(_SkillID);
		return (row != null ? ToInt(row, "Target") : -1);
	}

	/// <summary>
	/// Seconds; 0 for no such skill.
	/// </summary>
	public int GetSkillCoolDown(int _SkillID)
	{
		Dictionary<string, string> row = GetSkillRow(_SkillID);
		return (row != null ? ToInt(row, "CoolDown") : 0);
	}

	public float GetSkillDurationTime(int _SkillID)
	{
		Dictionary<string, string> row = GetSkillRow(_SkillID);
		return (row != null ? ToFloat(row, "Duration") : 0f);
	}

	public AbilityType GetSkillEffectType(int _SkillID)
	{
		Dictionary<string, string> row = GetSkillRow(_SkillID);
		return (row != null ? ToAbilityType(row, "Effect") : AbilityType.DamageRate);
	}

	public float GetSkillEffectValue(int _SkillID)
	{
		Dictionary<string, string> row = GetSkillRow(_SkillID);
		return (row != null ? ToFloat(row, "Value") : 0f);
	}

	public int GetSkillHitSound(int _SkillID)
	{
		Dictionary<string, string> row = GetSkillRow(_SkillID);
		return (row != null ? ToInt(row, "HitSound") : -1);
	}

	public int GetSkillTargetEffect(int _SkillID)
	{
		Dictionary<string, string> row = GetSkillRow(_SkillID);
		return (row != null ? ToInt(row, "TargetEffect") : -1);
	}

	// **** Stages: Table/Stage, one row a stage of the episode (PlayerMgr.GetStageInEpisode), the
	// same in every episode. Wave0 to Wave2 list the enemies (unit IDs, comma-separated, at most
	// five) of each wave, an empty cell ending the waves; the enemies' level is the stage's. A
	// clear pays Gold + AddGold * stage gold and Exp + AddExp * stage experience (stage = full
	// stage number, 0-based).

	private Dictionary<string, string> GetStageRow(int _Stage)
	{
		if (_Stage < 0 || _StageTable.Count == 0)
			return null;

		return _StageTable[_Stage % _StageTable.Count];
	}

	private int[] GetStageWave(int _Stage, int _Wave)
	{
		Dictionary<string, string> row = GetStageRow(_Stage);

		if (row == null || !row.ContainsKey("Wave" + _Wave))
			return new int[0];

		return ToInts(row, "Wave" + _Wave);
	}

	/// <summary>
	/// The number of waves of stage _Stage (full stage number).
	/// </summary>
	public int GetStageWaveCount(int _Stage)
	{
		int _Cnt = 0;

		while (GetStageWave(_Stage, _Cnt).Length > 0)
			_Cnt++;

		return _Cnt;
	}

	public int GetStageEnemyCount(int _Stage, int _Wave)
	{
		return GetStageWave(_Stage, _Wave).Length;
	}

	/// <summary>
	/// The unit ID of enemy _Num of the wave, or -1.
	/// </summary>
	public int GetStageEnemy(int _Stage, int _Wave, int _Num)
	{
		int[] enemies = GetStageWave(_Stage, _Wave);
		return (_Num >= 0 && _Num < enemies.Length ? enemies[_Num] : -1);
	}

	/// <summary>
	/// The gold a clear of stage _Stage pays, before gold buffs.
	/// </summary>
	public double GetStageGold(int _Stage)
	{
		Dictionary<string, string> row = GetStageRow(_Stage);
		return (row != null ? ToInt(row, "Gold") + (double)ToInt(row, "AddGold") * _Stage : 0);
	}

	public int GetStageExp(int _Stage)
	{
		Dictionary<string, string> row = GetStageRow(_Stage);
		return (row != null ? ToInt(row, "Exp") + ToInt(row, "AddExp") * _Stage : 0);
	}

	// **** Player level: Table/Level, one row a level (0-based): Exp is the experience from that
	// level to the next. The last row's level is the top one.

	/// <summary>
	/// The experience from level _Lv to the next; 0 at the top level.
	/// </summary>
	public int GetNeedExp(int _Lv)
	{
		return (_Lv >= 0 && _Lv < _Level.Count ? ToInt(_Level[_Lv], "Exp") : 0);
	}

	// **** Episodes and bosses: Table/Episode, one row an episode: Name (a text id), Boss (the unit
	// ID of its boss) and BossHpMultiply (per mille HP the boss gets on top). Past the last row the
	// episodes come round again, and each round adds 1000 more, so the boss has its table HP times
	// (1 + round) at least.

	/// <summary>
	/// The name of the player's episode (PlayerMgr.GetEpisodeInTable). Past the last row of
	/// Table/Episode the episodes come round again, as the boss comes back stronger
	/// (GetBossHpMultiply).
	/// </summary>
	public string GetEpisodeName(UILabel _Label)
	{
		if (_Episode.Count == 0)
			return string.Empty;

		int episode = SingleTon<PlayerMgr>.Instance.GetEpisodeInTable() % _Episode.Count;
		return GetLanguage(_Label, ToInt(_Episode[episode], "Name"));
	}

	/// <summary>
	/// The boss of the player's episode; -1 without an episode table.
	/// </summary>
	public int GetBossIDX()
	{
		if (_Episode.Count == 0)
			return -1;

		int episode = SingleTon<PlayerMgr>.Instance.GetEpisodeInTable() % _Episode.Count;
		return ToInt(_Episode[episode], "Boss");
	}

	/// <summary>
	/// The per mille HP the boss of the player's episode gets on top of its table HP.
	/// </summary>
	public int GetBossHpMultiply()
	{
		if (_Episode.Count == 0)
			return 0;

		int episode = SingleTon<PlayerMgr>.Instance.GetEpisodeInTable();
		return ToInt(_Episode[episode % _Episode.Count], "BossHpMultiply") + 1000 * (episode / _Episode.Count);
	}

	// **** Heroes: Table/HeroInfo, by ID, one row a hero the player can own. A hero starts at Grade
	// and the Awaken of Table/Hero, and goes up to MaxGrade and MaxAwaken; its pieces are resource
	// AwakenItem (-1: no pieces, not listed) and its grade items resource UpgradeItem. Level _LV
	// to the next costs Cost gold, times 1 + CostPer / 1000 for each level before.

	public string GetHeroName(UILabel _Label, int _HeroNum)
	{
		return GetLanguage(_Label, GetUnitInt(_HeroNum, "Name", -1));
	}

	private int GetHeroInfo(int _HeroNum, string _Column, int _Default)
	{
		Dictionary<string, string> row = FindRow(_HeroInfo, _HeroNum);
		return (row != null ? ToInt(row, _Column) : _Default);
	}

	public string GetHeroDescription(UILabel _Label, int _HeroNum)
	{
		return GetLanguage(_Label, GetHeroInfo(_HeroNum, "Description", -1));
	}

	public int GetGrade(int _TableNum)
	{
		return GetHeroInfo(_TableNum, "Grade", 0);
	}

	public int GetHeroMaxGrade(int _HeroNum)
	{
		return GetHeroInfo(_HeroNum, "MaxGrade", 0);
	}

	public int GetHeroMaxAwaken(int _HeroNum)
	{
		return GetHeroInfo(_HeroNum, "MaxAwaken", 0);
	}

	public int GetAwakenItem(int _HeroNum)
	{
		return GetHeroInfo(_HeroNum, "AwakenItem", -1);
	}

	/// <summary>
	/// The hero whose pieces resource _ItemIDX is, or -1.
	/// </summary>
	public int GetAwakenItemToHeroIDX(int _ItemIDX)
	{
		Dictionary<string, string> row = _HeroInfo.Find((Dictionary<string, string> _Row) => { return ToInt(_Row, "AwakenItem") == _ItemIDX; });
		return (row != null && _ItemIDX >= 0 ? ToInt(row, "ID") : -1);
	}

	public int GetUpgradeItem(int _HeroNum)
	{
		return GetHeroInfo(_HeroNum, "UpgradeItem", -1);
	}

	public double GetCost(int _Num)
	{
		return GetHeroInfo(_Num, "Cost", 0);
	}

	public double GetCostPer(int _Num)
	{
		return GetHeroInfo(_Num, "CostPer", 0);
	}

	// **** Fairy: Table/Fairy, one row a fairy of the album, by its number _Num (the album's
	// order). A fairy works cycles of Time seconds, each paying Reward + AddReward * level gold; a
	// level costs Cost + AddCost * level gold, up to MaxLv. It joins the album once the best stage
	// has reached Stage and the rebirths Resurrection.

	public int GetFairyAlbumCount()
	{
		return _Fairy.Count;
	}

	/// <summary>
	/// The top level (0-based) of the fairy the player has chosen.
	/// </summary>
	public int GetFairyMaxLv()
	{
		Dictionary<string, string> row = GetFairyRow(SingleTon<PlayerMgr>.Instance.GetFairy());
		return (row != null ? ToInt(row, "MaxLv") : 0);
	}

	public string GetFairyName(UILabel _Label, int _Num)
	{
		Dictionary<string, string> row = GetFairyRow(_Num);
		return (row != null ? GetLanguage(_Label, ToInt(row, "Name")) : string.Empty);
	}

	/// <summary>
	/// How the fairy is found, shown while the player does not have it.
	/// </summary>
	public string GetFairyDescription(UILabel _Label, int _Num)
	{
		Dictionary<string, string> row = GetFairyRow(_Num);
		return (row != null ? GetLanguage(_Label, ToInt(row, "Description")) : string.Empty);
	}

	public string GetFairySkillDescription(UILabel _Label, int _Num)
	{
		Dictionary<string, string> row = GetFairyRow(_Num);
		return (row != null ? GetLanguage(_Label, ToInt(row, "SkillDescription")) : string.Empty);
	}

	/// <summary>
	/// Seconds of one work cycle of fairy _Num, before player skills.
	/// </summary>
	public double GetFairyTime(int _Num)
	{
		Dictionary<string, string> row = GetFairyRow(_Num);
		return (row != null ? ToInt(row, "Time") : 0);
	}

	/// <summary>
	/// Gold of one work cycle of fairy _Num at level _Lv, before player skills.
	/// </summary>
	public double GetFairyReward(int _Num, int _Lv)
	{
		Dictionary<string, string> row = GetFairyRow(_Num);
		return (row != null ? ToInt(row, "Reward") + (double)ToInt(row, "AddReward") * _Lv : 0);
	}

	/// <summary>
	/// Gold that takes fairy _Num from level _Lv to the next, before player skills.
	/// </summary>
	public double GetFairyLvUpCost(int _Num, int _Lv)
	{
		Dictionary<string, string> row = GetFairyRow(_Num);
		return (row != null ? ToInt(row, "Cost") + (double)ToInt(row, "AddCost") * _Lv : 0);
	}

	public int GetFairyStage(int _Num)
	{
		Dictionary<string, string> row = GetFairyRow(_Num);
		return (row != null ? ToInt(row, "Stage") : 0);
	}

	public int GetFairyResurrection(int _Num)
	{
		Dictionary<string, string> row = GetFairyRow(_Num);
		return (row != null ? ToInt(row, "Resurrection") : 0);
	}

	private Dictionary<string, string> GetFairyRow(int _Num)
	{
		return (_Num >= 0 && _Num < _Fairy.Count ? _Fairy[_Num] : null);
	}

	// **** Party effects: team colour and connection. Table/PartyEffect, by ID: Type 0 targets
	// races, 1 classes, 2 heroes; Target lists them, comma-separated, one per party member the
	// effect asks for ("0,0" = two heroes of race 0); Ability and Value are the buff (Value per
	// mille for a rate); a hero team (type 2) pays RewardCount of resource RewardIDX once, when the
	// player has all its heroes.

	/// <summary>
	/// The party effects of type _Type, and the ID of the _Num-th of them, in the table's order.
	/// </summary>
	public int GetPartyEffectCnt(int _Type)
	{
		return _PartyEffect.FindAll((Dictionary<string, string> _Row) => { return ToInt(_Row, "Type") == _Type; }).Count;
	}

	public int GetPartyEffectIDX(int _Type, int _Num)
	{
		List<Dictionary<string, string>> rows = _PartyEffect.FindAll((Dictionary<string, string> _Row) => { return ToInt(_Row, "Type") == _Type; });
		return (_Num >= 0 && _Num < rows.Count ? ToInt(rows[_Num], "ID") : -1);
	}

	public string GetPartyEffectName(UILabel _Label, int _PE_IDX)
	{
		Dictionary<string, string> row = FindRow(_PartyEffect, _PE_IDX);
		return (row != null ? GetLanguage(_Label, ToInt(row, "Name")) : string.Empty);
	}

	public string GetPartyEffectDescription(UILabel _Label, int _PE_IDX)
	{
		Dictionary<string, string> row = FindRow(_PartyEffect, _PE_IDX);
		return (row != null ? GetLanguage(_Label, ToInt(row, "Description")) : string.Empty);
	}

	public int GetPartyEffectType(int _PE_IDX)
	{
		Dictionary<string, string> row = FindRow(_PartyEffect, _PE_IDX);
		return (row != null ? ToInt(row, "Type") : -1);
	}

	public int GetPartyEffectTargetCnt(int _PE_IDX)
	{
		return GetPartyEffectTargets(_PE_IDX).Length;
	}

	public int GetPartyEffectTarget(int _PE_IDX, int _Num)
	{
		int[] targets = GetPartyEffectTargets(_PE_IDX);
		return (_Num >= 0 && _Num < targets.Length ? targets[_Num] : -1);
	}

	public int GetPartyEffectRewardIDX(int _PE_IDX)
	{
		Dictionary<string, string> row = FindRow(_PartyEffect, _PE_IDX);
		return (row != null ? ToInt(row, "RewardIDX") : -1);
	}

	public double GetPartyEffectRewardCount(int _PE_IDX)
	{
		Dictionary<string, string> row = FindRow(_PartyEffect, _PE_IDX);
		return (row != null ? ToInt(row, "RewardCount") : 0);
	}

	private int[] GetPartyEffectTargets(int _PE_IDX)
	{
		Dictionary<string, string> row = FindRow(_PartyEffect, _PE_IDX);

		if (row == null || row["Target"].Trim().Length == 0)
			return new int[0];

		string[] cells = row["Target"].Split(',');
		int[] targets = new int[cells.Length];

		for (int i = 0; i < cells.Length; i++)
			targets[i] = int.Parse(cells[i].Trim());

		return targets;
	}

	/// <summary>
	/// The party effects a party of these heroes (-1 = empty slot) has: each target is met by a
	/// hero of its own, so "0,0" needs two heroes of race 0.
	/// </summary>
	public List<int> GetActivePartyEffects(int[] _Heros)
	{
		List<int> active = new List<int>();

		foreach (Dictionary<string, string> row in _PartyEffect)
		{
			int id = ToInt(row, "ID");
			int type = ToInt(row, "Type");
			int[] targets = GetPartyEffectTargets(id);
			bool[] used = new bool[_Heros.Length];
			bool met = targets.Length > 0;

			for (int t = 0; t < targets.Length && met; t++)
			{
				met = false;

				for (int h = 0; h < _Heros.Length && !met; h++)
				{
					if (used[h] || _Heros[h] < 0)
						continue;

					int value = (type == 0 ? GetRace(_Heros[h]) : (type == 1 ? GetType(_Heros[h]) : _Heros[h]));

					if (value == targets[t])
					{
						used[h] = true;
						met = true;
					}
				}
			}

			if (met)
				active.Add(id);
		}

		return active;
	}

	// **** Artifacts: Table/Artifact, by ID (the artifact's type): Name and Description are text
	// ids, the description's {0} and {1} the two abilities at the artifact's enchant and awaken
	// (per mille shown as percent). Grade 0 to 4; Awaken the type's own awaken. Enchant runs to
	// MaxEnchant + AddMaxEnchant * awaken, a step costing PriceValue + AddPriceValue * enchant of
	// resource PriceType. TargetType 0 heroes of race TargetValue, 1 of class, 2 one hero, 4 all.
	// Table/ArtifactAbility: ability Num (0, 1) of Type is Value + AddValue * enchant, each of
	// the two raised by AwakenValue and AwakenAddValue a level of awaken.

	private int GetArtifactCell(int _Type, string _Column)
	{
		Dictionary<string, string> row = FindRow(_Artifact, _Type);
		return (row != null ? ToInt(row, _Column) : 0);
	}

	private Dictionary<string, string> GetArtifactAbilityRow(int _Type, int _AbilityIDX)
	{
		return _ArtifactAbility.Find((Dictionary<string, string> _Row) => { return ToInt(_Row, "Type") == _Type && ToInt(_Row, "Num") == _AbilityIDX; });
	}

	public string GetArtifactName(UILabel _Label, int _Type)
	{
		return GetLanguage(_Label, GetArtifactCell(_Type, "Name"));
	}

	public string GetArtifactDescription(UILabel _Label, int _Type, int _Enchant, int _Awaken)
	{
		object[] values = new object[2];

		for (int i = 0; i < values.Length; i++)
		{
			float value = GetArtifactAbilityTotalValue(_Type, _Enchant, i, _Awaken);
			values[i] = (GetArtifactAbilityType(_Type, i).ToString().EndsWith("Value") ? value : value / 10f);
		}

		return string.Format(GetLanguage(_Label, GetArtifactCell(_Type, "Description")), values);
	}

	public int GetArtifactGrade(int _Type)
	{
		return GetArtifactCell(_Type, "Grade");
	}

	public int GetArtifactAwaken(int _Type)
	{
		return GetArtifactCell(_Type, "Awaken");
	}

	public int GetArtifactMaxEnchant(int _Type, int _Awaken)
	{
		return GetArtifactCell(_Type, "MaxEnchant") + GetArtifactCell(_Type, "AddMaxEnchant") * _Awaken;
	}

	public int GetArtifactPriceType(int _Type)
	{
		return GetArtifactCell(_Type, "PriceType");
	}

	public int GetArtifactPriceValue(int _Type)
	{
		return GetArtifactCell(_Type, "PriceValue");
	}

	public int GetArtifactAddPriceValue(int _Type)
	{
		return GetArtifactCell(_Type, "AddPriceValue");
	}

	/// <summary>
	/// An ability slot the artifact does not have reads as no AbilityType (-1).
	/// </summary>
	public AbilityType GetArtifactAbilityType(int _Type, int _AbilityIDX)
	{
		Dictionary<string, string> row = GetArtifactAbilityRow(_Type, _AbilityIDX);
		return (row != null ? ToAbilityType(row, "Ability") : (AbilityType)(-1));
	}

	public float GetArtifactAbilityValue(int _Type, int _AbilityIDX, int _Awaken)
	{
		Dictionary<string, string> row = GetArtifactAbilityRow(_Type, _AbilityIDX);
		return (row != null ? ToFloat(row, "Value") + ToFloat(row, "AwakenValue") * _Awaken : 0f);
	}

	public float GetArtifactAbilityAddValue(int _Type, int _AbilityIDX, int _Awaken)
	{
		Dictionary<string, string> row = GetArtifactAbilityRow(_Type, _AbilityIDX);
		return (row != null ? ToFloat(row, "AddValue") + ToFloat(row, "AwakenAddValue") * _Awaken : 0f);
	}

	public float GetArtifactAbilityTotalValue(int _Type, int _Enchant, int _AbilityIDX, int _Awaken)
	{
		return GetArtifactAbilityValue(_Type, _AbilityIDX, _Awaken) + GetArtifactAbilityAddValue(_Type, _AbilityIDX, _Awaken) * _Enchant;
	}

	/// <summary>
	/// Table/Awaken_Probability, by grade (ID): the percent chance to awaken from each level
	/// (columns Awaken0 to Awaken4).
	/// </summary>
	public float GetAwaken_Porbability(int _Grade, int _Awaken)
	{
		Dictionary<string, string> row = FindRow(_Awaken_Probability, _Grade);
		return (row != null && row.ContainsKey("Awaken" + _Awaken) ? ToFloat(row, "Awaken" + _Awaken) : 0f);
	}

	/// <summary>
	/// Table/Grade_Probability, by grade (ID): the percent chance that composing five raises it.
	/// </summary>
	public float GetGrade_Porbability(int _Grade)
	{
		Dictionary<string, string> row = FindRow(_Grade_Probability, _Grade);
		return (row != null ? ToFloat(row, "Probability") : 0f);
	}

	/// <summary>
	/// Table/Upgrade_Result, by grade (ID): the artifact type a compose of that grade gives.
	/// </summary>
	public int GetUpgrade_ResultID(int _Grade)
	{
		Dictionary<string, string> row = FindRow(_Upgrade_Result, _Grade);
		return (row != null ? ToInt(row, "ResultID") : 0);
	}

	// **** Items and selling: Table/Item, by ID (the resource id), in the inventory's order: Type
	// 1 a hero piece, 2 a currency, 3 a consumable; Name a text id. Table/Sell, by ID: the items
	// that sell, each for SellPrice of resource SellIDX (-1 = does not sell).

	public int GetItemCnt()
	{
		return _Item.Count;
	}

	public int GetItemIDX(int _Num)
	{
		return ToInt(_Item[_Num], "ID");
	}

	public int GetItemType(int _ItemIDX)
	{
		Dictionary<string, string> row = FindRow(_Item, _ItemIDX);
		return (row != null ? ToInt(row, "Type") : 0);
	}

	public string GetItemName(UILabel _Label, int _ItemIDX)
	{
		Dictionary<string, string> row = FindRow(_Item, _ItemIDX);
		return (row != null ? GetLanguage(_Label, ToInt(row, "Name")) : string.Empty);
	}

	public int GetItemSellIDX(int _ItemIDX)
	{
		Dictionary<string, string> row = FindRow(_Sell, _ItemIDX);
		return (row != null ? ToInt(row, "SellIDX") : -1);
	}

	public int GetItemSellPrice(int _ItemIDX)
	{
		Dictionary<string, string> row = FindRow(_Sell, _ItemIDX);
		return (row != null ? ToInt(row, "SellPrice") : 0);
	}

	// **** Store: normal tab. Table/Store_Normal, rows grouped by Tab: PackageID is what the row
	// grants (Table/Package), TextureIDX its picture, BuyTextIDX the text shown once bought (-1 =
	// none), RI_IDX its purchase limit and CI_IDX its charged item (-1 = none), Up its badge.

	/// <summary>
	/// The number of tabs.
	/// </summary>
	public int GetStore_NormalCnt()
	{
		return _Store_Normal.Count;
	}

	public int GetStore_NormalTabCnt(int _Tab)
	{
		return (_Tab >= 0 && _Tab < _Store_Normal.Count ? _Store_Normal[_Tab].Count : 0);
	}

	public string GetStore_NormalName(UILabel _Label, int _Tab, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Store_Normal, _Tab, _Num);
		return (row != null ? GetLanguage(_Label, ToInt(row, "Name")) : string.Empty);
	}

	public string GetStore_NormalDescription(UILabel _Label, int _Tab, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Store_Normal, _Tab, _Num);
		return (row != null ? GetLanguage(_Label, ToInt(row, "Description")) : string.Empty);
	}

	/// <summary>
	/// The market's product id of a real-money row; empty for a row paid otherwise.
	/// </summary>
	public string GetStore_NormalProductID(int _Tab, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Store_Normal, _Tab, _Num);
		return (row != null ? row["ProductID"].Trim() : string.Empty);
	}

	/// <summary>
	/// -2 a rewarded ad, -1 real money, otherwise the resource paid.
	/// </summary>
	public int GetStore_NormalPriceIDX(int _Tab, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Store_Normal, _Tab, _Num);
		return (row != null ? ToInt(row, "PriceIDX") : 0);
	}

	/// <summary>
	/// The price in column _PriceColumn: 0 in won, 1 in dollars; a resource price is the same in
	/// both.
	/// </summary>
	public float GetStore_NormalPriceValue(int _Tab, int _Num, int _PriceColumn)
	{
		Dictionary<string, string> row = GetRow(_Store_Normal, _Tab, _Num);
		return (row != null ? ToFloat(row, "PriceValue" + _PriceColumn) : 0f);
	}

	public int GetStore_NormalPackageID(int _Tab, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Store_Normal, _Tab, _Num);
		return (row != null ? ToInt(row, "PackageID") : -1);
	}

	public int GetStore_NormalTextureIDX(int _Tab, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Store_Normal, _Tab, _Num);
		return (row != null ? ToInt(row, "TextureIDX") : 0);
	}

	public int GetStore_NormalBuyTextIDX(int _Tab, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Store_Normal, _Tab, _Num);
		return (row != null ? ToInt(row, "BuyTextIDX") : -1);
	}

	public int GetStore_NormalRI_IDX(int _Tab, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Store_Normal, _Tab, _Num);
		return (row != null ? ToInt(row, "RI_IDX") : -1);
	}

	public int GetStore_NormalCI_IDX(int _Tab, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Store_Normal, _Tab, _Num);
		return (row != null ? ToInt(row, "CI_IDX") : -1);
	}

	public bool GetStore_NormalUp(int _Tab, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Store_Normal, _Tab, _Num);
		return (row != null && ToInt(row, "Up") != 0);
	}

	// **** Store: daily tab. Table/Store_Daily, rows grouped by Tab: the package of PackageID is
	// paid each day for DailyCount days.

	/// <summary>
	/// The number of tabs.
	/// </summary>
	public int GetStore_DailyCnt()
	{
		return _Store_Daily.Count;
	}

	public int GetStore_DailyTabCnt(int _Tab)
	{
		return (_Tab >= 0 && _Tab < _Store_Daily.Count ? _Store_Daily[_Tab].Count : 0);
	}

	public string GetStore_DailyName(UILabel _Label, int _Tab, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Store_Daily, _Tab, _Num);
		return (row != null ? GetLanguage(_Label, ToInt(row, "Name")) : string.Empty);
	}

	public string GetStore_DailyDescription(UILabel _Label, int _Tab, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Store_Daily, _Tab, _Num);
		return (row != null ? GetLanguage(_Label, ToInt(row, "Description")) : string.Empty);
	}

	/// <summary>
	/// The market's product id of a real-money row; empty for a row paid otherwise.
	/// </summary>
	public string GetStore_DailyProductID(int _Tab, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Store_Daily, _Tab, _Num);
		return (row != null ? row["ProductID"].Trim() : string.Empty);
	}

	/// <summary>
	/// -2 a rewarded ad, -1 real money, otherwise the resource paid.
	/// </summary>
	public int GetStore_DailyPriceIDX(int _Tab, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Store_Daily, _Tab, _Num);
		return (row != null ? ToInt(row, "PriceIDX") : 0);
	}

	/// <summary>
	/// The price in column _PriceColumn: 0 in won, 1 in dollars; a resource price is the same in
	/// both.
	/// </summary>
	public float GetStore_DailyPriceValue(int _Tab, int _Num, int _PriceColumn)
	{
		Dictionary<string, string> row = GetRow(_Store_Daily, _Tab, _Num);
		return (row != null ? ToFloat(row, "PriceValue" + _PriceColumn) : 0f);
	}

	public int GetStore_DailyPackageID(int _Tab, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Store_Daily, _Tab, _Num);
		return (row != null ? ToInt(row, "PackageID") : -1);
	}

	public int GetStore_DailyTextureIDX(int _Tab, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Store_Daily, _Tab, _Num);
		return (row != null ? ToInt(row, "TextureIDX") : 0);
	}

	public int GetStore_DailyBuyTextIDX(int _Tab, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Store_Daily, _Tab, _Num);
		return (row != null ? ToInt(row, "BuyTextIDX") : -1);
	}

	public int GetStore_DailyDailyCount(int _Tab, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Store_Daily, _Tab, _Num);
		return (row != null ? ToInt(row, "DailyCount") : 0);
	}

	// **** Store: achievement tab. Table/Store_Achieve, rows grouped by Tab: buying sets reset
	// item RI_IDX, which opens achievement package APackageID (Table/Achievement_Package).

	/// <summary>
	/// The number of tabs.
	/// </summary>
	public int GetStore_AchieveCnt()
	{
		return _Store_Achieve.Count;
	}

	public int GetStore_AchieveTabCnt(int _Tab)
	{
		return (_Tab >= 0 && _Tab < _Store_Achieve.Count ? _Store_Achieve[_Tab].Count : 0);
	}

	public string GetStore_AchieveName(UILabel _Label, int _Tab, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Store_Achieve, _Tab, _Num);
		return (row != null ? GetLanguage(_Label, ToInt(row, "Name")) : string.Empty);
	}

	public string GetStore_AchieveDescription(UILabel _Label, int _Tab, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Store_Achieve, _Tab, _Num);
		return (row != null ? GetLanguage(_Label, ToInt(row, "Description")) : string.Empty);
	}

	/// <summary>
	/// The market's product id of a real-money row; empty for a row paid otherwise.
	/// </summary>
	public string GetStore_AchieveProductID(int _Tab, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Store_Achieve, _Tab, _Num);
		return (row != null ? row["ProductID"].Trim() : string.Empty);
	}

	/// <summary>
	/// -2 a rewarded ad, -1 real money, otherwise the resource paid.
	/// </summary>
	public int GetStore_AchievePriceIDX(int _Tab, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Store_Achieve, _Tab, _Num);
		return (row != null ? ToInt(row, "PriceIDX") : 0);
	}

	/// <summary>
	/// The price in column _PriceColumn: 0 in won, 1 in dollars; a resource price is the same in
	/// both.
	/// </summary>
	public float GetStore_AchievePriceValue(int _Tab, int _Num, int _PriceColumn)
	{
		Dictionary<string, string> row = GetRow(_Store_Achieve, _Tab, _Num);
		return (row != null ? ToFloat(row, "PriceValue" + _PriceColumn) : 0f);
	}

	public int GetStore_AchieveAPackageID(int _Tab, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Store_Achieve, _Tab, _Num);
		return (row != null ? ToInt(row, "APackageID") : -1);
	}

	public int GetStore_AchieveTextureIDX(int _Tab, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Store_Achieve, _Tab, _Num);
		return (row != null ? ToInt(row, "TextureIDX") : 0);
	}

	public int GetStore_AchieveBuyTextIDX(int _Tab, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Store_Achieve, _Tab, _Num);
		return (row != null ? ToInt(row, "BuyTextIDX") : -1);
	}

	public int GetStore_AchieveRI_IDX(int _Tab, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Store_Achieve, _Tab, _Num);
		return (row != null ? ToInt(row, "RI_IDX") : -1);
	}

	// **** Achievement packages: Table/Achievement_Package, rows grouped by Package; a row is one
	// goal, IDX its claim key (PlayerMgr.GetAchievement_Package), reached at Value of the
	// achievement counter Type (category 2). Each pays up to three products: ProductType 0
	// resource, 1 hero, 2 artifact, 3 play speed (the ID the speed), 4 a pick of reward group ID,
	// 5 exp; -1 none.

	public int GetAchievement_PackageCnt(int _ID)
	{
		return (_ID >= 0 && _ID < _Achievement_Package.Count ? _Achievement_Package[_ID].Count : 0);
	}

	public int GetAchievement_PackageIDX(int _ID, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Achievement_Package, _ID, _Num);
		return (row != null ? ToInt(row, "IDX") : -1);
	}

	public int GetAchievement_PackageType(int _ID, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Achievement_Package, _ID, _Num);
		return (row != null ? ToInt(row, "Type") : -1);
	}

	public int GetAchievement_PackageValue(int _ID, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Achievement_Package, _ID, _Num);
		return (row != null ? ToInt(row, "Value") : 0);
	}

	/// <summary>
	/// A text whose {0} the row fills with the goal.
	/// </summary>
	public string GetAchievement_PackageDescription(UILabel _Label, int _ID, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Achievement_Package, _ID, _Num);
		return (row != null ? GetLanguage(_Label, ToInt(row, "Description")) : string.Empty);
	}

	public int GetAchievement_PackageProductType(int _ID, int _Num, int _Product)
	{
		Dictionary<string, string> row = GetRow(_Achievement_Package, _ID, _Num);
		return (row != null ? ToInt(row, "ProductType" + _Product) : -1);
	}

	public int GetAchievement_PackageProductID(int _ID, int _Num, int _Product)
	{
		Dictionary<string, string> row = GetRow(_Achievement_Package, _ID, _Num);
		return (row != null ? ToInt(row, "ProductID" + _Product) : 0);
	}

	public float GetAchievement_PackageProductCount(int _ID, int _Num, int _Product)
	{
		Dictionary<string, string> row = GetRow(_Achievement_Package, _ID, _Num);
		return (row != null ? ToFloat(row, "ProductCount" + _Product) : 0f);
	}

	// **** Packages: Table/Package, one row an entry of package Package: Value of ID, of Type 0
	// artifact, 1 resource, 2 gacha draws (ID the gacha), 3 play speed (ID 0 x2, 1 x3; Value
	// seconds), 4 a reward box by mail. The stores loop over every row of the table, and a row
	// of another package reads as no entry (type -1).

	public int GetPackageCnt()
	{
		return _Package.Count;
	}

	private Dictionary<string, string> GetPackageRow(int _PackageID, int _Num)
	{
		return (_Num >= 0 && _Num < _Package.Count && ToInt(_Package[_Num], "Package") == _PackageID ? _Package[_Num] : null);
	}

	public int GetPackageType(int _PackageID, int _Num)
	{
		Dictionary<string, string> row = GetPackageRow(_PackageID, _Num);
		return (row != null ? ToInt(row, "Type") : -1);
	}

	public int GetPackageID(int _PackageID, int _Num)
	{
		Dictionary<string, string> row = GetPackageRow(_PackageID, _Num);
		return (row != null ? ToInt(row, "ID") : -1);
	}

	public int GetPackageValue(int _PackageID, int _Num)
	{
		Dictionary<string, string> row = GetPackageRow(_PackageID, _Num);
		return (row != null ? ToInt(row, "Value") : 0);
	}

	// Reset items (Table/ResetItem), by ID: purchase counts of up to Max, which the server sets
	// back to 0 each period of Reset (0 never, 1 a day, 2 a week, 3 a month).

	public int GetResetItemMax(int _RI_IDX)
	{
		Dictionary<string, string> row = FindRow(_ResetItem, _RI_IDX);
		return (row != null ? ToInt(row, "Max") : 0);
	}

	public int GetResetItemReset(int _RI_IDX)
	{
		Dictionary<string, string> row = FindRow(_ResetItem, _RI_IDX);
		return (row != null ? ToInt(row, "Reset") : 0);
	}

	// Charged items (Table/ChargedItem): 0 colosseum tickets, 1 opponent refreshes, 2 raid
	// tickets, 3 the secret store's free change, 4 event plays, 5 exploration ads, 6 the store's
	// free summon, 7 its ad gift; each holds up to Max and gets one back every Time seconds.

	public int GetChargedItemCnt()
	{
		return _ChargedItem.Count;
	}

	public int GetChargedItemMax(int _CI_IDX)
	{
		Dictionary<string, string> row = FindRow(_ChargedItem, _CI_IDX);
		return (row != null ? ToInt(row, "Max") : 0);
	}

	public double GetChargedItemTime(int _CI_IDX)
	{
		Dictionary<string, string> row = FindRow(_ChargedItem, _CI_IDX);
		return (row != null ? ToInt(row, "Time") : 0);
	}

	// **** Attendance: Table/Attendance, one row a day of the calendar in the file's order (day _Num
	// is PlayerMgr.GetAttendance's count). The server mails the day's reward at its first login:
	// RewardCount of RewardIDX, of RewardType 0 resource, 1 hero, 2 artifact, 4 reward box.

	public int GetAttendanceRewardType(int _Num)
	{
		return (_Num >= 0 && _Num < _Attendance.Count ? ToInt(_Attendance[_Num], "RewardType") : -1);
	}

	public int GetAttendanceRewardIDX(int _Num)
	{
		return (_Num >= 0 && _Num < _Attendance.Count ? ToInt(_Attendance[_Num], "RewardIDX") : -1);
	}

	public int GetAttendanceRewardCount(int _Num)
	{
		return (_Num >= 0 && _Num < _Attendance.Count ? ToInt(_Attendance[_Num], "RewardCount") : 0);
	}

	// **** Events: Table/Event, by ID. Day 0 holds the final prize, days 1 to the last are the
	// event's days; an event's goal is Value of the counter Type (PlayerMgr.GetEventValueFromType),
	// its reward RewardCount of RewardIDX, of RewardType 0 resource, 1 hero, 2 artifact (the icons
	// EventItem shows), 3 exp, 4 reward box.

	/// <summary>
	/// The number of event days, the final prize's day 0 not counted.
	/// </summary>
	public int GetEventDailyTypeCount()
	{
		return Mathf.Max(0, _EventDay.Count - 1);
	}

	public int GetEventCount(int _Day)
	{
		return (_Day >= 0 && _Day < _EventDay.Count ? _EventDay[_Day].Count : 0);
	}

	public int GetEventIDX(int _Day, int _Num)
	{
		Dictionary<string, string> row = GetRow(_EventDay, _Day, _Num);
		return (row != null ? ToInt(row, "ID") : -1);
	}

	public string GetEventName(UILabel _Label, int _EventIDX)
	{
		Dictionary<string, string> row = FindRow(_Event, _EventIDX);
		return (row != null ? GetLanguage(_Label, ToInt(row, "Name")) : string.Empty);
	}

	/// <summary>
	/// A text whose {0} the callers fill with the goal.
	/// </summary>
	public string GetEventDescription(UILabel _Label, int _EventIDX)
	{
		Dictionary<string, string> row = FindRow(_Event, _EventIDX);
		return (row != null ? GetLanguage(_Label, ToInt(row, "Description")) : string.Empty);
	}

	public int GetEventAchivementType(int _EventIDX)
	{
		Dictionary<string, string> row = FindRow(_Event, _EventIDX);
		return (row != null ? ToInt(row, "Type") : -1);
	}

	public int GetEventAchivementValue(int _EventIDX)
	{
		Dictionary<string, string> row = FindRow(_Event, _EventIDX);
		return (row != null ? ToInt(row, "Value") : 0);
	}

	public int GetEventRewardType(int _EventIDX)
	{
		Dictionary<string, string> row = FindRow(_Event, _EventIDX);
		return (row != null ? ToInt(row, "RewardType") : -1);
	}

	public int GetEventRewardIDX(int _EventIDX)
	{
		Dictionary<string, string> row = FindRow(_Event, _EventIDX);
		return (row != null ? ToInt(row, "RewardIDX") : -1);
	}

	public double GetEventRewardCount(int _EventIDX)
	{
		Dictionary<string, string> row = FindRow(_Event, _EventIDX);
		return (row != null ? ToInt(row, "RewardCount") : 0);
	}

	// **** Achievements: Table/Achievement, rows grouped by Category; the position in a category
	// is the achievement's number (PlayerMgr's checker key). Each watches counter Type of its
	// category (PlayerMgr.GetAchievementValue(Category, Type)) and pays RewardCount of resource
	// RewardIDX at every Value of it; Description is a text whose {0} is the goal.

	public int GetAchievementCategoryCnt()
	{
		return _Achievement.Count;
	}

	public int GetAchievementCnt(int _Category)
	{
		return (_Category >= 0 && _Category < _Achievement.Count ? _Achievement[_Category].Count : 0);
	}

	public int GetAchievementType(int _Category, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Achievement, _Category, _Num);
		return (row != null ? ToInt(row, "Type") : -1);
	}

	public int GetAchievementValue(int _Category, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Achievement, _Category, _Num);
		return (row != null ? ToInt(row, "Value") : 0);
	}

	public int GetAchievementRewardIDX(int _Category, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Achievement, _Category, _Num);
		return (row != null ? ToInt(row, "RewardIDX") : -1);
	}

	public int GetAchievementRewardCount(int _Category, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Achievement, _Category, _Num);
		return (row != null ? ToInt(row, "RewardCount") : 0);
	}

	public string GetAchievementDescription(UILabel _Label, int _Category, int _Num)
	{
		Dictionary<string, string> row = GetRow(_Achievement, _Category, _Num);
		return (row != null ? GetLanguage(_Label, ToInt(row, "Description")) : string.Empty);
	}

	// **** Secret store: Table/Secret_Store, rows grouped by Tab; PlayerMgr draws each stock slot
	// from its tab's rows and keeps the row's number (S_Num). A row sells ProductCount of
	// ProductID, of ProductType 1 resource or 2 artifact, for PriceValue of PriceType (0 diamond,
	// 2 an ad, 3 crystal, 4 battle coin); Limit 1 allows Cnt purchases a stock, Limit 0 any
	// number; Sort 1 marks it with an effect.

	public int GetSecret_StoreTabCnt(int _Tab)
	{
		return (_Tab >= 0 && _Tab < _Secret_Store.Count ? _Secret_Store[_Tab].Count : 0);
	}

	public string GetSecret_StoreName(UILabel _Label, int _Tab, int _S_Num)
	{
		Dictionary<string, string> row = GetRow(_Secret_Store, _Tab, _S_Num);
		return (row != null ? GetLanguage(_Label, ToInt(row, "Name")) : string.Empty);
	}

	public int GetSecret_StoreProductType(int _Tab, int _S_Num)
	{
		Dictionary<string, string> row = GetRow(_Secret_Store, _Tab, _S_Num);
		return (row != null ? ToInt(row, "ProductType") : 0);
	}

	public int GetSecret_StoreProductID(int _Tab, int _S_Num)
	{
		Dictionary<string, string> row = GetRow(_Secret_Store, _Tab, _S_Num);
		return (row != null ? ToInt(row, "ProductID") : -1);
	}

	public int GetSecret_StoreProductCount(int _Tab, int _S_Num)
	{
		Dictionary<string, string> row = GetRow(_Secret_Store, _Tab, _S_Num);
		return (row != null ? ToInt(row, "ProductCount") : 0);
	}

	public int GetSecret_StorePriceType(int _Tab, int _S_Num)
	{
		Dictionary<string, string> row = GetRow(_Secret_Store, _Tab, _S_Num);
		return (row != null ? ToInt(row, "PriceType") : -1);
	}

	public int GetSecret_StorePriceValue(int _Tab, int _S_Num)
	{
		Dictionary<string, string> row = GetRow(_Secret_Store, _Tab, _S_Num);
		return (row != null ? ToInt(row, "PriceValue") : 0);
	}

	public int GetSecret_StoreProductSort(int _Tab, int _S_Num)
	{
		Dictionary<string, string> row = GetRow(_Secret_Store, _Tab, _S_Num);
		return (row != null ? ToInt(row, "Sort") : 0);
	}

	public int GetSecret_StoreLimit(int _Tab, int _S_Num)
	{
		Dictionary<string, string> row = GetRow(_Secret_Store, _Tab, _S_Num);
		return (row != null ? ToInt(row, "Limit") : 0);
	}

	public int GetSecret_StoreCnt(int _Tab, int _S_Num)
	{
		Dictionary<string, string> row = GetRow(_Secret_Store, _Tab, _S_Num);
		return (row != null ? ToInt(row, "Cnt") : 0);
	}

	// **** Reward boxes and reward groups: a reward box is a reward group (Table/RewardGroup) by its
	// ID, with the Name and Description of Table/RewardBox.

	/// <summary>
	/// The name of the reward box of reward group _ItemIDX (Table/RewardBox).
	/// </summary>
	public string GetRewardBoxName(UILabel _Label, int _ItemIDX)
	{
		Dictionary<string, string> row = FindRow(_RewardBox, _ItemIDX);
		return (row != null ? GetLanguage(_Label, ToInt(row, "Name")) : string.Empty);
	}

	public string GetRewardBoxDescription(UILabel _Label, int _ItemIDX)
	{
		Dictionary<string, string> row = FindRow(_RewardBox, _ItemIDX);
		return (row != null ? GetLanguage(_Label, ToInt(row, "Description")) : string.Empty);
	}

	/// <summary>
	/// The rewards of a group, of which a result or a reward box pays one (type 0 resource, 1 hero,
	/// 2 artifact).
	/// </summary>
	public List<TableMgr.RewardGroup> GetRewardGroup(int _GroupIDX)
	{
		List<TableMgr.RewardGroup> list = new List<TableMgr.RewardGroup>();

		foreach (Dictionary<string, string> row in _RewardGroup)
		{
			if (ToInt(row, "Group") == _GroupIDX)
				list.Add(new TableMgr.RewardGroup { _RewardType = ToInt(row, "Type"), _RewardID = ToInt(row, "ID"), _RewardCount = ToFloat(row, "Count") });
		}

		return list;
	}

	// **** Dungeon: Table/Dungeon, by ID, rows grouped by Content (DungeonContentMgr's rows) in
	// the order of their Difficulty. Name (the content's) and Description are text ids; Week lists
	// the days it opens (SystemMgr.GetServerWeek, 0 Sunday); Enemy lists its enemies (unit IDs), at
	// the stage's level; a win pays RewardCount of resource Reward.

	public int GetDungeonContentCount()
	{
		return _DungeonContent.Count;
	}

	public int GetDungeonDifficultyCount(int _Content)
	{
		return (_Content >= 0 && _Content < _DungeonContent.Count ? _DungeonContent[_Content].Count : 0);
	}

	/// <summary>
	/// The dungeon of that content and difficulty, or -1.
	/// </summary>
	public int GetDungeonIDX(int _Content, int _Difficulty)
	{
		Dictionary<string, string> row = GetRow(_DungeonContent, _Content, _Difficulty);
		return (row != null ? ToInt(row, "ID") : -1);
	}

	public int GetDungeonContent(int _DungeonIDX)
	{
		Dictionary<string, string> row = FindRow(_Dungeon, _DungeonIDX);
		return (row != null ? ToInt(row, "Content") : -1);
	}

	public string GetDungeonName(UILabel _Label, int _DungeonIDX)
	{
		Dictionary<string, string> row = FindRow(_Dungeon, _DungeonIDX);
		return (row != null ? GetLanguage(_Label, ToInt(row, "Name")) : string.Empty);
	}

	public string GetDungeonName(UILabel _Label, int _Content, int _Difficulty)
	{
		return GetDungeonName(_Label, GetDungeonIDX(_Content, _Difficulty));
	}

	public string GetDungeonDifficultyName(UILabel _Label, int _Difficulty)
	{
		return GetLanguage(_Label, _DifficultyName + _Difficulty);
	}

	public string GetDungeonDescription(UILabel _Label, int _DungeonIDX)
	{
		Dictionary<string, string> row = FindRow(_Dungeon, _DungeonIDX);
		return (row != null ? GetLanguage(_Label, ToInt(row, "Description")) : string.Empty);
	}

	public int GetDungeonRewardIDX(int _DungeonIDX)
	{
		Dictionary<string, string> row = FindRow(_Dungeon, _DungeonIDX);
		return (row != null ? ToInt(row, "Reward") : -1);
	}

	public double GetDungeonRewardCount(int _DungeonIDX)
	{
		Dictionary<string, string> row = FindRow(_Dungeon, _DungeonIDX);
		return (row != null ? ToInt(row, "RewardCount") : 0);
	}

	/// <summary>
	/// True when the dungeon opens on day _Week of the week.
	/// </summary>
	public bool GetDungeonOpen(int _DungeonIDX, int _Week)
	{
		Dictionary<string, string> row = FindRow(_Dungeon, _DungeonIDX);
		return (row != null && System.Array.IndexOf(ToInts(row, "Week"), _Week) >= 0);
	}

	public int[] GetDungeonEnemy(int _DungeonIDX)
	{
		Dictionary<string, string> row = FindRow(_Dungeon, _DungeonIDX);
		return (row != null ? ToInts(row, "Enemy") : new int[0]);
	}

	// **** Raid: Table/Raid, by ID, rows grouped by Type (RaidContentMgr's rows) in the order of
	// their Difficulty (the tiers RaidDifficultyItem unlocks by level). Name is the type's text id,
	// Enemy lists the enemies (unit IDs, the boss first), at the stage's level, and RewardGroup is
	// the group a won raid's chest pays from.

	public int GetRaidTypeCnt()
	{
		return _RaidType.Count;
	}

	public string GetRaidName(UILabel _Label, int _Content)
	{
		Dictionary<string, string> row = GetRow(_RaidType, _Content, 0);
		return (row != null ? GetLanguage(_Label, ToInt(row, "Name")) : string.Empty);
	}

	public int GetRaidDifficultyCnt(int _Content)
	{
		return (_Content >= 0 && _Content < _RaidType.Count ? _RaidType[_Content].Count : 0);
	}

	public string GetRaidDifficultyName(UILabel _Label, int _Difficulty)
	{
		return GetLanguage(_Label, _DifficultyName + _Difficulty);
	}

	/// <summary>
	/// The raid of that type and difficulty, or -1.
	/// </summary>
	public int GetRaidIDX(int _Content, int _Difficulty)
	{
		Dictionary<string, string> row = GetRow(_RaidType, _Content, _Difficulty);
		return (row != null ? ToInt(row, "ID") : -1);
	}

	public int GetRaidRewardGroup(int _RaidIDX)
	{
		Dictionary<string, string> row = FindRow(_Raid, _RaidIDX);
		return (row != null ? ToInt(row, "RewardGroup") : -1);
	}

	public int[] GetRaidEnemy(int _RaidIDX)
	{
		Dictionary<string, string> row = FindRow(_Raid, _RaidIDX);
		return (row != null ? ToInts(row, "Enemy") : new int[0]);
	}

	// **** Tower: Table/Tower, one row a band of floors, from its Floor (0-based: the floors
	// cleared) to the next row's. The enemies of its floors (Enemy, unit IDs) have its Grade and
	// the floor's level; reaching one of its floors earns RewardCount of RewardID, of RewardType
	// (a mail's item type: 0 resource).

	private Dictionary<string, string> GetTowerRow(int _Floor)
	{
		return _Tower.FindLast((Dictionary<string, string> _Row) => { return ToInt(_Row, "Floor") <= _Floor; });
	}

	public int GetTowerGrade(int _Floor)
	{
		Dictionary<string, string> row = GetTowerRow(_Floor);
		return (row != null ? ToInt(row, "Grade") : 0);
	}

	public int GetTowerRewardType(int _Floor)
	{
		Dictionary<string, string> row = GetTowerRow(_Floor);
		return (row != null ? ToInt(row, "RewardType") : -1);
	}

	public int GetTowerRewardID(int _Floor)
	{
		Dictionary<string, string> row = GetTowerRow(_Floor);
		return (row != null ? ToInt(row, "RewardID") : -1);
	}

	public int GetTowerRewardCount(int _Floor)
	{
		Dictionary<string, string> row = GetTowerRow(_Floor);
		return (row != null ? ToInt(row, "RewardCount") : 0);
	}

	public int[] GetTowerEnemy(int _Floor)
	{
		Dictionary<string, string> row = GetTowerRow(_Floor);
		return (row != null ? ToInts(row, "Enemy") : new int[0]);
	}

	// **** Colosseum: party buffs, the opponents' artifacts and the season rewards

	/// <summary>
	/// One row a party effect these heroes have, indexed by (int)AbilityType and holding the
	/// effect's value at its ability, as the colosseum and tower heroes add them up.
	/// </summary>
	public List<int[]> CalcPartyEffectBuffs(int[] _Heros)
	{
		List<int[]> buffs = new List<int[]>();

		foreach (int id in GetActivePartyEffects(_Heros))
		{
			Dictionary<string, string> row = FindRow(_PartyEffect, id);
			int[] buff = new int[System.Enum.GetValues(typeof(AbilityType)).Length];
			buff[(int)ToAbilityType(row, "Ability")] = ToInt(row, "Value");
			buffs.Add(buff);
		}

		return buffs;
	}

	/// <summary>
	/// Whom an artifact's abilities reach (Table/Artifact, by type): TargetType 0 a race, 1 a
	/// class, 2 one hero, 4 every hero; TargetValue names the race, class or hero.
	/// </summary>
	public int GetTargetType(int _Type)
	{
		return GetArtifactCell(_Type, "TargetType");
	}

	public int GetTargetValue(int _Type)
	{
		return GetArtifactCell(_Type, "TargetValue");
	}

	/// <summary>
	/// Last season's reward for a final score: the resource and count of the best tier of
	/// Table/ColosseumReward whose Score it reached (ColosseumHelpMgr lists the same tiers); -1 and
	/// 0 below the last tier.
	/// </summary>
	public int GetColosseumRewardIDX(int _Score)
	{
		Dictionary<string, string> row = GetColosseumRewardRow(_Score);
		return (row != null ? ToInt(row, "RewardIDX") : -1);
	}

	public int GetColosseumRewardCount(int _Score)
	{
		Dictionary<string, string> row = GetColosseumRewardRow(_Score);
		return (row != null ? ToInt(row, "RewardCount") : 0);
	}

	private Dictionary<string, string> GetColosseumRewardRow(int _Score)
	{
		return _ColosseumReward.Find((Dictionary<string, string> _Row) => { return _Score >= ToInt(_Row, "Score"); });
	}

	// **** Exploration: Table/Exploration, one row a site by its number. Stage is the best stage
	// that opens it; Race (-1 any) and Awaken (0 any) which heroes may go; Time the seconds it
	// takes and Exp what it pays; Percent0 to Percent2 (per mille) the chance of each reward
	// grade and Group0 to Group2 its reward group; BonusGroup the bonus roll's group.

	private int GetExplorationInt(int _Num, string _Column)
	{
		Dictionary<string, string> row = FindRow(_Exploration, _Num);
		return (row != null ? ToInt(row, _Column) : 0);
	}

	public string GetExplorationName(UILabel _Label, int _Num)
	{
		return GetLanguage(_Label, GetExplorationInt(_Num, "Name"));
	}

	public string GetExplorationDescription(UILabel _Label, int _Num)
	{
		return GetLanguage(_Label, GetExplorationInt(_Num, "Description"));
	}

	/// <summary>
	/// A site the table does not have never opens.
	/// </summary>
	public int GetExplorationStage(int _Num)
	{
		return (FindRow(_Exploration, _Num) != null ? GetExplorationInt(_Num, "Stage") : int.MaxValue);
	}

	public int GetExplorationRace(int _Num)
	{
		return GetExplorationInt(_Num, "Race");
	}

	public int GetExplorationAwaken(int _Num)
	{
		return GetExplorationInt(_Num, "Awaken");
	}

	public double GetExplorationTime(int _Num)
	{
		return GetExplorationInt(_Num, "Time");
	}

	public int GetExplorationExp(int _Num)
	{
		return GetExplorationInt(_Num, "Exp");
	}

	public double GetExplorationPercent(int _Num, int _Grade)
	{
		return GetExplorationInt(_Num, "Percent" + _Grade);
	}

	public int GetExplorationGroup(int _Num, int _Grade)
	{
		return GetExplorationInt(_Num, "Group" + _Grade);
	}

	public int GetExplorationBonusGroup(int _Num)
	{
		return GetExplorationInt(_Num, "BonusGroup");
	}

	// **** Player skills: Table/PlayerSkill, by ID, in the order the rebirth screen lists them.
	// Each level (enchant 0 to MaxEnchant) adds Value to Ability (per mille for a rate); the next
	// level costs PriceValue + AddPriceValue * level of resource PriceType.

	public int GetPlayerSkillCnt()
	{
		return _PlayerSkill.Count;
	}

	public int GetPlayerSkillIDX(int _Num)
	{
		return (_Num >= 0 && _Num < _PlayerSkill.Count ? ToInt(_PlayerSkill[_Num], "ID") : -1);
	}

	public string GetPlayerSkillName(UILabel _Label, int _IDX)
	{
		Dictionary<string, string> row = FindRow(_PlayerSkill, _IDX);
		return (row != null ? GetLanguage(_Label, ToInt(row, "Name")) : string.Empty);
	}

	/// <summary>
	/// The description with {0} the skill's effect at enchant _Enchant and {1} at _MaxEnchant, in
	/// percent: "Combat gold +5% (max +100%)".
	/// </summary>
	public string GetPlayerSkillDescription(UILabel _Label, int _IDX, int _Enchant, int _MaxEnchant)
	{
		Dictionary<string, string> row = FindRow(_PlayerSkill, _IDX);

		if (row == null)
			return string.Empty;

		return string.Format(GetLanguage(_Label, ToInt(row, "Description")), GetPlayerSkillAbilityValue(_IDX, _Enchant) / 10f, GetPlayerSkillAbilityValue(_IDX, _MaxEnchant) / 10f);
	}

	public AbilityType GetPlayerSkillAbilityType(int _IDX)
	{
		return ToAbilityType(FindRow(_PlayerSkill, _IDX), "Ability");
	}

	/// <summary>
	/// What the skill adds to its ability at enchant _Enchant; 0 while not learned (-1).
	/// </summary>
	public float GetPlayerSkillAbilityValue(int _IDX, int _Enchant)
	{
		Dictionary<string, string> row = FindRow(_PlayerSkill, _IDX);
		return (row != null && _Enchant >= 0 ? ToInt(row, "Value") * (_Enchant + 1f) : 0f);
	}

	public int GetPlayerSkillMaxEnchant(int _IDX)
	{
		Dictionary<string, string> row = FindRow(_PlayerSkill, _IDX);
		return (row != null ? ToInt(row, "MaxEnchant") : 0);
	}

	public int GetPlayerSkillEnchantPriceType(int _IDX)
	{
		Dictionary<string, string> row = FindRow(_PlayerSkill, _IDX);
		return (row != null ? ToInt(row, "PriceType") : 0);
	}

	public int GetPlayerSkillEnchantPriceValue(int _IDX)
	{
		Dictionary<string, string> row = FindRow(_PlayerSkill, _IDX);
		return (row != null ? ToInt(row, "PriceValue") : 0);
	}

	public int GetPlayerSkillEnchantAddPriceValue(int _IDX)
	{
		Dictionary<string, string> row = FindRow(_PlayerSkill, _IDX);
		return (row != null ? ToInt(row, "AddPriceValue") : 0);
	}
}
