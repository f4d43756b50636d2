/*
 * Shows a full-screen dialog over translucent black that closes when its slider reports an unlock.
 * Every dismissal passes through OnDismiss, which raises OnUnlock. OnDestroy releases the slider
 * and clears the subscribers.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Cybebex.Screens.Dialogs;

namespace Cybebex
{
	public class LockScreenFragment : ADialogScreen
	{
		//members.
		private SliderUnlock _slider;

		public event EventHandler OnUnlock;


		public LockScreenFragment ()
		{
			// Style 0 with the platform Theme makes the dialog fill the screen.
			SetStyle ( 0, Android.Resource.Style.Theme);
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			Dialog.Window.RequestFeature (WindowFeatures.NoTitle);
			View view = inflater.Inflate(Resource.Layout.PopupLockScreen, container, false);
			Utils.FontManager.applyFonts ( view );

			_slider = view.FindViewById<SliderUnlock> ( Resource.Id.slider );
			_slider.OnUnlocked += _onUnlock;

			var backgroundDrawable = new ColorDrawable(Color.Black.ToArgb() );
			// 150 of 255, so the screen behind stays partly visible.
			backgroundDrawable.SetAlpha(150);
			Dialog.Window.SetBackgroundDrawable (backgroundDrawable);

			return view;
		}

		private void _onUnlock(object sender, EventArgs e)
		{
			// Unsubscribes first, so a repeated unlock signal cannot call Dismiss a second time.
			_slider.OnUnlocked -= _onUnlock;
			Dismiss();
		}

		public override void OnDismiss(IDialogInterface dialog)
		{
			if ( OnUnlock != null )
				OnUnlock.Invoke(this, EventArgs.Empty);
			base.OnDismiss(dialog);
		}

		public override void OnDestroy()
		{	
			base.OnDestroy();
			if( _slider != null ){
				_slider.OnUnlocked -= _onUnlock;
				_slider.Dispose();
				_slider = null;
			}
			// Drops the references to subscribers that this fragment was holding.
			OnUnlock = null;
		}
	}
}
