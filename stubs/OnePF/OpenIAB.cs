// Stand-in for the billing library. A plain stand-in: there is no store here, so every call
// answers unpaid through OpenIABEventManager.

namespace OnePF
{
	public static class OpenIAB
	{
		// Error code of a failed purchase: billing unavailable
		public const int BillingUnavailable = 3;

		public static void init(Options options)
		{
			OpenIABEventManager.billingNotSupportedEvent?.Invoke("No billing service here");
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			OpenIABEventManager.purchaseFailedEvent?.Invoke(BillingUnavailable, "No billing service here: " + sku + " not bought");
		}

		public static void queryInventory(string[] skus)
		{
			OpenIABEventManager.queryInventoryFailedEvent?.Invoke("No billing service here");
		}

		public static void consumeProduct(Purchase purchase)
		{
			OpenIABEventManager.consumePurchaseSucceededEvent?.Invoke(purchase);
		}
	}
}
