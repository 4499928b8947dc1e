// Stands in for the game's server: the endpoints, each answering with the Data the client's
// handler reads (shared/notes/protocol.md §2) and keeping the accounts in memory.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class GameServer
	{
		/// <summary>
		/// A writer that upserts its fields into one table of the account; the first _Keys fields
		/// pick the row.
		/// </summary>
		class Writer
		{
			public string _Table;
			public int _Keys;
			public string[] _Fields;

			public Writer(string _Table, int _Keys, params string[] _Fields)
			{
				this._Table = _Table;
				this._Keys = _Keys;
				this._Fields = _Fields;
			}
		}

		static readonly Dictionary<string, Writer> _Writers = new Dictionary<string, Writer>()
		{
			{ "UpdateDungeonE", new Writer("DungeonE", 1, "D_ContentType", "D_EntranceCount", "D_BuyCount") },
			{ "UpdateConnection", new Writer("Connection", 1, "C_IDX") },
			{ "UpdateResource", new Writer("Resource", 1, "R_IDX", "R_Cnt") },
			{ "UpdateExplorationTime", new Writer("ExplorationTime", 1, "ET_IDX", "ET_Time") },
			{ "InsertExplorationHero", new Writer("ExplorationHero", 2, "EH_IDX", "EH_Hero") },
			{ "UpdateAchievementChecker", new Writer("AchievementChecker", 2, "A_Category", "A_Num", "A_Checker") },
			{ "UpdateAchievementValue", new Writer("AchievementValue", 2, "A_Category", "A_Type", "A_Value") },
			{ "UpdateAchievementPackage", new Writer("AchievementPackage", 1, "AP_IDX", "AP_Cnt") },
			{ "UpdateHero", new Writer("Hero", 1, "H_IDX", "H_Lv", "H_Grade", "H_Awaken") },
			{ "UpdateArtifact", new Writer("Artifact", 1, "A_IDX", "A_Type", "A_Enchant", "A_Awaken", "A_Equip") },
			{ "UpdatePlayerSkill", new Writer("PlayerSkill", 1, "S_IDX", "S_Enchant") },
			{ "UpdateSecretStore", new Writer("Secret_Store", 2, "S_Tab", "Num", "S_Num", "S_Limit", "S_Cnt") },
			{ "UpdateResetItem", new Writer("ResetItem", 1, "RI_IDX", "RI_Value", "RI_Reset") },
			{ "UpdateChargedItem", new Writer("ChargedItem", 1, "CI_IDX", "CI_Cnt", "CI_Time") },
			{ "UpdateStoreDaily", new Writer("StoreDaily", 1, "PackageID", "SD_Cnt") },
			{ "UpdateEventValue", new Writer("EventValue", 1, "E_Type", "E_Value") },
			{ "UpdateEventCheck", new Writer("EventCheck", 1, "E_IDX", "E_Check") }
		};

		/// <summary>
		/// The coupons the server knows (type character + 16 characters).
		/// </summary>
		public List<Coupon> Coupons = new List<Coupon>()
		{
			new Coupon("AWELCOME000000001", 0, 0, 1, 100, 0, 2, 10000),
			new Coupon("BHEROGIFT00000002", 0, 1, 3, 1),
			new Coupon("CEXPIRED000000003", 1500000000, 0, 1, 50),
			new Coupon("DGIFTBOX000000004", 0, 3, 2, 3600, 4, 15, 2, 5, 0, 500)
		};

		/// <summary>
		/// The gacha table, rows of G_Type (0 a hero piece, its resource; 1 a hero), G_ID, G_Cnt.
		/// InsertGachaTable.php replaces it.
		/// </summary>
		public List<int[]> Gacha = new List<int[]>()
		{
			new int[] { 1, 0, 1 }, new int[] { 1, 1, 1 }, new int[] { 1, 2, 1 },
			new int[] { 1, 3, 1 }, new int[] { 1, 4, 1 }, new int[] { 1, 5, 1 },
			new int[] { 0, 13, 10 }, new int[] { 0, 15, 10 }
		};

		Dictionary<int, Account> _Accounts = new Dictionary<int, Account>();
		Dictionary<string, Account> _Logins = new Dictionary<string, Account>();
		int _NextIDX = 1;
		int _NextMail = 1;
		Random _Random = new Random();

		/// <summary>
		/// Ends the colosseum season: each player's rank, score and the number ranked become last
		/// season's result, the season's wins, fights and score start again, and the next
		/// CheckColosseum or UpdateColosseum of each player answers "Reset" once.
		/// </summary>
		public void ResetSeason()
		{
			lock (_Lock)
			{
				List<Account> _Ranked = Ranked(2).FindAll(_Item => _Item.C_Cnt > 0);
				foreach (Account _Account in _Accounts.Values)
				{
					int _Rank = _Ranked.IndexOf(_Account);
					_Account.SaveRank = _Rank < 0 ? -1 : _Rank + 1;
					_Account.SaveScore = _Rank < 0 ? 0 : _Account.C_Score;
					_Account.SaveLast = _Rank < 0 ? -1 : _Ranked.Count;
					_Account.C_Rank = 0;
					_Account.C_Win = 0;
					_Account.C_Cnt = 0;
					_Account.C_Score = 0;
					_Account.SeasonEnded = true;
				}
				++ColosseumNum;
			}
		}

		/// <summary>
		/// Adds a mail to a player, as InsertMail.php does; the server gives it its number and an
		/// expiry 7 days ahead. Tabs 1 and 2 (M_Type) are filled only this way.
		/// </summary>
		public void InsertMail(int _IDX, int _Type, int _Name, int _Info, int _ItemType, int _ItemIDX, double _ItemValue)
		{
			lock (_Lock)
			{
				Account _Account;
				if (!_Accounts.TryGetValue(_IDX, out _Account))
					return;

				Mail _Mail = new Mail();
				_Mail.M_IDX = _NextMail++;
				_Mail.M_Type = _Type;
				_Mail.M_Name = _Name;
				_Mail.M_Info = _Info;
				_Mail.M_Time = Now() + 7 * 24 * 3600;
				_Mail.M_ItemType = _ItemType;
				_Mail.M_ItemIDX = _ItemIDX;
				_Mail.M_ItemValue = _ItemValue;
				_Account.Mails.Add(_Mail);
			}
		}

		JsonObject Dispatch(string _Endpoint, JsonObject _Request, Account _Account)
		{
			JsonObject _Data = new JsonObject();
			Writer _Writer;

			switch (_Endpoint)
			{
			case "TestCheck":
				_Data["Version"] = Version;
				break;

			case "Time":
				_Data["Time"] = Now();
				break;

			case "Login":
				return Login(_Request, _Account);

			case "Out":
				if (_Account != null)
				{
					_Logins.Remove(_Account.Type + "\n" + _Account.ID);
					_Accounts.Remove(_Account.IDX);
				}
				break;

			case "UpdatePlayer":
				if (_Account != null)
					UpdatePlayer(_Request, _Account);
				break;

			case "UpdateTutorial":
				if (_Account != null && !_Account.Tuto.Contains((string)_Request["TutoName"]))
					_Account.Tuto.Add((string)_Request["TutoName"]);
				break;

			case "UpdateFairy":
				if (_Account != null)
				{
					_Account.Tables["FairyAlbum"].Clear();
					foreach (JsonNode _Fairy in _Request["FairyAlbums"].AsArray())
						_Account.Tables["FairyAlbum"].Add(new Dictionary<string, double>() { { "F_IDX", Int(_Fairy) } });
				}
				break;

			case "DeleteArtifact":
				if (_Account != null)
					_Account.Tables["Artifact"].RemoveAll(_Row => _Row["A_IDX"] == Int(_Request["A_Num"]));
				break;

			case "DeleteExplorationHero":
				if (_Account != null)
					_Account.Tables["ExplorationHero"].RemoveAll(_Row => _Row["EH_IDX"] == Int(_Request["EH_IDX"]) && _Row["EH_Hero"] == Int(_Request["EH_Hero"]));
				break;

			case "UpdateResurrectionLog":
				if (_Account != null)
					_Account.ResurrectionLog.Add(new int[] { Int(_Request["R_Stage"]), Int(_Request["R_AD"]), Int(_Request["R_Diamond"]), Int(_Request["R_Item"]) });
				break;

			case "ResetHero":
				if (_Account != null)
				{
					foreach (Dictionary<string, double> _Row in _Account.Tables["Hero"])
						_Row["H_Lv"] = 0;
				}
				break;

			case "CheckColosseum":
				if (_Account != null && _Account.SeasonEnded)
					return SeasonReset(_Account);
				_Data["Result"] = "OK";
				break;

			case "UpdateColosseum":
				if (_Account != null && _Account.SeasonEnded)
					return SeasonReset(_Account);
				_Data["Result"] = "OK";
				if (_Account != null)
				{
					_Account.C_Win = Int(_Request["C_Win"]);
					_Account.C_Cnt = Int(_Request["C_Cnt"]);
					_Account.C_Score = Int(_Request["C_Score"]);
					for (int k = 0; k < 4; ++k)
						_Account.C_HeroSlot[k] = Int(_Request["C_HeroSlot" + k]);
					_Account.C_Rank = Ranked(2).IndexOf(_Account) + 1;
					_Data["Rank"] = _Account.C_Rank;
				}
				break;

			case "SelectOpponent":
				return SelectOpponent(_Request, _Account ?? new Account());

			case "InsertMail":
				if (_Account != null)
					InsertMail(_Account.IDX, Int(_Request["M_Type"]), Int(_Request["M_Name"]), Int(_Request["M_Info"]), Int(_Request["M_ItemType"]), Int(_Request["M_ItemIDX"]), Num(_Request["M_ItemValue"]));
				break;

			case "SelectMail":
				return SelectMail(Int(_Request["M_Type"]), _Account ?? new Account());

			case "DeleteMail":
				if (_Account != null)
					_Account.Mails.RemoveAll(_Mail => _Mail.M_IDX == Int(_Request["M_IDX"]));
				break;

			case "UpdateMail":
				if (_Account != null)
				{
					foreach (Mail _Mail in _Account.Mails)
					{
						if (_Mail.M_IDX == Int(_Request["M_IDX"]))
							_Mail.M_ItemValue = Num(_Request["M_ItemValue"]);
					}
				}
				break;

			case "SelectRanking":
				return SelectRanking(Int(_Request["R_Type"]), _Account);

			case "SelectGacha":
				JsonArray _Draws = new JsonArray();
				// P_ID 2 is only the Gacha tutorial's free draw, which brings a hero the player has
				// not got yet (its next tutorial puts that hero in the party).
				List<int[]> _Pool = Gacha.FindAll(_Item => Int(_Request["P_ID"]) != 2 || (_Item[0] == 1 && _Account != null && _Account.Row("Hero", "H_IDX", _Item[1]) == null));
				if (_Pool.Count == 0)
					_Pool = Gacha;
				for (int i = 0; i < Int(_Request["P_Count"]) && _Pool.Count > 0; ++i)
				{
					int[] _Row = _Pool[_Random.Next(_Pool.Count)];
					_Draws.Add(new JsonObject() { { "G_Type", _Row[0] }, { "G_ID", _Row[1] }, { "G_Cnt", _Row[2] } });
					// The client adds a drawn hero without telling the server, so the server keeps
					// it: a new one at level 0 with its table's grade and stars, as AddHero makes it.
					if (_Row[0] == 1 && _Account != null && _Account.Row("Hero", "H_IDX", _Row[1]) == null)
						_Account.Tables["Hero"].Add(new Dictionary<string, double>() { { "H_IDX", _Row[1] }, { "H_Lv", 0 }, { "H_Grade", Cell("Table/HeroInfo", _Row[1], "Grade") }, { "H_Awaken", Cell("Table/Hero", _Row[1], "Awaken") } });
				}
				_Data["Gacha"] = _Draws;
				break;

			case "InsertGachaTable":
				JsonArray _Types = _Request["G_Type"].AsArray();
				JsonArray _IDs = _Request["G_ID"].AsArray();
				JsonArray _Cnts = _Request["G_Cnt"].AsArray();
				Gacha = new List<int[]>();
				for (int i = 0; i < _Types.Count && i < _IDs.Count && i < _Cnts.Count; ++i)
					Gacha.Add(new int[] { Int(_Types[i]), Int(_IDs[i]), Int(_Cnts[i]) });
				break;

			case "CheckCoupon":
				return CheckCoupon((string)_Request["CT_Type"] + (string)_Request["CN_Num"], _Account);

			default:
				if (_Account == null)
					break;
				if (_Writers.TryGetValue(_Endpoint, out _Writer))
				{
					Upsert(_Account.Tables[_Writer._Table], _Writer, _Request);
					// A daily package's days and a reset item's count date from when they were written.
					if (_Writer._Table == "StoreDaily" || _Writer._Table == "ResetItem")
						_Account.Row(_Writer._Table, _Writer._Fields[0], Num(_Request[_Writer._Fields[0]]))["Time"] = Now();
				}
				break;
			}

			return _Data;
		}

		/// <summary>
		/// Finds or makes the account of this login and sends every key LoginReceive reads. A game
		/// service's first login on a device with a guest account links that account to it.
		/// </summary>
		JsonObject Login(JsonObject _Request, Account _Account)
		{
			if (_Account == null && (string)_Request["Type"] != "UUID" && _Logins.Remove("UUID\n" + (string)_Request["UUID"], out _Account))
			{
				_Account.Type = (string)_Request["Type"];
				_Account.ID = (string)_Request["ID"];
				_Logins[_Account.Type + "\n" + _Account.ID] = _Account;
			}
			if (_Account == null)
			{
				_Account = new Account();
				_Account.IDX = _NextIDX++;
				_Account.Type = (string)_Request["Type"];
				_Account.ID = (string)_Request["ID"];
				_Account.Name = "Player" + _Account.IDX;
				_Account.Tuto.AddRange(NewAccountTuto);
				// A new player starts with the gold of the fairy's first level, which the Fairy
				// tutorial has the player buy.
				_Account.Tables["Resource"].Add(new Dictionary<string, double>() { { "R_IDX", 2 }, { "R_Cnt", Cell("Table/Fairy", _Account.Fairy, "Cost") } });
				_Accounts[_Account.IDX] = _Account;
				_Logins[_Account.Type + "\n" + _Account.ID] = _Account;
			}
			_Account.UUID = (string)_Request["UUID"];
			// The login hands out the new season number, so a pending reset is already told.
			_Account.SeasonEnded = false;
			// A day's first Login gives back the dungeon entries (PlayerMgr.GetMaxDungeon) and the
			// tower attempt (GetMaxTower), and an extra dungeon entry can be bought again.
			if (_Account.Refilled != Now() / 86400)
			{
				_Account.Refilled = Now() / 86400;
				_Account.Dungeon = 3;
				_Account.Tower = 1;
				foreach (Dictionary<string, double> _Row in _Account.Tables["DungeonE"])
					_Row["D_BuyCount"] = 0;
			}
			// A day's first Login counts the next day of the attendance calendar (back to the first
			// after the last) and mails its reward.
			if (_Account.AttendanceDay != Now() / 86400)
			{
				if (_Account.AttendanceDay >= 0)
					_Account.Attendance = Cell("Table/Attendance", _Account.Attendance + 1, "ID") > 0 ? _Account.Attendance + 1 : 0;
				_Account.AttendanceDay = Now() / 86400;
				InsertMail(_Account.IDX, 1, 804, 8010, Cell("Table/Attendance", _Account.Attendance, "RewardType"), Cell("Table/Attendance", _Account.Attendance, "RewardIDX"), Cell("Table/Attendance", _Account.Attendance, "RewardCount"));
			}

			JsonObject _Data = new JsonObject();
			_Data["IDX"] = _Account.IDX;
			_Data["Version"] = new JsonArray(new JsonObject() { { "ColosseumNum", ColosseumNum } });
			_Data["Name"] = _Account.Name ?? "";
			_Data["Lv"] = _Account.Lv;
			_Data["Exp"] = _Account.Exp;
			_Data["Stage"] = _Account.Stage;
			_Data["Floor"] = _Account.Floor;
			_Data["FairyWorkTime"] = Number(_Account.FairyWorkTime);
			_Data["Attendance"] = _Account.Attendance;
			_Data["Dungeon"] = _Account.Dungeon;
			_Data["Tower"] = _Account.Tower;
			_Data["Resurrection"] = _Account.Resurrection;
			_Data["PlaySpeed"] = _Account.PlaySpeed;
			_Data["PlaySpeedTime"] = Number(_Account.PlaySpeedTime);
			for (int k = 0; k < 4; ++k)
			{
				_Data["HeroSlot" + k] = _Account.HeroSlot[k];
				_Data["T_HeroSlot" + k] = _Account.T_HeroSlot[k];
			}
			_Data["Fairy"] = _Account.Fairy;
			_Data["FairyLv"] = _Account.FairyLv;
			Expire(_Account);
			foreach (string _Table in Account.TableNames)
				_Data[_Table] = Rows(_Account.Tables[_Table]);
			JsonArray _Tuto = new JsonArray();
			foreach (string _Name in _Account.Tuto)
				_Tuto.Add(new JsonObject() { { "TutoName", _Name } });
			_Data["Tuto"] = _Tuto;
			AddColosseum(_Data, _Account);
			_Data["EventDays"] = EventDays;
			_Data["EventEnd"] = EventEnd;
			_Data["Week"] = (int)DateTimeOffset.FromUnixTimeSeconds(Now()).DayOfWeek;
			_Data["FirstAccess"] = _Account.FirstAccess;
			_Account.FirstAccess = 0;
			return _Data;
		}

		/// <summary>
		/// What the days undo by the next Login: a daily package counts down a day at a time, and a
		/// reset item's count starts again in a new period of its RI_Reset (1 a day, 2 a week, 3 a
		/// month; 0 never).
		/// </summary>
		void Expire(Account _Account)
		{
			foreach (Dictionary<string, double> _Row in _Account.Tables["StoreDaily"])
			{
				long _Days = Period(1, Now()) - Period(1, (long)_Row.GetValueOrDefault("Time"));
				_Row["SD_Cnt"] = Math.Max(0, _Row["SD_Cnt"] - _Days);
				_Row["Time"] = _Row.GetValueOrDefault("Time") + _Days * 86400;
			}
			foreach (Dictionary<string, double> _Row in _Account.Tables["ResetItem"])
			{
				int _Reset = (int)_Row.GetValueOrDefault("RI_Reset");
				if (Period(_Reset, Now()) != Period(_Reset, (long)_Row.GetValueOrDefault("Time")))
					_Row["RI_Value"] = 0;
			}
		}

		static long Period(int _Reset, long _Time)
		{
			DateTime _Date = DateTimeOffset.FromUnixTimeSeconds(_Time).UtcDateTime;
			switch (_Reset)
			{
			case 1:
				return _Time / 86400;
			case 2:
				// Weeks from Monday: 1 January 1970 was a Thursday.
				return (_Time / 86400 + 3) / 7;
			case 3:
				return _Date.Year * 12 + _Date.Month;
			}
			return 0;
		}

		/// <summary>
		/// A cell of the row _ID of one of the game's tables, which the server holds too; 0 when
		/// there is no such cell.
		/// </summary>
		static int Cell(string _Table, int _ID, string _Column)
		{
			string[] _Lines = UnityEngine.Resources.Load<UnityEngine.TextAsset>(_Table).text.Split('\n');
			int _At = Array.IndexOf(_Lines[0].TrimEnd('\r').Split('\t'), _Column);
			foreach (string _Line in _Lines)
			{
				string[] _Cells = _Line.TrimEnd('\r').Split('\t');
				if (_At >= 0 && _Cells[0] == _ID.ToString())
					return int.Parse(_Cells[_At]);
			}
			return 0;
		}

		/// <summary>
		/// Merges whichever of the 14 field sets of UpdatePlayer.php came in.
		/// </summary>
		void UpdatePlayer(JsonObject _Request, Account _Account)
		{
			if (_Request["Name"] != null)
				_Account.Name = (string)_Request["Name"];
			_Account.Lv = Int(_Request, "Lv", _Account.Lv);
			_Account.Exp = Int(_Request, "Exp", _Account.Exp);
			_Account.Stage = Int(_Request, "Stage", _Account.Stage);
			_Account.Floor = Int(_Request, "Floor", _Account.Floor);
			_Account.Dungeon = Int(_Request, "Dungeon", _Account.Dungeon);
			_Account.Tower = Int(_Request, "Tower", _Account.Tower);
			_Account.Resurrection = Int(_Request, "Resurrection", _Account.Resurrection);
			_Account.Fairy = Int(_Request, "Fairy", _Account.Fairy);
			_Account.FairyLv = Int(_Request, "FairyLv", _Account.FairyLv);
			_Account.PlaySpeed = Int(_Request, "PlaySpeed", _Account.PlaySpeed);
			// UpdatePlayerCRank (C_Rank 0) tells that last season's reward was taken.
			if (_Request["C_Rank"] != null)
			{
				_Account.SaveRank = _Account.SaveLast = -1;
				_Account.SaveScore = 0;
			}
			if (_Request["FairyWorkTime"] != null)
				_Account.FairyWorkTime = Num(_Request["FairyWorkTime"]);
			if (_Request["PlaySpeedTime"] != null)
				_Account.PlaySpeedTime = Num(_Request["PlaySpeedTime"]);
			for (int k = 0; k < 4; ++k)
			{
				_Account.HeroSlot[k] = Int(_Request, "HeroSlot" + k, _Account.HeroSlot[k]);
				_Account.T_HeroSlot[k] = Int(_Request, "T_HeroSlot" + k, _Account.T_HeroSlot[k]);
			}
		}

		static int Int(JsonObject _Request, string _Key, int _Current)
		{
			return _Request[_Key] != null ? Int(_Request[_Key]) : _Current;
		}

		static void Upsert(List<Dictionary<string, double>> _Table, Writer _Writer, JsonObject _Request)
		{
			Dictionary<string, double> _Row = new Dictionary<string, double>();
			foreach (string _Field in _Writer._Fields)
				_Row[_Field] = Num(_Request[_Field]);

			int _At = _Table.FindIndex(_Old =>
			{
				for (int i = 0; i < _Writer._Keys; ++i)
				{
					if (_Old[_Writer._Fields[i]] != _Row[_Writer._Fields[i]])
						return false;
				}
				return true;
			});
			if (_At < 0)
				_Table.Add(_Row);
			else
				_Table[_At] = _Row;
		}

		static JsonArray Rows(List<Dictionary<string, double>> _Table)
		{
			JsonArray _Array = new JsonArray();
			foreach (Dictionary<string, double> _Row in _Table)
			{
				JsonObject _Object = new JsonObject();
				foreach (KeyValuePair<string, double> _Field in _Row)
					_Object[_Field.Key] = Number(_Field.Value);
				_Array.Add(_Object);
			}
			return _Array;
		}

		/// <summary>
		/// The colosseum keys of Login and of the season reset: last season's result (SaveRank
		/// always, "null" when there is none), C_Rank, and C_Win/C_Cnt/C_Score with C_HeroSlot as
		/// an array of 4.
		/// </summary>
		void AddColosseum(JsonObject _Data, Account _Account)
		{
			if (_Account.SaveRank < 0)
				_Data["SaveRank"] = "null";
			else
			{
				_Data["SaveRank"] = _Account.SaveRank;
				_Data["SaveScore"] = _Account.SaveScore;
				_Data["SaveLast"] = _Account.SaveLast;
			}
			_Data["C_Rank"] = _Account.C_Rank;
			_Data["C_Win"] = _Account.C_Win;
			_Data["C_Cnt"] = _Account.C_Cnt;
			_Data["C_Score"] = _Account.C_Score;
			_Data["C_HeroSlot"] = new JsonArray(_Account.C_HeroSlot[0], _Account.C_HeroSlot[1], _Account.C_HeroSlot[2], _Account.C_HeroSlot[3]);
		}

		JsonObject SeasonReset(Account _Account)
		{
			_Account.SeasonEnded = false;

			JsonObject _Data = new JsonObject();
			_Data["Result"] = "Reset";
			AddColosseum(_Data, _Account);
			_Data["ChargedItem"] = Rows(_Account.Tables["ChargedItem"]);
			return _Data;
		}

		/// <summary>
		/// The accounts ordered by the score of a ranking, best first (equal scores by IDX).
		/// </summary>
		List<Account> Ranked(int _Type)
		{
			List<Account> _List = new List<Account>(_Accounts.Values);
			_List.Sort((_A, _B) =>
			{
				int _Order = Score(_Type, _B).CompareTo(Score(_Type, _A));
				return _Order != 0 ? _Order : _A.IDX.CompareTo(_B.IDX);
			});
			return _List;
		}

		/// <summary>
		/// Type 0: the best stage (achievement value category 2, type 7); 1: resurrections;
		/// 2: the colosseum score.
		/// </summary>
		static long Score(int _Type, Account _Account)
		{
			switch (_Type)
			{
			case 0:
				Dictionary<string, double> _Row = _Account.Tables["AchievementValue"].Find(_Item => _Item["A_Category"] == 2 && _Item["A_Type"] == 7);
				return _Row == null ? 0 : (long)_Row["A_Value"];
			case 1:
				return _Account.Resurrection;
			default:
				return _Account.C_Score;
			}
		}

		JsonObject SelectRanking(int _Type, Account _Account)
		{
			string[] _Names = { "S_Rank", "R_Rank", "C_Rank" };
			string[] _Scores = { "A_Value", "Resurrection", "C_Score" };
			string _Slot = _Type == 2 ? "C_HeroSlot" : "HeroSlot";
			int _Column = Math.Clamp(_Type, 0, 2);

			List<Account> _Ranked = Ranked(_Type);
			JsonArray _Rows = new JsonArray();
			for (int i = 0; i < _Ranked.Count && i < 100; ++i)
			{
				Account _Item = _Ranked[i];
				int[] _Heroes = _Type == 2 ? _Item.C_HeroSlot : _Item.HeroSlot;
				JsonObject _Row = new JsonObject();
				_Row[_Names[_Column]] = i + 1;
				_Row[_Scores[_Column]] = Score(_Type, _Item);
				_Row["Lv"] = _Item.Lv;
				_Row["Name"] = _Item.Name ?? "";
				for (int k = 0; k < 4; ++k)
					_Row[_Slot + k] = _Heroes[k];
				_Rows.Add(_Row);
			}

			JsonObject _Data = new JsonObject();
			_Data["R_Type"] = _Type;
			_Data["Ranking"] = _Rows;
			if (_Account != null)
			{
				int[] _Heroes = _Type == 2 ? _Account.C_HeroSlot : _Account.HeroSlot;
				_Data["MyRank"] = _Ranked.IndexOf(_Account) + 1;
				_Data["MyScore"] = Score(_Type, _Account);
				_Data["MyLv"] = _Account.Lv;
				_Data["MyName"] = _Account.Name ?? "";
				for (int k = 0; k < 4; ++k)
					_Data["MyHero" + k] = _Heroes[k];
			}
			return _Data;
		}

		/// <summary>
		/// Three other players with a colosseum party near this player's colosseum score: the same
		/// three until a new list is asked for (Reset 1), drawn from the six nearest. Missing ones
		/// are IDX -1; with none at all the answer is "Check".
		/// </summary>
		JsonObject SelectOpponent(JsonObject _Request, Account _Account)
		{
			if (Int(_Request["Reset"]) == 1 || _Account.Opponents.Count == 0 || !_Account.Opponents.TrueForAll(_IDX => _Accounts.ContainsKey(_IDX)))
			{
				List<Account> _Near = new List<Account>(_Accounts.Values);
				_Near.RemoveAll(_Item => _Item == _Account || Array.TrueForAll(_Item.C_HeroSlot, _Hero => _Hero < 0));
				_Near.Sort((_A, _B) => Math.Abs(_A.C_Score - _Account.C_Score).CompareTo(Math.Abs(_B.C_Score - _Account.C_Score)));
				if (_Near.Count > 6)
					_Near.RemoveRange(6, _Near.Count - 6);

				_Account.Opponents.Clear();
				while (_Account.Opponents.Count < 3 && _Near.Count > 0)
				{
					Account _Pick = _Near[_Random.Next(_Near.Count)];
					_Near.Remove(_Pick);
					_Account.Opponents.Add(_Pick.IDX);
				}
			}

			JsonObject _Data = new JsonObject();
			if (_Account.Opponents.Count == 0)
			{
				_Data["Result"] = "Check";
				return _Data;
			}

			List<Account> _Ranked = Ranked(2);
			JsonArray _List = new JsonArray();
			for (int i = 0; i < 3; ++i)
			{
				if (i >= _Account.Opponents.Count)
				{
					_List.Add(new JsonObject() { { "IDX", -1 } });
					continue;
				}

				Account _Item = _Accounts[_Account.Opponents[i]];
				JsonArray _Heroes = new JsonArray();
				for (int k = 0; k < 4; ++k)
				{
					Dictionary<string, double> _Hero = _Item.Row("Hero", "H_IDX", _Item.C_HeroSlot[k]);
					_Heroes.Add(new JsonObject()
					{
						{ "H_IDX", _Item.C_HeroSlot[k] },
						{ "H_Grade", Number(_Hero == null ? 0 : _Hero["H_Grade"]) },
						{ "H_Awaken", Number(_Hero == null ? 0 : _Hero["H_Awaken"]) }
					});
				}
				JsonArray _Artifacts = new JsonArray();
				foreach (Dictionary<string, double> _Artifact in _Item.Tables["Artifact"])
				{
					if (_Artifact["A_Equip"] > 0)
						_Artifacts.Add(new JsonObject() { { "A_Type", Number(_Artifact["A_Type"]) }, { "A_Enchant", Number(_Artifact["A_Enchant"]) }, { "A_Awaken", Number(_Artifact["A_Awaken"]) } });
				}

				JsonObject _Opponent = new JsonObject();
				_Opponent["IDX"] = _Item.IDX;
				_Opponent["Name"] = _Item.Name ?? "";
				_Opponent["Lv"] = _Item.Lv;
				_Opponent["C_Score"] = _Item.C_Score;
				_Opponent["C_Rank"] = _Ranked.IndexOf(_Item) + 1;
				_Opponent["C_HeroSlot"] = _Heroes;
				_Opponent["Fairy"] = _Item.Fairy;
				_Opponent["Artifact"] = _Artifacts;
				_List.Add(_Opponent);
			}

			_Data["Result"] = "OK";
			_Data["Opponent"] = _List;
			return _Data;
		}

		/// <summary>
		/// The player's unexpired mails of one tab; every field integer text.
		/// </summary>
		JsonObject SelectMail(int _Type, Account _Account)
		{
			_Account.Mails.RemoveAll(_Mail => _Mail.M_Time < Now());

			JsonArray _List = new JsonArray();
			foreach (Mail _Mail in _Account.Mails)
			{
				if (_Mail.M_Type != _Type)
					continue;
				JsonObject _Row = new JsonObject();
				_Row["M_IDX"] = _Mail.M_IDX;
				_Row["M_Name"] = _Mail.M_Name;
				_Row["M_Info"] = _Mail.M_Info;
				_Row["M_Time"] = _Mail.M_Time;
				_Row["M_ItemType"] = _Mail.M_ItemType;
				_Row["M_ItemIDX"] = _Mail.M_ItemIDX;
				_Row["M_ItemValue"] = (long)_Mail.M_ItemValue;
				_List.Add(_Row);
			}

			JsonObject _Data = new JsonObject();
			_Data["M_Type"] = _Type;
			_Data["Mail"] = _List;
			return _Data;
		}

		/// <summary>
		/// "OK" with the rewards, which the client mails itself, or "Failed" with Error "0" unknown,
		/// "1" already used by this player, "2" no such player, "3" expired (the texts the client
		/// shows for each).
		/// </summary>
		JsonObject CheckCoupon(string _Code, Account _Account)
		{
			JsonObject _Data = new JsonObject();
			Coupon _Coupon = Coupons.Find(_Item => string.Equals(_Item.Code, _Code, StringComparison.OrdinalIgnoreCase));

			string _Error = null;
			if (_Account == null)
				_Error = "2";
			else if (_Coupon == null)
				_Error = "0";
			else if (_Account.Coupons.Contains(_Coupon.Code))
				_Error = "1";
			else if (_Coupon.Expire > 0 && _Coupon.Expire < Now())
				_Error = "3";

			if (_Error != null)
			{
				_Data["Result"] = "Failed";
				_Data["Error"] = _Error;
				return _Data;
			}

			_Account.Coupons.Add(_Coupon.Code);
			_Data["Result"] = "OK";
			_Data["Title"] = _Coupon.Title;
			_Data["Info"] = _Coupon.Info;
			_Data["RewardType"] = new JsonArray(_Coupon.RewardType[0], _Coupon.RewardType[1], _Coupon.RewardType[2]);
			_Data["RewardIDX"] = new JsonArray(_Coupon.RewardIDX[0], _Coupon.RewardIDX[1], _Coupon.RewardIDX[2]);
			_Data["RewardValue"] = new JsonArray(_Coupon.RewardValue[0], _Coupon.RewardValue[1], _Coupon.RewardValue[2]);
			return _Data;
		}
	}
}
