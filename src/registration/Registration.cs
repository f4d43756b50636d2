/*
 * Hosts the registration flow as an activity: a ScreenManager swaps registration fragments into a
 * holder, and a background image comes from slide items loaded by the base class. OnCreate wires
 * the shared navigator and session data, maps each path key to a fragment type, then calls
 * _loadData. The base class later hands the items to _buildContent, which subscribes to the
 * session's slide events. Each navigator update shows the fragment mapped to its path, an empty
 * navigator finishes the activity, and OnDestroy undoes the subscriptions and releases the screen
 * manager.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Support.V4.App;
using Android.Graphics.Drawables;

using Cybebex.Constants;
using Cybebex.Screens;
using Cybebex.Utils;
using Cybebex.SAL.Responses;
using Cybebex.BL;

namespace Cybebex.registration
{
	[Activity(Label = "Registration", Theme="@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]            
	public class Registration : AEditoSlidesParserActivity
	{
		private ScreenManager _screenManager;
		private Button _abortButton;
		private ImageButton _backButton;
		private RegistrationBackgroundImage _background;

		/// <summary>
		/// Created fresh for each activity instance in OnCreate and cleared in OnDestroy.
		/// </summary>
		public UserPostData NEW_USER {get;set;}

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			NEW_USER = new UserPostData();
			
			Navigator = CybebexAndroid.Current.Navigator;
			AppSessionData = CybebexAndroid.Current.AppSessionData;
			
			// This activity sits at level 1 under the registration path, and its fragments are
			// placed one level deeper.
			_path = "registration";
			_level = 1;
			
			// Set view
			SetContentView (Resource.Layout.Registration);

			// Set Menu Bar
			MenuBar = FindViewById<MenuBar>(Resource.Id.registration_menubar);

			// Set Decor
			View _fake_bar = FindViewById<View>(Resource.Id.registration_content_fakebar);
			
			// Create and set up the screen managerr
			_screenManager = new ScreenManager();
			_screenManager.FragmentManager = this.SupportFragmentManager;
			_screenManager.Holder = Resource.Id.registration_content_holder;
			_screenManager.Navigator = Navigator;
			_screenManager.AppSessionData = AppSessionData;
			_screenManager.Level = _level + 1;
		
			// The keys mapped here are the path segments that NavigatorUpdate passes to
			// ShowFragment.
			_screenManager.MapView(typeof(RegistrationHome), "r_home");
			_screenManager.MapView(typeof(RegistrationLogin), "r_login");
			_screenManager.MapView(typeof(RegistrationCreateAccount), "r_create_account");
			_screenManager.MapView(typeof(RegistrationSignUp), 	"r_citytrail");
			_screenManager.MapView(typeof(RegistrationThanks), 	"r_thanks");
			_screenManager.MapView(typeof(RegistrationMail), "r_mail");

			// Apply Fonts
			FontManager.applyFonts (_fake_bar);

			_type = EditoSlidesType.Register;

			_loadData();
		}

		private void _onAbort(object sender, EventArgs e)
		{
			_backButton.Click -= _onAbort;

			Navigator.ClearBack();
			Navigator.Back();
		}

		/// <summary>
		/// When the navigator has nothing left, the activity closes itself after the base handling.
		/// </summary>
		protected override void NavigatorEmpty ()
		{
			base.NavigatorEmpty ();
			
			this.Finish();
		}

		private void _onBack (object sender, EventArgs e)
		{
			Navigator.ClearBack();
			Navigator.Back();
		}

		protected override void NavigatorUpdate (AppNavigatorData data)
		{
			string path = string.Empty;

			switch(data.Path)
			{
			case "r_home":
				path = TranslationManager.GetTranslation("registration-login", "LOGIN");
				break;
			case "r_login":
				path = TranslationManager.GetTranslation("registration-login", "LOGIN");
				break;
			case "r_movescount":
				path = TranslationManager.GetTranslation("registration-signup", "SIGN UP");
				break;
			case "r_citytrail":
				path = TranslationManager.GetTranslation("registration-signup", "SIGN UP");
				break;
			default:
				path = TranslationManager.GetTranslation("registration-login", "LOGIN");
				break;
			}
			
			if(data != null && data.Path != null ){
				_screenManager.ShowFragment(data.Path, false);	
			}
		}

		protected override void OnActivityResult(int requestCode, Result resultCode, Android.Content.Intent data)
		{
			// Base OnActivityResult

			base.OnActivityResult (requestCode, resultCode, data);

			// Handle FB callback

			if (requestCode == 1234) {
				// Both request codes forward the result to the active Facebook session so it can
				// process the returned intent.
				Xamarin.Facebook.Session.ActiveSession.OnActivityResult (this, requestCode, (int)resultCode, data);
			}

			//  Handle FB callback FT

			if (requestCode == RegistrationLogin.FACEBOOK_REQUEST_CODE) {
				Xamarin.Facebook.Session.ActiveSession.OnActivityResult (this, requestCode, (int)resultCode, data);
			}
		}
		
		protected override void OnDestroy ()
		{
			if(_backButton != null)
			{
				_backButton.Click -= _onBack;
				_backButton = null;
			}

			if(_screenManager != null)
			{
				_screenManager.Dispose();
				_screenManager = null;
			}

			if(_abortButton != null)
			{
				_abortButton.Click -= _onAbort;
				_abortButton = null;
			}

			NEW_USER = null;

			// The handlers added in _buildContent are removed and the shared slide items cleared,
			// so the session data no longer calls back into this destroyed activity.
			AppSessionData.SelectedEditoSlidesItemChange -= _onEditoSlidesItemChange;
			AppSessionData.EditoSlidesBackgroundBlurChange -= _onEditoBlurredBackgroundChanged;
			AppSessionData.ClearEditoSlidesItems ();

			base.OnDestroy ();
		}

		protected override void _buildContent (List<EditoSlidesItem> items)
		{
			AppSessionData.EditoSlidesItems = items;	
			AppSessionData.SelectedEditoSlidesItemChange += _onEditoSlidesItemChange;
			AppSessionData.EditoSlidesBackgroundBlurChange += _onEditoBlurredBackgroundChanged;
			
			_background = FindViewById<RegistrationBackgroundImage>(Resource.Id.background_image);
			// Shows the background of the currently selected slide, passing the fixed arguments
			// 320 and 568.
			_background.SetImage(items[AppSessionData.SelectedEditoSlideItem].Background, 320, 568);
		}

		/// <summary>
		/// Follows selection changes in the session so the background matches the current slide.
		/// </summary>
		private void _onEditoSlidesItemChange(object sender, EventArgs e)
		{
			_background.SetImage(AppSessionData.EditoSlidesItems[AppSessionData.SelectedEditoSlideItem].Background, 320, 568);
		}

		private void _onEditoBlurredBackgroundChanged(object sender, EventArgs e)
		{
			_background.SetIsBlurred(AppSessionData.IsEditoSlideBackgroundBlurred);
		}

		/// <summary>
		/// Web-service errors are ignored here.
		/// </summary>
		protected override void _onErrorWebservice ()
		{
		}
	}
}
