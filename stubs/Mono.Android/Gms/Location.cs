// Stand-in for Google Play services' Android.Gms.Location (the old LocationClient API). Fixes come from
// Android.Locations.LocationManager.Deliver (typed `gps` command); callbacks run on the UI thread, as on a phone.
using System;
using System.Collections.Generic;
using Android.Gms.Common;
using Android.Locations;

namespace Android.Gms.Location
{
    public interface ILocationListener
    {
        void OnLocationChanged(global::Android.Locations.Location location);
    }

    public sealed class LocationRequest : Java.Lang.Object
    {
        public const int PriorityHighAccuracy = 100;

        // Every fix is delivered as typed: the request's figures change nothing here.
        public LocationRequest SetPriority(int priority) { return this; }
        public LocationRequest SetInterval(long millis) { return this; }
        public LocationRequest SetFastestInterval(long millis) { return this; }
        public LocationRequest SetSmallestDisplacement(float meters) { return this; }
    }

    public class LocationClient : Java.Lang.Object
    {
        static readonly object _lock = new object();
        IGooglePlayServicesClientConnectionCallbacks _callbacks;
        /// <summary>
        /// Never called: Connect in this stub always succeeds, while the real client reports a
        /// failed connection through this listener.
        /// </summary>
        IGooglePlayServicesClientOnConnectionFailedListener _failed;
        readonly List<ILocationListener> _listeners = new List<ILocationListener>();
        bool _connected, _connecting;

        public LocationClient(global::Android.Content.Context context, IGooglePlayServicesClientConnectionCallbacks connectionCallbacks,
            IGooglePlayServicesClientOnConnectionFailedListener connectionFailedListener)
        {
            _callbacks = connectionCallbacks;
            _failed = connectionFailedListener;
        }

        public bool IsConnected { get { lock (_lock) return _connected; } }
        public bool IsConnecting { get { lock (_lock) return _connecting; } }

        // The last fix given to the device, null before any.
        public global::Android.Locations.Location LastLocation { get { return LocationManager.LastLocation; } }

        static void OnUiThread(Action action)
        {
            new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper).Post(action);
        }

        // Connects in the background; OnConnected follows on the UI thread.
        public void Connect()
        {
            lock (_lock)
            {
                if (_connected || _connecting) return;
                _connecting = true;
            }
            OnUiThread(() =>
            {
                lock (_lock)
                {
                    if (!_connecting) return;
                    _connecting = false;
                    _connected = true;
                }
                LocationManager.Fix += OnFix;
                var cb = _callbacks;
                if (cb != null) cb.OnConnected(null);
            });
        }

        public void Disconnect()
        {
            lock (_lock)
            {
                _connecting = false;
                if (!_connected) return;
                _connected = false;
                _listeners.Clear();
            }
            LocationManager.Fix -= OnFix;
        }

        void CheckConnected()
        {
            // This stub throws InvalidOperationException, where the real client throws Java's
            // IllegalStateException.
            if (!IsConnected) throw new InvalidOperationException("Not connected. Call connect() and wait for onConnected() to be called.");
        }

        /// <summary>
        /// The request is ignored, unlike the real client, which paces updates by the request's
        /// interval and priority.
        /// </summary>
        public void RequestLocationUpdates(LocationRequest request, ILocationListener listener)
        {
            CheckConnected();
            lock (_lock) if (!_listeners.Contains(listener)) _listeners.Add(listener);
        }

        public void UnregisterConnectionCallbacks(IGooglePlayServicesClientConnectionCallbacks callbacks)
        {
            if (_callbacks == callbacks) _callbacks = null;
        }

        public void UnregisterConnectionFailedListener(IGooglePlayServicesClientOnConnectionFailedListener listener)
        {
            if (_failed == listener) _failed = null;
        }

        void OnFix(global::Android.Locations.Location location)
        {
            OnUiThread(() =>
            {
                ILocationListener[] listeners;
                lock (_lock)
                {
                    if (!_connected) return;
                    listeners = _listeners.ToArray();
                }
                foreach (var l in listeners) l.OnLocationChanged(location.Copy());
            });
        }
    }
}
