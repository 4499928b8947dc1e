// Stands in for the game's server: what it stores of one player, one mail and one coupon.
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>
	/// One player, as Login sends it back. The scalars carry the names of the Login keys; the lists
	/// of rows (Hero, Resource, ...) are in Tables under the Login key, each row by its field names.
	/// A new account is a player who has not begun: level, stage and progress 0, every party slot
	/// empty (-1) but the first, three heroes and the first fairy.
	/// </summary>
	public class Account
	{
		/// <summary>
		/// The Login keys that are lists of rows, in the order Login sends them.
		/// </summary>
		public static readonly string[] TableNames =
		{
			"DungeonE", "Connection", "Resource", "ExplorationTime", "ExplorationHero", "FairyAlbum",
			"AchievementChecker", "AchievementValue", "AchievementPackage", "Hero", "Artifact", "PlayerSkill",
			"Secret_Store", "ResetItem", "ChargedItem", "StoreDaily", "EventValue", "EventCheck"
		};

		public int IDX;
		public string Type;
		public string ID;
		public string UUID;

		public string Name;
		public int Lv;
		public int Exp;
		public int Stage;
		public int Floor;
		public int Attendance;
		/// <summary>
		/// The day (Unix days) of the last attendance counted; -1 before the first login.
		/// </summary>
		public long AttendanceDay = -1;
		public int Dungeon;
		public int Tower;
		/// <summary>
		/// The day (Unix days) the daily dungeon entries and tower attempt were last given back.
		/// </summary>
		public long Refilled = -1;
		public int Resurrection;
		public int PlaySpeed = 1;
		public double PlaySpeedTime;
		public int Fairy;
		public int FairyLv;
		public double FairyWorkTime;
		public int FirstAccess = 1;

		public int[] HeroSlot = { 0, -1, -1, -1 };
		public int[] T_HeroSlot = { -1, -1, -1, -1 };

		public int C_Rank;
		public int C_Win;
		public int C_Cnt;
		public int C_Score;
		public int[] C_HeroSlot = { -1, -1, -1, -1 };

		/// <summary>
		/// Last season's result; SaveRank -1 is sent as "null" (no result).
		/// </summary>
		public int SaveRank = -1;
		public int SaveScore;
		public int SaveLast = -1;

		/// <summary>
		/// A season reset this player has not been told of yet.
		/// </summary>
		public bool SeasonEnded;

		/// <summary>
		/// The rebirths logged (UpdateResurrectionLog): stage, ad, diamond, stones.
		/// </summary>
		public List<int[]> ResurrectionLog = new List<int[]>();

		public List<string> Tuto = new List<string>();
		public Dictionary<string, List<Dictionary<string, double>>> Tables = new Dictionary<string, List<Dictionary<string, double>>>();
		public List<Mail> Mails = new List<Mail>();
		public List<int> Opponents = new List<int>();
		public HashSet<string> Coupons = new HashSet<string>();

		public Account()
		{
			foreach (string _Name in TableNames)
				Tables[_Name] = new List<Dictionary<string, double>>();

			for (int i = 0; i < 3; ++i)
				Tables["Hero"].Add(new Dictionary<string, double>() { { "H_IDX", i }, { "H_Lv", 0 }, { "H_Grade", 0 }, { "H_Awaken", 0 } });
			Tables["FairyAlbum"].Add(new Dictionary<string, double>() { { "F_IDX", 0 } });
		}

		/// <summary>
		/// The first row of a table whose field has this value, or null.
		/// </summary>
		public Dictionary<string, double> Row(string _Table, string _Field, double _Value)
		{
			return Tables[_Table].Find(_Row => _Row.ContainsKey(_Field) && _Row[_Field] == _Value);
		}
	}

	public class Mail
	{
		public int M_IDX;
		public int M_Type;
		public int M_Name;
		public int M_Info;
		public long M_Time;
		public int M_ItemType;
		public int M_ItemIDX;
		public double M_ItemValue;
	}

	/// <summary>
	/// A coupon the server knows: its 17 characters (type character and number), the mail texts,
	/// up to three rewards (type -1 = none) and when it expires (Unix seconds, 0 = never).
	/// </summary>
	public class Coupon
	{
		public string Code;
		public int Title = 8000;
		public int Info = 8001;
		public int[] RewardType;
		public int[] RewardIDX;
		public int[] RewardValue;
		public long Expire;

		public Coupon(string _Code, long _Expire, params int[] _Rewards)
		{
			Code = _Code;
			Expire = _Expire;
			RewardType = new int[] { -1, -1, -1 };
			RewardIDX = new int[] { -1, -1, -1 };
			RewardValue = new int[] { -1, -1, -1 };
			for (int i = 0; i * 3 < _Rewards.Length; ++i)
			{
				RewardType[i] = _Rewards[i * 3];
				RewardIDX[i] = _Rewards[i * 3 + 1];
				RewardValue[i] = _Rewards[i * 3 + 2];
			}
		}
	}
}
