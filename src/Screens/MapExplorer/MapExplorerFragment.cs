using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Net;
using Android.Graphics;
using Android.Widget;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Locations;

using Cybebex.BL;
using Cybebex.Tools;
using Cybebex.Utils;
using Cybebex.Screens.Run;

using cybebex.screens.Map;

namespace Cybebex.Screens.MapExplorer
{
	/// <summary>
	/// Fragment corresponding to the map explorer.
	/// </summary>
	public class MapExplorerFragment : ACybebexScreen, GoogleMap.IOnCameraChangeListener
	{
		/// <summary>
		/// The manager of the Markers and PolyLines.
		/// </summary>
		private OverlayManager _overlayManager;
		
		/// <summary>
		/// The id of the trail to show. -1 if no trail has to be loaded.
		/// </summary>
		int _trailID = -1;
		
		/// <summary>
		/// A constant defining the explore map path.
		/// </summary>
		public const string EXPLORER_MAP = "explorer_map";
		
		/// <summary>
		/// A constant defining the running map path.
		/// </summary>
		public const string RUNNING_MAP = "running_map";
		
		/// <summary>
		/// A constant defining the detail trail map path.
		/// </summary>
		public const string DETAIL_TRAIL_MAP = "detail_trail_map";
		
		/// <summary>
		/// The map.
		/// </summary>
		CybebexMapViewTest _map = null;
		
		/// <summary>
		/// The options bar that appears when the user press the filter button.
		/// </summary>
		RunningOptionsLayout _optionsBar;
		
		/// <summary>
		/// The filter button.
		/// </summary>
		View _filterButton = null;
		
		/// <summary>
		/// The add spot button.
		/// </summary>
		View _addSpotButton = null;
		
		/// <summary>
		/// The locate button.
		/// </summary>
		View _localizeButton = null;
		
		/// <summary>
		/// Indicates if the map is beeing loaded for the first time.
		/// </summary>
		bool _isFirstTime = true;
		
		/// <summary>
		/// The last gps data center.
		/// </summary>
		GPSPointData _lastGPSDataCenter = null;
		
		/// <summary>
		/// The loading screen.
		/// </summary>
		LoadingScreen _loadingScreen;
		
		/// <summary>
		/// The location finder.
		/// </summary>
		LocationFinder _locFinder;
		
		/// <summary>
		/// Called when the fragment is created.
		/// </summary>
		/// <param name="savedInstanceState">a null value.</param>
		public override void OnCreate(Android.OS.Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			_path = "map_explorer";
		}
		
		/// <summary>
		/// Called when the view is created.
		/// </summary>
		/// <param name="inflater">The view inflater.</param>
		/// <param name="container">The container.</param>
		/// <param name="savedInstanceState">A null parameter.</param>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate (Resource.Layout.mapexpand_layout, null);
			
			// Does nothing while Menu is null. It is applied again from OnHiddenChanged and
			// NavigatorUpdate.
			setMenuItems ();
			
			_loadingScreen = view.FindViewById<LoadingScreen>(Resource.Id.loadingScreen);
			_loadingScreen.FindViewById<TextView>(Resource.Id.loadingtext).Text = TranslationManager.GetTranslation("global-loading", "Loading. Please wait.");
			
            ((CybebexMapViewTest)view.FindViewById(Resource.Id.map)).OnCreate (null);
			
			return view;
		}
		
		/// <summary>
		/// Called when the view is created.
		/// </summary>
		/// <param name="view">The value created.</param>
		/// <param name="savedInstanceState">An empty parameter.</param>
		public override void OnViewCreated (View view, Bundle savedInstanceState)
		{
			base.OnViewCreated (view, savedInstanceState);
			
			FontManager.applyFonts(view);
			
			// View is the root returned by OnCreateView, available from here on.
			_optionsBar = View.FindViewById<RunningOptionsLayout>(Resource.Id.OptionsBar); 
			
			_filterButton = View.FindViewById (Resource.Id.filterButton1);
			_filterButton.Click += _onFilterClick;
			
			_addSpotButton = View.FindViewById(Resource.Id.addSpotButton);
			_addSpotButton.Click += _addSpotClick;
			
			_localizeButton = View.FindViewById(Resource.Id.locationButton);
			_localizeButton.Click += _onLocationClick;
			
			_map = (CybebexMapViewTest)View.FindViewById(Resource.Id.map);
			_map.FragmentManager = this.FragmentManager;
			// The overlay manager is created only when the map has loaded. Until then camera
			// changes are dropped in OnCameraChange.
			_map.OnMapLoadedEvent += new EventHandler(_onMapLoaded);
			// If the map is already ready, its ready event will not be raised for this subscriber,
			// so the handler is called directly.
			if (_map.IsReady)
			{
				//Just Trigger OnMapReady
				_onMapReady(_map, EventArgs.Empty);
			}
			else
			{
				_map.OnMapReady += _onMapReady; 
			}
			
		}
		
