/*
 * Fetches the device's last known location once through the Google Play Services location client
 * and reports it through the OnLocationResponse event. Position first checks that Play Services is
 * available. It then creates a client that uses this object as both its connection callback and
 * its failure listener, and starts connecting. The answer arrives later in OnConnected or
 * OnConnectionFailed; Position raises the event itself only when Play Services is unavailable.
 * OnConnected reads the last location, disconnects, and raises the event with either the location
 * or an error.
 */
using Android.App;
using Android.Gms.Common;
using Android.Gms.Location;
using Android.Locations;
using Android.OS;
using System;
namespace Cybebex
{
    public class LocationFinder : Android.App.Fragment, IGooglePlayServicesClientConnectionCallbacks, IGooglePlayServicesClientOnConnectionFailedListener
    {
        private LocationClient _locationClient;

        public event EventHandler<LocationFinderArgs> OnLocationResponse;

        public enum LOCATION_ERROR
        {
            CONNECTION_ERROR = 1
        }

        public LocationFinder()
        {
        }

        /// <summary>
        /// Each call builds a new client on the application context and stores it in the field.
        /// </summary>
        public void Position(Android.Content.Context context)
        {
            int resultCode = GooglePlayServicesUtil.IsGooglePlayServicesAvailable(Application.Context); 
            if (resultCode == ConnectionResult.Success)
            {
                _locationClient = new LocationClient(Application.Context, this, this);

                if(!_locationClient.IsConnected || ! _locationClient.IsConnecting)
                {
                    _locationClient.Connect();
                }
            } else
            {
                if (this.OnLocationResponse != null)
                {
                    this.OnLocationResponse(this, new LocationFinderArgs
                    {
                        Error = ErrorType.CONNECTION_ERROR
                    });
                }
            }
        }

        /// <summary>
        /// Any failure to connect is reported to subscribers as CONNECTION_ERROR, with no location.
        /// </summary>
        public void OnConnectionFailed(Android.Gms.Common.ConnectionResult p0)
        {
            if (this.OnLocationResponse != null)
            {
                this.OnLocationResponse(this, new LocationFinderArgs
                {
                    Error = ErrorType.CONNECTION_ERROR
                });
            }
        }

        /// <summary>
        /// Disconnects right after reading LastLocation, so each Position call yields at most one
        /// reading. The reading's accuracy is stored in CybebexLocationManager before subscribers
        /// are notified.
        /// </summary>
        public void OnConnected(Bundle p0)
        {
            
            Location loc = _locationClient.LastLocation;
            _locationClient.Disconnect();
            if (loc != null)
            {
                CybebexLocationManager.Instance.GPSAccuracy = loc.Accuracy;
                if (this.OnLocationResponse != null)
                {
                    
                    this.OnLocationResponse(this, new LocationFinderArgs
                    {
                        Error = ErrorType.NO_ERROR,
                        Location = loc
                    });
                }
                
            } else
            {
                // A null last location is reported as INTERNAL_ERROR rather than as a connection
                // problem.
                if (this.OnLocationResponse != null)
                {
                    this.OnLocationResponse(this, new LocationFinderArgs
                    {
                        Error = ErrorType.INTERNAL_ERROR
                    });
                }
            }
            
        }

        public void OnDisconnected()
        {
            
        }

        /// <summary>
        /// Removes this object as the client's connection callback and failure listener before
        /// disposing the client, then drops all event subscribers.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                if (_locationClient != null)
                {
                    _locationClient.UnregisterConnectionCallbacks(this);
                    _locationClient.UnregisterConnectionFailedListener(this);
                    _locationClient.Dispose();
                    _locationClient = null;
                }

                OnLocationResponse = null;
            }
        }

        /// <summary>
        /// Event payload. Location is set only together with NO_ERROR; on errors it stays null.
        /// </summary>
        public class LocationFinderArgs : EventArgs
        {
            public ErrorType Error { get; set; }
            public Location Location { get; set; }
        }
    }
}
