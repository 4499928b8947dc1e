// Stand-in for the OneStore billing plug-in: it connects to no store, so no purchase is ever made
// and nothing is consumed.
namespace OneStore
{
	public static class Onestore_IapCallManager
	{
		public static void connectService(string publicKey)
		{
		}

		public static void buyProduct(string productId, string productType, string payload)
		{
		}

		public static void consume(string inappJson)
		{
		}
	}
}
