using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The common base of heroes and enemies: table stats, HP, buffs, skill cooldowns and the battle
/// state. A unit finds a target, walks to it, attacks, uses skills, takes damage and dies.
/// SetStatus is not here: heroes declare it public and enemies protected.
/// </summary>
public class Unit : MonoBehaviour
{
	public enum NPCState{
				Idle = 0,
				Ready,
				Walk,
				Find,
				Attack,
				Skill,
				ActiveSkill,
				Dead,
	}

	// Number of AbilityType values; _ActiveBuff and _PassiveBuff are indexed by (int)AbilityType.
	protected static readonly int	_AbilityCnt = System.Enum.GetValues(typeof(AbilityType)).Length;

	// One passive buff row for each of a unit's skill slots (GetSkillID(_TableNum, 0..4)).
	protected const int			_SkillSlotCnt = 5;

	// The damage labels (Prefab/effect/damageeffect n): a hit dealt by a hero, normal or critical;
	// a hit dealt by an enemy, normal or critical; a heal; a miss; a buff.
	protected const int			_LabelHeroHit = 0;
	protected const int			_LabelHeroCritical = 1;
	protected const int			_LabelEnemyHit = 2;
	protected const int			_LabelEnemyCritical = 3;
	protected const int			_LabelHeal = 4;
	protected const int			_LabelMiss = 5;
	protected const int			_LabelBuff = 6;

	// The text of a missed hit.
	protected const int			_MissText = 3400;

	// An attack or skill lands this far into its clip (a part of the clip's length).
	protected const float		_HitMoment = 0.5f;
	// The length of a clip the model does not have, in seconds.
	protected const float		_DefaultClipLength = 1f;
	// Seconds a dead unit stays on the field before it is hidden.
	protected const float		_HideDelay = 1.5f;
	// How close a walk must come to its end to have arrived.
	protected const float		_ArriveDistance = 0.05f;
	// The camera shakes this long on a critical hit and on an active skill's hit.
	protected const float		_ShakeTime = 0.2f;

	[HideInInspector]
	public NavMeshAgent			_Agent;
	[HideInInspector]
	public Animation			_Animation;
	[HideInInspector]
	public GameObject			_Obj;

	public int					_SlotNum;
	public int					_TableNum = -1;

	public int					_LV;
	public int					_Grade;
	public int					_Awaken;
	public int					_Race;
	public int					_Type;

	public int					_SkillID = -1;
	public int					_AutoSkillID = -1;
	public double				_SkillCool;
	public double				_AutoSkillCool;

	public double				_ATK;
	public double				_DEF;
	public double				_MaxHP;
	public double				_RemainHP;
	// HP added on top of the max HP while the battle runs (an HP buff); cleared with the active buffs.
	public double				_AddedHP;

	public float				_Range;
	public float				_Critical;
	public int					_CriticalAtk;
	public float				_Peneration;
	public double				_HitRate;
	public float				_Avoid;

	public float[]				_ActiveBuff = new float[_AbilityCnt];
	public float[,]				_PassiveBuff = new float[_SkillSlotCnt, _AbilityCnt];

	protected NPCState			_State = NPCState.Idle;

	// The action under way (Ready, Attack, Skill, ActiveSkill): when it ends, when its hit lands,
	// whether it has landed, and the skill it uses (-1 for an attack).
	protected float				_ActionEnd;
	protected float				_HitTime;
	protected bool				_Hit;
	protected int				_ActionSkill = -1;

	// Counts the resets of the active buffs, so a buff that runs out after a reset takes nothing off.
	private int					_BuffReset;

	protected virtual void Awake()
	{
		// The unit moves by the agent on its own object, as the unit prefab carries one.
		if(_Agent == null)
			_Agent = GetComponent<NavMeshAgent>();
		if(_Agent == null)
			_Agent = gameObject.AddComponent<NavMeshAgent>();
	}

