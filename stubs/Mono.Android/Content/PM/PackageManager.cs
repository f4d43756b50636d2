// Stand-in for Android.Content.PM PackageManager: the package name and version come from the app's
// AndroidManifest.xml copied beside the program (Properties); the phone has a browser and Twitter.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Android.Content.PM
{
    [Flags]
    public enum PackageInfoFlags { Activities = 1, MatchDefaultOnly = 65536 }

    public class PackageInfo : Java.Lang.Object
    {
        internal string PackageName;
        public string VersionName;
    }

    public class ActivityInfo : Java.Lang.Object
    {
        public string PackageName;
        public string Name;
    }

    public class ResolveInfo : Java.Lang.Object
    {
        public ActivityInfo ActivityInfo;
    }

    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        static PackageInfo _manifest;

        // The <manifest> element's package and versionName.
        internal static PackageInfo Manifest
        {
            get
            {
                if (_manifest != null) return _manifest;
                var info = new PackageInfo { PackageName = "com.lanrelor.welvolor", VersionName = "1.0" };
                string path = Path.Combine(AppContext.BaseDirectory, "Properties", "AndroidManifest.xml");
                if (File.Exists(path))
                {
                    XNamespace android = "http://schemas.android.com/apk/res/android";
                    var root = XDocument.Load(path).Root;
                    info.PackageName = (string)root.Attribute("package") ?? info.PackageName;
                    info.VersionName = (string)root.Attribute(android + "versionName") ?? info.VersionName;
                }
                return _manifest = info;
            }
        }

        // The app itself, Facebook and Twitter are installed.
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            var m = Manifest;
            // Unlike Android, which checks the installed packages, this stub knows only the
            // manifest's package and the two names below; flags are ignored.
            if (packageName == m.PackageName) return new PackageInfo { PackageName = m.PackageName, VersionName = m.VersionName };
            if (packageName == "com.facebook.katana" || packageName == "com.twitter.android") return new PackageInfo { PackageName = packageName, VersionName = "1.0" };
            throw new NameNotFoundException(packageName);
        }

        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }

        // Other apps on the phone: Twitter answers ACTION_SEND (the browser needs no lookup).
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
        {
            var list = new List<ResolveInfo>();
            // Flags and everything but the action are ignored; only ACTION_SEND yields an entry,
            // where Android would list every matching installed activity.
            if (intent.Action == Intent.ActionSend)
                list.Add(new ResolveInfo { ActivityInfo = new ActivityInfo { PackageName = "com.twitter.android", Name = "com.twitter.android.composer.ComposerActivity" } });
            return list;
        }
    }
}
