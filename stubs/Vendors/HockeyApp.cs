// Stand-in for HockeyApp (crash reports and updates): keeps what it is told in a list and does nothing else.
using System.Collections.Generic;

namespace HockeyApp
{
	public static class CrashManager
	{
		public static void Register(Android.Content.Context context, string appId) { TraceWriter.Record("crashManager " + appId); }
	}

	public static class UpdateManager
	{
		public static void Register(Android.App.Activity activity, string appId) { TraceWriter.Record("updateManager " + appId); }
	}

	public static class TraceWriter
	{
		public static readonly List<string> Recorded = new List<string>();

		internal static void Record(string line)
		{
			lock (Recorded)
				Recorded.Add(line);
		}

		public static void Initialize() { Record("initialize"); }

		public static void WriteTrace(object exception) { Record("trace " + exception); }
	}
}
