/*
 * A map info panel for one marker. It inflates marker_view, fills it from the marker's SpotData
 * when attached and moves the camera near the marker. It then slides the spot panel into view,
 * plus the trail panel when the spot belongs to a trail. The data, map and marker are held through
 * WeakReference, and OnDetachedFromWindow drops them along with the navigator and views. The view
 * stays hidden until openInfoWindow runs, either directly or from OnAnimationComplete after the
 * camera move. Any later touch slides the panels out through OnTouchListener, and the spot and
 * trail buttons navigate through AppNavigator URLs when clicks are allowed.
 */
using System;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Cybebex.BL;
using Cybebex.Utils;
using Com.Nostra13.Universalimageloader.Core;
using Android.Views.Animations;
using Android.Graphics.Drawables;
using Android.Locations;
using Cybebex.Tools;
namespace Cybebex.Screens.Map
{
	public class MarkerView : RelativeLayout
	{
		private AppNavigator _navigator;
		public WeakReference _data;
		private WeakReference _map;
		private WeakReference _marker;
		public RelativeLayout _spotView;
		public RelativeLayout _trailView;
		public ImageView _spotLineView;
		public ImageView _trailLineView;
		private bool _clickAllowed;
		private ImageView _media;
		/// <summary>
		/// clickAllowed is forced to false for a CybebexRetailer spot, so its panel gets no click
		/// handlers and its more-info icon and separator are hidden.
		/// </summary>
		public MarkerView(Context context, GoogleMap map, Marker marker, MapOverlay data, bool clickAllowed) : base(context)
		{
			_data = new WeakReference(data);
			_map = new WeakReference(map);
			_marker = new WeakReference(marker);
			_clickAllowed = clickAllowed;
			if(( _data.Target as MapOverlay).Data as SpotData != null &&
			((_data.Target as MapOverlay).Data as SpotData).Type.CompareTo(Cybebex.BL.Constants.SpotType.CybebexRetailer) == 0)
			{
				_clickAllowed = false;
			}
			LayoutInflater inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
			inflater.Inflate(Resource.Layout.marker_view, this, true);
		}
		public MarkerView(Context context, IAttributeSet attrs) : base(context, attrs)
		{

		}
		
		public MarkerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			
		}


