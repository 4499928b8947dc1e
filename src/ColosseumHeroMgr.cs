/*
 * Sets up the local player's colosseum heroes and computes their stats, drawing level, grade and
 * awakening from PlayerMgr and the hero from the colosseum slot list. SetHero turns a slot into a
 * table number, loads status, starts the cooldowns and attaches the model. The Get methods
 * recompute stats on every call from base values, equipment and buff sums. Unlike the opponent
 * side, the buff sums here also read player-skill buffs, and BattleStart chooses only among auto
 * skill, attack and searching.
 */
using UnityEngine;
using System;

public class ColosseumHeroMgr : HeroMgr
{
	#region Setup
	public override void SetHero(int _SlotNum)
	{
		this._SlotNum = _SlotNum;
		this._TableNum = SingleTon<PlayerMgr>.Instance.GetColosseumHeroSlot(_SlotNum);
		
		// -1 marks an empty slot: the object is hidden and nothing else is set up.
		if(_TableNum == -1)
		{
			gameObject.SetActive(false);
		}
		else
		{
			// SetStatus sets _SkillID and _AutoSkillID, and the cooldown calls look both up, so
			// the cooldowns must come after it.
			SetList();
			SetStatus();
			ApplySkillCool(0.15f);
			ApplyAutoSkillCool(0.15f);

			// An existing model is kept; a hero prefab for this table number is loaded only when
			// none is attached.
			if(_Obj == null)
			{
				_Obj = SingleTon<ResourceMgr>.Instance.GetPrefab("hero", _TableNum);
				
			}
			
			// The model is parented under this unit with local position, scale and rotation reset,
			// so it sits at the unit's origin.
			_Obj.transform.parent = transform;
			_Obj.transform.localPosition = Vector3.zero;
			_Obj.transform.localScale = Vector3.one;
			_Obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			
			_Animation = _Obj.GetComponentInChildren<Animation>();
		}
	}	
	
	public override void SetStatus()
	{
		// Passive skills for this slot are set before any stats are read.
		SingleTon<TableMgr>.Instance.SetPassiveSkill(_SlotNum, _TableNum);
		
		// Uses the player's stored level directly, without the +1 the top-bar label adds.
		this._LV = SingleTon<PlayerMgr>.Instance.GetLv();
		this._Grade = SingleTon<PlayerMgr>.Instance.GetHeroGrade(_TableNum);
		this._Awaken = SingleTon<PlayerMgr>.Instance.GetHeroAwaken(_TableNum);
		
		this._Race = SingleTon<TableMgr>.Instance.GetRace(_TableNum);
		this._Type = SingleTon<TableMgr>.Instance.GetType(_TableNum);
		
		// Awakening 4 or more uses skill column 4; otherwise column 0 is used.
		if(_Awaken < 4)
		{
			this._SkillID = SingleTon<TableMgr>.Instance.GetSkillID(_TableNum, 0);
		}
		else
		{
			this._SkillID = SingleTon<TableMgr>.Instance.GetSkillID(_TableNum, 4);
		}
		
		this._AutoSkillID = SingleTon<TableMgr>.Instance.GetSkillID(_TableNum, 2);
		
		this._ATK = SingleTon<TableMgr>.Instance.GetTotalATK(_TableNum, _LV);
		this._DEF = SingleTon<TableMgr>.Instance.GetTotalDEF(_TableNum, _LV);
		this._Range = SingleTon<TableMgr>.Instance.GetRange(_TableNum);
		
		this._Critical = SingleTon<TableMgr>.Instance.GetCritical(_TableNum);
		this._CriticalAtk = SingleTon<TableMgr>.Instance.GetCriticalATK(_TableNum);
		this._Peneration = SingleTon<TableMgr>.Instance.GetPenetration(_TableNum);
		this._HitRate = SingleTon<TableMgr>.Instance.GetHitRate(_TableNum);
		this._Avoid = SingleTon<TableMgr>.Instance.GetAvoid(_TableNum);

		ResetActiveBuff();
	}
	#endregion
	#region Get
	
