using UnityEngine;
using UnityEngine.AI;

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

	protected virtual void Awake()
	{
		// The unit moves by the agent on its own object, as the unit prefab carries one.
		if(_Agent == null)
			_Agent = GetComponent<NavMeshAgent>();
		if(_Agent == null)
			_Agent = gameObject.AddComponent<NavMeshAgent>();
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

	/// <summary>
	/// The battle decision of each unit kind: skills, attack, or else search for a target.
	/// </summary>
	public virtual void BattleStart()
	{
		throw new System.NotImplementedException("issue 4");
	}

	public void FindStart()
	{
		throw new System.NotImplementedException("issue 4");
	}

	public bool AttackCheck()
	{
		throw new System.NotImplementedException("issue 4");
	}

	public void AttackStart()
	{
		throw new System.NotImplementedException("issue 4");
	}

	public bool AutoSkillCheck()
	{
		throw new System.NotImplementedException("issue 4");
	}

	public void AutoSkillStart()
	{
		throw new System.NotImplementedException("issue 4");
	}

	public void ActiveSkillStart()
	{
		throw new System.NotImplementedException("issue 4");
	}

	protected virtual void Dead()
	{
		throw new System.NotImplementedException("issue 4");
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
	public double GetGradeRate()
	{
		throw new System.NotImplementedException("issue 4");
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
