/*
 * Shows a full-screen pause overlay on translucent black with one resume button. Pressing the
 * button dismisses the dialog. OnDismiss then raises OnUnpause, so subscribers hear about any
 * dismissal, not only a press of the button. OnDestroy detaches and disposes the button and clears
 * the subscribers.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Views;
using Android.Graphics;                        // Paint
using Android.OS;                              // Bundle
using Java.Net;                                // URL                    
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.Provider;
using Android.Runtime;
using Android.Widget;
using Cybebex;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Animation;
using Cybebex.Screens.Dialogs;

namespace Cybebex
{
	public class PauseFragment : ADialogScreen
	{
		//members
		Button _unPauseButton;


		public event EventHandler OnUnpause;

		public PauseFragment ( )
		{
			// Style 0 with the platform Theme gives a full-screen dialog.
			SetStyle ( 0, Android.Resource.Style.Theme);
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			Dialog.Window.RequestFeature (WindowFeatures.NoTitle);

			View view = inflater.Inflate(Resource.Layout.PausePopup, container, false);
			Utils.FontManager.applyFonts ( view );

			_unPauseButton = view.FindViewById<Button>(Resource.Id.unPAuse);

			// The label comes from TranslationManager, with "RESUME" as the fallback text.
			_unPauseButton.Text = Cybebex.BL.TranslationManager.GetTranslation ( "run-resume", "RESUME");
			_unPauseButton.Click += _onUnpause;

			var backgroundDrawable = new ColorDrawable(Color.Black.ToArgb() );
			// 150 of 255 alpha dims the screen behind without hiding it.
			backgroundDrawable.SetAlpha(150);
			Dialog.Window.SetBackgroundDrawable (backgroundDrawable);

			return view;
		}


		private void _onUnpause(object sender, EventArgs e)
		{
			// Detached before Dismiss, so a second tap cannot dismiss again.
			_unPauseButton.Click -= _onUnpause;
			Dismiss();
		}


		public override void OnDismiss(IDialogInterface dialog)
		{
			// Runs on every dismissal, including ones not caused by the button, and is skipped
			// when nobody has subscribed.
			if ( OnUnpause != null )
				OnUnpause.Invoke( this, EventArgs.Empty );
			base.OnDismiss(dialog);

		}
		public override void OnDestroy()
		{	
			base.OnDestroy();
			// The button is null if the view was never created; otherwise it is detached and
			// disposed, and set to null so this block runs only once.
			if ( _unPauseButton!=null ){
				_unPauseButton.Click -= _onUnpause;
				_unPauseButton.Dispose();
				_unPauseButton = null;
			}
			// Clearing the event lets this fragment drop the objects that subscribed to it.
			OnUnpause = null;
		}
	}
}
