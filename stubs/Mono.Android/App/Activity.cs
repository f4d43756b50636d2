// Stand-in for Android.App.Activity: lifecycle callbacks driven by the device (Android.Device.Ams) on the
// UI thread, content view through LayoutInflater and Window (Views/), results, key events, dialogs it shows.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public partial class Activity
    {
        internal enum LifeState { Initialized, Created, Started, Resumed, Paused, Stopped, Destroyed }

        Window _window;
        bool _backTracking;
        internal LifeState State;
        internal object ResultTo;           // Activity or Support Fragment waiting for this one's result
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;
        internal readonly List<Dialog> Dialogs = new List<Dialog>();

        public Activity() { }

        public Intent Intent { get; set; }

        public bool IsFinishing { get; private set; }

        public Window Window { get { return _window ?? (_window = new Window(this)); } }

        public LayoutInflater LayoutInflater { get { return LayoutInflater.From(this); } }

        public virtual void SetContentView(int layoutResID)
        {
            SetContentView(LayoutInflater.Inflate(layoutResID, null));
        }

        public virtual void SetContentView(View view)
        {
            Window.SetContentView(view);
            OnContentChanged();
        }

        public virtual void OnContentChanged() { }

        public View FindViewById(int id) { return Window.DecorView.FindViewById(id); }

        public T FindViewById<T>(int id) where T : View { return (T)FindViewById(id); }

        public void RunOnUiThread(Action action)
        {
            if (Looper.IsMainThread) action();
            else new Handler(Looper.MainLooper).Post(action);
        }

        public virtual void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            global::Android.Device.Ams.Finish(this);
        }

        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            global::Android.Device.Ams.StartActivity(this, intent, requestCode, this);
        }

        /// <summary>
        /// Selection, its arguments and the sort order are ignored here, where Android's
        /// ManagedQuery applies them.
        /// </summary>
        public global::Android.Database.ICursor ManagedQuery(global::Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            return global::Android.Device.Ams.Query(uri, projection);
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnLowMemory() { }

        /// <summary>
        /// On Android the default first pops the fragment back stack and finishes only if nothing
        /// was popped; here it always finishes.
        /// </summary>
        public virtual void OnBackPressed() { Finish(); }

        public virtual bool OnKeyDown([global::Android.Runtime.GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back)
            {
                _backTracking = true;
                return true;
            }
            return false;
        }

        #region device

        FragmentManager _fragments;

        public FragmentManager FragmentManager
        {
            get
            {
                if (_fragments == null)
                {
                    // asked for first after the activity was created: its fragments start from the activity's state
                    _fragments = new FragmentManager(this);
                    _fragments.Engine.MoveHost(FragmentStateOf(State));
                }
                return _fragments;
            }
        }

        internal static int FragmentStateOf(LifeState state)
        {
            switch (state)
            {
                case LifeState.Created: return global::Android.Device.FragmentRecord.Created;
                case LifeState.Started: return global::Android.Device.FragmentRecord.Started;
                case LifeState.Resumed: return global::Android.Device.FragmentRecord.Resumed;
                case LifeState.Paused: return global::Android.Device.FragmentRecord.Started;
                case LifeState.Stopped: return global::Android.Device.FragmentRecord.Stopped;
                default: return global::Android.Device.FragmentRecord.Initializing;
            }
        }

        // Lifecycle steps, run by the device on the UI thread; the fragments follow.
        internal virtual void DispatchFragments(LifeState state)
        {
            if (_fragments != null) _fragments.Engine.MoveHost(FragmentStateOf(state));
        }

        internal void PerformCreate()
        {
            // OnCreate always gets null here, and the Bundle filled by OnSaveInstanceState in
            // PerformStop is dropped; Android passes saved state back to a re-created activity.
            OnCreate(null);
            State = LifeState.Created;
            DispatchFragments(State);
        }

        internal void PerformStart(bool restart)
        {
            if (restart) OnRestart();
            OnStart();
            State = LifeState.Started;
            DispatchFragments(State);
        }

        internal void PerformResume()
        {
            OnResume();
            State = LifeState.Resumed;
            DispatchFragments(State);
            if (!Window.DecorView.IsAttachedToWindow) Window.DecorView.AttachToWindow();
        }

        internal void PerformPause()
        {
            OnPause();
            State = LifeState.Paused;
            DispatchFragments(State);
        }

        internal void PerformStop()
        {
            OnSaveInstanceState(new Bundle());
            OnStop();
            State = LifeState.Stopped;
            DispatchFragments(State);
        }

        internal void PerformDestroy()
        {
            foreach (var d in Dialogs.ToArray()) d.DismissNow();
            DispatchFragments(LifeState.Destroyed);
            OnDestroy();
            State = LifeState.Destroyed;
            if (Window.DecorView.IsAttachedToWindow) Window.DecorView.DetachFromWindow();
        }

        internal virtual void DispatchActivityResult(int requestCode, Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }

        // Hardware keys: Back goes to OnBackPressed when OnKeyDown left it to the base class.
        internal void PressKey(Keycode code)
        {
            _backTracking = false;
            bool handled = OnKeyDown(code, new KeyEvent(KeyEventActions.Down, code));
            if (code == Keycode.Back && handled && _backTracking)
            {
                _backTracking = false;
                OnBackPressed();
            }
        }

        #endregion
    }

    public partial class Application
    {
        public Application() { }
        public Application(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) { }

        public static Context Context { get { return global::Android.Device.Ams.App; } }

        public virtual void OnCreate() { }
    }

    public abstract partial class Service
    {
        public virtual void OnCreate() { }

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        public abstract global::Android.OS.IBinder OnBind(Intent intent);

        public virtual void OnDestroy() { }

        internal void StopSelf() { global::Android.Device.Ams.StopService(this); }
    }

    // Intents are handled one by one on a worker thread; the service stops when none is left.
    public abstract partial class IntentService
    {
        readonly object _lock = new object();
        readonly Queue<Intent> _queue = new Queue<Intent>();
        bool _working;

        protected IntentService() { }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            lock (_lock)
            {
                _queue.Enqueue(intent);
                if (_working) return StartCommandResult.NotSticky;
                _working = true;
            }
            var worker = new System.Threading.Thread(_work) { IsBackground = true, Name = "IntentService[" + GetType().Name + "]" };
            worker.Start();
            return StartCommandResult.NotSticky;
        }

        void _work()
        {
            while (true)
            {
                Intent next;
                lock (_lock)
                {
                    if (_queue.Count == 0)
                    {
                        _working = false;
                        break;
                    }
                    next = _queue.Dequeue();
                }
                // An exception from OnHandleIntent is reported and the next intent still runs; on
                // Android an uncaught exception on the worker ends the app's process.
                try { OnHandleIntent(next); }
                catch (Exception e) { global::Android.Device.Phone.ReportCrash(e); }
            }
            new Handler(Looper.MainLooper).Post(StopSelf);
        }

        public override global::Android.OS.IBinder OnBind(Intent intent) { return null; }

        protected abstract void OnHandleIntent(Intent intent);
    }

    public class ActivityManager : Java.Lang.Object
    {
        public void GetMemoryInfo(MemoryInfo outInfo)
        {
            // AvailMem comes from this process's .NET heap figures here, not from the device's
            // free memory as on Android.
            outInfo.AvailMem = GC.GetGCMemoryInfo().TotalAvailableMemoryBytes - GC.GetTotalMemory(false);
        }

        public class MemoryInfo : Java.Lang.Object
        {
            public long AvailMem;
        }
    }

}
