/*
 * One row of the resurrection skill-upgrade list. It shows a skill's level, description and the
 * prices for buying one level or up to ten levels, and it performs those purchases. SetScreen
 * resolves _IDX from the row number and redraws every label and button, and Update calls it every
 * frame so the row follows resource changes. The click handlers check the level cap and ask for
 * confirmation only for diamond prices. They then run PurchaseOK or Purchase10OK, which spend the
 * resource, raise the level and redraw both this row and ResurrectionMgr.
 */
using UnityEngine;

public class ResurrectionItem : DynamicScrollItem
{
    public int _IDX;
	public UISprite _Icon;
	public UILabel _LV;
	public UILabel _Name;
	public UILabel _Desc;
    public UILabel _LvUp;
    public UISprite _PriceIcon;
    public UILabel _PriceLabel;      
    public UIButton _Button;
    public UILabel _LvUp10;
    public UISprite _PriceIcon10;
    public UILabel _PriceLabel10;      
    public UIButton _Button10;

    private int _TutoCnt = 5;

    /// <summary>
    /// Runs every frame, so prices and button sprites follow the player's resources without any
    /// event from the code that spends them.
    /// </summary>
    private void Update()
    {
        SetScreen();
    }

	public override void SetScreen()
	{
	    // Setting
        _IDX = SingleTon<PlayerMgr>.Instance.GetPlayerSkillIDX(_Num);
        _Icon.spriteName = "Icon_Skill";
        
        int _Enchant = SingleTon<PlayerMgr>.Instance.GetPlayerSkillEnchant(_IDX);
        int _MaxEnchant = SingleTon<TableMgr>.Instance.GetPlayerSkillMaxEnchant(_IDX);
        int _PriceType = SingleTon<TableMgr>.Instance.GetPlayerSkillEnchantPriceType(_IDX);
        int _Price = SingleTon<PlayerMgr>.Instance.GetPlayerSkillEnchantTotalPriceValue(_IDX);
        int _BasePrice = SingleTon<TableMgr>.Instance.GetPlayerSkillEnchantPriceValue(_IDX);
        int _AddPrice = SingleTon<TableMgr>.Instance.GetPlayerSkillEnchantAddPriceValue(_IDX);
        // The ten-level price is the sum of BasePrice + k * AddPrice for each level k from
        // _Enchant + 1 to min(_Enchant + 10, _MaxEnchant). It is written as the difference of two
        // arithmetic-series totals and truncated to int. Example: base 10, add 5, enchant 2 and
        // max 20 give (20 + 60) / 2 * 13 - (20 + 10) / 2 * 3 = 520 - 45 = 475. Near the cap, only
        // the remaining levels are priced.
        int _Price10 = (int)( ( 2f * _BasePrice + Mathf.Min( _Enchant + 10, _MaxEnchant) * _AddPrice)/2f * (Mathf.Min(_Enchant + 10, _MaxEnchant) + 1) - ((2f * _BasePrice + _Enchant * _AddPrice)/2f) * (_Enchant + 1));		

	    // Level
	    _LV.text = string.Format("LV. {0} (MAX {1})", (_Enchant + 1), (_MaxEnchant + 1));

	    // Name
	    _Name.text = SingleTon<TableMgr>.Instance.GetPlayerSkillName(_Name, _IDX);
        // Buy
        _LvUp.text = SingleTon<TableMgr>.Instance.GetLanguage(_LvUp, new int[1] { 116 });
        _LvUp10.text = "+10 LV";
	    // Desc
		_Desc.text = SingleTon<TableMgr>.Instance.GetPlayerSkillDescription(_Desc, _IDX, _Enchant, _MaxEnchant);

	    // Button
	    if (_Enchant < _MaxEnchant)
	    {
            // Labels show the displayed enchant plus one, so an enchant of 0 reads as LV. 1.
            // Button_005 marks an affordable purchase and Button_006 one that can't be made,
            // either for lack of resources or because the skill is at its cap.
            _PriceLabel.text = string.Format("{0}", _Price);
            _PriceLabel10.text = string.Format("{0}", _Price10);

	        _Button.normalSprite = SingleTon<PlayerMgr>.Instance.GetResource(_PriceType) >= _Price ? "Button_005" : "Button_006";
            _Button10.normalSprite = SingleTon<PlayerMgr>.Instance.GetResource(_PriceType) >= _Price10 ? "Button_005" : "Button_006";
	    }
	    else
	    {
            _PriceLabel.text = SingleTon<TableMgr>.Instance.GetLanguage(_PriceLabel, new int[1] { 8 });
            _PriceLabel10.text = SingleTon<TableMgr>.Instance.GetLanguage(_PriceLabel10, new int[1] { 8 });

	        _Button.normalSprite = "Button_006";
            _Button10.normalSprite = "Button_006";
	    }

        // PriceType
        switch (_PriceType)
        {
            // Price types not listed here leave both icons with whatever sprite they already had.
            case CommonResourceType.NEW_DIA:
            case CommonResourceType.DIA:
                _PriceIcon.spriteName = "UI_Diamond";
                _PriceIcon10.spriteName = "UI_Diamond";
                break;
            case CommonResourceType.NEW_GOLD:
                _PriceIcon.spriteName = "UI_Coin";
                _PriceIcon10.spriteName = "UI_Coin";
                break;
            case CommonResourceType.SS:
                _PriceIcon.spriteName = "UI_ReincarnationStone";
                _PriceIcon10.spriteName = "UI_ReincarnationStone";
                break;
        }
	}

