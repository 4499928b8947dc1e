/*
 * Plays each tutorial through the real UI on a new account that still has only the named tutorials
 * to do. Each tap goes to the overlay or to the highlighted button, and the next dialogue is
 * checked by its language ID. Shows is the single check of the overlay state, and Overlay, Button
 * and Reward pair a tap with the result it must give. AtStage and Restart boot the game again, so
 * tutorials are picked at login from the stage reached and the done list on the server. Dispose
 * fails any test that left engine errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The tutorials, each on a new account that has the named ones still to do: the overlay's text,
/// taps on it (its UIButtonMessage) and on the highlighted buttons, the rewards, the skips and the
/// done list the server keeps.
/// </summary>
[Collection("Game")]
public class TutorialTests : System.IDisposable
{
	static PlayerMgr Player
	{
		get { return SingleTon<PlayerMgr>.Instance; }
	}

	static TutorialMgr Tuto
	{
		get { return SingleTon<TutorialMgr>.Instance; }
	}

	static GameServer.Account Account
	{
		get { return Harness.Server.Find("UUID", "test-device"); }
	}

	public TutorialTests()
	{
		Harness.Reset();
	}

	public void Dispose()
	{
		// xUnit disposes the class after each test, so every test also fails on any error the
		// engine logged.
		Assert.Empty(Engine.Errors);
	}

	static bool Shows(int _Text)
	{
		// All three must hold, so a hidden overlay that still carries the expected text does not
		// count.
		return Tuto._Visible[0].activeSelf && Tuto._Dialogue.gameObject.activeInHierarchy && Tuto._Dialogue.text == SingleTon<TableMgr>.Instance.GetLanguage(null, _Text);
	}

	static void Overlay(int _Next)
	{
		// Advances steps that wait for an overlay tap; steps that wait for a highlighted button
		// use Button instead.
		Harness.Tap("UIButtonMessage OnClick");
		Assert.True(Shows(_Next));
	}

	static void Button(string _Tap, int _Next)
	{
		Harness.Tap(_Tap);
		Assert.True(Shows(_Next));
	}

	static void Reward(int _Resource, double _Value)
	{
		double before = Player.GetResource(_Resource);
		Harness.Tap("OneButtonMgr Click_OK");
		// Exact equality, so the OK tap must pay this amount and nothing else.
		Assert.Equal(before + _Value, Player.GetResource(_Resource));
	}

	/// <summary>
	/// A start on an account at that stage, with the named tutorials to do.
	/// </summary>
	static void AtStage(int _Stage, params string[] _Tutorials)
	{
		Harness.NewPlayerToStage(_Tutorials);
		// The stage is set before the restart because tutorials are picked at login from the stage
		// reached.
		Player.SetStage(_Stage, true);
		Restart();
	}

	static void Restart()
	{
		// A condition that is never true makes RunUntil simply run the game for the full time
		// given: one second before the restart and one after the boot.
		Harness.RunUntil(() => false, 1);
		Harness.RestartServer();
		Harness.Boot();
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Stage"));
		Harness.RunUntil(() => false, 1);
	}

	[Fact]
	public void FairyTutorialStopsTimeWalksItsStepsPaysAndLeadsToParty()
	{
		Harness.NewPlayerToStage(Harness.Tutorials);
		Assert.True(Shows(780));
		// The tutorial freezes play with timeScale 0 while it runs.
		Assert.Equal(0, Time.timeScale);
		Assert.Contains(Harness.Text(780), global::Player.Commands.Screen());

		Overlay(781);
		Overlay(782);
		Button("BottomUIMgr Click_Hero", 783);
		Overlay(784);
		Button("HeroAndFairyMgr Click_FairyLvUp", 785);
		// The step bought the fairy's level with the gold a new player starts with.
		Assert.Equal(1, Player.GetFairyLv());
		Assert.Equal(0, Player.GetResource(2));
		Harness.Tap("UIButtonMessage OnClick");
		// The reward of 200000 is shown as 200A.
		Assert.Contains(string.Format(Harness.Text(1769), "200A"), global::Player.Commands.Screen());
		Reward(2, 200000);

		// Finishing Fairy records it on the server and starts the next tutorial, with time still
		// stopped.
		Assert.True(Harness.RunUntil(() => Shows(786), 5));
		Assert.Equal(new[] { "Fairy" }, Account.Tuto);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void PartyTutorialFillsTwoSlotsThroughTheRealButtons()
	{
		Harness.NewPlayerToStage("Party");
		Assert.True(Harness.RunUntil(() => Shows(786), 5));
		Button("BottomUIMgr Click_Hero", 787);
		Overlay(788);
		Button("HeroAndFairyMgr Click_Party", 789);
		// After slot 1 is filled the text stays at 791; it moves on only once slot 2 is filled
		// too.
		Button("PartyMgr 1 Click_Change", 790);
		Button("HeroListMgr 1 Click_Change", 791);
		Button("PartyMgr 2 Click_Change", 791);
		Button("HeroListMgr 2 Click_Change", 792);
		Button("PartyMgr Click_Apply", 794);
		Assert.Equal(0, Time.timeScale);
		Harness.Tap("UIButtonMessage OnClick");
		Reward(1, 100);
		Restart();
		Assert.Equal(100, Player.GetResource(1));

		// Slots 1 and 2 hold heroes 1 and 2, and -1 marks the empty fourth slot.
		Assert.Equal(new[] { 0, 1, 2, -1 }, Account.HeroSlot);
		Assert.False(Tuto._Visible[0].activeSelf);
		Assert.Equal(Player.GetPlaySpeed(), Time.timeScale);
	}

	[Fact]
	public void LvUpTutorialForcesTenLevelsAndGivesTripleSpeed()
	{
		Harness.NewPlayerToStage("LvUp");
		// The Fairy tutorial's reward and the Party tutorial's heroes.
		Player.AddResource(2, 200000);
		Player.SetHeroSlot(1, 1);
		Player.SetHeroSlot(2, 2);
		Assert.True(Harness.RunUntil(() => Shows(795), 5));
		Button("BottomUIMgr Click_Hero", 796);
		Overlay(1750);
		Overlay(1751);
		Button("HeroAndFairyMgr Click_Up", 1752);
		Assert.Equal(10, SingleTon<HeroAndFairyMgr>.Instance.GetUp());
		Overlay(797);
		// The text stays at 797 until heroes 0, 1 and 2 have all been levelled.
		Button("HeroAndFairyMgr 0 Click_LvUp", 797);
		Button("HeroAndFairyMgr 1 Click_LvUp", 797);
		Button("HeroAndFairyMgr 2 Click_LvUp", 798);
		Harness.Tap("UIButtonMessage OnClick");
		Harness.Tap("OneButtonMgr Click_OK");

		// The reward raises the play speed to 3; timeScale follows it and the server stores it.
		Assert.Equal(3, Player.GetPlaySpeed());
		Assert.Equal(3, Time.timeScale);
		Assert.True(Harness.RunUntil(() => Account.PlaySpeed == 3, 5));
	}

	[Fact]
	public void BossTutorialFollowsIntoTheFightAndTheWinPaysBossClear()
	{
		AtStage(9, "Boss", "BossClear");
		Assert.True(Shows(806));
		Assert.True(Tuto._SkipBtn.activeSelf);
		Overlay(807);
		Overlay(808);
		Button("StageUIMgr Click_Boss", 809);
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Boss", 5));
		Assert.Equal(0, Time.timeScale);
		Overlay(810);
		// The boss is moved under the tutorial's highlight layer.
		Assert.Same(Tuto._Visible[1].transform, BossUIMgr.Instance._Boss.transform.parent);
		Overlay(811);
		Overlay(812);
		Harness.Tap("UIButtonMessage OnClick");
		Assert.False(Tuto._Visible[0].activeSelf);
		Assert.Equal(Player.GetPlaySpeed(), Time.timeScale);

		// After the win BossClear starts, and the test polls for it for up to 120.
		Player.SetHero(0, 400, 0, 0);
		Assert.True(Harness.RunUntil(() => Tuto._PlayingTuto == "BossClear", 120));
		// 20000000 shows as 20B, and the stage reached is 10.
		Assert.Contains(string.Format(Harness.Text(1769), "20B"), global::Player.Commands.Screen());
		Assert.Equal(10, Player.GetStageFull());
		Assert.Equal(0, Time.timeScale);
		Reward(2, 20000000);
		Assert.Contains("BossClear", Account.Tuto);
	}

	[Fact]
	public void DungeonTutorialOpensAtStageThirtyAndPaysItsItems()
	{
		AtStage(30, "Dungeon", "Raid");
		Assert.True(Harness.RunUntil(() => Shows(1296), 5));
		Overlay(1778);
		Button("BottomUIMgr Click_Challenge", 1297);
		Assert.True(Harness.IsOpen<ChallengeMgr>());
		Overlay(1298);
		// The challenge name sits under _TutoBtn[1], which itself sits under the highlight layer.
		Assert.Same(Tuto._TutoBtn[1], SingleTon<ChallengeMgr>.Instance._ChallengeName[0].transform.parent);
		Assert.Same(Tuto._Visible[1].transform, Tuto._TutoBtn[1].parent);
		Overlay(1299);
		Harness.Tap("UIButtonMessage OnClick");
		Reward(4, 25);
		Assert.Contains("Dungeon", Account.Tuto);
		Assert.False(Tuto._Visible[0].activeSelf);
	}

	[Fact]
	public void RaidTutorialShowsTheRaidsAndTheEquipmentAndGivesAnArtifact()
	{
		AtStage(40, "Raid");
		Assert.True(Harness.RunUntil(() => Shows(1300), 5));
		Overlay(1778);
		Button("BottomUIMgr Click_Challenge", 1301);
		Overlay(1301);
		Assert.Same(Tuto._Visible[1].transform, Tuto._TutoBtn[3].parent);
		Overlay(1302);
		Button("BottomUIMgr Click_Equip", 1303);
		Harness.Tap("UIButtonMessage OnClick");
		int artifacts = Account.Tables["Artifact"].Count;
		Harness.Tap("OneButtonMgr Click_OK");
		// The reward arrives on the server as one new Artifact row of type 0.
		Assert.True(Harness.RunUntil(() => Account.Tables["Artifact"].Count == artifacts + 1, 5));
		Assert.Equal(0, (int)Account.Tables["Artifact"].Last()["A_Type"]);
	}

	[Fact]
	public void ResurrectionTutorialGivesAFreeDiamondRebirthThenTeachesTheSkills()
	{
		AtStage(100, "Resurrection", "ResurrectionB", "GachaC");
		Assert.True(Shows(813));
		Overlay(814);
		Overlay(815);
		Overlay(816);
		Overlay(817);
		Button("BottomUIMgr Click_Resurrection", 818);
		Overlay(819);
		Overlay(820);
		Button("ResurrectionMgr Click_UpgradeResurrection", 821);
		Assert.Same(Tuto._Visible[1].transform, Tuto._TutoBtn[2].parent);
		// The third choice rebirths for free: resource 0 stays at 0 and resource 3 becomes 30.
		Harness.Tap("ThreeButtonMgr Click_3");

		Assert.Equal(0, Player.GetResource(0));
		Assert.Equal(30, Player.GetResource(3));
		Assert.Equal(1, Player.GetResurrection());
		Assert.Contains("Resurrection", Account.Tuto);

		Assert.True(Harness.RunUntil(() => Shows(1759), 5));
		// The rebirth set the stage back to 0, and ResurrectionB starts from there.
		Assert.Equal(0, Player.GetStageFull());
		Overlay(1760);
		Button("BottomUIMgr Click_Resurrection", 1761);
		Overlay(1762);
		// Four purchases keep the text at 1762 and the fifth moves it to 1763, leaving skill 6 at
		// 4 and resource 3 at 0.
		for (int i = 0; i < 4; i++)
			Button("TutorialMgr 0 Click_Purchase", 1762);
		Button("TutorialMgr 0 Click_Purchase", 1763);
		Assert.Equal(4, Player.GetPlayerSkillEnchant(6));
		Assert.Equal(0, Player.GetResource(3));
		Harness.Tap("UIButtonMessage OnClick");
		Reward(2, 10000000000);

		Assert.True(Shows(1775));
		Assert.Equal("GachaC", Tuto._PlayingTuto);
	}

	// The draw's result, its reveal skipped, closed with its OK button.
	static void ResultOK()
	{
		Assert.True(Harness.RunUntil(() => Harness.IsOpen<GachaEffectMgr>(), 10));
		Harness.Tap("GachaEffectMgr Click_Skip");
		Assert.True(Harness.RunUntil(() => SingleTon<GachaEffectMgr>.Instance._OKButton.gameObject.activeSelf, 10));
		Harness.Tap("GachaEffectMgr Click_OK");
	}

	// The store's free draw, which gives hero 4.
	static void Draw()
	{
		// Replaces the server's gacha table, so the store's free row 1 always gives hero 4.
		Harness.Server.Gacha = new System.Collections.Generic.List<int[]> { new int[] { 1, 4, 1 } };
		Harness.Tap("StageUIMgr Click_Store");
		Harness.Tap("StoreMgr Click_StoreMenu0");
		Harness.Tap("StoreMgr Click_Tab3");
		Harness.Tap("StoreMgr 1 Click_Buy");
		Harness.Tap("TwoButtonMgr Click_OK");
		ResultOK();
	}

	[Fact]
	public void GachaTutorialDrawsANewHeroFreeInTheStore()
	{
		AtStage(10, "Gacha", "GachaB", "PartyB");
		Assert.True(Shows(799));
		Button("StageUIMgr Click_Store", 800);
		Assert.True(Harness.IsOpen<StoreMgr>());
		Overlay(801);
		Harness.Tap("StoreMgr 1 Click_Buy");
		Assert.True(Harness.RunUntil(() => Harness.IsOpen<GachaEffectMgr>(), 10));
		Assert.False(Tuto._Visible[0].activeSelf);
		Assert.Equal(Player.GetPlaySpeed(), Time.timeScale);
		// Single fails unless exactly one hero was drawn; that hero must be above 2 and not owned.
		int hero = SingleTon<GachaEffectMgr>.Instance._IDX.Single();
		Assert.True(hero > 2 && Player.GetHeroLv(hero) == 0);
		Assert.Equal(1, Player.GetChargedItem(6));
		Assert.True(Harness.RunUntil(() => Account.Tuto.Contains("Gacha"), 5));
		ResultOK();
		Assert.True(Shows(802));
	}

	[Fact]
	public void GachaBAndPartyBFollowADrawsResult()
	{
		Harness.NewPlayerToStage("GachaB", "PartyB");
		Draw();
		Assert.True(Shows(802));
		Assert.True(Tuto._SkipBtn.activeSelf);
		Overlay(803);
		Harness.Tap("UIButtonMessage OnClick");
		Assert.True(Harness.RunUntil(() => Shows(1753), 5));
		Button("BottomUIMgr Click_Hero", 1754);
		Button("HeroAndFairyMgr Click_Party", 1755);
		Button("PartyMgr 2 Click_Change", 1756);
		// Hero 4 from Draw is fourth in the list and goes into party slot 2, which the server's
		// HeroSlot[2] confirms.
		Button("HeroListMgr 3 Click_Change", 1757);
		Button("PartyMgr Click_Apply", 1758);
		Harness.Tap("UIButtonMessage OnClick");
		Reward(2, 200000000);
		Assert.Contains("PartyB", Account.Tuto);
		Assert.Equal(4, Account.HeroSlot[2]);
	}

	[Fact]
	public void GachaCGivesAFreeElevenDrawInTheStore()
	{
		Harness.NewPlayerToStage("GachaC");
		Assert.True(Shows(1775));
		Button("StageUIMgr Click_Store", 801);
		Harness.Tap("StoreMgr 2 Click_Buy");
		Assert.True(Harness.RunUntil(() => Harness.IsOpen<GachaEffectMgr>(), 10));
		Assert.Equal(11, SingleTon<GachaEffectMgr>.Instance._IDX.Count);
		Assert.False(Tuto._Visible[0].activeSelf);
		Assert.True(Harness.RunUntil(() => Account.Tuto.Contains("GachaC"), 5));
	}

	[Fact]
	public void BossSkipAsksFirstThenMarksItDone()
	{
		AtStage(9, "Boss");
		Overlay(807);
		Harness.Tap("TutorialMgr Click_Skip");
		Assert.Contains(Harness.Text(823), global::Player.Commands.Screen());
		// Close returns to the same step; only OK ends the tutorial.
		Harness.Tap("TwoButtonMgr Click_Close");
		Assert.True(Shows(807));
		Harness.Tap("TutorialMgr Click_Skip");
		Harness.Tap("TwoButtonMgr Click_OK");

		Assert.False(Tuto._Visible[0].activeSelf);
		Assert.Equal(Player.GetPlaySpeed(), Time.timeScale);
		Assert.True(Harness.RunUntil(() => Account.Tuto.Contains("Boss"), 5));
	}

	[Fact]
	public void GachaSkipAlsoMarksGachaBAndPartyB()
	{
		AtStage(10, "Gacha", "GachaB", "PartyB");
		Assert.True(Shows(799));
		Harness.Tap("TutorialMgr Click_Skip");
		Harness.Tap("TwoButtonMgr Click_OK");
		// Skipping Gacha also marks GachaB and PartyB done, so the done list then holds every
		// tutorial.
		Assert.True(Harness.RunUntil(() => Account.Tuto.Count == Harness.Tutorials.Length, 5));

		Draw();
		Assert.False(Tuto._Visible[0].activeSelf);
	}

	[Fact]
	public void GachaBSkipAlsoMarksPartyB()
	{
		Harness.NewPlayerToStage("GachaB", "PartyB");
		Draw();
		Harness.Tap("TutorialMgr Click_Skip");
		Harness.Tap("TwoButtonMgr Click_OK");
		// Waits 2 so that a follow-up tutorial would have time to start; none does.
		Harness.RunUntil(() => false, 2);
		Assert.False(Tuto._Visible[0].activeSelf);
		Assert.Equal(string.Empty, Tuto._PlayingTuto);
		Assert.Contains("PartyB", Account.Tuto);
	}

	[Fact]
	public void ADoneTutorialComesBackAtLoginAndIsNotPaidAgain()
	{
		AtStage(10, "BossClear");
		Assert.Equal("BossClear", Tuto._PlayingTuto);
		Reward(2, 20000000);
		Assert.True(Harness.RunUntil(() => Account.Tuto.Contains("BossClear"), 5));
		double gold = Player.GetResource(2);

		Restart();
		Assert.Equal(string.Empty, Tuto._PlayingTuto);
		Assert.True(Player.CheckTuto("BossClear"));
		// At login the done tutorial is not paid again: gold stays below the old amount plus
		// 20000000.
		Assert.True(Player.GetResource(2) < gold + 20000000);
	}

	[Fact]
	public void AnUnfinishedTutorialStartsAgainFromItsFirstStep()
	{
		AtStage(9, "Boss");
		Overlay(807);
		Restart();
		// A restart goes back to the first text, 806, not to the 807 step that was reached.
		Assert.True(Shows(806));
	}

	[Fact]
	public void TutorialsWaitForTheStageAndTheOnesTheyFollow()
	{
		// Stage 29 is below the Dungeon's 30, and the others wait on tutorials not yet done, so
		// nothing plays.
		AtStage(29, "Dungeon", "Resurrection", "ResurrectionB", "GachaC");
		Assert.Equal(string.Empty, Tuto._PlayingTuto);
		Assert.False(Tuto._Visible[0].activeSelf);
		Assert.Equal(Player.GetPlaySpeed(), Time.timeScale);
	}

	[Fact]
	public void ATapElsewhereDoesNotMoveAStepThatWaitsForItsButton()
	{
		Harness.NewPlayerToStage(Harness.Tutorials);
		Overlay(781);
		Overlay(782);
		// Step 782 waits for the hero button, so a second overlay tap leaves it unchanged.
		Overlay(782);
		Button("BottomUIMgr Click_Hero", 783);
	}
}
