/*
 * A transparent dialog that lets the user move the new spot's position on a map. It passes the
 * dialog's lifecycle calls on to the map view. Once the map is ready, it drops a pin at the
 * position stored in AddPOIActivity.TheNewSpot and frames the area around it. A long press on the
 * map creates the pin or moves it. Save copies the pin's position back into TheNewSpot, while
 * Abort closes without touching it. The pin lives in _overlay, which the save, long-press and
 * ready handlers all read.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Cybebex.Tools;
using Cybebex.BL;
using Cybebex.Screens.Dialogs;
using Cybebex.Screens.Map;
using cybebex.screens;
using cybebex.screens.Map;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;

namespace Cybebex.Screens.AddPOI
{
	class AddPOIEditPositionDialog : ADialogScreen
	{
		#region variables
		private MapOverlay _overlay;
		private ImageButton _abortButton;
		private ImageButton _saveButton;
		private CybebexMapView _map;
		#endregion

		#region lifecycle methods
		public AddPOIEditPositionDialog()
		{
			SetStyle(Resource.Style.CybebexDialogTransparent, Android.Resource.Style.Theme);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate(Resource.Layout.fragment_addpoi_editposition, container, false);

			TextView title = view.FindViewById<TextView>(Resource.Id.title);
			title.Text = TranslationManager.GetTranslation("addspot-edit-position", "Edit POSITION");

			TextView subTitle = view.FindViewById<TextView>(Resource.Id.subTitle);
			subTitle.Text = TranslationManager.GetTranslation("addspot-edit-position-explain", "click on the map to edit your spot position");

			_abortButton = view.FindViewById<ImageButton>(Resource.Id.abortButton);
			_saveButton = view.FindViewById<ImageButton>(Resource.Id.saveButton);

			_saveButton.Click += _onSave;
			_abortButton.Click += _onAbort;

			CybebexMapView map = view.FindViewById (Resource.Id.map) as CybebexMapView;
			// A map view must receive OnCreate before use; the overrides below pass on resume,
			// pause and low-memory events to it for the same reason.
			map.OnCreate (null);
			return view;
		}

		public override void OnResume()
		{
			base.OnResume();
			View.FindViewById<CybebexMapView>( Resource.Id.map ).OnResume();
		}

		public override void OnPause()
		{
			base.OnPause();
			View.FindViewById<CybebexMapView>( Resource.Id.map ).OnPause();
		}

		public override void OnLowMemory()
		{
			base.OnLowMemory();
			View.FindViewById<CybebexMapView>( Resource.Id.map ).OnLowMemory();
		}

		public override void OnStart()
		{
			base.OnStart();

			_map = View.FindViewById (Resource.Id.map) as CybebexMapView;

			// If the map finished loading before OnStart, its ready event has already fired, so
			// the handler is called directly; otherwise it waits for the event.
			if (_map.IsReady) {
				_onMapReady (_map, EventArgs.Empty);
			} else {
				_map.OnMapReady += _onMapReady;
			}

			Dialog.Window.SetBackgroundDrawable (new ColorDrawable (Color.Transparent));
		}
		#endregion

		#region callbacks
		void _onAbort(object sender, EventArgs e)
		{
			Dismiss();
		}

		void _onSave(object sender, EventArgs e)
		{
			// Without a pin (no stored position and no long press yet), the spot keeps its old
			// coordinates, but the dialog still closes.
			if (_overlay != null)
			{
				AddPOIActivity.TheNewSpot.Latitude = (_overlay.Instance as Marker).Position.Latitude;
				AddPOIActivity.TheNewSpot.Longitude = (_overlay.Instance as Marker).Position.Longitude;
			}

			Dismiss();
		}

		void _onMapReady(object sender, EventArgs e)
		{
			// A stored coordinate of exactly 0 on either axis counts as no position, so no pin is
			// placed then. The _overlay check stops a second ready call from adding a second pin.
			if (_overlay == null && AddPOIActivity.TheNewSpot.Latitude != 0 && AddPOIActivity.TheNewSpot.Longitude != 0)
			{
				Android.Locations.Location center = new Android.Locations.Location(String.Empty);
				center.Latitude = AddPOIActivity.TheNewSpot.Latitude;
				center.Longitude = AddPOIActivity.TheNewSpot.Longitude;

				SpotData point = new SpotData();
				point.Title = String.Empty;
				point.Id = -1;
				point.Type = AddPOIActivity.TheNewSpot.Type;
				point.Latitude = center.Latitude;
				point.Longitude = center.Longitude;

				this._overlay = _map.AddSpot(point, Resource.Drawable.pin_finish, null);

				var poses = new System.Collections.Generic.List<Cybebex.BL.GPSPointData>();
				var pos = new GPSPointData { Latitude = center.Latitude, Longitude = center.Longitude };

				// Four points at distance 500 from the centre, along bearings 0, π/2, π and 3π/2
				// radians. Passing them to Bounds together with the centre frames a box around the
				// pin rather than a single point.
				var posNorth = RunUtils.DestinationTo(pos, 0 * Math.PI/2, 500);
				var posEast = RunUtils.DestinationTo(pos, 1 * Math.PI/2, 500);
				var posSouth = RunUtils.DestinationTo(pos, 2 * Math.PI/2, 500);
				var posWest = RunUtils.DestinationTo(pos, 3 * Math.PI/2, 500);

				poses.Add(pos);
				poses.Add(posNorth);
				poses.Add(posEast);
				poses.Add(posSouth);
				poses.Add(posWest);

				_map.Bounds(poses);

				center.Dispose();
			}

			// Removing the handler before adding it keeps exactly one subscription, even if this
			// handler runs more than once.
			_map.Map.MapLongClick -= _onLongClick;
			_map.Map.MapLongClick += _onLongClick;
		}

		void _onLongClick(object sender, GoogleMap.MapLongClickEventArgs e)
		{
			// The first long press creates the pin with Id -1; later presses only move that marker
			// to the pressed point.
			if(_overlay == null)
			{
				SpotData point = new SpotData();
				point.Title = string.Empty;
				point.Id = -1;
				point.Type = AddPOIActivity.TheNewSpot.Type;
				point.Latitude = e.P0.Latitude;
				point.Longitude = e.P0.Longitude;

				this._overlay = _map.AddSpot(point, Resource.Drawable.pin_finish, null);
			}
			else
			{
				(_overlay.Instance as Marker).Position = e.P0;
			}
		}
		#endregion

		#region dispose
		public override void OnDestroy()
		{
			base.OnDestroy();

			// Both buttons are assigned together in OnCreateView, so one check covers both
			// unsubscriptions.
			if(_saveButton != null && _abortButton != null)
			{
				_saveButton.Click -= _onSave;
				_abortButton.Click -= _onAbort;
			}

			if (_overlay != null)
			{
				_overlay.Instance = null;
				_overlay = null;
			}

			if (_map != null)
			{
				_map.OnDestroy();
				_map = null;
			}
		}
		#endregion
	}
}
