/*
 * Drives the stage screen's top bar. SetScreen, run from Start, fills the localized labels, the
 * boss button and the player and episode info once. Update refreshes the currency counters, the
 * play-speed readout and the "new" markers every frame from the PlayerMgr, MailMgr and
 * InventoryMgr singletons. When GetStageInEpisode() returns 9, a self-restarting coroutine counts
 * PlayerMgr._BossAutoCnt down on _Label[12] and enters the boss scene at zero, unless PrefsMgr's
 * boss-auto value is 1. Click handlers play a shared effect, close the bottom panel and open
 * another manager's window, while the quick-boss pair confirms and spends a resurrection item and
 * then jumps to the boss stage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StageUIMgr : InGameUIMgr
{
    public UILabel[] _Label;
    public GameObject[] _TopButton;
    public TweenRotation _BossEffect;

    public UILabel[] _LabelResource;

    public GameObject[] _NewPoint;

    public UIButton _EventButton;

    /// <summary>
    /// Last dimension-coin amount written to _LabelResource[0]. Update compares against it so the
    /// formatted string is rebuilt only when the amount changes.
    /// </summary>
    private double _Resource;

    /// <summary>
    /// Returns the shared InGameUIMgr singleton cast with "as", so it is null whenever that
    /// singleton is not a StageUIMgr.
    /// </summary>
    public static StageUIMgr Instance
    {
        get { return MonoSingleton<InGameUIMgr>.Instance as StageUIMgr; }
    }


    void Start()
    {
        this.SetScreen();
    }

    void Update()
    {
        // Dimension coins go through SystemMgr.GetDoubleString only on change, while gold,
        // diamonds and the speed label below are rebuilt every frame.
        if (this._Resource != SingleTon<PlayerMgr>.Instance.GetResource(POINT_ITEM_ID.DIMENSION_COIN))
        {
            this._Resource = SingleTon<PlayerMgr>.Instance.GetResource(POINT_ITEM_ID.DIMENSION_COIN);
            this._LabelResource[0].text = SingleTon<SystemMgr>.Instance.GetDoubleString(_Resource);
        }
        
        this._LabelResource[1].text = string.Format("{0:n0}", SingleTon<PlayerMgr>.Instance.GetResource(POINT_ITEM_ID.GOLD));
        this._Label[14].text = string.Format("{0:n0}", SingleTon<PlayerMgr>.Instance.GetResource(POINT_ITEM_ID.DIAMOND));
        // The second line is the remaining play-speed time: the end timestamp from
        // GetPlaySpeedTime minus the current timestamp, formatted by GetDateTime with argument 1.
        this._Label[2].text = string.Format("x{0}\n{1}", SingleTon<PlayerMgr>.Instance.GetPlaySpeed(), SingleTon<SystemMgr>.Instance.GetDateTime(SingleTon<PlayerMgr>.Instance.GetPlaySpeedTime() - SingleTon<SystemMgr>.Instance.GetTimestamp(), 1));

        if (SingleTon<PlayerMgr>.Instance != null)
        {
            // The achievement marker _NewPoint[1] lights if any entry of _AchieveChecks is true,
            // and the loop stops at the first one found.
            bool _Value = false;
            for (int i = 0; i < SingleTon<PlayerMgr>.Instance._AchieveChecks.Length; i++)
            {
                if (SingleTon<PlayerMgr>.Instance._AchieveChecks[i]) { _Value = true; break; }
            }

            _NewPoint[1].SetActive(_Value);
            _Value = false;
            // The event marker _NewPoint[3] lights if any daily event index from 0 to
            // GetEventDailyTypeCount() - 1 reports checkable. The other markers mirror single
            // flags, _NewPoint[5] needs at least one MONTHLY_CARD_2 charge, and _NewPoint[0] is
            // not set here.
            for (int i = 0; i < SingleTon<TableMgr>.Instance.GetEventDailyTypeCount(); i++)
            {
                if (SingleTon<PlayerMgr>.Instance.GetEventCheckable(i)) { _Value = true; break; }
            }
			_NewPoint[2].SetActive(SingleTon<MailMgr>.Instance._New);
			_NewPoint[3].SetActive(_Value);
			_NewPoint[4].SetActive(SingleTon<InventoryMgr>.Instance._New);
            _NewPoint[5].SetActive(SingleTon<PlayerMgr>.Instance.GetChargedItem(PACKAGE_ID.MONTHLY_CARD_2) >= 1);
            _NewPoint[6].SetActive(SingleTon<PlayerMgr>.Instance._ConnectionCheck);
            _NewPoint[7].SetActive(SingleTon<PlayerMgr>.Instance._ExplorationCheck);
        }
    }

    /// <summary>
    /// Labels 2, 12 and 14 are skipped because Update and the boss countdown write them. Every
    /// other label gets its text from TableMgr.GetLanguage with a single text ID.
    /// </summary>
    public override void SetScreen()
    {
        this._Label[0].text = SingleTon<TableMgr>.Instance.GetLanguage(this._Label[0], new int[] { 13 });
        this._Label[1].text = SingleTon<TableMgr>.Instance.GetLanguage(this._Label[1], new int[] { 14 });
        this._Label[3].text = SingleTon<TableMgr>.Instance.GetLanguage(this._Label[3], new int[] { 553 });
        this._Label[4].text = SingleTon<TableMgr>.Instance.GetLanguage(this._Label[4], new int[] { 114 });
        this._Label[5].text = SingleTon<TableMgr>.Instance.GetLanguage(this._Label[5], new int[] { 222 });
        this._Label[6].text = SingleTon<TableMgr>.Instance.GetLanguage(this._Label[6], new int[] { 211 });
        this._Label[7].text = SingleTon<TableMgr>.Instance.GetLanguage(this._Label[7], new int[] { 115 });
        this._Label[8].text = SingleTon<TableMgr>.Instance.GetLanguage(this._Label[8], new int[] { 804 });
        this._Label[9].text = SingleTon<TableMgr>.Instance.GetLanguage(this._Label[9], new int[] { 215 });
        this._Label[10].text = SingleTon<TableMgr>.Instance.GetLanguage(this._Label[10], new int[] { 228 });
        this._Label[11].text = SingleTon<TableMgr>.Instance.GetLanguage(this._Label[11], new int[] { 538 });
        this._Label[13].text = SingleTon<TableMgr>.Instance.GetLanguage(this._Label[13], new int[] { 1749 });
        this._Label[15].text = SingleTon<TableMgr>.Instance.GetLanguage(this._Label[15], new int[] { 1684 });
        this._Label[16].text = SingleTon<TableMgr>.Instance.GetLanguage(this._Label[16], new int[] { 69 });
		this._Label[17].text = SingleTon<TableMgr>.Instance.GetLanguage(this._Label[17], new int[] { 1950 });
        //Alert
        this._Label[18].text = SingleTon<TableMgr>.Instance.GetLanguage(this._Label[18], new int[] { 2009 });
        // The boss button is shown only when GetStageInEpisode() returns 9. With a boss-auto value
        // of 1 the countdown label is cleared and no auto entry starts. Otherwise the countdown
        // coroutine is started by name so StopBossAutoEnter can stop it.
        if (SingleTon<PlayerMgr>.Instance.GetStageInEpisode() == 9)
        {
            this._TopButton[1].SetActive(true);
            if (SingleTon<PrefsMgr>.Instance.GetBossAuto() == 1) { this._Label[12].text = string.Empty; }
            else { StartCoroutine("BossAutoEnter"); }
        }
        else
        {
            this._TopButton[1].SetActive(false);
        }

        this._LabelEpisode[0].text = SingleTon<TableMgr>.Instance.GetEpisodeName(_LabelEpisode[0]);
        // Stage and level come from zero-based counters, so GetStageFull() 0 shows as 1 and
        // GetLv() 0 shows "LV\n1".
        this._LabelEpisode[1].text = string.Format("{0}\n{1}", SingleTon<TableMgr>.Instance.GetLanguage(this._LabelEpisode[1], new int[] { 16 }), SingleTon<PlayerMgr>.Instance.GetStageFull() + 1);
        this._LabelPlayer[0].text = string.Format("LV\n{0}", SingleTon<PlayerMgr>.Instance.GetLv() + 1);
        this._LabelPlayer[1].text = SingleTon<PlayerMgr>.Instance.GetName();

        // The event button is clickable only while GetEventDays() is above zero.
        this._EventButton.isEnabled = SingleTon<PlayerMgr>.Instance.GetEventDays() > 0;
    }

    /// <summary>
    /// Stopping by name works because every BossAutoEnter run, including each self-restart, is
    /// started with the string overload.
    /// </summary>
    public void StopBossAutoEnter()
    {
        StopCoroutine("BossAutoEnter");
    }

    /// <summary>
    /// Runs one tick of the boss countdown: it waits, decrements _BossAutoCnt, then either shows
    /// the count and starts the next tick or enters the boss. Click_Boss sets the count to 11, so a
    /// fresh countdown shows 10 down to 1 and enters on the eleventh tick, after eleven waits of
    /// the play-speed value each.
    /// </summary>
    IEnumerator BossAutoEnter()
    {
        float _Speed = SingleTon<PlayerMgr>.Instance.GetPlaySpeed();
        // A play speed of 0 would give zero-length waits and end the countdown within a few
        // frames, so 1 second is used instead.
        if (_Speed == 0) { _Speed = 1f; }

        yield return new WaitForSeconds(_Speed);

        SingleTon<PlayerMgr>.Instance._BossAutoCnt--;
        if (SingleTon<PlayerMgr>.Instance._BossAutoCnt > 0)
        {
            // The localized string needs a {0} placeholder, which receives the remaining count.
            this._Label[12].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(null, new int[] { 1637 }), SingleTon<PlayerMgr>.Instance._BossAutoCnt);
            StartCoroutine("BossAutoEnter");
        }
        else { this._Label[12].text = string.Empty; Click_Boss(); }
    }

    /// <summary>
    /// Rewinds _BossEffect to its start and plays it forward again, restarting the rotation from
    /// the beginning.
    /// </summary>
    public void BossEffectEnd()
    {
        this._BossEffect.ResetToBeginning();
        this._BossEffect.PlayForward();
    }

    /// <summary>
    /// Every Click_ handler below follows the same order: play SystemMgr._FX[0], close the bottom
    /// UI panel, then open the target window. This one opens the store with arguments 0 and 4.
    /// </summary>
    public void Click_Double()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        SingleTon<BottomUIMgr>.Instance.Click_Close();
        SingleTon<StoreMgr>.Instance.Show(0, 4);
    }

    /// <summary>
    /// Writing boss-auto 0 means the next SetScreen on a boss stage starts the countdown again, and
    /// _BossAutoCnt is reset to 11 for it. The tutorial step runs after the scene change is
    /// requested, and only while the first tutorial object is active.
    /// </summary>
    public void Click_Boss()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        SingleTon<PrefsMgr>.Instance.SetBossAuto(0);
        SingleTon<PlayerMgr>.Instance._BossAutoCnt = 11;
        SingleTon<SystemMgr>.Instance.MoveScene("Boss", false);
        if (SingleTon<TutorialMgr>.Instance._Visible[0].activeSelf) { SingleTon<TutorialMgr>.Instance.Boss(); }
    }

    public void Click_Option()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        SingleTon<BottomUIMgr>.Instance.Click_Close();
        SingleTon<OptionMgr>.Instance.Show();
    }

    public void Click_Inventory()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        SingleTon<BottomUIMgr>.Instance.Click_Close();
        SingleTon<InventoryMgr>.Instance.Show();
    }

    public void Click_Achieve()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        SingleTon<BottomUIMgr>.Instance.Click_Close();
        SingleTon<AchieveMgr>.Instance.Show();
    }

	 public void Click_Mail()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        SingleTon<BottomUIMgr>.Instance.Click_Close();
        SingleTon<MailMgr>.Instance.Show();
    }

    public void Click_Gold()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        SingleTon<BottomUIMgr>.Instance.Click_Close();
        SingleTon<StoreMgr>.Instance.Show(0, 1);
    }

    public void Click_Diamond()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        SingleTon<BottomUIMgr>.Instance.Click_Close();
        SingleTon<StoreMgr>.Instance.Show(0, 2);
    }

    public void Click_Store()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        SingleTon<BottomUIMgr>.Instance.Click_Close();
        // While the first tutorial object is active, the store opens with arguments 0 and 3 and
        // the two gacha tutorial steps follow. Otherwise it opens with -1 and 0.
        if (SingleTon<TutorialMgr>.Instance._Visible[0].activeSelf)
        {
            SingleTon<StoreMgr>.Instance.Show(0, 3);
            SingleTon<TutorialMgr>.Instance.GachaA();
            SingleTon<TutorialMgr>.Instance.GachaC();
        }
        else
        {
            SingleTon<StoreMgr>.Instance.Show(-1, 0);
        }
    }

    public void Click_Rank()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        SingleTon<BottomUIMgr>.Instance.Click_Close();
        SingleTon<RankingMgr>.Instance.Show(0);
    }

    public void Click_Attendance()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        SingleTon<BottomUIMgr>.Instance.Click_Close();
        SingleTon<AttendanceMgr>.Instance.Show();
    }

    public void Click_Help()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        SingleTon<BottomUIMgr>.Instance.Click_Close();
        SingleTon<HeroInfoHelpMgr>.Instance.Show();
    }

    public void Click_Event()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        SingleTon<BottomUIMgr>.Instance.Click_Close();
        SingleTon<EventMgr>.Instance.Show();
    }

    public void Click_HeroList()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        SingleTon<BottomUIMgr>.Instance.Click_Close();
        SingleTon<HeroListMgr>.Instance.Show();
    }

    public void Click_HeroView()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        SingleTon<BottomUIMgr>.Instance.Click_Close();
        SingleTon<HeroViewMgr>.Instance.Show();
    }
    //Alert
    public void Click_QuickBoss()
    {
        // Only checks and shows a dialog, and nothing is spent here. In the Stage scene, with
        // GetResurrection() above zero and at least one RESURRECTION item, a two-button dialog
        // calls QuickBoss on confirm. Each failed condition shows its own one-button message.
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        if(SceneManager.GetActiveScene().name == "Stage")
        {
			if (SingleTon<PlayerMgr>.Instance.GetResurrection () > 0) {
                if (SingleTon<PlayerMgr>.Instance.GetResource (POINT_ITEM_ID.RESURRECTION) > 0) {
                    SingleTon<TwoButtonMgr>.Instance.Show (QuickBoss, null, 2, 3, 772, 1768);
                } else {
					SingleTon<OneButtonMgr>.Instance.Show (null, (int)E_OneButtonType.OneButton, 772, 1779);
				}
			} else {
				SingleTon<OneButtonMgr>.Instance.Show (null, (int)E_OneButtonType.OneButton, 772, 1786);
			}
        }
        else
		{ 
			SingleTon<OneButtonMgr>.Instance.Show (null, (int)E_OneButtonType.OneButton, 772, 1787);
		}
    }

    public void QuickBoss()
    {
        // Repeats Click_QuickBoss's checks because the state can change while the dialog is open.
        // UseResource is the step that spends the item, and if it returns false the not-enough
        // message is shown instead.
        if (SceneManager.GetActiveScene().name == "Stage")
        {
            if (SingleTon<PlayerMgr>.Instance.GetResurrection() > 0)
            {
                if (SingleTon<PlayerMgr>.Instance.UseResource(POINT_ITEM_ID.RESURRECTION, 1))
                {
                    // Moves to the stage whose index ends in 9 within the current block of ten,
                    // using integer division: GetStageFull() 23 gives (2 + 1) * 10 - 1 = 29, and
                    // 29 stays 29. Click_Boss then enters the boss scene.
                    int _Value = (SingleTon<PlayerMgr>.Instance.GetStageFull() / 10 + 1) * 10 - 1;
                    SingleTon<PlayerMgr>.Instance.SetStage(_Value, true);
                    this.Click_Boss();
                }
                else
                    SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, 1779);
            }
            else
            {
                SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, 1786);
            }
        }
        else
        {
            SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, 1787);
        }
    }

    public void Click_SecretStore()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        SingleTon<BottomUIMgr>.Instance.Click_Close();
        SingleTon<SecretStoreMgr>.Instance.Show(0);
    }

    public void Click_Artifact()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        SingleTon<BottomUIMgr>.Instance.Click_Close();
        SingleTon<ArtifactMgr>.Instance.Show();
    }

    /// <summary>
    /// Opens TeamColorMgr with argument 2 after the usual effect and panel close.
    /// </summary>
    public void Click_Connection()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        SingleTon<BottomUIMgr>.Instance.Click_Close();
        SingleTon<TeamColorMgr>.Instance.Show(2);
    }

    public void Click_Exploration()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        SingleTon<BottomUIMgr>.Instance.Click_Close();
        SingleTon<ExplorationMgr>.Instance.Show();
    }
}
