/*
 * Drives the registration landing screen, which offers Facebook sign-up, email sign-up, login,
 * terms and close, above a horizontally paged strip of editorial slides. OnCreateView wires each
 * button to a handler that either changes the Navigator URL or starts a flow. For Facebook,
 * _onFBConnect opens a session with this class as its status callback. Call then issues a "me"
 * request whose result arrives in OnCompleted, which stores the profile in AppSessionData and asks
 * the engine's UserManager to log in. Login outcome events come back to OnUserLoginError or
 * onUserLogged, and each of those detaches both handlers. OnDestroy detaches everything this
 * screen subscribed.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.App;
using Cybebex.Utils;
using Android.Content;
using Cybebex.DAL;
using Cybebex.BL;
using Cybebex.BL.Constants;
using Android.Runtime;
using Cybebex.SAL.Responses;
using System.Collections.Generic;

using Xamarin.Facebook;
using Xamarin.Facebook.Model;
using MobileAppTracking;



namespace Cybebex
{
	/// <summary>
	/// Acts as its own Facebook session status callback and Graph user callback, so the whole
	/// Facebook round trip stays inside this fragment.
	/// </summary>
	public class RegistrationHome : ARegistrationScreen , global::Xamarin.Facebook.Session.IStatusCallback , global::Xamarin.Facebook.Request.IGraphUserCallback
	{		
		/// <summary>
		/// Created in OnCreateView from the fragment's FragmentManager; every alert on this screen
		/// goes through it.
		/// </summary>
		private DialogManager _dm;
		
		private EditoSlidesPager _pager;
		private PagedHorizontalScrollView _scrollView;
		/// <summary>
		/// Read from AppSessionData.EditoSlidesItems; its Count sets both the pager's item count
		/// and the number of slide screens.
		/// </summary>
		private List<EditoSlidesItem> _items;
		
		public RegistrationHome () {}
		

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Tells the base screen not to blur the background behind this layout.
			this._isBlurredBackground = false;
			
			View _v =  inflater.Inflate(Resource.Layout.r_registration_home, null);
			
			ImageButton b_close = _v.FindViewById<ImageButton>(Resource.Id.registration_home_button_close);
			b_close.Click += this._onClose;
			
			this._dm  = new DialogManager(FragmentManager);
			
			Button fb = _v.FindViewById<Button>(Resource.Id.registration_home_button_fb);
			fb.Text = TranslationManager.GetTranslation("registration-signupfb" , "SIGNUP WITH FACEBOOK");
			fb.Click += this._onFBConnect;
			
			Button mail = _v.FindViewById<Button>(Resource.Id.registration_home_button_mail);
			mail.Text = TranslationManager.GetTranslation("registration-signupemail" , "SIGNUP WITH EMAIL");
			mail.Click += this._onRegistration;

			Button login = _v.FindViewById<Button>(Resource.Id.registration_home_button_already);
			login.Text = TranslationManager.GetTranslation("registration-alreadyregistered" , "ALREADY REGISTERED");
			login.Click += this._alreadyRegistered;
			
			Button termes = _v.FindViewById<Button>(Resource.Id.registration_home_button_terms);
			termes.Text = TranslationManager.GetTranslation("registration-acceptterms" , "By registering, you accept the terms & conditions ");
			termes.Click += this._onTerms;
			
			FontManager.applyFonts(_v);
			
			// Builds the slide strip after FontManager has run over the inflated view.
			this._initEditosSlides(_v);
			
			return _v;
		}
		
		private void _onTerms(object sender , EventArgs e)
		{
			// The terms screen is addressed by casting the enum member to int, so the URL ends in
			// that member's numeric value.
			this.Navigator.SetURL("root/registration/r_home/edito:" + (int)ScreenEditoType.TermsAndConditions);
		}
		
		private void _onClose(object sender , EventArgs e)
		{
			this.Navigator.SetURL("root/main_activity/home");
		}
		
		/// <summary>
		/// Reached only through Call, once the session is open; a null user means nothing is stored
		/// and no login starts.
		/// </summary>
		public void OnCompleted( global::Xamarin.Facebook.Model.IGraphUser user , global::Xamarin.Facebook.Response response)
		{
			IDictionary<string, Java.Lang.Object> map;
			
			if(user != null)
			{
				Java.Lang.Object _email = string.Empty;
				map = user.AsMap();
				// If the map has no "email" key, TryGetValue overwrites the initial empty string
				// with null, so FACEBOOK_MAIL and the login call can receive null.
				map.TryGetValue("email", out _email);
				
				Java.Lang.Object _facebookId;
				map.TryGetValue("id", out _facebookId);
				
				this.AppSessionData.FACEBOOK_ID = (string) _facebookId;
				this.AppSessionData.FACEBOOK_FIRSTNAME = user.FirstName;
				this.AppSessionData.FACEBOOK_LASTNAME = user.LastName;
				this.AppSessionData.FACEBOOK_MAIL = (string) _email;
				
				// Both handlers are attached before LogFacebook so that an outcome raised during
				// the call is not missed.
				WelvoLorEngine.Instance.UserManager.OnLoginError += this.OnUserLoginError;
				WelvoLorEngine.Instance.UserManager.OnLogged += this.onUserLogged;
				WelvoLorEngine.Instance.UserManager.LogFacebook((string) _facebookId , (string) _email);
				
			}
		}

		/// <summary>
		/// A failed Facebook login sends the user to the email registration form, while the
		/// Facebook fields stored in OnCompleted stay in AppSessionData.
		/// </summary>
		private void OnUserLoginError(object sender , EventArgs e)
		{
			// Navigation is posted to the UI thread because this handler is raised by the engine,
			// not by a view.
			Activity.RunOnUiThread(()=>
			                               {
			                               	this.Navigator.SetURL("root/registration/r_mail");
			                               	
			                               }
			                       );
			// Detaching both handlers makes each LogFacebook call produce exactly one reaction
			// here.
			WelvoLorEngine.Instance.UserManager.OnLoginError -= this.OnUserLoginError;
			WelvoLorEngine.Instance.UserManager.OnLogged -= this.onUserLogged;
			WelvoLorEngine.Instance.UserManager.CancelLogin();
		}
		
		private void onUserLogged(object sender , EventArgs e)
		{
			this.Activity.RunOnUiThread(()=>
			                               {
			                               	Console.WriteLine(WelvoLorEngine.Instance.UserManager.User.Uid);
			                               	// Passing _onSuccessClosed means navigation happens
			                               	// only after the user dismisses the success alert.
			                               	this._dm.ShowAlert(TranslationManager.GetTranslation("registration-login-success" , "Successfully logged") , string.Empty , string.Empty , this._onSuccessClosed , true); 	
			                               }
			                       );
			WelvoLorEngine.Instance.UserManager.OnLoginError -= this.OnUserLoginError;
			WelvoLorEngine.Instance.UserManager.OnLogged -= this.onUserLogged;
			WelvoLorEngine.Instance.UserManager.CancelLogin();
		}
		
		private void _onSuccessClosed(DialogResponseType response)
		{
			// A URL stored in Navigator.MEMORY wins over the home URL and is cleared after use, so
			// it is followed only once.
			if(!string.IsNullOrEmpty(this.Navigator.MEMORY))
			{
				this.Navigator.SetURL(this.Navigator.MEMORY);
				this.Navigator.MEMORY = string.Empty;
			}
			else
			{
				this.Navigator.SetURL("root/main_activity/home");
			}
			
		}
		
		private void _onUserRegistrationError(object sender, Cybebex.DAL.UserEventArgs e)
		{
        	// Clearing the active session makes the next Facebook tap build a new session from
        	// scratch.
        	Session.ActiveSession = null;
			WelvoLorEngine.Instance.UserManager.OnRegistrationError -= this._onUserRegistrationError;
			WelvoLorEngine.Instance.UserManager.OnRegistrationComplete -= this._onUserRegistered;
			Console.WriteLine("registration error " + e.Error);
			// Only FACEBOOK_ID_ALREADY_REGISTERED gets its own message; every other error shows
			// the generic error title.
			switch(e.Error)
			{
				case ErrorType.FACEBOOK_ID_ALREADY_REGISTERED :
					this._dm.ShowAlert(TranslationManager.GetTranslation("registration-alreadyregistered" , "ALREADY REGISTERED") , string.Empty , string.Empty , null , true);
					break;
				default:
					this._dm.ShowAlert(TranslationManager.GetTranslation("home-error-title" , "AN ERROR OCCURED") , string.Empty , string.Empty , null , true);
					break;
			}
		}
		
		private void _onUserRegistered(object sender, Cybebex.BL.UserManagerArgs<User> e)
		{
			
			WelvoLorEngine.Instance.UserManager.OnRegistrationError -= this._onUserRegistrationError;
			WelvoLorEngine.Instance.UserManager.OnRegistrationComplete -= this._onUserRegistered;
        	this.Navigator.SetURL("root/registration/r_thanks");
		}
		
		public void Call( global::Xamarin.Facebook.Session session , global::Xamarin.Facebook.SessionState state, Java.Lang.Exception exception)
		 {
		 	// Status changes other than Opened, including failures that carry an exception, are
		 	// ignored here.
		 	if (state == SessionState.Opened) 
		 	{
				global::Xamarin.Facebook.Request.ExecuteMeRequestAsync(session, this);
			}
		}
		
		
		
		
		
	
		private void _onFBConnect(object sender , EventArgs e)
		{
			MobileAppTracker.Instance.MeasureAction(MATEventsIds.FACEBOOK_INSCRIPTION);
			
			// The session is built lazily with the app id read from string resources, then reused
			// on later taps.
			if(Session.ActiveSession == null)
			{
				Session.ActiveSession = new Session.Builder(Activity).SetApplicationId(Activity.Resources.GetString(Resource.String.fb_new_app_id)).Build();
			}
			// An already open session skips Facebook entirely and goes to the email form.
			if(!Session.ActiveSession.IsOpened)
			{
				Session.OpenRequest request = new Session.OpenRequest(this.Activity);
				// These permissions are requested together through OpenForPublish, which is the
				// open call made below.
				request.SetPermissions(new string[] {"public_profile" , "email" , "user_birthday" , "user_location" , "publish_actions" , "user_activities" });

				request.SetCallback(this);
				request.SetRequestCode(1234);
								
				
				Session _session = Session.ActiveSession;
				// A closed session is replaced by a new Session built from the Activity and
				// installed as the active one before it is opened.
				if(_session == null || _session.IsClosed)
				{
					_session = new Session(Activity);
					Session.ActiveSession = _session;
				}
				_session.OpenForPublish(request);

			}
			else
			{
				this.Navigator.SetURL("root/registration/r_mail");
			}
			
			
			
		}
		
		
		
		
		private void _onRegistration(object sender , EventArgs e)
		{
			MobileAppTracker.Instance.MeasureAction(MATEventsIds.INSCRIPTION);
			
			// Clearing the Facebook fields keeps data from an earlier Facebook attempt out of the
			// email sign-up path.
			this.AppSessionData.FACEBOOK_ID = null;
			this.AppSessionData.FACEBOOK_FIRSTNAME = null;
			this.AppSessionData.FACEBOOK_LASTNAME = null;
			this.AppSessionData.FACEBOOK_MAIL = null;
			
			this.Navigator.SetURL("root/registration/r_mail");
			
		}
		
		private void _alreadyRegistered(object sender , EventArgs e)
		{
			this.Navigator.SetURL("root/registration/r_login");
		}
		
		protected override void NavigatorUpdate (AppNavigatorData data)
		{
			base.NavigatorUpdate (data);
			
			
			if(data.Path == "r_need_feature")
			{
				
			}
		}
		
		
		
		public override void OnDestroy()
		{
			
			// View can be null if the view was never created, so button handlers are detached only
			// when it exists.
			if(this.View != null)
			{
				this.View.FindViewById<Button>(Resource.Id.registration_home_button_already).Click -= this._alreadyRegistered;
				this.View.FindViewById<ImageButton>(Resource.Id.registration_home_button_close).Click -= this._onClose;
				
				this.View.FindViewById<Button>(Resource.Id.registration_home_button_fb).Click -= this._onFBConnect;
				this.View.FindViewById<Button>(Resource.Id.registration_home_button_mail).Click -= this._onRegistration;
			}
			
			// The engine is a long-lived singleton whose events keep a reference to this fragment,
			// so every handler is removed before the base teardown.
			WelvoLorEngine.Instance.UserManager.OnRegistrationError -= this._onUserRegistrationError;
			WelvoLorEngine.Instance.UserManager.OnRegistrationComplete -= this._onUserRegistered;
			WelvoLorEngine.Instance.UserManager.OnLoginError -= this.OnUserLoginError;
			WelvoLorEngine.Instance.UserManager.OnLogged -= this.onUserLogged;
			base.OnDestroy();
		}
		
		
		
		protected override void _buildEditoSlides(View v)
		{
			this._items = this.AppSessionData.EditoSlidesItems;
			
			this._pager = v.FindViewById<EditoSlidesPager>(Resource.Id.registration_edito_slides_pager);
			// With three items, for example, the pager gets 3 and starts with index 0 selected,
			// matching the first slide screen.
			this._pager.SetNumItems(this._items.Count);
			this._pager.SetSelectedItem(0);
			
			this._scrollView = v.FindViewById<PagedHorizontalScrollView>(Resource.Id.registration_edito_slides_scroll);
			this._scrollView.ScreenChanged += this._onScreenChanged;
			
			EditoSlidesLayout _layout;
			
			for(int i = 0 ; i < this._items.Count ; i++)
			{
				_layout = new EditoSlidesLayout(Activity);
				_layout.SetData(this._items[i]);
				// Each slide takes the scroll view's current Width and Height, so one slide fills
				// one page of the strip.
				_layout.LayoutParameters = new LinearLayout.LayoutParams(this._scrollView.Width , this._scrollView.Height);
				this._scrollView.AddScreen(_layout);
			}
		}
		
		private void _onScreenChanged(object sender, System.EventArgs e)
		{
			// ScreenIdx drives both the pager indicator and AppSessionData.SelectedEditoSlideItem,
			// keeping the two in step.
			this._pager.SetSelectedItem(this._scrollView.ScreenIdx);
			this.AppSessionData.SelectedEditoSlideItem = this._scrollView.ScreenIdx;
		}
		
		
		
		
		
		
	}
}