		public AppNavigator Navigator
		{
			get { return _navigator; }
			set {
				_navigator = value;
			}
		}
		protected override void OnAttachedToWindow ()
		{
			base.OnAttachedToWindow ();
			// All setup below happens only for overlays of type Marker; other overlay types leave
			// the inflated layout untouched.
			if((_data.Target as MapOverlay).Type == MapOverlay.OverlayType.Marker)
			{
				this.Navigator = CybebexAndroid.Current.Navigator;
				_media = FindViewById<ImageView>(Resource.Id.marker_img);
				_spotView = FindViewById<RelativeLayout>(Resource.Id.marker_button);
				if(_clickAllowed)
				{
					_spotView.Click += _onSpotClick;
				}else{
					FindViewById<ImageView>(Resource.Id.marker_more_info).Visibility = ViewStates.Gone;
					FindViewById<ImageView>(Resource.Id.title_seperator).Visibility = ViewStates.Gone;
				}
				_spotLineView = FindViewById<ImageView>(Resource.Id.spot_line);
				_trailLineView = FindViewById<ImageView>(Resource.Id.trail_line);
				_spotLineView.Visibility = ViewStates.Gone;
				_trailLineView.Visibility = ViewStates.Gone;

				if((_data.Target as MapOverlay).IsPartOfATrail)
				{
					_trailView = FindViewById<RelativeLayout>(Resource.Id.trail_button);
					_trailView.Visibility = ViewStates.Visible;
					if(_clickAllowed)
					{
						_trailView.Click += _onTrailClick;
					}
				}
				
				FontManager.applyFonts(this);
				
				
				// Kept hidden until openInfoWindow runs, so the panel does not show before the
				// camera has settled.
				this.Visibility = ViewStates.Gone;
				var data = (_data.Target as MapOverlay).Data as SpotData;
				
				// Only the first media is shown, requested at 100 x 75 through MediaPath.
				if(data.Medias != null && data.Medias.Count > 0)
				{
					ImageLoader.Instance.DisplayImage( Cybebex.Tools.MediaPath.GetPath(data.Medias[0].url, 100,75), FindViewById<ImageView>(Resource.Id.marker_img));
				}
				
				// The marker's screen point is used to pick the camera target; for trail spots it
				// is shifted 60 dp right, so the camera centres to the right of the marker.
				Point markerPoint = (_map.Target as GoogleMap).Projection.ToScreenLocation((_marker.Target as Marker).Position);
				
				FindViewById<TextView>(Resource.Id.title).Text = UTranslations.GetSpotTypeTitle(data.Type);
				FindViewById<TextView>(Resource.Id.subtitle).Text = data.Title;
				if((_data.Target as MapOverlay).IsPartOfATrail)
				{
					markerPoint.X += DpToPx(60);
					FindViewById<TextView>(Resource.Id.marker_trail).Text = TranslationManager.GetTranslation("map-trailinfo-title","This spot is part of");
					FindViewById<TextView>(Resource.Id.marker_trailname).Text = (_data.Target as MapOverlay).TrailName;
				}
				// The point is turned back into a map coordinate and compared with the camera
				// target. If they are more than 5 metres apart, the camera animates there over 500
				// ms and OnAnimationComplete opens the panel; otherwise the panel opens at once.
				// If the camera animation is cancelled, the view stays hidden, because OnCancel
				// does nothing.
				using( LatLng coord = (_map.Target as GoogleMap).Projection.FromScreenLocation(markerPoint))
				{
					Location l = new Location(string.Empty){Latitude = coord.Latitude, Longitude = coord.Longitude};
					float d = l.DistanceTo( new Location(string.Empty){Latitude = (_map.Target as GoogleMap).CameraPosition.Target.Latitude, Longitude = (_map.Target as GoogleMap).CameraPosition.Target.Longitude});
					if(d > 5)
					{
						(_map.Target as GoogleMap).AnimateCamera(CameraUpdateFactory.NewLatLng(coord), 500, new OnAnimationComplete(this));
					}else{
						openInfoWindow();
					}
				}
				
				
				this.SetOnTouchListener(new OnTouchListener(base.Context, this));
			}
		}
		/// <summary>
		/// Retailer spots never navigate, even if this handler were attached.
		/// </summary>
		void _onSpotClick(object sender, System.EventArgs e)
		{
			if(((_data.Target as MapOverlay).Data as SpotData).Type.CompareTo(Cybebex.BL.Constants.SpotType.CybebexRetailer) != 0)
			{
				this.Navigator.SetURL("*/spot_detail:" + ((SpotData)(_data.Target as MapOverlay).Data).Id, false);	
			}
		}
		void _onTrailClick (object sender, EventArgs e)
		{
			this.Navigator.SetURL("*/trail_detail:" + (_data.Target as MapOverlay).TrailID, false);
		}
		/// <summary>
		/// Truncates toward zero: 60 dp at density 1.5 gives 90 px, and at density 1.33 gives 79
		/// px.
		/// </summary>
		int DpToPx(double dpValue)
		{
			float density = this.Context.ApplicationContext.Resources.DisplayMetrics.Density;
			return (int)(dpValue * density);
		}
		/// <summary>
		/// When _spotView was never bound, as for non-Marker overlays, this only makes the view
		/// visible. Otherwise it slides the spot panel in and shows the trail line for trail spots,
		/// or the spot line for the rest.
		/// </summary>
		public void openInfoWindow()
		{
			
			this.Visibility = ViewStates.Visible;
			if(_spotView != null)
			{
				Android.Views.Animations.Animation spotanimatio = AnimationUtils.LoadAnimation(Context, Resource.Animation.marker_slide_right);
				_spotView.StartAnimation(spotanimatio);
				if(_data != null && _data.Target != null && (_data.Target as MapOverlay).IsPartOfATrail && _trailView != null && _trailLineView != null)
				{
					Android.Views.Animations.Animation trailanimation = AnimationUtils.LoadAnimation(Context, Resource.Animation.marker_trail_slide_right);
					_trailView.StartAnimation(trailanimation);
					_trailLineView.Visibility = ViewStates.Visible;
				}else if(_spotLineView != null){
					_spotLineView.Visibility = ViewStates.Visible;
				}
			}
		}
		/// <summary>
		/// Clears the image and every reference, so the detached view holds no map, marker, data or
		/// bitmap. The touch listener is removed first because it reads these fields.
		/// </summary>
		protected override void OnDetachedFromWindow ()
		{
			base.OnDetachedFromWindow ();
			this.SetOnTouchListener(null);
			if(_media != null)
			{
				_media.SetImageDrawable(null);
				_media.SetImageBitmap(null);
				_media = null;
			}
			_navigator = null;
			_data = null;
			_map = null;
			_marker = null;
			_spotView = null;
			_trailView = null;
		}
		public class OnTouchListener : Java.Lang.Object , View.IOnTouchListener
		{
			MarkerView _marker;
			Context _context;
			public OnTouchListener( Context context, MarkerView marker)
			{
				_context = context;
				_marker = marker;
			}
			#region IOnTouchListener implementation
			/// <summary>
			/// Slides the spot panel out to the left, and the trail panel too for trail spots,
			/// setting each to Gone when its animation ends; the connecting line is hidden at once.
			/// Returning false leaves the touch unconsumed.
			/// </summary>
			public bool OnTouch (View v, Android.Views.MotionEvent e)
			{
				Android.Views.Animations.Animation spotanimation = AnimationUtils.LoadAnimation(_context, Resource.Animation.marker_slide_left);
				_marker._spotView.StartAnimation(spotanimation);
				if((_marker._data.Target as MapOverlay).IsPartOfATrail)
				{
					Android.Views.Animations.Animation animation = AnimationUtils.LoadAnimation(_context, Resource.Animation.marker_trail_slide_left);
					_marker._trailView.StartAnimation(animation);
					_marker._trailLineView.Visibility = ViewStates.Gone;
					animation.AnimationEnd += (object sender, Android.Views.Animations.Animation.AnimationEndEventArgs ev) => {
						
						_marker._trailView.Visibility = ViewStates.Gone;
					};
				}
				else{
					_marker._spotLineView.Visibility = ViewStates.Gone;
				}
				spotanimation.AnimationEnd += (object sender, Android.Views.Animations.Animation.AnimationEndEventArgs ev) => {
					
					_marker._spotView.Visibility = ViewStates.Gone;
				};
				return false;
			}
			#endregion
			protected override void Dispose (bool disposing)
			{
				base.Dispose (disposing);
				if(disposing)
				{
					_marker = null;
					_context = null;
				}
			}
		}
		/// <summary>
		/// Passed to AnimateCamera; OnFinish opens the panel once the camera has arrived.
		/// </summary>
		public class OnAnimationComplete : Java.Lang.Object, GoogleMap.ICancelableCallback
		{
			MarkerView _marker;
			public OnAnimationComplete(MarkerView marker)
			{
				_marker = marker;
			}
			#region ICancelableCallback implementation
			public void OnFinish ()
			{
				_marker.openInfoWindow();
			}
			
			public void OnCancel ()
			{
			}
			#endregion
		}
	}
}
