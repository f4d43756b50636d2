// Stand-in for Mono.Android's Android.Net: Uri, and ConnectivityManager whose state the typed commands
// `offline`/`online` change (SetConnected), sending the ConnectivityAction broadcast as the phone does.
namespace Android.Net
{
    public class Uri : Java.Lang.Object, global::Android.OS.IParcelable
    {
        readonly string _text;

        Uri(string text) { _text = text; }

        public static Uri Parse(string uriString) { return new Uri(uriString); }

        public static Uri FromFile(global::Java.IO.File file) { return new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri); }

        // The decoded path: "/sdcard/a.jpg" for file:///sdcard/a.jpg.
        public string Path
        {
            get
            {
                System.Uri u;
                if (System.Uri.TryCreate(_text, System.UriKind.Absolute, out u)) return u.IsFile ? u.LocalPath : System.Uri.UnescapeDataString(u.AbsolutePath);
                return _text;
            }
        }

        public override string ToString() { return _text; }
    }

    public class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo() { }

        public bool IsConnected { get { return true; } }
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";

        static volatile bool _connected = true;

        // What Context.GetSystemService(Context.ConnectivityService) gives.
        internal ConnectivityManager() { }

        // Null when there is no network, as on Android.
        public NetworkInfo ActiveNetworkInfo { get { return _connected ? new NetworkInfo() : null; } }

        // Typed `offline`/`online`: change the state and tell the receivers (none before the app starts).
        public static void SetConnected(bool connected)
        {
            if (_connected == connected) return;
            _connected = connected;
            global::Android.App.Application.Context?.SendBroadcast(new global::Android.Content.Intent(ConnectivityAction));
        }
    }
}
