/*
 * Android application object that starts the image loader, listens for connectivity changes and
 * starts the engine on a thread-pool worker. When the engine reports that it is initialized or
 * updated, it asks for a first location and stores it in the session data if the lookup has no
 * error. It then creates the navigator once and points it at the home URL. Each navigator change
 * that matches the configured path and level starts the matching activity as a new task.
 * Connectivity broadcasts update a static flag and the session data, but listeners are raised only
 * while an activity is visible, as set by ActivityResumed and ActivityPaused.
 */
using System;
using Android.App;
using Cybebex.Screens;
namespace Cybebex
{
    using Android.Net;
    using Android.Content;
    using Android.Runtime;
    using global::Cybebex;
    using Newtonsoft.Json;
    using Cybebex.BL;
    using Android.Content.PM;
    using Java.Net;
    using Android.Text;
    using System.Collections.Generic;
    using Com.Nostra13.Universalimageloader.Core.Display;
    using Com.Nostra13.Universalimageloader.Core;
    using Com.Nostra13.Universalimageloader.Cache.Memory.Impl;
    using Java.IO;
    using Java.Util.Concurrent;
    using Java.Lang;
    using System.Threading;
    using System.Diagnostics;
    using Xamarin;
    using Xamarin.Facebook;
    using Google.Analytics.Tracking;

    [Application]
    public class CybebexAndroid : Application, IAppNavigator
	{
		public static event EventHandler ConnectionChangedForView;
        private AppNavigator _navigator;
        private int _level;
        private AppNavigatorData _lastNavigatorData;
        private AppSessionData _appSessionData;
        /// <summary>
        /// Stays false until the first connectivity broadcast reaches onConnectionChanged.
        /// </summary>
        public static bool Connected;
        private ConnectionReceiver connectionReceiver;
        private ConnectivityManager connectivityManager;
        /// <summary>
        /// Static so that activities can report visibility without a reference to the application
        /// instance.
        /// </summary>
        private static bool ActivityVisible = false;
		
		// for Facebook SDK
		private AppEventsLogger _logger;

        public static bool IsActivityVisible()
        {
            return ActivityVisible;
        }

        public static void ActivityResumed()
        {
            ActivityVisible = true;
            // Any exception from the image loader is discarded, so a lifecycle callback never
            // throws from here.
            try {
                if (ImageLoader.Instance != null)
                {
                    ImageLoader.Instance.Resume();
                }
            } catch (System.Exception e) {
            }
        }

        public static void ActivityPaused()
        {
            ActivityVisible = false;
            try {
                if (ImageLoader.Instance != null)
                {
                    ImageLoader.Instance.Pause();
                }
            } catch (System.Exception e) {
            }
        }

        /// <summary>
        /// Starts with an empty handler, so onConnectionChanged can raise it without a null check;
        /// ConnectionChangedForView has no default and is checked.
        /// </summary>
        public static event EventHandler ConnectionChanged = delegate { };

        /// <summary>
        /// Gets the current.
        /// </summary>
        /// <value>The current.</value>
        public static CybebexAndroid Current
        {
            get;
            private set;
        }

        public CybebexAndroid(System.IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
            // Set in the JNI constructor, which runs before OnCreate, so Current refers to this
            // instance by the time the engine handlers are attached.
            Current = this;
        }

        /// <summary>
        /// Compared with ViewPath of the navigator entry at _level; only entries whose ViewPath
        /// equals this value start an activity.
        /// </summary>
        private string _path = "root";

        public override void OnCreate()
        {
            base.OnCreate();
            Debug.Log("restart Main onCreate ");
            // Images reset the target view first, skip the memory cache, are cached on disk and
            // fade in over 500 ms.
            DisplayImageOptions defaultOptions = new DisplayImageOptions.Builder()
            .ResetViewBeforeLoading(true)
            .CacheInMemory(false)
            .CacheOnDisc(true)
            .Displayer(new FadeInBitmapDisplayer(500, true, false, false))
            .Build();
            // WeakMemoryCache holds bitmaps through weak references, so the garbage collector can
            // reclaim them under memory pressure.
            ImageLoaderConfiguration config = new ImageLoaderConfiguration.Builder(this.ApplicationContext)
            .DefaultDisplayImageOptions(defaultOptions)
            .MemoryCache(new WeakMemoryCache())
            .Build();
            ImageLoader.Instance.Init(config);
            ImageLoader.Instance.Stop();
            _appSessionData = new AppSessionData();

            AndroidEnvironment.UnhandledExceptionRaiser += _handleCrash;
            connectivityManager = (ConnectivityManager)GetSystemService(ConnectivityService);
            connectionReceiver = new ConnectionReceiver();
            _register();
            // Handlers are attached before init is queued, so an init that finishes quickly cannot
            // raise the events before anyone is listening.
            WelvoLorEngine.Instance.EngineInitialized += Current._onEngineInitialized;
            WelvoLorEngine.Instance.EngineUpdated += Current._onEngineUpdated;
           // Runs off the main thread, so the handlers above may be called on a worker thread.
           ThreadPool.QueueUserWorkItem (o => WelvoLorEngine.Instance.init());

            // activate Facebook app events with the app id registered at Facebook
            AppEventsLogger.ActivateApp(Android.App.Application.Context,
                "YOUR_FACEBOOK_APP_ID");

            // once the Facebook SDK is activated, create the logger that sends app events to Facebook
            _logger = AppEventsLogger.NewLogger(Android.App.Application.Context);
        }

