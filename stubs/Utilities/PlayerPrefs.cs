// Stand-in for the separate preferences store of the Utilities library. A plain stand-in: an
// in-memory store that DeleteAll clears.
using System.Collections.Generic;

namespace Utilities
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> values = new Dictionary<string, object>();

		public static void DeleteAll()
		{
			values.Clear();
		}
	}
}
