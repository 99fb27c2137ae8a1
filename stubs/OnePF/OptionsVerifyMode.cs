// Stand-in for the billing library's receipt verify modes. A plain stand-in.

namespace OnePF
{
	public enum OptionsVerifyMode
	{
		VERIFY_SKIP
	}
}