		/// <summary>
		/// Builds one line per frame, such as "Run.cs:Start(42,9)" followed by a newline, and
		/// prefixes the text with "custom" and the exception message.
		/// </summary>
		private void _handleCrash(object sender, RaiseThrowableEventArgs e){
			StackTrace st = new StackTrace(e.Exception, true);
			StackFrame[] frames = st.GetFrames();
			string stackTrace = "custom " + e.Exception.Message + " ";
			foreach (StackFrame frame in frames) {
				stackTrace += string.Format("{0}:{1}({2},{3})" + Environment.NewLine, frame.GetFileName(), frame.GetMethod().Name, frame.GetFileLineNumber(), frame.GetFileColumnNumber());
			}
			EasyTracker easyTracker = EasyTracker.GetInstance(Android.App.Application.Context);
			// Sent as a non-fatal exception hit because the fatal flag is false.
			easyTracker.Send(MapBuilder.CreateException(stackTrace, new Java.Lang.Boolean(false)).Build());
			Intent intent = new Intent("cybebex.services.CybebexRunningService");

			// Stops the service addressed by the action string in the intent before the crash is
			// reported and rethrown.
			StopService(intent);
			Insights.Report(e.Exception, Insights.Severity.Error);
			throw e.Exception;
		}
        /// <summary>
        /// 注册网络变化监听
        /// </summary>
        private  void _register()
        {
            try
            {
                if (this.connectionReceiver != null)
                {
                    // Listens for the system connectivity action; any failure is discarded,
                    // leaving the receiver unregistered and Connected unchanged.
                    this.RegisterReceiver(this.connectionReceiver, new IntentFilter(ConnectivityManager.ConnectivityAction));
                }
            }
            catch (System.Exception e)
            {
            }
        }

        private void _unregister()
        {
            try
            {
                if (this.connectionReceiver != null)
                {
                    this.UnregisterReceiver(this.connectionReceiver);
                }
            }
            catch (System.Exception e)
            {
            }
        }

		public void onConnectionChanged()
		{

            // A null ActiveNetworkInfo means no default network, which is treated as disconnected.
            NetworkInfo networkInfo = connectivityManager.ActiveNetworkInfo;
			if (networkInfo != null && networkInfo.IsConnected)
			{
				// 当前网络是连接的
				CybebexAndroid.Connected = true;
                
			}
			else
			{
				CybebexAndroid.Connected = false;
                
			}

            // Session data is updated even while no activity is visible; only the events are held
            // back.
            _appSessionData.IS_CONNECTED = CybebexAndroid.Connected;

            if(IsActivityVisible())
            {
                ConnectionChanged(null, EventArgs.Empty);

				if (ConnectionChangedForView != null) {
					ConnectionChangedForView (null, EventArgs.Empty);
				}
            }

		}

        public void _onEngineInitialized(object sender, EventArgs e)
        {
            // Unsubscribing makes this run once. Both engine events lead to _findFirstLocation,
            // and _startNavigator ignores repeat calls.
            WelvoLorEngine.Instance.EngineInitialized -= this._onEngineInitialized;
            _findFirstLocation();
            Debug.Log("connecttest Engine initialized");
            if (WelvoLorEngine.Instance.UserManager.IsUserLogged)
            {
                Dictionary<string, string> data =
                new Dictionary<string, string>();
                data.Add("email", WelvoLorEngine.Instance.UserManager.User.Email);
                Insights.Identify(WelvoLorEngine.Instance.UserManager.User.Uid, data);
            }
        }

        public void _onEngineUpdated(object sender, EventArgs e)
        {
            WelvoLorEngine.Instance.EngineUpdated -= this._onEngineUpdated;
            _findFirstLocation();
            Debug.Log("connecttest Engine updated");
        }

        private void _findFirstLocation()
        {
            LocationFinder target = new LocationFinder();
            // The handler removes itself and disposes the finder, so each lookup fires at most
            // once and the finder is not reused.
            target.OnLocationResponse += this._onLocationResponse;
            target.Position(Android.App.Application.Context);
        }

