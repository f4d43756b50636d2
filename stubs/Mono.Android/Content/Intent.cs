// Stand-in for Android.Content Intent, IntentFilter, ComponentName, ActivityFlags, Bind.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags { NewTask = 0x10000000 }

    [Flags]
    public enum Bind { None = 0, AutoCreate = 1 }

    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(string packageName, string className) { PackageName = packageName; ClassName = className; }
        internal string PackageName { get; private set; }
        internal string ClassName { get; private set; }
        /// <summary>
        /// Android prints a ComponentName as ComponentInfo{package/class}; here it is package/class
        /// alone, which is what Describe shows.
        /// </summary>
        public override string ToString() { return PackageName + "/" + ClassName; }
    }

    public partial class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionMediaScannerScanFile = "android.intent.action.MEDIA_SCANNER_SCAN_FILE";
        public const string ExtraText = "android.intent.extra.TEXT";

        readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, global::Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { SetClass(packageContext, type); }

        public string Action { get; set; }
        public global::Android.Net.Uri Data { get; set; }
        public string Type { get; private set; }
        internal ActivityFlags Flags { get; private set; }
        internal ComponentName Component { get; private set; }

        // The app class the intent names explicitly (SetClass), or null.
        internal Type TargetType { get; private set; }

        public Intent SetAction(string action) { Action = action; return this; }
        /// <summary>
        /// On Android SetType clears any data and SetData clears the type; here each keeps the
        /// other.
        /// </summary>
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetData(global::Android.Net.Uri data) { Data = data; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }

        public Intent SetClass(Context packageContext, Type type)
        {
            TargetType = type;
            Component = new ComponentName(packageContext != null ? packageContext.PackageName : null, type.FullName);
            return this;
        }

        public Intent SetClassName(string packageName, string className)
        {
            TargetType = null;
            Component = new ComponentName(packageName, className);
            return this;
        }

        public Intent PutExtra(string name, string value) { _extras[name] = value; return this; }
        public Intent PutExtra(string name, bool value) { _extras[name] = value; return this; }
        public Intent PutExtra(string name, int value) { _extras[name] = value; return this; }
        public Intent PutExtra(string name, long value) { _extras[name] = value; return this; }
        public Intent PutExtra(string name, global::Android.OS.IParcelable value) { _extras[name] = value; return this; }

        public string GetStringExtra(string name)
        {
            object v;
            // Any non-null extra comes back as its ToString text here, so an int extra 5 gives
            // "5"; Android returns null for a value that is not a string.
            return _extras.TryGetValue(name, out v) && v != null ? v.ToString() : null;
        }

        public int GetIntExtra(string name, int defaultValue) { return Get(name, defaultValue); }
        public long GetLongExtra(string name, long defaultValue) { return Get(name, defaultValue); }
        public bool GetBooleanExtra(string name, bool defaultValue) { return Get(name, defaultValue); }

        T Get<T>(string name, T defaultValue)
        {
            object v;
            return _extras.TryGetValue(name, out v) && v is T ? (T)v : defaultValue;
        }

        internal object GetExtra(string name)
        {
            object v;
            return _extras.TryGetValue(name, out v) ? v : null;
        }

        internal IEnumerable<KeyValuePair<string, object>> AllExtras { get { return _extras; } }

        // One line for the screen dump.
        internal string Describe()
        {
            var sb = new StringBuilder();
            sb.Append(Action ?? "(no action)");
            if (Component != null) sb.Append(" component=").Append(Component);
            if (Data != null) sb.Append(" data=").Append(Data);
            if (Type != null) sb.Append(" type=").Append(Type);
            foreach (var kv in _extras) sb.Append(' ').Append(kv.Key).Append('=').Append(kv.Value);
            return sb.ToString();
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> _actions = new List<string>();

        public IntentFilter(string action) { _actions.Add(action); }

        internal bool MatchAction(string action) { return action != null && _actions.Contains(action); }
    }
}
