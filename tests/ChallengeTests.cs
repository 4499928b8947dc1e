/*
 * Runs the challenge menu's gates and its dungeon, raid and tower through taps on a new player,
 * with Reach setting stage, level, hero and tower slot in one call. Tests read entry and ticket
 * counts from PlayerMgr, wait on the server account for saves, and use Restart to check that
 * counts survive a reload from the server. Row reads one row of a DynamicScroll as a component, so
 * row numbers are positions in the list shown. Some tests skip the menus and call
 * SystemMgr.MoveScene directly with the party Reach made.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The challenge menu and its contents: the dungeon, the raid and the tower, from a new player's
/// start. The tower party is set with PlayerMgr.SetTowerHeroSlot, not through the party screen.
/// </summary>
[Collection("Game")]
public class ChallengeTests
{
	PlayerMgr Player
	{
		get { return SingleTon<PlayerMgr>.Instance; }
	}

	public ChallengeTests()
	{
		Harness.Reset();
		Harness.NewPlayerToStage();
	}

	/// <summary>
	/// The best stage the gates read, and a party strong enough for its contents, or not.
	/// </summary>
	void Reach(int _Stage, bool _Strong)
	{
		// The stage is set with the flag true, the level to 60 or 0 and hero 0 with 400 or 0, and
		// hero 0 is placed in tower slot 0; a strong party here is enough to win the dungeon, raid
		// and tower fights these tests run.
		Player.SetStage(_Stage, true);
		Player.SetLv(_Strong ? 60 : 0);
		Player.SetHero(0, _Strong ? 400 : 0, 0, 0);
		Player.SetTowerHeroSlot(0, 0);
	}

	void Open(string _Click)
	{
		Harness.Tap("BottomUIMgr Click_Challenge");
		Harness.Tap("ChallengeMgr " + _Click);
	}

	static string Screen()
	{
		return global::Player.Commands.Screen();
	}

	static T Row<T>(DynamicScroll _Scroll, int _Num) where T : Component
	{
		// GetItem gives the row object at _Num; the component taken from it exposes that row's
		// labels and buttons.
		return _Scroll.GetItem(_Num).GetComponent<T>();
	}

	GameServer.Account Account
	{
		get { return Harness.Server.Find("UUID", "test-device"); }
	}

	/// <summary>
	/// Unlike the other classes, the wait for Stage after the boot is limited to 60.
	/// </summary>
	void Restart()
	{
		Harness.RestartServer();
		Harness.Boot();
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Stage", 60));
		Engine.Run(1);
	}

	[Theory]
	[InlineData("Click_Dungeon", 30)]
	[InlineData("Click_Raid", 40)]
	[InlineData("Click_Tower", 100)]
	public void EachChallengeIsRefusedBelowItsGate(string _Click, int _Gate)
	{
		// One stage below the gate is refused with text 1633 formatted with the gate and the menu
		// stays open; at the gate the same tap leaves the menu for the content.
		Reach(_Gate - 1, false);
		Open(_Click);
		Assert.Contains(string.Format(Harness.Text(1633), _Gate), Screen());
		Assert.True(Harness.IsOpen<ChallengeMgr>());

		Player.SetStage(_Gate, false);
		Harness.Tap("ChallengeMgr " + _Click);
		Assert.False(Harness.IsOpen<ChallengeMgr>());
	}

	[Fact]
	public void ChallengeMenuShowsTheCountsTheEventSoonAndTheHelpTabs()
	{
		Reach(100, false);
		Harness.Tap("BottomUIMgr Click_Challenge");
		// The first four entrance labels read 3/3, 3/3, 1/1 and the event slot's label, and the
		// Event tap opens nothing.
		string[] shown = SingleTon<ChallengeMgr>.Instance._Entrance.Take(4).Select(l => l.text).ToArray();
		Assert.Equal(new[] { "3/3", "3/3", "1/1", "COMMINGSOON" }, shown);

		Harness.Tap("ChallengeMgr Click_Event");
		Assert.True(Harness.IsOpen<ChallengeMgr>());
		Assert.False(Harness.IsOpen<EventContentMgr>());

		Harness.Tap("ChallengeMgr Click_Help");
		Assert.Contains(Harness.Text(1495), Screen());
		Harness.Tap("ChallengeHelpMgr Tab_Raid");
		Assert.True(SingleTon<ChallengeHelpMgr>.Instance._TabViews[1].activeSelf);
		Assert.False(SingleTon<ChallengeHelpMgr>.Instance._TabViews[0].activeSelf);
	}

	[Fact]
	public void DungeonWinSpendsAnEntryAndPaysItsItem()
	{
		Reach(100, true);
		double gold = Player.GetResource(2);
		Open("Click_Dungeon");
		// Text 9020 shows on the difficulty panel before entering.
		Harness.Tap("DungeonContentMgr 0 Click_Enter");
		Assert.Contains(Harness.Text(9020), Screen());
		Harness.Tap("DungeonDifficultyMgr 0 Click_Enter");

		Assert.True(Harness.RunUntil(() => Harness.Scene == "Dungeon", 5));
		// Entering already leaves GetDungeon at 2; winning pays at least 5000 gold and shows text
		// 9030, and the 2 survives a restart.
		Assert.Equal(2, Player.GetDungeon());
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Stage", 120));
		Assert.True(Player.GetResource(2) >= gold + 5000);
		Assert.Contains(Harness.Text(9030), Screen());

		Restart();
		Assert.Equal(2, Player.GetDungeon());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ClosedDungeonOffersAnExtraEntryRefusedWhenDiamondsAreShort()
	{
		Reach(100, true);
		// In week 0 content 1's row shows a price of 500 diamonds while row 0 shows none; with 400
		// diamonds nothing is spent or bought and the difficulty panel stays shut.
		SingleTon<SystemMgr>.Instance.SetServerWeek(0);
		Player.SetResource(0, 400);
		Open("Click_Dungeon");
		DynamicScroll list = SingleTon<DungeonContentMgr>.Instance._DynamicScroll[0];
		Assert.Equal("500", Row<DungeonContentItem>(list, 1)._PriceValue.text);
		Assert.False(Row<DungeonContentItem>(list, 0)._PriceValue.gameObject.activeSelf);

		Harness.Tap("DungeonContentMgr 1 Click_Enter");
		Harness.Tap("TwoButtonMgr Click_OK");
		Assert.Equal(400, Player.GetResource(0));
		Assert.Equal(0, Player.GetDungeonEBuyCount(1));
		Assert.False(Harness.IsOpen<DungeonDifficultyMgr>());

		// With 600 the buy goes through: 500 spent leaves 100, one bought entry is held and the
		// difficulty panel opens, and the server's DungeonE row records the buy.
		Player.SetResource(0, 600);
		Harness.Tap("DungeonContentMgr 1 Click_Enter");
		Harness.Tap("TwoButtonMgr Click_OK");
		Assert.Equal(100, Player.GetResource(0));
		Assert.Equal(1, Player.GetDungeonEEntranceCount(1));
		Assert.True(Harness.IsOpen<DungeonDifficultyMgr>());
		Assert.True(Harness.RunUntil(() => Account.Tables["DungeonE"].Any(r => r["D_ContentType"] == 1 && r["D_BuyCount"] == 1), 5));
	}

	[Fact]
	public void BoughtEntryIsSpentThenNoSecondCanBeBought()
	{
		Reach(100, true);
		// No free entries and one bought entry for content 2, so entering has to spend the bought
		// one.
		Player.SetDungeon(0);
		Player.SetDungeonE(2, 1, 1);
		Open("Click_Dungeon");
		Harness.Tap("DungeonContentMgr 2 Click_Enter");
		Harness.Tap("DungeonDifficultyMgr 0 Click_Enter");
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Dungeon", 5));
		Assert.Equal(0, Player.GetDungeonEEntranceCount(2));

		// After the restart the buy count of 1 is still held, so in week 1 content 2's button is
		// off and text 896 shows 0 and 1.
		Restart();
		Assert.Equal(0, Player.GetDungeonEEntranceCount(2));
		Assert.Equal(1, Player.GetDungeonEBuyCount(2));
		SingleTon<SystemMgr>.Instance.SetServerWeek(1);
		Open("Click_Dungeon");
		DungeonContentItem row = Row<DungeonContentItem>(SingleTon<DungeonContentMgr>.Instance._DynamicScroll[0], 2);
		Assert.False(row._Button.isEnabled);
		Assert.Contains(string.Format(Harness.Text(896), 0, 1), Screen());
	}

	[Fact]
	public void RaidWinOpensOneChestPaysAndSpendsOneTicket()
	{
		Reach(100, true);
		Open("Click_Raid");
		Harness.Tap("RaidContentMgr 0 Click_Enter");
		Harness.Tap("RaidDifficultyMgr 0 Click_Enter");
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Raid", 5));

		// After the win the tickets (charged item 2) are still 3 and the close button stays hidden
		// until a chest is opened.
		Assert.True(Harness.RunUntil(() => Harness.IsOpen<RaidResultMgr>(), 200));
		RaidResultMgr result = SingleTon<RaidResultMgr>.Instance;
		Assert.Equal(BattleResult.Success, SingleTon<RaidMgr>.Instance._Result);
		Assert.False(result._CloseBtn.activeSelf);
		Assert.Equal(3, Player.GetChargedItem(2));

		double owned = Player.GetResource(0) + Player.GetResource(2) + Player.GetResource(7);
		// Opening chest 1 pays and shows its sprite; the tap on chest 0 then pays nothing, so only
		// one chest opens, and one ticket is spent by the time both taps are done.
		Harness.Tap("RaidResultMgr Click_Box1");
		double paid = Player.GetResource(0) + Player.GetResource(2) + Player.GetResource(7);
		Assert.True(paid > owned);
		Assert.Equal("TreasureChest_02", result._Sprite[1].spriteName);
		Harness.Tap("RaidResultMgr Click_Box0");
		Assert.Equal(paid, Player.GetResource(0) + Player.GetResource(2) + Player.GetResource(7));
		Assert.Equal(2, Player.GetChargedItem(2));

		Harness.Tap("RaidResultMgr Click_Close");
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Stage", 10));
		Restart();
		Assert.Equal(2, Player.GetChargedItem(2));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LostRaidSpendsNoTicket()
	{
		Reach(100, false);
		// Raid index 3 is entered straight through the scene with the weak party; the loss shows
		// text 921 and leaves the tickets at 3.
		Player._PlayRaidIDX = 3;
		SingleTon<SystemMgr>.Instance.MoveScene("Raid", false);

		Assert.True(Harness.RunUntil(() => Harness.IsOpen<RaidResultMgr>(), 300));
		Assert.Equal(BattleResult.Fail, SingleTon<RaidMgr>.Instance._Result);
		Assert.Contains(Harness.Text(921), Screen());
		Harness.Tap("RaidResultMgr Click_Close");
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Stage", 10));
		Assert.Equal(3, Player.GetChargedItem(2));
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(40, 1)]
	[InlineData(199, 2)]
	[InlineData(499, 3)]
	public void RaidTiersOpenByLevel(int _Stage, int _Open)
	{
		// Rows below _Open use the on sprite and the rest the off sprite, and tapping the first
		// closed tier stays on Stage: stage 40 opens one tier, 199 two and 499 three.
		Reach(_Stage, false);
		Open("Click_Raid");
		Harness.Tap("RaidContentMgr 1 Click_Enter");
		DynamicScroll list = SingleTon<RaidDifficultyMgr>.Instance._DynamicScroll[0];

		for (int i = 0; i < 4; i++)
			Assert.Equal(i < _Open ? "Button_005" : "Button_006", Row<RaidDifficultyItem>(list, i)._EnterButton.normalSprite);

		Harness.Tap("RaidDifficultyMgr " + _Open + " Click_Enter");
		Assert.Equal("Stage", Harness.Scene);
	}

	[Fact]
	public void RaidTopTierOpensWhenLevel2000IsReached()
	{
		// At stage 1998 the top tier (row 3) is refused; at 1999 it opens.
		Reach(1998, false);
		Open("Click_Raid");
		Harness.Tap("RaidContentMgr 1 Click_Enter");
		Harness.Tap("RaidDifficultyMgr 3 Click_Enter");
		Assert.Equal("Stage", Harness.Scene);

		Player.SetStage(1999, true);
		// A short run lets the open panel take up the new stage before the second tap.
		Engine.Run(0.1f);
		Harness.Tap("RaidDifficultyMgr 3 Click_Enter");
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Raid", 5));
	}

	[Fact]
	public void RaidWithoutTicketsIsRefused()
	{
		Reach(100, false);
		// Zero tickets stamped now: the raid tap leaves RaidContentMgr open without the difficulty
		// panel, and 0/3 shows.
		Player.SetChargedItem(2, 0, SingleTon<SystemMgr>.Instance.GetTimestamp());
		Open("Click_Raid");
		Harness.Tap("RaidContentMgr 0 Click_Enter");
		Assert.True(Harness.IsOpen<RaidContentMgr>());
		Assert.False(Harness.IsOpen<RaidDifficultyMgr>());
		Assert.Contains("0/3", Screen());
	}

	[Fact]
	public void TowerClimbsFloorsWithTheHudAndKeepsTheFloorReached()
	{
		Reach(100, true);
		Open("Click_Tower");
		// Level 60 shows as Lv. 61.
		Assert.Contains("Lv. 61", Screen());
		Harness.Tap("TowerInfoMgr Click_Enter");
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Tower", 5));
		// Every bottom bar button is hidden in the tower.
		Assert.All(SingleTon<BottomUIMgr>.Instance._BottomButton, b => Assert.False(b.gameObject.activeSelf));

		HeroMgr hero = SingleTon<UnitMgr>.Instance.GetHeroMgr(0);
		// In the tower the hero slot holds a TowerHeroMgr.
		Assert.IsType<TowerHeroMgr>(hero);
		Assert.True(Harness.RunUntil(() => SingleTon<TowerMgr>.Instance.GetState() == TowerMgr.GameState.Battle, 30));
		hero._SkillCool = 0;
		Harness.Tap("BottomUIMgr 0 Click_Skill");
		Assert.True(hero.GetSkillCoolPercent() < 0.5f);

		// Once the boss label starts with LV3 the floor reached is 2 and achievement (0, 23) holds
		// 4; the server must have floor 2 or more before the restart.
		Assert.True(Harness.RunUntil(() => BossUIMgr.Instance._BossName.text.StartsWith("LV3 "), 120));
		Assert.Equal(2, Player.GetFloor());
		Assert.Equal(4, Player.GetAchievementValue(0, 23));
		Assert.True(Harness.RunUntil(() => Account.Floor >= 2, 5));

		Restart();
		Assert.True(Player.GetFloor() >= 2);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TowerEntryNeedsAHeroAndTheClimbStopsAtTheTop()
	{
		Reach(100, false);
		// Slot -1 leaves the tower party empty and entry is refused; at floor 50 entry is refused
		// even with a hero.
		Player.SetTowerHeroSlot(0, -1);
		Open("Click_Tower");
		Harness.Tap("TowerInfoMgr Click_Enter");
		Assert.Equal("Stage", Harness.Scene);

		Player.SetTowerHeroSlot(0, 0);
		Player.SetFloor(50);
		Harness.Tap("TowerInfoMgr Click_Enter");
		Assert.Equal("Stage", Harness.Scene);

		Player.SetFloor(49);
		// From floor 49 with level 400 the climb clears the last floor, stops at 50 and returns to
		// Stage with text 9032 formatted with 50.
		Player.SetLv(400);
		Harness.Tap("TowerInfoMgr Click_Enter");
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Tower", 5));

		Assert.True(Harness.RunUntil(() => Harness.Scene == "Stage", 120));
		Assert.Equal(50, Player.GetFloor());
		Assert.Contains(string.Format(Harness.Text(9032), 50), Screen());
	}

	[Fact]
	public void TowerLossEndsTheClimbWithTheFloorShown()
	{
		Reach(100, false);
		// A weak party starting at floor 45 loses; the floor stays 45 and text 9032 shows it.
		Player.SetFloor(45);
		SingleTon<SystemMgr>.Instance.MoveScene("Tower", false);

		Assert.True(Harness.RunUntil(() => Harness.Scene == "Tower", 5));
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Stage", 300));
		Assert.Equal(45, Player.GetFloor());
		Assert.Contains(string.Format(Harness.Text(9032), 45), Screen());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TowerRewardIsMailedOnceAndResetsTheFloor()
	{
		Reach(100, false);
		Open("Click_Tower");
		// At floor 0 Receive is refused with text 1645.
		Harness.Tap("TowerInfoMgr Click_Receive");
		Assert.Contains(Harness.Text(1645), Screen());

		Player.SetFloor(12);
		// At floor 12 the reward is mailed with text 1088, and the floor and the tower count both
		// go to 0, shown as 0/1; the server then holds one type-0 mail with name 1701, info 1702,
		// item type 0, index 7 and value 40.
		Harness.Tap("TowerInfoMgr Click_Receive");
		Assert.Contains(Harness.Text(1088), Screen());
		Assert.Equal(0, Player.GetFloor());
		Assert.Equal(0, Player.GetTower());
		Assert.Contains("0/1", Screen());
		Assert.True(Harness.RunUntil(() => Account.Mails.Count(m => m.M_Type == 0) == 1 && Account.Tower == 0, 5));
		GameServer.Mail mail = Account.Mails.Find(m => m.M_Type == 0);
		Assert.Equal(new double[] { 1701, 1702, 0, 7, 40 }, new double[] { mail.M_Name, mail.M_Info, mail.M_ItemType, mail.M_ItemIDX, mail.M_ItemValue });

		// With the tower count at 0 a second Receive at floor 3 does nothing: the floor stays 3,
		// no second mail is sent, and the count of 0 survives a restart.
		Player.SetFloor(3);
		Harness.Tap("TowerInfoMgr Click_Receive");
		Assert.Equal(3, Player.GetFloor());
		Engine.Run(1);
		Assert.Single(Account.Mails, m => m.M_Type == 0);

		Restart();
		Assert.Equal(0, Player.GetTower());
	}

	[Fact]
	public void TowerOpensTheSecretStore()
	{
		Reach(100, false);
		Open("Click_Tower");
		Harness.Tap("TowerInfoMgr Click_Store");
		Assert.True(Harness.IsOpen<SecretStoreMgr>());
	}
}
