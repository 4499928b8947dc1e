/*
 * Drives a hero in a boss fight. Each BattleStart call picks one action by priority: active skill,
 * then auto skill, then basic attack, else target search. ActiveSkillCheck gates the active skill
 * on the boss battle state.
 */
using UnityEngine;

public class BossHeroMgr : HeroMgr
{
    public override void BattleStart()
    {
        // The active skill is tried only when the skill preference reads 0; otherwise the auto
        // skill gets the turn.
        if (ActiveSkillCheck() == true && SingleTon<PrefsMgr>.Instance.GetSkillOnOff() == 0)
        {
            SingleTon<UnitMgr>.Instance.SetActiveSkill(this);
            ActiveSkillStart();
        }
        else
        {
            if (AutoSkillCheck() == true)
            {
                AutoSkillStart();
            }
            else
            {
                if (AttackCheck() == true)
                {
                    AttackStart();
                }
                else
                {
                    FindStart();
                }
            }
        }
    }

    public override bool ActiveSkillCheck()
    {
        if (_SkillID >= 0 && SingleTon<BossMgr>.Instance.GetState() == BossMgr.GameState.Battle
            && _SkillCool <= SingleTon<SystemMgr>.Instance.GetTimestamp() && SingleTon<UnitMgr>.Instance.GetEnemyListCnt() > 0
            && SingleTon<UnitMgr>.Instance.GetActiveSkill() == null && GetRemainHP() > 0)
        {
            // The check has a side effect: for skills whose target type is 3, it picks an enemy if
            // none is held.
            if (SingleTon<TableMgr>.Instance.GetSkillTarget(_SkillID) == 3 && _Enemy == null)
            {
                _Enemy = SingleTon<UnitMgr>.Instance.FindEnemy(this);
            }

            return true;
        }

        return false;
    }
}
