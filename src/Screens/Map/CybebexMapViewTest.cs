/*
 * Draws spots as markers, itineraries as polylines and a live run track on a Google map, and
 * answers taps by raising marker-view events or opening a map explorer dialog. Camera requests
 * made before the GoogleMap exists (Center, Bounds, a found location) are kept in fields and
 * replayed by _onReady, which OnMeasure runs once it sees Map non-null while IsReady is false.
 * Overlays are kept in _mapOverlayDictionary, keyed by marker title or by "line_" plus a hash
 * code; OnMarkerClick, RemoveSpot and the explorer dialog read that dictionary. MapBounds is
 * captured in OnMapLoaded; while it is set and interactions are on, markers are put on the map
 * only when they match the current bounds and zoom band. OnDestroy releases the stored state and
 * then the map.
 */
#region using

using System;
using System.Collections.Generic;

using Android.Content;
using Android.Content.Res;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Nostra13.Universalimageloader.Core;
using Com.Nostra13.Universalimageloader.Utils;

using Android.Graphics;

using Cybebex;
using Cybebex.BL;

using Cybebex.Screens.Dialogs;
using Cybebex.Screens.Map;
using Cybebex.Utils;

#endregion

namespace cybebex.screens.Map
{
	/// <summary>
	/// Implements the click and load callbacks itself; _onReady registers this instance with the
	/// map as their listener.
	/// </summary>
	public class CybebexMapViewTest : MapView,
	                                  GoogleMap.IOnMarkerClickListener, 
	                                  GoogleMap.IOnMapClickListener,
	                                  GoogleMap.IOnMapLoadedCallback
	
