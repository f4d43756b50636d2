/*
 * Loads the trail of the host RunActivity and lists its spots. While no trail is stored, each
 * navigator update subscribes to AppSessionData.OnTrailResponse and requests the trail. The
 * handler skips replies for other trails, unsubscribes, and then on the UI thread keeps the trail
 * and sets a CityTrailRouteAdapter.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Cybebex.Adapters.CityTrail;
using Cybebex.BL;
using Cybebex.Utils;

namespace Cybebex.Screens.Run
{
	/// <summary>r_trail: the spots of the followed trail, in their order on the route.</summary>
	public class RunTrailsSpotsFragment : ACybebexScreen
	{
		private ListView _list;
		private TrailData _trail;

		public RunTrailsSpotsFragment()
		{
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.RunListLayout, container, false);
			_list = view.FindViewById<ListView>(Resource.Id.RunTrailListView);
			_list.ItemClick += _onItemClick;
			FontManager.applyFonts(view);
			return view;
		}

		protected override void NavigatorUpdate(AppNavigatorData data)
		{
			var run = Activity as RunActivity;
			if (_trail == null && run != null && run.TrailID != -1)
			{
				AppSessionData.OnTrailResponse += _onTrailResponse;
				AppSessionData.Trail(run.TrailID);
			}
		}

		private void _onTrailResponse(object sender, AppSessionData.AppSessionArgs e)
		{
			var run = Activity as RunActivity;
			if (e.Trail == null || run == null || e.Trail.Id != run.TrailID)
				return;
			AppSessionData.OnTrailResponse -= _onTrailResponse;
			run.RunOnUiThread(() => {
				_trail = e.Trail;
				// A reply that arrives after the view is destroyed is kept in _trail but is shown
				// on no list.
				if (_list != null)
					_list.Adapter = new CityTrailRouteAdapter(run, _trail);
			});
		}

		private void _onItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			// Row n opens _trail.Spots[n], so the adapter must list the spots in that list's
			// order.
			Navigator.SetURL("*/spot_detail:" + _trail.Spots[e.Position].Id);
		}

		public override void OnDestroyView()
		{
			if (AppSessionData != null)
				AppSessionData.OnTrailResponse -= _onTrailResponse;
			if (_list != null)
			{
				_list.ItemClick -= _onItemClick;
				_list = null;
			}
			base.OnDestroyView();
		}
	}
}
