/*
 * Sets up a boss enemy for the current stage. SetStatus registers it with the unit manager and
 * activates it. It then derives level and grade from the player's full stage count and pulls its
 * attributes and combat stats from the table by _TableNum. InitHP separately computes boss max HP,
 * and BossMgr calls it right after SetEnemy.
 */
using UnityEngine;

public class BossEnemyMgr : EnemyMgr
{
    protected override void SetStatus()
    {
        SingleTon<UnitMgr>.Instance.AddEnemyList(this);
        _Agent.enabled = true;
        gameObject.SetActive(true);
        // Level is one above the full stage count; the ATK, DEF and HP lookups below all take it.
        _LV = SingleTon<PlayerMgr>.Instance.GetStageFull() + 1;

        // Grade counts whole 3000-stage bands, measured from stage 1000 once past it: stage 4500
        // gives (4500 - 1000) / 3000 = 1, and stage 900 gives 900 / 3000 = 0.
        if(SingleTon<PlayerMgr>.Instance.GetStageFull() > 1000)
        {
            _Grade = (SingleTon<PlayerMgr>.Instance.GetStageFull() - 1000) / 3000;
        }
        else
        {
            _Grade = SingleTon<PlayerMgr>.Instance.GetStageFull() / 3000;
        }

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

    public override void InitHP()
    {
        _MaxHP = SingleTon<TableMgr>.Instance.GetTotalHP(_TableNum, _LV);
        // Table HP is scaled by one plus the boss multiplier divided by 1000, and max HP must be
        // set before GetMaxHP fills remaining HP.
        _MaxHP *= 1 + SingleTon<TableMgr>.Instance.GetBossHpMultiply() / 1000;
        _RemainHP = GetMaxHP();
    }
}
