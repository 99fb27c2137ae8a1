// Stand-in for the billing library's inventory. A plain stand-in: holds the store's products.
using System.Collections.Generic;

namespace OnePF
{
	public class Inventory
	{
		private List<SkuDetails> skus = new List<SkuDetails>();

		public List<SkuDetails> GetAllAvailableSkus()
		{
			return skus;
		}
	}
}