	{
		/// <summary>
		/// A new finder is created on each ShowLocation call and is disposed after its first
		/// response or in OnDestroy.
		/// </summary>
		private LocationFinder _locationFinder;

		/// <summary>
		/// Rebuilt on every OnRunUpdated call; the previous line is removed from the map first.
		/// </summary>
		private Polyline _runPolyLine;
		private List<LatLng> _runPoints;

		/// <summary>
		/// Keys are marker titles for spots and "line_" plus the overlay hash code for itineraries;
		/// the same instance is handed to the explorer dialog as a weak reference.
		/// </summary>
		private Dictionary<string, MapOverlay> _mapOverlayDictionary;
		/// <summary>
		/// Each bitmap held here is recycled and disposed in OnDestroy.
		/// </summary>
		private Dictionary<string, Bitmap> _bitmapDictionary;
		/// <summary>
		/// Marker views opened by OnMarkerClick, handed to OnMarkerFragmentClear and emptied by
		/// _clearInfoWindows.
		/// </summary>
		private List<MarkerView> _infosMarkerList;

		/// <summary>
		/// When false, taps open the explorer dialog, and AddSpot adds markers without checking
		/// bounds or zoom.
		/// </summary>
		private bool _areInteractionActive = true;
		/// <summary>
		/// When false, a marker tap opens the explorer dialog (unless static) instead of a marker
		/// view.
		/// </summary>
		private bool _allowInfoWindow = true;
		/// <summary>
		/// Set by MakeStatic; while true, taps never open the explorer dialog.
		/// </summary>
		private bool _isDialog = false;

		private bool _animateCameraLocation;
		
		private const float LOCATION_ZOOM = 14f;
		
		/// <summary>
		/// Pending camera moves stored while Map is null; _onReady applies the centre first, then
		/// the bounds, then the position, so the last one present decides the final camera.
		/// </summary>
		private LatLng _initPosition;
		private LatLngBounds.Builder _initBound;
		
		private CameraUpdate _cameraCenterInit;
		
		private List<MapOverlay> _dialogSavedMarkers;
		
		private int _lastFilter;
		
		/// <summary>
		/// Filled by OnMeasure and used as the size for bounds camera updates; both are 0 before
		/// the first measure.
		/// </summary>
		public int MapWidth;
		public int MapHeight;
		public event EventHandler OnMapReady;
		public event EventHandler OnMapLoadedEvent;

		/// <summary>
		/// Last list passed to Bounds, forwarded to the explorer dialog.
		/// </summary>
		private List<GPSPointData> _boundsPoint;

		/// <summary>
		/// OnMarkerFragment carries one new view in fragment; OnMarkerFragmentClear carries the
		/// whole open list in list.
		/// </summary>
		public event EventHandler<MarkerFragmentArgs> OnMarkerFragment;
		public event EventHandler<MarkerFragmentArgs> OnMarkerFragmentClear;

		public class MarkerFragmentArgs : System.EventArgs
		{
			public MarkerView fragment{get;set;}
			public List<MarkerView> list{get;set;}
			
			public MarkerFragmentArgs()
			{}
		}
		
		/// <summary>
		/// Replaces the dictionary by reference, so later AddSpot and AddItinerary calls write into
		/// the caller's dictionary.
		/// </summary>
		public Dictionary<string, MapOverlay> MapOverlayDictionary
		{
			set {
				_mapOverlayDictionary = value;
			}
		}

		/// <summary>
		/// Visible region captured in OnMapLoaded; null before that, which makes AddSpot skip its
		/// bounds and zoom filtering.
		/// </summary>
		public LatLngBounds MapBounds {
			get;
			set;
		}

		public bool IsReady {
			get;
			set;
		}

		/// <summary>
		/// When false, _isInBOunds accepts every position.
		/// </summary>
		public bool UseBounds {
			get;
			set;
		}

		/// <summary>
		/// Must be set for _showExplorerDialog to show anything.
		/// </summary>
		public FragmentManager FragmentManager {
			get;
			set;
		}

		/// <summary>
		/// A Play Services failure in MapsInitializer is only logged; the view is still built and
		/// initialized.
		/// </summary>
		public CybebexMapViewTest(Context context) : base(context)
		{
			try {
				MapsInitializer.Initialize(this.Context);
			}
			catch (Android.Gms.Common.GooglePlayServicesNotAvailableException ex) {
				System.Console.WriteLine("error MapsInitializer " + ex.Message);
			}
			
			Initialize();
		}

		public CybebexMapViewTest(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			try {
				MapsInitializer.Initialize(this.Context);
			}
			catch (Android.Gms.Common.GooglePlayServicesNotAvailableException ex) {
				System.Console.WriteLine("error MapsInitializer " + ex.Message);
			}

			Initialize();
		}

		public CybebexMapViewTest(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			try {
				MapsInitializer.Initialize(this.Context);
			}
			catch (Android.Gms.Common.GooglePlayServicesNotAvailableException ex) {
				System.Console.WriteLine("error MapsInitializer " + ex.Message);
			}
			
			Initialize();
		}
		
		
		private void Initialize()
		{
			_mapOverlayDictionary = new Dictionary<string, MapOverlay>();
			_infosMarkerList = new List<MarkerView>();
			_dialogSavedMarkers = new List<MapOverlay>();

		}
		
		/// <summary>
		/// Records the measured size before _onReady so its bounds update uses the real width and
		/// height; a measure that happens while Map is still null defers _onReady to a later
		/// measure.
		/// </summary>
		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

			this.MapWidth = View.MeasureSpec.GetSize(widthMeasureSpec);
			this.MapHeight = View.MeasureSpec.GetSize(heightMeasureSpec);

			if(!IsReady && Map != null)
			{
				_onReady();
			}
		}
		
