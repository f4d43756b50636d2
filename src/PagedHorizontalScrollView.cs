/*
 * Horizontal scroll view that snaps to whole-width pages. Pages are added to an inner horizontal
 * LinearLayout via AddScreen. OnScrollChanged tracks the page under the centre and the last scroll
 * delta, and raises ScreenChanged when the page changes. OnTouchEvent picks the page to snap to
 * when the finger lifts.
 */
using System;

using Android.Widget;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Graphics;


namespace Cybebex
{
	public class PagedHorizontalScrollView : HorizontalScrollView
	{
		LinearLayout _layout;
		int _screenIdxOnStartDrag;
		int _numScreens;
		int _velocity;
		bool _isFirstMove = true;

		// deferred scroll
		int _screenIdxOnDraw = -1;


		public PagedHorizontalScrollView (Context context) : base(context)
		{
			_initialize ();
		}
		public PagedHorizontalScrollView (Context context,IAttributeSet attrs) : base(context,attrs)
		{
			_initialize ();
		}
		public PagedHorizontalScrollView (Context context,IAttributeSet attrs,int defStyle) : base(context,attrs,defStyle)
		{
			_initialize ();
		}

		public event EventHandler ScreenChanged;

		public int OffsetX
		{
			get;
			private set;
		}
		public int ScreenIdx
		{
			get;
			private set;
		}

		void _initialize ()
		{
			this.HorizontalScrollBarEnabled = false;
			_layout = new LinearLayout (Context);
			_layout.LayoutParameters = new FrameLayout.LayoutParams (LayoutParams.MatchParent,LayoutParams.MatchParent);
			_layout.Orientation = Orientation.Horizontal;
			this.AddView (_layout);
		}

		public void AddScreen(View v)
		{
			_layout.AddView (v);
			_numScreens++;
		}

		protected override void OnScrollChanged (int l, int t, int oldl, int oldt)
		{
			base.OnScrollChanged (l, t, oldl, oldt);
			var prevScreenIdx = ScreenIdx;
			// Negative when scrolling toward later pages, positive toward earlier ones.
			_velocity=oldl - l;
			ScreenIdx = _getCurrentScreenIndex (l);
			OffsetX = l;
			if (prevScreenIdx != ScreenIdx && ScreenChanged != null)
				ScreenChanged (this, System.EventArgs.Empty);
		}

		int _getCurrentScreenIndex (int position)
		{
			// Rounds to the nearest page: with Width 320, position 500 gives floor(660 / 320) = 2;
			// the result is clamped to the last page.
			var idx= (int)Math.Floor((float)(position + Width / 2) / (float)(Width));
			if (idx < 0)
				idx = 0;
			if (idx >= _numScreens)
				idx = _numScreens - 1;
			return idx;
		}

		int _getScreenOffsetX (int screenIdx)
		{
			if (screenIdx < 0)
				return 0;
			return screenIdx * Width;
		}

		public override bool OnTouchEvent (MotionEvent e)
		{				
			if (e.Action == MotionEventActions.Move && _isFirstMove)
			{
				// The page at the start of a drag is the base for the snap decision.
				_screenIdxOnStartDrag = ScreenIdx;
				_isFirstMove = false;
			}

			if (e.Action == MotionEventActions.Up)
			{
				// A last delta beyond 5 pixels moves one page from where the drag began; a slower
				// release snaps back to the nearest page.
				if (_velocity < -5)
				{
					SmoothScrollTo (_getScreenOffsetX (_screenIdxOnStartDrag+1), 0);
				}
				else if (_velocity > 5)
				{
					SmoothScrollTo (_getScreenOffsetX (_screenIdxOnStartDrag-1), 0);
				}
				else 
					SmoothScrollTo (_getScreenOffsetX (ScreenIdx), 0);

				_isFirstMove = true;
				// Returning without calling the base keeps the base view from handling the release
				// itself.
				return false;
			}
			return base.OnTouchEvent (e);
		}

		public void ScrollToScreen(int screenIdx)
		{
			if (Width == 0 && Height == 0) // not initialized 
			{
				// Before layout the width is zero, so the scroll is stored and retried on the next
				// draw.
				_screenIdxOnDraw = screenIdx;
			} 
			else 
			{
				this.ScrollTo (_getScreenOffsetX(screenIdx), 0);
				_screenIdxOnDraw = -1;
			}
		}

		protected override void OnDraw (Canvas canvas)
		{
			base.OnDraw (canvas);
			if (_screenIdxOnDraw != -1)
				ScrollToScreen (_screenIdxOnDraw);
		}
	}
}