		/// <summary>
		/// Called when low memory.
		/// </summary>
        public override void OnLowMemory()
        {
            base.OnLowMemory ();
            
            if(_map != null)
            	_map.OnLowMemory ();
        }
		
		/// <summary>
		/// Called when the fragment goes on pause.
		/// </summary>
		public override void OnPause ()
		{
			base.OnPause ();
			
			if(_map != null)
				_map.OnPause ();
		}
		
		/// <summary>
		/// Called when the fragment is resumed.
		/// </summary>
		public override void OnResume ()
		{
			base.OnResume ();

			if(_map != null)
			{
				_map.OnResume ();
				
			}
			
			// _overlayManager exists only after the map has loaded, so earlier resumes refresh
			// nothing.
			if(_overlayManager != null)
				_overlayManager.UpdateMarkerVisibility();
		}
		
		/// <summary>
		/// Called when the user press the filter button.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">An empty parameter.</param>
		void _onFilterClick (object sender, EventArgs e)
		{
			_optionsBar.Close();
			
			FiltersDialog dialog = new FiltersDialog ();
			// The dialog writes filters and map type straight into this shared session object.
			dialog.SessionData = this.AppSessionData;
			
			Android.Support.V4.App.FragmentTransaction ft = this.FragmentManager.BeginTransaction();
			dialog.Show(ft, "filters_dialog");
		}
		
		/// <summary>
		/// Called when the user press on the add spot button.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">An empty parameter.</param>
		private void _addSpotClick (object sender, EventArgs e)
	    {
	    	_optionsBar.Close ();
			Navigator.SetCapture();
			Navigator.SetURL("root/main_activity/add_poi/choose_type", false);
	    }
	    
		/// <summary>
		/// Called when the user press on the maps location button.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">An empty parameter.</param>
		private void _onLocationClick (object sender, EventArgs e)
        {
        	_optionsBar.Close ();
			_map.ShowLocation (Activity, true);
        }
		
		
		/// <summary>
		/// Called when the map is ready.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">An empty parameter.</param>
		void _onMapReady (object sender, EventArgs e)
		{

			// Removing first keeps repeated calls from stacking duplicate handlers on the
			// singleton. Removing a handler that is not attached has no effect.
			CybebexLocationManager.Instance.OnDataLoading -= _onDataLoading;
			CybebexLocationManager.Instance.OnDataLoaded -= _onDataLoaded;
			CybebexLocationManager.Instance.OnDataLoading += _onDataLoading;
			CybebexLocationManager.Instance.OnDataLoaded += _onDataLoaded;
			
			// One-shot: later ready events are ignored.
			_map.OnMapReady -= _onMapReady;
            _map.OnMarkerFragment += new EventHandler<CybebexMapViewTest.MarkerFragmentArgs>(_onMarkerFramgent);
            _map.OnMarkerFragmentClear += new EventHandler<CybebexMapViewTest.MarkerFragmentArgs>(_onMarkerFramgentClear);
			
			// This fragment implements the camera listener and forwards each change to the overlay
			// manager.
			_map.Map.SetOnCameraChangeListener (this);
			
		}

		private void _onMapLoaded(object sender, EventArgs e){


			_overlayManager = new OverlayManager ();
			_overlayManager.AppSessionData = this.AppSessionData;
			_overlayManager.init(_map, true);
			_overlayManager.OnCameraChange(_map.Map.CameraPosition); // the first camera change came before the manager


		}
		
		private void _onMarkerFramgent (object sender, CybebexMapViewTest.MarkerFragmentArgs e)
        {
            View.FindViewById<FrameLayout>(Resource.Id.infowindow_layout).AddView(e.fragment);
        }
        
