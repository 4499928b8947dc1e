using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A hero of the player's party in one slot: the stage hero, and the base of the boss, tower and
/// colosseum heroes.
/// </summary>
public class HeroMgr : Unit
{
	[HideInInspector]
	public EnemyMgr				_Enemy;

	// The party effects of the party in the hero slots, one row a party effect as
	// TableMgr.CalcPartyEffectBuffs gives them.
	private List<int[]>			_PartyBuff = new List<int[]>();

	#region Setup
	/// <summary>
	/// Takes the hero of the party slot; an empty slot (-1) hides the unit and leaves it unset.
	/// </summary>
	public virtual void SetHero(int _SlotNum)
	{
		this._SlotNum = _SlotNum;
		this._TableNum = SingleTon<PlayerMgr>.Instance.GetHeroSlot(_SlotNum);

		if(_TableNum == -1)
		{
			gameObject.SetActive(false);
		}
		else
		{
			SetList();
			SetStatus();
			ApplySkillCool(0.15f);
			ApplyAutoSkillCool(0.15f);

			// The model prefab is loaded once and reused when the slot is set again.
			if(_Obj == null)
			{
				_Obj = SingleTon<ResourceMgr>.Instance.GetPrefab("hero", _TableNum);
			}

			_Obj.transform.parent = transform;
			_Obj.transform.localPosition = Vector3.zero;
			_Obj.transform.localScale = Vector3.one;
			_Obj.transform.localRotation = Quaternion.Euler(Vector3.zero);

			_Animation = _Obj.GetComponentInChildren<Animation>();
		}
	}

	/// <summary>
	/// Puts the hero in the battle's hero list.
	/// </summary>
	public void SetList()
	{
		SingleTon<UnitMgr>.Instance.AddHeroList(this);
	}

	/// <summary>
	/// Stats from the tables at the hero's own level, grade and awakening.
	/// </summary>
	public virtual void SetStatus()
	{
		SingleTon<TableMgr>.Instance.SetPassiveSkill(_SlotNum, _TableNum);

		this._LV = SingleTon<PlayerMgr>.Instance.GetHeroLv(_TableNum);
		this._Grade = SingleTon<PlayerMgr>.Instance.GetHeroGrade(_TableNum);
		this._Awaken = SingleTon<PlayerMgr>.Instance.GetHeroAwaken(_TableNum);

		this._Race = SingleTon<TableMgr>.Instance.GetRace(_TableNum);
		this._Type = SingleTon<TableMgr>.Instance.GetType(_TableNum);

		// From awakening 4 the awakened skill in slot 4 replaces the active skill of slot 0.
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

		int[] _Party = new int[SingleTon<UnitMgr>.Instance.GetHeroMgrCnt()];
		for(int ii = 0; ii < _Party.Length; ii++)
		{
			_Party[ii] = SingleTon<PlayerMgr>.Instance.GetHeroSlot(ii);
		}
		_PartyBuff = SingleTon<TableMgr>.Instance.CalcPartyEffectBuffs(_Party);

		ResetActiveBuff();
	}
	#endregion
	#region Get
	/// <summary>
	/// The artifacts the player has equipped that apply to this hero: by race (target type 0),
	/// class (1), hero (2) or every hero (4), each with two ability slots.
	/// </summary>
	public float GetTotalEquipAbility(AbilityType _AbilityType)
	{
		float _Return = 0;

		for(int n = 0; n < SingleTon<PlayerMgr>.Instance.GetArtifactCnt(); n++)
		{
			int _A_IDX = SingleTon<PlayerMgr>.Instance.GetArtifactIDX(n);

			if(SingleTon<PlayerMgr>.Instance.GetArtifactEquip(_A_IDX) <= 0)
				continue;

			int _ArtifactType = SingleTon<PlayerMgr>.Instance.GetArtifactType(_A_IDX);
			bool _Match = false;

			switch(SingleTon<TableMgr>.Instance.GetTargetType(_ArtifactType))
			{
			case 0:		_Match = (_Race == SingleTon<TableMgr>.Instance.GetTargetValue(_ArtifactType));		break;
			case 1:		_Match = (_Type == SingleTon<TableMgr>.Instance.GetTargetValue(_ArtifactType));		break;
			case 2:		_Match = (_TableNum == SingleTon<TableMgr>.Instance.GetTargetValue(_ArtifactType));	break;
			case 4:		_Match = true;																		break;
			}

			if(!_Match)
				continue;

			for(int i = 0; i < 2; i++)
			{
				if(SingleTon<TableMgr>.Instance.GetArtifactAbilityType(_ArtifactType, i) == _AbilityType)
					_Return += SingleTon<TableMgr>.Instance.GetArtifactAbilityTotalValue(_ArtifactType, SingleTon<PlayerMgr>.Instance.GetArtifactEnchant(_A_IDX), i, SingleTon<PlayerMgr>.Instance.GetArtifactAwaken(_A_IDX));
			}
		}

		return _Return;
	}

