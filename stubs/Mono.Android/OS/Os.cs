// Stand-in for Android.OS: Bundle, Build, Environment (external storage under the device's data folder),
// PowerManager/WakeLock and Vibrator (recorded in the screen dump).
using System;
using System.Collections.Generic;

namespace Android.OS
{
    public sealed partial class Bundle
    {
        readonly Dictionary<string, object> _map = new Dictionary<string, object>();

        public Bundle() { }

        internal Dictionary<string, object> Map { get { return _map; } }

        public void PutString(string key, string value) { _map[key] = value; }
        public void PutBoolean(string key, bool value) { _map[key] = value; }

        /// <summary>
        /// A value of another type comes back as its ToString text, so a PutBoolean entry gives
        /// "True"; Android's getString returns the default for such an entry.
        /// </summary>
        public string GetString(string key, string defaultValue)
        {
            object v;
            return _map.TryGetValue(key, out v) && v != null ? v.ToString() : defaultValue;
        }
    }

    public static class Build
    {
        public static readonly string Brand = "generic";
        public static readonly string Device = "standin";

        public static class VERSION
        {
            public static readonly string Release = "4.4.2";
        }
    }

    public static class Environment
    {
        public static readonly string DirectoryPictures = "Pictures";

        public static Java.IO.File ExternalStorageDirectory
        {
            get { return new Java.IO.File(System.IO.Path.Combine(global::Android.Device.Phone.DataDir, "sdcard")); }
        }

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            return new Java.IO.File(ExternalStorageDirectory, type);
        }
    }

    [Flags]
    public enum WakeLockFlags { Partial = 1 }

    public sealed class PowerManager : Java.Lang.Object
    {
        public static PowerManager FromContext(global::Android.Content.Context context) { return new PowerManager(); }

        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag) { return new WakeLock(tag); }

        public sealed class WakeLock : Java.Lang.Object
        {
            readonly string _tag;
            int _count;

            internal WakeLock(string tag) { _tag = tag; }

            public void Acquire()
            {
                if (_count++ == 0) global::Android.Device.Screen.Record("wake lock acquired: " + _tag);
            }

            public void Release()
            {
                if (_count == 0) throw new Java.Lang.Exception("WakeLock under-locked " + _tag);
                if (--_count == 0) global::Android.Device.Screen.Record("wake lock released: " + _tag);
            }
        }
    }

    public sealed class Vibrator : Java.Lang.Object
    {
        public void Vibrate(long milliseconds) { global::Android.Device.Screen.Record("vibrate " + milliseconds + " ms"); }
    }
}

namespace Android.OS
{
    public interface IParcelable : global::Android.Runtime.IJavaObject { }
}
