// Stand-in for MobileAppTracking (MobileAppTracker): keeps the measured events in a list and does nothing else.
using System.Collections.Generic;

namespace MobileAppTracking
{
	public class MobileAppTracker
	{
		public static MobileAppTracker Instance { get; private set; }

		public readonly List<string> Recorded = new List<string>();

		void _record(string line)
		{
			lock (Recorded)
				Recorded.Add(line);
		}

		public static void Init(Android.Content.Context context, string advertiserId, string conversionKey)
		{
			if (Instance == null)
				Instance = new MobileAppTracker();
		}

		public void MeasureSession() { _record("session"); }

		public void MeasureAction(string eventName) { _record(eventName); }

		public void SetGoogleAdvertisingId(string adId, bool isLatEnabled) { _record("advertisingId"); }
	}
}