		/// <summary>
		/// Each pending update is disposed and cleared after use, so it is applied once.
		/// </summary>
		private void _onReady()
		{	
			//center first
			if(_cameraCenterInit != null)
			{
				Map.MoveCamera(_cameraCenterInit);
				_cameraCenterInit.Dispose();
				_cameraCenterInit = null;
			}
			
			//init bounds
			if(_initBound != null)
			{
				// NewLatLngBounds with 20 px padding fits every included point inside MapWidth by
				// MapHeight.
				Map.MoveCamera(CameraUpdateFactory.NewLatLngBounds(_initBound.Build(), this.MapWidth, this.MapHeight, 20));
				_initBound.Dispose();
				_initBound = null;
			}
			
			//init position
			if(_initPosition != null)
			{
				Map.MoveCamera(CameraUpdateFactory.NewLatLngZoom(_initPosition, LOCATION_ZOOM));
				_initPosition.Dispose();
				_initPosition = null;
			}

			Map.SetOnMapClickListener(this);
			Map.SetOnMapLoadedCallback(this);

			// With interactions removed before the map was ready, the location layer and marker
			// listener stay off, and marker taps get the map's default handling.
			if(_areInteractionActive)
			{
				this.Map.MyLocationEnabled = true;
				
				if(_allowInfoWindow)
				{
					Map.SetOnMarkerClickListener(this);
				}
				
			}
			
			Map.UiSettings.ZoomControlsEnabled = false;
			Map.UiSettings.MyLocationButtonEnabled = false;

			// IsReady blocks further _onReady runs from OnMeasure.
			IsReady = true;
			
			if(OnMapReady != null)
			{
				OnMapReady(this, EventArgs.Empty);
			}
		}

		public void OnMapLoaded()
		{
			// Stores the visible region once loading completes; AddSpot and AddItinerary compare
			// new overlays against it.
			MapBounds = Map.Projection.VisibleRegion.LatLngBounds;
			
			if(OnMapLoadedEvent != null)
			{
				OnMapLoadedEvent(this,EventArgs.Empty);
			}
		}

		/// <summary>
		/// Redraws the whole run track from the engine's temporary run data; with no map or no
		/// points the previous line stays as it is.
		/// </summary>
		public void OnRunUpdated()
		{
			List<GPSPointData> pointsList = WelvoLorEngine.Instance.RunManager.TempRunData;
			
			_lastFilter++;

			if(Map != null && pointsList != null && pointsList.Count > 0)
			{
				using (PolylineOptions rectOptions = new PolylineOptions ()) 
				{
					rectOptions.Geodesic (true);
					rectOptions.InvokeColor (new Android.Graphics.Color (109, 194, 37));
					rectOptions.InvokeWidth (10.0f);
					rectOptions.InvokeZIndex (999.0f);
					
					// The first point only seeds the options; the Points assignment below replaces
					// it with the full list.
					rectOptions.Add (new LatLng (pointsList [0].Latitude, pointsList [0].Longitude));
					
					if (_runPolyLine != null) _runPolyLine.Remove ();
					_runPolyLine = Map.AddPolyline (rectOptions);
					_runPoints = new List<LatLng> ();
					
					for (int i = 0; i < pointsList.Count; i++) {
						_runPoints.Add (new LatLng (pointsList [i].Latitude, pointsList [i].Longitude));
					}
					
					_runPolyLine.Points = _runPoints;
				}
			}
		}

		/// <summary>
		/// Picks the icon in this order: the drawable resource, then the given bitmap, then the
		/// retailer picture, then a generated file icon from getIcon; the title chosen here becomes
		/// the dictionary key and steers OnMarkerClick.
		/// </summary>
		public MapOverlay AddSpot(SpotData spot, int drawable = -1, Bitmap bmp = null, bool justOverlay = false)
		{
			int resource = (drawable != -1) ? drawable : 0;
			
			MarkerOptions options = new MarkerOptions();
			options.SetPosition(new LatLng(spot.Latitude, spot.Longitude));
			options.SetTitle("spot_" + spot.Id);

			if(spot.Title.Contains("city_marker"))
			{
				options.SetTitle("city_marker_" + spot.Id);
			}

			bool notRealSpot = false;
			if(drawable != -1)
			{
				if(drawable == Resource.Drawable.defaultMarker)
				{
					notRealSpot = true;
				}

				if(drawable == Resource.Id.DragMarker){
					options.Draggable(true);
				}
				
				using (BitmapDescriptor icon = BitmapDescriptorFactory.FromResource(resource))
				{
					options.InvokeIcon(icon);
				} 
			}
			else if(bmp != null)
			{
				using (BitmapDescriptor icon = BitmapDescriptorFactory.FromBitmap(bmp))
				{
					options.InvokeIcon(icon);
				} 
				// The caller's bitmap is disposed here and must not be used after the call.
				bmp.Dispose();

				// Next(0,99999) gives 0 to 99998; a repeated key replaces the earlier entry at the
				// Remove and Add below.
				var randKey = new System.Random().Next(0,99999);
				options.SetTitle("citytrail_marker_" + randKey);
			}
			else
			{
				BitmapFactory.Options bitmapOptions = new BitmapFactory.Options();
				bitmapOptions.InJustDecodeBounds = false;
				bitmapOptions.InPreferredConfig = Android.Graphics.Bitmap.Config.Argb8888;
				bitmapOptions.InDither = true;
				if(spot.Type.CompareTo(Cybebex.BL.Constants.SpotType.CybebexRetailer) == 0)
				{
					using (var bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.picto_shop_spot))
					{
						using (BitmapDescriptor icon = BitmapDescriptorFactory.FromBitmap(bitmap))
						{
							options.InvokeIcon(icon);
						}
					}
				}
				else{
					using (var bitmap = BitmapFactory.DecodeFile(getIcon(spot), bitmapOptions))
					{
						using (BitmapDescriptor icon = BitmapDescriptorFactory.FromBitmap(bitmap))
						{
							options.InvokeIcon(icon);
						} 
					}
					}
				}