	/// <summary>
	/// Runs the state: a ready clip and a walk end in Idle, a search walks on to its target, an
	/// attack or skill lands its hit and then decides again (BattleStart).
	/// </summary>
	protected virtual void Update()
	{
		switch(_State)
		{
		case NPCState.Ready:
			if(Time.time >= _ActionEnd)
				IdleStart();
			break;
		case NPCState.Walk:
			if(_Agent == null || _Agent.remainingDistance <= _ArriveDistance)
			{
				StopMove();
				IdleStart();
			}
			break;
		case NPCState.Find:
			FindUpdate();
			break;
		case NPCState.Attack:
		case NPCState.Skill:
		case NPCState.ActiveSkill:
			ActionUpdate();
			break;
		}
	}

	#region State
	public NPCState GetState()
	{
		return _State;
	}

	protected void SetState(NPCState _State)
	{
		this._State = _State;
	}

	protected void IdleStart()
	{
		SetState(NPCState.Idle);
		PlayAnimation("Idle");
	}

	/// <summary>
	/// The battle decision of each unit kind: skills, attack, or else search for a target. Here
	/// the auto skill when its cooldown is over, an attack when the target is in range, else a
	/// search.
	/// </summary>
	public virtual void BattleStart()
	{
		if(_State == NPCState.Dead)
			return;

		if(AutoSkillCheck())
		{
			AutoSkillStart();
		}
		else if(AttackCheck())
		{
			AttackStart();
		}
		else
		{
			FindStart();
		}
	}

	/// <summary>
	/// Takes the nearest live target and walks to it; with none left the unit stands Idle.
	/// </summary>
	public void FindStart()
	{
		Unit _Target = FindTarget();
		SetTarget(_Target);

		if(_Target == null)
		{
			StopMove();
			IdleStart();
			return;
		}

		SetState(NPCState.Find);
		PlayAnimation("Walk");
		MoveTo(_Target.transform.position, _Range * 0.9f);
	}

	private void FindUpdate()
	{
		Unit _Target = GetTarget();

		// The target died on the way: another one is taken.
		if(!IsAlive(_Target))
		{
			FindStart();
			return;
		}

		if(InRange(_Target))
		{
			StopMove();
			BattleStart();
			return;
		}

		// The target moves too, so the walk follows it.
		MoveTo(_Target.transform.position, _Range * 0.9f);
	}

	/// <summary>
	/// True when the target is within _Range; a unit without a live target takes the nearest.
	/// </summary>
	public bool AttackCheck()
	{
		Unit _Target = GetTarget();

		if(!IsAlive(_Target))
		{
			_Target = FindTarget();
			SetTarget(_Target);
		}

		return _Target != null && InRange(_Target);
	}

	/// <summary>
	/// Plays "Attack"; the hit lands halfway through the clip and the unit decides again at its end.
	/// </summary>
	public void AttackStart()
	{
		SetState(NPCState.Attack);
		StopMove();
		LookAt(GetTarget());
		BeginAction(PlayAnimation("Attack"), -1);
	}

	/// <summary>
	/// The auto skill is ready when it has one, its cooldown is over, the unit is alive, opponents
	/// remain and the skill has its target: one enemy within range, or someone hurt to heal.
	/// </summary>
	public bool AutoSkillCheck()
	{
		if( (_AutoSkillID < 0)
		   || (_State == NPCState.Dead)
		   || (GetRemainHP() <= 0)
		   || (_AutoSkillCool > SingleTon<SystemMgr>.Instance.GetTimestamp()) )
			return false;

		return HasSkillTarget(_AutoSkillID);
	}

	public void AutoSkillStart()
	{
		SetState(NPCState.Skill);
		StopMove();
		ApplyAutoSkillCool();
		LookAt(GetTarget());
		BeginAction(PlayAnimation("Skill"), _AutoSkillID);
		SingleTon<EffectMgr>.Instance.CreateSkillEffect(transform, _AutoSkillID);
	}

	/// <summary>
	/// Plays the active skill at once, whatever the unit was doing. The caller has made this unit
	/// UnitMgr's active skill; it is given back (SetActiveSkill(null)) when the skill ends or the
	/// unit dies.
	/// </summary>
	public void ActiveSkillStart()
	{
		if(_SkillID < 0 || _State == NPCState.Dead)
		{
			EndActiveSkill();
			return;
		}

		SetState(NPCState.ActiveSkill);
		StopMove();
		ApplySkillCool();

		if(SingleTon<TableMgr>.Instance.GetSkillTarget(_SkillID) == 3 && !IsAlive(GetTarget()))
			SetTarget(FindTarget());

		LookAt(GetTarget());
		BeginAction(PlayAnimation("ActiveSkill"), _SkillID);
		SingleTon<EffectMgr>.Instance.CreateSkillEffect(transform, _SkillID);
	}

