/*
 * Computes combat stats for a colosseum opponent unit, taking level, equipped artifacts and party
 * buffs from whichever opponent OpponentMgr has selected, not from the local player. SetStatus
 * loads base values from the tables for _TableNum and registers the unit with UnitMgr. The Get
 * methods then combine those base values with GetTotalEquipAbility and the buff sums on every
 * call, so nothing is cached. Equipment rates are stored in thousandths and divided by 1000.
 * BattleStart picks the next action in priority order: active skill, auto skill, normal attack,
 * then searching for a target.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ColosseumEnemyMgr : EnemyMgr
{
	#region Get
	/// <summary>
	/// Rates add into a multiplier on base HP, then flat values are added. Example: _MaxHP 1000,
	/// buff rate 0.1, equipment 200/1000 = 0.2, grade rate 0.05 and opponent level 10 giving 0.5
	/// yield 1000 × 1.85 = 1850, plus the flat bonuses and GetAddedHP, then rounded.
	/// </summary>
	public override double GetMaxHP()
	{		
		double _Additional = GetTotalEquipAbility(AbilityType.AddHpValue);
		double _HPRate = GetTotalEquipAbility(AbilityType.AddHpRate) / 1000;
		
		// GetTotalBuffAbilityValue in this class reads only the passive, active and party bits, so
		// the PlayerSkill bit adds nothing to this flat value.
		double _TotalActiveBuff = GetTotalBuffAbilityValue(AbilityType.AddHpValue, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.PartyEffect | GetBuffAbilityFlag.PlayerSkill);
		double _TotalActiveBuffRate = GetTotalBuffAbilityRate(AbilityType.AddHpRate, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.PartyEffect | GetBuffAbilityFlag.PlayerSkill);

		return Math.Round((_MaxHP * (1 + _TotalActiveBuffRate + _HPRate + GetGradeRate() + GetPlayerLvRate())) + _Additional + _TotalActiveBuff + GetAddedHP());	
	}


	public override double GetNormalAttackDamage()
	{
		double _Additional = GetTotalEquipAbility(AbilityType.AddAttackValue);
		double _ATKRate= GetTotalEquipAbility(AbilityType.AddAttackRate)/ 1000;
		
		double _TotalActiveBuff = GetTotalBuffAbilityValue(AbilityType.AddAttackValue, GetBuffAbilityFlag.All);
		double _TotalActiveBuffRate = GetTotalBuffAbilityRate(AbilityType.AddAttackRate, GetBuffAbilityFlag.All);

		// Attack and defense use the HP formula without GetAddedHP, and they count buffs from
		// every flag.
		return Math.Round((_ATK * (1 + _TotalActiveBuffRate + _ATKRate + GetGradeRate() + GetPlayerLvRate())) + _Additional + _TotalActiveBuff);
	}


	public override double GetDefense()
	{
		double _Additional = GetTotalEquipAbility(AbilityType.AddDefenseValue);
		double _DEFRate= GetTotalEquipAbility(AbilityType.AddDefenseRate)/ 1000;
		
		double _TotalActiveBuff = GetTotalBuffAbilityValue(AbilityType.AddDefenseValue, GetBuffAbilityFlag.All);
		double _TotalActiveBuffRate = GetTotalBuffAbilityRate(AbilityType.AddDefenseRate, GetBuffAbilityFlag.All);

		return Math.Round((_DEF * (1 + _TotalActiveBuffRate + _DEFRate + GetGradeRate() + GetPlayerLvRate())) + _Additional + _TotalActiveBuff);
	}


	public override bool GetIsCritical()
	{
		// Critical values are in thousandths. Range(0, 1000) draws 0 to 999, and the roll succeeds
		// when the draw is at most the total, so a total of 150 passes on 151 draws. Any total of
		// 999 or more always crits.
		float _EquipCri = GetTotalEquipAbility(AbilityType.AddCriticalRate);
		float _BuffValue = GetTotalBuffAbilityValue(AbilityType.AddCriticalRate, GetBuffAbilityFlag.All);
		
		//1000 = 100%
		float _TotalCritical = Mathf.Round(_Critical + _BuffValue + _EquipCri);
		return UnityEngine.Random.Range(0, 1000) <= _TotalCritical;
	}

	public override float GetCriticalAtkPercent()
	{		
		float _EquipCriATK = GetTotalEquipAbility(AbilityType.AddCriticalAttackRate);
		float _BuffValue = GetTotalBuffAbilityValue(AbilityType.AddCriticalAttackRate, GetBuffAbilityFlag.All);
		
		// Converts thousandths to a multiplier: a base of 500 with no bonuses gives (1000 + 500) /
		// 1000 = 1.5.
		return (1000 + _CriticalAtk + _BuffValue + _EquipCriATK) / 1000;
	}

	public override double GetPeneration()
	{
		float _EquipPene = GetTotalEquipAbility(AbilityType.AddPenerationRate);
		float _BuffValue = GetTotalBuffAbilityValue(AbilityType.AddPenerationRate, GetBuffAbilityFlag.All);
		
		return _Peneration + _BuffValue + _EquipPene;
	}

	public override double GetHitRate()
	{
		// Each grade adds 100 to hit rate, e.g. grade 3 adds 300 on top of the table, buff and
		// equipment values.
		double _Bonus = _Grade * 100;
	
		double _EquipHit = GetTotalEquipAbility(AbilityType.AddHitRate);
		double _BuffValue = GetTotalBuffAbilityValue(AbilityType.AddHitRate, GetBuffAbilityFlag.All);
		
		return _HitRate + _BuffValue + _EquipHit + _Bonus;
	}

	public override double GetAvoid()
	{
		// Here equipment counts as a rate that scales base avoid, not as a flat addition.
		float _EquipAvoid = GetTotalEquipAbility(AbilityType.AddAvoidRate) / 1000;
		float _BuffValue = GetTotalBuffAbilityRate(AbilityType.AddAvoidRate, GetBuffAbilityFlag.All);
		
		return Math.Round(_Avoid * (1 + _BuffValue + _EquipAvoid));
	}
	#endregion
	#region Buff	
	/// <summary>
	/// Sums equipment values for the selected opponent over each equipped artifact and its two
	/// ability slots. Target type 0 matches this unit's race, 1 its type and 2 its table number,
	/// while 4 applies to every unit; any other target type adds nothing. Both slots of an artifact
	/// share its targeting.
	/// </summary>
	public float GetTotalEquipAbility(AbilityType _AbilityType)
	{
		int _Player = SingleTon<OpponentMgr>.Instance._Selected;
		float _Return = 0;
		
		for(int n=0;n<SingleTon<OpponentMgr>.Instance.GetEquipCount(_Player);n++)
		{
			for(int i = 0; i< 2; i++)
			{
				switch(SingleTon<OpponentMgr>.Instance.GetArtifactTargetType(_Player, n))
				{
				case 0:
					if(_Race == SingleTon<OpponentMgr>.Instance.GetArtifactTargetValue(_Player, n))
					{
						if(SingleTon<OpponentMgr>.Instance.GetArtifactAbilityType(_Player, n, i) == _AbilityType)
							_Return += SingleTon<OpponentMgr>.Instance.GetArtifactAbilityTotalValue(_Player, n, i);
					}
					break;
				case 1:
					if(_Type == SingleTon<OpponentMgr>.Instance.GetArtifactTargetValue(_Player, n))
					{
						if(SingleTon<OpponentMgr>.Instance.GetArtifactAbilityType(_Player, n, i) == _AbilityType)
							_Return += SingleTon<OpponentMgr>.Instance.GetArtifactAbilityTotalValue(_Player, n, i);
					}
					break;
				case 2:
					if(_TableNum == SingleTon<OpponentMgr>.Instance.GetArtifactTargetValue(_Player, n))
					{
						if(SingleTon<OpponentMgr>.Instance.GetArtifactAbilityType(_Player, n, i) == _AbilityType)
							_Return += SingleTon<OpponentMgr>.Instance.GetArtifactAbilityTotalValue(_Player, n, i);
					}
					break;
				case 4:
					if(SingleTon<OpponentMgr>.Instance.GetArtifactAbilityType(_Player, n, i) == _AbilityType)
						_Return += SingleTon<OpponentMgr>.Instance.GetArtifactAbilityTotalValue(_Player, n, i);
					break;
				}
			}		
		}
		
		return _Return;
	}
	
	/// <summary>
	/// Adds the flat buff values for the bits set in _Flags: each passive-buff row, the active-buff
	/// slot, and each party buff of the selected opponent. Other bits are ignored. Arrays are
	/// indexed by (int)_AbilityType, so they must cover every AbilityType.
	/// </summary>
	public override float GetTotalBuffAbilityValue(AbilityType _AbilityType, GetBuffAbilityFlag _Flags)
	{
		int _Player = SingleTon<OpponentMgr>.Instance._Selected;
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
			List<int[]> _PartyBuff = SingleTon<OpponentMgr>.Instance.GetPartyBuff(_Player);
			for(int n=0; n<_PartyBuff.Count; n++)
			{
				_Return += _PartyBuff[n][(int) _AbilityType];
			}
		}
		
		return _Return;
	}	

	public float GetPlayerLvRate()
	{
		int _Player = SingleTon<OpponentMgr>.Instance._Selected;
		// Each opponent level adds 0.05 to the stat multiplier; level 10 gives 0.5.
		return SingleTon<OpponentMgr>.Instance.GetPlayerLv(_Player) * 0.05f;
	}
	#endregion
	#region Action Func
	protected override void SetStatus()
	{
		// Registers with UnitMgr and enables _Agent and the object before the stats are loaded.
		SingleTon<UnitMgr>.Instance.AddEnemyList(this);

		this._Agent.enabled = true;
		gameObject.SetActive(true);

		int _Player = SingleTon<OpponentMgr>.Instance._Selected;
		
		// Level comes from the opponent player, so all of its units share it; grade and awakening
		// come from this unit's slot.
		this._LV = SingleTon<OpponentMgr>.Instance.GetPlayerLv(SingleTon<OpponentMgr>.Instance._Selected);
		this._Grade = SingleTon<OpponentMgr>.Instance.GetHeroGrade(_Player, _SlotNum);
		this._Awaken = SingleTon<OpponentMgr>.Instance.GetHeroAwaken(_Player, _SlotNum);
		
		this._Race = SingleTon<TableMgr>.Instance.GetRace(_TableNum);
		this._Type = SingleTon<TableMgr>.Instance.GetType(_TableNum);
		
		// Awakening 4 or more switches the active skill to table column 4; below that, column 0 is
		// used. The auto skill always comes from column 2.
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

		// Active buffs are cleared before the cooldowns start, and both cooldowns are started with
		// 0.15 as their percent argument.
		ResetActiveBuff();
		ApplySkillCool(0.15f);
		ApplyAutoSkillCool(0.15f);
	}
	
	public override void BattleStart()
	{
		// Skills outrank attacking. SetActiveSkill claims the shared active-skill slot before the
		// skill starts, which keeps every unit's ActiveSkillCheck false until that slot is
		// cleared.
		if(ActiveSkillCheck())
		{
			SingleTon<UnitMgr>.Instance.SetActiveSkill(this);
			ActiveSkillStart();
		}
		else if(AutoSkillCheck())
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
	bool ActiveSkillCheck()
	{	
		// Every condition must hold: a valid skill id, battle state, cooldown elapsed, at least
		// one hero listed, no unit holding the active-skill slot, and HP left.
		if( (_SkillID >= 0) 
		   && (SingleTon<ColosseumMgr>.Instance.GetState() == BattleMgr<ColosseumMgr>.GameState.Battle)
		   && (_SkillCool <= SingleTon<SystemMgr>.Instance.GetTimestamp())
		   && (SingleTon<UnitMgr>.Instance.GetHeroListCnt() > 0)
		   && (SingleTon<UnitMgr>.Instance.GetActiveSkill() == null)
		   && (GetRemainHP() > 0) )
		{	
			// Target type 3 needs a hero target, and one is looked up only if none is already
			// held.
			if( (SingleTon<TableMgr>.Instance.GetSkillTarget(_SkillID) == 3) && (_Hero == null) )
			{
				_Hero = SingleTon<UnitMgr>.Instance.FindHero(this);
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
