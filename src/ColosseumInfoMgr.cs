/*
 * Colosseum lobby popup: SetScreen shows the heroes placed in the colosseum slots, their summed
 * attack, defense and HP, the player's score, rank, wins and win rate, and the entry-charge label.
 * Update runs each frame to enable the enter button and to refresh the charge label with a
 * countdown while charges are below the maximum. The click handlers play the click sound and hand
 * off to the ranking, reward help, party or opponent popups. Click_Enter closes this popup before
 * asking the network layer for opponents.
 */
using UnityEngine;
using System;

public class ColosseumInfoMgr : NormalPopup<ColosseumInfoMgr>
{
    public UILabel[] _Labels;
    public GameObject[] _HeroEmpty;
    public UITexture[] _HeroPortraits;
    public UISprite[] _HeroGrades;
    public UILabel[] _HeroAwakens;
    public UILabel[] _HeroLvs;
    public UIButton _EnterButton;
    public UIButton _RewardButton;

    public void Show()
    {
        Open();
        SetScreen();
    }

    public void SetScreen()
    {
        double posttotalatk = 0;
        double posttotaldef = 0;
        double posttotalhp = 0;
        // The slot count is taken from _HeroEmpty, so every other per-slot array must be at least
        // as long; a negative slot value means the slot is empty.
        for (int i = 0; i < _HeroEmpty.Length; i++)
        {
            int idx = SingleTon<PlayerMgr>.Instance.GetColosseumHeroSlot(i);
            if (idx >= 0)
            {
                // The player's level is used for every hero, both in the level label and in the
                // stat totals; the label adds 1, so plv 0 shows as Lv. 1.
                int plv = SingleTon<PlayerMgr>.Instance.GetLv();
                _HeroEmpty[i].SetActive(false);
                _HeroPortraits[i].gameObject.SetActive(true);
                _HeroPortraits[i].mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("face", idx);
                _HeroGrades[i].spriteName = string.Format("Grade_S_0{0}", SingleTon<PlayerMgr>.Instance.GetHeroGrade(idx));
                _HeroAwakens[i].text = string.Format("{0}", SingleTon<PlayerMgr>.Instance.GetHeroAwaken(idx) + 1);
                _HeroLvs[i].text = string.Format("Lv. {0}", plv + 1);

                posttotalatk += SingleTon<TableMgr>.Instance.GetTotalATK(idx, plv);
                posttotaldef += SingleTon<TableMgr>.Instance.GetTotalDEF(idx, plv);
                posttotalhp += SingleTon<TableMgr>.Instance.GetTotalHP(idx, plv);
            }
            else
            {
                _HeroEmpty[i].SetActive(true);
                _HeroPortraits[i].gameObject.SetActive(false);
            }
        }

        // The rate is scaled to a percentage and rounded to two decimals: 0.123456 becomes
        // 12.3456, then 1234.56, which rounds to 1235 and becomes 12.35.
        float winrate = SingleTon<PlayerMgr>.Instance.GetColosseumWinRate() * 100f;
        winrate = Mathf.Round(winrate * 100f) / 100f;

        _Labels[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[0], 502);
        _Labels[1].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], 503), SingleTon<PlayerMgr>.Instance.GetColosseumScore());
        _Labels[2].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Labels[2], 504), SingleTon<PlayerMgr>.Instance.GetColosseumRank(), 0);
        _Labels[3].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Labels[3], 505), SingleTon<PlayerMgr>.Instance.GetColosseumWin(), winrate);
        _Labels[4].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[4], 506);
        _Labels[5].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[5], 507);
        _Labels[6].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[6], 508);
        _Labels[7].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[7], 518);
        _Labels[8].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[8], 234);
        _Labels[9].text = SingleTon<SystemMgr>.Instance.GetDoubleString(posttotalatk);
        _Labels[10].text = SingleTon<SystemMgr>.Instance.GetDoubleString(posttotaldef);
        _Labels[11].text = SingleTon<SystemMgr>.Instance.GetDoubleString(posttotalhp);
        _Labels[12].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Labels[12], 509), SingleTon<PlayerMgr>.Instance.GetChargedItem(0));
    }

    public void Close()
    {
        base.Close();
    }

	// Update is called once per frame
	void Update () {

        // Nothing is refreshed until the player data is loaded (IDX not negative) and the table
        // reports more than zero charged items.
        if(SingleTon<PlayerMgr>.Instance == null || SingleTon<PlayerMgr>.Instance.GetIDX() < 0 || SingleTon<TableMgr>.Instance.GetChargedItemCnt() <= 0)
        {
            return;
        }

        int cnt = 0;
        for (int i = 0; i < _HeroEmpty.Length; i++)
        {
            if (SingleTon<PlayerMgr>.Instance.GetColosseumHeroSlot(i) >= 0)
            {
                cnt++;
            }
        }

        int ccnt = SingleTon<PlayerMgr>.Instance.GetChargedItem(0);
        // Entering needs at least one filled slot and at least one stored charge.
        _EnterButton.isEnabled = (cnt > 0 && ccnt > 0);

        // At or above the maximum no recharge is pending, so only the count is shown.
        if (ccnt >= SingleTon<TableMgr>.Instance.GetChargedItemMax(0))
        {
            _Labels[12].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Labels[12], 509), SingleTon<PlayerMgr>.Instance.GetChargedItem(0));
        }
        else
        {
            // Remaining seconds are the last charge time plus the recharge interval minus now. The
            // wait-time buff shortens this in thousandths: a buff of 200 gives a rate of 0.8, so
            // 300 seconds left becomes 240, shown as 4 minutes 0 seconds.
            double time = (SingleTon<PlayerMgr>.Instance.GetChargedTime(0) + SingleTon<TableMgr>.Instance.GetChargedItemTime(0)) - SingleTon<SystemMgr>.Instance.GetTimestamp();
            float waitrate = (1000f - SingleTon<PlayerMgr>.Instance.GetPlayerSkillBuff(AbilityType.ReduceColosseumWaitTimeRate)) / 1000f;
            // A buff of 1000 or more would make the rate zero or negative, so the clamp keeps it
            // at 0 and the countdown shows zero instead of a negative time.
            waitrate = Mathf.Max(0f, waitrate);
            TimeSpan timespan = new TimeSpan(0, 0, (int)(time * waitrate));
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendFormat(SingleTon<TableMgr>.Instance.GetLanguage(_Labels[12], 509), SingleTon<PlayerMgr>.Instance.GetChargedItem(0));
            sb.AppendLine();
            sb.AppendFormat(SingleTon<TableMgr>.Instance.GetLanguage(_Labels[12], 512), timespan.Minutes, timespan.Seconds);
            _Labels[12].text = string.Format(sb.ToString(), new object[0]);

        }
	
	}

    public void Click_Rank()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        SingleTon<BottomUIMgr>.Instance.Click_Close();
        SingleTon<RankingMgr>.Instance.Show(SC_RANKTYPE.COLOSSEUM_MYSCORE);
    }

    public void Click_Reward()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        SingleTon<ColosseumHelpMgr>.Instance.Show();
    }


    public void Click_Party()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        SingleTon<PartyMgr>.Instance.Show(1);
    }

    public void Click_Enter()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        Close();
        // The free-refresh flag is used once: the request passes 1 and the flag is cleared, so
        // later entries pass 0 until something sets the flag again.
        if(SingleTon<OpponentListMgr>.Instance._EnableFreeReflash)
        {
            SingleTon<NetworkMgr>.Instance.SelectOpponent(1);
            SingleTon<OpponentListMgr>.Instance._EnableFreeReflash = false;
        }
        else
        {
            SingleTon<NetworkMgr>.Instance.SelectOpponent(0);
        }
        
        SingleTon<OpponentListMgr>.Instance.Show();
    }

    public void Click_Receive()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        // The bottom UI is closed before the saved-rank request is made.
        SingleTon<BottomUIMgr>.Instance.Click_Close();
        SingleTon<PlayerMgr>.Instance.GetSaveRank();
    }
}