	/// <summary>
	/// At 0 HP: the unit dies where it stands, gives back the active skill it plays and is hidden
	/// a moment later. The kinds of unit leave UnitMgr's list.
	/// </summary>
	protected virtual void Dead()
	{
		SetState(NPCState.Dead);
		_RemainHP = 0;
		StopMove();

		EndActiveSkill();

		PlayAnimation("Die");
		SingleTon<EffectMgr>.Instance.CreateDieEffect(transform);

		Invoke("Hide", _HideDelay);
	}

	private void Hide()
	{
		gameObject.SetActive(false);
	}

	private void BeginAction(float _Length, int _Skill)
	{
		_ActionSkill = _Skill;
		_ActionEnd = Time.time + _Length;
		_HitTime = Time.time + _Length * _HitMoment;
		_Hit = false;
	}

	private void ActionUpdate()
	{
		// An attack whose target died before the hit finds another target at once.
		if(_State == NPCState.Attack && !_Hit && !IsAlive(GetTarget()))
		{
			BattleStart();
			return;
		}

		if(!_Hit && Time.time >= _HitTime)
		{
			_Hit = true;

			if(_State == NPCState.Attack)
				AttackHit();
			else
				UseSkill(_ActionSkill);

			// The hit may have ended the battle for this unit.
			if(_State == NPCState.Dead)
				return;
		}

		if(Time.time >= _ActionEnd)
		{
			if(_State == NPCState.ActiveSkill)
				EndActiveSkill();

			BattleStart();
		}
	}

	private void EndActiveSkill()
	{
		if(SingleTon<UnitMgr>.Instance != null && SingleTon<UnitMgr>.Instance.GetActiveSkill() == this)
			SingleTon<UnitMgr>.Instance.SetActiveSkill(null);
	}
	#endregion
	#region Target
	/// <summary>
	/// The unit this one fights: a hero's _Enemy, an enemy's _Hero.
	/// </summary>
	protected virtual Unit GetTarget()
	{
		return null;
	}

	protected virtual void SetTarget(Unit _Target)
	{
	}

	/// <summary>
	/// The nearest live opponent, or null.
	/// </summary>
	protected virtual Unit FindTarget()
	{
		return null;
	}

	/// <summary>
	/// The live units of this unit's side, itself included.
	/// </summary>
	protected virtual List<Unit> GetAllies()
	{
		return new List<Unit>();
	}

	/// <summary>
	/// The live units of the other side.
	/// </summary>
	protected virtual List<Unit> GetOpponents()
	{
		return new List<Unit>();
	}

	/// <summary>
	/// The label of a hit this unit deals.
	/// </summary>
	protected virtual int GetHitLabel(bool _IsCritical)
	{
		return (_IsCritical ? _LabelEnemyCritical : _LabelEnemyHit);
	}

	public static bool IsAlive(Unit _Unit)
	{
		return _Unit != null && _Unit.GetState() != NPCState.Dead && _Unit.GetRemainHP() > 0;
	}

	protected bool InRange(Unit _Target)
	{
		return Vector3.Distance(transform.position, _Target.transform.position) <= _Range + 0.01f;
	}

	private void LookAt(Unit _Target)
	{
		if(_Target == null || _Target == this)
			return;

		Vector3 _Direction = _Target.transform.position - transform.position;
		_Direction.y = 0;

		if(_Direction.sqrMagnitude > 0.0001f)
			transform.LookAt(transform.position + _Direction);
	}

