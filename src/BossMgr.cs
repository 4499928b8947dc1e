/*
 * Runs a boss fight scene. Start builds a one-zone arena, places hero and boss, loads the stage
 * prefab and sets time scale, then fades in and hands control to CheckPhase. CheckPhase maps
 * phases to ready, walk, battle and win. A win schedules NextStage, which records progress, may
 * roll a reward, shows the result and returns to the Stage scene.
 */
using UnityEngine;

public class BossMgr : BattleMgr<BossMgr>
{
    private void Start()
    {
        // The arena has one zone with two positions, and these arrays must exist before
        // SetZonePosition writes into them.
        _ZoneNum = new int[1, 1];
        _ZonePosition = new Vector3[1, 2];
        _ZoneRotation = new Vector3[1];
        SetZonePosition();
        SetNextPosition();
        SetHero(0, 0);
        SetEnemy();
        SetStage("boss", SingleTon<PlayerMgr>.Instance.GetEpisodeInTable());

        // While the boss tutorial is showing, time scale 0 pauses scaled time; otherwise the
        // player's chosen speed applies.
        if (SingleTon<TutorialMgr>.Instance._Visible[0].activeInHierarchy == true && SingleTon<TutorialMgr>.Instance._PlayingTuto == "Boss")
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = SingleTon<PlayerMgr>.Instance.GetPlaySpeed();
        }

        SingleTon<BottomUIMgr>.Instance.Show();
        // CheckPhase runs as the fade callback, so phase handling starts only once the overlay has
        // hidden.
        MonoSingleton<InGameUIMgr>.Instance.FadeHide(0.3f, CheckPhase);
    }

    private void SetStage(string _Type, int _Num)
    {
        GameObject _Stage = SingleTon<ResourceMgr>.Instance.GetPrefab(_Type, _Num);
        // The prefab is parented under this manager with local origin and unit scale, so the arena
        // lines up with the zone positions.
        _Stage.transform.parent = transform;
        _Stage.transform.localPosition = Vector3.zero;
        _Stage.transform.localScale = Vector3.one;
    }

    private void SetZonePosition()
    {
        _ZoneNum[0, 0] = 0;
        _ZonePosition[0, 0] = new Vector3(0, 0, 11);
        _ZonePosition[0, 1] = new Vector3(0, 0, 2);
        _ZoneRotation[0] = new Vector3(0, 180f, 0);
    }

    private void SetNextPosition()
    {
        _NextPosition[0] = 0;
        _NextPosition[1] = 1;
        _Way = 0;
    }

    private void SetEnemy()
    {
        // Slot 0 is loaded with the table's boss ID, and its HP is initialised right after.
        SingleTon<UnitMgr>.Instance.GetEnemyMgr(0).SetEnemy(SingleTon<TableMgr>.Instance.GetBossIDX());
        SingleTon<UnitMgr>.Instance.GetEnemyMgr(0).InitHP();
    }

    public override void CheckPhase()
    {
        base.CheckPhase();

        switch (_Phase)
        {
            case 1:
                ReadyStart();
                break;
            case 2:
                WalkStart();
                break;
            case 3:
                BattleStart();
                break;
            case 4:
                _Result = BattleResult.Success;
                // Phase 4 counts as a win. NextStage is looked up by name and runs after 2 seconds
                // of scaled time, so renaming it breaks this call.
                Invoke("NextStage", 2f);
                break;
        }
    }

    public void NextStage()
    {
        if (_Result == BattleResult.Success)
        {
            SingleTon<PlayerMgr>.Instance.AddAchievementValue(3, 1, false);
            SingleTon<PlayerMgr>.Instance.AddEventValue(3, 1, false);
            SingleTon<PlayerMgr>.Instance.AddStage(true, 1);

            // The reward roll happens only with a resurrection count above zero. GetStageFull is
            // read after AddStage, so the tier uses the advanced count.
            if (SingleTon<PlayerMgr>.Instance.GetResurrection() > 0)
            {
                // Integer Random.Range yields 0 to 99, so thresholds act as percentages. Above
                // stage 8000, 75 to 99 gives 16 (25%), 40 to 74 gives 15 (35%) and the rest gives
                // 14 (40%). Lower tiers cut those odds, down to 1% and 4% at stage 1000 or below.
                int _Rndm = Random.Range(0, 100);

                if (SingleTon<PlayerMgr>.Instance.GetStageFull() > 8000)
                {
                    if (_Rndm >= 75)
                    {
                        SingleTon<BossResultMgr>.Instance.Show(true, 16);
                    }
                    else if (_Rndm >= 40)
                    {
                        SingleTon<BossResultMgr>.Instance.Show(true, 15);
                    }
                    else
                    {
                        SingleTon<BossResultMgr>.Instance.Show(true, 14);
                    }
                }
                else if (SingleTon<PlayerMgr>.Instance.GetStageFull() > 4000)
                {
                    if (_Rndm >= 95)
                    {
                        SingleTon<BossResultMgr>.Instance.Show(true, 16);
                    }
                    else if (_Rndm >= 50)
                    {
                        SingleTon<BossResultMgr>.Instance.Show(true, 15);
                    }
                    else
                    {
                        SingleTon<BossResultMgr>.Instance.Show(true, 14);
                    }
                }
                else if (SingleTon<PlayerMgr>.Instance.GetStageFull() > 1000)
                {
                    if (_Rndm >= 97)
                    {
                        SingleTon<BossResultMgr>.Instance.Show(true, 16);
                    }
                    else if (_Rndm >= 65)
                    {
                        SingleTon<BossResultMgr>.Instance.Show(true, 15);
                    }
                    else
                    {
                        SingleTon<BossResultMgr>.Instance.Show(true, 14);
                    }
                }
                else
                {
                    if (_Rndm >= 99)
                    {
                        SingleTon<BossResultMgr>.Instance.Show(true, 16);
                    }
                    else if (_Rndm >= 95)
                    {
                        SingleTon<BossResultMgr>.Instance.Show(true, 15);
                    }
                    else
                    {
                        SingleTon<BossResultMgr>.Instance.Show(true, 14);
                    }
                }
            }

            SingleTon<PlayerMgr>.Instance.AutoCollectFairy();
        }
        else
        {
            // On any result but success, the boss auto setting becomes 1 and the result panel
            // shows a failure.
            SingleTon<PrefsMgr>.Instance.SetBossAuto(1);
            SingleTon<BossResultMgr>.Instance.Show(false, 14);
        }

        // Both outcomes show the fade overlay, then load the Stage scene through MoveStageScene.
        MonoSingleton<InGameUIMgr>.Instance.FadeShow(0.3f, MoveStageScene);
    }

    public void MoveStageScene()
    {
        SingleTon<SystemMgr>.Instance.MoveScene("Stage", false);
    }
}
