using UnityEngine;

/// <summary>
/// The colosseum battle against the selected opponent's party: the player's colosseum heroes
/// (ColosseumHeroMgr) walk up to the opponent's (ColosseumEnemyMgr) and fight until one side is
/// down. A win adds the opponent's win point to the score and a loss takes it off (not below 0);
/// the server is told (UpdateColosseum, whose answer gives the rank), the result is shown and the
/// game returns to the stage.
/// </summary>
public class ColosseumMgr : BattleMgr<ColosseumMgr>
{
	// The opponents stand side by side, this far apart, facing the heroes.
	private const float			_EnemySpace = 1.5f;
	// Seconds the result stays up before the stage comes back.
	private const float			_ResultTime = 3f;

	private void Start()
	{
		// One zone: the heroes start at [0, 0] and walk to [0, 1], before the opponents at the origin.
		_ZoneNum = new int[1, 1];
		_ZonePosition = new Vector3[1, 2];
		_ZoneRotation = new Vector3[1];
		_ZonePosition[0, 0] = new Vector3(0, 0, 11);
		_ZonePosition[0, 1] = new Vector3(0, 0, 6);
		_ZoneRotation[0] = new Vector3(0, 180f, 0);
		_NextPosition[0] = 0;
		_NextPosition[1] = 1;
		_Way = 0;

		SingleTon<PlayerMgr>.Instance.CheckColosseumTeamColor();
		SetHero(0, 0);
		SetEnemy();

		Time.timeScale = SingleTon<PlayerMgr>.Instance.GetPlaySpeed();

		SingleTon<BottomUIMgr>.Instance.Show();
		// The phase chain starts only after the face fade ends.
		MonoSingleton<InGameUIMgr>.Instance.FadeHide(0.3f, CheckPhase);
	}

	/// <summary>
	/// Puts the opponent's hero of each party slot in the enemy slot of the same number; an empty
	/// slot stays hidden.
	/// </summary>
	private void SetEnemy()
	{
		int _Selected = SingleTon<OpponentMgr>.Instance._Selected;

		for(int ii = 0; ii < SingleTon<UnitMgr>.Instance._EnemyMgr.Length; ii++)
		{
			EnemyMgr _Enemy = SingleTon<UnitMgr>.Instance.GetEnemyMgr(ii);
			int _HeroIDX = SingleTon<OpponentMgr>.Instance.GetHeroIDX(_Selected, ii);

			if(_HeroIDX < 0)
			{
				_Enemy.gameObject.SetActive(false);
				continue;
			}

			_Enemy._SlotNum = ii;
			_Enemy.transform.position = new Vector3((ii - 1.5f) * _EnemySpace, 0, 0);
			_Enemy.transform.localRotation = Quaternion.Euler(Vector3.zero);
			_Enemy.SetEnemy(_HeroIDX);
			_Enemy.InitHP();
		}
	}

	public override void CheckPhase()
	{
		base.CheckPhase();

		switch(_Phase)
		{
		case 1:
			ReadyStart();
			break;
		case 2:
			WalkStart();
			break;
		case 3:
			BattleStart();
			break;
		case 4:
			_Result = BattleResult.Success;
			Invoke("NextStage", 2f);
			break;
		}
	}

	/// <summary>
	/// Called by name when the match is won or lost.
	/// </summary>
	public void NextStage()
	{
		int _Point = SingleTon<OpponentMgr>.Instance.GetWinPoint(SingleTon<OpponentMgr>.Instance._Selected);
		int _Score = SingleTon<PlayerMgr>.Instance.GetColosseumScore();

		if(_Result == BattleResult.Success)
		{
			SingleTon<PlayerMgr>.Instance.SetColosseumWin(SingleTon<PlayerMgr>.Instance.GetColosseumWin() + 1);
			SingleTon<PlayerMgr>.Instance.SetColosseumScore(_Score + _Point);
		}
		else
		{
			SingleTon<PlayerMgr>.Instance.SetColosseumScore(Mathf.Max(0, _Score - _Point));
		}

		SingleTon<NetworkMgr>.Instance.UpdateColosseum();
		SingleTon<ColosseumResultMgr>.Instance.Show(_Result == BattleResult.Success);

		Invoke("ResultEnd", _ResultTime);
	}

	private void ResultEnd()
	{
		SingleTon<ColosseumResultMgr>.Instance.Close();
		// The scene change waits for the face fade to finish.
		MonoSingleton<InGameUIMgr>.Instance.FadeShow(0.3f, MoveStageScene);
	}

	public void MoveStageScene()
	{
		SingleTon<SystemMgr>.Instance.MoveScene("Stage", false);
	}
}
