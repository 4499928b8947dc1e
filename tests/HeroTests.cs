/*
 * Drives the hero panel, party, team colour, fairy, hero list, hero details and codex through
 * taps, the same way a player would. Each test then checks the client's PlayerMgr and manager
 * singletons, and often the server's account too. Most tests finish with Restart, which reboots
 * against a restarted server and checks that the change was saved on the server and not only held
 * in memory. xUnit builds a fresh instance per test, so the constructor resets everything and
 * brings a new player to the stage. Dispose fails any test that left an engine error.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The hero panel, party, team colour, fairy, hero list, hero details and codex, from a new
/// player's start (heroes 0, 1 and 2 owned, hero 0 alone in the party, fairy 0).
/// </summary>
[Collection("Game")]
public class HeroTests : System.IDisposable
{
	/// <summary>
	/// Reads the live singleton on every access, so it still works after Restart, when PlayerMgr
	/// may be a new instance.
	/// </summary>
	PlayerMgr Player
	{
		get { return SingleTon<PlayerMgr>.Instance; }
	}

	/// <summary>
	/// The server's own record for this device's guest login; tests read it to see what was saved,
	/// and one test writes into it before booting.
	/// </summary>
	GameServer.Account Account
	{
		get { return Harness.Server.Find("UUID", "test-device"); }
	}

	public HeroTests()
	{
		Harness.Reset();
		Harness.NewPlayerToStage();
	}

	public void Dispose()
	{
		Assert.Empty(Engine.Errors);
	}

	static string Screen()
	{
		return global::Player.Commands.Screen();
	}

	// The battle stops, so no stage clear pays gold meanwhile.
	static void Pause()
	{
		Time.timeScale = 0;
	}

	void Restart()
	{
		// The condition is never true, so the full span of 2 always passes; requests sent by the
		// last taps get time to reach the server before it stops.
		Harness.RunUntil(() => false, 2);
		Harness.RestartServer();
		Harness.Boot();
		// Fails the test unless the rebooted client gets back to the stage.
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Stage"));
	}

	[Fact]
	public void LevelUpPaysGoldAndStrengthensTheBattleUnit()
	{
		Harness.Tap("BottomUIMgr Click_Hero");
		Assert.True(Harness.IsOpen<HeroAndFairyMgr>());
		Pause();
		// Resource 2 is the gold these tests pay with; 150 leaves exactly 50 after the first
		// level's price of 100.
		Player.SetResource(2, 150);
		Harness.Tap("HeroAndFairyMgr 0 Click_LvUp");

		Assert.Equal(50, Player.GetResource(2));
		Assert.Equal(1, Player.GetHeroLv(0));
		// Level 1 gives 66 ATK, six more than the level-0 hero shows in
		// HeroInfoShowsStatsSkillsModelAndHelp.
		Assert.Equal(66, SingleTon<UnitMgr>.Instance.GetHeroMgr(0)._ATK);
		Assert.Contains("Lv. 2", Screen());
		Restart();
		Assert.Equal(1, Player.GetHeroLv(0));
	}

	[Theory]
	[InlineData(1593, 0)]
	[InlineData(1594, 10)]
	public void TenLevelsCostTheSeriesOfTheirPrices(double _Gold, int _Lv)
	{
		Harness.Tap("BottomUIMgr Click_Hero");
		Pause();
		Player.SetResource(2, _Gold);
		// One Click_Up switches the level-up button to ten levels at once.
		Harness.Tap("HeroAndFairyMgr Click_Up");
		// TryTap returns null when the tap went through and a reason when the button refused, so
		// 1593 gold must leave the button off.
		Assert.Equal(_Lv > 0, Harness.TryTap("HeroAndFairyMgr 0 Click_LvUp") == null);

		// 100 * (1.1^10 - 1) / 0.1
		Assert.Equal(_Lv, Player.GetHeroLv(0));
		Assert.Equal(_Lv > 0 ? 0 : _Gold, Player.GetResource(2));
	}

	[Fact]
	public void HeroChosenForAnEmptySlotFightsAfterApply()
	{
		Harness.Tap("BottomUIMgr Click_Hero");
		Harness.Tap("HeroAndFairyMgr 1 Click_Add");
		Assert.True(Harness.IsOpen<PartyMgr>() && Harness.IsOpen<HeroListMgr>());
		Harness.Tap("HeroListMgr 2 Click_Change");
		// Text 3502 appears once hero 2 is chosen, before Apply sends anything.
		Assert.Contains(Harness.Text(3502), Screen());
		Harness.Tap("PartyMgr Click_Apply");

		Assert.Equal(2, Player.GetHeroSlot(1));
		// The battle unit in slot 1 takes a moment to swap, so the check polls for up to 10.
		Assert.True(Harness.RunUntil(() => SingleTon<UnitMgr>.Instance.GetHeroMgr(1)._TableNum == 2, 10));
		Restart();
		Assert.Equal(2, Player.GetHeroSlot(1));
	}

	[Fact]
	public void ChangeSwapsAPartyHeroAndRefusesOneNotOwned()
	{
		Harness.Tap("BottomUIMgr Click_Hero");
		Harness.Tap("HeroAndFairyMgr Click_Party");
		Harness.Tap("PartyMgr 1 Click_Change");
		Harness.Tap("HeroListMgr 0 Click_Change");
		// Four slots, with -1 marking an empty one; moving hero 0 from slot 0 into slot 1 leaves
		// slot 0 empty.
		Assert.Equal(new[] { -1, 0, -1, -1 }, SingleTon<PartyMgr>.Instance._HeroSlot);

		SingleTon<PartyMgr>.Instance._Selected = 2;
		// Calls ChangeHero directly with slot 2 selected, offering hero 3, which the player
		// doesn't own, and expects the slots to stay unchanged.
		SingleTon<PartyMgr>.Instance.ChangeHero(3);
		Assert.Equal(new[] { -1, 0, -1, -1 }, SingleTon<PartyMgr>.Instance._HeroSlot);
		Harness.Tap("PartyMgr Click_Close");
		// Closing without Apply discards the pending swap, so the saved party still has hero 0 in
		// slot 0.
		Assert.Equal(0, Player.GetHeroSlot(0));
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	public void ColosseumAndTowerPartiesAreKeptApart(int _Type)
	{
		// Type 1 saves to the account's C_HeroSlot and type 2 to T_HeroSlot, as the selection
		// below shows.
		SingleTon<PartyMgr>.Instance.Show(_Type);
		Harness.Tap("PartyMgr 0 Click_Change");
		Harness.Tap("HeroListMgr 1 Click_Change");
		Harness.Tap("PartyMgr Click_Apply");

		int[] slots = _Type == 1 ? Account.C_HeroSlot : Account.T_HeroSlot;
		Assert.True(Harness.RunUntil(() => slots[0] == 1, 10));
		// The stage party's slot 0 must still hold hero 0.
		Assert.Equal(0, Player.GetHeroSlot(0));
		Restart();
		Assert.Equal(1, _Type == 1 ? Player.GetColosseumHeroSlot(0) : Player.GetTowerHeroSlot(0));
	}

	[Fact]
	public void TeamRewardPaysOnceWhenAllItsHeroesAreOwned()
	{
		Assert.True(Player._ConnectionCheck);
		Harness.Tap("StageUIMgr Click_Connection");
		Pause();
		Harness.Tap("TeamColorMgr 1 Click_Reward");
		// Team 1's reward must pay nothing, because the player lacks some of its heroes.
		Assert.Equal(0, Player.GetResource(0));

		Harness.Tap("TeamColorMgr 0 Click_Reward");
		// The second tap on team 0 must pay nothing more: 50 of resource 0 in all.
		Harness.Tap("TeamColorMgr 0 Click_Reward");
		Assert.Equal(50, Player.GetResource(0));
		Assert.False(Player._ConnectionCheck);
		Assert.Contains(Harness.Text(1642), Screen());
		Restart();
		// After a reboot the server still reports the reward as taken.
		Assert.False(Player.CheckConnection(5));
	}

	[Fact]
	public void TeamColourShowsTheEffectsOfTheParty()
	{
		// Hero 3 is added first, so the list can offer it for slot 1.
		Player.AddHero(3, 1, true);
		Harness.Tap("BottomUIMgr Click_Hero");
		Harness.Tap("HeroAndFairyMgr 1 Click_Add");
		Harness.Tap("HeroListMgr 3 Click_Change");
		Harness.Tap("PartyMgr Click_Apply");
		Assert.Contains(0, Player.GetTeamColor());

		Harness.Tap("StageUIMgr Click_Connection");
		Harness.Tap("TeamColorMgr Tab_Race");
		// Tab_Race selects team 0, the colour the party now has.
		Assert.Equal(0, SingleTon<TeamColorMgr>.Instance._Selected);
		Assert.Contains(Harness.Text(535), Screen());
		Assert.Contains(Harness.Text(536), Screen());
	}

	[Fact]
	public void FairyLevelsUpByTheStepAndStopsAtTheTop()
	{
		Harness.Tap("BottomUIMgr Click_Hero");
		Pause();
		Player.SetResource(2, 3250);
		Harness.Tap("HeroAndFairyMgr Click_Up");
		Harness.Tap("HeroAndFairyMgr Click_FairyLvUp");

		// Ten levels of 100 + 50 * level.
		Assert.Equal(10, Player.GetFairyLv());
		Assert.Equal(0, Player.GetResource(2));
		// At level 10 the fairy brings 100 + 20 × 10 = 300 gold.
		Assert.Contains("Brings 300 gold", Screen());
		Assert.True(Harness.RunUntil(() => Account.FairyLv == 10, 10));

		Harness.Tap("HeroAndFairyMgr Click_Up");
		Harness.Tap("HeroAndFairyMgr Click_Up");
		// After three Click_Up taps in all, the mode is back at 1.
		Assert.Equal(1, SingleTon<HeroAndFairyMgr>.Instance.GetUp());
		Player.SetFairyLv(199);
		// A short run lets the panel pick up level 199 before the tap.
		Engine.Run(0.1f);
		// Level 199 is the top, so the tap is refused and the level stays where it is.
		Assert.NotNull(Harness.TryTap("HeroAndFairyMgr Click_FairyLvUp"));
		Assert.Equal(199, Player.GetFairyLv());
		Assert.Contains("[_FairyLvUpButton: off]", Screen());
	}

	[Fact]
	public void FairyPaysEachFinishedCycleWhileTheGameRuns()
	{
		Pause();
		double gold = Player.GetResource(2);
		double now = SingleTon<SystemMgr>.Instance.GetTimestamp();
		// 601 seconds is one finished 600-second cycle plus one second, worth 100 gold at level 0.
		Player.SetFairyWorkTime(now - 601);
		Engine.Run(0.1f);

		Assert.Equal(gold + 100, Player.GetResource(2));
		// The work time moves forward past the paid cycle, so the same cycle can't pay again.
		Assert.True(Player.GetFairyWorkTime() >= now);
	}

	[Theory]
	[InlineData(0, 0)]
	[InlineData(1, 4)]
	public void TimeAwayPaysGoldAndAfterARebirthJumpsStages(int _Resurrection, int _Jump)
	{
		GameServer.Account account = Account;
		// Three hours away: 10800 / 600 = 18 cycles.
		account.FairyWorkTime = SingleTon<SystemMgr>.Instance.GetTimestamp() - 10800;
		account.FairyLv = 199;
		account.Resurrection = _Resurrection;
		account.Stage = 50;
		// Gold starts at 0, so the check below measures only the payout for time away.
		account.Row("Resource", "R_IDX", 2)["R_Cnt"] = 0;
		account.Tables["AchievementValue"].Add(new System.Collections.Generic.Dictionary<string, double> { { "A_Category", 2 }, { "A_Type", 7 }, { "A_Value", 100 } });
		// Level 59 is stored for a hero displayed as Lv. 60, as in
		// LevelUpPaysGoldAndStrengthensTheBattleUnit.
		account.Row("Hero", "H_IDX", 0)["H_Lv"] = 59;
		// Boots again, so the client logs in with the edited account.
		Harness.Boot();
		// The time-away popup can take up to 60 to appear.
		Assert.True(Harness.RunUntil(() => Harness.IsOpen<OneButtonMgr>(), 60));

		// 18 cycles of 100 + 20 * 199 gold; 60 levels make one stage per 40 minutes.
		Assert.InRange(Player.GetResource(2), 73440, 73440 + 60);
		Assert.Contains(Harness.Text(527), Screen());
		Assert.Equal(50 + _Jump, Player.GetStageFull());
		// A mail with item 5 and value 6 arrives only when stages were jumped.
		Assert.Equal(_Jump > 0, Harness.RunUntil(() => account.Mails.Exists(m => m.M_ItemIDX == 5 && m.M_ItemValue == 6), 5));
	}

	[Fact]
	public void AlbumChoosesOnlyFairiesThePlayerHas()
	{
		Harness.Tap("BottomUIMgr Click_Hero");
		Harness.Tap("HeroAndFairyMgr Click_FairyAlbum");
		// The player only has fairy 0, so fairy 1's button is off.
		Assert.Equal("FairyAlbumMgr's button for Click_Change is off.", Harness.TryTap("FairyAlbumMgr 1 Click_Change"));
		Assert.Equal(0, Player.GetFairy());

		// The login collects the fairy of stage 100, as a boss win there does.
		Player.SetStage(100, true);
		Restart();
		// After the login the album holds two fairies, the second from stage 100.
		Assert.True(Harness.RunUntil(() => Account.Tables["FairyAlbum"].Count == 2, 10));
		Harness.Tap("BottomUIMgr Click_Hero");
		Harness.Tap("HeroAndFairyMgr Click_FairyAlbum");
		Harness.Tap("FairyAlbumMgr 1 Click_Change");
		Assert.Equal(1, Player.GetFairy());
		Assert.Contains("Brings 50 gold every 300s.", Screen());
		Restart();
		Assert.Equal(1, Player.GetFairy());
	}

	[Fact]
	public void HeroListFiltersByClassAndRaceAndOpensAHero()
	{
		Harness.Tap("StageUIMgr Click_HeroList");
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, SingleTon<HeroListMgr>.Instance._HeroList);
		// Picks the caption of text 484 in the first dropdown, narrowing the list to heroes 1 and
		// 3; the second dropdown then leaves only hero 3.
		Harness.Tap("HeroListMgr select 0 " + Harness.Text(484));
		Assert.Equal(new[] { 1, 3 }, SingleTon<HeroListMgr>.Instance._HeroList);
		Harness.Tap("HeroListMgr select 1 " + Harness.Text(474));
		Assert.Equal(new[] { 3 }, SingleTon<HeroListMgr>.Instance._HeroList);

		// Row 0 is now hero 3, whose detail screen shows text 3503.
		Harness.Tap("HeroListMgr 0 OnClick");
		Assert.True(Harness.IsOpen<HeroInfoMgr>());
		Assert.Contains(Harness.Text(3503), Screen());
	}

	[Theory]
	[InlineData("Click_Level", 1)]
	[InlineData("Click_Grade", 2)]
	[InlineData("Click_Awaken", 0)]
	public void HeroListSortsOwnedHeroesFirstByTheChosenValue(string _Sort, int _First)
	{
		// SetHero takes hero, level, grade and awaken, so each sort puts a different hero first.
		Player.SetHero(1, 5, 0, 0);
		Player.SetHero(2, 0, 2, 0);
		Player.SetHero(0, 0, 0, 3);
		Harness.Tap("StageUIMgr Click_HeroList");
		Harness.Tap("HeroListMgr " + _Sort);

		System.Collections.Generic.List<int> list = SingleTon<HeroListMgr>.Instance._HeroList;
		Assert.Equal(_First, list[0]);
		// Heroes 0, 1 and 2 are owned and fill the first three places, and an unowned hero, whose
		// level is below 0, comes fourth.
		Assert.True(Player.GetHeroLv(list[2]) >= 0 && Player.GetHeroLv(list[3]) < 0);
	}

	[Fact]
	public void HeroInfoShowsStatsSkillsModelAndHelp()
	{
		Harness.Tap("BottomUIMgr Click_Hero");
		Harness.Tap("HeroAndFairyMgr Click_Party");
		Harness.Tap("PartyMgr 0 Click_Portrait");
		// The level-0 hero shows 60 ATK; the level-up test finds 66 after one level.
		Assert.Contains("ATK: 60 (+6)", Screen());
		Assert.Contains(Harness.Text(5000), Screen());

		Harness.Tap("HeroInfoMgr Tab_Skill");
		Assert.Contains(Harness.Text(3410), Screen());
		Assert.Contains(Harness.Text(1629), Screen());
		Assert.Contains(Harness.Text(1630), Screen());

		// Tapping the model must succeed and start its Attack animation.
		Assert.Null(global::Player.Commands.Tap(new[] { "HeroInfoCtl", "OnClick" }));
		Assert.True(SingleTon<HeroInfoMgr>.Instance._HeroBG.GetComponentInChildren<Animation>().IsPlaying("Attack"));
		Harness.Tap("HeroInfoMgr Drag_Hero 30");
		// Dragging by 30 turns the model to a y angle of 330, checked to one decimal place.
		Assert.Equal(330, SingleTon<HeroInfoMgr>.Instance._HeroBG.localEulerAngles.y, 1);

		Harness.Tap("HeroInfoMgr Click_Help");
		Harness.Tap("HeroInfoHelpMgr Tab_Awaken");
		Assert.True(SingleTon<HeroInfoHelpMgr>.Instance._TabViews[1].activeSelf);
		Assert.Contains(Harness.Text(1505), Screen());
	}

	[Fact]
	public void SummonPaysThePiecesAndTheServerKeepsTheHero()
	{
		Player.SetResource(13, 29);
		SingleTon<HeroInfoMgr>.Instance.Show(3);
		// 29 pieces of resource 13 are one short of the 30 a summon costs, so the tap is refused
		// and the hero stays unowned at level -1.
		Assert.NotNull(Harness.TryTap("HeroInfoMgr Click_Summon"));
		Assert.Equal(-1, Player.GetHeroLv(3));

		Player.SetResource(13, 30);
		SingleTon<HeroInfoMgr>.Instance.Show(3);
		Harness.Tap("HeroInfoMgr Click_Summon");
		// A summoned hero starts at awaken 1, and all 30 pieces are spent.
		Assert.Equal(1, Player.GetHeroAwaken(3));
		Assert.Equal(0, Player.GetResource(13));
		Assert.True(Harness.IsOpen<SummonEffectMgr>());
		Restart();
		// After the reboot the server reports hero 3 as owned, at level 0.
		Assert.Equal(0, Player.GetHeroLv(3));
	}

	[Fact]
	public void AwakenAndUpgradePayTheirItemsUpToTheirCaps()
	{
		Player.SetResource(10, 100);
		Player.SetResource(4, 100);
		SingleTon<HeroInfoMgr>.Instance.Show(0);
		Harness.Tap("HeroInfoMgr Click_Awaken");
		Harness.Tap("HeroInfoMgr Click_Upgrade");
		// An awaken costs 30 of resource 10 and an upgrade 25 of resource 4.
		Assert.Equal(new[] { 1, 1, 70, 75 }, new[] { Player.GetHeroAwaken(0), Player.GetHeroGrade(0), (int)Player.GetResource(10), (int)Player.GetResource(4) });
		Assert.True(Harness.IsOpen<HeroAwakeEffectMgr>() && Harness.IsOpen<UpgradeResultMgr>());
		Assert.Contains("10%", Screen());

		Restart();
		Assert.Equal(new[] { 1, 1 }, new[] { Player.GetHeroAwaken(0), Player.GetHeroGrade(0) });

		// The sixth star plays the summon; then both caps hold.
		Player.SetHero(0, 0, 4, 4);
		// The awaken from 4 to 5 needs no more than 210 of resource 10.
		Player.SetResource(10, 210);
		SingleTon<HeroInfoMgr>.Instance.Show(0);
		Harness.Tap("HeroInfoMgr Click_Awaken");
		Assert.True(Harness.IsOpen<SummonEffectMgr>());
		Player.SetResource(10, 1000);
		Assert.NotNull(Harness.TryTap("HeroInfoMgr Click_Awaken"));
		Assert.NotNull(Harness.TryTap("HeroInfoMgr Click_Upgrade"));
		// Neither refused tap spends anything, so resource 10 stays at 1000 and resource 4 at 75.
		Assert.Equal(new[] { 5, 4, 1000, 75 }, new[] { Player.GetHeroAwaken(0), Player.GetHeroGrade(0), (int)Player.GetResource(10), (int)Player.GetResource(4) });
	}

	[Fact]
	public void OwnedHeroGainedAgainTurnsIntoPieces()
	{
		// AddHero returns false for a hero already owned, and pays pieces in place of the hero.
		Assert.False(Player.AddHero(0, 6, false));
		Assert.False(Player.AddHero(0, 6, false));
		// The two duplicates leave resource 10 at 20, and the hero's level is unchanged.
		Assert.Equal(20, Player.GetResource(10));
		Assert.Equal(0, Player.GetHeroLv(0));
	}

	[Fact]
	public void CodexGroupsHeroesByTierAndOpensOne()
	{
		Harness.Tap("StageUIMgr Click_HeroView");
		string screen = Screen();
		// The three starting heroes fill their tier; the other two tiers, of two and one heroes,
		// are unowned.
		Assert.Contains("3/3", screen);
		Assert.Contains("0/2", screen);
		Assert.Contains("0/1", screen);

		Harness.Tap("HeroViewMgr 0 Click_Face0");
		Assert.True(Harness.IsOpen<HeroInfoMgr>());
		// The first face of group 0 opens hero 5.
		Assert.Equal(5, SingleTon<HeroInfoMgr>.Instance._HeroNum);
	}
}
