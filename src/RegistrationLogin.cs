/*
 * Login screen of the registration flow. Email login and Facebook login share one path: each
 * subscribes to UserManager's login events through _listen before starting the call, and the first
 * result unsubscribes and cancels through _stopListening. _facebookLogin records which path is
 * running, because a failed Facebook login opens the r_mail sign-up screen instead of showing an
 * error. Password reset uses its own pair of events, and every message is shown on the UI thread
 * through _alert.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Android.OS;
using Android.Views;
using Android.Widget;
using Cybebex.BL;
using Cybebex.Utils;
using MobileAppTracking;
using Xamarin.Facebook;

namespace Cybebex
{
	/// <summary>r_login: sign in with email and password, or with Facebook; a forgotten password is sent by email.</summary>
	public class RegistrationLogin : ARegistrationScreen, Session.IStatusCallback, Request.IGraphUserCallback
	{
		/// <summary>
		/// Passed to the Facebook session open request as its activity request code.
		/// </summary>
		public const int FACEBOOK_REQUEST_CODE = 5678;

		private DialogManager _dm;
		private EditText _email;
		private EditText _password;
		private Button _login;
		private Button _forgot;
		private Button _facebook;
		/// <summary>
		/// True while a Facebook login is pending; it decides what _onLoginError does.
		/// </summary>
		private bool _facebookLogin;

		public RegistrationLogin()
		{
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View v = inflater.Inflate(Resource.Layout.RegistrationLogin, container, false);
			_dm = new DialogManager(FragmentManager);

			_email = v.FindViewById<EditText>(Resource.Id.Registration_email);
			_password = v.FindViewById<EditText>(Resource.Id.Registration_pwd);
			_login = v.FindViewById<Button>(Resource.Id.RegistrationLogin);
			_login.Click += _onLogin;
			_forgot = v.FindViewById<Button>(Resource.Id.LoginForgotPwd);
			_forgot.Click += _onForgotPassword;
			_facebook = v.FindViewById<Button>(Resource.Id.FacebookConnect);
			_facebook.Click += _onFacebook;

			FontManager.applyFonts(v);
			_initEditosSlides(v);
			return v;
		}

		/// <summary>
		/// Sets each text from the translation table with English defaults, then clears
		/// _languageChanged.
		/// </summary>
		protected override void _updateTranslations()
		{
			View.FindViewById<TextView>(Resource.Id.registerStep2Title).Text = TranslationManager.GetTranslation("registration-login", "LOG IN");
			_email.Hint = TranslationManager.GetTranslation("registration-email", "Email");
			_password.Hint = TranslationManager.GetTranslation("registration-password", "Password");
			_login.Text = TranslationManager.GetTranslation("registration-login", "LOG IN");
			_forgot.Text = TranslationManager.GetTranslation("registration-forgotpassword", "Forgot your password?");
			_facebook.Text = TranslationManager.GetTranslation("registration-signupfb", "SIGNUP WITH FACEBOOK");
			_languageChanged = false;
		}

		public static bool IsEmail(string text)
		{
			return !string.IsNullOrEmpty(text) && Regex.IsMatch(text.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
		}

		/// <summary>
		/// Translates the text and shows it on the UI thread, since it is called from UserManager
		/// event handlers. A given callback runs with the way the alert was closed.
		/// </summary>
		private void _alert(string key, string text, Action<DialogResponseType> callback = null)
		{
			// a success closes itself, an error stays until the user closes it
			Activity.RunOnUiThread(() => _dm.ShowAlert(TranslationManager.GetTranslation(key, text), string.Empty, string.Empty, callback, callback != null));
		}

		#region email login

		private void _onLogin(object sender, EventArgs e)
		{
			// Both fields are checked before any request is made; a failed check only shows an
			// alert.
			if (!IsEmail(_email.Text) || string.IsNullOrEmpty(_password.Text))
			{
				_alert("registration-error-login", "Please enter your email and your password.");
				return;
			}
			_facebookLogin = false;
			// Handlers are added before Log starts, so a result raised during the call still
			// reaches them.
			_listen();
			WelvoLorEngine.Instance.UserManager.Log(_email.Text.Trim(), _password.Text);
		}

		private void _listen()
		{
			WelvoLorEngine.Instance.UserManager.OnLogged += _onLogged;
			WelvoLorEngine.Instance.UserManager.OnLoginError += _onLoginError;
		}

		private void _stopListening()
		{
			WelvoLorEngine.Instance.UserManager.OnLogged -= _onLogged;
			WelvoLorEngine.Instance.UserManager.OnLoginError -= _onLoginError;
			// Also cancels the login, so nothing more arrives after the first result.
			WelvoLorEngine.Instance.UserManager.CancelLogin();
		}

		private void _onLogged(object sender, EventArgs e)
		{
			_stopListening();
			_alert("registration-login-success", "Successfully logged", _onSuccessClosed);
		}

		private void _onLoginError(object sender, EventArgs e)
		{
			_stopListening();
			// After a failed Facebook login the user goes to r_mail, which prefills its fields
			// from the Facebook data stored in OnCompleted.
			if (_facebookLogin)
				Activity.RunOnUiThread(() => Navigator.SetURL("root/registration/r_mail"));
			else
				_alert("registration-error-incorrectuser", "WRONG EMAIL OR PASSWORD");
		}

		private void _onSuccessClosed(DialogResponseType response)
		{
			// MEMORY holds the URL to return to after login; it is cleared before navigating so it
			// is used only once.
			string url = Navigator.MEMORY;
			Navigator.MEMORY = string.Empty;
			Navigator.SetURL(url);
		}

		#endregion

		#region password

		private void _onForgotPassword(object sender, EventArgs e)
		{
			if (!IsEmail(_email.Text))
			{
				_alert("registration-error-email", "Please enter your email.");
				return;
			}
			// Both handlers are added before the reset starts; _stopPassword removes them on
			// either outcome.
			WelvoLorEngine.Instance.UserManager.OnPasswordComplete += _onPasswordComplete;
			WelvoLorEngine.Instance.UserManager.OnPasswordError += _onPasswordError;
			WelvoLorEngine.Instance.UserManager.ResetPassword(_email.Text.Trim());
		}

		private void _onPasswordComplete(object sender, EventArgs e)
		{
			_stopPassword();
			_alert("registration-password-sent", "A new password has been sent to your email.");
		}

		private void _onPasswordError(object sender, EventArgs e)
		{
			_stopPassword();
			_alert("home-error-title", "AN ERROR OCCURED");
		}

		private void _stopPassword()
		{
			WelvoLorEngine.Instance.UserManager.OnPasswordComplete -= _onPasswordComplete;
			WelvoLorEngine.Instance.UserManager.OnPasswordError -= _onPasswordError;
		}

		#endregion

		#region facebook

		private void _onFacebook(object sender, EventArgs e)
		{
			MobileAppTracker.Instance.MeasureAction(MATEventsIds.FACEBOOK_INSCRIPTION);
			// A missing or closed session is replaced by a new one built with the app id from
			// resources.
			if (Session.ActiveSession == null || Session.ActiveSession.IsClosed)
				Session.ActiveSession = new Session.Builder(Activity).SetApplicationId(Activity.Resources.GetString(Resource.String.fb_new_app_id)).Build();
			// An already open session skips the login dialog and requests the profile at once.
			if (Session.ActiveSession.IsOpened)
			{
				Request.ExecuteMeRequestAsync(Session.ActiveSession, this);
				return;
			}
			Session.OpenRequest request = new Session.OpenRequest(Activity);
			request.SetPermissions(new string[] { "public_profile", "email", "user_birthday", "user_location", "publish_actions", "user_activities" });
			request.SetCallback(this);
			request.SetRequestCode(FACEBOOK_REQUEST_CODE);
			// The outcome comes back through Call, which is registered as the request callback.
			Session.ActiveSession.OpenForPublish(request);
		}

		public void Call(Session session, SessionState state, Java.Lang.Exception exception)
		{
			// Only an opened session or an exception is acted on; other state changes are ignored.
			if (state == SessionState.Opened)
				Request.ExecuteMeRequestAsync(session, this);
			else if (exception != null)
				_alert("home-error-title", "AN ERROR OCCURED");
		}

		public void OnCompleted(global::Xamarin.Facebook.Model.IGraphUser user, Response response)
		{
			// With no profile, nothing happens and no login is started.
			if (user == null)
				return;
			IDictionary<string, Java.Lang.Object> map = user.AsMap();
			Java.Lang.Object email;
			Java.Lang.Object id;
			// TryGetValue leaves email or id null when the profile lacks that key.
			map.TryGetValue("email", out email);
			map.TryGetValue("id", out id);

			// Stored for RegistrationMail, which prefills its fields from these values if the
			// login fails.
			AppSessionData.FACEBOOK_ID = (string)id;
			AppSessionData.FACEBOOK_FIRSTNAME = user.FirstName;
			AppSessionData.FACEBOOK_LASTNAME = user.LastName;
			AppSessionData.FACEBOOK_MAIL = (string)email;

			_facebookLogin = true;
			_listen();
			WelvoLorEngine.Instance.UserManager.LogFacebook((string)id, (string)email);
		}

		#endregion

		/// <summary>
		/// Unsubscribes directly rather than through _stopListening, so a login in progress is not
		/// cancelled here.
		/// </summary>
		public override void OnDestroy()
		{
			_stopPassword();
			WelvoLorEngine.Instance.UserManager.OnLogged -= _onLogged;
			WelvoLorEngine.Instance.UserManager.OnLoginError -= _onLoginError;
			// _login is null if the view was never created; the three buttons are set together, so
			// one check covers all of them.
			if (_login != null)
			{
				_login.Click -= _onLogin;
				_forgot.Click -= _onForgotPassword;
				_facebook.Click -= _onFacebook;
			}
			base.OnDestroy();
		}
	}
}
