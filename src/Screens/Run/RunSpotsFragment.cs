/*
 * Shows the spots around the runner in a ListView through a SpotAdapter whose Position is set to
 * the runner's point. _fill rebuilds the adapter from CybebexLocationManager's SpotsAroundMe on
 * each navigator update, on a press of the around button, on a call to UpdateSpots while the
 * screen is shown, and on the manager's around-me and spot-discovered events. Those two singleton
 * events are subscribed in OnCreateView and dropped in OnDestroyView, so the pair must stay
 * matched or the manager keeps calling into a destroyed fragment.
 */
using System;
using System.Collections.Generic;
using Android.Locations;
using Android.OS;
using Android.Views;
using Android.Widget;
using Cybebex.Adapters;
using Cybebex.BL;
using Cybebex.Utils;

namespace Cybebex.Screens.Run
{
	/// <summary>r_spots: the spots around the runner, nearest first; with a trail, a button shows the trail's spots.</summary>
	public class RunSpotsFragment : ACybebexScreen
	{
		private ListView _list;
		private SpotAdapter _adapter;
		private Button _aroundButton;
		private Button _trailButton;

		public RunSpotsFragment()
		{
		}

		/// <summary>
		/// -1 means no trail and hides the trail button; it is also the value when the host is not
		/// a RunActivity.
		/// </summary>
		private int _trailId
		{
			get { return Activity is RunActivity ? ((RunActivity)Activity).TrailID : -1; }
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.RunSpotsLayout, container, false);
			_list = view.FindViewById<ListView>(Resource.Id.RunListView);
			_list.ItemClick += _onItemClick;
			_aroundButton = view.FindViewById<Button>(Resource.Id.RunSpotAroundButton);
			_aroundButton.Click += _onAround;
			_trailButton = view.FindViewById<Button>(Resource.Id.RunSpotOnTrailButton);
			_trailButton.Click += _onTrail;
			_trailButton.Visibility = _trailId != -1 ? ViewStates.Visible : ViewStates.Gone;

			CybebexLocationManager.Instance.OnDataAroundMeResponse += _onSpotsChanged;
			CybebexLocationManager.Instance.OnSpotDiscovered += _onSpotsChanged;
			FontManager.applyFonts(view);
			return view;
		}

		protected override void NavigatorUpdate(AppNavigatorData data)
		{
			_fill();
		}

		protected override void _updateTranslations()
		{
			_aroundButton.Text = TranslationManager.GetTranslation("run-spotsaround", "AROUND ME");
			_trailButton.Text = TranslationManager.GetTranslation("run-spotsontrail", "ON THE ROUTE");
			_languageChanged = false;
		}

		private void _fill()
		{
			// A copy of the manager's list, or an empty list when it is null, so the adapter never
			// receives null.
			var spots = new List<SpotData>(CybebexLocationManager.Instance.SpotsAroundMe ?? new List<SpotData>());
			var position = CybebexLocationManager.Instance.MyLastLocation ?? AppSessionData.LastKownLocation;
			// during a run, distances are from the runner's last recorded point
			var points = WelvoLorEngine.Instance.RunManager.TempRunData;
			// The position falls back from the manager's last location to the session's; a
			// non-empty TempRunData overrides both with its last point, so with three recorded
			// points the distances are measured from the third.
			if (points != null && points.Count > 0)
				position = new Location(string.Empty) { Latitude = points[points.Count - 1].Latitude, Longitude = points[points.Count - 1].Longitude };
			_adapter = new SpotAdapter(Activity, spots, null);
			_adapter.Position = position;
			_list.Adapter = _adapter;
		}

		/// <summary>Refreshes the distances after a new location of the runner.</summary>
		public void UpdateSpots()
		{
			// Guards against calls that arrive before the view exists, after OnDestroyView has
			// cleared _list, or while the fragment is hidden.
			if (View != null && _list != null && !IsHidden)
				_fill();
		}

		private void _onSpotsChanged(object sender, CybebexLocationManager.CybebexLocationManagerArgs e)
		{
			var activity = Activity;
			if (activity != null)
				activity.RunOnUiThread(() => {
					if (View != null)
						_fill();
				});
		}

		private void _onItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			Navigator.SetURL("*/spot_detail:" + _adapter[e.Position].Id);
		}

		private void _onAround(object sender, EventArgs e)
		{
			_fill();
		}

		private void _onTrail(object sender, EventArgs e)
		{
			Navigator.SetURL("root/run_activity:" + _trailId + "/r_trail");
		}

		public override void OnDestroyView()
		{
			CybebexLocationManager.Instance.OnDataAroundMeResponse -= _onSpotsChanged;
			CybebexLocationManager.Instance.OnSpotDiscovered -= _onSpotsChanged;
			if (_list != null)
			{
				_list.ItemClick -= _onItemClick;
				_aroundButton.Click -= _onAround;
				_trailButton.Click -= _onTrail;
				_list = null;
			}
			base.OnDestroyView();
		}
	}
}
