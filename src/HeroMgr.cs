using UnityEngine;

/// <summary>
/// A hero of the player's party in one slot: the stage hero, and the base of the boss, tower and
/// colosseum heroes.
/// </summary>
public class HeroMgr : Unit
{
	[HideInInspector]
	public EnemyMgr				_Enemy;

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

		ResetActiveBuff();
	}
	#endregion
	#region Get
	/// <summary>
	/// The artifacts the player has equipped that apply to this hero.
	/// </summary>
	public float GetTotalEquipAbility(AbilityType _AbilityType)
	{
		throw new System.NotImplementedException("issue 4");
	}

	/// <summary>
	/// Each player level adds 5%, as for the colosseum opponent.
	/// </summary>
	public double GetPlayerLvRate()
	{
		return SingleTon<PlayerMgr>.Instance.GetLv() * 0.05f;
	}
	#endregion
	#region Action Func
	public void ReadyStart()
	{
		throw new System.NotImplementedException("issue 4");
	}

	public void WalkStart(Vector3 _Position)
	{
		throw new System.NotImplementedException("issue 4");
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
