/*
 * Builds one page of the highlighted-cities pager: the city's name and, when present, its picture
 * from the image loader. Tapping it raises OnItemSelected with the item's id and the HIGHLIGHTED
 * type, using the same event arguments as HomeEditoItem. The click handler is removed when the
 * view is destroyed.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Com.Nostra13.Universalimageloader.Core;
using Cybebex.Utils;

namespace Cybebex.Screens.Fragments
{
	/// <summary>A page of the home pager of highlighted cities: the city's picture and name.</summary>
	public class HomeHighlightedFragment : Android.Support.V4.App.Fragment
	{
		/// <summary>
		/// Shared by both home page types; Type tells the listener which kind of id it got.
		/// </summary>
		public class EditoEventArgs : EventArgs
		{
			public int Id { get; set; }
			public HomeEditoType Type { get; set; }
		}

		public event EventHandler<EditoEventArgs> OnItemSelected;

		private HomeItem _item;

		/// <summary>
		/// Leaves _item null, so the view stays unfilled and taps raise nothing.
		/// </summary>
		public HomeHighlightedFragment()
		{
		}

		public HomeHighlightedFragment(HomeItem item)
		{
			_item = item;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.HomeHighlightedCities, container, false);
			if (_item != null)
			{
				view.FindViewById<TextView>(Resource.Id.HomeCityTitle).Text = _item.Name;
				// Pictures are asked for at 320 by 150, flatter than the 320 by 250 of
				// HomeEditoItem.
				if (_item.Media != null)
					ImageLoader.Instance.DisplayImage(MediaUtils.GetPath(_item.Media, 320, 150), view.FindViewById<ImageView>(Resource.Id.home_highlighted_media));
			}
			view.Click += _onClick;
			FontManager.applyFonts(view);
			return view;
		}

		private void _onClick(object sender, EventArgs e)
		{
			// The type is fixed to HIGHLIGHTED whatever the item holds.
			if (OnItemSelected != null && _item != null)
				OnItemSelected(this, new EditoEventArgs() { Id = _item.Id, Type = HomeEditoType.HIGHLIGHTED });
		}

		public override void OnDestroyView()
		{
			// Unhooks the click so the destroyed view holds no reference to this fragment.
			if (View != null)
				View.Click -= _onClick;
			base.OnDestroyView();
		}
	}
}
