/*
 * Keeps, as one shared instance, the spots and nearest city around the user's own position and
 * around a second browsed location, and reports progress through events. Each load is a chain of
 * two requests to the engine's CityManager: spots first, then, on success, the nearest city. Every
 * handler detaches itself when its reply arrives. Both chains listen to the same CityManager
 * events, so a location load asked for while the user chain runs is parked in _waitingLocation and
 * started by _checkLoading. The first user load to reach the city step also fills the
 * location-side fields.
 */
using System;
using System.Collections.Generic;
using Android.Locations;
using Cybebex.BL;

namespace Cybebex
{
	/// <summary>
	/// The single instance is built by the static constructor and reached through Instance; the
	/// constructor is private.
	/// </summary>
	public sealed class CybebexLocationManager
	{
		#region classes
		/// <summary>
		/// Payload for every event raised here; only SpotChanged sets SpotData.
		/// </summary>
		public class CybebexLocationManagerArgs : EventArgs
		{
			public ErrorType Error { get; set; }
			public SpotData SpotData { get; set; }
			public CybebexLocationManagerArgs() : base() {}
		}
		#endregion
		
		#region properties
		/// <summary>
		/// Stays true until the first user-side nearest-city reply, success or error. While true,
		/// user results are also copied into the location-side fields.
		/// </summary>
		private bool _isFirstTime = true;
		private static readonly CybebexLocationManager instance;
		private float _gpsAccuracy;
		/// <summary>
		/// Each reply replaces these lists rather than merging into them, and the getters return
		/// the list objects themselves.
		/// </summary>
		private List<SpotData> _spotsArroundMe = new List<SpotData>();
		private CityData _cityAroundMe = null;
		private Location _myLastLocation = null;
		
		private List<SpotData> _spotsArroundLocation = new List<SpotData>();
		private CityData _cityAroundLocation = null;
		/// <summary>
		/// Center of the latest location-side request: the 15 km check compares against it, and the
		/// city lookup runs around it once spots arrive.
		/// </summary>
		private Location _lastLocation = null;
		
		private bool _dataAroundUserLoading = false;
		private bool _dataAroundLocationLoading = false;
		/// <summary>
		/// Holds only the latest location asked for during a user load; a newer request overwrites
		/// an older one.
		/// </summary>
		private Location _waitingLocation = null;
		#endregion
		
		#region constructor
		static CybebexLocationManager ()
		{
			instance = new CybebexLocationManager ();
		}
		private CybebexLocationManager(){}
		#endregion
		#region bindings
		public float GPSAccuracy 
		{
			get{ return _gpsAccuracy; }
			set { _gpsAccuracy = value; }
		}
		public event EventHandler<CybebexLocationManagerArgs> OnSpotDiscovered;
		public event EventHandler<CybebexLocationManagerArgs> OnDataAroundMeResponse;
		public Location MyLastLocation {
			get { return _myLastLocation; }
			set { _myLastLocation = value; }
		}
		
		public event EventHandler<CybebexLocationManagerArgs> OnDataAroundLocationResponse;
		public event EventHandler<CybebexLocationManagerArgs> OnDataLoading;
		public event EventHandler<CybebexLocationManagerArgs> OnDataLoaded;
		#endregion
		#region methods
		public static CybebexLocationManager Instance
		{
			get{ return instance; }
		}
		
		public List<SpotData> SpotsAroundMe
		{
			get { return _spotsArroundMe;}
		}
		public List<SpotData> SpotsAroundLocation
		{
			get { return _spotsArroundLocation; }
		}
		public CityData CityAroundLocation
		{
			get { return _cityAroundLocation; }
		}
		public CityData CityAroundMe 
		{
			get { return _cityAroundMe; }
		}
		
		public void Init(Location location)
		{
			LoadDataAroundMe(location);
		}
		
		/// <summary>
		/// Every handler that ends a chain calls this after clearing its own loading flag.
		/// </summary>
		private void _checkLoading()
		{			
			// a location asked for while the user's data was loading is loaded now
			if (!_dataAroundUserLoading && _waitingLocation != null)
			{
				Location location = _waitingLocation;
				_waitingLocation = null;
				LoadDataArroundLocation(location, true);
			}
			
			// A parked location is started above, which sets _dataAroundLocationLoading to true
			// first, so OnDataLoaded waits until that chain also ends.
			if (!_dataAroundUserLoading && !_dataAroundLocationLoading && OnDataLoaded != null)
			{
				OnDataLoaded(this, new CybebexLocationManagerArgs(){Error = ErrorType.NO_ERROR});
			}
		}
		