			MapOverlay overlay;

			// Zoom band of the marker: no drawable (also the bitmap path) gives 0, cityMarker
			// gives 1, any other drawable gives 2; it is matched against ZoomLevel().
			int zoomLevel = 0;
			if(drawable == -1 || drawable == 0)
			{
				zoomLevel = 0;
			}
			else if(drawable == Resource.Drawable.cityMarker)
			{
				zoomLevel = 1;
			}
			else
			{
				zoomLevel = 2;
			}
			
			// With interactions on and MapBounds set, the marker is added only if justOverlay is
			// false, the position is in bounds and the zoom bands match; for example band 1 with a
			// 12 km view is added, band 1 with a 3 km view is not. Otherwise Instance stays null
			// and only the options are kept.
			overlay = new MapOverlay {ZoomLevel = zoomLevel, MarkerOptions = options, Type = MapOverlay.OverlayType.Marker, Data = spot,Instance = ( _areInteractionActive && MapBounds != null) ? ((justOverlay == false && (_isInBOunds(options.Position)) && zoomLevel == this.ZoomLevel()) ? Map.AddMarker(options) : null) : Map.AddMarker(options)};

			// Default-marker spots are also collected for the explorer dialog.
			if(notRealSpot && _dialogSavedMarkers != null)
			{
				_dialogSavedMarkers.Add(overlay);
			}
			
			if(_mapOverlayDictionary != null && spot != null)
			{
				// Removing first lets a repeated title replace the old entry instead of making Add
				// throw.
				_mapOverlayDictionary.Remove(options.Title);
				_mapOverlayDictionary.Add(options.Title, overlay);
			}
			
