/*
 * One product slot in the secret store list. Every value it shows or uses comes from PlayerMgr,
 * keyed by the tab SecretStoreMgr has selected and this row's _Num, so rows must be rebuilt when
 * the tab changes. SetScreen draws the product and either a sold-out state or the price. Click_Buy
 * opens a confirmation whose confirm runs BuyOK, which pays by price type and calls Provide,
 * either directly or through the ad callback. Provide uses up stock where the slot is limited,
 * grants the product, shows a notice and redraws the slot.
 */
using UnityEngine;

public class SecretStoreItem : DynamicScrollItem
{
    public UISprite _ItemSprite;
    public UISprite _ArtifactSprite;
    public GameObject _ParticleSystem;
    public GameObject _Complete;

    public UILabel[] _Label;
    public UISprite _Sprite;

    public override void SetScreen()
    {
        _Label[0].text = SingleTon<PlayerMgr>.Instance.GetSecret_StoreName(_Label[0], SingleTon<SecretStoreMgr>.Instance.GetSelected(), _Num);
        _Label[1].text = string.Format("x {0}", SingleTon<PlayerMgr>.Instance.GetSecret_StoreProductCount(SingleTon<SecretStoreMgr>.Instance.GetSelected(), _Num));
        // Product type 1 is drawn with an Item sprite and type 2 with an Artifact sprite, each
        // suffixed with the product ID, and the other sprite is set to Empty. Other types leave
        // both sprites unchanged.
        switch (SingleTon<PlayerMgr>.Instance.GetSecret_StoreProductType(SingleTon<SecretStoreMgr>.Instance.GetSelected(), _Num))
        {
            case 1:
                _ItemSprite.spriteName = "Item" + SingleTon<PlayerMgr>.Instance.GetSecret_StoreProductID(SingleTon<SecretStoreMgr>.Instance.GetSelected(), _Num);
                _ArtifactSprite.spriteName = "Empty";
                break;
            case 2:
                _ItemSprite.spriteName = "Empty";
                _ArtifactSprite.spriteName = "Artifact" + SingleTon<PlayerMgr>.Instance.GetSecret_StoreProductID(SingleTon<SecretStoreMgr>.Instance.GetSelected(), _Num);
                break;
        }

        // Buy
        if (SingleTon<PlayerMgr>.Instance.GetSecret_StoreSCnt(SingleTon<SecretStoreMgr>.Instance.GetSelected(), _Num) == 0)
        {
            // An SCnt of 0 marks the slot as sold out: the overlay is shown, the price icon and
            // effect are hidden, and Click_Buy ignores clicks.
            _Complete.SetActive(true);

            _Sprite.spriteName = "Empty";
            _Label[2].text = "구매 완료";
            _ParticleSystem.SetActive(false);
        }
        else
        {
            _Complete.SetActive(false);

            int _ItemType = SingleTon<PlayerMgr>.Instance.GetSecret_StorePriceType(SingleTon<SecretStoreMgr>.Instance.GetSelected(), _Num);
            int _ItemPrice = SingleTon<PlayerMgr>.Instance.GetSecret_StorePriceValue(SingleTon<SecretStoreMgr>.Instance.GetSelected(), _Num);

            // Price type 0 means diamonds, 3 crystals and 4 battle coins, each shown with its
            // icon. Type 1 shows the number without an icon. Type 2 shows a language text instead
            // of a price, matching the ad branch in BuyOK.
            switch (_ItemType)
            {
                case 0:
                    _Sprite.spriteName = "UI_Diamond";
                    _Label[2].text = string.Format("   {0}", _ItemPrice);
                    break;
                case 1:
                    _Sprite.spriteName = "Empty";
                    _Label[2].text = string.Format("   {0}", _ItemPrice);
                    break;
                case 2:
                    _Sprite.spriteName = "Empty";
                    _Label[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[2], new int[1] { 573 });
                    break;
                case 3:
                    _Sprite.spriteName = "UI_Crystal";
                    _Label[2].text = string.Format("   {0}", _ItemPrice);
                    break;
                case 4:
                    _Sprite.spriteName = "UI_BattleCoin";
                    _Label[2].text = string.Format("   {0}", _ItemPrice);
                    break;
            }

            // Effect
            if (SingleTon<PlayerMgr>.Instance.GetSecret_StoreProductSort(SingleTon<SecretStoreMgr>.Instance.GetSelected(), _Num) == 0)
            {
                // A product sort value of 0 hides the particle effect, and any other value shows
                // it.
                _ParticleSystem.SetActive(false);
            }
            else
            {
                _ParticleSystem.SetActive(true);
            }
        }
    }

