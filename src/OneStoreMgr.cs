/*
 * Runs a OneStore in-app purchase as a chain of store callbacks. RequestPaymenet saves the
 * callback and SKU, shows the waiting screen and starts the buy. A successful
 * RequestPaymenetResult starts consumption, and RequestComsumeResult closes the waiting screen
 * and, on success, runs the saved callback. Only one purchase is tracked, so a new request
 * replaces the saved fields. In the editor the store is skipped and the callback runs at once.
 */
using UnityEngine;

//////////////////////////////////////////////////////////////////////////////////////////////////
// OneStore 연동 관리
//////////////////////////////////////////////////////////////////////////////////////////////////
public class OneStoreMgr : SingleTon<OneStoreMgr>
{
    System.Action _OnFinished = null;
    string _Sku;
    
    public void SetOneStore()
	{
		if(!Application.isEditor)
		{
			OneStore.Onestore_IapCallManager.connectService(SingleTon<ConfigMgr>.Instance.GetOneStorePublicKey());
		}
    }

    // 원스토어 결제 요청
    public void RequestPaymenet(System.Action _OnFinished, string _Sku)
    {
        this._OnFinished = _OnFinished;
        this._Sku = _Sku;

        if(!Application.isEditor)
        {
            SingleTon<WaitingMgr>.Instance.Show();

            OneStore.Onestore_IapCallManager.buyProduct(_Sku, "inapp", string.Empty);
        }
        else
        {
            _OnFinished();
        }
    }

    // 원스토어 결제 요청 결과
    // true : 성공
    // false : 실패
    public void RequestPaymenetResult(bool _Result)
    {
        if(_Result == true)
        {
            RequestComsume();
        }
        else
        {
            SingleTon<WaitingMgr>.Instance.Close();
        }
    }

    // 원스토어 소모 요청
    void RequestComsume()
    {
        // The purchase data to consume is read from PlayerPrefs, keyed by the SKU; an empty string
        // means none was stored.
        string _PurchaseData = PlayerPrefs.GetString(_Sku);

        if(_PurchaseData.Length > 0)
        {
            OneStore.Onestore_IapCallManager.consume(_PurchaseData);
        }
        else
        {
            AndroidNative.showMessage("error", "no data to consume", "ok");
        }
    }

    // 원스토어 소모 결과
    // true : 성공
    // false : 실패
    public void RequestComsumeResult(bool _Result)
    {
        SingleTon<WaitingMgr>.Instance.Close();

        if(_Result == true)
        {
            _OnFinished();
        }
    }
}
