/*
 * Wraps Unity IAP purchasing. SetUnityIAP registers every non-empty product id from the normal,
 * daily and achievement store tables as consumable, then starts initialization with this object as
 * the listener. OnInitialized keeps the controller and extensions that Purchase and
 * RestorePurchase use. Purchase stores the callback, sku, package name and price in fields, shows
 * the waiting popup and starts the store purchase. ProcessPurchase or OnPurchaseFailed later
 * closes that popup, and a valid receipt sends a purchase event and runs the stored callback. Only
 * one pending purchase is held, because each Purchase call overwrites the fields.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using SimpleJSON;
using IgaworksUnityAOS;

public class UnityIAPMgr : SingleTon<UnityIAPMgr>,IStoreListener
{
    #region [시스템]
    /// <summary>
    /// Checks receipt signatures against the public key from ConfigMgr; it is created only in
    /// SetUnityIAP.
    /// </summary>
    private GoogleSignatureVerify _GSV;
    private IStoreController _StoreController;
    private IExtensionProvider _StoreExtensionProvider;
    /// <summary>
    /// This field and the three below describe the pending purchase and are read back in
    /// ProcessPurchase.
    /// </summary>
    private Action _OnFinished;
    private string _Sku;
    private string _PackageName;
    private double _PriceValue;
    #endregion

    public void SetUnityIAP()
    {
        _GSV = new GoogleSignatureVerify(SingleTon<ConfigMgr>.Instance.GetGooglePublicKey());
        ConfigurationBuilder CB = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        for (int a = 0; a < SingleTon<TableMgr>.Instance.GetStore_NormalCnt(); a++)
        {
            for (int b = 0; b < SingleTon<TableMgr>.Instance.GetStore_NormalTabCnt(a); b++)
            {
                // An empty id marks a table slot with no product, so only real ids are registered.
                if (SingleTon<TableMgr>.Instance.GetStore_NormalProductID(a, b) != string.Empty)
                {
                    CB.AddProduct(SingleTon<TableMgr>.Instance.GetStore_NormalProductID(a, b), ProductType.Consumable);
                }
            }
        }
        for (int a = 0; a < SingleTon<TableMgr>.Instance.GetStore_DailyCnt(); a++)
        {
            for (int b = 0; b < SingleTon<TableMgr>.Instance.GetStore_DailyTabCnt(a); b++)
            {
                if (SingleTon<TableMgr>.Instance.GetStore_DailyProductID(a, b) != string.Empty)
                {
                    CB.AddProduct(SingleTon<TableMgr>.Instance.GetStore_DailyProductID(a, b), ProductType.Consumable);
                }
            }
        }
        for (int a = 0; a < SingleTon<TableMgr>.Instance.GetStore_AchieveCnt(); a++)
        {
            for (int b = 0; b < SingleTon<TableMgr>.Instance.GetStore_AchieveTabCnt(a); b++)
            {
                if (SingleTon<TableMgr>.Instance.GetStore_AchieveProductID(a, b) != string.Empty)
                {
                    CB.AddProduct(SingleTon<TableMgr>.Instance.GetStore_AchieveProductID(a, b), ProductType.Consumable);
                }
            }
        }
        // Initialization completes asynchronously through OnInitialized or OnInitializeFailed on
        // this listener.
        UnityPurchasing.Initialize(this, CB);
    }

    public void OnInitialized(IStoreController _Controller, IExtensionProvider _Extenstions)
    {
        _StoreController = _Controller;
        _StoreExtensionProvider = _Extenstions;
    }

    public void OnInitializeFailed(InitializationFailureReason _Error)
    {
        // Both references are cleared when initialization fails.
        _StoreController = null;
        _StoreExtensionProvider = null;
    }

    public void RestorePurchase()
    {
        // Restore runs only on iOS; on other platforms the call does nothing.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _StoreExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions(OnTransactionRestored);
        }
    }

    public void OnTransactionRestored(bool _Success)
    {

    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs _Args)
    {
        SingleTon<WaitingMgr>.Instance.Close();
        // The receipt is validated locally against the Google Play and Apple tangle data and the
        // app identifier.
        CrossPlatformValidator _Validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
        bool validPurchase = true;
        try
        {
            IPurchaseReceipt[] _PurchaseReceipt = _Validator.Validate(_Args.purchasedProduct.receipt);
        }
        catch (IAPSecurityException)
        {
            // An IAPSecurityException marks the purchase invalid, which skips the callback below.
            validPurchase = false;
        }
        if (validPurchase)
        {
            // Market types 0 and 1 also check the Google signature on the payload, and type 2 runs
            // the callback on local validation alone; other types do nothing.
            switch (SingleTon<ConfigMgr>.Instance.GetMarketType())
            {
                case 0:
                case 1:
                    // The receipt's Payload field is itself a JSON string holding "json" and
                    // "signature", so it is parsed a second time.
                    JSONNode _json = JSON.Parse(_Args.purchasedProduct.receipt);
                    JSONNode _payloadjson = JSON.Parse(_json["Payload"]);
                    string _ReceiptData = _payloadjson["json"];
                    string _ReceiptSignature = _payloadjson["signature"];
                    if (_GSV.Verify(_ReceiptData, _ReceiptSignature)==true)
                    {
                        // The event currency comes from the language index: 0 reports KRW and 1
                        // reports USD; any other index sends no event but still runs the callback.
                        switch (SingleTon<PrefsMgr>.Instance.GetLanguage())
                        {
                            case 0:
                                // The event carries the transaction id, sku, package name, price
                                // and a quantity of 1.
                                IgaworksUnityPluginAOS.Adbrix.purchase(_Args.purchasedProduct.transactionID, _Sku, _PackageName, _PriceValue, 1, IgaworksUnityPluginAOS.Adbrix.Currency.KR_KRW, _PackageName);
                                break;
                            case 1:
                                IgaworksUnityPluginAOS.Adbrix.purchase(_Args.purchasedProduct.transactionID, _Sku, _PackageName, _PriceValue, 1, IgaworksUnityPluginAOS.Adbrix.Currency.US_USD, _PackageName);
                                break;
                        }
                        _OnFinished();
                    }
                    break;
                case 2:
                    _OnFinished();
                    break;
            }
        }
        // Complete is returned on every path, so Unity IAP treats the transaction as finished
        // whether or not the callback ran.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product _Product, PurchaseFailureReason _Error)
    {
        // A failure only closes the waiting popup; the stored callback is not run.
        SingleTon<WaitingMgr>.Instance.Close();
    }

    public void Purchase(Action _OnFinished, string _Sku, string _PackageName, double _PriceValue)
    {
        this._OnFinished = _OnFinished;
        this._Sku = _Sku;
        this._PackageName = _PackageName;
        this._PriceValue = _PriceValue;
        // In the editor the store is bypassed and the callback runs at once.
        if (Application.isEditor==false)
        {
            SingleTon<WaitingMgr>.Instance.Show();
            // The product is looked up by sku in the controller kept by OnInitialized.
            _StoreController.InitiatePurchase(_StoreController.products.WithID(_Sku));
        }
        else
        {
            _OnFinished();
        }
    }

    public void OnFinish()
    {
        // Runs the callback stored by the most recent Purchase call.
        _OnFinished();
    }
}