	/// <summary>
	/// Runs the same checks as Click_Purchase, but the confirmed action is Purchase10OK.
	/// </summary>
	public void Click_Purchase10()
	{
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        int _Enchant = SingleTon<PlayerMgr>.Instance.GetPlayerSkillEnchant(_IDX);
        int _MaxEnchant = SingleTon<TableMgr>.Instance.GetPlayerSkillMaxEnchant(_IDX);

        if (_Enchant < _MaxEnchant)
        {
            if (!SingleTon<PlayerMgr>.Instance.GetPlayerSkillIsMaxEnchant(_IDX))
            {
                int _PriceType = SingleTon<TableMgr>.Instance.GetPlayerSkillEnchantPriceType(_IDX);

                if (_PriceType == CommonResourceType.NEW_DIA || _PriceType == CommonResourceType.DIA)
                {
                    SingleTon<TwoButtonMgr>.Instance.Show(Purchase10OK, null, 2, 3, 772, 1643);
                }
                else
                {
                    this.Purchase10OK();
                }
            }
        }
        else
        {
            SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, 27);
        }
	}

	public void Click_Purchase()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();

	    int _Enchant = SingleTon<PlayerMgr>.Instance.GetPlayerSkillEnchant(_IDX);
        int _MaxEnchant = SingleTon<TableMgr>.Instance.GetPlayerSkillMaxEnchant(_IDX);

	    if (_Enchant < _MaxEnchant)
	    {
	        if (!SingleTon<PlayerMgr>.Instance.GetPlayerSkillIsMaxEnchant(_IDX))
	        {
                int _PriceType = SingleTon<TableMgr>.Instance.GetPlayerSkillEnchantPriceType(_IDX);

                // Only diamond-priced levels go through a two-button confirmation, which is given
                // the purchase method as its confirm callback. Every other currency is spent at
                // once.
                if (_PriceType == CommonResourceType.NEW_DIA || _PriceType == CommonResourceType.DIA)
                {
                    SingleTon<TwoButtonMgr>.Instance.Show(PurchaseOK, null, 2, 3, 772, 1643);
                }
                else
                {
                    this.PurchaseOK();
                }
	        }
	    }
	    else
	    {
            // At the cap, a one-button notice is shown and nothing is bought.
            SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, 27);
	    }
	}

    public void Purchase10OK()
    {
        int _Enchant = SingleTon<PlayerMgr>.Instance.GetPlayerSkillEnchant(_IDX);
        int _MaxEnchant = SingleTon<TableMgr>.Instance.GetPlayerSkillMaxEnchant(_IDX);
        int _PriceType = SingleTon<TableMgr>.Instance.GetPlayerSkillEnchantPriceType(_IDX);
        int _BasePrice = SingleTon<TableMgr>.Instance.GetPlayerSkillEnchantPriceValue(_IDX);
        int _AddPrice = SingleTon<TableMgr>.Instance.GetPlayerSkillEnchantAddPriceValue(_IDX);
        // The price is recomputed from the current enchant when the purchase is confirmed, not
        // read from the label, so it covers exactly the levels added below.
        int _Price = (int)((2f * _BasePrice + Mathf.Min(_Enchant + 10, _MaxEnchant) * _AddPrice) / 2f * (Mathf.Min(_Enchant + 10, _MaxEnchant) + 1) - ((2f * _BasePrice + _Enchant * _AddPrice) / 2f) * (_Enchant + 1));

        // Everything depends on UseResource succeeding. When it fails, nothing changes and no
        // message is shown here.
        if (SingleTon<PlayerMgr>.Instance.UseResource(_PriceType, _Price))
        {
            // Adds only the levels left below the cap, the same range the price covered. For
            // example, enchant 18 with max 20 adds 2.
            SingleTon<PlayerMgr>.Instance.AddPlayerSkillEnchant(_IDX, Mathf.Min(10, _MaxEnchant - _Enchant));
            SingleTon<PlayerMgr>.Instance.UpdatePlayerSkillBuff();
            SingleTon<ResurrectionMgr>.Instance.SetScreen();
            SetScreen();
        }
    }

    public void PurchaseOK()
	{
	    int _PriceType = SingleTon<TableMgr>.Instance.GetPlayerSkillEnchantPriceType(_IDX);
        int _Price = SingleTon<PlayerMgr>.Instance.GetPlayerSkillEnchantTotalPriceValue(_IDX);

	    if (SingleTon<PlayerMgr>.Instance.UseResource(_PriceType, _Price))
	    {
            SingleTon<PlayerMgr>.Instance.AddPlayerSkillEnchant(_IDX, 1);
	        SingleTon<PlayerMgr>.Instance.UpdatePlayerSkillBuff();
            SingleTon<ResurrectionMgr>.Instance.SetScreen();
            SetScreen();
	    }

        // Tutorial
	    if (SingleTon<TutorialMgr>.Instance._Visible[0].activeSelf)
	    {
            // This tutorial check runs whether or not the purchase succeeded. Once this skill's
            // enchant reaches 4, the tutorial moves on.
            if (SingleTon<PlayerMgr>.Instance.GetPlayerSkillEnchant(_IDX) >= 4)
            {
                SingleTon<TutorialMgr>.Instance.ResurrectionB();
            }
	    }
	}
}
