/*
 * Shows a localized dialog announcing a rank change, and on the OK button asks the user manager to
 * register the user as an expert, closing itself when registration completes or fails. The click
 * handler subscribes to the manager's completion and failure events and then calls
 * RegisterAsExpert. Both result handlers unsubscribe both handlers, call CancelRegisterAsExpert
 * and then Dismiss. OnDestroy unsubscribes again, which removes the engine's references to this
 * dialog's handlers.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Cybebex.Screens.Dialogs;
using Cybebex.BL.Constants;
using Cybebex.BL;
using Android.Graphics;
using Cybebex.Utils;

namespace Cybebex
{
	public class RankUpdatedDialog : ADialogScreen
	{

		public RankUpdatedDialog () : base()
		{
		}
		
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate (Resource.Layout.screenRankUpdatedDialog, container, false);
			// Each call passes a translation key and a default text as the second argument.
			view.FindViewById<TextView>(Resource.Id.RankUpdatedDialog_TextLabel_Line1).Text = TranslationManager.GetTranslation("expert-congratulations", "CONGRATULATIONS !");
			view.FindViewById<TextView>(Resource.Id.RankUpdatedDialog_TextLabel_Line2).Text = TranslationManager.GetTranslation("expert-youhavereached", "YOU HAVE REACHED THE");
			view.FindViewById<TextView>(Resource.Id.RankUpdatedDialog_TextLabel_Line3).Text = TranslationManager.GetTranslation("expert-expertstatus", "EXPERT STATUS");
			view.FindViewById<Button>(Resource.Id.RankUpdatedDialog_ButtonOk).Text = TranslationManager.GetTranslation("expert-ok", "OK, MORE INFO!");
			view.FindViewById<TextView>(Resource.Id.RankUpdatedDialog_TextLabel_Terms).Text = TranslationManager.GetTranslation("expert-terms", "By clicking, you're agree with the terms and conditions of WelvoLor.");

			// The handler is attached only here, and the button is found again through View in
			// _onExpertClick. View is the view returned below.
			view.FindViewById<Button>(Resource.Id.RankUpdatedDialog_ButtonOk).Click += _onExpertClick;
			return view;
		}

		private void _onExpertClick (object sender, EventArgs e)
		{
			// The label switches to a waiting text while registration runs. Both outcomes dismiss
			// the dialog, so the label is never switched back.
			View.FindViewById<Button>(Resource.Id.RankUpdatedDialog_ButtonOk).Text = TranslationManager.GetTranslation("expert-wait", "Please wait");
			
			// Removing each handler before adding it keeps exactly one subscription, even if OK is
			// tapped several times before a result arrives. In C#, removing a handler that is not
			// subscribed does nothing.
			WelvoLorEngine.Instance.UserManager.OnExpertRegistrationComplete -= _onExpertComplete;
			WelvoLorEngine.Instance.UserManager.OnExpertRegistrationFailed -= _onExpertFailed;
			WelvoLorEngine.Instance.UserManager.OnExpertRegistrationComplete += _onExpertComplete;
			WelvoLorEngine.Instance.UserManager.OnExpertRegistrationFailed += _onExpertFailed;
			WelvoLorEngine.Instance.UserManager.RegisterAsExpert ();
		}

		void _onExpertComplete (object sender, EventArgs e)
		{
			// Completion and failure are handled the same way. Unsubscribing first keeps a later
			// event from reaching this dialog after it is dismissed.
			WelvoLorEngine.Instance.UserManager.OnExpertRegistrationComplete -= _onExpertComplete;
			WelvoLorEngine.Instance.UserManager.OnExpertRegistrationFailed -= _onExpertFailed;
			WelvoLorEngine.Instance.UserManager.CancelRegisterAsExpert ();

			Dismiss ();
		}
		
		void _onExpertFailed (object sender, EventArgs e)
		{
			WelvoLorEngine.Instance.UserManager.OnExpertRegistrationComplete -= _onExpertComplete;
			WelvoLorEngine.Instance.UserManager.OnExpertRegistrationFailed -= _onExpertFailed;
			WelvoLorEngine.Instance.UserManager.CancelRegisterAsExpert ();

			Dismiss ();
		}

		public override void OnDestroy ()
		{
			base.OnDestroy ();
			// This matters when the dialog is destroyed while a registration is still pending.
			// Otherwise the manager's events would still call into this destroyed instance.
			WelvoLorEngine.Instance.UserManager.OnExpertRegistrationComplete -= _onExpertComplete;
			WelvoLorEngine.Instance.UserManager.OnExpertRegistrationFailed -= _onExpertFailed;
		}
	}
}
