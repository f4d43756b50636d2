/*
 * Inflates the welcome popup and fills each text view and the button with strings looked up by
 * key, with an English default passed alongside. The dialog dismisses itself when the button is
 * tapped.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Cybebex.BL;
using System;

namespace Cybebex
{
	public class HomeEditoDialog : Cybebex.Screens.Dialogs.ADialogScreen
	{
		public HomeEditoDialog() : base()
		{
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.welcome_popup, container, false);
			view.FindViewById<TextView>(Resource.Id.welcome_welcome).Text = TranslationManager.GetTranslation("welcome-welcome", "WELCOME TO");
			view.FindViewById<TextView>(Resource.Id.welcome_cybebex).Text = TranslationManager.GetTranslation("welcome-cybebex", "CYBEBEX CITY TRAIL™");
			view.FindViewById<TextView>(Resource.Id.welcome_thanks).Text = TranslationManager.GetTranslation("welcome-thanks", "Thanks for downloading the CITYTRAIL app! ");
			view.FindViewById<TextView>(Resource.Id.welcome_begining).Text = TranslationManager.GetTranslation("welcome-begining", "This is just the beginning of CITYTRAIL, so be sure to check back regularly for new routes and interesting spots to explore in your city.");
			view.FindViewById<TextView>(Resource.Id.welcome_missing).Text = TranslationManager.GetTranslation("welcome-missing", "Think something is missing? ");
			view.FindViewById<TextView>(Resource.Id.welcome_feedback).Text = TranslationManager.GetTranslation("welcome-feedback", "Share feedback with #citytrail");
			view.FindViewById<Button>(Resource.Id.welcome_button).Text = TranslationManager.GetTranslation("welcome-begin", "BEGIN");
			// The handler is removed again in _onClick, so it handles at most one tap.
			view.FindViewById<Button>(Resource.Id.welcome_button).Click += _onClick;

			return view;
		}

		void _onClick(object sender, EventArgs e)
		{
			
			// View is the view returned by OnCreateView. Detaching before Dismiss keeps a quick
			// second tap from calling Dismiss again. This dialog never raises OnPositive, so a
			// DialogManager caller only sees the Closed response that the base class raises on
			// stop.
			View.FindViewById<Button>(Resource.Id.welcome_button).Click -= _onClick;
			Dismiss();
		}
	}
}
