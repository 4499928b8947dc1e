using UnityEngine;

/// <summary>
/// The stage battle: the zones of the stage map, its waves of enemies and the phases that walk the
/// party from zone to zone; a won or lost stage moves on through NextStage.
/// </summary>
public class StageMgr : BattleMgr<StageMgr>
{
	// The stage map is a straight road of zones, one a wave and the first where the party starts.
	private const int			_ZoneCnt = 4;
	// The distance between two zones along the road.
	private const float			_ZoneGap = 12f;
	// How far ahead of the party's place in a zone its enemies stand.
	private const float			_EnemyGap = 7f;
	// The enemies of a wave stand side by side, this far apart.
	private const float			_EnemySpace = 1.5f;

	private int					_WaveCnt;

	private void Start()
	{
		// Zone n: the party's place [n, 0] and its enemies' place [n, 1]; the road runs one way.
		_ZoneNum = new int[_ZoneCnt, 2];
		_ZonePosition = new Vector3[_ZoneCnt, 2];
		_ZoneRotation = new Vector3[1];
		SetZonePosition();

		_Way = 0;
		_WaveCnt = Mathf.Min(SingleTon<TableMgr>.Instance.GetStageWaveCount(SingleTon<PlayerMgr>.Instance.GetStageFull()), _ZoneCnt - 1);

		// The enemy slots wait hidden until a wave takes them.
		for(int ii = 0; ii < SingleTon<UnitMgr>.Instance._EnemyMgr.Length; ii++)
		{
			SingleTon<UnitMgr>.Instance.GetEnemyMgr(ii).gameObject.SetActive(false);
		}

		SetHero(0, 0);

		SingleTon<BottomUIMgr>.Instance.Show();

		// Time stands still while a tutorial shows (its party step plays the stage again).
		Time.timeScale = (SingleTon<TutorialMgr>.Instance._Visible[0].activeSelf ? 0 : SingleTon<PlayerMgr>.Instance.GetPlaySpeed());

		// The phase chain starts only after the face fade ends.
		MonoSingleton<InGameUIMgr>.Instance.FadeHide(0.3f, CheckPhase);
	}

	/// <summary>
	/// Starts the tutorial the player has reached, in the order they chain: each starts only when
	/// it is not done and the one it follows is, one at a time. The boss button shows on the
	/// episode's last stage, a best stage past it means the first boss is beaten, the challenge
	/// list opens the dungeons at stage 30 and the raids at 40, and the rebirth once it pays.
	/// </summary>
	private void CheckTutorial()
	{
		TutorialMgr _Tutorial = SingleTon<TutorialMgr>.Instance;
		int _Best = SingleTon<PlayerMgr>.Instance.GetAchievementValue((int)E_Achievement.Stage, 7);

		_Tutorial.CheckFairy();
		_Tutorial.CheckParty();
		_Tutorial.CheckLvUp();

		if(SingleTon<PlayerMgr>.Instance.GetStageInEpisode() == 9)
			_Tutorial.CheckBoss();

		if(_Best >= 10)
		{
			_Tutorial.CheckBossClear();
			_Tutorial.CheckGachaA();
			_Tutorial.CheckPartyB();
		}

		if(_Best >= 30)
			_Tutorial.CheckDungeon();

		if(_Best >= 40)
			_Tutorial.CheckRaid();

		if(SingleTon<PlayerMgr>.Instance.GetEnableResurrection())
			_Tutorial.CheckResurrection();

		_Tutorial.CheckResurrectionB();
		_Tutorial.CheckGachaC();
	}

	private void SetZonePosition()
	{
		for(int ii = 0; ii < _ZoneCnt; ii++)
		{
			_ZoneNum[ii, 0] = ii;
			_ZoneNum[ii, 1] = ii;
			_ZonePosition[ii, 0] = new Vector3(0, 0, -_ZoneGap * ii);
			_ZonePosition[ii, 1] = new Vector3(0, 0, -_ZoneGap * ii - _EnemyGap);
		}
		_ZoneRotation[0] = new Vector3(0, 180f, 0);
	}

	/// <summary>
	/// Phase 1 readies the party; then for each wave a walk to its zone and the battle with its
	/// enemies; after the last wave the stage is won.
	/// </summary>
	public override void CheckPhase()
	{
		base.CheckPhase();

		if(_Phase == 1)
		{
			// After the fade: a login's welcome back is up by then, and a tutorial's popup, which
			// shares OneButtonMgr with it, comes after it.
			CheckTutorial();
			ReadyStart();
			return;
		}

		int _Step = _Phase - 2;
		int _Wave = _Step / 2;

		if(_Wave < _WaveCnt)
		{
			if(_Step % 2 == 0)
			{
				_PrevPosition[0] = _NextPosition[0];
				_PrevPosition[1] = _NextPosition[1];
				_NextPosition[0] = _Wave + 1;
				_NextPosition[1] = 0;
				WalkStart();
			}
			else
			{
				SetEnemy(_Wave);
				BattleStart();
			}
		}
		else if(_Wave == _WaveCnt && _Step % 2 == 0)
		{
			_Result = BattleResult.Success;
			// Waits 2 seconds before paying and moving on, as a loss does.
			Invoke("NextStage", 2f);
		}
	}

