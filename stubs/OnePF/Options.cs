// Stand-in for the billing library's setup options. A plain stand-in: only held, never used.
using System.Collections.Generic;

namespace OnePF
{
	public class Options
	{
		public bool checkInventory;
		public string[] prefferedStoreNames;
		public string[] availableStoreNames;
		public OptionsVerifyMode verifyMode;
		public SearchStrategy storeSearchStrategy;
		// Store name to the store's public key
		public Dictionary<string, string> storeKeys;
	}
}