	public override double GetMaxHP()
	{	
		double _Additional = GetTotalEquipAbility(AbilityType.AddHpValue);
		double _HPRate = GetTotalEquipAbility(AbilityType.AddHpRate) / 1000;
		
		// Max HP counts passive and party buffs only; active-skill buffs leave it unchanged, while
		// attack and defense below include them.
		double _TotalActiveBuff = GetTotalBuffAbilityValue(AbilityType.AddHpValue, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.PartyEffect);
		double _TotalActiveBuffRate = GetTotalBuffAbilityRate(AbilityType.AddHpRate, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.PartyEffect);
		
		return Math.Round((_MaxHP * (1 + _TotalActiveBuffRate + _HPRate + GetGradeRate() + GetPlayerLvRate())) + _Additional + _TotalActiveBuff + GetAddedHP());	
	}
	
	
	public override double GetNormalAttackDamage()
	{
		double _Additional = GetTotalEquipAbility(AbilityType.AddAttackValue);
		double _ATKRate = GetTotalEquipAbility(AbilityType.AddAttackRate) / 1000;
		
		double _TotalActiveBuff = GetTotalBuffAbilityValue(AbilityType.AddAttackValue, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill | GetBuffAbilityFlag.PartyEffect);
		double _TotalActiveBuffRate = GetTotalBuffAbilityRate(AbilityType.AddAttackRate, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill | GetBuffAbilityFlag.PartyEffect);
		return Math.Round((_ATK * (1 + _TotalActiveBuffRate + _ATKRate + GetGradeRate() + GetPlayerLvRate())) + _Additional + _TotalActiveBuff);
	}

	public override double GetDefense()
	{
		double _Additional = GetTotalEquipAbility(AbilityType.AddDefenseValue);
		double _DEFRate= GetTotalEquipAbility(AbilityType.AddDefenseRate) / 1000;
		
		double _TotalActiveBuff = GetTotalBuffAbilityValue(AbilityType.AddDefenseValue, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill | GetBuffAbilityFlag.PartyEffect);
		double _TotalActiveBuffRate = GetTotalBuffAbilityRate(AbilityType.AddDefenseRate, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill | GetBuffAbilityFlag.PartyEffect);
		
		return Math.Round((_DEF * (1 + _TotalActiveBuffRate + _DEFRate + GetGradeRate() + GetPlayerLvRate())) + _Additional + _TotalActiveBuff);
	}
	
	public override bool GetIsCritical()
	{
		float _EquipCri = GetTotalEquipAbility(AbilityType.AddCriticalRate);
		float _BuffValue = GetTotalBuffAbilityValue(AbilityType.AddCriticalRate, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill | GetBuffAbilityFlag.PartyEffect);
		//1000 = 100%
		float _TotalCritical = Mathf.Round(_Critical + _BuffValue + _EquipCri);
		// Same thousandth scale as the opponent side: a total of 150 passes on 151 of the 1000
		// possible draws.
		return UnityEngine.Random.Range(0, 1000) <= _TotalCritical;
	}
	
	public override float GetCriticalAtkPercent()
	{		
		float _EquipCriATK = GetTotalEquipAbility(AbilityType.AddCriticalAttackRate);
		float _BuffValue = GetTotalBuffAbilityValue(AbilityType.AddCriticalAttackRate, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill | GetBuffAbilityFlag.PartyEffect);
		
		return (1000 + _CriticalAtk + _BuffValue + _EquipCriATK) / 1000;
	}
	
	public override double GetPeneration()
	{
		float _EquipPene = GetTotalEquipAbility(AbilityType.AddPenerationRate);
		float _BuffValue = GetTotalBuffAbilityValue(AbilityType.AddPenerationRate, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill | GetBuffAbilityFlag.PartyEffect);
		
		return _Peneration + _BuffValue + _EquipPene;
	}
	
	public override double GetHitRate()
	{
		// Grade adds 100 hit per step, e.g. grade 2 adds 200.
		double _Bonus = _Grade * 100;
		
		double _EquipHit = GetTotalEquipAbility(AbilityType.AddHitRate);
		double _BuffValue = GetTotalBuffAbilityValue(AbilityType.AddHitRate, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill | GetBuffAbilityFlag.PartyEffect);
		
		return _HitRate + _BuffValue + _EquipHit + _Bonus;
	}
	
