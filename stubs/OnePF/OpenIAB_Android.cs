// Stand-in for the billing library's Android store names. A plain stand-in.

namespace OnePF
{
	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}
}
