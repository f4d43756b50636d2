/*
 * Side-menu layout in which the first child is the menu and the second is the content. Open, Close
 * and Toggle set _opened and call _apply, which shows or hides the menu and shifts the content
 * right by a fraction of the container width. Each then raises its matching completion event
 * straight away.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Cybebex
{
	/// <summary>
	/// Side menu container (after garuma's FlyOutMenu): its first child is the menu, its second the
	/// content, which slides right to uncover the menu. The slide ends at once.
	/// </summary>
	public class FlyOutContainer : FrameLayout
	{
		/// <summary>
		/// Share of the container width that the content moves right when open: a 1000 px wide
		/// container shifts it 800 px.
		/// </summary>
		private const float MENU_RATIO = 0.8f;

		private bool _opened;

		public event Action OnAnimationOpenComplete;
		public event Action OnAnimationCloseComplete;

		public FlyOutContainer(Context context) : base(context)
		{
		}

		public FlyOutContainer(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public FlyOutContainer(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
		}

		public bool Opened
		{
			get { return _opened; }
		}

		private View MenuView
		{
			get { return ChildCount > 0 ? GetChildAt(0) : null; }
		}

		private View ContentView
		{
			get { return ChildCount > 1 ? GetChildAt(1) : null; }
		}

		/// <summary>
		/// Reapplies the current state once the view is attached, so a state set before attachment
		/// still takes effect.
		/// </summary>
		protected override void OnAttachedToWindow()
		{
			base.OnAttachedToWindow();
			_apply();
		}

		public void Toggle()
		{
			if (_opened)
				Close();
			else
				Open();
		}

		public void Open()
		{
			_opened = true;
			_apply();
			if (OnAnimationOpenComplete != null)
				OnAnimationOpenComplete();
		}

		public void Close()
		{
			_opened = false;
			_apply();
			if (OnAnimationCloseComplete != null)
				OnAnimationCloseComplete();
		}

		private void _apply()
		{
			// Missing children are skipped, so a container with fewer than two children does not
			// throw.
			if (MenuView != null)
				MenuView.Visibility = _opened ? ViewStates.Visible : ViewStates.Gone;
			if (ContentView != null)
				ContentView.TranslationX = _opened ? Width * MENU_RATIO : 0;
		}
	}
}
