/*
 * Builds crash descriptions for the analytics tracker: GetDescription joins the thread name with
 * the throwable's stack trace.
 */
using Google.Analytics.Tracking;
using System;

namespace Cybebex
{
	public class AnalyticsExceptionParser : Java.Lang.Object, IExceptionParser
	{
		public AnalyticsExceptionParser()
		{
		}

		public string GetDescription (string p_thread, Java.Lang.Throwable p_throwable)
		{
			return "Thread: " + p_thread + ", Exception: " + p_throwable.StackTrace;
		}
	}
}

namespace Cybebex {
	public class CybebexExceptionParser {
		public CybebexExceptionParser() {}
	}
}
