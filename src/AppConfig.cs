/*
 * Holds app-wide numeric settings: two refresh thresholds for explorer and running modes, both
 * 15000, and a spot checking distance of 10 metres.
 */
using Android.Util;
using Android.Views;
using Android.Widget;
using Cybebex.Utils;
using Android.Locations;
using Android.Gms.Location;
using Java.Lang;
using Android.App;

namespace Cybebex
{
	public class AppConfig
	{
		public const int SPOTS_DISTANCE_REFRESH_EXPLORER = 15000;
		public const int SPOTS_DISTANCE_REFRESH_RUNNING = 15000;

		public const int SPOTS_CHECKING_DISTANCE = 10; // meter
	}
}