	public override double GetAvoid()
	{
		float _EquipAvoid = GetTotalEquipAbility(AbilityType.AddAvoidRate) / 1000;
		float _BuffValue = GetTotalBuffAbilityRate(AbilityType.AddAvoidRate, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill | GetBuffAbilityFlag.PartyEffect);
		
		return Math.Round(_Avoid * (1 + _BuffValue + _EquipAvoid));
	}
	#endregion
	#region Buff
	/// <summary>
	/// Cooldown is the table length reduced by the skill-delay rate, floored at 1, then scaled by
	/// _Percent and added to now. Example: a length of 20 with rate 0.25 gives 15, so at _Percent
	/// 0.15 the skill is ready 2.25 after the current timestamp. A rate of 1 or more still leaves 1
	/// × _Percent.
	/// </summary>
	public override void ApplySkillCool(float _Percent = 1)
	{
		int _Total = SingleTon<TableMgr>.Instance.GetSkillCoolDown(_SkillID);
		float _Reduce = GetTotalBuffAbilityRate(AbilityType.ReduceSkillDelayRate, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill | GetBuffAbilityFlag.PartyEffect);
		
		double _TargetCool = Math.Max(1, _Total * (1 - _Reduce));
		_SkillCool = SingleTon<SystemMgr>.Instance.GetTimestamp() + (_TargetCool * _Percent);
	}
	
	/// <summary>
	/// Same rule for the auto skill, written to _AutoSkillCool.
	/// </summary>
	public override void ApplyAutoSkillCool(float _Percent = 1)
	{
		int _Total = SingleTon<TableMgr>.Instance.GetSkillCoolDown(_AutoSkillID);
		float _Reduce = GetTotalBuffAbilityRate(AbilityType.ReduceSkillDelayRate, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill | GetBuffAbilityFlag.PartyEffect);
		
		double _TargetCool = Math.Max(1, _Total * (1 - _Reduce));
		_AutoSkillCool = SingleTon<SystemMgr>.Instance.GetTimestamp() + (_TargetCool * _Percent);
	}

	/// <summary>
	/// Adds the flat buff values for each bit set in _Flags: every passive row, the active slot,
	/// each entry of the player's colosseum party-buff list, and the player-skill buff. Arrays are
	/// indexed by (int)_AbilityType.
	/// </summary>
	public override float GetTotalBuffAbilityValue(AbilityType _AbilityType, GetBuffAbilityFlag _Flags)
	{
		float _Return = 0;
		
	if((_Flags & GetBuffAbilityFlag.PassiveSkill) != 0)
	{
		for(int n=0;n<this._PassiveBuff.GetLength(0);n++)
		{
			_Return += this._PassiveBuff[n, (int)_AbilityType];
		}
	}
	
	if((_Flags & GetBuffAbilityFlag.ActiveSkill) != 0)
	{
		_Return += this._ActiveBuff[(int)_AbilityType];
	}
	
	if((_Flags & GetBuffAbilityFlag.PartyEffect) != 0)
	{
		for(int n=0;n<SingleTon<PlayerMgr>.Instance._C_PartyBuff.Count;n++)
		{
			_Return += SingleTon<PlayerMgr>.Instance._C_PartyBuff[n][(int) _AbilityType];
		}
	}
	
	if((_Flags & GetBuffAbilityFlag.PlayerSkill) != 0)
	{
		_Return += SingleTon<PlayerMgr>.Instance.GetPlayerSkillBuff(_AbilityType);
	}
	
	return _Return;
}
#endregion
	#region Action Func
	/// <summary>
	/// The active skill is not part of this choice. A ready auto skill comes first, then a normal
	/// attack, and otherwise the hero searches for a target.
	/// </summary>
	public override void BattleStart()
	{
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
	#endregion	
	#region Skill
	public override bool ActiveSkillCheck()
	{	
		// Mirrors the opponent-side check, but needs at least one enemy listed and, for target
		// type 3, looks up an enemy target when none is held.
		if( (_SkillID >= 0) 
		   && (SingleTon<ColosseumMgr>.Instance.GetState() == BattleMgr<ColosseumMgr>.GameState.Battle)
		   && (_SkillCool <= SingleTon<SystemMgr>.Instance.GetTimestamp())
		   && (SingleTon<UnitMgr>.Instance.GetEnemyListCnt() > 0)
		   && (SingleTon<UnitMgr>.Instance.GetActiveSkill() == null)
		   && (GetRemainHP() > 0) )
		{	
			if( (SingleTon<TableMgr>.Instance.GetSkillTarget(_SkillID) == 3) && (_Enemy == null) )
			{
				_Enemy = SingleTon<UnitMgr>.Instance.FindEnemy(this);
			}
			
			return true;
		}
		else
		{
			return false;
		}
	}
	#endregion
}
