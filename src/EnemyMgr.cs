using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An enemy in one enemy slot: the stage enemy, and the base of the boss, tower and colosseum
/// enemies. SetStatus puts it in the battle's enemy list.
/// </summary>
public class EnemyMgr : Unit
{
	[HideInInspector]
	public HeroMgr				_Hero;

	// The unit whose model _Obj is, so a slot that takes another enemy changes its model.
	private int					_ObjNum = -1;

	#region Setup
	/// <summary>
	/// Makes the slot the enemy of that table number: its stats and its model (Prefab/enemy, or
	/// Prefab/boss for a boss, numbered by the table number). The slot comes back from an enemy
	/// that died in it before.
	/// </summary>
	public void SetEnemy(int _TableNum)
	{
		this._TableNum = _TableNum;
		CancelInvoke("Hide");
		StopAllCoroutines();

		_Hero = null;
		_AddedHP = 0;
		System.Array.Clear(_PassiveBuff, 0, _PassiveBuff.Length);

		SetStatus();

		if(_Obj != null && _ObjNum != _TableNum)
		{
			Destroy(_Obj);
			_Obj = null;
		}

		if(_Obj == null)
		{
			string _Kind = (SingleTon<TableMgr>.Instance.GetUnitKind(_TableNum) == 2) ? "boss" : "enemy";
			_Obj = SingleTon<ResourceMgr>.Instance.GetPrefab(_Kind, _TableNum);
			_ObjNum = _TableNum;
		}

		if(_Obj != null)
		{
			_Obj.transform.parent = transform;
			_Obj.transform.localPosition = Vector3.zero;
			_Obj.transform.localScale = Vector3.one;
			_Obj.transform.localRotation = Quaternion.Euler(Vector3.zero);

			_Animation = _Obj.GetComponentInChildren<Animation>();
		}

		IdleStart();
	}

	/// <summary>
	/// Stats from the tables at the stage's level (the full stage number), as the boss and tower
	/// enemies take theirs; a stage enemy has its auto skill only.
	/// </summary>
	protected virtual void SetStatus()
	{
		SingleTon<UnitMgr>.Instance.AddEnemyList(this);
		_Agent.enabled = true;
		gameObject.SetActive(true);

		_LV = SingleTon<PlayerMgr>.Instance.GetStageFull();
		// As for the boss: a grade every 3000 stages past stage 1000.
		_Grade = Mathf.Max(0, SingleTon<PlayerMgr>.Instance.GetStageFull() - 1000) / 3000;

		_Awaken = SingleTon<TableMgr>.Instance.GetAwaken(_TableNum);
		_Race = SingleTon<TableMgr>.Instance.GetRace(_TableNum);
		_Type = SingleTon<TableMgr>.Instance.GetType(_TableNum);
		_AutoSkillID = SingleTon<TableMgr>.Instance.GetSkillID(_TableNum, 2);

		_ATK = SingleTon<TableMgr>.Instance.GetTotalATK(_TableNum, _LV);
		_DEF = SingleTon<TableMgr>.Instance.GetTotalDEF(_TableNum, _LV);
		_Range = SingleTon<TableMgr>.Instance.GetRange(_TableNum);
		_Critical = SingleTon<TableMgr>.Instance.GetCritical(_TableNum);
		_CriticalAtk = SingleTon<TableMgr>.Instance.GetCriticalATK(_TableNum);
		_Peneration = SingleTon<TableMgr>.Instance.GetPenetration(_TableNum);
		_HitRate = SingleTon<TableMgr>.Instance.GetHitRate(_TableNum);
		_Avoid = SingleTon<TableMgr>.Instance.GetAvoid(_TableNum);

		ResetActiveBuff();

		ApplySkillCool(0.1f);
		ApplyAutoSkillCool(0.1f);
	}
	#endregion
	#region Get
	public int GetLV()
	{
		return _LV;
	}

	/// <summary>
	/// The stats of an enemy: the table stat at its level, raised by the rates of its buffs and
	/// grade, plus the flat values. HP leaves out the active skill buffs, whose HP goes to _AddedHP.
	/// </summary>
	public override double GetMaxHP()
	{
		double _TotalBuff = GetTotalBuffAbilityValue(AbilityType.AddHpValue, GetBuffAbilityFlag.PassiveSkill);
		double _TotalBuffRate = GetTotalBuffAbilityRate(AbilityType.AddHpRate, GetBuffAbilityFlag.PassiveSkill);

		return System.Math.Round((_MaxHP * (1 + _TotalBuffRate + GetGradeRate())) + _TotalBuff + GetAddedHP());
	}

	public override double GetNormalAttackDamage()
	{
		double _TotalBuff = GetTotalBuffAbilityValue(AbilityType.AddAttackValue, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill);
		double _TotalBuffRate = GetTotalBuffAbilityRate(AbilityType.AddAttackRate, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill);

		return System.Math.Round((_ATK * (1 + _TotalBuffRate + GetGradeRate())) + _TotalBuff);
	}

	public override double GetDefense()
	{
		double _TotalBuff = GetTotalBuffAbilityValue(AbilityType.AddDefenseValue, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill);
		double _TotalBuffRate = GetTotalBuffAbilityRate(AbilityType.AddDefenseRate, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill);

		return System.Math.Round((_DEF * (1 + _TotalBuffRate + GetGradeRate())) + _TotalBuff);
	}

	public override bool GetIsCritical()
	{
		float _BuffValue = GetTotalBuffAbilityValue(AbilityType.AddCriticalRate, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill);

		return Random.Range(0, 1000) <= Mathf.Round(_Critical + _BuffValue);
	}

	public override float GetCriticalAtkPercent()
	{
		float _BuffValue = GetTotalBuffAbilityValue(AbilityType.AddCriticalAttackRate, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill);

		return (1000 + _CriticalAtk + _BuffValue) / 1000;
	}

	public override double GetPeneration()
	{
		return _Peneration + GetTotalBuffAbilityValue(AbilityType.AddPenerationRate, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill);
	}

	/// <summary>
	/// Each grade adds a flat 100 hit rate, as for the colosseum opponent.
	/// </summary>
	public override double GetHitRate()
	{
		return _HitRate + GetTotalBuffAbilityValue(AbilityType.AddHitRate, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill) + _Grade * 100;
	}

	public override double GetAvoid()
	{
		float _BuffValue = GetTotalBuffAbilityRate(AbilityType.AddAvoidRate, GetBuffAbilityFlag.PassiveSkill | GetBuffAbilityFlag.ActiveSkill);

		return System.Math.Round(_Avoid * (1 + _BuffValue));
	}
	#endregion
	#region Action Func
	/// <summary>
	/// A dead enemy leaves the battle's enemy list.
	/// </summary>
	protected override void Dead()
	{
		base.Dead();

		SingleTon<UnitMgr>.Instance.RemoveEnemyList(this);
	}
	#endregion
	#region Target
	protected override Unit GetTarget()
	{
		return _Hero;
	}

	protected override void SetTarget(Unit _Target)
	{
		_Hero = _Target as HeroMgr;
	}

	protected override Unit FindTarget()
	{
		return SingleTon<UnitMgr>.Instance.FindHero(this);
	}

	protected override List<Unit> GetAllies()
	{
		return SingleTon<UnitMgr>.Instance.GetLiveEnemies();
	}

	protected override List<Unit> GetOpponents()
	{
		return SingleTon<UnitMgr>.Instance.GetLiveHeroes();
	}
	#endregion
}
