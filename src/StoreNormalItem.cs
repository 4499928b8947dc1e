/*
 * Drives one row of the store's normal-item scroll list. SetScreen caches the row's table indices
 * and price for the current StoreMgr._Tab and _Num, and Update re-reads player state every frame
 * to refresh the price, count and countdown labels and the button sprite. The button's normal
 * sprite doubles as the purchase gate, because Click_Buy acts only while it is "Button_008".
 * Click_Buy routes by price index to an ad, an in-app purchase or a confirmation dialog whose
 * BuyOK spends resources, and each of these paths hands control to BuyPackage, which grants the
 * package slots.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class StoreNormalItem : DynamicScrollItem
{
    /// <summary>
    /// Slots used here: 0 name, 1 description, 2 price or status text, 3 countdown, 4 reset-item
    /// count.
    /// </summary>
    public UILabel[] _Label;
    public UITexture _Texture;
    public UISprite _Sprite;
    public UIButton _Button;

    public GameObject _Up;
  
    /// <summary>
    /// Reset-item index from the store table; below zero the row has no reset limit, and Update and
    /// BuyPackage skip reset handling.
    /// </summary>
    private int _RI_IDX;

    /// <summary>
    /// Charged-item index, negative when the row has none; while the player's count for it is zero
    /// or less, Update shows a countdown.
    /// </summary>
    private int _CI_IDX;

    /// <summary>
    /// Price index: -2 is paid through an ad, -1 through an in-app purchase, and any other value is
    /// the resource spent by UseResource and drawn as sprite "Item{n}".
    /// </summary>
    private int _PriceIDX;

    /// <summary>
    /// Price from column 0 or 1 of the store table, picked in SetScreen by market type and
    /// language.
    /// </summary>
    private float _PriceValue;

    /// <summary>
    /// Runs every frame so labels follow counts and timers that change elsewhere; the branches
    /// below set _Button.normalSprite, which Click_Buy reads.
    /// </summary>
    private void Update()
    {
        // During the gacha tutorials the row shows only one centred label with no sprite or count,
        // and the rest of the refresh is skipped.
        if (SingleTon<TutorialMgr>.Instance._Visible[0].activeSelf == true && SingleTon<TutorialMgr>.Instance._PlayingTuto == "Gacha" ||
            SingleTon<TutorialMgr>.Instance._PlayingTuto == "GachaC")
        {
            _Sprite.spriteName = "Empty";
            _Label[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[2], 558);
            _Label[2].transform.localPosition = Vector3.zero;
            _Label[4].text = string.Empty;
            return;
        }

        if (_RI_IDX >= 0)
        {
            // The reset period picks one of four format strings, each given the player's current
            // count as {0} and the table maximum as {1}; any other period leaves the label as it
            // was.
            switch (SingleTon<TableMgr>.Instance.GetResetItemReset(_RI_IDX))
            {
                case 0:
                    _Label[4].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Label[4], 2126), SingleTon<PlayerMgr>.Instance.GetResetItem(_RI_IDX), SingleTon<TableMgr>.Instance.GetResetItemMax(_RI_IDX));
                    break;
                case 1:
                    _Label[4].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Label[4], 2127), SingleTon<PlayerMgr>.Instance.GetResetItem(_RI_IDX), SingleTon<TableMgr>.Instance.GetResetItemMax(_RI_IDX));
                    break;
                case 2:
                    _Label[4].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Label[4], 2128), SingleTon<PlayerMgr>.Instance.GetResetItem(_RI_IDX), SingleTon<TableMgr>.Instance.GetResetItemMax(_RI_IDX));
                    break;
                case 3:
                    _Label[4].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Label[4], 2129), SingleTon<PlayerMgr>.Instance.GetResetItem(_RI_IDX), SingleTon<TableMgr>.Instance.GetResetItemMax(_RI_IDX));
                    break;
            }
        }
        else
        {
            _Label[4].text = string.Empty;
        }

        // Out of charges: the button gets a sprite Click_Buy ignores, and the price sits at y 10
        // so the countdown in _Label[3] fits below.
        if (_CI_IDX >= 0 && SingleTon<PlayerMgr>.Instance.GetChargedItem(_CI_IDX) <= 0)
        {
            _Button.normalSprite = "Button_007";

            switch (_PriceIDX)
            {
                case -2:
                    _Sprite.spriteName = "Empty";
                    _Label[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[2], 573);
                    _Label[2].transform.localPosition = new Vector3(0f, 10f, 0f);
                    break;
                case -1:
                    _Sprite.spriteName = "Empty";

                    switch (SingleTon<ConfigMgr>.Instance.GetMarketType())
                    {
                        case 0:
                        case 1:
                            switch (SingleTon<PrefsMgr>.Instance.GetLanguage())
                            {
                                case 0:
                                    // Group separators and no decimals after a literal backslash,
                                    // e.g. 1200 gives \1,200; the other cases put $ before the
                                    // default float text, e.g. 0.99 gives $0.99. A language other
                                    // than 0 or 1 leaves the label unchanged.
                                    _Label[2].text = string.Format("\\{0:#,##0}", _PriceValue);
                                    break;
                                case 1:
                                    _Label[2].text = string.Format("${0}", _PriceValue);
                                    break;
                            }

                            break;
                        case 2:
                            _Label[2].text = string.Format("${0}", _PriceValue);
                            break;
                    }

                    _Label[2].transform.localPosition = new Vector3(0f, 10f, 0f);
                    break;
                default:
                    _Sprite.spriteName = string.Format("Item{0}", _PriceIDX);
                    _Label[2].text = _PriceValue.ToString();
                    _Label[2].transform.localPosition = new Vector3(10f, 10f, 0f);
                    break;
            }

            // Tab 3, entry 1 of menu 0 stays buyable without charges: it gets the buyable sprite
            // back, uses language entry 557 for the countdown and shows the table's column-0
            // price.
            if (SingleTon<StoreMgr>.Instance._Menu == 0 && SingleTon<StoreMgr>.Instance._Tab == 3 && _Num == 1)
            {
                _Button.normalSprite = "Button_008";
                // Remaining seconds are the table's charge duration plus the stored charge time
                // minus now, e.g. 3600 + (1000 - 1900) = 2700.
                SetRemainTimeLabel(SingleTon<TableMgr>.Instance.GetChargedItemTime(_CI_IDX) + (SingleTon<PlayerMgr>.Instance.GetChargedTime(_CI_IDX) - SingleTon<SystemMgr>.Instance.GetTimestamp()), 557);

                _Sprite.spriteName = string.Format("Item{0}", SingleTon<TableMgr>.Instance.GetStore_NormalPriceIDX(SingleTon<StoreMgr>.Instance._Tab, _Num));
                _Label[2].text = SingleTon<TableMgr>.Instance.GetStore_NormalPriceValue(SingleTon<StoreMgr>.Instance._Tab, _Num, 0).ToString();
            }
            else
            {
                SetRemainTimeLabel(SingleTon<TableMgr>.Instance.GetChargedItemTime(_CI_IDX) + (SingleTon<PlayerMgr>.Instance.GetChargedTime(_CI_IDX) - SingleTon<SystemMgr>.Instance.GetTimestamp()), 15);
            }
        }
        else
        {
            // With charges or no charged item, a reset item already at its table maximum blocks
            // buying, otherwise the price is shown at y 0 since no countdown is drawn.
            if (_RI_IDX >= 0 && SingleTon<PlayerMgr>.Instance.GetResetItem(_RI_IDX) >= SingleTon<TableMgr>.Instance.GetResetItemMax(_RI_IDX))
            {
                _Button.normalSprite = "Button_007";

                _Sprite.spriteName = "Empty";
                _Label[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[2], 1935);
                _Label[2].transform.localPosition = Vector3.zero;
            }
            else
            {
                _Button.normalSprite = "Button_008";

                switch (_PriceIDX)
                {
                    case -2:
                        _Sprite.spriteName = "Empty";
                        _Label[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[2], 573);
                        _Label[2].transform.localPosition = Vector3.zero;
                        break;
                    case -1:
                        _Sprite.spriteName = "Empty";

                        switch (SingleTon<ConfigMgr>.Instance.GetMarketType())
                        {
                            case 0:
                            case 1:
                                switch (SingleTon<PrefsMgr>.Instance.GetLanguage())
                                {
                                    case 0:
                                        _Label[2].text = string.Format("\\{0:#,##0}", _PriceValue);
                                        break;
                                    case 1:
                                        _Label[2].text = string.Format("${0}", _PriceValue);
                                        break;
                                }

                                break;
                            case 2:
                                _Label[2].text = string.Format("${0}", _PriceValue);
                                break;
                        }

                        _Label[2].transform.localPosition = Vector3.zero;
                        break;
                    default:
                        _Sprite.spriteName = string.Format("Item{0}", _PriceIDX);
                        _Label[2].text = _PriceValue.ToString();
                        _Label[2].transform.localPosition = new Vector3(10f, 0f, 0f);
                        break;
                }
            }

            // Clears a countdown left from a frame spent in the no-charge branch.
            _Label[3].text = string.Empty;

            // With a charge in hand the special tab 3 entry shows entry 558 in place of a price,
            // since BuyOK spends the charge first.
            if (SingleTon<StoreMgr>.Instance._Menu == 0 && SingleTon<StoreMgr>.Instance._Tab == 3 && _Num == 1)
            {
                _Sprite.spriteName = "Empty";
                _Label[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[2], 558);
                _Label[2].transform.localPosition = Vector3.zero;
            }
        }

        // Tab 4, entry 0 is blocked once the bought play speed exceeds 2, overriding the sprite
        // set above.
        if (SingleTon<StoreMgr>.Instance._Menu == 0 && SingleTon<StoreMgr>.Instance._Tab == 4 && _Num == 0 && SingleTon<PlayerMgr>.Instance.GetBoughtPlaySpeed() > 2)
        {
            _Button.normalSprite = "Button_007";
        }
    }

    /// <summary>
    /// Must run again whenever _Num or the tab changes, since Update, BuyOK and BuyPackage use the
    /// cached fields.
    /// </summary>
    public override void SetScreen()
    {
        _RI_IDX = SingleTon<TableMgr>.Instance.GetStore_NormalRI_IDX(SingleTon<StoreMgr>.Instance._Tab, _Num);
        _CI_IDX = SingleTon<TableMgr>.Instance.GetStore_NormalCI_IDX(SingleTon<StoreMgr>.Instance._Tab, _Num);
        _PriceIDX = SingleTon<TableMgr>.Instance.GetStore_NormalPriceIDX(SingleTon<StoreMgr>.Instance._Tab, _Num);

        // Market types 0 and 1 take the column matching language 0 or 1, market type 2 takes
        // column 1, and other values keep the previous _PriceValue.
        switch (SingleTon<ConfigMgr>.Instance.GetMarketType())
        {
            case 0:
            case 1:
                switch (SingleTon<PrefsMgr>.Instance.GetLanguage())
                {
                    case 0:
                        _PriceValue = SingleTon<TableMgr>.Instance.GetStore_NormalPriceValue(SingleTon<StoreMgr>.Instance._Tab, _Num, 0);
                        break;
                    case 1:
                        _PriceValue = SingleTon<TableMgr>.Instance.GetStore_NormalPriceValue(SingleTon<StoreMgr>.Instance._Tab, _Num, 1);
                        break;
                }

                break;
            case 2:
                _PriceValue = SingleTon<TableMgr>.Instance.GetStore_NormalPriceValue(SingleTon<StoreMgr>.Instance._Tab, _Num, 1);
                break;
        }

        _Label[0].text = SingleTon<TableMgr>.Instance.GetStore_NormalName(_Label[0], SingleTon<StoreMgr>.Instance._Tab, _Num);
        _Label[1].text = GetStoreDescription(_Label[1]);


        _Up.SetActive(SingleTon<TableMgr>.Instance.GetStore_NormalUp(SingleTon<StoreMgr>.Instance._Tab, _Num));

        _Texture.mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("Store", SingleTon<TableMgr>.Instance.GetStore_NormalTextureIDX(SingleTon<StoreMgr>.Instance._Tab, _Num));
    }

    /// <summary>
    /// From one hour up the format gets whole hours and leftover minutes (5400 gives 1 and 30),
    /// below that whole minutes and leftover seconds (2700 gives 45 and 0).
    /// </summary>
    private void SetRemainTimeLabel(double _RemainTime, int _Language)
    {
        TimeSpan _TimeSpan = new TimeSpan(0, 0, (int)_RemainTime);

        if (_TimeSpan.TotalHours >= 1)
        {
            _Label[3].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Label[3], _Language), Math.Truncate(_TimeSpan.TotalHours),
                _TimeSpan.Minutes);
        }
        else
        {
            _Label[3].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Label[3], _Language), Math.Truncate(_TimeSpan.TotalMinutes),
                _TimeSpan.Seconds);
        }
    }

    /// <summary>
    /// Inserts as {0} the gold the package would grant: the sum of GetRewardGoldWhenBuyProduct over
    /// every slot of type 1 with ID 2, the same slots BuyPackage pays out as gold, formatted by
    /// GetDoubleString.
    /// </summary>
    private string GetStoreDescription(UILabel _Label)
    {
        var _PackageID = SingleTon<TableMgr>.Instance.GetStore_NormalPackageID(SingleTon<StoreMgr>.Instance._Tab, _Num);

        var _Gold = 0d;

        for (int i = 0; i < SingleTon<TableMgr>.Instance.GetPackageCnt(); i++)
        {
            if (SingleTon<TableMgr>.Instance.GetPackageType(_PackageID, i) == 1 && SingleTon<TableMgr>.Instance.GetPackageID(_PackageID, i) == 2)
            {
                _Gold += SingleTon<PlayerMgr>.Instance.GetRewardGoldWhenBuyProduct(_PackageID, i);
            }
        }

        return string.Format(SingleTon<TableMgr>.Instance.GetStore_NormalDescription(_Label, SingleTon<StoreMgr>.Instance._Tab, _Num),
            SingleTon<SystemMgr>.Instance.GetDoubleString(_Gold));
    }

    /// <summary>
    /// Plays the click effect, then either finishes a gacha tutorial step or, only with the buyable
    /// sprite, starts payment by price index.
    /// </summary>
    public void Click_Buy()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        // In a tutorial it restores the time scale to the player's play speed and grants the
        // tutorial gacha directly, without payment or BuyPackage.
        if (SingleTon<TutorialMgr>.Instance._Visible[0].activeSelf == true)
        {
            Time.timeScale = SingleTon<PlayerMgr>.Instance.GetPlaySpeed();

            if (SingleTon<TutorialMgr>.Instance._PlayingTuto == "Gacha")
            {
                SingleTon<NetworkMgr>.Instance.UpdateGacha(2, 1);
            }

            if (SingleTon<TutorialMgr>.Instance._PlayingTuto == "GachaC")
            {
                SingleTon<NetworkMgr>.Instance.UpdateGacha(1, 11);
            }

            return;
        }

        if (_Button.normalSprite == "Button_008")
        {
            switch (SingleTon<TableMgr>.Instance.GetStore_NormalPriceIDX(SingleTon<StoreMgr>.Instance._Tab, _Num))
            {
                case -2:
                    // BuyPackage is handed to the ad manager as its callback instead of being
                    // called here.
                    SingleTon<ADColonyMgr>.Instance.ShowAD(BuyPackage, 1);
                    break;
                case -1:
                    // Outside the editor the store purchase runs behind a waiting overlay with
                    // BuyPackage as its callback; in the editor BuyPackage runs at once.
                    if (Application.isEditor == false)
                    {
                        SingleTon<WaitingMgr>.Instance.Show();
                        SingleTon<UnityIAPMgr>.Instance.Purchase(BuyPackage,
                            SingleTon<TableMgr>.Instance.GetStore_NormalProductID(SingleTon<StoreMgr>.Instance._Tab, _Num),
                            SingleTon<TableMgr>.Instance.GetStore_NormalName(null, SingleTon<StoreMgr>.Instance._Tab, _Num), _PriceValue);
                    }
                    else
                    {
                        BuyPackage();
                    }

                    break;
                default:
                    SingleTon<TwoButtonMgr>.Instance.Show(BuyOK, null, 2, 3, 772, 1643);
                    break;
            }
        }
    }

    /// <summary>
    /// The special tab 3 entry spends one of the player's charges when any remain and pays the
    /// price only otherwise; every other row pays through UseResource, and BuyPackage runs only
    /// when that returns true.
    /// </summary>
    public void BuyOK()
    {
        if (SingleTon<StoreMgr>.Instance._Menu == 0 && SingleTon<StoreMgr>.Instance._Tab == 3 && _Num == 1)
        {
            if (SingleTon<PlayerMgr>.Instance.GetChargedItem(_CI_IDX) > 0)
            {
                SingleTon<PlayerMgr>.Instance.UseChargedItem(_CI_IDX);
                BuyPackage();
            }
            else
            {
                if (SingleTon<PlayerMgr>.Instance.UseResource(_PriceIDX, _PriceValue) == true)
                {
                    BuyPackage();
                }
            }
        }
        else
        {
            if (SingleTon<PlayerMgr>.Instance.UseResource(_PriceIDX, _PriceValue) == true)
            {
                BuyPackage();
            }
        }
    }

    /// <summary>
    /// Adds one to the reset-item count, consumes a charge, shows the optional purchase message
    /// when its index is not negative, then applies each package slot.
    /// </summary>
    private void BuyPackage()
    {
        if (_RI_IDX >= 0)
        {
            SingleTon<PlayerMgr>.Instance.AddResetItem(_RI_IDX, 1);
        }

        if (_CI_IDX >= 0)
        {
            // Left empty for the special tab 3 entry because BuyOK already decides whether its
            // charge is spent.
            if (SingleTon<StoreMgr>.Instance._Menu == 0 && SingleTon<StoreMgr>.Instance._Tab == 3 && _Num == 1)
            {
            }
            else
            {
                SingleTon<PlayerMgr>.Instance.UseChargedItem(_CI_IDX);
            }
        }

        if (SingleTon<TableMgr>.Instance.GetStore_NormalBuyTextIDX(SingleTon<StoreMgr>.Instance._Tab, _Num) >= 0)
        {
            SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, SingleTon<TableMgr>.Instance.GetStore_NormalBuyTextIDX(SingleTon<StoreMgr>.Instance._Tab, _Num));
        }

        var _PackageID = SingleTon<TableMgr>.Instance.GetStore_NormalPackageID(SingleTon<StoreMgr>.Instance._Tab, _Num);

        for (int i = 0; i < SingleTon<TableMgr>.Instance.GetPackageCnt(); i++)
        {
            var _ID = SingleTon<TableMgr>.Instance.GetPackageID(_PackageID, i);
            var _Value = SingleTon<TableMgr>.Instance.GetPackageValue(_PackageID, i);

            // Slot type: 0 artifact, 1 resource, 2 gacha, 3 play speed, 4 mail; other types grant
            // nothing.
            switch (SingleTon<TableMgr>.Instance.GetPackageType(_PackageID, i))
            {
                case 0:
                    SingleTon<PlayerMgr>.Instance.AddArtifact(_ID, _Value, 0);
                    break;
                case 1:
                    switch (_ID)
                    {
                        case 0:
                        case 1:
                            SingleTon<PlayerMgr>.Instance.AddResource(_ID, _Value, true);
                            break;
                        case 2:
                            // ID 2 grants the computed gold in place of the slot value, matching
                            // the total GetStoreDescription shows.
                            SingleTon<PlayerMgr>.Instance.AddResource((int)ResourceID.Gold, SingleTon<PlayerMgr>.Instance.GetRewardGoldWhenBuyProduct(_PackageID, i), true);
                            break;
                        default:
                            SingleTon<PlayerMgr>.Instance.AddResource(_ID, _Value, true);
                            break;
                    }

                    break;
                case 2:
                    SingleTon<NetworkMgr>.Instance.UpdateGacha(_ID, _Value);
                    break;
                case 3:
                    // ID 0 sets speed 2; ID 1 sets speed 3, passing true only when the bought play
                    // speed is already 3.
                    if (_ID == 0)
                    {
                        SingleTon<PlayerMgr>.Instance.ChangeSpeed(2, _Value, true);
                    }
                    else if (_ID == 1)
                    {
                        if (SingleTon<PlayerMgr>.Instance.GetBoughtPlaySpeed() == 3)
                        {
                            SingleTon<PlayerMgr>.Instance.ChangeSpeed(3, _Value, true);
                        }
                        else
                        {
                            SingleTon<PlayerMgr>.Instance.ChangeSpeed(3, _Value, false);
                        }
                    }

                    break;
                case 4:
                    SingleTon<NetworkMgr>.Instance.InsertMail(0, 0, 4, _ID, _Value);
                    break;
            }
        }
    }
}
