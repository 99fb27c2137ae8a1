// Stand-in for the billing library's events. A plain stand-in: OpenIAB raises only the unpaid
// answers; the events are public fields so that only a test's own call raises a success.
using System;

namespace OnePF
{
	public static class OpenIABEventManager
	{
		public static Action billingSupportedEvent;
		// Reason
		public static Action<string> billingNotSupportedEvent;
		public static Action<Inventory> queryInventorySucceededEvent;
		// Error message
		public static Action<string> queryInventoryFailedEvent;
		public static Action<Purchase> purchaseSucceededEvent;
		// Error code, message
		public static Action<int, string> purchaseFailedEvent;
		public static Action<Purchase> consumePurchaseSucceededEvent;
		// Error message
		public static Action<string> consumePurchaseFailedEvent;
	}
}
