/*
 * Drives one achievement-store row in a scroll list. SetScreen uses StoreMgr._Tab and the row's
 * _Num to read the reset-item index, price kind and price value from TableMgr, and Update redraws
 * the price label every frame from those cached values. Click_Buy picks the purchase route from
 * the price kind: -2 plays an ad, -1 goes through in-app purchase (or straight through in the
 * editor), and any other value is a resource spent after a confirm dialog. Each route ends in
 * BuyAchieve, which grants one of the reset item; once the player holds it, the row shows a fixed
 * text and opens the package popup instead.
 */
using UnityEngine;

public class StoreAchieveItem : DynamicScrollItem {
    public UILabel[] _Label;
    public UITexture _Texture;
    public UISprite _Sprite;
    public UIButton _Button;
    public GameObject _Up;

    /// <summary>
    /// Reset-item index granted on purchase; a held count above 0 switches the row to its owned
    /// state.
    /// </summary>
    private int _RI_IDX;
    /// <summary>
    /// -2 means an ad, -1 an in-app purchase; any other value is a resource index used both as the
    /// price icon and as the resource spent.
    /// </summary>
    private int _PriceIDX;
    /// <summary>
    /// A float, so it can hold real-money prices; for resource prices it is the amount passed to
    /// UseResource.
    /// </summary>
    private float _PriceValue;

    /// <summary>
    /// Checking every frame lets the label change as soon as the reset item is granted, without
    /// another SetScreen call.
    /// </summary>
    private void Update() {
        if (SingleTon<PlayerMgr>.Instance.GetResetItem(_RI_IDX) > 0) {
            _Sprite.spriteName = "Empty";
            _Label[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[2],  2119);
            _Label[2].transform.localPosition = Vector3.zero;
        }
        else {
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
                            // Language 0 prints a backslash and grouped digits, for example 1200
                            // as \1,200; language 1 prints a dollar sign, for example $4.99. Any
                            // other language leaves the label text unchanged.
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
                    // Resource prices move the label 10 units right so the icon sits beside it;
                    // the text-only cases center it at zero.
                    _Label[2].transform.localPosition = new Vector3(10f, 0f, 0f);
                break;
            }
        }
    }
    public override void SetScreen() {
        _RI_IDX = SingleTon<TableMgr>.Instance.GetStore_AchieveRI_IDX(SingleTon<StoreMgr>.Instance._Tab, _Num);
        _PriceIDX = SingleTon<TableMgr>.Instance.GetStore_AchievePriceIDX(SingleTon<StoreMgr>.Instance._Tab, _Num);

        // The same market and language choice as in Update picks which price column, 0 or 1, is
        // read, so the amount matches the symbol printed. If no case matches, _PriceValue keeps
        // its earlier value.
        switch (SingleTon<ConfigMgr>.Instance.GetMarketType()) {
            case 0: 
            case 1:
                switch (SingleTon<PrefsMgr>.Instance.GetLanguage()) {
                    case 0: _PriceValue = SingleTon<TableMgr>.Instance.GetStore_AchievePriceValue(SingleTon<StoreMgr>.Instance._Tab, _Num, 0); break;
                    case 1: _PriceValue = SingleTon<TableMgr>.Instance.GetStore_AchievePriceValue(SingleTon<StoreMgr>.Instance._Tab, _Num, 1); break;
                }
            break;
            case 2:
                _PriceValue = SingleTon<TableMgr>.Instance.GetStore_AchievePriceValue(SingleTon<StoreMgr>.Instance._Tab, _Num, 1);
            break;
        }

        _Label[0].text = SingleTon<TableMgr>.Instance.GetStore_AchieveName(_Label[0], SingleTon<StoreMgr>.Instance._Tab, _Num);
        _Label[1].text = SingleTon<TableMgr>.Instance.GetStore_AchieveDescription(_Label[1], SingleTon<StoreMgr>.Instance._Tab, _Num);

        _Texture.mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("Store", SingleTon<TableMgr>.Instance.GetStore_AchieveTextureIDX(SingleTon<StoreMgr>.Instance._Tab, _Num));

        _Up.SetActive(false);
    }
    public void Click_Buy() {
        SingleTon<SystemMgr>.Instance._FX[ 0].Play();

        // A held reset item opens the package popup for this row instead of buying again.
        if (SingleTon<PlayerMgr>.Instance.GetResetItem(_RI_IDX) > 0) {
            SingleTon<AchievePackageMgr>.Instance.Show(_Num);
        }
        else {
            switch (_PriceIDX) {
                case -2:
                    SingleTon<ADColonyMgr>.Instance.ShowAD(BuyAchieve, 1);
                break;
                case -1:
                    // In the editor the purchase is skipped and the grant runs at once; on device
                    // a waiting screen is shown and BuyAchieve is handed to the purchase call as
                    // its callback.
                    if (!Application.isEditor) {
                        SingleTon<WaitingMgr>.Instance.Show();
                        SingleTon<UnityIAPMgr>.Instance.Purchase(BuyAchieve, SingleTon<TableMgr>.Instance.GetStore_AchieveProductID(SingleTon<StoreMgr>.Instance._Tab, _Num), SingleTon<TableMgr>.Instance.GetStore_AchieveName(null, SingleTon<StoreMgr>.Instance._Tab, _Num), _PriceValue);
                    }
                    else {
                        BuyAchieve();
                    }
                break;
                default:
                    // Resource prices are charged only in BuyOK, the confirm callback; the cancel
                    // action is null, so cancelling spends nothing.
                    SingleTon<TwoButtonMgr>.Instance.Show(BuyOK, null, 2, 3, 772, 1643);
                break;
            }
        }
    }
    public void BuyOK() {
        // When UseResource returns false, BuyAchieve is not called and nothing is granted.
        if (SingleTon<PlayerMgr>.Instance.UseResource(_PriceIDX, _PriceValue)) {
            BuyAchieve();
        }
    }
    private void BuyAchieve() {
        SingleTon<PlayerMgr>.Instance.AddResetItem(_RI_IDX, 1);

        // A negative buy-text index means no message is shown after the grant.
        if (SingleTon<TableMgr>.Instance.GetStore_AchieveBuyTextIDX(SingleTon<StoreMgr>.Instance._Tab, _Num) >= 0) {
            SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, SingleTon<TableMgr>.Instance.GetStore_AchieveBuyTextIDX(SingleTon<StoreMgr>.Instance._Tab, _Num));
        }
    }
}
