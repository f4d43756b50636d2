/*
 * Builds one page of a home pager from a HomeItem and its HomeEditoType. The view shows the title,
 * a subtitle whose content depends on the type, an optional picture through the image loader, and
 * a pictogram only for spots. Tapping the page raises OnItemSelected with the item's id and type,
 * using HomeHighlightedFragment's event arguments. The click handler is removed when the view is
 * destroyed.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Com.Nostra13.Universalimageloader.Core;
using Cybebex.BL;
using Cybebex.BL.Constants;
using Cybebex.Constants;
using Cybebex.Tools;
using Cybebex.Utils;

namespace Cybebex.Screens.Fragments
{
	/// <summary>A page of a home pager: a city, trail, spot, event or community run of the current city.</summary>
	public class HomeEditoItem : Android.Support.V4.App.Fragment
	{
		/// <summary>
		/// Raised with Id and Type so the listener can open the matching screen.
		/// </summary>
		public event EventHandler<HomeHighlightedFragment.EditoEventArgs> OnItemSelected;

		private HomeItem _item;
		private HomeEditoType _type;

		/// <summary>
		/// Leaves _item null, so the view stays unfilled and taps raise nothing.
		/// </summary>
		public HomeEditoItem()
		{
		}

		public HomeEditoItem(HomeItem item, HomeEditoType type)
		{
			_item = item;
			_type = type;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.HomeEditoItemLayout, container, false);
			// Without an item only the bare layout is returned, though the click handler is still
			// wired.
			if (_item != null)
			{
				view.FindViewById<TextView>(Resource.Id.HomeEditoTitle).Text = _item.Name;
				view.FindViewById<TextView>(Resource.Id.HomeEditoSubTitle).Text = _subTitle();
				// Media is asked for at 320 by 250 through MediaUtils.GetPath.
				if (_item.Media != null)
					ImageLoader.Instance.DisplayImage(MediaUtils.GetPath(_item.Media, 320, 250), view.FindViewById<ImageView>(Resource.Id.home_edito_media));
				var picto = view.FindViewById<ImageView>(Resource.Id.home_edito_picto);
				// Spot pictograms are always drawn in their approved form; for every other type
				// the pictogram view is removed from layout.
				if (_type == HomeEditoType.SPOT)
					picto.SetImageResource(SpotUtils.SpotDrawable(_item.SpotType, SpotStatus.Approved, Resources));
				else
					picto.Visibility = ViewStates.Gone;
			}
			view.Click += _onClick;
			FontManager.applyFonts(view);
			return view;
		}

		private string _subTitle()
		{
			// Built on each view creation from _type; types not listed get an empty subtitle.
			switch (_type)
			{
				case HomeEditoType.CITY:
					// With the default texts, 4 itineraries and 12 spots read "4 ROUTES - 12
					// SPOTS".
					return _item.ItineraryCount + " " + TranslationManager.GetTranslation("home-city-routes", "ROUTES") + " - "
						+ _item.SpotCount + " " + TranslationManager.GetTranslation("home-city-spots", "SPOTS");
				case HomeEditoType.TRAIL:
					// Distance is converted to the local unit system with one decimal, ascent with
					// none, then both are joined with the spot count.
					UnitValue distance = UUnits.GetValueInLocalSystem(_item.Distance, UnitType.Distance, 1);
					UnitValue ascent = UUnits.GetValueInLocalSystem(_item.Ascent, UnitType.Height, 0);
					return distance.Value + distance.Unit + " - " + ascent.Value + ascent.Unit + " - "
						+ _item.SpotCount + " " + TranslationManager.GetTranslation("home-city-spots", "SPOTS");
				case HomeEditoType.SPOT:
					// Spots show their prepared distance text as it stands.
					return _item.SpotDistance;
				case HomeEditoType.COMMUNITY_RUN:
				case HomeEditoType.EVENT:
					// Community runs and events use the "f" pattern: full date with short time, in
					// the current culture.
					return _item.DateTime.ToString("f");
			}
			return string.Empty;
		}

		private void _onClick(object sender, EventArgs e)
		{
			// Guarded so a page built without an item, or with no listener, ignores taps.
			if (OnItemSelected != null && _item != null)
				OnItemSelected(this, new HomeHighlightedFragment.EditoEventArgs() { Id = _item.Id, Type = _type });
		}

		/// <summary>
		/// Unhooks the click so the destroyed view holds no reference to this fragment.
		/// </summary>
		public override void OnDestroyView()
		{
			if (View != null)
				View.Click -= _onClick;
			base.OnDestroyView();
		}
	}
}
