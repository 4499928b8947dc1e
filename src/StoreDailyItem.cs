/*
 * Drives one daily-package row of the store scroll list. SetScreen reads the package ID, price
 * kind and price value from TableMgr using StoreMgr._Tab and the row's _Num, and Update redraws
 * the button and price label each frame from PlayerMgr.CheckStoreDaily. While that check is true
 * the button shows Button_008 and the price; otherwise it shows Button_007 and a fixed text.
 * Click_Buy acts only in the Button_008 state and, by price kind, plays an ad, starts an in-app
 * purchase or asks to confirm a resource spend. Each route ends in BuyPackage, which grants the
 * package entries and then records the purchase with the daily count.
 */
using UnityEngine;

public class StoreDailyItem : DynamicScrollItem {
    public UILabel[] _Label;
    public UITexture _Texture;
    public UISprite _Sprite;
    public UIButton _Button;
    public GameObject _Up;

    /// <summary>
    /// Keys both the package table read in BuyPackage and the player's daily purchase record.
    /// </summary>
    private int _PackageID;
    /// <summary>
    /// -2 means an ad, -1 an in-app purchase; other values are the index of the resource spent,
    /// also used as the price icon.
    /// </summary>
    private int _PriceIDX;
    private float _PriceValue;

    private void Update() {
        // The button sprite set here is the state Click_Buy tests, so clicks only act while
        // CheckStoreDaily is true.
        if (SingleTon<PlayerMgr>.Instance.CheckStoreDaily(_PackageID)) {
            _Button.normalSprite = "Button_008";

            switch (_PriceIDX) {
                case -2:
                    _Sprite.spriteName = "Empty";
                    _Label[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[2],  558);
                    _Label[2].transform.localPosition = Vector3.zero;
                break;
                case -1:
                    _Sprite.spriteName = "Empty";

                    switch (SingleTon<ConfigMgr>.Instance.GetMarketType()) {
                        case 0: 
                        case 1:
                            // Language 0 prints a backslash and grouped digits, for example 5500
                            // as \5,500; language 1 prints a dollar sign, for example $4.99. Other
                            // languages leave the label unchanged.
                            switch (SingleTon<PrefsMgr>.Instance.GetLanguage()) {
                                case 0: _Label[2].text = string.Format("\\{0:#,##0}", _PriceValue); break;
                                case 1: _Label[2].text = string.Format("${0}", _PriceValue); break;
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
                    // Resource prices shift the label 10 units right so the icon sits beside it.
                    _Label[2].transform.localPosition = new Vector3(10f, 0f, 0f);
                break;
            }
        }
        else {
            _Button.normalSprite = "Button_007";

            _Sprite.spriteName = "Empty";
            // In this state no price or icon is shown, only language text 1935.
            _Label[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[2],  1935);
            _Label[2].transform.localPosition = Vector3.zero;
        }
    }
    public override void SetScreen() {
        _PackageID = SingleTon<TableMgr>.Instance.GetStore_DailyPackageID(SingleTon<StoreMgr>.Instance._Tab, _Num);
        _PriceIDX = SingleTon<TableMgr>.Instance.GetStore_DailyPriceIDX(SingleTon<StoreMgr>.Instance._Tab, _Num);

        // Market type and language pick price column 0 or 1, matching the symbol Update prints;
        // unmatched cases keep the earlier value.
        switch (SingleTon<ConfigMgr>.Instance.GetMarketType()) {
            case 0: 
            case 1:
                switch (SingleTon<PrefsMgr>.Instance.GetLanguage()) {
                    case 0: _PriceValue = SingleTon<TableMgr>.Instance.GetStore_DailyPriceValue(SingleTon<StoreMgr>.Instance._Tab, _Num, 0); break;
                    case 1: _PriceValue = SingleTon<TableMgr>.Instance.GetStore_DailyPriceValue(SingleTon<StoreMgr>.Instance._Tab, _Num, 1); break;
                }
            break;
            case 2:
                _PriceValue = SingleTon<TableMgr>.Instance.GetStore_DailyPriceValue(SingleTon<StoreMgr>.Instance._Tab, _Num, 1);
            break;
        }

        _Label[0].text = SingleTon<TableMgr>.Instance.GetStore_DailyName(_Label[0], SingleTon<StoreMgr>.Instance._Tab, _Num);
        _Label[1].text = SingleTon<TableMgr>.Instance.GetStore_DailyDescription(_Label[1], SingleTon<StoreMgr>.Instance._Tab, _Num);

        if (!SingleTon<PlayerMgr>.Instance.CheckStoreDaily(_PackageID)) {
            // Language text 2130 is used as a format string and filled with GetStoreDailyCnt for
            // this package; the text is cleared when CheckStoreDaily is true.
            _Label[3].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Label[3],  2130), SingleTon<PlayerMgr>.Instance.GetStoreDailyCnt(_PackageID));
        }
        else {
            _Label[3].text = "";
        }

        _Texture.mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("Store", SingleTon<TableMgr>.Instance.GetStore_DailyTextureIDX(SingleTon<StoreMgr>.Instance._Tab, _Num));

        _Up.SetActive(false);
    }
    public void Click_Buy() {
        SingleTon<SystemMgr>.Instance._FX[ 0].Play();

        // Reading the sprite name ties the click to what Update drew on the last frame.
        if (_Button.normalSprite == "Button_008") {
            // The price kind is read again from the table here, while the purchase call and BuyOK
            // use the cached _PriceIDX and _PriceValue.
            switch (SingleTon<TableMgr>.Instance.GetStore_DailyPriceIDX(SingleTon<StoreMgr>.Instance._Tab, _Num)) {
                case -2:
                    SingleTon<ADColonyMgr>.Instance.ShowAD(BuyPackage, 1);
                break;
                case -1:
                    // In the editor the purchase is skipped and the package is granted at once; on
                    // device a waiting screen is shown and BuyPackage is the purchase callback.
                    if (!Application.isEditor) {
                        SingleTon<WaitingMgr>.Instance.Show();
                        SingleTon<UnityIAPMgr>.Instance.Purchase(BuyPackage, SingleTon<TableMgr>.Instance.GetStore_DailyProductID(SingleTon<StoreMgr>.Instance._Tab, _Num), SingleTon<TableMgr>.Instance.GetStore_DailyName(null, SingleTon<StoreMgr>.Instance._Tab, _Num), _PriceValue);
                    }
                    else {
                        BuyPackage();
                    }
                break;
                default:
                    // The resource is spent only in BuyOK, after the player confirms; cancelling
                    // runs nothing.
                    SingleTon<TwoButtonMgr>.Instance.Show(BuyOK, null, 2, 3, 772, 1643);
                break;
            }
        }
    }
    public void BuyOK() {
        // When the player cannot pay, UseResource returns false and nothing is granted.
        if (SingleTon<PlayerMgr>.Instance.UseResource(_PriceIDX, _PriceValue)) {
            BuyPackage();
        }
    }
    private void BuyPackage() {
        // A negative buy-text index means no message; the message is shown before the grant loop
        // runs.
        if (SingleTon<TableMgr>.Instance.GetStore_DailyBuyTextIDX(SingleTon<StoreMgr>.Instance._Tab, _Num) >= 0) {
            SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, SingleTon<TableMgr>.Instance.GetStore_DailyBuyTextIDX(SingleTon<StoreMgr>.Instance._Tab, _Num));
        }

