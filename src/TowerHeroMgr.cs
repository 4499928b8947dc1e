/*
 * Builds and runs a hero for the tower mode from the player's tower slot assignments. SetHero
 * resolves the slot to a table row, calls SetStatus, applies cooldowns and attaches the model.
 * Buff totals draw on the tower party buff list, and skill use waits on TowerMgr's battle state.
 */
using UnityEngine;

public class TowerHeroMgr : HeroMgr
{
    public override void SetHero(int _SlotNum)
    {
        this._SlotNum = _SlotNum;
        this._TableNum = SingleTon<PlayerMgr>.Instance.GetTowerHeroSlot(_SlotNum);
        // A slot value of -1 marks an empty slot: the object is hidden, and no stats, cooldowns or
        // model are set.
        if (this._TableNum == -1)
            this.gameObject.SetActive(false);
        else
        {
            this.SetList();
            this.SetStatus();
            this.ApplySkillCool(0.15f);
            this.ApplyAutoSkillCool(0.15f);

            // The model prefab is fetched only once. On later calls the existing one is
            // re-parented and its local position, scale and rotation are reset so it sits on this
            // unit.
            if (this._Obj == null)
            {
                this._Obj = SingleTon<ResourceMgr>.Instance.GetPrefab("hero", this._TableNum);
            }

            this._Obj.transform.parent = this.transform;
            this._Obj.transform.localPosition = Vector3.zero;
            this._Obj.transform.localScale = Vector3.one;
            this._Obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            this._Animation = this._Obj.GetComponentInChildren<Animation>();
        }
    }

    public override void SetStatus()
    {
        // Passive skills for this slot are registered before the other stats. The level is the
        // player's level rather than a per-hero value, so every tower hero gets the same level.
        SingleTon<TableMgr>.Instance.SetPassiveSkill(this._SlotNum, this._TableNum);
		this._LV = SingleTon<PlayerMgr>.Instance.GetLv();
		this._Grade = SingleTon<PlayerMgr>.Instance.GetHeroGrade(this._TableNum);
		this._Awaken = SingleTon<PlayerMgr>.Instance.GetHeroAwaken(this._TableNum);

		this._Race = SingleTon<TableMgr>.Instance.GetRace(this._TableNum);
		this._Type = SingleTon<TableMgr>.Instance.GetType(this._TableNum);

        // An awaken value of 4 or more swaps the active skill to table slot 4, and below that slot
        // 0 is used.
        if (this._Awaken < 4)
		    this._SkillID = SingleTon<TableMgr>.Instance.GetSkillID(this._TableNum, 0);
        else
            this._SkillID = SingleTon<TableMgr>.Instance.GetSkillID(this._TableNum, 4);
		this._AutoSkillID = SingleTon<TableMgr>.Instance.GetSkillID(this._TableNum, 2);

		this._ATK = SingleTon<TableMgr>.Instance.GetTotalATK(this._TableNum, this._LV);
		this._DEF = SingleTon<TableMgr>.Instance.GetTotalDEF(this._TableNum, this._LV);

		this._Range = SingleTon<TableMgr>.Instance.GetRange(this._TableNum);
		this._Critical = SingleTon<TableMgr>.Instance.GetCritical(this._TableNum);
		this._CriticalAtk = SingleTon<TableMgr>.Instance.GetCriticalATK(this._TableNum);
		this._Peneration = SingleTon<TableMgr>.Instance.GetPenetration(this._TableNum);

		this._HitRate = SingleTon<TableMgr>.Instance.GetHitRate(this._TableNum);
		this._Avoid = SingleTon<TableMgr>.Instance.GetAvoid(this._TableNum);
		this.ResetActiveBuff();
    }

    /// <summary>
    /// Sums the buffs selected by the flag bits. With PassiveSkill | ActiveSkill, each passive
    /// row's column for this ability is added to the active buff for it. Party and player-skill
    /// buffs are added only when their bits are set.
    /// </summary>
    public override float GetTotalBuffAbilityValue(AbilityType _AbilityType, GetBuffAbilityFlag _Flags )
    {
        float _Value = 0;
        if ((_Flags & GetBuffAbilityFlag.PassiveSkill) != 0)
        {
            for (int i = 0; i < this._PassiveBuff.GetLength(0); i++)
            {
                _Value += this._PassiveBuff[i, (int)_AbilityType];
            }
        }

        if ((_Flags & GetBuffAbilityFlag.ActiveSkill) != 0)
        {
            _Value += this._ActiveBuff[(int)_AbilityType];
        }

        if ((_Flags & GetBuffAbilityFlag.PartyEffect) != 0)
        {
            // Uses the tower party buff list _T_PartyBuff, with each entry indexed by ability.
            for (int i = 0; i < SingleTon<PlayerMgr>.Instance._T_PartyBuff.Count; i++)
            {
                _Value += SingleTon<PlayerMgr>.Instance._T_PartyBuff[i][(int)_AbilityType];
            }
        }

        if ((_Flags & GetBuffAbilityFlag.PlayerSkill) != 0)
        {
            _Value += SingleTon<PlayerMgr>.Instance.GetPlayerSkillBuff(_AbilityType);
        }

        return _Value;
    }

    /// <summary>
    /// Checks in priority order: a ready auto skill wins, then an attack, and otherwise the hero
    /// starts searching.
    /// </summary>
    public override void BattleStart()
    {
        if (this.AutoSkillCheck())
        {
            this.AutoSkillStart();
        }
        else if (this.AttackCheck())
        {
            this.AttackStart();
        }
        else
        {
            this.FindStart();
        }
    }

    public override bool ActiveSkillCheck()
    {
        // Passes only when all of these hold: a skill ID of 0 or more, TowerMgr in its Battle
        // state, the cooldown timestamp passed, enemies present, no other active skill in
        // progress, and HP left.
        if (this._SkillID >= 0
            && (SingleTon<TowerMgr>.Instance.GetState() == BattleMgr<TowerMgr>.GameState.Battle)
			&& this._SkillCool <= SingleTon<SystemMgr>.Instance.GetTimestamp()
            && SingleTon<UnitMgr>.Instance.GetEnemyListCnt() > 0
            && SingleTon<UnitMgr>.Instance.GetActiveSkill() == null
            && this.GetRemainHP() > 0)
        {
            // For skill target 3 with no current enemy, one is picked through UnitMgr.FindEnemy
            // before returning true.
            if (SingleTon<TableMgr>.Instance.GetSkillTarget(this._SkillID) == 3 && this._Enemy == null)
                this._Enemy = SingleTon<UnitMgr>.Instance.FindEnemy(this);
            return true;
        }
        else
            return false;
    }

}
