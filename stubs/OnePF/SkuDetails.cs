// Stand-in for the billing library's product details. A plain stand-in.

namespace OnePF
{
	public class SkuDetails
	{
		public string Sku { get; set; }
		// Price as shown, e.g. "$0.99"
		public string Price { get; set; }
		// Price as a number, e.g. "0.99"
		public string PriceValue { get; set; }
		public string CurrencyCode { get; set; }
	}
}