        // GetPackageCnt takes no package ID, so the loop runs the same number of entries for every
        // package; each entry has a type, an ID and a value.
        for (int i=0; i<SingleTon<TableMgr>.Instance.GetPackageCnt(); i++) {
            int _GetPackageID = SingleTon<TableMgr>.Instance.GetPackageID(_PackageID, i);
            int _GetPackageValue = SingleTon<TableMgr>.Instance.GetPackageValue(_PackageID, i);

            // Type 0 adds an artifact, 1 a resource, 2 updates gacha through NetworkMgr, 3 changes
            // play speed and 4 inserts mail; other types grant nothing.
            switch (SingleTon<TableMgr>.Instance.GetPackageType(_PackageID, i)) {
                case 0: SingleTon<PlayerMgr>.Instance.AddArtifact(_GetPackageID, _GetPackageValue); break;
                case 1: 
                    // Resource ID 2 ignores the table value and adds gold from
                    // GetRewardGoldWhenBuyProduct; every other ID adds the table value to that
                    // resource.
                    if (_GetPackageID == 0 || _GetPackageID == 1) {
                        SingleTon<PlayerMgr>.Instance.AddResource(_GetPackageID, _GetPackageValue);
                    }
                    else if (_GetPackageID == 2) {
                        SingleTon<PlayerMgr>.Instance.AddResource((int)ResourceID.Gold, SingleTon<PlayerMgr>.Instance.GetRewardGoldWhenBuyProduct(_PackageID, i));
                    }
                    else {
                        SingleTon<PlayerMgr>.Instance.AddResource(_GetPackageID, _GetPackageValue);
                    }
                break;
                case 2: SingleTon<NetworkMgr>.Instance.UpdateGacha(_GetPackageID, _GetPackageValue); break;
                case 3: 
                    // Speed ID 0 sets speed 2 with true; ID 1 sets speed 3, passing true only if
                    // the bought play speed is already 3. Other IDs grant nothing.
                    if (_GetPackageID == 0) {
                        SingleTon<PlayerMgr>.Instance.ChangeSpeed(2, _GetPackageValue, true);
                    }
                    else if (_GetPackageID == 1) {
                        if (SingleTon<PlayerMgr>.Instance.GetBoughtPlaySpeed() == 3) {
                            SingleTon<PlayerMgr>.Instance.ChangeSpeed(3, _GetPackageValue, true);
                        }
                        else {
                            SingleTon<PlayerMgr>.Instance.ChangeSpeed(3, _GetPackageValue, false);
                        }
                    }
                break;
                case 4: SingleTon<NetworkMgr>.Instance.InsertMail(0, 0, 4, _GetPackageID, _GetPackageValue); break;
            }
        }

        // The purchase is recorded with the table's daily count only after every entry is granted,
        // which is what flips the row's state in Update.
        SingleTon<PlayerMgr>.Instance.SetStoreDaily(_PackageID, SingleTon<TableMgr>.Instance.GetStore_DailyDailyCount(SingleTon<StoreMgr>.Instance._Tab, _Num));
    }
}
