// Stand-in for the engine's analytics service. A plain stand-in: each event and its values are
// written to the log; nothing is sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			List<string> values = new List<string>();
			if (eventData != null)
			{
				foreach (KeyValuePair<string, object> pair in eventData)
					values.Add(pair.Key + "=" + pair.Value);
			}
			Debug.Log("Analytics: " + customEventName + " " + string.Join(", ", values));
		}

		public static void Transaction(string productId, decimal amount, string currency)
		{
			Debug.Log("Analytics: Transaction " + productId + " " + amount + " " + currency);
		}
	}
}