	/// <summary>
	/// Whether the skill has something to work on: one enemy in range, an opponent at all for
	/// every enemy, someone hurt for a heal, and opponents left for a buff.
	/// </summary>
	private bool HasSkillTarget(int _ID)
	{
		if(FindTarget() == null)
			return false;

		switch(SingleTon<TableMgr>.Instance.GetSkillTarget(_ID))
		{
		case 3:
			return AttackCheck();
		case 0:
		case 1:
			if(SingleTon<TableMgr>.Instance.GetSkillEffectType(_ID) == AbilityType.HealRate)
			{
				List<Unit> _Allies = (SingleTon<TableMgr>.Instance.GetSkillTarget(_ID) == 0) ? new List<Unit>(){ this } : GetAllies();
				return _Allies.Exists((Unit _Unit) => { return _Unit.GetRemainHP() < _Unit.GetMaxHP(); });
			}
			return true;
		default:
			return true;
		}
	}
	#endregion
	#region Move
	private void MoveTo(Vector3 _Position, float _StoppingDistance)
	{
		if(_Agent == null)
			return;

		_Agent.enabled = true;
		_Agent.stoppingDistance = _StoppingDistance;
		_Agent.isStopped = false;
		_Agent.SetDestination(_Position);
	}

	/// <summary>
	/// The destination for a walk of the party (HeroMgr.WalkStart).
	/// </summary>
	protected void WalkTo(Vector3 _Position)
	{
		SetState(NPCState.Walk);
		PlayAnimation("Walk");
		MoveTo(_Position, 0f);
	}

	/// <summary>
	/// The ready clip of the party (HeroMgr.ReadyStart); Idle follows at its end.
	/// </summary>
	protected void ReadyFor(string _Clip)
	{
		SetState(NPCState.Ready);
		StopMove();
		_ActionEnd = Time.time + PlayAnimation(_Clip);
	}

	protected void StopMove()
	{
		if(_Agent == null || !_Agent.enabled)
			return;

		_Agent.isStopped = true;
		_Agent.ResetPath();
	}

	/// <summary>
	/// Plays a clip of the model and gives its length; a model without it counts the default.
	/// </summary>
	protected float PlayAnimation(string _Name)
	{
		if(_Animation == null)
			return _DefaultClipLength;

		AnimationState _Clip = _Animation[_Name];
		if(_Clip == null)
			return _DefaultClipLength;

		_Animation.Play(_Name);
		return (_Clip.length > 0) ? _Clip.length : _DefaultClipLength;
	}
	#endregion
	#region Damage
	/// <summary>
	/// The hit of a normal attack on the target.
	/// </summary>
	private void AttackHit()
	{
		Unit _Target = GetTarget();

		if(!IsAlive(_Target))
			return;

		DamageParam _Param = new DamageParam(_TableNum, -1, "Attack");
		_Param.SetDamage(GetNormalAttackDamage(), GetIsCritical(), GetCriticalAtkPercent());
		_Param._Peneration = GetPeneration();
		_Param._HitRate = GetHitRate();

		_Target.Damage(this, _Param);
	}

	/// <summary>
	/// The skill lands on its targets: 0 the caster, 1 every ally, 2 every enemy, 3 the target.
	/// </summary>
	private void UseSkill(int _ID)
	{
		if(_ID < 0)
			return;

		List<Unit> _Targets = new List<Unit>();

		switch(SingleTon<TableMgr>.Instance.GetSkillTarget(_ID))
		{
		case 0:
			_Targets.Add(this);
			break;
		case 1:
			_Targets.AddRange(GetAllies());
			break;
		case 2:
			_Targets.AddRange(GetOpponents());
			break;
		case 3:
			Unit _Target = GetTarget();
			if(!IsAlive(_Target))
			{
				_Target = FindTarget();
				SetTarget(_Target);
			}
			if(_Target != null)
				_Targets.Add(_Target);
			break;
		}

		for(int ii = 0; ii < _Targets.Count; ii++)
		{
			if(!IsAlive(_Targets[ii]))
				continue;

			DamageParam _Param = new DamageParam(_TableNum, _ID, "Skill");
			_Param.SetDamage(GetNormalAttackDamage(), GetIsCritical(), GetCriticalAtkPercent());
			_Param._Peneration = GetPeneration();
			_Param._HitRate = GetHitRate();

			_Targets[ii].Damage(this, _Param);
		}
	}

