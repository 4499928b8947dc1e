using UnityEngine;

/// <summary>
/// The battle of a content scene (dungeon, raid, tower, event): the party gets ready, walks to
/// the place of the battle and fights the enemies the content names there. A won or lost battle
/// moves on through the subclass's NextStage, which is called by name.
/// </summary>
public class ContentBattleMgr<T> : BattleMgr<T>
{
	// How far the party walks to a battle.
	protected const float		_ZoneGap = 12f;
	// How far beyond the party's place its enemies stand, side by side this far apart.
	private const float			_EnemyGap = 7f;
	private const float			_EnemySpace = 1.5f;

	protected virtual void Start()
	{
		// One zone: the party's place [0, 0] and the place of the battle [0, 1].
		_ZoneNum = new int[1, 2];
		_ZonePosition = new Vector3[1, 2];
		_ZoneRotation = new Vector3[] { new Vector3(0, 180f, 0) };
		_ZonePosition[0, 1] = new Vector3(0, 0, -_ZoneGap);
		_NextPosition[0] = 0;
		_NextPosition[1] = 1;
		_Way = 0;

		// The enemy slots wait hidden until the battle takes them.
		for(int ii = 0; ii < SingleTon<UnitMgr>.Instance._EnemyMgr.Length; ii++)
		{
			SingleTon<UnitMgr>.Instance.GetEnemyMgr(ii).gameObject.SetActive(false);
		}

		SetHero(0, 0);

		Time.timeScale = SingleTon<PlayerMgr>.Instance.GetPlaySpeed();

		SingleTon<BottomUIMgr>.Instance.Show();
		// The phase chain starts only after the face fade ends.
		MonoSingleton<InGameUIMgr>.Instance.FadeHide(0.3f, CheckPhase);
	}

	/// <summary>
	/// The enemies of the battle, unit IDs.
	/// </summary>
	protected virtual int[] GetEnemy()
	{
		return new int[0];
	}

	/// <summary>
	/// Phase 1 readies the party, 2 walks it to the battle, 3 sets the enemies and fights, 4 wins.
	/// </summary>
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
			SetEnemy(GetEnemy());
			BattleStart();
			break;
		case 4:
			_Result = BattleResult.Success;
			// Waits 2 seconds before moving on, as a loss does.
			Invoke("NextStage", 2f);
			break;
		}
	}

	/// <summary>
	/// Puts the enemies in the enemy slots, side by side beyond the place of the battle, facing the
	/// party, at full health.
	/// </summary>
	private void SetEnemy(int[] _Enemies)
	{
		int _Cnt = Mathf.Min(_Enemies.Length, SingleTon<UnitMgr>.Instance._EnemyMgr.Length);

		for(int ii = 0; ii < _Cnt; ii++)
		{
			EnemyMgr _Enemy = SingleTon<UnitMgr>.Instance.GetEnemyMgr(ii);

			_Enemy.transform.position = _ZonePosition[0, 1] + new Vector3((ii - (_Cnt - 1) * 0.5f) * _EnemySpace, 0, -_EnemyGap);
			_Enemy.transform.localRotation = Quaternion.Euler(_ZoneRotation[_Way] + new Vector3(0, 180f, 0));

			_Enemy.SetEnemy(_Enemies[ii]);
			_Enemy.InitHP();
		}
	}

	/// <summary>
	/// Goes back to the stage screen once the face fade ends; the result popups call it when
	/// they close.
	/// </summary>
	public void Next()
	{
		MonoSingleton<InGameUIMgr>.Instance.FadeShow(0.3f, MoveStageScene);
	}

	public void MoveStageScene()
	{
		SingleTon<SystemMgr>.Instance.MoveScene("Stage", false);
	}
}
