/*
 * Runs a battle as a small state machine over UnitMgr's heroes and enemies. ReadyStart, WalkStart
 * and BattleStart set the state and give each unit its order; FixedUpdate then polls the matching
 * check every physics step until the units settle, sets the state back to Idle and calls
 * CheckPhase to advance _Phase. Idle is never polled, so the flow waits for a caller to start the
 * next step.
 */
using UnityEngine;

public class BattleMgr<T> : SingleTon<T>
{
	public enum GameState{
				Idle = 0,	
				Ready,
				Walk,
				Battle,		
	}

	protected int[,]			_ZoneNum;

	protected Vector3[,]		_ZonePosition;
	protected Vector3[]			_ZoneRotation;

	/// <summary>
	/// Both start as {-1, -1}; WalkStart indexes _ZonePosition with _NextPosition, so it must hold
	/// valid grid indices before that call.
	/// </summary>
	protected int[]				_PrevPosition = new int[]{-1, -1};
	protected int[]				_NextPosition = new int[]{-1, -1};
	protected int				_Way;
	public int					_Phase;
	public BattleResult			_Result;

	private bool				_PhaseCheck;
	private int					_PhaseTemp = 0;
	private GameState			_GameState;

	/// <summary>
	/// Each hero is placed at the GetHeroPosition offset plus the zone's base position and faces
	/// _ZoneRotation[_Way]. HP is set up only after every hero is placed, and only for heroes whose
	/// _TableNum is zero or above; focusing the camera needs a hero at index 0.
	/// </summary>
	protected virtual void		SetHero(int _PositionX, int _PositionY)
	{
		SingleTon<UnitMgr>.Instance.SetHeroPosition();
		for(int ii = 0; ii < SingleTon<UnitMgr>.Instance.GetHeroMgrCnt(); ii++)
		{
			Vector3 Pos = SingleTon<UnitMgr>.Instance.GetHeroPosition();

			Pos += _ZonePosition[_PositionX, _PositionY];

			SingleTon<UnitMgr>.Instance.GetHeroMgr(ii).transform.position = Pos;
			SingleTon<UnitMgr>.Instance.GetHeroMgr(ii).transform.localRotation = Quaternion.Euler(_ZoneRotation[_Way]);

			SingleTon<UnitMgr>.Instance.GetHeroMgr(ii).SetHero(ii);

		}
		for(int ii = 0; ii < SingleTon<UnitMgr>.Instance.GetHeroMgrCnt(); ii++)
			if(SingleTon<UnitMgr>.Instance.GetHeroMgr(ii)._TableNum >= 0)
				SingleTon<UnitMgr>.Instance.GetHeroMgr(ii).InitHP();

		SingleTon<CameraMgr>.Instance.SetFocus( SingleTon<UnitMgr>.Instance.GetHeroMgr(0) );
	}

	public void SetState(GameState _State)
	{
		_GameState = _State;
	}

	public GameState GetState()
	{
		return _GameState;
	}

	private void FixedUpdate()
	{
		switch (_GameState) {
			case GameState.Ready:		ReadyCheck();	break;
			case GameState.Walk:		WalkCheck();	break;
			case GameState.Battle:		BattleCheck();	break;			
		}
	}

	public virtual void CheckPhase()
	{
		_Phase++;
	}

	public void ReadyStart()
	{
		SetState(GameState.Ready);
		for (int ii = 0; ii < SingleTon<UnitMgr>.Instance.GetHeroListCnt(); ii++)
			SingleTon<UnitMgr>.Instance.GetHeroList(ii).ReadyStart();
	}
	
	/// <summary>
	/// The state stays Ready while any hero is not yet Idle; with no heroes the check passes at
	/// once.
	/// </summary>
	private void ReadyCheck()
	{
		bool check = true;	
		for (int ii = 0; ii < SingleTon<UnitMgr>.Instance.GetHeroListCnt(); ii++)
			if(SingleTon<UnitMgr>.Instance.GetHeroList(ii).GetState() != Unit.NPCState.Idle)
				check =false;
		
		if(check) {
			SetState (GameState.Idle);	
			CheckPhase();
		}
	}			
			
	public void WalkStart()
	{
		SetState(GameState.Walk);
		SingleTon<UnitMgr>.Instance.SetHeroPosition();
		for(int ii = 0; ii < SingleTon<UnitMgr>.Instance.GetHeroListCnt(); ii++)
		{
			Vector3 Pos = SingleTon<UnitMgr>.Instance.GetHeroPosition();
				
			Pos +=_ZonePosition[_NextPosition[0], _NextPosition[1]];
						
			SingleTon<UnitMgr>.Instance.GetHeroList(ii).WalkStart(Pos);
		}			
	}
	
	private void WalkCheck()
	{
		bool check = true;
		for (int ii = 0; ii < SingleTon<UnitMgr>.Instance.GetHeroListCnt(); ii++)
			if(SingleTon<UnitMgr>.Instance.GetHeroList(ii).GetState() != Unit.NPCState.Idle)
				check =false;
		if(check) {
			SetState (GameState.Idle);	
			CheckPhase();
		}
	}
			
	public void BattleStart()
	{
		SetState(GameState.Battle);	
		for (int ii = 0; ii < SingleTon<UnitMgr>.Instance.GetEnemyListCnt(); ii++)
			SingleTon<UnitMgr>.Instance.GetEnemyList(ii).BattleStart();
		for (int ii = 0; ii < SingleTon<UnitMgr>.Instance.GetHeroListCnt(); ii++)
			SingleTon<UnitMgr>.Instance.GetHeroList(ii).BattleStart();		
	}
			
	/// <summary>
	/// Each hero faces two tests: check needs every hero Idle, and result needs every hero Dead. A
	/// mix of dead and idle heroes meets neither test, so the state stays Battle. With an empty
	/// hero list, check is forced false while result stays true, so the battle counts as failed.
	/// </summary>
	private void BattleCheck()
	{
		bool check = true;
		bool result = true;
		if (SingleTon<UnitMgr>.Instance.GetHeroListCnt() > 0)
		{
			for (int ii = 0; ii < SingleTon<UnitMgr>.Instance.GetHeroListCnt(); ii++)
			{
				if(SingleTon<UnitMgr>.Instance.GetHeroList(ii).GetState() != Unit.NPCState.Idle)
					check =false;
				if(SingleTon<UnitMgr>.Instance.GetHeroList(ii).GetState() != Unit.NPCState.Dead)
					result = false;
			}
		}
		else
		{
			check = false;
		}

		if(check) {
			SetState (GameState.Idle);	
			CheckPhase();
		}
		if(result)
		{
			SetState (GameState.Idle);	
			_Result = BattleResult.Fail;
			// Invoke runs the method named NextStage on this component after 2 seconds; the state
			// is already Idle, so this poll does not fire again.
			Invoke("NextStage", 2f);
		}
	}
}