	/// <summary>
	/// Puts the wave's enemies of the stage table in the enemy slots, side by side at the enemies'
	/// place of the zone, facing the party, at full health.
	/// </summary>
	private void SetEnemy(int _Wave)
	{
		int _Stage = SingleTon<PlayerMgr>.Instance.GetStageFull();
		int _Cnt = Mathf.Min(SingleTon<TableMgr>.Instance.GetStageEnemyCount(_Stage, _Wave), SingleTon<UnitMgr>.Instance._EnemyMgr.Length);

		for(int ii = 0; ii < _Cnt; ii++)
		{
			EnemyMgr _Enemy = SingleTon<UnitMgr>.Instance.GetEnemyMgr(ii);

			_Enemy.transform.position = _ZonePosition[_Wave + 1, 1] + new Vector3((ii - (_Cnt - 1) * 0.5f) * _EnemySpace, 0, 0);
			_Enemy.transform.localRotation = Quaternion.Euler(_ZoneRotation[_Way] + new Vector3(0, 180f, 0));

			_Enemy.SetEnemy(SingleTon<TableMgr>.Instance.GetStageEnemy(_Stage, _Wave, ii));
			_Enemy.InitHP();
		}
	}

	/// <summary>
	/// Called by name when the stage is won or lost. A win pays the stage's gold and experience,
	/// counts a cleared stage (achievement and event type 1) and moves on to the next stage, except
	/// on the episode's boss stage, which only the boss fight passes: there the stage is played
	/// again while the boss button waits. A loss plays the stage again without reward.
	/// </summary>
	public void NextStage()
	{
		if(_Result == BattleResult.Success)
		{
			int _Stage = SingleTon<PlayerMgr>.Instance.GetStageFull();

			double _Gold = System.Math.Floor(SingleTon<TableMgr>.Instance.GetStageGold(_Stage) * (1 + GetCombatGoldRate()));
			SingleTon<PlayerMgr>.Instance.AddResource((int)E_Resource.Gold, _Gold, true);
			SingleTon<PlayerMgr>.Instance.AddEXP(SingleTon<TableMgr>.Instance.GetStageExp(_Stage));

			SingleTon<PlayerMgr>.Instance.AddAchievementValue(1, 1, false);
			SingleTon<PlayerMgr>.Instance.AddEventValue(1, 1, false);

			if(SingleTon<PlayerMgr>.Instance.GetStageInEpisode() != 9)
			{
				SingleTon<PlayerMgr>.Instance.SetStage(_Stage + 1, true);
			}
		}

		// The scene change waits for the face fade to finish.
		MonoSingleton<InGameUIMgr>.Instance.FadeShow(0.3f, MoveStageScene);
	}

	/// <summary>
	/// What the combat gold buffs add, as a rate: the player skills, the party effects and the
	/// passive skills of the party's heroes.
	/// </summary>
	private double GetCombatGoldRate()
	{
		float _Value = SingleTon<PlayerMgr>.Instance.GetPlayerSkillBuff(AbilityType.AddGetCombatGoldRate);
		bool _Party = false;

		for(int ii = 0; ii < SingleTon<UnitMgr>.Instance.GetHeroMgrCnt(); ii++)
		{
			HeroMgr _Hero = SingleTon<UnitMgr>.Instance.GetHeroMgr(ii);

			if(_Hero._TableNum < 0)
				continue;

			_Value += _Hero.GetTotalBuffAbilityValue(AbilityType.AddGetCombatGoldRate, GetBuffAbilityFlag.PassiveSkill);

			// The party effects belong to the party, so they count once.
			if(!_Party)
			{
				_Value += _Hero.GetTotalBuffAbilityValue(AbilityType.AddGetCombatGoldRate, GetBuffAbilityFlag.PartyEffect);
				_Party = true;
			}
		}

		return _Value / 1000f;
	}

	/// <summary>
	/// Reloads the stage scene, so the stage now reached is played.
	/// </summary>
	public void MoveStageScene()
	{
		SingleTon<SystemMgr>.Instance.MoveScene("Stage", false);
	}
}
