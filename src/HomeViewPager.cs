/*
 * Shows a horizontally paged strip of home items of one HomeEditoType, with a button overlay (icon
 * and caption) pinned to its bottom. The constructor creates the adapter and the ViewPager, but
 * nothing joins the view tree until OnAttachedToWindow builds the layout once. Item selections
 * raised by the adapter are passed on through OnItemSelected only when the last gesture was not a
 * horizontal swipe, as DispatchTouchEvent decides, so dragging a page does not also count as a
 * tap.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;
using Cybebex.Utils;
using Cybebex.Screens.Fragments;
using Cybebex.BL;
using Android.Views.Animations;
using Com.Nostra13.Universalimageloader.Core;
using Android.Locations;
using Cybebex.Tools;
using System.Timers;

namespace Cybebex
{
	public class HomeViewPager : RelativeLayout
	{
		FragmentManager _fm;
		HomeEditoType _type;
		ViewPager _pager;
		float _downPosition = 0;
		/// <summary>
		/// Set each time the finger lifts: true when the gesture moved 100 raw pixels or less
		/// horizontally.
		/// </summary>
		bool _clickAllowed = true;
		InfiniteAdapter _adapter;
		public event EventHandler<HomeHighlightedFragment.EditoEventArgs> OnItemSelected;
		public HomeViewPager (Context context, FragmentManager fm, List<HomeItem> list, HomeEditoType type) : base (context)
		{
			_fm = fm;
			_adapter = new InfiniteAdapter (_fm, list, type);
			_adapter.OnItemSelected += _onItemSelected;
			
			_pager = new ViewPager (Context);
			_pager.Adapter = _adapter;
			_type = type;

			// With more than one item, side padding plus SetClipToPadding(false) lets the
			// neighbouring pages show at both edges; a single item fills the width.
			if(list.Count > 1)
			{
				if(_type.CompareTo(HomeEditoType.HIGHLIGHTED) == 0)
				{
					_pager.SetPadding(DisplayUtils.DpToPx(Android.App.Application.Context, 80),0,DisplayUtils.DpToPx(Android.App.Application.Context, 80),0); 
				}else{
					_pager.SetPadding(DisplayUtils.DpToPx(Android.App.Application.Context, 10),0,DisplayUtils.DpToPx(Android.App.Application.Context, 10),0); 
				}
				_pager.SetClipToPadding(false); 
			}
		}
		
		public HomeViewPager (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}
		public void Clear()
		{
			_adapter.Clear();
		}
		/// <summary>
		/// Drops the adapter's selection when the gesture that produced it was judged a swipe.
		/// </summary>
		void _onItemSelected(object sender, HomeHighlightedFragment.EditoEventArgs e)
		{
			if(OnItemSelected != null && _clickAllowed)
			{
				OnItemSelected(this, e);
			}
		}
		/// <summary>
		/// Runs before the event reaches the pager and its pages, so _clickAllowed is already
		/// updated when a child reacts to the Up event. Example: down at RawX 300 and up at 180
		/// gives a distance of 120, which is over 100, so the resulting selection is dropped. The
		/// threshold is in pixels, not dp.
		/// </summary>
		public override bool DispatchTouchEvent (MotionEvent e)
		{
			if (e.Action == MotionEventActions.Down) {
				_downPosition = e.RawX;
			}
			if(e.Action == MotionEventActions.Up)
			{
				if(Math.Abs(_downPosition - e.RawX) > 100)
				{	
					_clickAllowed = false;
				}else{
					_clickAllowed = true;
				}
			}
			return base.DispatchTouchEvent(e);
		}
		
		protected override void OnAttachedToWindow ()
		{
			base.OnAttachedToWindow ();
			// OnAttachedToWindow can run again after a detach. Once the pager has a parent the
			// layout is already built, and adding a view that already has a parent throws.
			if (_pager.Parent != null)
				return;
			var lp = new LinearLayout.LayoutParams(LayoutParams.MatchParent,LayoutParams.WrapContent);
			lp.SetMargins(0,DisplayUtils.DpToPx(Android.App.Application.Context, 2),0,DisplayUtils.DpToPx(Android.App.Application.Context, 2));
			this.LayoutParameters = lp;

			LinearLayout.LayoutParams parameters;
			// Pager height depends on the type: 150 dp for HIGHLIGHTED, 350 dp for CITY and 250 dp
			// for every other type.
			if(_type.CompareTo(HomeEditoType.HIGHLIGHTED) == 0)
			{
				parameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent,DisplayUtils.DpToPx(Android.App.Application.Context, 150));
			}else if(_type.CompareTo(HomeEditoType.CITY) == 0){
				parameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent,DisplayUtils.DpToPx(Android.App.Application.Context, 350));
			}else{
				parameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent,DisplayUtils.DpToPx(Android.App.Application.Context, 250));

			}
			_pager.PageMargin = DisplayUtils.DpToPx(Android.App.Application.Context, 2);
			
			_pager.LayoutParameters = parameters;
			_pager.OffscreenPageLimit = 3;
			_pager.Id = this.Id + 1;
			
			this.AddView(_pager);

			// The overlay is 120 dp tall and aligned to the bottom of this RelativeLayout. It
			// draws over the pager because it is added after it.
			var overlay = new LinearLayout(Context);
			overlay.Orientation = Orientation.Vertical;
			
			RelativeLayout.LayoutParams rp = new RelativeLayout.LayoutParams(LayoutParams.MatchParent,DisplayUtils.DpToPx(this.Context,120));
			rp.AddRule(LayoutRules.AlignParentBottom);
			overlay.LayoutParameters = rp;
			overlay.SetGravity(GravityFlags.CenterHorizontal);
			this.AddView(overlay);
			
			var img = new ImageView(Context);
			LinearLayout.LayoutParams LP = new LinearLayout.LayoutParams(DisplayUtils.DpToPx(this.Context, 50),DisplayUtils.DpToPx(this.Context, 50));
			
			img.SetScaleType(ImageView.ScaleType.CenterInside);
			LP.Gravity = GravityFlags.Center;
			
			overlay.AddView(img);
			
			var editotext = new TextView(Context);
			LinearLayout.LayoutParams lpeditortext = new LinearLayout.LayoutParams(LayoutParams.WrapContent,LayoutParams.WrapContent);
			lpeditortext.Gravity = GravityFlags.Center;
			lpeditortext.SetMargins(0,DisplayUtils.DpToPx(this.Context,10),0,0);
			editotext.LayoutParameters = lpeditortext;

			// CITY shows its icon with no caption. A type with no case here, such as HIGHLIGHTED,
			// keeps an empty caption and no icon.
			switch(_type)
			{
			case HomeEditoType.CITY:
				editotext.Text = string.Empty;
				img.SetImageDrawable(Resources.GetDrawable(Resource.Drawable.home_slides_button_city));
				break;
			case HomeEditoType.TRAIL:
				editotext.Text = TranslationManager.GetTranslation("home-trail-viewroute","VIEW THIS ROUTE");
				img.SetImageDrawable(Resources.GetDrawable(Resource.Drawable.home_slides_button_trail));
				break;
			case HomeEditoType.SPOT:
				img.SetImageDrawable(Resources.GetDrawable(Resource.Drawable.home_slides_button_spot));
				editotext.Text = TranslationManager.GetTranslation("home-spot-viewspot","VIEW THIS SPOT");
				break;
			}
			editotext.SetTextSize(ComplexUnitType.Sp,12.5f);
			editotext.SetAllCaps(true);
			editotext.SetTextColor(this.Resources.GetColor(Resource.Color.lightGrey));
			editotext.SetSingleLine(true);
			overlay.AddView(editotext);

			// The pager moves to page index 200 only when there is more than one page; with a
			// single page it stays at index 0.
			if(_pager.Adapter.Count > 1)
			{
				_pager.CurrentItem = 200;
			}
		}
	}
}
