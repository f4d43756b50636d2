/*
 * Fills a list view with spot rows and shows at most the first 25 entries of the list it holds.
 * GetView inflates a row or reuses one and keeps the row's child views in a SpotListViewHolder
 * stored on its Tag. It then sets the title, type icon, thumbnail, colour block, visited mark and,
 * when a position is known, the distance. Setting Position sorts the list by distance, nearest
 * first, using SpotComparer, then notifies the view, so the 25 rows shown are the nearest spots.
 * The list is kept by reference, so this sort also reorders the caller's list.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.Util;
using Android.Views;
using Android.Widget;
using Cybebex.BL;
using Cybebex.Utils;
using Cybebex;
using Java.Lang;
using System;
using Cybebex.BL.Constants;
using Cybebex.Tools;
using System.Linq;
using Com.Nostra13.Universalimageloader.Core;

namespace Cybebex.Adapters
{
	public class SpotAdapter : BaseAdapter<SpotData> {
		private List<SpotData> _spotList;
		private Activity _activity;
		private Location _position;

		public SpotAdapter(Activity activity, List<SpotData> list, Location position) {
			_spotList = list;
			_activity = activity;
			_position = position;
		}

		public List<SpotData> List {
			get {
				return _spotList;
			}
		}
		
		public override long GetItemId(int position) {
			return position;
		}
		
		public override int Count {
			get {
				// At most 25 rows are shown. A list of 40 spots gives 25 rows and a list of 10
				// gives 10. The list itself is not trimmed.
				return System.Math.Min(_spotList.Count, 25);
			}
		}
		
		public override SpotData this[int index] {
			get { return _spotList[index]; }
		}
		
		public override int ViewTypeCount {
			get {
				return 1;
			}
		}

		public override Java.Lang.Object GetItem (int position)
		{
			return base.GetItem (position);
		}

		public override View GetView(int position, View convertView, ViewGroup parent) {
			SpotListViewHolder holder = null;
			SpotData s = _spotList[position];
			
			if (convertView == null) {
				holder = new SpotListViewHolder();
				convertView = _activity.LayoutInflater.Inflate(Resource.Layout.SpotListItem, parent, false);
				// The stripe colour is set only when a row is inflated, from that row's index:
				// index 0 gets row_odd and index 1 gets row_even.
				convertView.SetBackgroundResource(position % 2 == 0 ? Resource.Color.row_odd : Resource.Color.row_even);
				holder.SpotName = convertView.FindViewById<TextView>(Resource.Id.SpotName);
				holder.SpotImage = convertView.FindViewById<ImageView>(Resource.Id.SpotImage);
				holder.SpotType = convertView.FindViewById<ImageView>(Resource.Id.SpotType);
				holder.SpotVisited = convertView.FindViewById<ImageView>(Resource.Id.SpotVisited);
				holder.SpotDistance = convertView.FindViewById<TextView>(Resource.Id.SpotDistance);
				holder.SpotBackground = convertView.FindViewById<LinearLayout>(Resource.Id.SpotBackground);
				holder.MoreButton = convertView.FindViewById<ImageView>(Resource.Id.CybebexSpotDetailButton);

				convertView.Tag = holder;
				FontManager.applyFonts(convertView);
			} else {
				holder = (SpotListViewHolder) convertView.Tag;
			}
			
			if (holder != null) {
				// Retailer spots hide the detail button with Invisible, not Gone, so the button
				// keeps its space and rows stay aligned.
				if (s.Type.CompareTo(Cybebex.BL.Constants.SpotType.CybebexRetailer) == 0) {
					holder.MoreButton.Visibility = ViewStates.Invisible;
				} else {
					holder.MoreButton.Visibility = ViewStates.Visible;
				}
				holder.SpotName.Text = s.Title;
				holder.SpotType.SetImageResource(SpotUtils.SpotDrawable(s.Type, s.Status, _activity.Resources));
				holder.SpotDistance.Text = string.Empty;

				if (s.Medias != null && s.Medias.Count() > 0) {
					ImageLoader.Instance.DisplayImage(Tools.MediaPath.GetPath(s.Medias[0].url, 100, 75), holder.SpotImage);
				} else {
					// A null path is still passed to the loader, so a reused row's image view is
					// rebound instead of keeping the previous spot's picture.
					ImageLoader.Instance.DisplayImage(null, holder.SpotImage);
				}

				// A latitude of exactly 0 is treated as having no position, so no distance is
				// shown. Otherwise the spot is wrapped in a Location so DistanceTo can give
				// metres. The value and unit are joined with no space, so a value 1.2 with unit
				// "km" would give "1.2km away".
				if (_position != null && _position.Latitude != 0) {
					var location = new Location(string.Empty) {Latitude = s.Latitude, Longitude = s.Longitude};
					var dist = _position.DistanceTo(location);

					UnitValue uvalue = UUnits.GetValueInLocalSystem(dist, Constants.UnitType.Distance);

					holder.SpotDistance.Text = TranslationManager.GetTranslation("run-spotslist-distanceaway", "$distance away").Replace("$distance",uvalue.Value + string.Empty + uvalue.Unit);
				}

				// AddedByUser takes priority over Approved: dark blue first, then green for
				// approved spots, otherwise yellow.
				if (s.Status.CompareTo(SpotStatus.AddedByUser) == 0) {
					holder.SpotBackground.SetBackgroundResource(Resource.Drawable.rounded_corner_block_darkblue);
				} else if (s.Approved) {
					holder.SpotBackground.SetBackgroundResource(Resource.Drawable.rounded_corner_block_green);
				} else {
					holder.SpotBackground.SetBackgroundResource(Resource.Drawable.rounded_corner_block_yellow);
				}

				if (s.IsDiscovered) {
					holder.SpotVisited.Visibility = ViewStates.Visible;
				} else {
					holder.SpotVisited.Visibility = ViewStates.Gone;
				}
			}
			
			return convertView;

		}
		
		public Location Position {
			set {
				// Sorts the whole list in place, not only the 25 rows shown. A null position or an
				// empty list just stores the value, with no sort and no notify.
				_position = value;
				
				if (_position != null && _spotList != null && _spotList.Count > 0) {
					_spotList.Sort(0, _spotList.Count,new SpotComparer(_position));
					this.NotifyDataSetChanged();
				}
			}
		}

		/// <summary>
		/// Orders spots by straight-line distance in metres from the location given at
		/// construction. Equal distances compare as 0, and List.Sort is not stable, so such spots
		/// may swap places.
		/// </summary>
		public class SpotComparer : Comparer<SpotData> {
			private Location _location;

			public SpotComparer(Location location) {
				_location = location;
			}

			public override int Compare (SpotData obj1, SpotData obj2)
			{
				var location1 = new Location(string.Empty) {Latitude = obj1.Latitude, Longitude = obj1.Longitude};
				var location2 = new Location(string.Empty) {Latitude = obj2.Latitude, Longitude = obj2.Longitude};
				var distance1 = location1.DistanceTo(_location);
				var distance2 = location2.DistanceTo(_location);

				if (distance1 < distance2) {
					return -1;
				} else if (distance1 > distance2) {
					return 1;
				} else {
					return 0;
				}
			}
		}
		#region [ View Holder ]

		/// <summary>
		/// Holds the child views of one row, looked up once. It derives from Java.Lang.Object
		/// because a view's Tag only accepts a Java object.
		/// </summary>
		public class SpotListViewHolder  : Java.Lang.Object {
			public TextView SpotName;
			public TextView SpotDistance;
			public ImageView SpotImage;
			public ImageView SpotType;
			public ImageView SpotVisited;
			public ImageView MoreButton;
			public LinearLayout SpotBackground;
		}
		#endregion
	}

}
