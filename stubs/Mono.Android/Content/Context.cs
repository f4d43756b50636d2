// Stand-in for Android.Content Context / ContextWrapper / BroadcastReceiver / IServiceConnection:
// every call goes to the device (Android.Device.Ams) which runs it on the UI thread.
using System;
using System.Collections.Generic;

namespace Android.Content
{
    public abstract partial class Context
    {
        static global::Android.Content.Res.AssetManager _assets;

        public const string ActivityService = "activity";
        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";
        public const string LocationService = "location";
        public const string VibratorService = "vibrator";

        public virtual Context ApplicationContext { get { return global::Android.Device.Ams.App; } }

        public virtual string PackageName { get { return global::Android.Content.PM.PackageManager.Manifest.PackageName; } }

        public virtual global::Android.Content.PM.PackageManager PackageManager
        {
            get { return global::Android.Content.PM.PackageManager.Instance; }
        }

        public virtual global::Android.Content.Res.Resources Resources
        {
            // Every context returns Resources.System here; on Android that object holds only
            // system resources, and a context's Resources hold the app's.
            get { return global::Android.Content.Res.Resources.System; }
        }

        public virtual global::Android.Content.Res.AssetManager Assets
        {
            get { return _assets ?? (_assets = new global::Android.Content.Res.AssetManager()); }
        }

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            return global::Android.Device.Ams.GetSystemService(this, name);
        }

        public virtual void StartActivity(Intent intent)
        {
            global::Android.Device.Ams.StartActivity(this, intent, -1, null);
        }

        public virtual ComponentName StartService(Intent service)
        {
            return global::Android.Device.Ams.StartService(service);
        }

        public virtual bool StopService(Intent service)
        {
            return global::Android.Device.Ams.StopService(service);
        }

        public virtual bool BindService(Intent service, IServiceConnection conn, Bind flags)
        {
            return global::Android.Device.Ams.BindService(service, conn, flags);
        }

        public virtual void UnbindService(IServiceConnection conn)
        {
            global::Android.Device.Ams.UnbindService(conn);
        }

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            return global::Android.Device.Ams.RegisterReceiver(this, receiver, filter);
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            global::Android.Device.Ams.UnregisterReceiver(receiver);
        }

        public virtual void SendBroadcast(Intent intent)
        {
            global::Android.Device.Ams.SendBroadcast(intent, false);
        }

        public virtual void SendOrderedBroadcast(Intent intent, string receiverPermission)
        {
            // receiverPermission is ignored here, where Android delivers the broadcast only to
            // receivers that hold that permission.
            global::Android.Device.Ams.SendBroadcast(intent, true);
        }
    }

    public partial class ContextWrapper
    {
        public ContextWrapper() { }
        public ContextWrapper(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) { }
    }

    public abstract partial class BroadcastReceiver
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public interface IServiceConnection : global::Android.Runtime.IJavaObject
    {
        void OnServiceConnected(ComponentName name, global::Android.OS.IBinder service);
        void OnServiceDisconnected(ComponentName name);
    }

    public interface IDialogInterface : global::Android.Runtime.IJavaObject
    {
        void Cancel();
        void Dismiss();
    }

    public interface IDialogInterfaceOnClickListener : global::Android.Runtime.IJavaObject
    {
        void OnClick(IDialogInterface dialog, int which);
    }

    public interface IDialogInterfaceOnKeyListener : global::Android.Runtime.IJavaObject
    {
        bool OnKey(IDialogInterface dialog, global::Android.Views.Keycode keyCode, global::Android.Views.KeyEvent e);
    }

    public enum DialogButtonType { Neutral = -3, Negative = -2, Positive = -1 }
}
