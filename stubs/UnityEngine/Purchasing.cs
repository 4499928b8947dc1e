// Stand-in for Unity IAP (UnityEngine.Purchasing and its receipt validation): the store holds the
// products it is given and answers every purchase as declined; no receipt can be verified.
using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
	}

	public enum InitializationFailureReason
	{
	}

	public enum PurchaseFailureReason
	{
		PaymentDeclined,
	}

	public enum PurchaseProcessingResult
	{
		Complete,
	}

	// Only a test sets this. When it is true the store answers a purchase as paid and hands the
	// listener a product whose receipt is plain JSON, which the validator still rejects.
	public static class StandInStore
	{
		public static bool AnswerPaid = false;
	}

	public interface IPurchasingModule
	{
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		static StandardPurchasingModule mInstance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance()
		{
			return mInstance;
		}
	}

	public class ConfigurationBuilder
	{
		internal List<string> mProductIds = new List<string>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public void AddProduct(string id, ProductType type)
		{
			if (!mProductIds.Contains(id))
				mProductIds.Add(id);
		}
	}

	public class Product
	{
		internal string mId;

		public string receipt { get; internal set; }
		public string transactionID { get; internal set; }

		internal Product(string _Id)
		{
			mId = _Id;
		}
	}

	public class ProductCollection
	{
		List<Product> mProducts = new List<Product>();

		internal ProductCollection(List<string> _Ids)
		{
			for (int i = 0; i < _Ids.Count; i++)
			{
				mProducts.Add(new Product(_Ids[i]));
			}
		}

		// null when the store holds no product of that id, as in Unity IAP.
		public Product WithID(string id)
		{
			for (int i = 0; i < mProducts.Count; i++)
			{
				if (mProducts[i].mId == id)
					return mProducts[i];
			}
			return null;
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product _Product)
		{
			purchasedProduct = _Product;
		}
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			listener.OnInitialized(new StandInController(listener, builder.mProductIds), new StandInExtensions());
		}
	}

	class StandInController : IStoreController
	{
		static int mTransactionCnt = 0;
		static JsonSerializerOptions mJsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		IStoreListener mListener;

		public ProductCollection products { get; private set; }

		public StandInController(IStoreListener _Listener, List<string> _Ids)
		{
			mListener = _Listener;
			products = new ProductCollection(_Ids);
		}

		public void InitiatePurchase(Product product)
		{
			if (!StandInStore.AnswerPaid || product == null)
			{
				mListener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}

			mTransactionCnt++;

			Product _Paid = new Product(product.mId);

			_Paid.transactionID = "StandIn." + mTransactionCnt;

			Dictionary<string, string> _Json = new Dictionary<string, string>();

			_Json.Add("orderId", _Paid.transactionID);
			_Json.Add("productId", product.mId);

			Dictionary<string, string> _Payload = new Dictionary<string, string>();

			_Payload.Add("json", JsonSerializer.Serialize(_Json, mJsonOptions));
			_Payload.Add("signature", string.Empty);

			Dictionary<string, string> _Receipt = new Dictionary<string, string>();

			_Receipt.Add("Store", "StandIn");
			_Receipt.Add("TransactionID", _Paid.transactionID);
			_Receipt.Add("Payload", JsonSerializer.Serialize(_Payload, mJsonOptions));

			_Paid.receipt = JsonSerializer.Serialize(_Receipt, mJsonOptions);

			mListener.ProcessPurchase(new PurchaseEventArgs(_Paid));
		}
	}

	class StandInExtensions : IExtensionProvider, IAppleExtensions
	{
		public T GetExtension<T>() where T : IStoreExtension
		{
			if (this is T)
				return (T)(object)this;
			return default(T);
		}

		// There is nothing to restore; the restore itself succeeds.
		public void RestoreTransactions(Action<bool> callback)
		{
			if (callback != null)
				callback(true);
		}
	}
}

namespace UnityEngine.Purchasing.Security
{
	public interface IPurchaseReceipt
	{
	}

	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string _Message) : base(_Message)
		{
		}
	}

	// The obfuscated store keys Unity IAP generates; there are none here.
	public static class GooglePlayTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}

	public static class AppleTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}

	// No store key is held, so no receipt can be shown genuine: every one is rejected.
	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
		{
		}

		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			throw new IAPSecurityException("The receipt cannot be verified.");
		}
	}
}
