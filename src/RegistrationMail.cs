/*
 * Sign-up form of the registration flow. NavigatorUpdate prefills it from the Facebook data in
 * AppSessionData and fills the country spinner, loading the countries first if needed. Choosing
 * the USA reveals a state spinner, and that same visibility decides whether a state is required
 * and sent. _onValidate runs _check, copies the fields into the Registration activity's NEW_USER
 * and calls RegisterUser after subscribing to its two events. Success navigates to r_thanks;
 * failure shows an alert.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using Cybebex.BL;
using Cybebex.DAL;
using Cybebex.SAL.Responses;
using Cybebex.Screens.Settings;
using Cybebex.Utils;

namespace Cybebex
{
	/// <summary>r_mail: create an account (prefilled from Facebook when signing up with it).</summary>
	public class RegistrationMail : ARegistrationScreen
	{
		private DialogManager _dm;
		private EditText _email;
		private EditText _password;
		private EditText _passwordConfirm;
		private EditText _firstname;
		private EditText _lastname;
		private Spinner _countries;
		private Spinner _states;
		/// <summary>
		/// Its visibility is the single flag for the US-only state field, read by _check and
		/// _onValidate.
		/// </summary>
		private View _statesContainer;
		private CheckBox _optin;
		private Button _validate;
		private ImageButton _back;

		public RegistrationMail()
		{
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View v = inflater.Inflate(Resource.Layout.RegistrationMail, container, false);
			_dm = new DialogManager(FragmentManager);

			_email = v.FindViewById<EditText>(Resource.Id.Registration_email);
			_password = v.FindViewById<EditText>(Resource.Id.Registration_pwd);
			_passwordConfirm = v.FindViewById<EditText>(Resource.Id.Registration_pwd_confirm);
			_firstname = v.FindViewById<EditText>(Resource.Id.Registration_firstname);
			_lastname = v.FindViewById<EditText>(Resource.Id.Registration_lastname);
			_countries = v.FindViewById<Spinner>(Resource.Id.Registration_login_country_spinner);
			_countries.ItemSelected += _onCountrySelected;
			_statesContainer = v.FindViewById(Resource.Id.Registration_login_states_container);
			// Hidden until a country titled USA is picked.
			_statesContainer.Visibility = ViewStates.Gone;
			_states = v.FindViewById<Spinner>(Resource.Id.Registration_login_states_spinner);
			var states = FormUtils.StatesAdapter();
			_states.Adapter = new SpinnerAdapter(Activity, Resource.Layout.defaut_spinner_text, states);
			// The selection starts on the adapter's last entry.
			_states.SetSelection(states.Count - 1);
			_optin = v.FindViewById<CheckBox>(Resource.Id.Registration_optin);
			_validate = v.FindViewById<Button>(Resource.Id.Registration_signin_validate);
			_validate.Click += _onValidate;
			_back = v.FindViewById<ImageButton>(Resource.Id.RegistrationBackButton);
			_back.Click += _onBack;

			FontManager.applyFonts(v);
			_initEditosSlides(v);
			return v;
		}

		protected override void NavigatorUpdate(AppNavigatorData data)
		{
			// prefill from Facebook (null for an email sign-up)
			_email.Text = AppSessionData.FACEBOOK_MAIL ?? string.Empty;
			_firstname.Text = AppSessionData.FACEBOOK_FIRSTNAME ?? string.Empty;
			_lastname.Text = AppSessionData.FACEBOOK_LASTNAME ?? string.Empty;

			// When the countries are not loaded yet, the handler is added before LoadCountries so
			// the response is not missed.
			if (AppSessionData.AllCountries != null)
				_fillCountries();
			else
			{
				AppSessionData.OnAllCountriesResponse += _onAllCountriesLoaded;
				AppSessionData.LoadCountries();
			}
		}

		protected override void _updateTranslations()
		{
			View.FindViewById<TextView>(Resource.Id.RegistrationTitle).Text = TranslationManager.GetTranslation("registration-signup", "SIGN UP");
			View.FindViewById<TextView>(Resource.Id.registerStep1Title).Text = TranslationManager.GetTranslation("registration-createaccount", "CREATE YOUR ACCOUNT");
			// Fixed step counter, not translated.
			View.FindViewById<TextView>(Resource.Id.registerStep).Text = "1/2";
			_email.Hint = TranslationManager.GetTranslation("registration-email", "Email");
			_password.Hint = TranslationManager.GetTranslation("registration-password", "Password");
			_passwordConfirm.Hint = TranslationManager.GetTranslation("registration-passwordconfirm", "Confirm password");
			_firstname.Hint = TranslationManager.GetTranslation("registration-firstname", "First name");
			_lastname.Hint = TranslationManager.GetTranslation("registration-lastname", "Last name");
			_optin.Text = TranslationManager.GetTranslation("registration-optin", "I want to receive the Cybebex news");
			_validate.Text = TranslationManager.GetTranslation("global-validate", "VALIDATE");
			_languageChanged = false;
		}

		private void _onAllCountriesLoaded(object sender, AppSessionData.AppSessionArgs e)
		{
			// The handler removes itself after one call. Activity is null once the fragment is
			// detached, and then nothing is filled.
			AppSessionData.OnAllCountriesResponse -= _onAllCountriesLoaded;
			if (AppSessionData.AllCountries != null && Activity != null)
				Activity.RunOnUiThread(_fillCountries);
		}

		private void _fillCountries()
		{
			// Guards against a call that arrives before the view exists.
			if (_countries == null)
				return;
			var names = new List<string>();
			foreach (Country country in AppSessionData.AllCountries)
				names.Add(country.Title);
			// A trailing placeholder is added and selected, so no country is chosen at first: with
			// 3 countries the list has 4 names, and position 3 maps to no Country.
			names.Add(TranslationManager.GetTranslation("registration-country", "Country"));
			_countries.Adapter = new SpinnerAdapter(Activity, Resource.Layout.defaut_spinner_text, names);
			_countries.SetSelection(names.Count - 1);
		}

		private Country _selectedCountry
		{
			get
			{
				var all = AppSessionData.AllCountries;
				int i = _countries.SelectedItemPosition;
				// Positions match AllCountries indexes; the placeholder or an empty selection
				// (position -1) gives null.
				return all != null && i >= 0 && i < all.Count ? all[i] : null;
			}
		}

		private void _onCountrySelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			var country = _selectedCountry;
			// Only a country whose Title is exactly "USA" shows the states.
			_statesContainer.Visibility = country != null && country.Title == "USA" ? ViewStates.Visible : ViewStates.Gone;
		}

		private string _check()
		{
			// Returns the message of the first failing rule, or null when all pass; the rules run
			// in field order.
			if (!RegistrationLogin.IsEmail(_email.Text))
				return TranslationManager.GetTranslation("registration-error-email", "Please enter a valid email.");
			// The password must be non-empty and match its confirmation exactly; each name needs
			// at least one non-blank character.
			if (string.IsNullOrEmpty(_password.Text) || _password.Text != _passwordConfirm.Text)
				return TranslationManager.GetTranslation("registration-error-password", "Please enter the same password twice.");
			if (string.IsNullOrWhiteSpace(_firstname.Text) || string.IsNullOrWhiteSpace(_lastname.Text))
				return TranslationManager.GetTranslation("registration-error-name", "Please enter your first and last name.");
			var country = _selectedCountry;
			if (country == null)
				return TranslationManager.GetTranslation("registration-error-country", "Please choose your country.");
			// A position at or past the end of FormUtils.StatesList counts as no state chosen.
			if (_statesContainer.Visibility == ViewStates.Visible && _states.SelectedItemPosition >= FormUtils.StatesList.Count)
				return TranslationManager.GetTranslation("registration-error-state", "Please choose your state.");
			return null;
		}

		private void _onValidate(object sender, EventArgs e)
		{
			string error = _check();
			if (error != null)
			{
				_dm.ShowAlert(error, string.Empty, string.Empty, null, false);
				return;
			}

			// The host activity must be Registration: NEW_USER is filled in place and passed to
			// RegisterUser.
			var user = ((Cybebex.registration.Registration)Activity).NEW_USER;
			user.email = _email.Text.Trim();
			user.password = _password.Text;
			user.firstname = _firstname.Text.Trim();
			user.lastname = _lastname.Text.Trim();
			// Carries the id stored by RegistrationLogin's Facebook login, if any.
			user.facebook_id = AppSessionData.FACEBOOK_ID;
			user.language = WelvoLorEngine.Instance.UserManager.User.Language;
			user.id_country = _selectedCountry.id_country;
			// Sent only while the state field is visible; the index maps into FormUtils.StatesList
			// and was range-checked by _check.
			user.state = _statesContainer.Visibility == ViewStates.Visible ? FormUtils.StatesList[_states.SelectedItemPosition].Value : null;
			user.optin = _optin.Checked;

			// Handlers are added before the call, so a result raised during it still arrives.
			WelvoLorEngine.Instance.UserManager.OnRegistrationComplete += _onRegistrationComplete;
			WelvoLorEngine.Instance.UserManager.OnRegistrationError += _onRegistrationError;
			WelvoLorEngine.Instance.UserManager.RegisterUser(user);
		}

		private void _stopListening()
		{
			WelvoLorEngine.Instance.UserManager.OnRegistrationComplete -= _onRegistrationComplete;
			WelvoLorEngine.Instance.UserManager.OnRegistrationError -= _onRegistrationError;
		}

		private void _onRegistrationComplete(object sender, UserManagerArgs<User> e)
		{
			_stopListening();
			// Navigation is posted to the UI thread.
			Activity.RunOnUiThread(() => Navigator.SetURL("root/registration/r_thanks"));
		}

		private void _onRegistrationError(object sender, UserEventArgs e)
		{
			_stopListening();
			// FACEBOOK_ID_ALREADY_REGISTERED gets its own message; any other error shows the
			// generic one.
			string message = e.Error == ErrorType.FACEBOOK_ID_ALREADY_REGISTERED
				? TranslationManager.GetTranslation("registration-alreadyregistered", "ALREADY REGISTERED")
				: TranslationManager.GetTranslation("home-error-title", "AN ERROR OCCURED");
			Activity.RunOnUiThread(() => _dm.ShowAlert(message, string.Empty, string.Empty, null, false));
		}

		private void _onBack(object sender, EventArgs e)
		{
			Back();
		}

		/// <summary>
		/// Removes every handler; AppSessionData and _validate are checked for null in case the
		/// screen never got that far.
		/// </summary>
		public override void OnDestroy()
		{
			_stopListening();
			if (AppSessionData != null)
				AppSessionData.OnAllCountriesResponse -= _onAllCountriesLoaded;
			if (_validate != null)
			{
				_validate.Click -= _onValidate;
				_back.Click -= _onBack;
				_countries.ItemSelected -= _onCountrySelected;
			}
			base.OnDestroy();
		}
	}
}