	/// <summary>
	/// Each player level adds 5%, as for the colosseum opponent.
	/// </summary>
	public double GetPlayerLvRate()
	{
		return SingleTon<PlayerMgr>.Instance.GetLv() * 0.05f;
	}

	/// <summary>
	/// The stats of a hero: the table stat at the hero's level, raised by the rates of the buffs,
	/// the equipped artifacts and the grade, plus the flat values. HP leaves out the active skill
	/// buffs, whose HP goes to _AddedHP.
	/// </summary>
	public override double GetMaxHP()
	{
		double _Additional = GetTotalEquipAbility(AbilityType.AddHpValue);
		double _HPRate = GetTotalEquipAbility(AbilityType.AddHpRate) / 1000;

		double _TotalBuff = GetTotalBuffAbilityValue(AbilityType.AddHpValue, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.PartyEffect);
		double _TotalBuffRate = GetTotalBuffAbilityRate(AbilityType.AddHpRate, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.PartyEffect);

		return System.Math.Round((_MaxHP * (1 + _TotalBuffRate + _HPRate + GetGradeRate())) + _Additional + _TotalBuff + GetAddedHP());
	}

	public override double GetNormalAttackDamage()
	{
		double _Additional = GetTotalEquipAbility(AbilityType.AddAttackValue);
		double _ATKRate = GetTotalEquipAbility(AbilityType.AddAttackRate) / 1000;

		double _TotalBuff = GetTotalBuffAbilityValue(AbilityType.AddAttackValue, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill | GetBuffAbilityFlag.PartyEffect);
		double _TotalBuffRate = GetTotalBuffAbilityRate(AbilityType.AddAttackRate, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill | GetBuffAbilityFlag.PartyEffect);

		return System.Math.Round((_ATK * (1 + _TotalBuffRate + _ATKRate + GetGradeRate())) + _Additional + _TotalBuff);
	}

	public override double GetDefense()
	{
		double _Additional = GetTotalEquipAbility(AbilityType.AddDefenseValue);
		double _DEFRate = GetTotalEquipAbility(AbilityType.AddDefenseRate) / 1000;

		double _TotalBuff = GetTotalBuffAbilityValue(AbilityType.AddDefenseValue, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill | GetBuffAbilityFlag.PartyEffect);
		double _TotalBuffRate = GetTotalBuffAbilityRate(AbilityType.AddDefenseRate, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill | GetBuffAbilityFlag.PartyEffect);

		return System.Math.Round((_DEF * (1 + _TotalBuffRate + _DEFRate + GetGradeRate())) + _Additional + _TotalBuff);
	}

