// Stand-in for Xamarin Insights (Xamarin.Insights): keeps what it is told in a list and does nothing else.
using System;
using System.Collections.Generic;

namespace Xamarin
{
	public static class Insights
	{
		public enum Severity { Error }

		public static readonly List<string> Recorded = new List<string>();

		static void _record(string line)
		{
			lock (Recorded)
				Recorded.Add(line);
		}

		public static void Initialize(string apiKey, Android.Content.Context context, bool blockOnStartup) { _record("initialize"); }

		public static void Report(Exception exception, Severity severity) { _record("report " + severity + " " + exception.Message); }

		public static void Identify(string uid, IDictionary<string, string> traits) { _record("identify " + uid); }

		public static void Track(string trackIdentifier, IDictionary<string, string> table) { _record("track " + trackIdentifier); }
	}
}
