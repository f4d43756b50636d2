// The device loop (stands in for the phone): boots the app on one UI thread, runs the typed commands of the
// launcher and tests, waits until the app is idle and gives back what the phone shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Device
{
    // A typed command that cannot be done (unknown id, wrong arguments): printed as "error: ...".
    internal sealed class CommandError : Exception
    {
        public CommandError(string message) : base(message) { }
    }

    public static class Phone
    {
        // String extra of the data Intent that `result ARGS...` gives: the typed words, space separated.
        public const string ResultExtra = "android.device.result";

        static readonly StringBuilder _out = new StringBuilder();
        static Thread _ui;

        // The folder of the app's files (HOME and Environment.SpecialFolder.Personal; sdcard below it).
        public static string DataDir { get; private set; } = Path.Combine(Path.GetTempPath(), "cybebex-phone");

        // The answer to the pending activity-for-result (args, or null for `cancel`), run on the UI thread.
        // Set by the device when an activity asks another app for a result; a stand-in may replace it.
        public static Action<string[]> PendingResult { get; set; }

        public static Activity CurrentActivity { get { return Ui(() => Ams.Top); } }

        public static void Boot(Assembly app, string dataDir)
        {
            DataDir = Path.GetFullPath(dataDir);
            Directory.CreateDirectory(DataDir);
            // SpecialFolder.Personal is XDG_DOCUMENTS_DIR on Linux ("" when missing); here it is the data folder.
            System.Environment.SetEnvironmentVariable("HOME", DataDir);
            System.Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", DataDir);
            Shutdown();
            Looper.MainLooper.Reset();
            PendingResult = null;
            Ams.Load(app);
            Idle.Start();
            _ui = new Thread(() => Looper.MainLooper.Loop(ReportCrash)) { IsBackground = true, Name = "main" };
            _ui.Start();
            // A crash here is printed by the loop, as any other on the UI thread.
            Ams.Post(() =>
            {
                var appType = Ams.ApplicationType;
                Ams.App = appType != null ? (Application)Ams.Create(appType) : new Application();
                Ams.App.OnCreate();
                var launcher = Ams.LauncherType;
                if (launcher == null) throw new InvalidOperationException("no activity with MainLauncher = true");
                var intent = new Intent(Ams.App, launcher).SetAction("android.intent.action.MAIN");
                intent.SetFlags(ActivityFlags.NewTask);
                Ams.App.StartActivity(intent);
            });
            WaitIdle();
        }

        public static void Shutdown()
        {
            Looper.MainLooper.Quit();
            if (_ui != null) _ui.Join(2000);
            _ui = null;
        }

        #region UI thread

        public static void Ui(Action action) { Ui<object>(() => { action(); return null; }); }

        public static T Ui<T>(Func<T> f)
        {
            if (Looper.IsMainThread) return f();
            T result = default(T);
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Ams.Post(() => { try { result = f(); } catch (Exception e) { error = e; } finally { done.Set(); } });
                if (!done.Wait(30000)) throw new TimeoutException("the UI thread did not answer within 30 s");
            }
            if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            return result;
        }

        // Waits until the UI queue, the thread pool and HTTP requests have been quiet a moment (at most 15 s).
        public static void WaitIdle() { Idle.Wait(15000); }

        internal static void Print(string line)
        {
            lock (_out) _out.Append(line).Append('\n');
        }

        static string TakeOutput()
        {
            lock (_out)
            {
                string s = _out.ToString();
                _out.Clear();
                return s;
            }
        }

        // An exception thrown on the UI thread (or an IntentService worker): offered to the app's
        // AndroidEnvironment.UnhandledExceptionRaiser handlers, then printed; the device goes on.
        internal static void ReportCrash(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string trace = e.StackTrace ?? "";
            string handled = "";
            try { if (global::Android.Runtime.AndroidEnvironment.Raise(e)) handled = " (handled by the app)"; }
            catch (Exception) { }
            var sb = new StringBuilder("!! " + e.GetType().FullName + ": " + e.Message + handled);
            foreach (var line in trace.Split('\n').Take(3)) sb.Append("\n   ").Append(line.Trim());
            Print(sb.ToString());
        }

        #endregion

        #region commands

        // Runs one typed command, waits until the app is idle and returns what the phone printed.
        public static string Run(string commandLine)
        {
            var words = (commandLine ?? "").Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            string cmd = words[0].ToLowerInvariant();
            var args = words.Skip(1).ToArray();
            try
            {
                Execute(cmd, args);
                if (cmd != "quit") WaitIdle();
                if (cmd == "screen") Print(Screen.Dump());
            }
            catch (CommandError e)
            {
                Print("error: " + e.Message);
            }
            catch (FormatException e)
            {
                Print("error: " + e.Message);
            }
            catch (Exception e)
            {
                ReportCrash(e);
            }
            return TakeOutput();
        }

        static double Num(string s) { return double.Parse(s, CultureInfo.InvariantCulture); }

        static void Execute(string cmd, string[] args)
        {
            switch (cmd)
            {
                case "screen":
                    break;
                case "tap":
                    Ui(() => Input.Tap(args));
                    break;
                case "type":
                    if (args.Length < 1) throw new CommandError("usage: type ID TEXT");
                    Ui(() => Input.Type(args[0], string.Join(" ", args.Skip(1))));
                    break;
                case "item":
                    if (args.Length != 2) throw new CommandError("usage: item ID N");
                    Ui(() => Input.Item(args[0], int.Parse(args[1])));
                    break;
                case "page":
                    if (args.Length != 2) throw new CommandError("usage: page ID N");
                    Ui(() => Input.Page(args[0], int.Parse(args[1])));
                    break;
                case "back":
                    Ui(Input.Back);
                    break;
                case "menukey":
                    Ui(() => { if (Ams.Top != null) Ams.Top.PressKey(Keycode.Menu); });
                    break;
                case "gps":
                    if (args.Length < 2) throw new CommandError("usage: gps LAT LNG [ACCURACY]");
                    global::Android.Locations.LocationManager.Deliver(Num(args[0]), Num(args[1]), args.Length > 2 ? (float)Num(args[2]) : 5f);
                    break;
                case "marker":
                    if (!Ui(() => global::Android.Gms.Maps.GoogleMap.SimulateMarkerClick(string.Join(" ", args))))
                        Print("error: no marker \"" + string.Join(" ", args) + "\" on a visible map");
                    break;
                case "mapclick":
                case "maplongclick":
                    if (args.Length != 2) throw new CommandError("usage: " + cmd + " LAT LNG");
                    var point = new global::Android.Gms.Maps.Model.LatLng(Num(args[0]), Num(args[1]));
                    bool done = Ui(() => cmd == "mapclick" ? global::Android.Gms.Maps.GoogleMap.SimulateMapClick(point)
                        : global::Android.Gms.Maps.GoogleMap.SimulateMapLongClick(point));
                    if (!done) Print("error: no visible map");
                    break;
                case "camera":
                    if (args.Length != 3) throw new CommandError("usage: camera LAT LNG ZOOM");
                    var target = new global::Android.Gms.Maps.Model.LatLng(Num(args[0]), Num(args[1]));
                    if (!Ui(() => global::Android.Gms.Maps.GoogleMap.SimulateCamera(target, (float)Num(args[2]))))
                        Print("error: no visible map");
                    break;
                case "result":
                case "cancel":
                    var answer = PendingResult;
                    if (answer == null) throw new CommandError("no activity is waiting for a result");
                    PendingResult = null;
                    Ui(() => answer(cmd == "cancel" ? null : args));
                    break;
                case "offline":
                case "online":
                    global::Android.Net.ConnectivityManager.SetConnected(cmd == "online");
                    break;
                case "push":
                    var push = new Intent("com.google.android.c2dm.intent.RECEIVE");
                    foreach (var kv in args)
                    {
                        int eq = kv.IndexOf('=');
                        if (eq <= 0) throw new CommandError("usage: push KEY=VALUE...");
                        push.PutExtra(kv.Substring(0, eq), kv.Substring(eq + 1));
                    }
                    Ams.SendBroadcast(push, true);
                    break;
                case "wait":
                    if (args.Length != 1) throw new CommandError("usage: wait MS");
                    Thread.Sleep(int.Parse(args[0]));
                    break;
                case "quit":
                    Shutdown();
                    break;
                default:
                    throw new CommandError("unknown command: " + cmd);
            }
        }

        #endregion
    }
}