	/// <summary>
	/// What a hit or skill does to this unit, by its damage type: damage unless it misses, a heal,
	/// or a buff for its duration. At 0 HP the unit dies.
	/// </summary>
	public void Damage(Unit _Attacker, DamageParam _Param)
	{
		if(!IsAlive(this))
			return;

		switch(_Param.GetDamageType())
		{
		case DamageType.Attack:
			if(!_Param.CalcIsHit(GetAvoid()))
			{
				SingleTon<EffectMgr>.Instance.CreateDamageEffect(transform, _LabelMiss, SingleTon<TableMgr>.Instance.GetLanguage(null, _MissText));
				return;
			}

			double _Damage = _Param.CalcDamage(GetDefense());
			_RemainHP -= _Damage;

			SingleTon<EffectMgr>.Instance.CreateHitEffect(transform, _Param._HitEffect);
			SingleTon<EffectMgr>.Instance.CreateDamageEffect(transform, _Attacker.GetHitLabel(_Param._IsCritical), _Damage);
			SingleTon<SystemMgr>.Instance.PlayFX(_Param._HitSound);

			if( (_Param._IsCritical || _Attacker.GetState() == NPCState.ActiveSkill)
			   && SingleTon<PrefsMgr>.Instance.GetCameraShakeOnOff() == 0 )
				SingleTon<CameraMgr>.Instance.SetShake(_ShakeTime);

			if(_RemainHP <= 0)
				Dead();
			break;
		case DamageType.Heal:
			double _Heal = _Param.CalcDamage(0);
			_RemainHP = System.Math.Min(GetMaxHP(), _RemainHP + _Heal);

			SingleTon<EffectMgr>.Instance.CreateHitEffect(transform, _Param._HitEffect);
			SingleTon<EffectMgr>.Instance.CreateDamageEffect(transform, _LabelHeal, _Heal);
			SingleTon<SystemMgr>.Instance.PlayFX(_Param._HitSound);
			break;
		case DamageType.Buff:
			ApplyBuff(_Attacker, _Param);

			SingleTon<EffectMgr>.Instance.CreateHitEffect(transform, _Param._HitEffect);
			SingleTon<EffectMgr>.Instance.CreateDamageEffect(transform, _LabelBuff, SingleTon<TableMgr>.Instance.GetSkillName(null, _Param._SkillID));
			SingleTon<SystemMgr>.Instance.PlayFX(_Param._HitSound);
			break;
		}
	}
	#endregion
	#region HP
	/// <summary>
	/// Max HP from the table at the unit's level; the unit starts at full health.
	/// </summary>
	public virtual void InitHP()
	{
		_MaxHP = SingleTon<TableMgr>.Instance.GetTotalHP(_TableNum, _LV);
		_RemainHP = GetMaxHP();
	}

	public double GetRemainHP()
	{
		return _RemainHP;
	}

	public virtual double GetMaxHP()
	{
		return _MaxHP;
	}

	public double GetAddedHP()
	{
		return _AddedHP;
	}
	#endregion
	#region Get
	/// <summary>
	/// What the grade adds to the stats, as the upgrade result shows it: grade * (grade + 1) * 5
	/// percent, so grade 1 adds 0.1 and grade 3 adds 0.6.
	/// </summary>
	public double GetGradeRate()
	{
		int _Value = Mathf.Max(0, _Grade);
		return _Value * (_Value + 1) * 5 / 100.0;
	}

	public virtual double GetNormalAttackDamage()
	{
		return _ATK;
	}

	public virtual double GetDefense()
	{
		return _DEF;
	}

	/// <summary>
	/// Critical chance is per mille, rolled with an inclusive compare as in the subclasses.
	/// </summary>
	public virtual bool GetIsCritical()
	{
		return Random.Range(0, 1000) <= Mathf.Round(_Critical);
	}

	public virtual float GetCriticalAtkPercent()
	{
		return (1000 + _CriticalAtk) / 1000f;
	}

	public virtual double GetPeneration()
	{
		return _Peneration;
	}

	public virtual double GetHitRate()
	{
		return _HitRate;
	}

