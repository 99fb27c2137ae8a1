// Stand-in for the billing library's store search strategies. A plain stand-in.

namespace OnePF
{
	public enum SearchStrategy
	{
		INSTALLER_THEN_BEST_FIT
	}
}