		/// <summary>
		/// Sends a request when there is no last position, the new one is more than 15000 m away
		/// (DistanceTo works in meters), the first run hasn't finished, or force is set, and
		/// returns whether it did. Example: 12 km from the last fix gives false and nothing loads;
		/// 16 km gives true.
		/// </summary>
		public bool LoadDataAroundMe(Location myLocation, bool force = false)
		{
			bool isnewLocation = false;
			if (_myLastLocation == null || _myLastLocation.DistanceTo(myLocation) > 15000 || _isFirstTime || force)
			{
				_myLastLocation = myLocation;
				// On the first run only, the location side starts from the user's position, so a
				// later location request near it fails the distance check.
				if (_isFirstTime)
				{
					_lastLocation = myLocation;
				}
				isnewLocation = true;
				
				_dataAroundUserLoading = true;
				if (OnDataLoading != null)
				{
					OnDataLoading(this, new CybebexLocationManagerArgs(){Error = ErrorType.NO_ERROR});
				}
				
				// Removing a handler that isn't attached does nothing, so removing before adding
				// leaves exactly one subscription even if an earlier request never answered.
				WelvoLorEngine.Instance.CityManager.OnGotSpotsAroundMe -= _onSpotsArroundMeLoaded;
				WelvoLorEngine.Instance.CityManager.OnErrorGettingSpotsAroundMe -= _onSpotsArroundMeError;
				WelvoLorEngine.Instance.CityManager.OnGotSpotsAroundMe += _onSpotsArroundMeLoaded;
				WelvoLorEngine.Instance.CityManager.OnErrorGettingSpotsAroundMe += _onSpotsArroundMeError;
				WelvoLorEngine.Instance.CityManager.GetSpotsAroundMe((float)myLocation.Latitude, (float)myLocation.Longitude);
			}
			return isnewLocation;
		}
		private void _onSpotsArroundMeError(object sender, EventArgs e)
		{
			// The handlers are detached before anything else, so a late reply no longer reaches
			// this chain.
			WelvoLorEngine.Instance.CityManager.OnErrorGettingSpotsAroundMe -= _onSpotsArroundMeError;
			WelvoLorEngine.Instance.CityManager.OnGotSpotsAroundMe -= _onSpotsArroundMeLoaded;
			WelvoLorEngine.Instance.CityManager.CancelGetSpotsAroundMe();
			
			
			// After a spots failure no city is requested. _isFirstTime stays true, so the next
			// LoadDataAroundMe reloads whatever the distance.
			_dataAroundUserLoading = false;
			_checkLoading();
			
			if (OnDataAroundMeResponse != null)
			{
				OnDataAroundMeResponse(this, new CybebexLocationManagerArgs(){Error = ErrorType.INTERNAL_ERROR});
			}
		}
		private void _onSpotsArroundMeLoaded (object sender, OnGotSpotsAroundMeEventArgs e)
		{
			WelvoLorEngine.Instance.CityManager.OnErrorGettingSpotsAroundMe -= _onSpotsArroundMeError;
			WelvoLorEngine.Instance.CityManager.OnGotSpotsAroundMe -= _onSpotsArroundMeLoaded;
			WelvoLorEngine.Instance.CityManager.CancelGetSpotsAroundMe();
			
			// The user side keeps the list it received, while the first run gives the location
			// side a separate copy.
			_spotsArroundMe = e.Spots;
			if (_isFirstTime)
			{
				_spotsArroundLocation = new List<SpotData>(e.Spots);
			}
			// The city is looked up around _myLastLocation, which was set when the spots request
			// was sent.
			_loadCityArroundMe(_myLastLocation);
		}
		