			return overlay;
		}

		/// <summary>
		/// Measures the diagonal of MapBounds in metres with Location.DistanceTo: under 5000 gives
		/// 0, under 25000 gives 1, else 2. For example a 12000 m diagonal gives 1. Needs MapBounds
		/// set, which AddSpot checks before calling.
		/// </summary>
		public int ZoomLevel()
		{
			Location farLocation = new Location (string.Empty) {Latitude = MapBounds.Northeast.Latitude, Longitude = MapBounds.Northeast.Longitude};
			float distance =  farLocation.DistanceTo (new Location (string.Empty) {Latitude = MapBounds.Southwest.Latitude, Longitude = MapBounds.Southwest.Longitude});

			int level = 0;
			if(distance >= 0 && distance < 5000)
			{
				level = 0;
			}
			else if(distance >= 5000 && distance < 25000)
			{
				level = 1;
			}
			else{
				level = 2;
			}
			
			return level;
		}

		private bool _isInBOunds(LatLng position)
		{
			if((MapBounds != null && MapBounds.Contains(position)) || UseBounds == false)
			{
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Looks up only the "spot_" key, so a spot stored under a city_marker_ or
		/// citytrail_marker_ title is not found; when found, the map marker is removed and the
		/// entry dropped.
		/// </summary>
		public void RemoveSpot(SpotData spot)
		{
			MapOverlay info;
			
			_mapOverlayDictionary.TryGetValue("spot_" + spot.Id, out info);

			if(info != null)
			{
				var marker = (info.Instance as Marker);

				if(marker != null)
				{
					marker.Remove();
					marker.Dispose();
					info.Instance = null;

				}
				marker = null;
				_mapOverlayDictionary.Remove("spot_" + spot.Id);
			}

			info = null;
		}

		/// <summary>
		/// Builds an icon name from status and discovered flag, for example Approved and discovered
		/// gives "marker_blue_ticked", then draws the type picture onto that pin and saves it as a
		/// PNG in the personal folder. An existing file is reused, and the path is returned even
		/// when nothing was written.
		/// </summary>
		private string getIcon(SpotData data)
		{
			string iconName = "marker";
			
			switch(data.Status)
			{
			case Cybebex.BL.Constants.SpotStatus.AddedByUser:
				iconName += "_green";
				break;
				
			case Cybebex.BL.Constants.SpotStatus.Approved:
				iconName += "_blue";
				break;

			case Cybebex.BL.Constants.SpotStatus.Regular:
				iconName += "_black";
				break;
			}

			if(data.IsDiscovered)
			{
				iconName = iconName + "_ticked";
			}
			

			// Appending the drawable id gives each icon name and type picture pair its own file.
			var destName = iconName + SpotUtils.SpotDrawable(data.Type,data.Status,Resources);

			Java.IO.File cacheDir = StorageUtils.GetOwnCacheDirectory(Context, "UniversalImageLoader/Cache");

			var path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
			var sdCardPath = System.IO.Path.Combine(path, destName + ".png");

			if (!System.IO.File.Exists(sdCardPath))
			{

				// The pin drawable is found by name, and the composed bitmap takes the pin's width
				// and height.
				using (var bitmapSource = BitmapFactory.DecodeResource(Resources, Resources.GetIdentifier(iconName, "drawable", "com.lanrelor.welvolor")))
				using (var bitmapResult = Bitmap.CreateBitmap(bitmapSource.Width, bitmapSource.Height, Bitmap.Config.Argb8888))
				using (var bitmapSpot = BitmapFactory.DecodeResource(Resources,SpotUtils.SpotDrawable(data.Type,data.Status,Resources)))
				using (var canvas = new Canvas(bitmapResult))
				{

					var paint = new Paint();
					paint.AntiAlias = false;
					paint.FilterBitmap = false;
					paint.Dither = false;

					canvas.DrawBitmap(bitmapSource, 0, 0, paint);

					// Discovered climb spots draw the picture 5 dp from the left, all others 6.5
					// dp; both sit 2.5 dp down.
					if (data.IsDiscovered && data.Type == Cybebex.BL.Constants.SpotType.Climb)
					{

						canvas.DrawBitmap(bitmapSpot, DisplayUtils.DpToPx(Context, 5d), DisplayUtils.DpToPx(Context, 2.5), paint);
					}

					else
					{

						canvas.DrawBitmap(bitmapSpot, DisplayUtils.DpToPx(Context, 6.5), DisplayUtils.DpToPx(Context, 2.5), paint);
					}

					using (var fos = new System.IO.FileStream(sdCardPath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite))
					{
								 

								if (fos.CanRead && fos.CanWrite)
								{
									// PNG is lossless, so the quality value of 95 has no effect on
									// the output.
									bitmapResult.Compress(Bitmap.CompressFormat.Png, 95, fos);
									fos.Close();
								}

					}

				}

			}

			return sdCardPath;

		}
		
		/// <summary>
		/// Builds a yellow (trailColor) or green polyline and its bounds from the points, skipping
		/// null entries; the overlay is keyed by "line_" plus its hash code.
		/// </summary>
		public MapOverlay AddItinerary(List<GPSPointData> Itinerary, object Data, bool trailColor = true, bool justOverlay = false)
		{
			MapOverlay overlay = null;
			
			PolylineOptions options = new PolylineOptions();
			
			if(trailColor){
				options.InvokeColor(new Android.Graphics.Color(246, 239, 27));
			}else{
				options.InvokeColor(new Android.Graphics.Color(102, 193, 27));
			}

			LatLngBounds.Builder bounds  = new LatLngBounds.Builder();
			
			int indexAfter = Itinerary.Count;
			GPSPointData point = null;
			LatLng coordinates = null;
			
			// Walks the list backwards, so for 3 points it reads indices 2, 1, 0 and the line runs
			// from last to first.
			while(indexAfter-- > 0)
			{
				point = Itinerary[indexAfter];
				
				if(point != null)
				{
					coordinates = new LatLng(Itinerary[indexAfter].Latitude, Itinerary[indexAfter].Longitude);
					
					bounds.Include(coordinates);						
					options.Add(coordinates);
				}
			}
			
			if(Itinerary.Count > 0)
			{
				var bound = bounds.Build();
				
				// The line is added at once when interactions are off, or when SpotUtils.Hittest
				// accepts MapBounds and the line bounds and justOverlay is false; otherwise only
				// the options and bounds are kept.
				overlay = new MapOverlay { PolylineOptions = options, Type = MapOverlay.OverlayType.PolyLine, Data = Data,Instance = (_areInteractionActive == false || (SpotUtils.Hittest(MapBounds,bound) && justOverlay == false)) ? Map.AddPolyline(options) : null , LatLngBounds = bound};
			}
			
			if(_mapOverlayDictionary != null && overlay != null)
			{
				_mapOverlayDictionary.Remove("line_" + overlay.GetHashCode());
				_mapOverlayDictionary.Add("line_" + overlay.GetHashCode(), overlay);
			}
			
			return overlay;
		}
		
		/// <summary>
		/// Two or more points fit the camera to them with 20 px padding; one point centres on it at
		/// LOCATION_ZOOM; an empty list moves nothing. Without a map the builder or position is
		/// kept for _onReady, and the list is always stored for the dialog.
		/// </summary>
		public void Bounds(List<GPSPointData> points)
		{
			if(points.Count > 1)
			{
				LatLngBounds.Builder builder = new LatLngBounds.Builder();
				
				foreach(GPSPointData point in points)
				{
					builder.Include(new LatLng(point.Latitude, point.Longitude));
				}

				if (Map != null) {
					Map.MoveCamera (CameraUpdateFactory.NewLatLngBounds (builder.Build (), MapWidth, MapHeight, 20));
					builder.Dispose ();
					builder = null;
				} else {
					_initBound = builder;
				}
			}
			else if(points.Count > 0)
			{
				if(Map != null)
				{
					Map.MoveCamera(CameraUpdateFactory.NewLatLngZoom(new LatLng(points[0].Latitude, points[0].Longitude), LOCATION_ZOOM));
				}
				else
				{
					_initPosition = new LatLng(points[0].Latitude,points[0].Longitude);
				}
			}

			_boundsPoint = points;
		}

		/// <summary>
		/// Without a map, only the latest request is kept, replacing an earlier one.
		/// </summary>
		public void Center(LatLng position, float zoom = LOCATION_ZOOM)
		{
			if(Map == null)
			{
				_cameraCenterInit = CameraUpdateFactory.NewLatLngZoom(position, zoom);
			}
			else
			{
				Map.MoveCamera(CameraUpdateFactory.NewLatLngZoom(position, zoom));
			}
		}

		/// <summary>
		/// The camera moves when _onLocationFound receives the result, animated or not by the flag
		/// set here.
		/// </summary>
		public void ShowLocation(Context context, bool animate)
		{
			_animateCameraLocation = animate;

			_locationFinder = new LocationFinder();
			_locationFinder.OnLocationResponse += _onLocationFound;
			_locationFinder.Position(context);
		}
		
		/// <summary>
		/// With a map the camera moves right away; without one the location is stored for _onReady
		/// only when the error is NO_ERROR. The finder is disposed in both cases.
		/// </summary>
		private void _onLocationFound(object sender, LocationFinder.LocationFinderArgs e)
		{
			if(Map != null && e != null && e.Location != null)
			{
				if(_animateCameraLocation == false)
				{
					Map.MoveCamera(CameraUpdateFactory.NewLatLngZoom(new LatLng(e.Location.Latitude, e.Location.Longitude), LOCATION_ZOOM));
				}
				else
				{
					Map.AnimateCamera(CameraUpdateFactory.NewLatLngZoom(new LatLng(e.Location.Latitude, e.Location.Longitude), LOCATION_ZOOM));
				}
			}
			else if(e != null && e.Location != null)
			{
				if(e.Error.CompareTo(ErrorType.NO_ERROR) == 0)
				{
					_cameraCenterInit = CameraUpdateFactory.NewLatLngZoom(new LatLng(e.Location.Latitude, e.Location.Longitude), LOCATION_ZOOM);
				}
			}
			
			if(_locationFinder != null)
			{
				_locationFinder.Dispose();
				_locationFinder = null;
			}
		}

		public AppNavigator Navigator {get;set;}
	
		/// <summary>
		/// Reports whether Map exists; assigning a value has no effect.
		/// </summary>
		public bool isMapReady
		{set {} get{return Map != null ? true  : false;}}

		public void MakeStatic()
		{
			_isDialog = true;
		}

		/// <summary>
		/// Before the map exists only the flag changes and _onReady applies it; afterwards gestures
		/// and the location layer are turned off, and the marker listener stays registered so
		/// OnMarkerClick can open the explorer dialog.
		/// </summary>
		public void RemoveInteraction()
		{
			if(Map == null)
			{
				_areInteractionActive = false;
			}
			else
			{
				_areInteractionActive = false;
				this.Map.MyLocationEnabled = false;
				this.Map.UiSettings.SetAllGesturesEnabled(false);
				Map.SetOnMarkerClickListener(this);
				_allowInfoWindow = false;
			}
		}
		
		/// <summary>
		/// Errors from Map.Clear are swallowed, and the overlay dictionary and run line fields keep
		/// their entries.
		/// </summary>
		public void Clear()
		{
			if(Map == null)
			{
				return;
			}

			try
			{
				Map.Clear();
			}
			catch(Exception)
			{}
		}
		
		/// <summary>
		/// A tap on empty map closes marker views when interactive; otherwise it opens the explorer
		/// dialog unless the view is static.
		/// </summary>
		public void OnMapClick(LatLng p0)
		{
			if(_areInteractionActive)
			{
				_clearInfoWindows();
			}
			else if(_isDialog == false)
			{
				_showExplorerDialog();
			}
		}

		/// <summary>
		/// Passes the current camera target and zoom, the bounds points, the saved default markers
		/// and a weak reference to the overlay dictionary.
		/// </summary>
		private void _showExplorerDialog()
		{
			if(FragmentManager != null)
			{
				MapExplorerDialog dialog = new MapExplorerDialog();
				dialog.CameraLatitude = Map.CameraPosition.Target.Latitude;
				dialog.CameraLongitude = Map.CameraPosition.Target.Longitude;
				dialog.CameraZoom = Map.CameraPosition.Zoom;
				dialog.Bounds = _boundsPoint;
				dialog.MarkerList = _dialogSavedMarkers;
				dialog.MarkersDictionary = new WeakReference(_mapOverlayDictionary);

				FragmentTransaction ft = FragmentManager.BeginTransaction();
				dialog.Show(ft, "map_position_fragment");
			}
		}
		
		/// <summary>
		/// Handlers get the same list instance that is emptied right after they return, so they
		/// must copy it to keep it.
		/// </summary>
		public void _clearInfoWindows()
		{
			if(_infosMarkerList != null && _infosMarkerList.Count > 0)
			{
				if(OnMarkerFragmentClear != null)
				{
					OnMarkerFragmentClear(this, new MarkerFragmentArgs{list = _infosMarkerList});
				}
				
				_infosMarkerList.Clear();
			}
		}

		/// <summary>
		/// Always returns true, so the map's own marker click handling never runs. City and
		/// city-trail markers zoom the camera to them over 1500 ms; other titled markers found in
		/// the dictionary get a new MarkerView.
		/// </summary>
		public bool OnMarkerClick(Marker marker)
		{
			if(!_allowInfoWindow)
			{
				if(_isDialog == false)
				{
					_showExplorerDialog();
				}
				
				return true;
			}
			
			if(_areInteractionActive == false && _isDialog == false)
			{
				_showExplorerDialog();
				return true;
			}
			
			_clearInfoWindows();

			if(marker.Title.Contains("city_marker"))
			{
				var pos = marker.Position;

				Map.AnimateCamera(CameraUpdateFactory.NewLatLngZoom(pos,LOCATION_ZOOM),1500,null);

			}
			else if(marker.Title.Contains("citytrail_marker"))
			{
				var pos = marker.Position;
				Map.AnimateCamera(CameraUpdateFactory.NewLatLngZoom(pos,LOCATION_ZOOM),1500,null);
			}
			else if(marker.Title != string.Empty)
			{
				MapOverlay overlayData = null;
				
				if(_mapOverlayDictionary.TryGetValue(marker.Title, out overlayData))
				{
					// The last argument is true unless the view is static.
					MarkerView markerView = new MarkerView(Context,Map, marker, overlayData, _isDialog == false ? true :false);

					if(OnMarkerFragment != null)
					{
						OnMarkerFragment(this, new MarkerFragmentArgs{fragment = markerView});
					}

					_infosMarkerList.Add(markerView);
				}
			}
			
			return true;
		}

		public bool AllowInfoWindow
		{
			set { _allowInfoWindow = value; }
		}
		
		/// <summary>
		/// Declared with new, so this runs only when called through this type; it also closes open
		/// marker views.
		/// </summary>
		public new void OnPause()
		{
			base.OnPause();
			
			_clearInfoWindows();
		}
		
		/// <summary>
		/// Detaches the events, disposes pending camera objects, the finder and the run line, drops
		/// the overlay instances, then clears the map and its listeners before base.OnDestroy. The
		/// collections are null afterwards.
		/// </summary>
		public new void OnDestroy()
		{
			OnMapReady = null;
			OnMapLoadedEvent = null;

			if(_bitmapDictionary != null)
			{
				foreach(KeyValuePair<string, Bitmap> item in _bitmapDictionary)
				{
					var bitmap = item.Value;
					bitmap.Recycle();
					bitmap.Dispose();

					bitmap = null;
				}
				
				_bitmapDictionary.Clear();
				_bitmapDictionary = null;
			}

			if(_cameraCenterInit != null)
			{
				_cameraCenterInit.Dispose();
				_cameraCenterInit = null;
			}
			
			if(_initPosition != null)
			{
				_initPosition.Dispose();
				_initPosition = null;
			}
			
			if(_initBound != null)
			{
				_initBound.Dispose();
				_initBound = null;
			}

			if(_locationFinder != null)
			{
				_locationFinder.Dispose();
				_locationFinder = null;
			}

			if(_runPoints != null)
			{
				_runPoints.Clear();
				_runPoints = null;
			}

			if(_runPolyLine != null)
			{
				_runPolyLine.Remove();
				_runPolyLine.Dispose();
				_runPolyLine = null;
			}

			if(_infosMarkerList != null)
			{
				_infosMarkerList.Clear();
				_infosMarkerList = null;
			}

			if(_mapOverlayDictionary != null)
			{
				foreach(KeyValuePair<string, MapOverlay> item in _mapOverlayDictionary)
				{
					var overlay = item.Value;

					if(overlay != null)
					{
						overlay.Instance = null; 
						overlay = null;
					}
				}
				
				_mapOverlayDictionary.Clear();
				_mapOverlayDictionary = null;
			}

			if(Map != null)
			{
				this.Map.Clear();
				this.Map.MyLocationEnabled = false;
				this.Map.SetOnMarkerClickListener(null);
				this.Map.SetOnMapClickListener(null);
				this.Map.SetOnCameraChangeListener(null);
				this.Map.Dispose();
			}

			if(_dialogSavedMarkers != null)
			{
				_dialogSavedMarkers.Clear();
				_dialogSavedMarkers = null;
			}

			FragmentManager = null;

			GC.Collect();
			
			base.OnDestroy ();
		}
	}
}
