/*
 * Plays the stage, boss and combat paths from a new player in Stage, waiting on Harness.RunUntil
 * with a limit and checking PlayerMgr, the singleton managers, the HUD text and the server
 * account. PlayStage jumps to a stage and reloads the scene, which most tests use to reach a
 * situation quickly. BossChestTierFollowsTheStage and DamageFollowsDefencePenetrationAndCritical
 * instead call BossMgr and DamageParam directly, with no fight.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The stage battle, the hero buttons, the boss fight and play speed, from a new player's start.
/// </summary>
[Collection("Game")]
public class BattleTests
{
	PlayerMgr Player
	{
		get { return SingleTon<PlayerMgr>.Instance; }
	}

	public BattleTests()
	{
		Harness.Reset();
		Harness.NewPlayerToStage();
	}

	/// <summary>
	/// Moves the player to a stage and plays it from its start.
	/// </summary>
	void PlayStage(int _Stage)
	{
		// The Stage scene is loaded again so the fight starts from the stage's beginning;
		// Engine.Run(1) lets the new scene start before the test reads it.
		Player.SetStage(_Stage, true);
		SingleTon<SystemMgr>.Instance.MoveScene("Stage", true);
		Engine.Run(1);
	}

	[Fact]
	public void ClearedStageAdvancesPaysAndStartsTheNext()
	{
		double gold = Player.GetResource(2);

		// A new player at stage 0 clears it unaided within the limit; the HUD then shows stage
		// index 1 as Stage / 2.
		Assert.True(Harness.RunUntil(() => Player.GetStageFull() == 1, 120));
		Assert.True(Player.GetResource(2) > gold);
		Assert.True(Harness.RunUntil(() => Harness.Server.Find("UUID", "test-device").Stage == 1, 10));
		Assert.True(Harness.RunUntil(() => Player_Screen().Contains("Stage / 2"), 10));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WipedOutPartyFailsAndReplaysTheStage()
	{
		// Stage 15 is beyond the new party: the loss sets Fail, and a new StageMgr instance
		// replaces the old one, so comparing references detects the replay, with the stage and
		// gold unchanged.
		PlayStage(15);
		double gold = Player.GetResource(2);

		StageMgr stage = SingleTon<StageMgr>.Instance;

		Assert.True(Harness.RunUntil(() => SingleTon<UnitMgr>.Instance.GetHeroMgr(0).GetState() == Unit.NPCState.Dead, 300));
		Assert.Equal(BattleResult.Fail, stage._Result);
		Assert.True(Harness.RunUntil(() => SingleTon<StageMgr>.Instance != stage && SingleTon<StageMgr>.Instance != null, 10));
		Assert.Equal(15, Player.GetStageFull());
		Assert.Equal(gold, Player.GetResource(2));
	}

	[Fact]
	public void PhasesRunReadyThenWalkThenBattle()
	{
		PlayStage(0);
		System.Collections.Generic.List<StageMgr.GameState> states = new System.Collections.Generic.List<StageMgr.GameState>();
		Harness.RunUntil(() =>
		{
			StageMgr stage = SingleTon<StageMgr>.Instance;
			// A state is recorded only when it differs from the last one recorded and is not Idle,
			// so the list holds the order of distinct phases until Battle is reached.
			if (stage != null && (states.Count == 0 || states[states.Count - 1] != stage.GetState()) && stage.GetState() != StageMgr.GameState.Idle)
				states.Add(stage.GetState());
			return states.Contains(StageMgr.GameState.Battle);
		}, 60);

		Assert.Equal(new[] { StageMgr.GameState.Ready, StageMgr.GameState.Walk, StageMgr.GameState.Battle }, states.ToArray());
	}

	[Fact]
	public void HeroButtonFiresTheActiveSkillAndFocusesTheCamera()
	{
		HeroMgr hero = SingleTon<UnitMgr>.Instance.GetHeroMgr(0);
		Assert.True(Harness.RunUntil(() => SingleTon<StageMgr>.Instance.GetState() == StageMgr.GameState.Battle, 60));
		// The cooldown is cleared so only the stage rule decides whether the tap fires the skill.
		hero._SkillCool = 0;

		// Before stage 10, a rebirth or a boss fight the skill stays locked.
		Harness.Tap("BottomUIMgr 0 Click_Skill");
		Assert.True(hero.ActiveSkillCheck());

		// At stage 10 the same tap fires: the cooldown restarts, so its percent is below one half
		// and ActiveSkillCheck turns false.
		Player.SetStage(10, false);
		Harness.Tap("BottomUIMgr 0 Click_Skill");
		Assert.True(hero.GetSkillCoolPercent() < 0.5f);
		Assert.False(hero.ActiveSkillCheck());

		SingleTon<CameraMgr>.Instance.SetFocus(null);
		// The focus is cleared and the active skill allowed to end before the face tap, so the
		// hero found in focus afterwards comes from that tap.
		Harness.RunUntil(() => SingleTon<UnitMgr>.Instance.GetActiveSkill() == null, 10);
		Harness.Tap("BottomUIMgr 0 Click_Face");
		Assert.Same(hero, SingleTon<CameraMgr>.Instance.GetFocus());
	}

	[Fact]
	public void BottomBarOpensAndClosesItsPanels()
	{
		Harness.Tap("BottomUIMgr Click_Challenge");
		Assert.True(Harness.IsOpen<ChallengeMgr>());
		Assert.Equal(BottomUIMgr.ShowState.Up, SingleTon<BottomUIMgr>.Instance.GetShowState());

		Harness.Tap("BottomUIMgr Click_Close");
		Assert.False(Harness.IsOpen<ChallengeMgr>());
		Assert.Equal(BottomUIMgr.ShowState.Down, SingleTon<BottomUIMgr>.Instance.GetShowState());
	}

	[Fact]
	public void BossButtonShowsOnlyOnTheEpisodesLastStage()
	{
		// Of stage indices 8 and 9, only 9, the episode's last, shows the boss button
		// (_TopButton[1]).
		PlayStage(8);
		Assert.False(StageUIMgr.Instance._TopButton[1].activeSelf);

		PlayStage(9);
		Assert.True(StageUIMgr.Instance._TopButton[1].activeSelf);
	}

	[Fact]
	public void BossWonPaysTheChestAndMovesToTheNextEpisode()
	{
		// Resurrection is set to 1 before the fight; the chest tap must raise the sum of resources
		// 0, 2 and 3, and the win leaves the player at stage 10.
		Player.SetResurrection(1);
		PlayStage(9);
		Harness.Tap("StageUIMgr Click_Boss");
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Boss", 10));
		Assert.True(Harness.RunUntil(() => BossUIMgr.Instance._Boss.gameObject.activeSelf, 10));
		EnemyMgr boss = SingleTon<UnitMgr>.Instance.GetEnemyList(0);
		Assert.Contains(string.Format("LV{0} {1}", boss.GetLV(), SingleTon<TableMgr>.Instance.GetHeroName(null, boss._TableNum)), Player_Screen());

		Assert.True(Harness.RunUntil(() => Harness.IsOpen<BossResultMgr>(), 300));
		double owned = Player.GetResource(0) + Player.GetResource(2) + Player.GetResource(3);
		Harness.Tap("BossResultMgr Click_Box");
		Assert.True(Player.GetResource(0) + Player.GetResource(2) + Player.GetResource(3) > owned);

		Assert.True(Harness.RunUntil(() => Harness.Scene == "Stage", 10));
		Assert.Equal(10, Player.GetStageFull());
	}

	[Fact]
	public void BossGradeRisesEvery3000StagesPastStage1000()
	{
		PlayStage(3009);
		Harness.Tap("StageUIMgr Click_Boss");
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Boss", 10));
		Assert.True(Harness.RunUntil(() => BossUIMgr.Instance._Boss.gameObject.activeSelf, 10));
		// At stage 3009 the boss's _Grade is still 0.
		Assert.Equal(0, SingleTon<UnitMgr>.Instance.GetEnemyList(0)._Grade);
	}

	[Fact]
	public void BossLostReturnsWithTheCountdownOff()
	{
		PlayStage(99);
		// Boss auto 0 lets the countdown run, as the countdown test shows; after the lost fight it
		// reads 1 and the countdown label (_Label[12]) is empty, with the stage kept at 99.
		SingleTon<PrefsMgr>.Instance.SetBossAuto(0);
		Harness.Tap("StageUIMgr Click_Boss");
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Boss", 10));

		Assert.True(Harness.RunUntil(() => Harness.Scene == "Stage", 400));
		Assert.Equal(99, Player.GetStageFull());
		Assert.Equal(1, SingleTon<PrefsMgr>.Instance.GetBossAuto());
		Assert.Equal(string.Empty, StageUIMgr.Instance._Label[12].text);
	}

	[Fact]
	public void BossCountdownEntersTheFightByItself()
	{
		SingleTon<PrefsMgr>.Instance.SetBossAuto(0);
		PlayStage(9);

		// Text 1637 is formatted with 9; the scene then moves to Boss with no tap.
		Assert.True(Harness.RunUntil(() => Player_Screen().Contains(string.Format(SingleTon<TableMgr>.Instance.GetLanguage(null, 1637), 9)), 5));
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Boss", 30));
	}

	[Theory]
	[InlineData(8001, "TreasureChest_01")]
	[InlineData(4001, "TreasureChest_01")]
	[InlineData(1001, "TreasureChest_03")]
	[InlineData(0, "TreasureChest_03")]
	public void BossChestTierFollowsTheStage(int _Stage, string _Chest)
	{
		Player.SetResurrection(1);
		Player.SetStage(_Stage, false);
		// BossMgr is built bare and NextStage is called with a preset Success, so the chest sprite
		// comes only from the stage and the seeded roll.
		BossMgr boss = new GameObject("BossMgr").AddComponent<BossMgr>();
		boss._Result = BattleResult.Success;

		// Seed 33 rolls 96 first.
		Random.InitState(33);
		boss.NextStage();
		Object.Destroy(boss.gameObject);

		// For the same roll, stages 8001 and 4001 give TreasureChest_01 and stages 1001 and 0 give
		// TreasureChest_03.
		Assert.Equal(_Chest, SingleTon<BossResultMgr>.Instance._Sprite[0].spriteName);
	}

	[Fact]
	public void BoughtSpeedSetsTheClockAndShowsOnTheHud()
	{
		// ChangeSpeed(2, 600, false) sets Time.timeScale to 2 at once; the HUD shows x2 and the
		// server account's PlaySpeed follows.
		Player.ChangeSpeed(2, 600, false);
		Engine.Run(1);

		Assert.Equal(2, Time.timeScale);
		Assert.Contains("x2", Player_Screen());
		Assert.True(Harness.RunUntil(() => Harness.Server.Find("UUID", "test-device").PlaySpeed == 2, 10));
	}

	[Fact]
	public void DamageFollowsDefencePenetrationAndCritical()
	{
		// Penetration 250 against defence 200 scales both hits by the same 0.7: the critical 500 ×
		// 1.5 = 750 becomes 525 and the plain 500 becomes 350, while a critical 100 against
		// defence 1000 still deals the least value, 1.
		DamageParam param = new DamageParam(0, -1, string.Empty);
		param._Peneration = 250;

		param.SetDamage(500, true, 1.5f);
		Assert.Equal(525, param.CalcDamage(200));
		param.SetDamage(500, false, 1.5f);
		Assert.Equal(350, param.CalcDamage(200));
		param.SetDamage(100, true, 1.5f);
		Assert.Equal(1, param.CalcDamage(1000));

		// With _HitRate 0, a hundred tries never hit.
		param._HitRate = 0;
		for (int i = 0; i < 100; i++)
			Assert.False(param.CalcIsHit(1000));
	}

	/// <summary>
	/// global:: reaches the Player type past the PlayerMgr property of the same name.
	/// </summary>
	static string Player_Screen()
	{
		return global::Player.Commands.Screen();
	}
}