    public void Click_Buy()
    {
        if (SingleTon<PlayerMgr>.Instance.GetSecret_StoreSCnt(SingleTon<SecretStoreMgr>.Instance.GetSelected(), _Num) != 0)
        {
            // Every price type goes through this confirmation first, including the ad type.
            SingleTon<TwoButtonMgr>.Instance.Show(BuyOK, null, 2, 3, 772, 1643);
        }
    }

    public void BuyOK()
    {
        int _ItemType = SingleTon<PlayerMgr>.Instance.GetSecret_StorePriceType(SingleTon<SecretStoreMgr>.Instance.GetSelected(), _Num);
        int _ItemPrice = SingleTon<PlayerMgr>.Instance.GetSecret_StorePriceValue(SingleTon<SecretStoreMgr>.Instance.GetSelected(), _Num);
       
        // Each currency type charges its own resource and grants only if the charge succeeds,
        // otherwise it shows a notice. Type 2 passes Provide to the ad manager as the callback.
        switch (_ItemType)
        {
            case 0:
                if (SingleTon<PlayerMgr>.Instance.UseResource((int)ResourceID.Diamond, _ItemPrice))
                {
                    Provide();
                }
                else
                {
                    SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, 571);
                }
                break;
            case 1:
                break;
            case 2:
                SingleTon<ADColonyMgr>.Instance.ShowAD(Provide, 1);
                break;
            case 3:
                if (SingleTon<PlayerMgr>.Instance.UseResource((int)ResourceID.Crystal, _ItemPrice))
                {
                    Provide();
                }
                else
                {
                    SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, 571);
                }
                break;
            case 4:
                if (SingleTon<PlayerMgr>.Instance.UseResource((int)ResourceID.BattleCoin, _ItemPrice))
                {
                    Provide();
                }
                else
                {
                    SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, 571);
                }
                break;
        }
    }

    /// <summary>
    /// Stock is used up only when SLimit is 1. With any other limit, the slot stays buyable after
    /// each purchase.
    /// </summary>
    void Provide()
    {
        // Use SCnt
        if (SingleTon<PlayerMgr>.Instance.GetSecret_StoreSLimit(SingleTon<SecretStoreMgr>.Instance.GetSelected(), _Num) == 1)
        {    
            // sCnt 소모
            SingleTon<PlayerMgr>.Instance.UseSecret_StoreSCnt(SingleTon<SecretStoreMgr>.Instance.GetSelected(), _Num);
        }

        // Add Item
        int _ProductType = SingleTon<PlayerMgr>.Instance.GetSecret_StoreProductType(SingleTon<SecretStoreMgr>.Instance.GetSelected(), _Num);
        int _ProductID = SingleTon<PlayerMgr>.Instance.GetSecret_StoreProductID(SingleTon<SecretStoreMgr>.Instance.GetSelected(), _Num);
        int _ProductValue = SingleTon<PlayerMgr>.Instance.GetSecret_StoreProductCount(SingleTon<SecretStoreMgr>.Instance.GetSelected(), _Num);
        // Type 1 adds the product ID as a resource and type 2 as an artifact, each by the product
        // count, and the notice passes 0 or 2 along with them. Other types grant nothing, but the
        // slot is still redrawn.
        switch (_ProductType)
        {
            case 1:
                SingleTon<PlayerMgr>.Instance.AddResource(_ProductID, _ProductValue);
                SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, 1777, 0, _ProductID, _ProductValue);
                break;
            case 2:
                SingleTon<PlayerMgr>.Instance.AddArtifact(_ProductID, _ProductValue);
                SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, 1777, 2, _ProductID, _ProductValue);
                break;
        }

        SetScreen();
    }
}