        private void _onMarkerFramgentClear (object sender, CybebexMapViewTest.MarkerFragmentArgs e)
        {
        	// Remove every info window view, then empty the list so the same views are not removed
        	// twice.
        	for(int i = 0; i < e.list.Count; i++)
        		View.FindViewById<FrameLayout>(Resource.Id.infowindow_layout).RemoveView (e.list[i]);
        	
        	e.list.Clear();
        }
        
        void _onDataLoading (object sender, CybebexLocationManager.CybebexLocationManagerArgs e)
        {
        	// Posted to the main looper because views may only be changed on the UI thread.
        	using (Handler h = new Handler (Looper.MainLooper))
        	{
        		h.Post (new Action (() => 
    			{
    				_loadingScreen.Show();
    			}));
        	}
        }
        
        void _onDataLoaded (object sender, CybebexLocationManager.CybebexLocationManagerArgs e)
        {
        	if(_loadingScreen != null)
			{
				using (Handler h = new Handler (Looper.MainLooper))
				{
	        		h.Post (new Action (() => 
    				{
    					_loadingScreen.Hide();
    				}));
				}
			}
			
        }
		
		/// <summary>
		/// Called when the navigator has to go back to this fragment.
		/// </summary>
		/// <param name="data">A NavigatorData model corresponding to the command.</param>
		protected override void NavigatorUpdate (AppNavigatorData data)
		{
			
			// Markers take precedence. Next comes a trail in RunActivity, then a single location
			// check in RunActivity, and otherwise the city bounds.
			if(data.Params != null && data.Params.Count() > 0)
			{
				// Params[0] is a '|' separated list of "lat;lng" pairs. For example
				// "48.85;2.35|48.86;2.36" gives two points. Entries that do not split into exactly
				// two parts are skipped.
				string[] markers = ((string)data.Params[0]).Split(new char[]{'|'});
				
				List<GPSPointData> points = new List<GPSPointData>();
				foreach(string incMarker in markers)
				{
					string[] coords = incMarker.Split (new char[]{';'});
					
					if(coords.Count () == 2)
					{
						points.Add (new GPSPointData()
	                    {
	                        Latitude = Convert.ToDouble (coords [0]),
	                        Longitude = Convert.ToDouble (coords [1])
	                    });
					}
				}
				_map.Bounds (points);
			}
			else if(this.Activity.GetType () == typeof(RunActivity) && ((RunActivity)Activity).TrailID != -1) //if no marker is specified, show trail
			{
				_loadTrailData (((RunActivity)Activity).TrailID);
				_optionsBar.Visibility = ViewStates.Gone;	 
			}
			else if(this.Activity.GetType () == typeof(RunActivity))
			{
				if (_isFirstTime)
				{
					_isFirstTime = false;
					_checkFirstLocation ();
				}
				_optionsBar.Visibility = ViewStates.Gone;
			}
			else
			{
				//Add markers
				if(AppSessionData.CURRENT_CITY != null)
				{
					// The camera is refitted only when the city latitude differs from the last
					// centre. Returning with the same city keeps the user's camera.
					if(_lastGPSDataCenter == null || _lastGPSDataCenter.Latitude != AppSessionData.CURRENT_CITY.Lat)
					{
						_map._clearInfoWindows();
						
						List<GPSPointData> points = new List<GPSPointData>();
						_lastGPSDataCenter = new GPSPointData() {
	                        Latitude = AppSessionData.CURRENT_CITY.Lat,
	                        Longitude = AppSessionData.CURRENT_CITY.Lng
	                    };
	                    // Four points at the city Radius on the four quarter-turn bearings.
	                    // Together with the centre, their bounds frame a box 2 × Radius wide.
	                    GPSPointData top = RunUtils.DestinationTo(_lastGPSDataCenter, 0, AppSessionData.CURRENT_CITY.Radius);
	                    GPSPointData right = RunUtils.DestinationTo(_lastGPSDataCenter, Math.PI/2, AppSessionData.CURRENT_CITY.Radius);
	                    GPSPointData bottom = RunUtils.DestinationTo(_lastGPSDataCenter, Math.PI, AppSessionData.CURRENT_CITY.Radius);
	                    GPSPointData left = RunUtils.DestinationTo(_lastGPSDataCenter, 3 * Math.PI/2, AppSessionData.CURRENT_CITY.Radius);
						points.Add (_lastGPSDataCenter);
	                    points.Add (top);
	                    points.Add (right);
	                    points.Add (bottom);
						points.Add (left);
						
						_map.Bounds (points);
					}
				}
			}
			
			Cybebex.SAL.Responses.User user = WelvoLorEngine.Instance.UserManager.User;
			// The add-spot button is shown only when the status is neither Beginner nor UnLogged.
			bool isResponder = user.Status.CompareTo (Cybebex.BL.Constants.UserStatus.Beginner) != 0 &&
				user.Status.CompareTo (Cybebex.BL.Constants.UserStatus.UnLogged) != 0;
			
			_addSpotButton.Visibility = isResponder ? ViewStates.Visible : ViewStates.Gone;
			
			// Menu items are reapplied only when hosted by MainActivity.
			if (this.Activity.GetType () == typeof(MainActivity))
			{
				setMenuItems ();
			}
		}
		