		private void _loadCityArroundMe(Location myLocation)
		{
			// Any nearest-city request in progress is cancelled first. OnNoCityAroundMe is routed
			// to the error handler.
			WelvoLorEngine.Instance.CityManager.CancelGetNearestCity ();
			WelvoLorEngine.Instance.CityManager.OnErrorGettingNearestCity += _onNearestCityError;
			WelvoLorEngine.Instance.CityManager.OnNoCityAroundMe += _onNearestCityError;
			WelvoLorEngine.Instance.CityManager.OnGotNearestCity += _onNearestCityLoaded;
			WelvoLorEngine.Instance.CityManager.GetNearestCity (myLocation.Latitude, myLocation.Longitude);
		}
		private void _onNearestCityError(object sender, EventArgs e)
		{
			WelvoLorEngine.Instance.CityManager.OnErrorGettingNearestCity -= _onNearestCityError;
			WelvoLorEngine.Instance.CityManager.OnNoCityAroundMe -= _onNearestCityError;
			WelvoLorEngine.Instance.CityManager.OnGotNearestCity -= _onNearestCityLoaded;
			WelvoLorEngine.Instance.CityManager.CancelGetNearestCity ();
			
			_dataAroundUserLoading = false;
			_checkLoading();
			// A city error also ends the first run, so only a spots error keeps the first-run
			// state.
			_isFirstTime = false;
			
			if (OnDataAroundMeResponse != null)
			{
				OnDataAroundMeResponse(this, new CybebexLocationManagerArgs(){Error = ErrorType.INTERNAL_ERROR});
			}
		}
		private void _onNearestCityLoaded(object sender, EventArgs e)
		{
			WelvoLorEngine.Instance.CityManager.OnErrorGettingNearestCity -= _onNearestCityError;
			WelvoLorEngine.Instance.CityManager.OnNoCityAroundMe -= _onNearestCityError;
			WelvoLorEngine.Instance.CityManager.OnGotNearestCity -= _onNearestCityLoaded;
			WelvoLorEngine.Instance.CityManager.CancelGetNearestCity ();
			
			// This is an exact type test: only a GetCityEventArgs itself carries a city. Otherwise
			// the previous city stays and the reply still reports success.
			if (e.GetType() == typeof(GetCityEventArgs))
			{
				_cityAroundMe = (e as GetCityEventArgs).City;
				if (_isFirstTime)
				{
					_cityAroundLocation = (e as GetCityEventArgs).City;
				}
			}
			
			// The flag is cleared and _checkLoading runs before _isFirstTime is reset and
			// listeners are told. A parked location load therefore starts before
			// OnDataAroundMeResponse fires.
			_dataAroundUserLoading = false;
			_checkLoading();
			
			_isFirstTime = false;
			if (OnDataAroundMeResponse != null)
			{
				OnDataAroundMeResponse(this, new CybebexLocationManagerArgs(){Error = ErrorType.NO_ERROR});
			}
		}
		
		#region location
		/// <summary>
		/// Uses the same 15000 m rule as the user side, with no first-run bypass. It returns true
		/// even when the load is only parked. Example: after a first user load at A, a request 3 km
		/// from A returns false and sends nothing.
		/// </summary>
		public bool LoadDataArroundLocation(Location location, bool force = false)
		{
			bool isnewLocation = false;
			if (_lastLocation == null || _lastLocation.DistanceTo(location) > 15000 || force)
			{
				_lastLocation = location;
				isnewLocation = true;

				// OnDataLoading is raised even when the request is parked below.
				if (OnDataLoading != null)
				{
					OnDataLoading(this, new CybebexLocationManagerArgs(){Error = ErrorType.NO_ERROR});
				}
				
				// the user's data and this one share the city manager's requests: this one waits
				if (_dataAroundUserLoading)
				{
					_waitingLocation = location;
					return isnewLocation;
				}
				
				_dataAroundLocationLoading = true;
				WelvoLorEngine.Instance.CityManager.OnGotSpotsAroundMe -= _onSpotsArroundLocationLoaded;
				WelvoLorEngine.Instance.CityManager.OnErrorGettingSpotsAroundMe -= _onSpotsArroundLocationError;
				WelvoLorEngine.Instance.CityManager.OnGotSpotsAroundMe += _onSpotsArroundLocationLoaded;
				WelvoLorEngine.Instance.CityManager.OnErrorGettingSpotsAroundMe += _onSpotsArroundLocationError;
				WelvoLorEngine.Instance.CityManager.GetSpotsAroundMe((float)location.Latitude, (float)location.Longitude);
			}
			return isnewLocation;
		}
		private void _onSpotsArroundLocationError(object sender, EventArgs e)
		{
			WelvoLorEngine.Instance.CityManager.OnGotSpotsAroundMe -= _onSpotsArroundLocationLoaded;
			WelvoLorEngine.Instance.CityManager.OnErrorGettingSpotsAroundMe -= _onSpotsArroundLocationError;
			_dataAroundLocationLoading = false;
			_checkLoading();
			if (OnDataAroundLocationResponse != null)
			{
				OnDataAroundLocationResponse(this, new CybebexLocationManagerArgs(){Error = ErrorType.INTERNAL_ERROR});
			}
		}
		private void _onSpotsArroundLocationLoaded (object sender, OnGotSpotsAroundMeEventArgs e)
		{
			WelvoLorEngine.Instance.CityManager.OnGotSpotsAroundMe -= _onSpotsArroundLocationLoaded;
			WelvoLorEngine.Instance.CityManager.OnErrorGettingSpotsAroundMe -= _onSpotsArroundLocationError;
			
			_spotsArroundLocation = e.Spots;
			// Stores the spots, then looks up the city around _lastLocation.
			_loadCityArroundLocation(_lastLocation);
		}
		
