/*
 * Queries the ActivityManager for system memory information and converts the available memory from
 * bytes to megabytes.
 */
using Android.App;

namespace Cybebex.Utils
{
    class MemoryUtils
    {
        public MemoryUtils() {}

        public static void LogMemory()
        {
            ActivityManager.MemoryInfo mi = new ActivityManager.MemoryInfo();
            ActivityManager activityManager = (ActivityManager)Application.Context.GetSystemService(Android.Content.Context.ActivityService);
            activityManager.GetMemoryInfo(mi);
            // 1048576 bytes make one mebibyte, and integer division drops the remainder.
            long availableMegs = mi.AvailMem / 1048576;
        }
       
    }
}
