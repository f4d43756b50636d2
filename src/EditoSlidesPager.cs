/*
 * A row of bullets marking the slide count and the selected slide: SetNumItems adds one default
 * bullet per slide and SetSelectedItem swaps the highlight.
 */
using System.Collections.Generic;

using Android.Content;
using Android.Util;
using Android.Widget;

namespace Cybebex
{
	public class EditoSlidesPager : LinearLayout
	{
		List<ImageView> _items;
		/// <summary>
		/// -1 means no bullet is selected yet, so the first SetSelectedItem has nothing to reset.
		/// </summary>
		int _currentItemSelected=-1;

		public EditoSlidesPager (Context context) : base(context)
		{
			_initialize (context);
		}
		public EditoSlidesPager (Context context,IAttributeSet attrs) : base(context,attrs)
		{
			_initialize (context);
		}
		public EditoSlidesPager (Context context,IAttributeSet attrs,int defStyle) : base(context,attrs,defStyle)
		{
			_initialize (context);
		}
		

		void _initialize (Context context)
		{
			ShowDividers = ShowDividers.Middle;
			SetDividerDrawable (this.Context.Resources.GetDrawable(Resource.Drawable.divider));
			_items = new List<ImageView> ();
		}

		public void SetNumItems(int numItems)
		{
			ImageView img;
			// Bullets are appended to any already present; the list is not cleared first.
			for (var i = 0; i < numItems; i++) {
				img = new ImageView (Context);
				img.SetImageResource (Resource.Drawable.bullet_default);
				this.AddView (img);
				_items.Add (img);
			}
		}

		public void SetSelectedItem(int idx)
		{
			if (_currentItemSelected >= 0)
				_items [_currentItemSelected].SetImageResource (Resource.Drawable.bullet_default);
			
			// idx must lie within the bullets added so far.
			_items [idx].SetImageResource (Resource.Drawable.bullet_selected);
			_currentItemSelected = idx;
		}

	}
}