	public override bool GetIsCritical()
	{
		float _EquipCri = GetTotalEquipAbility(AbilityType.AddCriticalRate);
		float _BuffValue = GetTotalBuffAbilityValue(AbilityType.AddCriticalRate, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill | GetBuffAbilityFlag.PartyEffect);

		// Per mille roll with inclusive compare, as in the other units.
		return Random.Range(0, 1000) <= Mathf.Round(_Critical + _BuffValue + _EquipCri);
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

	/// <summary>
	/// Each grade adds a flat 100 hit rate, as for the colosseum heroes.
	/// </summary>
	public override double GetHitRate()
	{
		double _EquipHit = GetTotalEquipAbility(AbilityType.AddHitRate);
		double _BuffValue = GetTotalBuffAbilityValue(AbilityType.AddHitRate, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill | GetBuffAbilityFlag.PartyEffect);

		return _HitRate + _BuffValue + _EquipHit + _Grade * 100;
	}

	public override double GetAvoid()
	{
		float _EquipAvoid = GetTotalEquipAbility(AbilityType.AddAvoidRate) / 1000;
		float _BuffValue = GetTotalBuffAbilityRate(AbilityType.AddAvoidRate, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill | GetBuffAbilityFlag.PartyEffect);

		return System.Math.Round(_Avoid * (1 + _BuffValue + _EquipAvoid));
	}
	#endregion
	#region Buff
	/// <summary>
	/// The hero's own buffs, the party effects of the party and, when asked, the player skills.
	/// </summary>
	public override float GetTotalBuffAbilityValue(AbilityType _AbilityType, GetBuffAbilityFlag _Flags)
	{
		float _Return = base.GetTotalBuffAbilityValue(_AbilityType, _Flags);

		if((_Flags & GetBuffAbilityFlag.PartyEffect) != 0)
		{
			for(int n = 0; n < _PartyBuff.Count; n++)
			{
				_Return += _PartyBuff[n][(int)_AbilityType];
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
	/// The ready clip before the party sets off; Idle at its end.
	/// </summary>
	public void ReadyStart()
	{
		ReadyFor("Ready");
	}

	/// <summary>
	/// Walks to the position of the party's next zone; Idle on arrival.
	/// </summary>
	public void WalkStart(Vector3 _Position)
	{
		WalkTo(_Position);
	}

	/// <summary>
	/// Priority order: the active skill when it plays by itself (the auto skill option on and
	/// active skills unlocked, as the hero buttons show them), the auto skill, an attack, else a
	/// search.
	/// </summary>
	public override void BattleStart()
	{
		if(_State == NPCState.Dead)
			return;

		if(ActiveSkillCheck() && GetIsAutoActiveSkill())
		{
			// Registering the caster makes other units' ActiveSkillCheck fail, so only one active
			// skill plays at a time.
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

	/// <summary>
	/// Active skills play by themselves while the auto skill option is on (0) and they are
	/// unlocked: after a resurrection or from stage 10, as HeroBtn shows the skill button.
	/// </summary>
	private bool GetIsAutoActiveSkill()
	{
		if(SingleTon<PrefsMgr>.Instance.GetSkillOnOff() != 0)
			return false;

		return SingleTon<PlayerMgr>.Instance.GetResurrection() > 0 || SingleTon<PlayerMgr>.Instance.GetStageFull() >= 10;
	}

	/// <summary>
	/// A dead hero leaves the party's list; the camera moves on to a hero still fighting.
	/// </summary>
	protected override void Dead()
	{
		base.Dead();

		SingleTon<UnitMgr>.Instance.RemoveHeroList(this);

		if(SingleTon<CameraMgr>.Instance.GetFocus() == this && SingleTon<UnitMgr>.Instance.GetHeroListCnt() > 0)
			SingleTon<CameraMgr>.Instance.SetFocus(SingleTon<UnitMgr>.Instance.GetHeroList(0));
	}
	#endregion
	#region Target
	protected override Unit GetTarget()
	{
		return _Enemy;
	}

	protected override void SetTarget(Unit _Target)
	{
		_Enemy = _Target as EnemyMgr;
	}

	protected override Unit FindTarget()
	{
		return SingleTon<UnitMgr>.Instance.FindEnemy(this);
	}

	protected override List<Unit> GetAllies()
	{
		return SingleTon<UnitMgr>.Instance.GetLiveHeroes();
	}

	protected override List<Unit> GetOpponents()
	{
		return SingleTon<UnitMgr>.Instance.GetLiveEnemies();
	}

	protected override int GetHitLabel(bool _IsCritical)
	{
		return (_IsCritical ? _LabelHeroCritical : _LabelHeroHit);
	}
	#endregion
	#region Skill
	/// <summary>
	/// The active skill is ready while the hero fights (not getting ready, walking or dead), its
	/// cooldown has passed, enemies remain, no other active skill plays and the hero is alive.
	/// </summary>
	public virtual bool ActiveSkillCheck()
	{
		if( (_SkillID >= 0)
		   && (_State != NPCState.Ready && _State != NPCState.Walk && _State != NPCState.Dead)
		   && (_SkillCool <= SingleTon<SystemMgr>.Instance.GetTimestamp())
		   && (SingleTon<UnitMgr>.Instance.GetEnemyListCnt() > 0)
		   && (SingleTon<UnitMgr>.Instance.GetActiveSkill() == null)
		   && (GetRemainHP() > 0) )
		{
			// Target type 3 needs an enemy, so one is picked here if none is held.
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

	/// <summary>
	/// How far the active skill has cooled down, from 0 just used to 1 ready.
	/// </summary>
	public float GetSkillCoolPercent()
	{
		if(_SkillID < 0)
			return 0f;

		double _Total = GetSkillCoolTime(_SkillID);
		double _Remain = _SkillCool - SingleTon<SystemMgr>.Instance.GetTimestamp();

		return Mathf.Clamp01((float)(1 - _Remain / _Total));
	}
	#endregion
}
