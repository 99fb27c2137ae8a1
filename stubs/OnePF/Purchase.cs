// Stand-in for the billing library's purchase. A plain stand-in: a test makes one with
// new Purchase { Sku = ... }.

namespace OnePF
{
	public class Purchase
	{
		public string Sku { get; set; }
	}
}
