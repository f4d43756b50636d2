// Stand-in for Mono.Android's manifest attributes (Android.App): the device reads them by reflection to find
// the application class, the launcher activity, services by name and receivers/activities by intent action.
using System;
using Android.Content.PM;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Theme { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public string Permission { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        /// <summary>
        /// Actions is internal here; in Mono.Android it is public.
        /// </summary>
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        internal string[] Actions { get; private set; }
        public string[] Categories { get; set; }
    }

    /// <summary>
    /// These enums hold only some of Android's values; those present match Android's numbers, e.g.
    /// Ok is -1.
    /// </summary>
    public enum Result { Canceled = 0, Ok = -1 }

    public enum StartCommandResult { NotSticky = 2, Sticky = 1 }

    [Flags]
    public enum StartCommandFlags { Redelivery = 1, Retry = 2 }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }

    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

    [Flags]
    public enum ConfigChanges { Orientation = 128, KeyboardHidden = 32, ScreenSize = 1024 }
}
