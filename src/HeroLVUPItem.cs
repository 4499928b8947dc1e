/*
 * Drives one party slot in the level-up list. SetItem stores the slot and hero index, then either
 * hides the slot (index below 0) or draws the portrait, grade, awaken, level and price. Update
 * prices the step count from HeroAndFairyMgr.GetUp each frame and enables the button only when
 * gold covers that price. Click_LvUp pays the gold, raises the level, redraws the panel and
 * updates the slot's unit status and counters. Click_Change opens the party view and hero list to
 * swap this slot's hero.
 */
using System;
using UnityEngine;

public class HeroLVUPItem : MonoBehaviour
{
    public GameObject _Visible;
    public UITexture _Portrait;
    public UISprite _Grade;
    public UILabel _AwakenLabel;
    public UILabel _LvLabel;
    public UILabel _PriceLabel;
    public UIButton _LvUpButton;

    private int _SlotNum;
    private int _HeroIDX;
    /// <summary>
    /// SetScreen caches the level, and Update and Click_LvUp price from the cached value.
    /// </summary>
    private int _HeroLv;

    public void SetItem(int _SlotNum, int _HeroIDX)
    {
        this._SlotNum = _SlotNum;
        this._HeroIDX = _HeroIDX;

        if (_HeroIDX >= 0)
        {
            _Visible.SetActive(true);

            SetScreen();
        }
        else
        {
            _Visible.SetActive(false);
        }
    }

    private void SetScreen()
    {
        _HeroLv = SingleTon<PlayerMgr>.Instance.GetHeroLv(_HeroIDX);

        double _Price = GetLvUpPrice(_HeroIDX, _HeroLv, SingleTon<HeroAndFairyMgr>.Instance.GetUp());

        _Portrait.mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("face", _HeroIDX);
        // The sprite name is Grade_S_0 plus the grade, so grade 2 gives Grade_S_02.
        _Grade.spriteName = string.Format("Grade_S_0{0}", SingleTon<PlayerMgr>.Instance.GetHeroGrade(_HeroIDX));
        _AwakenLabel.text = (SingleTon<PlayerMgr>.Instance.GetHeroAwaken(_HeroIDX) + 1).ToString();
        _LvLabel.text = string.Format("Lv. {0}", _HeroLv + 1);
        _PriceLabel.text = SingleTon<SystemMgr>.Instance.GetDoubleString(_Price);
    }

    void Update()
    {
        // The price is recomputed every frame, so changes to gold or to the GetUp step count show
        // up at once.
        double _Price = GetLvUpPrice(_HeroIDX, _HeroLv, SingleTon<HeroAndFairyMgr>.Instance.GetUp());

        _LvUpButton.isEnabled = _Price <= SingleTon<PlayerMgr>.Instance.GetResource((int)ResourceID.Gold);
    }

    public void Click_Change()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        SingleTon<BottomUIMgr>.Instance.Click_Close();

        // Stores the slot on PartyMgr. HeroListItem shows its change buttons while this value is 0
        // or more.
        SingleTon<PartyMgr>.Instance._Selected = _SlotNum;
        SingleTon<PartyMgr>.Instance.Show(0);

        SingleTon<HeroListMgr>.Instance.Show();

        if (SingleTon<TutorialMgr>.Instance._Visible[0].activeSelf == true)
        {
            SingleTon<TutorialMgr>.Instance.Party();
        }
    }

    public void Click_LvUp()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        if (_HeroIDX >= 0)
        {
            double _Price = GetLvUpPrice(_HeroIDX, _HeroLv, SingleTon<HeroAndFairyMgr>.Instance.GetUp());

            if (SingleTon<PlayerMgr>.Instance.UseResource((int)ResourceID.Gold, _Price) == true)
            {
                // Raises the level by GetUp steps, the same count that was priced into the curve.
                SingleTon<PlayerMgr>.Instance.SetHeroLv(_HeroIDX, SingleTon<HeroAndFairyMgr>.Instance.GetUp());

                SingleTon<HeroAndFairyMgr>.Instance.SetScreen();

                SingleTon<UnitMgr>.Instance.GetHeroMgr(_SlotNum).SetStatus();

                SingleTon<PlayerMgr>.Instance.AddAchievementValue(0, SingleTon<HeroAndFairyMgr>.Instance.GetUp(), false);
                SingleTon<PlayerMgr>.Instance.AddEventValue(0, SingleTon<HeroAndFairyMgr>.Instance.GetUp(), false);
            }
        }

        // Runs whether or not gold was spent.
        if (SingleTon<TutorialMgr>.Instance._Visible[0].activeSelf == true)
        {
            SingleTon<TutorialMgr>.Instance.LvUp();
        }
    }

    /// <summary>
    /// Sum of a geometric series with r = 1 + CostPer/1000. The next level costs cost * r^LV, and
    /// Up levels multiply that by (1 - r^Up)/(1 - r). For example, cost 100, CostPer 100, LV 0 and
    /// Up 2 give r = 1.1 and a curve of 2.1, so 210 before the reduction and rounding.
    /// </summary>
    public double GetLvUpPrice(int _Num, int _LV, int _Up)
    {
        double _CostPer = 1 + SingleTon<TableMgr>.Instance.GetCostPer(_Num) / 1000d;
        double _Price = SingleTon<TableMgr>.Instance.GetCost(_Num) * System.Math.Pow(_CostPer, _LV);
        double _Curve = (1 - System.Math.Pow(_CostPer, _Up)) / (1 - _CostPer);

        // The buff is in thousandths, so 100 cuts the price by 10%.
        float _ReduceRate = (1000f - SingleTon<PlayerMgr>.Instance.GetPlayerSkillBuff(AbilityType.ReduceHeroLvUpCostRate)) / 1000f;

        return System.Math.Round(_Price * _ReduceRate * _Curve);
    }
}
