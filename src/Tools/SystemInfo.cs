/*
 * Reads facts about the device and locale: the app's version name from the package manager, the
 * language and unit system from the current .NET culture and region, and a short description of
 * the OS.
 */
using System;
using Cybebex.BL;
using Cybebex.BL.Constants;
using Android.App;
using Android.Content;
using Android.Runtime;

namespace Cybebex.Tools
{
	public class SystemInfo
	{
		public SystemInfo ()
		{
		}
		
		public static string GetAppVersion()
		{
			return Android.App.Application.Context.PackageManager.GetPackageInfo(Android.App.Application.Context.PackageName, 0).VersionName;
		}
		
		public static string GetSystemLanguage()
		{
			// The language is returned as the two-letter ISO code in lowercase.
			return System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLower();
		}
		
		public static UnitSystem GetSystemDistanceUnit()
		{
			// A region that reports metric maps to Metric, and every other region maps to
			// Imperial.
			return System.Globalization.RegionInfo.CurrentRegion.IsMetric ? UnitSystem.Metric : UnitSystem.Imperial;
		}
		
		public static string GetOS()
        {
			// The result has the shape "Android <release>:<brand>-<device>".
			return "Android " + Android.OS.Build.VERSION.Release + ":" + Android.OS.Build.Brand + "-" + Android.OS.Build.Device;            
        }
		
	}
}
