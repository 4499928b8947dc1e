/*
 * Resurrection popup: it lists the upgradeable skills, shows the player's stones with the amount a
 * resurrection would add, and carries out the resurrection. Show opens the popup and builds the
 * list, then SetScreen starts a self-restarting coroutine that refreshes the stone label until
 * Close stops it. The resurrect buttons set the ad and diamond flags and preview the reward in a
 * three-button dialog. The dialog leads to ResurrectionOK either directly or after an ad, and
 * ResurrectionOK resets progress, grants the stones and loads the Stage scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class ResurrectionMgr : ScrollPopup<ResurrectionMgr>
{
	public UILabel[] _LabelResurrection;
    public UIButton[] _Buttons;

	/// <summary>
	/// Clip offset x from the previous frame, used to turn the bottom gears by how far the list has
	/// scrolled since then.
	/// </summary>
	private float _ScrollTemp;

    /// <summary>
    /// Set to 0 or 1 by the click handlers and ShowAds, then read by ResurrectionOK to compute and
    /// log the reward.
    /// </summary>
    private int _IsAdsReward;
    private int _IsDiamondReward;

    private void Update()
    {
        if (SingleTon<PlayerMgr>.Instance == null)
        {
            return;
        }

        if (_DynamicScroll[0].gameObject.activeSelf)
        {
            if (SceneManager.GetActiveScene().name != "Title")
            {
                // The two gears turn by the same amount in opposite directions. For example, an
                // offset going from 100 to 80 turns the first gear by +20 and the second by -20.
                SingleTon<BottomUIMgr>.Instance._SmallGear[0].Rotate(0f, 0f, _ScrollTemp - _DynamicScroll[0].GetComponent<UIPanel>().clipOffset.x);
                SingleTon<BottomUIMgr>.Instance._SmallGear[1].Rotate(0f, 0f, _DynamicScroll[0].GetComponent<UIPanel>().clipOffset.x - _ScrollTemp);
                _ScrollTemp = _DynamicScroll[0].GetComponent<UIPanel>().clipOffset.x;
            }
        }

        // Button
        if (SingleTon<PlayerMgr>.Instance.GetEnableResurrection())
        {
            // Both resurrect buttons are enabled or disabled every frame from PlayerMgr's current
            // state.
            _Buttons[0].isEnabled = true;
            _Buttons[1].isEnabled = true;
        }
        else
        { 
            _Buttons[0].isEnabled = false;
            _Buttons[1].isEnabled = false;
        }
    }

    public void Show()
    {               
        Open();

        _DynamicScroll[0].SetCnt(SingleTon<PlayerMgr>.Instance.GetPlayerSkillCount());
        _DynamicScroll[0].SetList();
        _DynamicScroll[0].PositionReset();

        // Tutorial
        if (SingleTon<TutorialMgr>.Instance._Visible[0].activeSelf)
        {
            // While the tutorial is visible, the list is advanced six items before the spring
            // move, so it does not open at its start.
            for (int i = 0; i < 6; i++)
            {
                _DynamicScroll[0].SpringNext();
            }
            _DynamicScroll[0].SpringMove();
        }

        SetScreen();
    }

    public void SetScreen()
    {        
        _LabelResurrection[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_LabelResurrection[1], new int[1] { 76 });
        _LabelResurrection[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_LabelResurrection[2], new int[1] { 75 });
        _LabelResurrection[4].text = SingleTon<TableMgr>.Instance.GetLanguage(_LabelResurrection[4], new int[1] { 74 });

        // Stopping by name first keeps a second copy of the refresh loop from starting when
        // SetScreen is called again.
        StopCoroutine("SetResurrectionStone");
        StartCoroutine("SetResurrectionStone");
    }

    public ResurrectionItem GetResurrectionListItem(int _Num)
    {
        return _DynamicScroll[0].GetItem(_Num).GetComponent<ResurrectionItem>();
    }

    IEnumerator SetResurrectionStone()
    {		
		// Refreshes the stone label every 0.025 seconds by restarting itself by name, which is why
		// StopCoroutine with the same name ends it. The label shows current stones plus base and
		// bonus, using the overload without the ad and diamond flags.
		int _BaseValue, _BonusValue;
	    SingleTon<PlayerMgr>.Instance.GetReceivableResurrectionStone(out _BaseValue, out _BonusValue);			

	    _LabelResurrection[0].text = string.Format("{0}(+{1})", SingleTon<PlayerMgr>.Instance.GetResource((int)ResourceID.Stone), _BaseValue + _BonusValue);

		yield return new WaitForSeconds(0.025f);
		StartCoroutine("SetResurrectionStone");
    }

    public void Close()
    {
        StopCoroutine("SetResurrectionStone");
        base.Close();
    }

    public void Click_Resurrection()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        // Tutorial
        if (!SingleTon<TutorialMgr>.Instance._Visible[0].activeSelf)
        {
            // Reached only outside the tutorial, so during the tutorial a plain resurrection does
            // nothing and only the upgraded path proceeds.
            _IsAdsReward = 0;
            _IsDiamondReward = 0;

            if (SingleTon<PlayerMgr>.Instance.GetEnableResurrection())
            {
                int _BaseValue, _BonusValue;
                SingleTon<PlayerMgr>.Instance.GetReceivableResurrectionStone(out _BaseValue, out _BonusValue, _IsAdsReward, _IsDiamondReward);

                // The dialog's buttons map to ShowAds, nothing and ResurrectionOK. The preview
                // uses both flags as they stand.
                SingleTon<ThreeButtonMgr>.Instance.Show(ShowAds, null, ResurrectionOK, 26, 3, 2, 774, new int[] { 73, _BaseValue, _BonusValue });
            }
        }
    }

    public void Click_UpgradeResurrection()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        _IsAdsReward = 0;
        _IsDiamondReward = 1;

        if (SingleTon<PlayerMgr>.Instance.GetEnableResurrection())
        {
            int _BaseValue, _BonusValue;
            SingleTon<PlayerMgr>.Instance.GetReceivableResurrectionStone(out _BaseValue, out _BonusValue, _IsAdsReward, _IsDiamondReward);

            SingleTon<ThreeButtonMgr>.Instance.Show(ShowAds, null, ResurrectionOK, 26, 3, 2, 774, new int[] { 73, _BaseValue, _BonusValue });
        }

        // Tutorial
        if (SingleTon<TutorialMgr>.Instance._Visible[0].activeSelf)
        {
            SingleTon<TutorialMgr>.Instance.Resurrection();
        }
    }

    void ShowAds()
    {
        // The ad flag is set before the ad starts, so ResurrectionOK, passed as the ad's callback,
        // computes and logs the reward with it.
        _IsAdsReward = 1;

        SingleTon<ADColonyMgr>.Instance.ShowAD(ResurrectionOK, 0);
    }

    public void ResurrectionOK()
    {
        // Data
        int _StageFull = SingleTon<PlayerMgr>.Instance.GetStageFull();

        // Like the stage above, the reward is read before the resets below, so the log and the
        // granted stones use values from before the stage is set to 0.
        int _BaseValue, _BonusValue;
        SingleTon<PlayerMgr>.Instance.GetReceivableResurrectionStone(out _BaseValue, out _BonusValue, _IsAdsReward, _IsDiamondReward);

        // UseResource
        if (_IsDiamondReward == 1)
        {
            // In the tutorial, the diamond cost is skipped and the tutorial is advanced instead.
            // Outside it, a failed 500-diamond charge returns before anything is reset or granted.
            if (SingleTon<TutorialMgr>.Instance._Visible[0].activeSelf)
            {
                SingleTon<TutorialMgr>.Instance.Resurrection();
            }
            else
            {
                if (!SingleTon<PlayerMgr>.Instance.UseResource((int)ResourceID.Diamond, 500d))
                {
                    return;
                }
            }   
        }

        // Log
        SingleTon<NetworkMgr>.Instance.UpdateResurrectionLog(_StageFull, _IsAdsReward, _IsDiamondReward, _BaseValue + _BonusValue);

        // Reward
        SingleTon<PlayerMgr>.Instance.ResetAllHeroLv();
        SingleTon<PlayerMgr>.Instance.ResetFairyLv();
        SingleTon<PlayerMgr>.Instance.ResetResource((int)ResourceID.Gold);

        SingleTon<PlayerMgr>.Instance.SetStage(0, true);

        SingleTon<PlayerMgr>.Instance.AddResource((int)ResourceID.Stone, _BaseValue + _BonusValue, true);
        SingleTon<PlayerMgr>.Instance.AddResurrection();

        SingleTon<PlayerMgr>.Instance.AutoCollectFairy();
		SingleTon<PrefsMgr>.Instance.SetBossAuto(0);        

		SingleTon<BottomUIMgr>.Instance.Click_Close();
        SingleTon<SystemMgr>.Instance.MoveScene("Stage");

        SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 1747, 1748, 0, (int)ResourceID.Stone, _BaseValue + _BonusValue);	
    }
}
