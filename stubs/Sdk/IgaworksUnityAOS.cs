// Stand-in for the IGAWorks plug-in (analytics, pop-up notices, purchase tracking): every call is
// accepted and nothing is sent.
namespace IgaworksUnityAOS
{
	public class IgaworksUnityPluginAOS
	{
		public static void InitPlugin()
		{
		}

		public static class Common
		{
			public static void setUserId(string userId)
			{
			}

			public static void startSession()
			{
			}

			public static void endSession()
			{
			}
		}

		public static class LiveOps
		{
			public static void initialize()
			{
			}

			public static void requestPopupResource()
			{
			}

			public static void setNotificationIconStyle(string smallIcon, string largeIcon, string color)
			{
			}

			public static void resume()
			{
			}

			/// <summary>
			/// No pop-up is shown for any space key.
			/// </summary>
			public static void showPopUp(string spaceKey)
			{
			}
		}

		public static class Adbrix
		{
			public enum Currency
			{
				KR_KRW,
				US_USD,
			}

			public static void purchase(string orderId, string productId, string productName, double price, int quantity, Currency currency, string category)
			{
			}
		}
	}
}
