/*
 * Extends MapView to wrap the Map object with helpers for markers, itineraries and the camera, and
 * turns marker and map taps into info-window views. Camera requests made before Map exists
 * (Center, Bounds, a found location) are stored in _cameraCenterInit, _initBound or _initPosition.
 * _onReady replays them; it runs from OnMeasure the first time Map is non-null while IsReady is
 * false, then wires the click listeners and raises OnMapReady. Markers and polylines are stored as
 * MapOverlay entries in _mapOverlayDictionary, and OnMarkerClick looks them up by marker title to
 * build a MarkerView handed out through OnMarkerFragment. The collections are created in
 * OnAttachedToWindow and released in OnDetachedFromWindow.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using Cybebex.BL;
using Cybebex;
using System.Collections.Concurrent;
using Java.IO;
using Cybebex.Utils;
using cybebex.screens.Map;
using Cybebex.BL.Constants;
using Cybebex.Screens.Map;

namespace cybebex.screens.Map
{
	public class CybebexMapView : MapView, GoogleMap.IOnMarkerClickListener, GoogleMap.IOnMapClickListener
	{
		public CybebexMapView (Context context) : base (context)
		{
		}

		public CybebexMapView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public CybebexMapView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs,defStyle)
		{
		}

		#region Properties

		public event EventHandler OnMapReady;
		public event EventHandler<MarkerFragmentArgs> OnMarkerFragment;
		public event EventHandler<MarkerFragmentArgs> OnMarkerFragmentClear;

		/// <summary>
		/// Non-null only while a request started by ShowLocation is pending. It is disposed in
		/// _onLocationFound.
		/// </summary>
		private LocationFinder _locationFinder;

		public AppNavigator Navigator { get; set; }
		
		private Polyline _runPolyLine;
		private List<LatLng> _runPoints;

		/// <summary>
		/// Markers are keyed by spot title and itineraries by 'line_' plus their point count.
		/// Adding with an existing key replaces the entry.
		/// </summary>
		private Dictionary<String, MapOverlay> _mapOverlayDictionary;
		private Dictionary<String, Bitmap> _bitmapDictionary;

		/// <summary>
		/// Holds the MarkerViews opened by marker clicks, so _clearInfoWindows can hand them back
		/// through OnMarkerFragmentClear.
		/// </summary>
		private List<MarkerView> _infosMarkerList;

		/// <summary>
		/// Set by MakeStatic. MarkerViews created while it is true get false as their last
		/// constructor argument, and true otherwise.
		/// </summary>
		private Boolean _isDialog = false;
		private Boolean _animateCameraLocation = false;

		private const float LOCATION_ZOOM = 14;
		
		/// <summary>
		/// These pending camera moves are recorded while Map is null. _onReady applies them in the
		/// order center, bounds, position, so if several are set the position is applied last and
		/// decides the final view.
		/// </summary>
		private LatLng _initPosition;
		private LatLngBounds.Builder _initBound;
		private CameraUpdate _cameraCenterInit;

		private List<MapOverlay> _dialogSavedMarkers;

		private int[] _viewCoordinates = new int[2];

		/// <summary>
		/// Used as the viewport size for bounds camera updates. They hold 1 until the first
		/// OnMeasure stores the measured pixel size.
		/// </summary>
		public int MapWidth = 1; 
		public int MapHeight = 1; 

		/// <summary>
		/// Both flags are read in _onReady. Interaction enables the my-location layer, and together
		/// with _allowInfoWindow it enables the marker click listener.
		/// </summary>
		private Boolean _areInteractionActive = true;
		private Boolean _allowInfoWindow = true;
		
		public Dictionary<String,MapOverlay> MapOverlayDictionary{ set { _mapOverlayDictionary = value; } }

		private List<GPSPointData> _boundsPoint;
		/// <summary>
		/// When UseBounds is true, AddSpot adds a marker that has a drawable only if MapBounds
		/// contains its position. When UseBounds is false, every marker is added.
		/// </summary>
		public LatLngBounds MapBounds { get; set; }
		public bool IsReady { get; set; }
		public bool UseBounds { get; set; }

		/// <summary>
		/// Reports whether Map exists; the setter ignores its value.
		/// </summary>
		public bool isMapReady { 
			get {
				return Map != null;
			} set {}
		}

		#endregion
		#region Area Dimetsion

		/// <summary>
		/// Measuring serves as the readiness signal. The size is known by then, for example an
		/// exact 1080 px width spec gives MapWidth 1080, and Map may now be available.
		/// </summary>
		protected override void OnMeasure (int widthMeasureSpec, int heightMeasureSpec)
		{
			base.OnMeasure (widthMeasureSpec, heightMeasureSpec);

			MapWidth = MeasureSpec.GetSize (widthMeasureSpec);
			MapHeight = MeasureSpec.GetSize (heightMeasureSpec);

			if (!IsReady && Map != null) {
				IsReady = true;
				_onReady ();
			}
		}
		#endregion
		#region Attach/Detach

		protected override void OnAttachedToWindow ()
		{
			base.OnAttachedToWindow ();

			// The collections are recreated on each attach. This replaces any dictionary passed
			// through MapOverlayDictionary before attachment.
			_mapOverlayDictionary = new Dictionary<String, MapOverlay> ();
			_infosMarkerList = new List<MarkerView> ();
			_dialogSavedMarkers = new List<MapOverlay> ();
		}

		protected override void OnDetachedFromWindow ()
		{
			base.OnDetachedFromWindow ();

			// Clearing the event drops every subscriber, so it must be resubscribed after a new
			// attach.
			OnMapReady = null;

			if (_bitmapDictionary != null) {
				foreach (KeyValuePair<string, Bitmap> keyValue in _bitmapDictionary) {
					Bitmap bmp = keyValue.Value;
					bmp.Recycle();
					bmp.Dispose ();
					bmp = null;
				}
				
				_bitmapDictionary.Clear ();
				_bitmapDictionary = null;
			}
			
			if (_cameraCenterInit != null) {
				_cameraCenterInit.Dispose ();
				_cameraCenterInit = null;
			}
			
			if (_initPosition != null) {
				_initPosition.Dispose ();
				_initPosition = null;
			}
			
			if (_initBound != null) {
				_initBound.Dispose ();
				_initBound = null;
			}
			
			if (_locationFinder != null) {
				_locationFinder.Dispose ();
				_locationFinder = null;
			}

			if (_runPoints != null) {
				_runPoints.Clear ();
				_runPoints = null;
			}

			if (_runPolyLine != null) {
				_runPolyLine.Remove ();
				_runPolyLine.Dispose ();
				_runPolyLine = null;
			}
			
			if (_infosMarkerList != null) {
				_infosMarkerList.Clear ();
				_infosMarkerList = null;
			}
			
			// Only the overlays' Instance references are cleared here. The markers and lines
			// themselves are removed by Map.Clear below.
			if (_mapOverlayDictionary != null) {
				foreach (KeyValuePair<string, MapOverlay> keyValue in _mapOverlayDictionary) {
					MapOverlay mapOverlay = keyValue.Value;
					
					if (mapOverlay != null) {
						mapOverlay.Instance = null;
						mapOverlay = null;
					}
				}
				
				_mapOverlayDictionary.Clear ();
				_mapOverlayDictionary = null;
			}

			if (Map != null) {
				Map.Clear ();

				Map.MyLocationEnabled = false;
				Map.SetOnMarkerClickListener(null);
				Map.SetOnMapClickListener(null);
				Map.SetOnCameraChangeListener(null);
				Map.Dispose();
			}

			System.GC.Collect();
		}
		#endregion
		#region Events

		/// <summary>
		/// OnMarkerFragmentClear receives the live list, which is cleared right after the event.
		/// Subscribers must read or copy it during the call.
		/// </summary>
		public void _clearInfoWindows ()
		{
			if (_infosMarkerList != null && _infosMarkerList.Count > 0) {
				
				if (OnMarkerFragmentClear != null) {
					OnMarkerFragmentClear (this, new MarkerFragmentArgs () {
						list = _infosMarkerList
					});
				}
				
				_infosMarkerList.Clear ();
			}

		}

		/// <summary>
		/// Returning true for every marker tells the map the click is consumed, so its default
		/// centering and built-in info window do not run.
		/// </summary>
		public bool OnMarkerClick (Marker marker)
		{
			_clearInfoWindows ();

			// Title substrings act as marker kinds. 'city_marker' and 'citytrail_marker' animate
			// the camera to the marker at LOCATION_ZOOM over 1500 ms. Any other non-empty title
			// must be a key in _mapOverlayDictionary.
			if (marker.Title.Contains ("city_marker")) {
				var latLng = marker.Position;

				Map.AnimateCamera (CameraUpdateFactory.NewLatLngZoom (latLng, LOCATION_ZOOM), 1500, null);
				
			} else if (marker.Title.Contains ("citytrail_marker")) {
				
				var latLng = marker.Position;

				Map.AnimateCamera (CameraUpdateFactory.NewLatLngZoom (latLng, LOCATION_ZOOM), 1500, null);

			} else {

				if (marker.Title != string.Empty) {
					
					// The dictionary indexer throws KeyNotFoundException if the title has no
					// entry.
					MarkerView view = new MarkerView (this.Context, this.Map, marker, _mapOverlayDictionary [marker.Title], (_isDialog ? false : true));
					
					if (OnMarkerFragment != null) {
						OnMarkerFragment (this, new MarkerFragmentArgs () { fragment = view });
					}
					
					_infosMarkerList.Add (view);
				}

			}

			return true;
		}

		/// <summary>
		/// Map taps close the open info windows only while interactions are active.
		/// </summary>
		public void OnMapClick (LatLng p0)
		{
			if (_areInteractionActive) {

				_clearInfoWindows ();
			}

		}

		void _onReady ()
		{
			
			if (_cameraCenterInit != null) {
				Map.MoveCamera (_cameraCenterInit);
				_cameraCenterInit.Dispose ();
				_cameraCenterInit = null;
			}

			if (_initBound != null) {
				// The bounds are padded by 20 px. The measured MapWidth and MapHeight are passed
				// because the map's own layout size may not be known yet.
				Map.MoveCamera (CameraUpdateFactory.NewLatLngBounds (_initBound.Build (), MapWidth, MapHeight, 20));
				_initBound.Dispose ();
				_initBound = null;
			}

			if (_initPosition != null) {
				Map.MoveCamera (CameraUpdateFactory.NewLatLngZoom (_initPosition, LOCATION_ZOOM));
				_initPosition.Dispose ();
				_initPosition = null;
			}
			
			// The map click listener is always set. The marker click listener is set only when
			// both interaction and info windows are allowed.
			Map.SetOnMapClickListener (this);
			
			if (_areInteractionActive) {
				Map.MyLocationEnabled = true;

				if (_allowInfoWindow) {
					Map.SetOnMarkerClickListener (this);
				}
			}
			
			Map.UiSettings.ZoomControlsEnabled = false;
			Map.UiSettings.MyLocationButtonEnabled = false;
			
			if (OnMapReady != null) {
				OnMapReady (this, EventArgs.Empty);
			}
		}
		#endregion
		#region Add/Remove

		/// <summary>
		/// The icon is chosen in this order: the drawable resource id when drawable is not -1, else
		/// the supplied bitmap, else a composited PNG file built by getIcon.
		/// </summary>
		public MapOverlay AddSpot (SpotData spot, int drawable = -1, Bitmap bmp = null)
		{
			int drw = (drawable != -1 ? drawable : 0);

			MarkerOptions marker = new MarkerOptions ();
			
			marker.SetPosition (new LatLng (spot.Latitude, spot.Longitude));
			marker.SetTitle (spot.Title);

			bool warning = false;

			if (drawable != -1 && drawable == Resource.Id.DragMarker) {
				marker.Draggable (true);
			}

			if (drawable != -1) {
				
				// Markers using defaultMarker are also collected in _dialogSavedMarkers.
				if(drawable == Resource.Drawable.defaultMarker){

					warning = true;
				}
				
				using (BitmapDescriptor bitmapDescriptor = BitmapDescriptorFactory.FromResource(drw)){
					
					marker.InvokeIcon (bitmapDescriptor);
				}
				
			} else if (bmp != null) {
				
				using (BitmapDescriptor bitmapDescriptor = BitmapDescriptorFactory.FromBitmap(bmp)){
					
					marker.InvokeIcon (bitmapDescriptor);
				}
				
				// The caller's bitmap is disposed once the descriptor is made, so the caller must
				// not use it again.
				bmp.Dispose();
				
				// Random.Next excludes its upper bound, so the title becomes 'citytrail_marker_'
				// plus a number from 0 to 99998. OnMarkerClick therefore zooms on it, while the
				// overlay is still stored under spot.Title.
				int r = new Random ().Next (0, 99999);
				marker.SetTitle ("citytrail_marker_" + r);

			} else {
				
				var options = new BitmapFactory.Options ();

				options.InJustDecodeBounds = false;
				options.InPreferredConfig = Bitmap.Config.Argb8888;
				options.InDither = true;

				using (Bitmap bitmap = BitmapFactory.DecodeFile(getIcon(spot), options)) 
				{
					
					using (BitmapDescriptor bitmapDescriptor = BitmapDescriptorFactory.FromBitmap (bitmap)) {
						
						marker.InvokeIcon (bitmapDescriptor);
					}	

				}
				
			}
			
			// The marker is placed on the map only if it is in bounds or no drawable was given.
			// Otherwise Instance is null and only the options are kept.
			MapOverlay mapOverlay = new MapOverlay() {
					                        MarkerOptions = marker,
					                        Type = MapOverlay.OverlayType.Marker,
					                        Data = spot,
					                        
						Instance = (_isInBOunds (marker.Position) || drawable == -1) ? Map.AddMarker (marker) : null
				                        };

			//if warning 
			if (warning) {
				_dialogSavedMarkers.Add (mapOverlay);
			}
			
			// Examples: a drawable of -1 or 0 gives level 0, cityMarker gives 1, and any other
			// drawable gives 2.
			if (drawable == -1 || drawable == 0) {
				mapOverlay.ZoomLevel = 0;
			} else if (drawable == Resource.Drawable.cityMarker) {
				mapOverlay.ZoomLevel = 1;
			} else {
				mapOverlay.ZoomLevel = 2;
			}

			// Removing first lets a duplicate title replace the old entry instead of making Add
			// throw.
			_mapOverlayDictionary.Remove (spot.Title);
			_mapOverlayDictionary.Add (spot.Title, mapOverlay);

			return mapOverlay;

		}


		/// <summary>
		/// Returns true when UseBounds is false, or when MapBounds is set and contains the
		/// position. With UseBounds true and MapBounds null, it returns false.
		/// </summary>
		private bool _isInBOunds(LatLng position)
		{
			if ((MapBounds!=null&&MapBounds.Contains(position)) || !UseBounds) {

				return true;

			}

			return false;


		}

		/// <summary>
		/// Removes the marker from the map only if one was placed, then drops the entry. An unknown
		/// title does nothing.
		/// </summary>
		public void RemoveSpot (SpotData spot)
		{
			MapOverlay mapOverlay = null;

			_mapOverlayDictionary.TryGetValue (spot.Title, out mapOverlay);
			
			if (mapOverlay != null) {
				var marker = (mapOverlay.Instance as Marker);
				
				if (marker != null) {
					marker.Remove ();
					marker.Dispose ();
					mapOverlay.Instance = null;
				}
				
				marker = null;
				
				_mapOverlayDictionary.Remove (spot.Title);
			
			}
			
			mapOverlay = null;

		}

		/// <summary>
		/// Returns the path of a cached PNG on external storage. The name joins 'marker', a colour
		/// suffix for the status (none for other statuses), '_ticked' when discovered, and the
		/// numeric spot drawable id. For example, Approved and discovered with id 123 gives
		/// marker_blue_ticked123.png. The image is composited and written only when that file does
		/// not exist yet.
		/// </summary>
		private string getIcon(SpotData data){
			string marker = "marker";

			switch (data.Status) {
				case SpotStatus.AddedByUser:
					marker+="_green";
					break;
				case SpotStatus.Approved:
					marker+="_blue";
					break;
				case SpotStatus.Regular:
					marker+="_black";
					break;
			}
			
			if (data.IsDiscovered) {
				marker+="_ticked";
			}
				
			string bitmap = marker + SpotUtils.SpotDrawable( data.Type, data.Status, Resources).ToString();

			string filePath = Android.OS.Environment.ExternalStorageDirectory + Java.IO.File.Separator + bitmap + ".png";
			Boolean exists= System.IO.File.Exists(filePath);

			if(!exists){
				// The base drawable is looked up by the marker name. The spot drawable is drawn
				// over it 2.5 dp down and 5 dp across for discovered climb spots, or 6.5 dp across
				// otherwise.
				using (var imageGround = BitmapFactory.DecodeResource(Resources, Resources.GetIdentifier(marker, "drawable", "com.lanrelor.welvolor"))) {
					using (var newBitmap = Bitmap.CreateBitmap(imageGround.Width, imageGround.Height,	Bitmap.Config.Argb8888)) {
						using (var halfMarker = BitmapFactory.DecodeResource(Resources,	SpotUtils.SpotDrawable(data.Type, data.Status, Resources))) {
							
							using (var canvas = new Canvas(newBitmap)) {
								
								var paint = new Paint ();
								paint.AntiAlias = false;
								paint.FilterBitmap = false;
								paint.Dither = false;
								
								canvas.DrawBitmap (imageGround, 0, 0, paint);
								
								if (data.IsDiscovered && data.Type == SpotType.Climb) {
									canvas.DrawBitmap (halfMarker, DisplayUtils.DpToPx(Context, 5), DisplayUtils.DpToPx(Context, 2.5),	paint);
								} else {
									canvas.DrawBitmap (halfMarker, DisplayUtils.DpToPx(Context, 6.5), DisplayUtils.DpToPx(Context, 2.5),	paint);
								}

								// Once written, the file is reused by every later call that yields
								// the same name.
								using(FileStream fileStream = new FileStream(filePath, FileMode.Create)){

									newBitmap.Compress(Bitmap.CompressFormat.Png, 95, fileStream);
								}
								
							}

						}
					}
				}
			}

			return filePath;
		}

		/// <summary>
		/// trailColor selects one of two line colours. The polyline is drawn and wrapped only when
		/// the itinerary has points; with an empty list, null is stored under 'line_0' and
		/// returned.
		/// </summary>
		public MapOverlay AddItinerary (List<GPSPointData> Itinerary, Object Data,Boolean trailColor=true)
		{
			MapOverlay mapOverlay=null;

				PolylineOptions polyline = new PolylineOptions ();
			
			if(trailColor){
				polyline.InvokeColor (new Color(246,239,27));
			}else{
				polyline.InvokeColor (new Color(102,193,27));
			}
				
				foreach (GPSPointData point in Itinerary) {
					polyline.Add (new LatLng (point.Latitude, point.Longitude));
				}

			if (Itinerary.Count>0) {
				
				mapOverlay = new MapOverlay () {
					PolylineOptions = polyline,
					Type = MapOverlay.OverlayType.PolyLine,
					Data = Data,
					Instance = Map.AddPolyline (polyline)
				};
				}

			// The key is 'line_' plus the point count, so 12 points give 'line_12'. Two
			// itineraries with equal counts share a key, and the later one replaces the earlier
			// entry.
			_mapOverlayDictionary.Remove ("line_"+polyline.Points.Count);
			_mapOverlayDictionary.Add ("line_"+polyline.Points.Count, mapOverlay);

			return mapOverlay;
		}
		 
		#endregion
		#region Camera

		/// <summary>
		/// With more than one point, the camera fits all points with 100 px padding. With exactly
		/// one, it centers on it at LOCATION_ZOOM. With an empty list, the camera does not move.
		/// Without Map, the update is stored for _onReady, which pads bounds by 20 px.
		/// </summary>
		public void Bounds (List<GPSPointData> points)
		{
			if (points.Count > 1) {
				LatLngBounds.Builder builder = new LatLngBounds.Builder ();
				
				foreach (GPSPointData point in points) {
					builder.Include (new LatLng (point.Latitude, point.Longitude));
				}
				
				if (Map != null) {
					Map.MoveCamera (CameraUpdateFactory.NewLatLngBounds (builder.Build (), MapWidth, MapHeight, 100));
				
					builder.Dispose ();
					builder = null;

				} else {
					_initBound = builder;
				}

			} else if (points.Count > 0) {
				
				if (Map != null) {
					Map.MoveCamera (CameraUpdateFactory.NewLatLngZoom (new LatLng (points [0].Latitude, points [0].Longitude), LOCATION_ZOOM));
				
				} else {
					_initPosition = new LatLng (points [0].Latitude, points [0].Longitude);
				}

			}

			_boundsPoint = points;
		}

		/// <summary>
		/// Without Map, the update is kept for _onReady, and a later call before readiness replaces
		/// it.
		/// </summary>
		public void Center (LatLng position,float zoom = 14.0f)
		{
			if (Map == null) {
				
				_cameraCenterInit = CameraUpdateFactory.NewLatLngZoom (position, zoom);
				return;
				
			}

			Map.MoveCamera (CameraUpdateFactory.NewLatLngZoom (position, zoom));
		}

		public void ShowLocation (Context context, bool animate)
		{
			this._animateCameraLocation = animate;
			// The lookup answers through OnLocationResponse, handled by _onLocationFound.
			_locationFinder = new LocationFinder ();
			_locationFinder.OnLocationResponse += _onLocationFound;
			_locationFinder.Position (context);
		}
		
		void _onLocationFound (object sender, LocationFinder.LocationFinderArgs e)
		{
			
			// With Map, the camera moves, or animates when requested, to the location. Without
			// Map, the location is stored for _onReady only if no error was reported. The finder
			// is disposed after any response.
			if (Map != null && e != null && e.Location != null) {
				
				if (!this._animateCameraLocation) {
					
					Map.MoveCamera (CameraUpdateFactory.NewLatLngZoom (new LatLng (e.Location.Latitude, e.Location.Longitude), LOCATION_ZOOM));
					
				} else {
					
					Map.AnimateCamera (CameraUpdateFactory.NewLatLngZoom (new LatLng (e.Location.Latitude, e.Location.Longitude), LOCATION_ZOOM));
				}
				
			} else if (e != null &&  e.Location != null) {

				if(e.Error == ErrorType.NO_ERROR)
				{
					_cameraCenterInit = CameraUpdateFactory.NewLatLngZoom (new LatLng (e.Location.Latitude, e.Location.Longitude), LOCATION_ZOOM);
				}
			}
			
			if (_locationFinder != null) {
				_locationFinder.Dispose ();
				_locationFinder = null;
			}
			
		}

		#endregion
		#region Modifiers
		/// <summary>
		/// This affects only MarkerViews created afterwards.
		/// </summary>
		public void MakeStatic ()
		{
			_isDialog = true;
		}

		public void RemoveInteraction ()
		{
			
			// Before Map exists, only the flag is set, and _onReady then leaves my-location and
			// the marker listener off. With Map, gestures are disabled as well.
			if (Map == null) {
				_areInteractionActive = false;
				return;
			}

			_areInteractionActive = false;
			
			Map.MyLocationEnabled = false;
			Map.UiSettings.SetAllGesturesEnabled (false);
			
			Map.SetOnMarkerClickListener (null);

			this._allowInfoWindow = false;
		}

		public void Clear() {

			if (Map == null) 
			{
				return;
			}

			// Exceptions from Map.Clear are caught and ignored.
			try {
				Map.Clear ();
	
			} catch (Exception) {
			}
		}

		/// <summary>
		/// Read in _onReady, so the value must be set before the map becomes ready to affect the
		/// marker listener.
		/// </summary>
		public bool AllowInfoWindow 
		{ 
			set { _allowInfoWindow = value; } 
		}
		#endregion
		#region Class MarkerFragmentArgs
		/// <summary>
		/// fragment carries a newly opened view, and list carries the views being cleared.
		/// </summary>
		public class MarkerFragmentArgs : EventArgs {
			public MarkerView fragment { get; set; }

			public List<MarkerView> list { get; set; }
		}
		#endregion

	}
}
