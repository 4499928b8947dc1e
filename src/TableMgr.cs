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

	// **** Heroes and enemies: stats (issue 4)

	public int GetHeroCnt()
	{
		throw new System.NotImplementedException("issue 4");
	}

	public double GetATK(int _TableNum)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public double GetDEF(int _TableNum)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public double GetHP(int _TableNum)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public int GetAddATK(int _TableNum)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public int GetAddDEF(int _TableNum)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public int GetAddHP(int _TableNum)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public double GetTotalATK(int _TableNum, int _LV)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public double GetTotalDEF(int _TableNum, int _LV)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public double GetTotalHP(int _TableNum, int _LV)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public float GetRange(int _TableNum)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public float GetCritical(int _TableNum)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public int GetCriticalATK(int _TableNum)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public float GetPenetration(int _TableNum)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public float GetHitRate(int _TableNum)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public float GetAvoid(int _TableNum)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public int GetRace(int _TableNum)
	{
		throw new System.NotImplementedException("issue 4");
	}

	/// <summary>
	/// The class of a hero or enemy; an overload beside object.GetType().
	/// </summary>
	public int GetType(int _TableNum)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public int GetAwaken(int _TableNum)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public int GetNormalHitEffect(int _HeroNum)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public int GetNormalHitSound(int _HeroNum)
	{
		throw new System.NotImplementedException("issue 4");
	}

	// **** Skills (issue 4)

	public int GetSkillCount()
	{
		throw new System.NotImplementedException("issue 4");
	}

	public int GetSkillID(int _TableNum, int _Slot)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public int GetValidSkillCount(int _HeroNum)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public int GetValidSkillID(int _HeroNum, int _Num)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public int IndexOfHeroSkill(int _HeroNum, int _SkillID)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public void SetPassiveSkill(int _SlotNum, int _TableNum)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public int GetSkillType(int _SkillID)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public string GetSkillName(UILabel _Label, int _SkillID)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public string GetSkillDescription(UILabel _Label, int _SkillID)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public int GetSkillTarget(int _SkillID)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public int GetSkillCoolDown(int _SkillID)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public float GetSkillDurationTime(int _SkillID)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public AbilityType GetSkillEffectType(int _SkillID)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public float GetSkillEffectValue(int _SkillID)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public int GetSkillHitSound(int _SkillID)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public int GetSkillTargetEffect(int _SkillID)
	{
		throw new System.NotImplementedException("issue 4");
	}

	// **** Stage, boss and episode (issue 4)

	public string GetEpisodeName(UILabel _Label)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public int GetBossIDX()
	{
		throw new System.NotImplementedException("issue 4");
	}

	public int GetBossHpMultiply()
	{
		throw new System.NotImplementedException("issue 4");
	}

	// **** Heroes: names, grades, items and level-up costs (issue 5)

	public string GetHeroName(UILabel _Label, int _HeroNum)
	{
		throw new System.NotImplementedException("issue 5");
	}

	public string GetHeroDescription(UILabel _Label, int _HeroNum)
	{
		throw new System.NotImplementedException("issue 5");
	}

	public int GetGrade(int _TableNum)
	{
		throw new System.NotImplementedException("issue 5");
	}

	public int GetHeroMaxGrade(int _HeroNum)
	{
		throw new System.NotImplementedException("issue 5");
	}

	public int GetHeroMaxAwaken(int _HeroNum)
	{
		throw new System.NotImplementedException("issue 5");
	}

	public int GetAwakenItem(int _HeroNum)
	{
		throw new System.NotImplementedException("issue 5");
	}

	public int GetAwakenItemToHeroIDX(int _ItemIDX)
	{
		throw new System.NotImplementedException("issue 5");
	}

	public int GetUpgradeItem(int _HeroNum)
	{
		throw new System.NotImplementedException("issue 5");
	}

	public double GetCost(int _Num)
	{
		throw new System.NotImplementedException("issue 5");
	}

	public double GetCostPer(int _Num)
	{
		throw new System.NotImplementedException("issue 5");
	}

	// **** Fairy (issue 5)

	public int GetFairyAlbumCount()
	{
		throw new System.NotImplementedException("issue 5");
	}

	public int GetFairyMaxLv()
	{
		throw new System.NotImplementedException("issue 5");
	}

	public string GetFairyName(UILabel _Label, int _Num)
	{
		throw new System.NotImplementedException("issue 5");
	}

	public string GetFairyDescription(UILabel _Label, int _Num)
	{
		throw new System.NotImplementedException("issue 5");
	}

	public string GetFairySkillDescription(UILabel _Label, int _Num)
	{
		throw new System.NotImplementedException("issue 5");
	}

	// **** Party effects: team colour and connection (issue 5)

	public string GetPartyEffectName(UILabel _Label, int _PE_IDX)
	{
		throw new System.NotImplementedException("issue 5");
	}

	public string GetPartyEffectDescription(UILabel _Label, int _PE_IDX)
	{
		throw new System.NotImplementedException("issue 5");
	}

	public int GetPartyEffectType(int _PE_IDX)
	{
		throw new System.NotImplementedException("issue 5");
	}

	public int GetPartyEffectTargetCnt(int _PE_IDX)
	{
		throw new System.NotImplementedException("issue 5");
	}

	public int GetPartyEffectTarget(int _PE_IDX, int _Num)
	{
		throw new System.NotImplementedException("issue 5");
	}

	public int GetPartyEffectRewardIDX(int _PE_IDX)
	{
		throw new System.NotImplementedException("issue 5");
	}

	public double GetPartyEffectRewardCount(int _PE_IDX)
	{
		throw new System.NotImplementedException("issue 5");
	}

	// **** Artifacts (issue 6)

	public string GetArtifactName(UILabel _Label, int _Type)
	{
		throw new System.NotImplementedException("issue 6");
	}

	public string GetArtifactDescription(UILabel _Label, int _Type, int _Enchant, int _Awaken)
	{
		throw new System.NotImplementedException("issue 6");
	}

	public int GetArtifactGrade(int _Type)
	{
		throw new System.NotImplementedException("issue 6");
	}

	public int GetArtifactAwaken(int _Type)
	{
		throw new System.NotImplementedException("issue 6");
	}

	public int GetArtifactPriceType(int _Type)
	{
		throw new System.NotImplementedException("issue 6");
	}

	public int GetArtifactPriceValue(int _Type)
	{
		throw new System.NotImplementedException("issue 6");
	}

	public int GetArtifactAddPriceValue(int _Type)
	{
		throw new System.NotImplementedException("issue 6");
	}

	public AbilityType GetArtifactAbilityType(int _Type, int _AbilityIDX)
	{
		throw new System.NotImplementedException("issue 6");
	}

	public float GetArtifactAbilityValue(int _Type, int _AbilityIDX, int _Awaken)
	{
		throw new System.NotImplementedException("issue 6");
	}

	public float GetArtifactAbilityAddValue(int _Type, int _AbilityIDX, int _Awaken)
	{
		throw new System.NotImplementedException("issue 6");
	}

	public float GetArtifactAbilityTotalValue(int _Type, int _Enchant, int _AbilityIDX, int _Awaken)
	{
		throw new System.NotImplementedException("issue 6");
	}

	public float GetAwaken_Porbability(int _Grade, int _Awaken)
	{
		throw new System.NotImplementedException("issue 6");
	}

	public float GetGrade_Porbability(int _Grade)
	{
		throw new System.NotImplementedException("issue 6");
	}

	public int GetUpgrade_ResultID(int _Grade)
	{
		throw new System.NotImplementedException("issue 6");
	}

	// **** Items and selling (issue 6)

	public string GetItemName(UILabel _Label, int _ItemIDX)
	{
		throw new System.NotImplementedException("issue 6");
	}

	public int GetItemSellIDX(int _ItemIDX)
	{
		throw new System.NotImplementedException("issue 6");
	}

	public int GetItemSellPrice(int _ItemIDX)
	{
		throw new System.NotImplementedException("issue 6");
	}

	// **** Store: normal tab (issue 7)

	public int GetStore_NormalCnt()
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetStore_NormalTabCnt(int _Tab)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public string GetStore_NormalName(UILabel _Label, int _Tab, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public string GetStore_NormalDescription(UILabel _Label, int _Tab, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public string GetStore_NormalProductID(int _Tab, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetStore_NormalPriceIDX(int _Tab, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public float GetStore_NormalPriceValue(int _Tab, int _Num, int _PriceColumn)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetStore_NormalPackageID(int _Tab, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetStore_NormalTextureIDX(int _Tab, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetStore_NormalBuyTextIDX(int _Tab, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetStore_NormalRI_IDX(int _Tab, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetStore_NormalCI_IDX(int _Tab, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public bool GetStore_NormalUp(int _Tab, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	// **** Store: daily tab (issue 7)

	public int GetStore_DailyCnt()
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetStore_DailyTabCnt(int _Tab)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public string GetStore_DailyName(UILabel _Label, int _Tab, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public string GetStore_DailyDescription(UILabel _Label, int _Tab, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public string GetStore_DailyProductID(int _Tab, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetStore_DailyPriceIDX(int _Tab, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public float GetStore_DailyPriceValue(int _Tab, int _Num, int _PriceColumn)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetStore_DailyPackageID(int _Tab, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetStore_DailyTextureIDX(int _Tab, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetStore_DailyBuyTextIDX(int _Tab, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetStore_DailyDailyCount(int _Tab, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	// **** Store: achievement tab and achievement packages (issue 7)

	public int GetStore_AchieveCnt()
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetStore_AchieveTabCnt(int _Tab)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public string GetStore_AchieveName(UILabel _Label, int _Tab, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public string GetStore_AchieveDescription(UILabel _Label, int _Tab, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public string GetStore_AchieveProductID(int _Tab, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetStore_AchievePriceIDX(int _Tab, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public float GetStore_AchievePriceValue(int _Tab, int _Num, int _PriceColumn)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetStore_AchieveAPackageID(int _Tab, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetStore_AchieveTextureIDX(int _Tab, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetStore_AchieveBuyTextIDX(int _Tab, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetStore_AchieveRI_IDX(int _Tab, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetAchievement_PackageCnt(int _ID)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetAchievement_PackageIDX(int _ID, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetAchievement_PackageType(int _ID, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetAchievement_PackageValue(int _ID, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public string GetAchievement_PackageDescription(UILabel _Label, int _ID, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetAchievement_PackageProductType(int _ID, int _Num, int _Product)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetAchievement_PackageProductID(int _ID, int _Num, int _Product)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public float GetAchievement_PackageProductCount(int _ID, int _Num, int _Product)
	{
		throw new System.NotImplementedException("issue 7");
	}

	// **** Packages, reset items and charged items (issue 7)

	public int GetPackageCnt()
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetPackageType(int _PackageID, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetPackageID(int _PackageID, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetPackageValue(int _PackageID, int _Num)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetResetItemMax(int _RI_IDX)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetResetItemReset(int _RI_IDX)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetChargedItemCnt()
	{
		throw new System.NotImplementedException("issue 7");
	}

	public int GetChargedItemMax(int _CI_IDX)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public double GetChargedItemTime(int _CI_IDX)
	{
		throw new System.NotImplementedException("issue 7");
	}

	// **** Attendance (issue 8)

	public int GetAttendanceRewardType(int _Num)
	{
		throw new System.NotImplementedException("issue 8");
	}

	public int GetAttendanceRewardIDX(int _Num)
	{
		throw new System.NotImplementedException("issue 8");
	}

	public int GetAttendanceRewardCount(int _Num)
	{
		throw new System.NotImplementedException("issue 8");
	}

	// **** Events (issue 8)

	public int GetEventDailyTypeCount()
	{
		throw new System.NotImplementedException("issue 8");
	}

	public int GetEventCount(int _Day)
	{
		throw new System.NotImplementedException("issue 8");
	}

	public int GetEventIDX(int _Day, int _Num)
	{
		throw new System.NotImplementedException("issue 8");
	}

	public string GetEventName(UILabel _Label, int _EventIDX)
	{
		throw new System.NotImplementedException("issue 8");
	}

	public string GetEventDescription(UILabel _Label, int _EventIDX)
	{
		throw new System.NotImplementedException("issue 8");
	}

	public int GetEventAchivementType(int _EventIDX)
	{
		throw new System.NotImplementedException("issue 8");
	}

	public int GetEventAchivementValue(int _EventIDX)
	{
		throw new System.NotImplementedException("issue 8");
	}

	public int GetEventRewardType(int _EventIDX)
	{
		throw new System.NotImplementedException("issue 8");
	}

	public int GetEventRewardIDX(int _EventIDX)
	{
		throw new System.NotImplementedException("issue 8");
	}

	public double GetEventRewardCount(int _EventIDX)
	{
		throw new System.NotImplementedException("issue 8");
	}

	// **** Reward boxes and reward groups (issue 8)

	public string GetRewardBoxName(UILabel _Label, int _ItemIDX)
	{
		throw new System.NotImplementedException("issue 8");
	}

	public string GetRewardBoxDescription(UILabel _Label, int _ItemIDX)
	{
		throw new System.NotImplementedException("issue 8");
	}

	public List<TableMgr.RewardGroup> GetRewardGroup(int _GroupIDX)
	{
		throw new System.NotImplementedException("issue 8");
	}

	// **** Dungeon (issue 9)

	public int GetDungeonContentCount()
	{
		throw new System.NotImplementedException("issue 9");
	}

	public int GetDungeonDifficultyCount(int _Content)
	{
		throw new System.NotImplementedException("issue 9");
	}

	public int GetDungeonIDX(int _Content, int _Difficulty)
	{
		throw new System.NotImplementedException("issue 9");
	}

	public string GetDungeonName(UILabel _Label, int _DungeonIDX)
	{
		throw new System.NotImplementedException("issue 9");
	}

	public string GetDungeonName(UILabel _Label, int _Content, int _Difficulty)
	{
		throw new System.NotImplementedException("issue 9");
	}

	public string GetDungeonDifficultyName(UILabel _Label, int _Difficulty)
	{
		throw new System.NotImplementedException("issue 9");
	}

	public string GetDungeonDescription(UILabel _Label, int _DungeonIDX)
	{
		throw new System.NotImplementedException("issue 9");
	}

	public int GetDungeonRewardIDX(int _DungeonIDX)
	{
		throw new System.NotImplementedException("issue 9");
	}

	// **** Raid (issue 9)

	public int GetRaidTypeCnt()
	{
		throw new System.NotImplementedException("issue 9");
	}

	public string GetRaidName(UILabel _Label, int _Content)
	{
		throw new System.NotImplementedException("issue 9");
	}

	public int GetRaidDifficultyCnt(int _Content)
	{
		throw new System.NotImplementedException("issue 9");
	}

	public string GetRaidDifficultyName(UILabel _Label, int _Difficulty)
	{
		throw new System.NotImplementedException("issue 9");
	}

	public int GetRaidIDX(int _Content, int _Difficulty)
	{
		throw new System.NotImplementedException("issue 9");
	}

	public int GetRaidRewardGroup(int _RaidIDX)
	{
		throw new System.NotImplementedException("issue 9");
	}

	// **** Tower (issue 9)

	public int GetTowerGrade(int _Floor)
	{
		throw new System.NotImplementedException("issue 9");
	}

	public int GetTowerRewardType(int _Floor)
	{
		throw new System.NotImplementedException("issue 9");
	}

	public int GetTowerRewardID(int _Floor)
	{
		throw new System.NotImplementedException("issue 9");
	}

	public int GetTowerRewardCount(int _Floor)
	{
		throw new System.NotImplementedException("issue 9");
	}

	// **** Colosseum opponents (issue 10)

	public List<int[]> CalcPartyEffectBuffs(int[] _Heros)
	{
		throw new System.NotImplementedException("issue 10");
	}

	public int GetTargetType(int _Type)
	{
		throw new System.NotImplementedException("issue 10");
	}

	public int GetTargetValue(int _Type)
	{
		throw new System.NotImplementedException("issue 10");
	}

	// **** Exploration (issue 10)

	public string GetExplorationName(UILabel _Label, int _Num)
	{
		throw new System.NotImplementedException("issue 10");
	}

	public string GetExplorationDescription(UILabel _Label, int _Num)
	{
		throw new System.NotImplementedException("issue 10");
	}

	public int GetExplorationStage(int _Num)
	{
		throw new System.NotImplementedException("issue 10");
	}

	public int GetExplorationRace(int _Num)
	{
		throw new System.NotImplementedException("issue 10");
	}

	public int GetExplorationAwaken(int _Num)
	{
		throw new System.NotImplementedException("issue 10");
	}

	public double GetExplorationTime(int _Num)
	{
		throw new System.NotImplementedException("issue 10");
	}

	public int GetExplorationExp(int _Num)
	{
		throw new System.NotImplementedException("issue 10");
	}

	public double GetExplorationPercent(int _Num, int _Grade)
	{
		throw new System.NotImplementedException("issue 10");
	}

	public int GetExplorationGroup(int _Num, int _Grade)
	{
		throw new System.NotImplementedException("issue 10");
	}

	public int GetExplorationBonusGroup(int _Num)
	{
		throw new System.NotImplementedException("issue 10");
	}

	// **** Player skills (issue 10)

	public string GetPlayerSkillName(UILabel _Label, int _IDX)
	{
		throw new System.NotImplementedException("issue 10");
	}

	public string GetPlayerSkillDescription(UILabel _Label, int _IDX, int _Enchant, int _MaxEnchant)
	{
		throw new System.NotImplementedException("issue 10");
	}

	public int GetPlayerSkillMaxEnchant(int _IDX)
	{
		throw new System.NotImplementedException("issue 10");
	}

	public int GetPlayerSkillEnchantPriceType(int _IDX)
	{
		throw new System.NotImplementedException("issue 10");
	}

	public int GetPlayerSkillEnchantPriceValue(int _IDX)
	{
		throw new System.NotImplementedException("issue 10");
	}

	public int GetPlayerSkillEnchantAddPriceValue(int _IDX)
	{
		throw new System.NotImplementedException("issue 10");
	}
}
