/*
 * A ScrollView that reports every vertical scroll through OnScrollChange. It raises
 * OnScrollDirectionChange only when the direction flips with a move of more than 1 px.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Cybebex
{
	public class ScrollViewWithListener : ScrollView
	{
		public class ScrollViewArgs : EventArgs
		{
			public bool Up { get; set;}
			public int t{ get; set;}
			public int oldt{ get; set;}
		}
		public event EventHandler<ScrollViewArgs> OnScrollDirectionChange;
		public event EventHandler<ScrollViewArgs> OnScrollChange;
		
		/// <summary>
		/// Starts as up, so the first downward move of more than 1 px raises a change with Up
		/// false.
		/// </summary>
		bool _wasUp = true;
		
		public ScrollViewWithListener (Context context) : base (context)
		{
		}
		
		public ScrollViewWithListener (Context context, IAttributeSet attrs, int defStyle): base (context, attrs, defStyle)
		{
		}
		public ScrollViewWithListener (Context context, IAttributeSet attrs): base (context, attrs)
		{
		}

		protected override void OnScrollChanged (int l, int t, int oldl, int oldt)
		{
			base.OnScrollChanged (l, t, oldl, oldt);
			// Equal positions take this branch with a zero delta and raise nothing.
			if (t <= oldt) 
			{	
				if(Math.Abs(oldt - t) > 1 && !_wasUp)
				{
					_wasUp = true;
					if(OnScrollDirectionChange != null){
						OnScrollDirectionChange(this, new ScrollViewArgs(){ Up = true});
					}
				}
			}
			else if (t >= oldt) { 
				if(Math.Abs(oldt - t) > 1 && _wasUp)
				{
					_wasUp = false;
					if(OnScrollDirectionChange != null){
						OnScrollDirectionChange(this, new ScrollViewArgs(){ Up = false});
					}
				}
			}
			if(OnScrollChange != null){
				// Up is left false in these args; only t and oldt are set.
				OnScrollChange(this, new ScrollViewArgs(){ t = t, oldt = oldt});
			}
		}
	}
}