		/// <summary>
		/// Checks the first location of the user.
		/// </summary>
		private void _checkFirstLocation ()
		{
			// Runs only on the first RunActivity update without a trail. The finder is released in
			// OnDestroy.
			_locFinder = new LocationFinder ();
			_locFinder.OnLocationResponse += _onFirstLocationResponse;
			_locFinder.Position (this.Activity);
		}
		
		/// <summary>
		/// Raises the first location response event.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The value retrieved.</param>
		void _onFirstLocationResponse (object sender, LocationFinder.LocationFinderArgs e)
		{
			// A fresh fix also replaces LastKownLocation. Without a fix the stored location is
			// used. With neither, the camera stays as it is.
			GPSPointData location = null;
			if(e.Location != null)
			{
				location = new GPSPointData(){
					Latitude = e.Location.Latitude,
					Longitude = e.Location.Longitude
				};
				
				AppSessionData.LastKownLocation = new Location(""){
						Latitude = e.Location.Latitude,
						Longitude = e.Location.Longitude
				};
			}
			else if(AppSessionData.LastKownLocation != null)
			{
				location = new GPSPointData(){
					Latitude = AppSessionData.LastKownLocation.Latitude,
					Longitude = AppSessionData.LastKownLocation.Longitude
				};
			}
			
			if(location != null)
			{
				// Same framing as the city bounds, with a fixed distance of 500 passed to
				// DestinationTo.
				GPSPointData top = RunUtils.DestinationTo(location, 0, 500);
                GPSPointData right = RunUtils.DestinationTo(location, Math.PI / 2, 500);
                GPSPointData bottom = RunUtils.DestinationTo(location, Math.PI, 500);
                GPSPointData left = RunUtils.DestinationTo(location, 3 * Math.PI / 2, 500);
                
                /* Set the bounds */
                var points = new List<GPSPointData>();
                points.Add(location);
                points.Add(top);
                points.Add(right);
                points.Add(bottom);
                points.Add(left);
                
                using (Handler h = new Handler (Looper.MainLooper))
				{
	        		h.Post (new Action (() => 
    				{
		                // Camera moves must happen on the UI thread.
		                _map.Bounds (points);
	    			}));
				}
			}
		}
		
		
		/// <summary>
		/// Update the text label for this screen's title, knowing that translations might have been updated
		/// since last call.
		/// </summary>
		protected override void _updateTranslations ()
		{
			// The title is reset only after a language change, and only once the menu exists.
			if(_languageChanged && Menu != null)
			{
				Menu.SetPageTitle (TranslationManager.GetTranslation ("explore-title", "Explore map"));
			}
		}
		
		/// <summary>
		/// Loads the trail data.
		/// </summary>
		/// <param name="trailID">The trails's id.</param>
		void _loadTrailData (int trailID)
		{
			// Subscribed for each request and removed on the first response, error or not, so each
			// request draws at most once.
			this.AppSessionData.OnTrailResponse += new EventHandler<AppSessionData.AppSessionArgs>(_onTrailResponse);
			this.AppSessionData.Trail(trailID);
			
		}
		
