/*
 * Shows a static map in a dialog, drawing the overlays held by MarkersDictionary and passing
 * Bounds to the map. The fragment forwards its resume, pause, low-memory and destroy calls to the
 * CybebexMapView. The overlay work waits for the map's ready event if the map is not ready when
 * the view is created. Popup views sent by the map are added to, and later removed from, a frame
 * layout on top of it. Callers set Bounds and MarkersDictionary before the dialog is shown.
 */
using Android.App;
using Android.Graphics.Drawables;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Views;
using Android.Widget;
using Cybebex.BL;
using cybebex.screens.Map;
using Cybebex.Utils;
using System;
using System.Collections.Generic;
using Android.Gms.Maps;
using Android.Graphics;
using Android.Runtime;

namespace Cybebex.Screens.Dialogs
{
	class MapExplorerDialog : ADialogScreen
	{
		private CybebexMapView _map;
		private Button _close;

		public MapExplorerDialog()
			: base()
		{
			// The style is set in the constructor so it is in place before the dialog is built.
			this.SetStyle(Resource.Style.MapExplorer, Android.Resource.Style.Theme);
		}

		public List<MapOverlay> MarkerList { get; set; }
		public float CameraZoom { get; set; }
		public double CameraLongitude { get; set; }
		public double CameraLatitude { get; set; }
		public List<GPSPointData> Bounds { get; set; }
		public WeakReference MarkersDictionary { get; set; }

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Map
			var view = inflater.Inflate(Resource.Layout.runzone_map, container, false);
			this._close = view.FindViewById<Button>(Resource.Id.dialog_close);
			// The base _onClose only dismisses and raises no response event.
			this._close.Click += this._onClose;

			view.FindViewById<TextView>(Resource.Id.map_title).Text = TranslationManager.GetTranslation("explore-title", "Explore map");
			((CybebexMapView)view.FindViewById(Resource.Id.map)).OnCreate(null);

			FontManager.applyFonts(view);

			return view;
		}

		public override void OnResume()
		{
			base.OnResume();
			((CybebexMapView)View.FindViewById(Resource.Id.map)).OnResume();
		}

		public override void OnPause()
		{
			base.OnPause();
			((CybebexMapView)View.FindViewById(Resource.Id.map)).OnPause();
		}

		public override void OnLowMemory()
		{
			base.OnLowMemory();
			((CybebexMapView)View.FindViewById(Resource.Id.map)).OnLowMemory();
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			_map = (CybebexMapView)View.FindViewById(Resource.Id.map);

			// Either path runs _onMapReady once, because the handler unsubscribes itself.
			if (_map.IsReady)
			{
				_onMapReady(_map, EventArgs.Empty);
			}
			else
			{
				_map.OnMapReady += _onMapReady;
			}
			
			Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

		}

		private void _onMapReady(object sender, EventArgs e)
		{

			// Cross reference of marker and mapOverlay

			this._map.OnMapReady -= this._onMapReady;

			// Popup events are wired only after the map is ready.
			this._map.OnMarkerFragment += _onMarkerFramgent;

			_map.OnMarkerFragmentClear += _onMarkerFramgentClear; ;
			_map.MakeStatic();

			// Set the bounds
			_map.Bounds(Bounds);


			var tmp = new Dictionary<string, MapOverlay>();
			// An overlay with marker options becomes a marker and any other becomes a polyline. A
			// null overlay draws nothing but is still copied, with its key, into the map's
			// dictionary.
			foreach (var kv in (MarkersDictionary.Target as Dictionary<string, MapOverlay>))
			{
				var overlat = kv.Value;
				if (overlat != null)
				{
					if (overlat.MarkerOptions != null)
					{
						this._map.Map.AddMarker(overlat.MarkerOptions);
					}
					else
					{
						this._map.Map.AddPolyline(overlat.PolylineOptions);
					}
				}

				tmp.Add(kv.Key, kv.Value);
			}
			_map.MapOverlayDictionary = tmp;

		}

		private void _onMarkerFramgent(object sender, CybebexMapView.MarkerFragmentArgs e)
		{
			// Popup going on the event
			var f = View.FindViewById<FrameLayout>(Resource.Id.map_marker_fragment_popup);

			// Make sure to put this crap is in the ui thread
			using (var u	 = new Android.OS.Handler(Looper.MainLooper))
			{
				// The add is posted to the main looper, so it runs on the UI thread whatever
				// thread raised the event.
				u.Post(() =>
				{
					View.FindViewById<FrameLayout>(Resource.Id.map_marker_fragment_popup).AddView(e.fragment);
				});
			}
		}

		private void _onMarkerFramgentClear(object sender, CybebexMapView.MarkerFragmentArgs e)
		{
			// Removes each listed view from the popup frame, then empties the list so the same
			// views are not removed twice.
			for (int i = 0; i < e.list.Count; ++i)
			{
				View.FindViewById<FrameLayout>(Resource.Id.map_marker_fragment_popup).RemoveView(e.list[i]);
			}
			e.list.Clear();
		}
		public override void OnDestroy()
		{
			base.OnDestroy();
			// Drops the references passed in by the caller and destroys the map once. _map is
			// nulled so a later call skips it.
			this.MarkerList = null;
			this.Bounds = null;
			this.MarkersDictionary = null;

			if (_map != null)
			{
				_map.OnDestroy();
				this._map = null;
			}
		}


    }
}
