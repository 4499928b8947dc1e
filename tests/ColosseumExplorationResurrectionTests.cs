/*
 * Covers the colosseum, the expeditions and the rebirth with taps and direct PlayerMgr setup,
 * waiting on the server account through Sync and using Restart to check what loads back. The
 * constructor only resets, so each test makes its own new player, and Rival first makes a second
 * account under another device ID. Colosseum parties and given heroes are pushed to the server
 * through NetworkMgr before the screens that read them are opened.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The colosseum, the expeditions and the rebirth, from a new player's start. The colosseum party
/// is set through PlayerMgr and UpdateColosseum, as the party screen would set it.
/// </summary>
[Collection("Game")]
public class ColosseumExplorationResurrectionTests
{
	PlayerMgr Player
	{
		get { return SingleTon<PlayerMgr>.Instance; }
	}

	GameServer.Account Me
	{
		get { return Harness.Server.Find("UUID", "test-device"); }
	}

	double Now
	{
		get { return SingleTon<SystemMgr>.Instance.GetTimestamp(); }
	}

	public ColosseumExplorationResurrectionTests()
	{
		// NewPlayerToStage is left to each test, because Rival has to make the rival's account
		// first.
		Harness.Reset();
	}

	static string Screen()
	{
		return global::Player.Commands.Screen();
	}

	/// <summary>
	/// Formats localized text _ID with the given arguments, so the tests can match the filled-in
	/// message on screen.
	/// </summary>
	static string Text(int _ID, params object[] _Args)
	{
		return string.Format(Harness.Text(_ID), _Args);
	}

	/// <summary>
	/// Waits up to 10 for a server-side condition and fails the test if it never holds.
	/// </summary>
	static void Sync(System.Func<bool> _OnServer)
	{
		Assert.True(Harness.RunUntil(_OnServer, 10));
	}

	void Restart()
	{
		Harness.RestartServer();
		Harness.Boot();
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Stage"));
		Engine.Run(1);
	}

	void ColosseumParty(params int[] _Heroes)
	{
		// All four slots are written, -1 for those past the given heroes, before UpdateColosseum
		// sends the party.
		for (int i = 0; i < 4; i++)
			Player.SetColosseumHeroSlot(i, i < _Heroes.Length ? _Heroes[i] : -1);
		SingleTon<NetworkMgr>.Instance.UpdateColosseum();
	}

	/// <summary>
	/// A second player, on another phone, with this colosseum party; then this phone's new player.
	/// </summary>
	void Rival(params int[] _Heroes)
	{
		// The device ID decides which server account the new player belongs to; it is set back to
		// test-device afterwards, and PlayerPrefs are emptied so nothing the rival's run saved
		// locally carries into the second new player.
		SystemInfo.deviceUniqueIdentifier = "rival";
		Harness.NewPlayerToStage();
		ColosseumParty(_Heroes);
		// Waits until the rival's first slot is on the server before switching devices.
		Sync(() => Harness.Server.Find("UUID", "rival").C_HeroSlot[0] == _Heroes[0]);
		SystemInfo.deviceUniqueIdentifier = "test-device";
		PlayerPrefs.DeleteAll();
		Harness.NewPlayerToStage();
	}

	void GiveHero(int _Hero)
	{
		// The hero is set with its table awaken value and sent to the server with UpdateHero.
		Player.SetHero(_Hero, 0, 0, SingleTon<TableMgr>.Instance.GetAwaken(_Hero));
		SingleTon<NetworkMgr>.Instance.UpdateHero(_Hero, 0);
	}

	// **** Colosseum

	[Fact]
	public void ColosseumFightIsWonScoredAndKept()
	{
		// Rival, rebirth and level 30 prepare the fight, and the opponent list must show the rival
		// as Lv 1. Player1.
		Rival(0);
		Harness.Reborn();
		Player.SetLv(30);
		ColosseumParty(0, 1, 2);
		Harness.Tap("BottomUIMgr Click_Colosseum");
		Assert.True(Harness.IsOpen<ColosseumInfoMgr>());
		Harness.Tap("ColosseumInfoMgr Click_Enter");
		Assert.True(Harness.RunUntil(() => Screen().Contains("Lv 1. Player1"), 10));

		Harness.Tap("OpponentListMgr 0 Click_Challenge");
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Colosseum", 10));
		// Charged item 0 is 4 once the fight starts.
		Assert.Equal(4, Player.GetChargedItem(0));
		Assert.True(Harness.RunUntil(() => Harness.IsOpen<ColosseumResultMgr>(), 300));
		Assert.True(SingleTon<ColosseumResultMgr>.Instance._Win.activeSelf);
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Stage", 20));
		// A win against the rival saves score 11, one win and one fight; after the restart the
		// rank is 1, text 503 shows 11 and text 505 shows 1 and 100.
		Sync(() => Me.C_Score == 11 && Me.C_Win == 1 && Me.C_Cnt == 1);

		Restart();
		Assert.Equal(1, Player.GetColosseumRank());
		Harness.Tap("BottomUIMgr Click_Colosseum");
		Assert.Contains(Text(503, 11), Screen());
		Assert.Contains(Text(505, 1, 100), Screen());
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(true, 2, 100, 117, 1)]
	[InlineData(false, 2, 100, 83, 0)]
	[InlineData(false, 0, 5, 0, 0)]
	public void WinAddsAndLossTakesTheOpponentsPoint(bool _Win, int _Row, int _Score, int _After, int _Wins)
	{
		Harness.NewPlayerToStage();
		Player.SetColosseumScore(_Score);
		SingleTon<OpponentMgr>.Instance._Selected = _Row;
		// The GameObject is made inactive before AddComponent, so Unity does not run the fight
		// component's Awake; NextStage then works only from the preset result and
		// OpponentMgr._Selected.
		GameObject go = new GameObject("ColosseumMgr");
		go.SetActive(false);
		ColosseumMgr fight = go.AddComponent<ColosseumMgr>();
		fight._Result = _Win ? BattleResult.Success : BattleResult.Fail;
		fight.NextStage();
		Object.Destroy(go);

		// Row 2 is worth 17 points here: 100 + 17 = 117 on a win and 100 - 17 = 83 on a loss,
		// while a loss at 5 against row 0 ends at 0.
		Assert.Equal(_After, Player.GetColosseumScore());
		Assert.Equal(_Wins, Player.GetColosseumWin());
		Assert.Equal(_Win, SingleTon<ColosseumResultMgr>.Instance._Win.activeSelf);
		Sync(() => Me.C_Score == _After);
	}

	[Fact]
	public void EntryNeedsAHeroAndATicketAndTheFreeRefreshIsSpent()
	{
		Rival(0);
		Harness.Reborn();
		Harness.Tap("BottomUIMgr Click_Colosseum");
		// Without a party the enter button is off; with a hero but charged item 0 at 0 it stays
		// off, and one ticket turns it on. The short runs let the panel refresh.
		Assert.False(SingleTon<ColosseumInfoMgr>.Instance._EnterButton.isEnabled);
		ColosseumParty(1);
		Player.SetChargedItem(0, 0, Now);
		Engine.Run(0.1f);
		Assert.False(SingleTon<ColosseumInfoMgr>.Instance._EnterButton.isEnabled);
		Player.SetChargedItem(0, 1, Now);
		Engine.Run(0.1f);
		Assert.True(SingleTon<ColosseumInfoMgr>.Instance._EnterButton.isEnabled);

		Harness.Tap("ColosseumInfoMgr Click_Enter");
		// The free refresh is charged item 1: one tap spends it to 0, a second is refused (TryTap
		// returns a message), the count stays 0 and the refresh button is off.
		Harness.Tap("OpponentListMgr Click_Reflash");
		Assert.Equal(0, Player.GetChargedItem(1));
		Assert.NotNull(Harness.TryTap("OpponentListMgr Click_Reflash"));
		Assert.Equal(0, Player.GetChargedItem(1));
		Assert.False(SingleTon<OpponentListMgr>.Instance._ReflashButton.isEnabled);
		Sync(() => Me.Row("ChargedItem", "CI_IDX", 1)["CI_Cnt"] == 0);
	}

	[Fact]
	public void NoOpponentAnywhereShowsTheMessageAndGoesBack()
	{
		// Only this account exists, so the search finds nobody: text 1634 shows and the info panel
		// stays open with no opponent list.
		Harness.NewPlayerToStage();
		Harness.Reborn();
		ColosseumParty(0);
		Harness.Tap("BottomUIMgr Click_Colosseum");
		Harness.Tap("ColosseumInfoMgr Click_Enter");

		Assert.True(Harness.RunUntil(() => Screen().Contains(Harness.Text(1634)), 10));
		Assert.False(Harness.IsOpen<OpponentListMgr>());
		Assert.True(Harness.IsOpen<ColosseumInfoMgr>());
	}

	[Fact]
	public void SeasonResetAnswersTheChallengeAndTheRankRewardIsPaidOnce()
	{
		Rival(0);
		Harness.Reborn();
		ColosseumParty(0, 1, 2);
		// Score 1250 and three fights are saved, then the server's season is reset; the challenge
		// is then answered with text 1641, the player stays on Stage with score 0 and no diamonds
		// yet.
		Player.SetColosseumScore(1250);
		Player.SetColosseumCnt(3);
		SingleTon<NetworkMgr>.Instance.UpdateColosseum();
		Sync(() => Me.C_Score == 1250);
		Harness.Server.ResetSeason();

		Harness.Tap("BottomUIMgr Click_Colosseum");
		Harness.Tap("ColosseumInfoMgr Click_Enter");
		Harness.Tap("OpponentListMgr 0 Click_Challenge");
		Assert.True(Harness.RunUntil(() => Screen().Contains(Harness.Text(1641)), 10));
		Assert.Equal("Stage", Harness.Scene);
		Assert.Equal(0, Player.GetColosseumScore());
		Assert.Equal(0, Player.GetResource(0));

		Harness.Tap("OneButtonMgr Click_OK");
		Harness.Tap("BottomUIMgr Click_Colosseum");
		// Receive pays 300 diamonds with text 10001 formatted with 1, 1 and 1250, and the server's
		// SaveRank becomes -1; after the restart a second Receive shows text 10000 and pays
		// nothing.
		Harness.Tap("ColosseumInfoMgr Click_Receive");
		Assert.Equal(300, Player.GetResource(0));
		Assert.Contains(Text(10001, 1, 1, 1250), Screen());
		Sync(() => Me.SaveRank == -1 && Me.Row("Resource", "R_IDX", 0)["R_Cnt"] == 300);

		Restart();
		Harness.Tap("BottomUIMgr Click_Colosseum");
		Harness.Tap("ColosseumInfoMgr Click_Receive");
		Assert.Contains(Harness.Text(10000), Screen());
		Assert.Equal(300, Player.GetResource(0));
	}

	[Fact]
	public void RulesTabsAndRankingOpenFromTheColosseum()
	{
		Harness.NewPlayerToStage();
		Harness.Reborn();
		Harness.Tap("BottomUIMgr Click_Colosseum");
		Harness.Tap("ColosseumInfoMgr Click_Reward");
		Assert.True(Harness.IsOpen<ColosseumHelpMgr>());
		Harness.Tap("ColosseumHelpMgr Tab_Reward");
		// The reward tab is _TabViews[1] and shows text 1523.
		Assert.True(SingleTon<ColosseumHelpMgr>.Instance._TabViews[1].activeSelf);
		Assert.Contains(Harness.Text(1523), Screen());

		Harness.Tap("ColosseumHelpMgr Click_Close");
		Harness.Tap("ColosseumInfoMgr Click_Rank");
		Assert.True(Harness.IsOpen<RankingMgr>());
		Assert.Empty(Engine.Errors);
	}

	// **** Exploration

	[Fact]
	public void ExplorationSpedUpByAnAdPaysAndFreesItsHeroesKept()
	{
		Harness.NewPlayerToStage();
		// Hero 3 is added so site 0 has four heroes for Auto to pick.
		GiveHero(3);
		Harness.Tap("StageUIMgr Click_Exploration");
		Harness.Tap("ExplorationMgr Click_Town0");
		Harness.Tap("ExplorationListMgr Click_Auto");
		Harness.Tap("ExplorationListMgr Click_Start");
		Assert.Equal(4, Player.GetExplorationHeroCnt(0));
		// Starting sets a return time more than 500 ahead and saves four ExplorationHero rows.
		Assert.True(Player.GetExplorationTime(0) > Now + 500);
		Sync(() => Me.Tables["ExplorationHero"].Count == 4 && Me.Row("ExplorationTime", "ET_IDX", 0)["ET_Time"] > 0);

		// The first Reward tap while the expedition runs spends charged item 5 to 0 and switches
		// _Button[6] to the on sprite; the second pays, opens the result and sets the time to -1.
		Harness.Tap("ExplorationListMgr Click_Reward");
		Assert.Equal(0, Player.GetChargedItem(5));
		Assert.Equal("Button_005", SingleTon<ExplorationListMgr>.Instance._Button[6].normalSprite);
		double owned = Player.GetResource(0) + Player.GetResource(2) + Player.GetResource(3);
		Harness.Tap("ExplorationListMgr Click_Reward");
		Assert.True(Harness.IsOpen<ExplorationResultMgr>());
		Assert.True(Player.GetResource(0) + Player.GetResource(2) + Player.GetResource(3) > owned);
		Assert.Equal(-1, Player.GetExplorationTime(0));

		Harness.Tap("ExplorationResultMgr Click_Close");
		// Tapping slot 0 takes one hero off, leaving 3; those rows and the -1 time survive the
		// restart.
		Harness.Tap("ExplorationListMgr Click_HeroSlot0");
		Assert.Equal(3, Player.GetExplorationHeroCnt(0));
		Sync(() => Me.Tables["ExplorationHero"].Count == 3 && Me.Row("ExplorationTime", "ET_IDX", 0)["ET_Time"] == -1);

		Restart();
		Assert.Equal(3, Player.GetExplorationHeroCnt(0));
		Assert.Equal(-1, Player.GetExplorationTime(0));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SiteBelowItsStageIsRefusedWithItsMessage()
	{
		Harness.NewPlayerToStage();
		Harness.Tap("StageUIMgr Click_Exploration");
		// Site 1 needs stage 10: below it text 1633 formatted with 10 shows and no list opens; at
		// 10 the list opens.
		Harness.Tap("ExplorationMgr Click_Town1");
		Assert.Contains(Text(1633, 10), Screen());
		Assert.False(Harness.IsOpen<ExplorationListMgr>());

		Harness.Tap("OneButtonMgr Click_OK");
		Player.SetStage(10, false);
		Harness.Tap("ExplorationMgr Click_Town1");
		Assert.True(Harness.IsOpen<ExplorationListMgr>());
	}

	[Fact]
	public void OnlyFreeHeroesOfTheSitesAwakenGoAndStartNeedsFour()
	{
		Harness.NewPlayerToStage();
		GiveHero(3);
		GiveHero(4);
		Player.SetStage(150, false);
		Harness.Tap("StageUIMgr Click_Exploration");
		Harness.Tap("ExplorationMgr Click_Town7");
		ExplorationListMgr list = SingleTon<ExplorationListMgr>.Instance;
		// At site 7 only heroes 3 and 4 are listed and Auto adds none; a hero picked by hand is
		// held there, but Start with one hero does not start, so the time stays -1.
		Assert.Equal(new[] { 3, 4 }, list._HeroList.ToArray());

		Harness.Tap("ExplorationListMgr Click_Auto");
		Assert.Equal(0, Player.GetExplorationHeroCnt(7));
		Harness.Tap("ExplorationListMgr 0 OnClick");
		Harness.Tap("ExplorationListMgr Click_Start");
		Assert.Equal(1, Player.GetExplorationHeroCnt(7));
		Assert.Equal(-1, Player.GetExplorationTime(7));

		Harness.Tap("ExplorationListMgr Click_Close");
		Harness.Tap("ExplorationMgr Click_Town0");
		// Back at site 0 the hero held at site 7 is left out, so 4, 0, 1 and 2 are listed.
		Assert.Equal(new[] { 4, 0, 1, 2 }, list._HeroList.ToArray());
	}

	[Fact]
	public void FinishNowCostsFifteenDiamondsAStartedFiveMinutesAndCancelFreesTheSite()
	{
		Harness.NewPlayerToStage();
		GiveHero(3);
		Player.SetResource(0, 100);
		Harness.Tap("StageUIMgr Click_Exploration");
		Harness.Tap("ExplorationMgr Click_Town0");
		Harness.Tap("ExplorationListMgr Click_Auto");
		Harness.Tap("ExplorationListMgr Click_Start");
		// 700 seconds left is two full five-minute blocks and a started third: 3 × 15 = 45
		// diamonds, leaving 100 - 45 = 55, and the return time moves to now or earlier.
		Player.SetExplorationTime(0, Now + 700, false);
		Engine.Run(0.1f);

		Harness.Tap("ExplorationListMgr Click_Auto");
		Assert.Contains(Text(2021, 45), Screen());
		Harness.Tap("TwoButtonMgr Click_OK");
		Assert.Equal(55, Player.GetResource(0));
		Assert.Equal(0, Player.GetChargedItem(5));
		Assert.True(Player.GetExplorationTime(0) <= Now);

		Player.SetExplorationTime(0, Now + 700, false);
		// With the time pushed out again Auto opens no dialog; Start on the running expedition
		// asks with text 2020, and OK cancels it, setting the time to -1 on both sides.
		Harness.Tap("ExplorationListMgr Click_Auto");
		Assert.False(Harness.IsOpen<TwoButtonMgr>());
		Harness.Tap("ExplorationListMgr Click_Start");
		Assert.Contains(Harness.Text(2020), Screen());
		Harness.Tap("TwoButtonMgr Click_OK");
		Assert.Equal(-1, Player.GetExplorationTime(0));
		Sync(() => Me.Row("ExplorationTime", "ET_IDX", 0)["ET_Time"] == -1);
	}

	// **** Resurrection

	[Fact]
	public void RebirthPaysStonesResetsTheRunAndIsKept()
	{
		Harness.NewPlayerToStage();
		Harness.Tap("BottomUIMgr Click_Resurrection");
		Assert.True(Harness.IsOpen<ResurrectionMgr>());
		// A new player's rebirth button (_Buttons[0]) is off.
		Assert.False(SingleTon<ResurrectionMgr>.Instance._Buttons[0].isEnabled);

		Player.SetStage(150, true);
		Player.AddResource(2, 5000, true);
		Engine.Run(0.1f);
		// At stage 150 the offer shows 0(+15) and text 73 with 15 and 0; the third choice pays 15
		// stones (resource 3), leaves less than the 5000 gold, sets rebirth to 1 and moves the
		// stage below 150.
		Harness.Tap("ResurrectionMgr Click_Resurrection");
		Assert.Contains("0(+15)", Screen());
		Assert.Contains(Text(73, 15, 0), Screen());
		Harness.Tap("ThreeButtonMgr Click_3");

		Assert.Equal(15, Player.GetResource(3));
		Assert.True(Player.GetResource(2) < 5000);
		Assert.Equal(1, Player.GetResurrection());
		Assert.True(Harness.RunUntil(() => Screen().Contains(Harness.Text(1748)), 10));
		Assert.Equal("Stage", Harness.Scene);
		Sync(() => Me.Resurrection == 1 && Me.Stage < 150 && Me.ResurrectionLog.Count == 1);

		Restart();
		// The server's log entry holds the four values 150, 0, 0 and 15.
		Assert.Equal(new[] { 150, 0, 0, 15 }, Me.ResurrectionLog[0]);
		Assert.Equal(1, Player.GetResurrection());
		Assert.Equal(15, Player.GetResource(3));
	}

	[Theory]
	[InlineData("Click_Resurrection", "Click_1", 0, 30)]
	[InlineData("Click_UpgradeResurrection", "Click_3", 500, 45)]
	[InlineData("Click_UpgradeResurrection", "Click_3", 499, 0)]
	public void RebirthStonesFollowTheAdAndTheDiamonds(string _Button, string _Choice, int _Diamonds, int _Stones)
	{
		// At stage 150 the base is 15 stones: the ad choice pays 30 and the diamond upgrade 45 for
		// 500 diamonds; with 499 it is refused, leaving no stones, the stage at 150 and the
		// diamonds untouched.
		Harness.NewPlayerToStage();
		Player.SetStage(150, false);
		Player.SetResource(0, _Diamonds);
		Harness.Tap("BottomUIMgr Click_Resurrection");
		Harness.Tap("ResurrectionMgr " + _Button);
		Harness.Tap("ThreeButtonMgr " + _Choice);

		Assert.Equal(_Stones, Player.GetResource(3));
		Assert.Equal(_Stones > 0 ? 0 : 150, Player.GetStageFull());
		Assert.Equal(_Diamonds == 500 ? 0 : _Diamonds, Player.GetResource(0));
	}

	[Fact]
	public void SkillLevelsCostTheirSeriesUpToTheMaximumAndBuffTheBattle()
	{
		Harness.NewPlayerToStage();
		Player.SetResource(3, 1000);
		Harness.Tap("BottomUIMgr Click_Resurrection");
		Harness.Tap("ResurrectionMgr 0 Click_Purchase");
		// The first level costs 1 stone (999 left); the tenfold buy then costs 65 more and ends at
		// level 10, and both are saved.
		Assert.Equal(999, Player.GetResource(3));
		Harness.Tap("ResurrectionMgr 0 Click_Purchase10");
		Assert.Equal(934, Player.GetResource(3));
		Assert.Equal(10, Player.GetPlayerSkillEnchant(0));
		Sync(() => Me.Row("PlayerSkill", "S_IDX", 0)["S_Enchant"] == 10 && Me.Row("Resource", "R_IDX", 3)["R_Cnt"] == 934);

		Restart();
		Assert.Equal(10, Player.GetPlayerSkillEnchant(0));
		Harness.Tap("BottomUIMgr Click_Resurrection");
		// After the restart the tenfold buy stops at 19 for 144 stones (934 - 790), and a single
		// buy beyond it is refused with text 27.
		Harness.Tap("ResurrectionMgr 0 Click_Purchase10");
		Assert.Equal(790, Player.GetResource(3));
		Assert.Equal(19, Player.GetPlayerSkillEnchant(0));
		Harness.Tap("ResurrectionMgr 0 Click_Purchase");
		Assert.Contains(Harness.Text(27), Screen());
		Assert.Equal(790, Player.GetResource(3));

		Harness.Tap("OneButtonMgr Click_OK");
		Harness.Tap("BottomUIMgr Click_Close");
		int stage = Player.GetStageFull();
		double gold = Player.GetResource(2);
		Assert.True(Harness.RunUntil(() => Player.GetStageFull() == stage + 1, 120));
		// The bought skill doubles stage gold: the next clear pays floor(GetStageGold(stage) × 2),
		// compared to six decimals.
		Assert.Equal(System.Math.Floor(SingleTon<TableMgr>.Instance.GetStageGold(stage) * 2), Player.GetResource(2) - gold, 6);
	}
}
