// Stand-in for the engine's crash reporting service. A plain stand-in: Init records its
// arguments; nothing is started.

namespace UnityEngine.CrashLog
{
	public static class CrashReporting
	{
		public static string ProjectId;
		public static string AppVersion;
		public static string UserId;

		public static void Init(string projectId, string appVersion, string userId)
		{
			ProjectId = projectId;
			AppVersion = appVersion;
			UserId = userId;
		}
	}
}
