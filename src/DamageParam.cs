/*
 * Carries one hit's inputs: the constructor reads the hit effect, sound and effect type from
 * TableMgr, and SetDamage fills in the base amount and critical state. CalcIsHit and CalcDamage
 * then take the receiver's avoid and defence values.
 */
using UnityEngine;

public struct DamageParam {

	public int				_HeroNum;
	public int				_SkillID;
	
	public double			_BaseDamage;
	public double			_Peneration;
	public double			_HitRate;
	
	public bool				_IsCritical;
	public float			_Critical;

	public AbilityType		_EffectType;
	public int				_HitEffect;
	public int				_HitSound;
	public string			_DamageType;

	public DamageParam(int _HeroNum, int _SkillID, string _DamageType)
	{
		this._HeroNum				= _HeroNum;
		this._SkillID				= _SkillID;
		
		_BaseDamage					= 0f;
		_Peneration					= 0f;
		_HitRate					= 0f;
		
		_IsCritical					= false;
		_Critical					= 1f;

		this._SkillID				= _SkillID;		
		// A negative skill ID marks a normal attack, which takes its effect and sound from the
		// hero's table row and is always of type DamageRate.
		if(this._SkillID < 0)
		{
			_HitEffect				= SingleTon<TableMgr>.Instance.GetNormalHitEffect(_HeroNum);
			_EffectType				= AbilityType.DamageRate;
			_HitSound				= SingleTon<TableMgr>.Instance.GetNormalHitSound(_HeroNum);
		}
		else
		{
			_HitEffect				= SingleTon<TableMgr>.Instance.GetSkillTargetEffect(this._SkillID);
			_EffectType				= SingleTon<TableMgr>.Instance.GetSkillEffectType(this._SkillID);
			_HitSound				= SingleTon<TableMgr>.Instance.GetSkillHitSound(this._SkillID);
		}

		this._DamageType			= _DamageType;
	}
	
	public void SetDamage(double _BaseDamage, bool _IsCritical, float _Critical)
	{
		this._BaseDamage			= _BaseDamage;
		// Heals never crit, and a hit that is not critical always uses a multiplier of 1.
		this._IsCritical			= (GetDamageType() == DamageType.Heal) ? false : _IsCritical;
		this._Critical				= (this._IsCritical) ? _Critical : 1f;
	}
	
	/// <summary>
	/// Provocation returns the skill value divided by 1000, and heals scale the base by that value
	/// without rounding; every other type, buffs included, takes the defence path. Example: base
	/// 500, DEF 200 and penetration 250 give def 150; a 1.5 crit yields 525, and a skill value of
	/// 1200 makes it 630. A result of 0 or below becomes 1, and Math.Round rounds halves to even.
	/// </summary>
	public double CalcDamage(double _DEF)
	{
		if(_EffectType == AbilityType.Provocation)
			return SingleTon<TableMgr>.Instance.GetSkillEffectValue(_SkillID)/1000f;
		
		double damage = _BaseDamage;
		if(GetDamageType() == DamageType.Heal)
		{
			damage *= SingleTon<TableMgr>.Instance.GetSkillEffectValue(_SkillID)/1000f;
			return damage;
		}
		
		double def = _DEF - _DEF*(_Peneration/1000f);
		damage = (damage - def)*_Critical;
		if(_SkillID >= 0)
			damage *= SingleTon<TableMgr>.Instance.GetSkillEffectValue(_SkillID)/1000f;
		return System.Math.Round(((damage > 0f) ? (damage) : 1f));
	}
	
	public bool CalcIsHit(double _Avoid)
	{
		// UnityEngine's Random.Range with ints excludes the top value, so the roll runs from 0 to
		// 999. With hit rate 900 and avoid 100, rolls up to 800 hit, which is 801 in 1000; a
		// difference below 0 never hits.
		return ( Random.Range(0, 1000) <= (_HitRate- _Avoid) );
	}

	public DamageType GetDamageType()
	{
		switch(_EffectType)
		{
		case AbilityType.DamageRate:			return DamageType.Attack;
		case AbilityType.HealRate:				return DamageType.Heal;
		case AbilityType.AddAttackRate:			return DamageType.Buff;
		case AbilityType.AddDefenseRate:		return DamageType.Buff;
		case AbilityType.AddHpRate:				return DamageType.Buff;
		case AbilityType.AddCriticalRate:		return DamageType.Buff;
		case AbilityType.AddCriticalAttackRate:	return DamageType.Buff;
		case AbilityType.AddHitRate:			return DamageType.Buff;
		case AbilityType.AddAvoidRate:			return DamageType.Buff;
		case AbilityType.AddPenerationRate:		return DamageType.Buff;
		case AbilityType.AddAttackValue:		return DamageType.Buff;
		case AbilityType.AddDefenseValue:		return DamageType.Buff;
		case AbilityType.AddHpValue:			return DamageType.Buff;
		case AbilityType.AddResStoneRate:		return DamageType.Buff;
		case AbilityType.ReduceFairyLvUpCostRate:	return DamageType.Buff;
		case AbilityType.ReduceFairyTimeRate:	return DamageType.Buff;
		case AbilityType.AddGetCombatGoldRate:	return DamageType.Buff;
		case AbilityType.ReduceHeroLvUpCostRate:return DamageType.Buff;
		case AbilityType.ReduceSkillDelayRate:	return DamageType.Buff;
		case AbilityType.AddGetFairyGoldRate:	return DamageType.Buff;
		case AbilityType.Provocation:			return DamageType.Buff;
		default:								return DamageType.Unknown;
		}
	}

	public float GetBuffDurationTime()
	{
		return SingleTon<TableMgr>.Instance.GetSkillDurationTime(_SkillID);
	}
}