		/// <summary>
		/// Raises the trail response event.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The value retrieved.</param>
		void _onTrailResponse (object sender, AppSessionData.AppSessionArgs e)
		{
			this.AppSessionData.OnTrailResponse -= _onTrailResponse;
			// _map is null after OnDestroy, so a late response draws nothing.
			if(e.Error.CompareTo (ErrorType.NO_ERROR) == 0 && _map != null)
			{
				using (Handler h = new Handler (Looper.MainLooper))
				{
	        		h.Post (new Action (() => 
    				{
						// Itinerary first, then its spots, then fit the camera to the itinerary.
						_map.AddItinerary(e.Trail.Itinerary, e.Trail, true);
						foreach(SpotData incSpot in e.Trail.Spots)
						{
							_map.AddSpot(incSpot);
						}
						
						_map.Bounds(e.Trail.Itinerary);
    				}));
				}
			}
		}
		
		/// <summary>
		/// Raises the run updated event.
		/// </summary>
		public void OnRunUpdated()
		{
			if(_map != null)
			{
				using (Handler h = new Handler (Looper.MainLooper))
				{
	        		h.Post (new Action (() => 
    				{
						_map.OnRunUpdated ();
    				}));
				}
			}
		}
		
		/// <summary>
		/// Raises the camera change event.
		/// </summary>
		/// <param name="p0">The camera position.</param>
		public void OnCameraChange (CameraPosition p0)
		{
			// Changes arriving before the map has loaded are dropped. _onMapLoaded replays the
			// current position.
			if(_overlayManager != null)
				_overlayManager.OnCameraChange (p0);
		}
		
		/// <summary>
		/// Releases allocated resources.
		/// </summary>
		public override void OnDestroy()
        {
            // Handlers on long-lived objects, such as the location manager singleton and the
            // session, are removed so they no longer reach this fragment.
            base.OnDestroy ();

            if (_map != null)
            {
            	_map.OnDestroy ();
                _map.OnMapReady -= _onMapReady;
	            _map.OnMapLoadedEvent -= _onMapLoaded;
                _map.OnMarkerFragment -= _onMarkerFramgent;
                _map.OnMarkerFragmentClear -= _onMarkerFramgentClear;
                _map = null;
            }
		
			if(_locFinder != null)
			{
				_locFinder.OnLocationResponse -= _onFirstLocationResponse;
				_locFinder.Dispose();
				_locFinder = null;
			}
			
			CybebexLocationManager.Instance.OnDataLoading -= _onDataLoading;
			CybebexLocationManager.Instance.OnDataLoaded -= _onDataLoaded;
           
           	if(_overlayManager != null)
           	{
           		_overlayManager.OnDestroy ();
           		_overlayManager.Dispose();
				_overlayManager = null;
           	}
						
			if(_localizeButton != null)
			{
				_localizeButton.Click -= _onLocationClick;
				_localizeButton.Dispose ();
				_localizeButton = null;
			}
			
			if(_addSpotButton != null)
			{
				_addSpotButton.Click -= _addSpotClick;
				_addSpotButton.Dispose ();
				_addSpotButton = null;
			}
			
			if(_filterButton != null)
			{
				_filterButton.Click -= _onFilterClick;
				_filterButton.Dispose ();
				_filterButton = null;
			}
			
			if(_loadingScreen != null)
			{
				_loadingScreen.Dispose ();
				_loadingScreen = null;
			}

			this.AppSessionData = null;
			this.Navigator = null;
			_lastGPSDataCenter = null;
			
			GC.Collect ();
        } 
        
        /// <summary>
        /// Shows the current location of the user.
        /// </summary>
        public void showCurrentLocation() {
        	if(_map != null)
				_map.ShowLocation (this.Activity, true);
		}
		
		/// <summary>
		/// Mthod called when the fragment is hidden or shown.
		/// </summary>
		/// <param name="hidden">Indicates if it's hidden or shown.</param>
		public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);
            setMenuItems();
        }
        
        /// <summary>
        /// Sets all the menu items.
        /// </summary>
        private void setMenuItems()
        {
        	// Menu can be null before the fragment is attached to its host.
        	if (this.Menu!= null)
        	{
        		this.Menu.LeftAction ("menu");
            	this.Menu.RightAction ("city");
         	}
        }
        
        /// <summary>
        /// Gets or sets the trail identifier.
        /// </summary>
        /// <value>The trail identifier.</value>
        public int TrailID
        {
        	get{return _trailID;}
        	set{_trailID = value;}
        }

	}
}