        private void _onLocationResponse(object sender, LocationFinder.LocationFinderArgs e)
        {
            LocationFinder target = (LocationFinder)sender;
            target.OnLocationResponse -= this._onLocationResponse;
            target.Dispose();
            // A CompareTo result of 0 means the error equals NO_ERROR. On any other error the
            // previous LastKownLocation is kept, but the navigator is still started.
            if (ErrorType.NO_ERROR.CompareTo(e.Error) == 0)
            {
                _appSessionData.LastKownLocation = e.Location;
            }
            _startNavigator();
        }

        private void _onDataArroundMeResponse(object sender, CybebexLocationManager.CybebexLocationManagerArgs e)
        {
            // Removes itself, then loads the cities. The countries response in turn removes its
            // handler and starts the navigator.
            CybebexLocationManager.Instance.OnDataAroundMeResponse -= this._onDataArroundMeResponse;
            _loadCountries();
        }

        private void _loadCountries()
        {
            _appSessionData.OnCountriesResponse += _onCountriesResponse;
            _appSessionData.LoadCities();
        }

        private void _onCountriesResponse(object sender, AppSessionData.AppSessionArgs e)
        {
            _appSessionData.OnCountriesResponse -= _onCountriesResponse;
            _startNavigator();
        }

        private void _startNavigator()
        {
            // The null check creates the navigator once, even though the location, engine-updated
            // and countries paths can each reach this method.
            if (_navigator == null)
            {
                FormUtils.Init();
                _navigator = new AppNavigator();
                _navigator.OnNavigatorChange += this._OnNavigatorChanged;
                _navigator.SetURL("root/main_activity/home", false);
            }
        }

        private void _OnNavigatorChanged(object sender, AppNavigator.NavigatorChangeArgs e)
        {

           
            // Reads the entry at the configured Level. If there is no entry at that level, nothing
            // is started.
            AppNavigatorData currentData = _navigator.DataByLevel(_level);
            Debug.Log("connecttest _OnNavigatorChanged  BEFORE" + IsActivityVisible());
            
            if (currentData != null && currentData.ViewPath == _path)
            {
                // Skips the launch when the entry has the same PathID as the last started one, so
                // repeated change events for one location do not start duplicate activities.
                if (_lastNavigatorData == null || _lastNavigatorData.PathID != currentData.PathID)
                {
                    Debug.Log("connecttest _OnNavigatorChanged " + currentData.Path);

                    Type type;

                    // For example, an entry with ViewPath "root" and Path "run_activity" starts
                    // RunActivity. Any unknown Path falls back to MainActivity.
                    switch (currentData.Path)
                    {

                        case "main_activity":
                            type = typeof(MainActivity);
                            break;
                        case "run_activity":

							type = typeof(Cybebex.Screens.Run.RunActivity);
                            break;

                    	case "registration":
							type = typeof(Cybebex.registration.Registration);
							break;
						
						case "run_feedback":
							type = typeof(Cybebex.Screens.RunFeedBack.RunFeedBackActivity);
							break;

                        default:
                            type = typeof(MainActivity);
                            break;
                    }

					Android.Content.Intent intent = new Android.Content.Intent(Android.App.Application.Context, type);
					// Starting an activity from the application context, rather than from an
					// activity, requires the NewTask flag on Android.
					intent.SetFlags(Android.Content.ActivityFlags.NewTask);
                    // Recorded before StartActivity, so a later change with the same PathID is
                    // ignored even if the launch fails.
                    _lastNavigatorData = currentData;
                    StartActivity(intent);

                }
            }
        }

        public AppSessionData AppSessionData
        {
            get { return _appSessionData; }
            set { this._appSessionData = value; }
        }
        public AppNavigator Navigator
        {
            get { return _navigator; }
            set { this._navigator = value; }
        }

        /// <summary>
        /// Path and Level select which navigator entry _OnNavigatorChanged inspects. Changing them
        /// changes which navigator updates launch activities.
        /// </summary>
        public string Path
        {
            get { return _path; }
            set { this._path = value; }
        }

        public int Level
        {
            get { return _level; }
            set { this._level = value; }
        }

        [BroadcastReceiver]
        private class ConnectionReceiver : BroadcastReceiver
        {
            public ConnectionReceiver()
            {
            }

            public override void OnReceive(Context context, Intent intent)
            {
                // Uses an exact type comparison rather than "is", so the call happens only when
                // the broadcast context is this application class itself.
                if (context.GetType() == typeof(CybebexAndroid))
                {
                    ((CybebexAndroid)context).onConnectionChanged();
                }
            }
        }

    }

}
