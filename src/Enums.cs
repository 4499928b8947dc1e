/// <summary>
/// The game's enums that belong to no single class. Where a caller casts a member to an int, the
/// value is the int the other callers pass for the same thing; where callers pass a member as an
/// int with no cast, it is a class of int constants.
/// </summary>

// A unit's stat or skill effect; the values index the buff arrays (_ActiveBuff, _PassiveBuff,
// the party buff rows), so they run from 0 without gaps.
public enum AbilityType
{
	AddHpValue = 0,
	AddHpRate,
	AddAttackValue,
	AddAttackRate,
	AddDefenseValue,
	AddDefenseRate,
	AddCriticalRate,
	AddCriticalAttackRate,
	AddPenerationRate,
	AddHitRate,
	AddAvoidRate,
	DamageRate,
	HealRate,
	Provocation,
	ReduceSkillDelayRate,
	ReduceColosseumWaitTimeRate,
	AddResStoneRate,
	ReduceFairyLvUpCostRate,
	ReduceFairyTimeRate,
	AddGetCombatGoldRate,
	ReduceHeroLvUpCostRate,
	AddGetFairyGoldRate,
}

// Which buff sources GetTotalBuffAbilityValue adds up.
[System.Flags]
public enum GetBuffAbilityFlag
{
	PassiveSkill = 1,
	ActiveSkill = 2,
	PartyEffect = 4,
	PlayerSkill = 8,
	All = PassiveSkill | ActiveSkill | PartyEffect | PlayerSkill,
}

public enum BattleResult
{
	Fail = 0,
	Success,
}

public enum DamageType
{
	Attack = 0,
	Heal,
	Buff,
	Unknown,
}

// Resource ids, as PlayerMgr.GetResource/UseResource/AddResource take them.
public enum ResourceID
{
	Diamond = 0,
	Gold = 2,
	Stone = 3,		// price type 3 is drawn as UI_ReincarnationStone and paid with GetResource(3) (ArtifactMgr, ResurrectionItem)
	Crystal = 7,	// TowerInfoMgr, whose Click_Store opens the secret store, shows resource 7; the secret store shows Crystal
	BattleCoin = 8,	// no caller passes an int for it: an id no other caller uses
}

public enum E_Resource
{
	Gold = 2,
}

// The type of a mailed item (M_ItemType): 0 is a resource (MailItem.Click_Receive).
public enum E_ResourceType
{
	Item = 0,
}

// Resource ids of the item table.
public enum DB_Item
{
	Season_Jump = 5,	// no caller passes an int for it: an id no other caller uses; StageUIMgr's quick boss spends it
}

// Achievement categories of PlayerMgr.GetAchievementValue.
public enum E_Achievement
{
	Stage = 2,
}

// Achievement and event counters of PlayerMgr.AddAchievementValue/AddEventValue.
public static class ACHIEVEMENT_TYPE
{
	public const int TOWER_KILL = 23;	// no other caller counts tower kills: 22 counts tower attempts (TowerInfoMgr), 24 colosseum entries (OpponentListMgr)
}

// The type of a gacha result (G_Type): 0 a resource (a hero piece), 1 a hero (NetworkMgr.UpdateGachaReceive).
public enum E_GachaType
{
	HeroPiece = 0,
	Hero = 1,
	Artifact = 2,	// the reward type of an artifact everywhere else (mail M_ItemType, OneButtonMgr reward option)
}

public enum E_Tab
{
	Grade = 0,
	Awaken,
}

// Charged items of PlayerMgr.GetChargedItem.
public enum ShopType
{
	Store = 3,	// the one charged item left: 0, 1, 2, 4, 5 are colosseum tickets and refreshes, raid, event, exploration
}

public static class SC_CHARGETYPE
{
	public const int EVENT_PLAY = 4;
}

public static class PACKAGE_ID
{
	public const int MONTHLY_CARD_2 = 3;
}

// The resources of the stage HUD, in BossUIMgr's order.
public static class POINT_ITEM_ID
{
	public const int DIAMOND = 0;	// BossUIMgr has no such label: diamonds are resource 0, as ResourceID.Diamond
	public const int GOLD = 1;	// the HUD's second currency label: BossUIMgr shows GetResource(1) there, as StoreMgr does beside UI_Diamond
	public const int DIMENSION_COIN = 2;	// the HUD's first currency label: BossUIMgr shows GetResource(2) there
	public const int RESURRECTION = (int)DB_Item.Season_Jump;	// the quick boss jumps stages with it, as the offline reward mails Season_Jump after a resurrection
}

// Price types, which are resource ids (EquipItem pays GetResource(pType)).
public static class CommonResourceType
{
	public const int NEW_DIA = 0;
	public const int DIA = 1;
	public const int NEW_GOLD = 2;
	public const int SS = 3;
}

// Ranking types of RankingMgr.Show and NetworkMgr.SelectRanking.
public static class SC_RANKTYPE
{
	public const int COLOSSEUM_MYSCORE = 2;	// RankingMgr.Show opens tab 0 or 2, and ranking 2 is the colosseum's (C_Rank, C_Score)
}

// Unit counts of SystemMgr.GetDateTime.
public static class DateTimeType
{
	public const int CHARGE = 2;	// as the charge countdowns of RaidContentMgr and ExplorationListMgr
}

// Rows of EventContentMgr's list.
public enum SC_EVENTS
{
	COINMINE = 0,
}
