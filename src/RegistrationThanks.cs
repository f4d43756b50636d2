/*
 * Closes registration by recording a tracking action, filling the screen's texts from
 * TranslationManager with English fallbacks, and wiring its buttons to Navigator routes. Skip
 * leads to the home route, completing the profile leads to a further registration route, and the
 * back button goes back one step. OnDestroy finds the buttons in the view again to detach the same
 * handlers.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using MobileAppTracking;
using Cybebex.BL;
using Newtonsoft.Json;
using Cybebex.Screens;

namespace Cybebex
{
	public class RegistrationThanks : ARegistrationScreen
	{
		public RegistrationThanks () : base ()
		{
		}

		public override Android.Views.View OnCreateView (Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			// This runs on every call to OnCreateView, so recreating the view records the action
			// again.
			MobileAppTracker.Instance.MeasureAction ( MATEventsIds.VALID_INSCRIPTION );

			// Inflated without a parent, so the layout parameters of the layout root are not
			// resolved against a container.
			var view = inflater.Inflate ( Resource.Layout.ThankYouScreen, null );

			view.FindViewById<TextView>(Resource.Id.textView1).Text = TranslationManager.GetTranslation("registration-thankyou", "THANK YOU");
			view.FindViewById<TextView>(Resource.Id.textView2).Text = TranslationManager.GetTranslation("registration-complete", "You are now registered to the CityTrail App. ");
			view.FindViewById<TextView>(Resource.Id.textView3).Text = TranslationManager.GetTranslation("registration-completeprofile", "Complete your profile to enhance your experience and test CITYTRAIL products.");
			view.FindViewById<Button>(Resource.Id.buttonCompleteProfile).Text = TranslationManager.GetTranslation("registration-completeprofile-action", "COMPLETE MY PROFILE NOW");
			view.FindViewById<Button>(Resource.Id.buttonSkip).Text = TranslationManager.GetTranslation("registration-completeprofile-skip", "SKIP");

			view.FindViewById<Button>( Resource.Id.buttonCompleteProfile ).Click += _onCompleteNow;
			view.FindViewById<Button>( Resource.Id.buttonSkip ).Click += _onSkip;

			Utils.FontManager.applyFonts ( view );

			// This text and the back button sit apart from the block above but get the same
			// treatment.
			view.FindViewById<TextView> ( Resource.Id.textView ).Text = TranslationManager.GetTranslation( "registration-login", "LOG IN" );
			view.FindViewById<ImageButton> ( Resource.Id.backbutton ).Click += _onBack;

			_initEditosSlides ( view );

			return view;
		}
		private void _onBack(object sender, EventArgs e)
		{
			// Goes back to whatever Navigator shows before this screen.
			Navigator.Back();
		}

		/// <summary>
		/// Called when skip buttton pressed
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event arguments.</param>
		private void _onSkip( object sender, EventArgs e)
		{
			// Leaves registration for the home route.
			Navigator.SetURL ( "root/main_activity/home", false );
		}

		/// <summary>
		/// Called when cumplete now button pressed
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event arguments.</param>
		private void _onCompleteNow( object sender, EventArgs e)
		{
			// Goes on to the next registration route to fill in the profile.
			Navigator.SetURL ( "root/registration/r_citytrail", false );
		}

		public override void OnDestroy ()
		{
			base.OnDestroy ();
			// View is null if no view was created. The handlers are looked up by the same ids used
			// in OnCreateView so the same delegates are removed.
			if ( View!=null ){
				View.FindViewById<ImageButton> ( Resource.Id.backbutton ).Click -= _onBack;
				View.FindViewById<Button>( Resource.Id.buttonCompleteProfile ).Click -= _onCompleteNow;
				View.FindViewById<Button>( Resource.Id.buttonSkip ).Click -= _onSkip;
			}
		}
	}
}
