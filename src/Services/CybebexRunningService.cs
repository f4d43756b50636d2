/*
 * Tracks a run in the background. On the first start command it begins a run in the run manager,
 * holds a partial wake lock, connects a Play Services location client after 1.5 s and broadcasts
 * the elapsed time every 100 ms. Fixes more accurate than 40 m are smoothed, recorded, broadcast
 * and compared with nearby spots to mark close ones as discovered. Bound clients send
 * "RunActivityStatus" messages through the messenger returned by OnBind to pause, resume, lock,
 * unlock or save the run. OnDestroy releases the wake lock and disposes every resource it holds.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Gms.Location;
using Android.Gms.Common;
using Android.Locations;
using Android.Util;
using Cybebex;
using Cybebex.Tools;
using Timer=System.Timers.Timer;
using Cybebex.BL;
using Cybebex.BL.Constants;

namespace cybebex.Services
{
    [Service(Exported = false, Name="cybebex.services.CybebexRunningService"), IntentFilter (new String[] {"cybebex.services.CybebexRunningService"})]
    class CybebexRunningService : Service, ILocationListener, IGooglePlayServicesClientConnectionCallbacks, IGooglePlayServicesClientOnConnectionFailedListener
    {
        private const string MARK_STOP = ",stop;";
        private const string MARK_START = ",start;";
        // Static, so it outlives a single instance; it stops a repeated start command from
        // beginning a second run and is cleared in OnDestroy.
        public static bool isServiceRunning = false;
        // Guards the creation and release of the static wake lock.
        private static object LOCK = new object();
        // Created once and then reused by later starts; acquired at each run start and released in
        // OnDestroy.
        private static PowerManager.WakeLock sWakeLock;

        // Actions of the three broadcast intents that listeners filter on.
        public const string LOCATION_UPDATED = "LocationUpdated";
        public const string TIMER_UPDATED = "TimerUpdated";
        public const string STATUS_CHANGED = "StatusChanged";

        // Smooths raw fixes; it is reset at the start of each run so earlier positions do not skew
        // the new one.
        KalmanFilterLocation _filter;

        LocationClient _locationClient;
        LocationRequest _LocationRequest;
        Intent _locationIntent;
        Intent _statusIntent;

        Android.Locations.Location _lastLocationSpotChecked;

        Timer _timer;
        // True while paused; location fixes are ignored and the tick timer is stopped.
        bool _isPause;
        // Set only by LockRun, so UnlockRun resumes a run it locked and leaves a run the user
        // paused alone.
        bool _isLocked;
        // Elapsed milliseconds, advanced by the timer interval on each tick; it starts at zero
        // with the service instance.
        long _totalTime;
        Intent _timerIntent;
        Messenger _ServiceMessenger;
        class RunningServiceSpot
        {
            public Android.Locations.Location Location { get; set; }
            public int Id { get; set; }
        }

        // Created in OnCreate on the thread that runs the service callbacks, so bound client
        // messages are handled on that thread's looper.
        class MessageHandler : Handler
        {
            public CybebexRunningService service { get; set; }

            public override void HandleMessage(Message msg)
            {

                // A missing key gives an empty string, which matches no case, so the message is
                // ignored like any unknown status.
                var status = msg.Data.GetString("RunActivityStatus", string.Empty);

                switch (status)
                {
                    case "saveRun":
                        service.saveRun();
                        break;
                    case "togglePause":
                        service.OnToggle();
                        break;
                    case "lockRun":
                        service.LockRun();
                        break;
                    case "unlockRun":
                        service.UnlockRun();
                        break;
                }
            }
        }

        // The location client and request exist only when Play Services is available; otherwise
        // both stay null and the run methods fall back to an empty location.
        public override void OnCreate()
        {

            base.OnCreate();

            if (IsGooglePlayServicesInstalled())
            {
                _locationClient = new LocationClient(this, this, this);
                _LocationRequest = new LocationRequest();
            }

            var handler = new MessageHandler();
            handler.service = this;
            _ServiceMessenger = new Messenger(handler);

            _filter = new KalmanFilterLocation();

        }

        // Returns true only on Success. A user-recoverable error is logged with its description,
        // any other error is not logged, and both return false.
        private bool IsGooglePlayServicesInstalled()
        {
            var queryResult = GooglePlayServicesUtil.IsGooglePlayServicesAvailable(this);
            
            if (queryResult == ConnectionResult.Success)
            {
                Log.Info("MainActivity", "Google Play Services is installed on this device.");
                return true;
            }

            if (GooglePlayServicesUtil.IsUserRecoverableError(queryResult))
            {
                string errorString = GooglePlayServicesUtil.GetErrorString(queryResult);
                Log.Error("ManActivity", "There is a problem with Google Play Services on this device: {0} - {1}",
      queryResult, errorString);
            }
            return false;
        }
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {

            if (!isServiceRunning)
            {
                _filter.reset();
                WelvoLorEngine.Instance.RunManager.StartRun(0);
                // The lock makes sure only one wake lock object is ever created for the process.
                lock (LOCK)
                {
                    if (sWakeLock == null)
                    {
                        var pm = PowerManager.FromContext(this);
                        sWakeLock = pm.NewWakeLock(WakeLockFlags.Partial, "welvoLorLock");
                    }
                }
                sWakeLock.Acquire();

                _timerIntent = new Intent(TIMER_UPDATED);
                _locationIntent = new Intent(LOCATION_UPDATED);
                _statusIntent = new Intent(STATUS_CHANGED);

                // One-shot timer: it connects the location client 1.5 s after the start, then
                // stops itself, so OnConnected runs after the run has begun.
                var t = new Timer();
                t.Interval = 1500; // 1.5 sec
                t.Elapsed += (sender,e) => {if (_locationClient != null) _locationClient.Connect(); t.Stop(); t = null;};
                t.Start();

                isServiceRunning = true;

                // Elapsed-time clock; each 100 ms tick adds 100 to _totalTime and broadcasts it.
                _timer = new Timer();
                _timer.Interval = 100;
                _timer.Elapsed += TimerTick;
                _timer.Enabled = true;
                _timer.Start();
            }

            // Sticky asks Android to recreate the service if it is killed.
            return StartCommandResult.Sticky;
        }

        // Acts only while the client is connected. Otherwise nothing changes and the timer keeps
        // counting.
        public void PauseRun()
        {
            if (_locationClient != null && _locationClient.IsConnected)
            {
            
                var location = _locationClient.LastLocation;
                
                // An empty-provider Location has zero coordinates and a zero time, so the run
                // manager still gets a value.
                if(location == null) 
                    location = new Android.Locations.Location(String.Empty);
                
                _isPause = true;
                _timer.Stop();
                // The status intent is reused, so this overwrites the previous "paused" extra.
                _statusIntent.PutExtra("paused", true);
                SendOrderedBroadcast(_statusIntent, null);
                
                 // 99 is passed through as is, here and in the resume and stop calls.
                 WelvoLorEngine.Instance.RunManager.PauseRun((float) location.Latitude, (float)location.Longitude, RunUtils.TimestampToDateTime(location.Time), location.Speed, (float)location.Altitude, 99);
                
            }
        }

        // Unlike PauseRun, this needs no connection. It also sends a timer broadcast at once, so
        // listeners show the resumed time without waiting for the next tick.
        public void RestartRun()
        {
            var location = _locationClient != null && _locationClient.IsConnected ? _locationClient.LastLocation : null;
            
            if(location == null) 
                location = new Android.Locations.Location(String.Empty);
                
            _isPause = false;
            _timer.Start();
            _statusIntent.PutExtra("paused", false);
            SendOrderedBroadcast(_statusIntent, null); 
            SendOrderedBroadcast(_timerIntent, null);
            
            WelvoLorEngine.Instance.RunManager.ResumeRun((float) location.Latitude, (float)location.Longitude, RunUtils.TimestampToDateTime(location.Time), location.Speed, (float)location.Altitude, 99);

        }

        public void OnToggle()
        {
            if (_isPause)
                RestartRun();
            else
                PauseRun();
        }

        // Pauses only a running run and marks it locked, so a later UnlockRun knows to resume it.
        public void LockRun()
        {
            if (!_isPause)
            {
                PauseRun();
                _isLocked = true;
            }
        }
        public void UnlockRun()
        {
            if (_isLocked)
            {
                _isLocked = false;
                RestartRun();
            }
        }

        // Bound clients get the messenger's binder and drive the run through MessageHandler.
        public override IBinder OnBind(Intent intent)
        {
            return _ServiceMessenger.Binder;
        }

        // Runs on a timer thread. Example: after 10 ticks _totalTime is 1000 ms, broadcast as 1000
        // × 10000 = 10,000,000 TimeSpan ticks.
        private void TimerTick(object source, System.Timers.ElapsedEventArgs e)
        {
            _totalTime += (long)_timer.Interval;
            _timerIntent.PutExtra("time", _totalTime * TimeSpan.TicksPerMillisecond);
            SendOrderedBroadcast(_timerIntent, null);
        }

        // Stops the run in the run manager at the last known or empty location; the service, timer
        // and wake lock keep going until OnDestroy.
        public void saveRun()
        {
            var location = _locationClient != null && _locationClient.IsConnected ? _locationClient.LastLocation : null;
            
            if(location == null) 
                location = new Android.Locations.Location(String.Empty);
            WelvoLorEngine.Instance.RunManager.StopRun((float) location.Latitude, (float)location.Longitude, RunUtils.TimestampToDateTime(location.Time), location.Speed, (float)location.Altitude, 99);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            // Released under the same lock that guards creation.
            lock (LOCK)
            {
                if (sWakeLock != null)
                    sWakeLock.Release();
            }

            if (_locationClient != null)
            {
                _locationClient.Disconnect();
                _locationClient.Dispose();
                _locationClient = null;
            }
            
            // Cleared so the next start command begins a new run.
            isServiceRunning = false;

            if (_timer != null)
            {
                _timer.Stop();
                _timer.Dispose();
                _timer = null;
            }
            
            
            if (_LocationRequest != null)
            {
                _LocationRequest.Dispose();
                _LocationRequest = null;
            }

            if (_locationIntent != null)
            {
                _locationIntent.Dispose();
                _locationIntent = null;
            }

            if (_statusIntent != null)
            {
                _statusIntent.Dispose();
                _statusIntent = null;
            }
            
            if (_lastLocationSpotChecked != null)
            {
                _lastLocationSpotChecked.Dispose();
                _lastLocationSpotChecked = null;
            }
            
            if (_timerIntent != null)
            {
                _timerIntent.Dispose();
                _timerIntent = null;
            }
            
            if (_ServiceMessenger != null)
            {
                _ServiceMessenger.Dispose();
                _ServiceMessenger = null;
            }
        }



        #region Callbacks
        // Asks for high-accuracy updates with no interval and a 1 m minimum displacement, for a
        // quick first fix. The cached last location is processed at once before live updates
        // begin.
        public void OnConnected(Bundle bundle)
        {
            _LocationRequest.SetPriority(LocationRequest.PriorityHighAccuracy);
            _LocationRequest.SetFastestInterval(0);
            _LocationRequest.SetInterval(0);
            _LocationRequest.SetSmallestDisplacement(1);

			if (_locationClient.LastLocation != null) 
				OnLocationChanged (_locationClient.LastLocation);

            _locationClient.RequestLocationUpdates(_LocationRequest, this);
        }

        public void OnDisconnected()
        {
            Logger.debug(this,"OnDisconnected GooglePlayService");
        }

        public void OnConnectionFailed(ConnectionResult result)
        {
            Logger.debug(this,"OnConnectionFailed GooglePlayService");
        }

        public void OnLocationChanged(Android.Locations.Location location)
        {
            // Fixes are dropped while paused, before OnStartCommand has created the intents, and
            // when accuracy is 40 m or worse.
            if (!_isPause && _locationIntent != null && location.Accuracy < 40)
            {
                // After the first accepted fix, the request object is set to a 2 s interval with a
                // 1 s fastest interval.
                _LocationRequest.SetFastestInterval(1000);
                _LocationRequest.SetInterval(2000);
                
                location = _filter.Update(location);

                // Location.Time is milliseconds since the Unix epoch in UTC; for example, 0
                // becomes 1970-01-01 00:00 UTC, shown in local time.
                var date = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(location.Time).ToLocalTime();
                // 120 and the empty string are passed through as is.
                WelvoLorEngine.Instance.RunManager.AddGpsCoordinate((float)location.Latitude, (float)location.Longitude, date, location.Speed, (float)location.Altitude, 120, string.Empty);

                SendOrderedBroadcast(_locationIntent, null);
                
                // Refreshes the spots around the filtered position before they are read from
                // SpotsAroundMe.
                CybebexLocationManager.Instance.LoadDataAroundMe(location, false);
                var spots = CybebexLocationManager.Instance.SpotsAroundMe;
                
                if (spots != null && spots.Count() > 0)
                {
                    var user = new SpotData()
                    {
                        Latitude = location.Latitude,
                        Longitude = location.Longitude
                    };
                    
                    SpotData s = null;
                    
                    for (int i = 0; i < spots.Count; i++)
                    {
                        s = spots[i];
                        
                        // Retailer spots keep this 9999 default, which is above the 30 threshold,
                        // so they are never discovered here.
                        var distance = 9999.0;
                        
                        if(s.Type.CompareTo(SpotType.CybebexRetailer) != 0)
                            distance = RunUtils.SpotDataDistance(user, s);
                        
                        if(distance <= 30.0)
                        {
                            // On enregistre le spot décourvert sur le backend
                            if(WelvoLorEngine.Instance.RunManager.AddDiscoveredSpot(s.Id))
                            {
                                // Notification
                                CybebexLocationManager.Instance.SpotChanged(s);
			                    var v = (Android.OS.Vibrator)GetSystemService(Context.VibratorService);
			                    v.Vibrate(500);
                            }
                        }
                            
                    }
                    
                    // Set only when there were spots to compare; disposed in OnDestroy.
                    _lastLocationSpotChecked = location;
                
                }
            }
        }
        #endregion
    }
}