		private void _loadCityArroundLocation(Location location)
		{
			WelvoLorEngine.Instance.CityManager.CancelGetNearestCity ();
			WelvoLorEngine.Instance.CityManager.OnErrorGettingNearestCity += _onNearestCityAroundLoacationError;
			WelvoLorEngine.Instance.CityManager.OnNoCityAroundMe += _onNearestCityAroundLoacationError;
			WelvoLorEngine.Instance.CityManager.OnGotNearestCity += _onNearestCityAroundLoacationLoaded;
			WelvoLorEngine.Instance.CityManager.GetNearestCity (location.Latitude, location.Longitude);
		}
		private void _onNearestCityAroundLoacationError(object sender, EventArgs e)
		{
			WelvoLorEngine.Instance.CityManager.OnErrorGettingNearestCity -= _onNearestCityAroundLoacationError;
			WelvoLorEngine.Instance.CityManager.OnNoCityAroundMe -= _onNearestCityAroundLoacationError;
			WelvoLorEngine.Instance.CityManager.OnGotNearestCity -= _onNearestCityAroundLoacationLoaded;
			_dataAroundLocationLoading = false;
			_checkLoading();
			if (OnDataAroundLocationResponse != null)
			{
				OnDataAroundLocationResponse(this, new CybebexLocationManagerArgs(){Error = ErrorType.INTERNAL_ERROR });
			}
		}
		private void _onNearestCityAroundLoacationLoaded(object sender, EventArgs e)
		{
			WelvoLorEngine.Instance.CityManager.OnErrorGettingNearestCity -= _onNearestCityAroundLoacationError;
			WelvoLorEngine.Instance.CityManager.OnNoCityAroundMe -= _onNearestCityAroundLoacationError;
			WelvoLorEngine.Instance.CityManager.OnGotNearestCity -= _onNearestCityAroundLoacationLoaded;
			
			// Same exact type test as on the user side: without a GetCityEventArgs the old city is
			// kept.
			if (e.GetType() == typeof(GetCityEventArgs))
			{
				_cityAroundLocation = (e as GetCityEventArgs).City;
			}
			_dataAroundLocationLoading = false;
			_checkLoading();
			
			if (OnDataAroundLocationResponse != null)
			{
				OnDataAroundLocationResponse(this, new CybebexLocationManagerArgs(){Error = ErrorType.NO_ERROR });
			}
		}
		#endregion
		#endregion
		
		
		
		#region Emiters
		/// <summary>
		/// Raises OnSpotDiscovered with the given spot, then OnDataAroundLocationResponse with no
		/// error, just as a finished location load would.
		/// </summary>
		public void SpotChanged(SpotData data)
		{
			if (OnSpotDiscovered != null)
			{
				
				OnSpotDiscovered(this, new CybebexLocationManagerArgs(){Error = ErrorType.NO_ERROR, SpotData = data});
			}
			if (OnDataAroundLocationResponse != null)
			{
				OnDataAroundLocationResponse(this, new CybebexLocationManagerArgs(){Error = ErrorType.NO_ERROR});
			}
		}
		#endregion
	}
}
