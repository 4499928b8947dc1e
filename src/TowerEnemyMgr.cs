/*
 * Sets up an enemy for the tower mode. SetStatus registers it with UnitMgr and turns on its
 * navigation agent and object, then derives level and grade from the current floor and the other
 * stats from its table row. Dead adds tower-kill progress.
 */
using UnityEngine;

public class TowerEnemyMgr : EnemyMgr
{
    protected override void SetStatus()
    {
        SingleTon<UnitMgr>.Instance.AddEnemyList(this);
        this._Agent.enabled = true;
        this.gameObject.SetActive(true);

        // The floor counter is zero-based here, so floor 0 yields level 1. ATK and DEF below are
        // computed from this level, so it must be set first.
        this._LV = SingleTon<PlayerMgr>.Instance.GetFloor() + 1;
        this._Grade = SingleTon<TableMgr>.Instance.GetTowerGrade(SingleTon<PlayerMgr>.Instance.GetFloor());

        this._Awaken = SingleTon<TableMgr>.Instance.GetAwaken(this._TableNum);
        this._Race = SingleTon<TableMgr>.Instance.GetRace(this._TableNum);
        this._Type = SingleTon<TableMgr>.Instance.GetType(this._TableNum);

        this._AutoSkillID = SingleTon<TableMgr>.Instance.GetSkillID(this._TableNum, 2);

        this._ATK = SingleTon<TableMgr>.Instance.GetTotalATK(this._TableNum, this._LV);
        this._DEF = SingleTon<TableMgr>.Instance.GetTotalDEF(this._TableNum, this._LV);

        this._Range = SingleTon<TableMgr>.Instance.GetRange(this._TableNum);
        this._Critical = SingleTon<TableMgr>.Instance.GetCritical(this._TableNum);
        this._CriticalAtk = SingleTon<TableMgr>.Instance.GetCriticalATK(this._TableNum);
        this._Peneration = SingleTon<TableMgr>.Instance.GetPenetration(this._TableNum);

        this._HitRate = SingleTon<TableMgr>.Instance.GetHitRate(this._TableNum);
        this._Avoid = SingleTon<TableMgr>.Instance.GetAvoid(this._TableNum);

        // Buffs are cleared and both cooldowns are applied with 0.1 only after all stats are in
        // place.
        this.ResetActiveBuff();
        this.ApplySkillCool(0.1f);
        this.ApplyAutoSkillCool(0.1f);
    }

    protected override void Dead()
    {
        // The base death handling runs first, then the tower-kill counter rises by one for both
        // achievements and events.
        base.Dead();
        SingleTon<PlayerMgr>.Instance.AddAchievementValue(ACHIEVEMENT_TYPE.TOWER_KILL, 1);
        SingleTon<PlayerMgr>.Instance.AddEventValue(ACHIEVEMENT_TYPE.TOWER_KILL, 1);
    }
}
