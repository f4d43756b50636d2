/*
 * Drives a view pager of media pages, where each page is a fragment showing either a static trail
 * map or a remote image. ViewPagerMediaAdapter creates one ViewPagerMediaFragment per
 * ViewPagerMediaItem and records it by position, so GetFragment can return it later. The fragment
 * inflates a shared frame, fills it according to the item's Type, and passes resume, pause and
 * low-memory calls on to its map. For a map page, drawing waits until the map reports it is ready.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;
using Android.Support.V4.App;
using cybebex.screens.Map;
using Cybebex.BL.Constants;
using Cybebex.BL;
using Cybebex.Tools;
using Java.Util;
using Cybebex.Utils;
using Android.Graphics.Drawables;
using System;
using Android.Graphics;
using Com.Nostra13.Universalimageloader.Core;

namespace Cybebex
{
	internal class ViewPagerMediaAdapter : FragmentPagerAdapter {
		private List<ViewPagerMediaItem> _list;
		private Dictionary<int, ViewPagerMediaFragment> _fragments;

		public ViewPagerMediaAdapter(FragmentManager fm, List<ViewPagerMediaItem> list) : base(fm) {
			// The caller's list is kept by reference, so AddItem and Dispose change it for the
			// caller too.
			_list = list;
			_fragments = new Dictionary<int, ViewPagerMediaFragment>();
		}

		public void AddItem(ViewPagerMediaItem item) {
			// Does not notify the pager; the caller must call NotifyDataSetChanged before the new
			// page appears.
			_list.Add(item);
		}

		public override int GetItemPosition(Java.Lang.Object @object) {
			// Returning PositionNone makes every NotifyDataSetChanged drop and rebuild all current
			// pages.
			return Android.Support.V4.View.PagerAdapter.PositionNone;
		}
		
		public override Android.Support.V4.App.Fragment GetItem(int position) {
			ViewPagerMediaFragment frag = ViewPagerMediaFragment.NewInstance(_list[position]);
			// Replaces any earlier fragment stored for the same position, so GetFragment returns
			// the latest one.
			_fragments[position] = frag;
			return frag;
		}

		public override void DestroyItem (View container, int position, Java.Lang.Object @object)
		{
			base.DestroyItem (container, position, @object);
		}

		public ViewPagerMediaFragment GetFragment(int position) {
			ViewPagerMediaFragment frag;
			// Returns null for a position whose fragment has not been created yet.
			return _fragments.TryGetValue(position, out frag) ? frag : null;
		}

		public override int Count {
			// Also returns 0 after Dispose, which sets the list to null.
			get { return _list != null ? _list.Count() :  0;}
		}

		protected override void Dispose (bool disposing)
		{
			base.Dispose (disposing);

			if (disposing) {
				if (_list != null) {
					_list.Clear();
					_list = null;
				}
				
				if (_fragments != null) {
					_fragments.Clear();
					_fragments = null;
				}
			}
		}
	}

	public class ViewPagerMediaFragment : Android.Support.V4.App.Fragment {
		private ViewPagerMediaItem _data;
		private CybebexMapViewTest _map;
		private ImageView _image;

		public ViewPagerMediaFragment() {

		}

		public ViewPagerMediaFragment(ViewPagerMediaItem data) {
			_data = data;
		}

		public static ViewPagerMediaFragment NewInstance(ViewPagerMediaItem viewPagerMediaItem) {   
			// The item is held in a field, not in an arguments Bundle, so it is lost when the
			// system recreates the fragment.
			return new ViewPagerMediaFragment(viewPagerMediaItem);
		}

		public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState) {
			var view = inflater.Inflate(Resource.Layout.TrailMap, container, false);

			// recreated by the system with the empty constructor: no item to show
			if (_data == null)
				return view;

			if (_data.Type == ViewPagerMediaType.Map)
			{
				// the pager rebuilds the view of a page it detached: its former map goes first
				if (_map != null) {
					_map.OnMapReady -= _onMapReady;
					_map.OnDestroy();
				}
				_map = new cybebex.screens.Map.CybebexMapViewTest(Activity);
				_map.FragmentManager = FragmentManager;

				(view.FindViewById<FrameLayout>(Resource.Id.MapFrame)).AddView(_map);

				if (_map != null) {
					// The map is 238 dp tall, the same height the image branch uses.
					_map.MapHeight = DisplayUtils.DpToPx(Activity, 238);
					_map.RemoveInteraction();
					_map.OnCreate(null);

					// Covers a map that is ready at once as well as one that becomes ready later;
					// _onMapReady unsubscribes itself in both cases.
					if (_map.IsReady) {
						_onMapReady(this, EventArgs.Empty);
					} else {
						_map.OnMapReady += new EventHandler(_onMapReady);
					}
				}
			} else {
				FrameLayout frame = view.FindViewById<FrameLayout>(Resource.Id.MapFrame);

				_image = new ImageView(Activity);
				_image.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, DisplayUtils.DpToPx(Activity, 238));
				_image.SetScaleType(ImageView.ScaleType.CenterCrop);
				frame.AddView(_image);
	
				// Requests the image through MediaPath at 640 by 480, and the loader fills the
				// view asynchronously.
				ImageLoader.Instance.DisplayImage(MediaPath.GetPath(_data.ImageUrl, 640, 480), _image);
			}
			
			
			return view;
		}
		
		public override void OnResume ()
		{
			base.OnResume ();

			if (_map != null) {
				_map.OnResume();
			}
		}
		
		public override void OnPause ()
		{
			base.OnPause ();

			if (_map != null) {
				_map.OnPause();
			}
		}

		public override void OnLowMemory ()
		{
			base.OnLowMemory ();

			if (_map != null) {
				_map.OnLowMemory();
			}
		}

		private void _onMapReady(object sender, EventArgs e) {
			_map.OnMapReady -= _onMapReady;

			TrailData trailData = _data.TrailData;

			// TrailData must be set on map items. Spots are added before the itinerary is drawn
			// and used to frame the map.
			foreach(SpotData spot in trailData.Spots)
			{
				_map.AddSpot(spot);
			}
			
			_map.AddItinerary(trailData.Itinerary, trailData, true, false);
			_map.Bounds (trailData.Itinerary);
			_map.RemoveInteraction();
		}
		
		public override void OnDestroy ()
		{
			base.OnDestroy ();

			if (_image != null) {
				_image.SetImageDrawable(null);
				_image.SetImageBitmap(null);
				_image.Dispose();
				_image = null;
			}

			if (_map != null) {
				_map.OnMapReady -= _onMapReady;
				_map.OnDestroy();
				_map = null;
			}
			
			_data = null;
		}
	}

	public class ViewPagerMediaItem {
		
		public ViewPagerMediaType Type {
			get;
			set;
		}
		
		public TrailData TrailData {
			get;
			set;
		}
		
		public string ImageUrl {
			get;
			set;
		}
		
		public ViewPagerMediaItem() {
		}
	}
}
