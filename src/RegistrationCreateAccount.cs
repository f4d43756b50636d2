/*
 * Shows the create-account screen: it fills the title, explanation and button texts from
 * TranslationManager and, when the button is tapped, sends the navigator to the r_movescount
 * registration path.
 */
using System;

using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Graphics;

using Android.Graphics.Drawables;
using Cybebex.Screens;

using Cybebex.BL;
using Cybebex.Utils;

namespace Cybebex
{
	public class RegistrationCreateAccount : ACybebexScreen
	{
		private Button _movescountConnect;
		
		public RegistrationCreateAccount():base()
		{
		}
		
		public override View OnCreateView (Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			// Inflated with no parent, so the root's layout parameters from the XML are not
			// applied at inflation.
			var layout = inflater.Inflate(Resource.Layout.Registration_Create_Account, null, false);

			layout.FindViewById<TextView>(Resource.Id.r_create_account_title).Text = TranslationManager.GetTranslation("registration-create-account", "CREATE YOUR ACCOUNT");
			layout.FindViewById<TextView>(Resource.Id.r_create_account_explain).Text = TranslationManager.GetTranslation("registration-mouvescount-explain", "WELVOLOR USE THE MOVESCOUNT PLATFORM AND THE SERVICES OF OUR PARTNER SUUNTO.");
			
			_movescountConnect = layout.FindViewById<Button>(Resource.Id.r_create_account_connect);
			_movescountConnect.Text = TranslationManager.GetTranslation("registration-movescount_connect", "MOVESCOUNT CONNECT");
			_movescountConnect.Click += _onMovesCountConnect;

			FontManager.applyFonts (layout);
			
			return layout;
		}

		private void _onMovesCountConnect (object sender, EventArgs e)
		{
			// The path starts at root and ends with r_movescount twice, matching the r_movescount
			// case in the registration activity's NavigatorUpdate.
			Navigator.SetURL("root/registration/r_movescount/r_movescount");
		}
	}
}