	public virtual double GetAvoid()
	{
		return _Avoid;
	}
	#endregion
	#region Buff
	/// <summary>
	/// The unit's own buffs: passive skills and active skills. Party and player-skill buffs belong to
	/// the side, so the unit kinds that have them add them.
	/// </summary>
	public virtual float GetTotalBuffAbilityValue(AbilityType _AbilityType, GetBuffAbilityFlag _Flags)
	{
		float _Return = 0;

		if((_Flags & GetBuffAbilityFlag.PassiveSkill) != 0)
		{
			for(int n = 0; n < _PassiveBuff.GetLength(0); n++)
			{
				_Return += _PassiveBuff[n, (int)_AbilityType];
			}
		}

		if((_Flags & GetBuffAbilityFlag.ActiveSkill) != 0)
		{
			_Return += _ActiveBuff[(int)_AbilityType];
		}

		return _Return;
	}

	/// <summary>
	/// Buff values are per mille, so 150 becomes a rate of 0.15.
	/// </summary>
	public float GetTotalBuffAbilityRate(AbilityType _AbilityType, GetBuffAbilityFlag _Flags)
	{
		return GetTotalBuffAbilityValue(_AbilityType, _Flags) / 1000f;
	}

	public void ResetActiveBuff()
	{
		for(int n = 0; n < _ActiveBuff.Length; n++)
		{
			_ActiveBuff[n] = 0;
		}
		_AddedHP = 0;
		_BuffReset++;
	}

	/// <summary>
	/// A buff skill on this unit: its value goes to _ActiveBuff (an HP buff to _AddedHP and the HP
	/// left) for the skill's duration, then comes off. Provocation also turns the unit on the
	/// caster.
	/// </summary>
	private void ApplyBuff(Unit _Caster, DamageParam _Param)
	{
		AbilityType _Type = _Param._EffectType;
		float _Value = SingleTon<TableMgr>.Instance.GetSkillEffectValue(_Param._SkillID);
		double _HP = 0;

		if(_Type == AbilityType.AddHpValue || _Type == AbilityType.AddHpRate)
		{
			_HP = (_Type == AbilityType.AddHpRate) ? System.Math.Round(GetMaxHP() * _Value / 1000f) : _Value;
			_AddedHP += _HP;
			_RemainHP += _HP;
		}
		else
		{
			_ActiveBuff[(int)_Type] += _Value;
		}

		if(_Type == AbilityType.Provocation && _Caster != this)
			SetTarget(_Caster);

		if(_Param.GetBuffDurationTime() > 0)
			StartCoroutine(BuffEnd(_Type, _Value, _HP, _Param.GetBuffDurationTime(), _BuffReset));
	}

	private IEnumerator BuffEnd(AbilityType _Type, float _Value, double _HP, float _Time, int _Reset)
	{
		yield return new WaitForSeconds(_Time);

		if(_Reset != _BuffReset)
			yield break;

		if(_Type == AbilityType.AddHpValue || _Type == AbilityType.AddHpRate)
		{
			_AddedHP -= _HP;
			if(_RemainHP > GetMaxHP())
				_RemainHP = GetMaxHP();
		}
		else
		{
			_ActiveBuff[(int)_Type] -= _Value;
		}
	}
	#endregion
	#region Skill
	/// <summary>
	/// Stores the time the active skill is ready again: the table cooldown reduced by the skill
	/// delay buffs, at least 1 second, scaled by _Percent (below 1 for a shorter first wait).
	/// </summary>
	public virtual void ApplySkillCool(float _Percent = 1)
	{
		_SkillCool = SingleTon<SystemMgr>.Instance.GetTimestamp() + (GetSkillCoolTime(_SkillID) * _Percent);
	}

	public virtual void ApplyAutoSkillCool(float _Percent = 1)
	{
		_AutoSkillCool = SingleTon<SystemMgr>.Instance.GetTimestamp() + (GetSkillCoolTime(_AutoSkillID) * _Percent);
	}

	protected double GetSkillCoolTime(int _ID)
	{
		// A unit without the skill keeps a cooldown of the 1 second floor.
		int _Total = (_ID >= 0) ? SingleTon<TableMgr>.Instance.GetSkillCoolDown(_ID) : 0;
		float _Reduce = GetTotalBuffAbilityRate(AbilityType.ReduceSkillDelayRate, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill | GetBuffAbilityFlag.PartyEffect);

		return System.Math.Max(1, _Total * (1 - _Reduce));
	}
	#endregion
}
