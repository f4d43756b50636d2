// The device's activity manager (stands in for Android's system server): activity stack and lifecycle,
// activities-for-result answered by the user, services, broadcasts and system services. Runs on the UI thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Device
{
    internal static class Ams
    {
        sealed class ServiceRecord
        {
            public Service Service;
            public bool Started, Bound;
            public IBinder Binder;
            public int StartId;
            public readonly List<IServiceConnection> Connections = new List<IServiceConnection>();
        }

        sealed class ReceiverRecord
        {
            public Context Context;
            public BroadcastReceiver Receiver;
            public IntentFilter Filter;
        }

        internal static Application App;
        internal static Assembly AppAssembly;
        internal static readonly List<Activity> Stack = new List<Activity>();
        internal static string ExternalActivity;            // another app's screen waiting for the user's answer

        static Type[] _types = new Type[0];
        static readonly Dictionary<Type, ServiceRecord> _services = new Dictionary<Type, ServiceRecord>();
        static readonly List<ReceiverRecord> _receivers = new List<ReceiverRecord>();
        // Sticky system broadcasts: the last one is given at once to a receiver that registers for it.
        static readonly Dictionary<string, Intent> _sticky = new Dictionary<string, Intent>
        {
            { "android.net.conn.CONNECTIVITY_CHANGE", new Intent("android.net.conn.CONNECTIVITY_CHANGE") }
        };
        static readonly Dictionary<string, Java.Lang.Object> _systemServices = new Dictionary<string, Java.Lang.Object>();
        static readonly Dictionary<int, global::Android.Support.V4.App.Fragment> _fragmentRequests = new Dictionary<int, global::Android.Support.V4.App.Fragment>();
        static int _nextFragmentRequest = 1;

        internal static Activity Top { get { return Stack.Count > 0 ? Stack[Stack.Count - 1] : null; } }

        internal static void Post(Action action) { new Handler(Looper.MainLooper).Post(action); }

        internal static void Load(Assembly app)
        {
            Stack.Clear();
            ExternalActivity = null;
            lock (_services) _services.Clear();
            lock (_receivers) _receivers.Clear();
            lock (_systemServices) _systemServices.Clear();
            AppAssembly = app;
            try { _types = app.GetTypes(); }
            catch (ReflectionTypeLoadException e) { _types = e.Types.Where(t => t != null).ToArray(); }
        }

        static T Attr<T>(Type t) where T : Attribute { return t.GetCustomAttribute<T>(false); }

        internal static Type ApplicationType
        {
            get { return _types.FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && Attr<ApplicationAttribute>(t) != null); }
        }

        internal static Type LauncherType
        {
            get { return _types.FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && Attr<ActivityAttribute>(t) != null && Attr<ActivityAttribute>(t).MainLauncher); }
        }

        internal static object Create(Type t)
        {
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null) return ctor.Invoke(null);
            return Activator.CreateInstance(t, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new object[] { IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer }, null);
        }

        // The app class an intent names: by class, by component name ([Service(Name)] too), or by action.
        static Type Resolve(Intent intent, Type kind)
        {
            if (intent.TargetType != null) return kind.IsAssignableFrom(intent.TargetType) ? intent.TargetType : null;
            var candidates = _types.Where(t => kind.IsAssignableFrom(t) && !t.IsAbstract);
            if (intent.Component != null)
                return candidates.FirstOrDefault(t => t.FullName == intent.Component.ClassName
                    || (Attr<ServiceAttribute>(t) != null && Attr<ServiceAttribute>(t).Name == intent.Component.ClassName));
            if (intent.Action == null) return null;
            return candidates.FirstOrDefault(t => t.GetCustomAttributes<IntentFilterAttribute>(false).Any(f => f.Actions.Contains(intent.Action)));
        }

        #region activities

        internal static void StartActivity(Context from, Intent intent, int requestCode, object resultTo)
        {
            if (!(from is Activity) && (intent.Flags & ActivityFlags.NewTask) == 0)
                throw new global::Android.Util.AndroidRuntimeException("Calling startActivity() from outside of an Activity  context requires the FLAG_ACTIVITY_NEW_TASK flag. Is this really what you want?");
            var caller = resultTo as Activity;
            var fragment = resultTo as global::Android.Support.V4.App.Fragment;
            if (fragment != null)
            {
                caller = fragment.Activity;
                lock (_fragmentRequests)
                {
                    int index = _nextFragmentRequest++;
                    _fragmentRequests[index] = fragment;
                    // Unlike the Support library's FragmentActivity, which throws
                    // IllegalArgumentException for a request code that uses more than the low 16
                    // bits, this stub keeps only the low 16 bits and throws nothing.
                    requestCode = (index << 16) + (requestCode & 0xffff);
                }
            }
            var type = Resolve(intent, typeof(Activity));
            if (type == null) Post(() => External(intent, requestCode, caller));
            else Post(() => Launch(type, intent, requestCode, caller));
        }

        internal static global::Android.Support.V4.App.Fragment TakeFragmentRequest(int requestCode)
        {
            int index = requestCode >> 16;
            lock (_fragmentRequests)
            {
                global::Android.Support.V4.App.Fragment f;
                if (index == 0 || !_fragmentRequests.TryGetValue(index, out f)) return null;
                _fragmentRequests.Remove(index);
                return f;
            }
        }

        static void Launch(Type type, Intent intent, int requestCode, Activity caller)
        {
            var top = Top;
            var attr = Attr<ActivityAttribute>(type);
            // Unlike Android, which calls OnNewIntent on a singleTop activity and leaves its
            // Intent set to the first intent, this stub replaces Intent and makes no OnNewIntent
            // call.
            if (top != null && top.GetType() == type && attr != null && attr.LaunchMode == global::Android.Content.PM.LaunchMode.SingleTop && !top.IsFinishing)
            {
                top.PerformPause();
                top.Intent = intent;
                top.PerformResume();
                return;
            }
            var a = (Activity)Create(type);
            a.Intent = intent;
            a.ResultTo = requestCode >= 0 ? caller : null;
            a.RequestCode = requestCode;
            Stack.Add(a);
            if (top != null && top.State == Activity.LifeState.Resumed) top.PerformPause();
            a.PerformCreate();
            if (a.IsFinishing) return;
            a.PerformStart(false);
            if (a.IsFinishing) return;
            a.PerformResume();
            if (top != null && top.State == Activity.LifeState.Paused) top.PerformStop();
        }

        internal static void Finish(Activity a) { Post(() => FinishNow(a)); }

        static void FinishNow(Activity a)
        {
            if (!Stack.Contains(a)) return;
            bool wasTop = a == Top;
            Stack.Remove(a);
            if (a.State == Activity.LifeState.Resumed) a.PerformPause();
            var to = a.ResultTo as Activity;
            if (to != null && to.State != Activity.LifeState.Destroyed)
                to.DispatchActivityResult(a.RequestCode, a.ResultCode, a.ResultData);
            if (wasTop && Top != null && ExternalActivity == null) Bring(Top);
            if (a.State == Activity.LifeState.Started || a.State == Activity.LifeState.Paused) a.PerformStop();
            a.PerformDestroy();
            if (Stack.Count == 0) Phone.Print("(no activity left: the app is closed)");
        }

        static void Bring(Activity next)
        {
            if (next.State == Activity.LifeState.Stopped) next.PerformStart(true);
            if (next.State != Activity.LifeState.Resumed) next.PerformResume();
        }

        // No app activity answers: another app's screen (browser, Twitter, camera, gallery, Facebook...).
        static void External(Intent intent, int requestCode, Activity caller)
        {
            if (requestCode < 0 || caller == null)
            {
                Screen.Record("intent for another app: " + intent.Describe());
                return;
            }
            ExternalActivity = intent.Describe();
            Screen.Record("activity for result: " + ExternalActivity + " (answer: result ARGS... / cancel)");
            if (caller.State == Activity.LifeState.Resumed) caller.PerformPause();
            if (caller.State == Activity.LifeState.Paused) caller.PerformStop();
            Phone.PendingResult = args => Answer(intent, requestCode, caller, args);
        }

        static void Answer(Intent request, int requestCode, Activity caller, string[] args)
        {
            ExternalActivity = null;
            Intent data = null;
            var code = Result.Canceled;
            if (args != null)
            {
                code = Result.Ok;
                data = new Intent();
                data.PutExtra(Phone.ResultExtra, string.Join(" ", args));
                bool image = request.Action == Intent.ActionPick || request.Action == "android.media.action.IMAGE_CAPTURE";
                if (image && args.Length > 0)
                {
                    // The camera writes its picture where EXTRA_OUTPUT ("output") says.
                    var output = request.GetExtra("output") as global::Android.Net.Uri;
                    if (output != null) System.IO.File.Copy(args[0], output.Path, true);
                    data.Data = global::Android.Net.Uri.FromFile(new Java.IO.File(args[0]));
                }
            }
            if (caller.State == Activity.LifeState.Destroyed) return;
            caller.DispatchActivityResult(requestCode, code, data);
            if (caller == Top) Bring(caller);
        }

        /// <summary>
        /// Unlike a real content provider, which answers from its own data, this stub returns one
        /// row for any URI: the "_data" column holds the URI's path and every other column is null.
        /// </summary>
        internal static global::Android.Database.ICursor Query(global::Android.Net.Uri uri, string[] projection)
        {
            var cursor = new global::Android.Database.MatrixCursor(projection);
            cursor.AddRow(projection.Select(c => c == "_data" ? (object)uri.Path : null).ToArray());
            return cursor;
        }

        #endregion

        #region services

        internal static ComponentName StartService(Intent intent)
        {
            var type = Resolve(intent, typeof(Service));
            if (type == null) return null;
            Post(() =>
            {
                var r = Service(type, true);
                r.Started = true;
                r.Service.OnStartCommand(intent, 0, ++r.StartId);
            });
            return new ComponentName(App != null ? App.PackageName : null, type.FullName);
        }

        internal static bool StopService(Intent intent)
        {
            var type = Resolve(intent, typeof(Service));
            if (type == null) return false;
            bool running;
            lock (_services) running = _services.ContainsKey(type);
            Post(() => Stop(type));
            return running;
        }

        internal static void StopService(Service service) { Post(() => Stop(service.GetType())); }

        static void Stop(Type type)
        {
            ServiceRecord r;
            lock (_services) _services.TryGetValue(type, out r);
            if (r == null) return;
            r.Started = false;
            DestroyIfUnused(type, r);
        }

        internal static bool BindService(Intent intent, IServiceConnection conn, Bind flags)
        {
            var type = Resolve(intent, typeof(Service));
            if (type == null) return false;
            Post(() =>
            {
                var r = Service(type, (flags & Bind.AutoCreate) != 0);
                if (r == null) return;
                r.Connections.Add(conn);
                if (!r.Bound)
                {
                    r.Binder = r.Service.OnBind(intent);
                    r.Bound = true;
                }
                if (r.Binder != null) conn.OnServiceConnected(new ComponentName(App.PackageName, type.FullName), r.Binder);
            });
            return true;
        }

        internal static void UnbindService(IServiceConnection conn)
        {
            Post(() =>
            {
                List<KeyValuePair<Type, ServiceRecord>> all;
                lock (_services) all = _services.ToList();
                foreach (var kv in all)
                    if (kv.Value.Connections.Remove(conn)) DestroyIfUnused(kv.Key, kv.Value);
            });
        }

        static ServiceRecord Service(Type type, bool create)
        {
            ServiceRecord r;
            lock (_services) _services.TryGetValue(type, out r);
            if (r != null || !create) return r;
            r = new ServiceRecord { Service = (Service)Create(type) };
            lock (_services) _services[type] = r;
            r.Service.OnCreate();
            return r;
        }

        static void DestroyIfUnused(Type type, ServiceRecord r)
        {
            if (r.Started || r.Connections.Count > 0) return;
            lock (_services) _services.Remove(type);
            r.Service.OnDestroy();
        }

        internal static IEnumerable<string> RunningServices
        {
            get { lock (_services) return _services.Keys.Select(t => t.Name).ToList(); }
        }

        #endregion

        #region broadcasts

        internal static Intent RegisterReceiver(Context context, BroadcastReceiver receiver, IntentFilter filter)
        {
            Intent sticky;
            lock (_receivers)
            {
                _receivers.Add(new ReceiverRecord { Context = context, Receiver = receiver, Filter = filter });
                sticky = _sticky.Values.FirstOrDefault(i => filter.MatchAction(i.Action));
            }
            if (sticky != null && receiver != null) Post(() => receiver.OnReceive(context, sticky));
            return sticky;
        }

        internal static void UnregisterReceiver(BroadcastReceiver receiver)
        {
            // Android throws IllegalArgumentException for a receiver that is not registered; this
            // stub throws Java.Lang.Exception, with the same message.
            lock (_receivers)
                if (_receivers.RemoveAll(r => r.Receiver == receiver) == 0)
                    throw new Java.Lang.Exception("Receiver not registered: " + receiver);
        }

        // Registered receivers first, then those the app declares with [BroadcastReceiver] + [IntentFilter].
        internal static void SendBroadcast(Intent intent, bool ordered)
        {
            // The ordered flag is not used here, so both kinds of broadcast reach receivers in the
            // same order. Android delivers an ordered broadcast to one receiver at a time, by
            // priority.
            lock (_receivers)
                if (intent.Action != null && _sticky.ContainsKey(intent.Action)) _sticky[intent.Action] = intent;
            Post(() =>
            {
                List<ReceiverRecord> dynamic;
                lock (_receivers) dynamic = _receivers.Where(r => r.Filter.MatchAction(intent.Action)).ToList();
                var declared = _types.Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && !t.IsAbstract
                    && Attr<BroadcastReceiverAttribute>(t) != null
                    && t.GetCustomAttributes<IntentFilterAttribute>(false).Any(f => f.Actions.Contains(intent.Action))).ToList();
                foreach (var r in dynamic) r.Receiver.OnReceive(r.Context, intent);
                foreach (var t in declared) ((BroadcastReceiver)Create(t)).OnReceive(App, intent);
                if (dynamic.Count == 0 && declared.Count == 0 && intent.Action != null && intent.Action.StartsWith("android.intent.action."))
                    Screen.Record("broadcast for the system: " + intent.Describe());
            });
        }

        #endregion

        internal static Java.Lang.Object GetSystemService(Context context, string name)
        {
            if (name == Context.LayoutInflaterService) return global::Android.Views.LayoutInflater.From(context);
            lock (_systemServices)
            {
                Java.Lang.Object s;
                if (_systemServices.TryGetValue(name, out s)) return s;
                switch (name)
                {
                    case Context.VibratorService: s = new Vibrator(); break;
                    case Context.ActivityService: s = new ActivityManager(); break;
                    default:
                        string typeName = name == Context.ConnectivityService ? "Android.Net.ConnectivityManager"
                            : name == Context.LocationService ? "Android.Locations.LocationManager"
                            : name == Context.InputMethodService ? "Android.Views.InputMethods.InputMethodManager" : null;
                        var t = typeName != null ? typeof(Ams).Assembly.GetType(typeName) : null;
                        if (t == null) return null;
                        s = (Java.Lang.Object)Activator.CreateInstance(t, true);
                        break;
                }
                _systemServices[name] = s;
                return s;
            }
        }
    }
}
