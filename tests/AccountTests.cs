/*
 * Drives the app through its screens to check account flows: registration, email and Facebook
 * sign-in, profile completion, rank, settings, logout and alert dialogs. Every test shares the
 * fixture of the "app" collection, so the login state, the current screen and online/offline carry
 * over from test to test. Tests also post form fields directly to the web service named by
 * CYBEBEX_WEBSERVICE_URL to create users and read their stats. They then compare those values with
 * the text dumps returned by the fixture's Run, Go and Screen. SlowNetwork puts a delaying local
 * relay in front of that service for the span of a using block, and several tests log out at their
 * end.
 */
using System.Text.Json;
using Android.Device;
using Cybebex.BL;
using Cybebex.BL.Constants;
using Cybebex.Constants;
using Xunit;

// Issue 11: registration, login, Facebook sign-in, profile, expert rank, settings and logout, through the app's screens.
[Collection("app")]
public class AccountTests
{
	/// <summary>
	/// The fixture is shared by the whole collection, so whatever state one test leaves behind is
	/// what the next one sees.
	/// </summary>
	readonly AppFixture _app;
	public AccountTests(AppFixture app) { _app = app; }

	/// <summary>
	/// One client is reused by every Service call.
	/// </summary>
	static readonly HttpClient Http = new HttpClient();

	static string Unique(string name) => name + "." + Guid.NewGuid().ToString("N").Substring(0, 10) + "@example.com";

	// Calls the web-service stand-in directly (to give a test user a past run); returns its JSON answer.
	static JsonElement Service(string endpoint, params (string, string)[] fields)
	{
		// The variable is read on every call, so the URL is the base plus the endpoint plus ".php"
		// (e.g. base + "registerUser.php"), and a call made inside a SlowNetwork block would go
		// through its relay.
		var url = Environment.GetEnvironmentVariable("CYBEBEX_WEBSERVICE_URL") + endpoint + ".php";
		// Blocks on .Result and never checks the status code; whatever body comes back is parsed
		// as JSON, and a non-JSON answer makes JsonDocument.Parse throw.
		var answer = Http.PostAsync(url, new FormUrlEncodedContent(fields.Select(f => new KeyValuePair<string, string>(f.Item1, f.Item2)))).Result;
		return JsonDocument.Parse(answer.Content.ReadAsStringAsync().Result).RootElement;
	}

	string Until(string text)
	{
		string screen = _app.Until(text);
		// Asserting on the returned dump makes the test fail at this point, with the dump shown,
		// when the awaited text never appeared.
		Assert.Contains(text, screen);
		return screen;
	}

	string Menu()
	{
		// The dump is taken while the menu is open, and the second menukey closes it again so the
		// caller is back on the screen it was on.
		var screen = _app.Run("menukey", "screen");
		_app.Run("menukey");
		return screen;
	}

	// Logs in on the login screen (the main screen, left for the registration, is made anew as on a phone).
	void LogInOnTheScreen(string email)
	{
		// Logging out first ensures the login form really logs in this account rather than keeping
		// a previous user.
		_app.LogOut();
		Phone.Ui(() => Cybebex.CybebexAndroid.Current.Navigator.MEMORY = string.Empty);
		_app.Go("root/registration/r_login");
		// "pw" is the password RunnerWithARun registers with.
		_app.Run("type Registration_email " + email, "type Registration_pwd pw", "tap RegistrationLogin");
		Until("fragment: HomeV2Fragment");
	}

	// A user in the store, with one past run recorded on the run screen across the spots 1-6 of Paris (>= 300 points: may become an expert).
	(string email, string uid) RunnerWithARun(bool imperial)
	{
		string email = Unique("runner");
		// unit_system is sent as "1" for imperial and "0" for metric; GetProperty throws if the
		// answer has no Uid.
		string uid = Service("registerUser", ("email", email), ("password", "pw"), ("firstname", "Rita"), ("lastname", "Runner"),
			("language", "en"), ("id_country", "1"), ("unit_system", imperial ? "1" : "0")).GetProperty("Uid").GetString();
		var spots = new[] { (48.8616, 2.2893), (48.8583, 2.3375), (48.8848, 2.3422), (48.8443, 2.3495), (48.8462, 2.3372), (48.8487, 2.376) };
		_app.LogIn(email, "pw");
		_app.Go("root/run_activity/map_explorer");
		_app.Run("tap RunStartButton");
		// TempRunData being null makes `?.Count > 0` false, so this keeps waiting until the run
		// has actually started collecting data before any GPS fix is fed.
		_app.Until(s => WelvoLorEngine.Instance.RunManager.TempRunData?.Count > 0);
		foreach (var (lat, lng) in spots)
			for (int i = 0; i < 10; i++) _app.Run(FormattableString.Invariant($"gps {lat} {lng}"));
		_app.Run("tap FinishRunButton", "tap SAVE MY RUN");
		Until("#RankUpdatedDialog_ButtonOk"); // saved with enough points: the rank dialog, left without becoming an expert
		// Dismissing the rank dialog with back rather than OK leaves the pending rank in place,
		// which the expert test relies on.
		_app.Run("back");
		return (email, uid);
	}

	[Fact]
	public void RegistrationHomeFromTheMenuShowsItsSlidesTermsAndCloses()
	{
		_app.LogOut();
		_app.Go("root/main_activity/home");
		// While logged out, the menu's user block leads to the registration home.
		var screen = _app.Run("menukey", "tap menu_nav_user_block", "screen");
		Assert.Contains("fragment: RegistrationHome", screen);
		Assert.Contains("#txtEditoTitle TextView \"JOIN CITY TRAIL\"", screen);
		Assert.Contains("#registration_home_button_mail Button \"SIGNUP WITH EMAIL\"", screen);
		Assert.Contains("TERMS AND CONDITIONS", _app.Run("tap registration_home_button_terms", "screen"));
		// back closes the terms, and the close button must return to home with nothing named
		// Registration left in the dump.
		screen = _app.Run("back", "tap registration_home_button_close", "screen");
		Assert.Contains("fragment: HomeV2Fragment", screen);
		Assert.DoesNotContain("Registration", screen);
	}

	[Fact]
	public void SignUpWithEmailThenCompleteTheProfileWithAPicture()
	{
		_app.LogOut();
		string email = Unique("ada"), picture = Path.Combine(_app.DataDir, "ada.png");
		// Writes a 400×300 PNG into the app's data directory so the picture picker can be answered
		// with its path.
		using (var bitmap = Android.Graphics.Bitmap.CreateBitmap(400, 300, Android.Graphics.Bitmap.Config.Argb8888))
		using (var file = File.Create(picture))
			bitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 100, file);

		_app.Go("root/registration/r_home");
		_app.Run("tap registration_home_button_mail", "type Registration_email " + email, "type Registration_pwd secret", "type Registration_pwd_confirm secret",
			"type Registration_firstname Ada", "type Registration_lastname Byron", "item Registration_login_country_spinner 3", "item Registration_login_states_spinner 4");
		var screen = _app.Run("tap Registration_signin_validate", "screen");
		Assert.Contains("fragment: RegistrationThanks", screen);

		screen = _app.Run("tap buttonCompleteProfile", "screen");
		Assert.Contains("#input_firstname EditText \"Ada\"", screen);
		Assert.Contains("#countryName TextView \"USA\"", screen);
		Assert.Contains("#countryName TextView \"44\"", _app.Run("item running_shoes_spinner 6", "screen")); // the app's own English set, no raw key
		// The picker's pending request is answered with the file path, the crop is saved, the
		// birthday is typed into the date dialog and confirmed, and then gender, units and state
		// are set before validating.
		_app.Run("tap picture", "result " + picture, "tap save_button", "tap input_birthday", "type date 1990-05-17", "tap alert_positive",
			"tap gender_female", "tap imperial_button", "item states_spinner 4", "tap validate_button");

		// The values are checked on the app's user model, not only on screen; the birthdate is
		// kept in the same yyyy-MM-dd form it was typed in.
		var user = _app.Users.User;
		Assert.Equal(email, user.Email);
		Assert.Equal("1990-05-17", user.Birthdate);
		Assert.Equal(UnitSystem.Imperial, user.DistanceUnit);
		Assert.Equal("CA", user.States);
		screen = Menu();
		Assert.Contains("#menu_nav_logged_title TextView \"Ada Byron\"", screen);
		Assert.Contains("#menu_nav_logged_picto ImageView src=bitmap", screen);

		// the stored state is selected again when the form is opened anew
		screen = _app.Go("root/registration/r_citytrail");
		Assert.Contains("#states_spinner Spinner selected=4 of", screen);
		Assert.Contains("#countryName TextView \"California\"", screen);
		// Returning home keeps the next test from starting on the profile form.
		_app.Go("root/main_activity/home");
	}

	[Fact]
	public void TheProfileFormOffersEveryStateAndAFailedSaveShowsOneErrorPerTry()
	{
		string email = Unique("vera");
		// Registered without unit_system, unlike RunnerWithARun.
		Service("registerUser", ("email", email), ("password", "pw"), ("firstname", "Vera"), ("lastname", "Mont"), ("language", "en"), ("id_country", "1"));
		_app.LogIn(email, "pw");
		_app.Go("root/registration/r_citytrail");
		// The selected state's name is shown in the view with id countryName, so each pick is
		// checked through that text.
		Assert.Contains("#countryName TextView \"New York\"", _app.Run("item countries_spinner 3", "item states_spinner 32", "screen"));
		Assert.Contains("#countryName TextView \"Washington\"", _app.Run("item states_spinner 47", "screen"));
		Assert.Contains("#countryName TextView \"Vermont\"", _app.Run("item states_spinner 45", "screen"));

		// offline, each try fails with one error; back online, the retry saves
		var screen = _app.Run("offline", "tap validate_button", "tap RETRY", "tap RETRY", "screen");
		// Matching on a newline followed by "dialog: CybebexAlertDialog" counts the dialogs in the
		// dump; Assert.Single requires exactly one after the validate and the two failed retries.
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(screen, "\ndialog: CybebexAlertDialog"));
		_app.Run("online", "tap RETRY");
		Until("fragment: HomeV2Fragment");
		// VT comes from the last state picked before saving.
		Assert.Equal("VT", _app.Users.User.States);
		_app.LogOut();
	}

	[Fact]
	public void StatsAndLevelRequestsReportANetworkFailure()
	{
		_app.LogIn();
		int errors = 0;
		// Interlocked is used because the error events may be raised off the test thread.
		EventHandler onError = (s, e) => Interlocked.Increment(ref errors);
		_app.Users.OnStatsError += onError;
		_app.Users.OnLevelError += onError;
		try
		{
			_app.Run("offline");
			// Both requests are started on the UI thread while offline, and WaitIdle lets them
			// fail before counting.
			Phone.Ui(() => { _app.Users.GetUserStats(); _app.Users.GetUserLevel(); });
			Phone.WaitIdle();
		}
		finally
		{
			_app.Run("online");
			_app.Users.OnStatsError -= onError;
			_app.Users.OnLevelError -= onError;
		}
		// One error per request: stats and level give 2.
		Assert.Equal(2, errors);
		_app.LogOut();
	}

	// Welcome slides left for another app and shown again keep their slides and close once.
	[Fact]
	public void WelcomeSlidesShownAgainAfterAnotherAppKeepTheirSlidesAndCloseOnce()
	{
		_app.Go("root/main_activity/home");
		_app.Until(s => s.StartsWith("activity: Cybebex.MainActivity\nfragment: HomeV2Fragment"));
		int closes = 0;
		// The welcome fragment is built and shown on the UI thread; its Close handler counts each
		// call and dismisses it.
		Phone.Ui(() =>
		{
			var welcome = new Cybebex.EditoSlidesWelcome();
			welcome.Close += (s, e) => { closes++; welcome.Dismiss(); };
			welcome.Show(((Android.Support.V4.App.FragmentActivity)Phone.CurrentActivity).SupportFragmentManager, "welcome_again");
		});
		var before = Until("#imgEditoWelcome");
		// Launching a view intent for a result sends the app to the background behind another
		// activity.
		Phone.Ui(() => Phone.CurrentActivity.StartActivityForResult(new Android.Content.Intent(Android.Content.Intent.ActionView), 77));
		// Waits until the phone reports a pending result, i.e. the other activity is up, before
		// cancelling it.
		Soon(() => Phone.PendingResult);
		var after = _app.Run("cancel", "screen");
		// The number of #imgEditoWelcome entries must match before and after the round trip; the
		// message carries both dumps.
		Assert.True(System.Text.RegularExpressions.Regex.Matches(before, "#imgEditoWelcome").Count == System.Text.RegularExpressions.Regex.Matches(after, "#imgEditoWelcome").Count, before + "\n-----\n" + after);
		var tap = _app.Run("tap editoWelcomeClose");
		Assert.True(closes == 1, closes + " closes\n" + after + tap);
		Assert.DoesNotContain("#editoWelcomeClose", _app.Screen());
	}

	// The app's methods that threw a NullReferenceException while `act` ran on a slow network (each answer 2 s late)
	// and until the app settled.
	static List<string> NullReferencesOnASlowNetwork(Action act)
	{
		var thrown = new List<string>();
		// First-chance handlers see every thrown exception on any thread, even ones the app
		// catches, so an exception swallowed in the app is still recorded here.
		EventHandler<System.Runtime.ExceptionServices.FirstChanceExceptionEventArgs> onThrown = (s, e) =>
		{
			var method = e.Exception.TargetSite;
			// The lock guards the list because exceptions can be raised on several threads at
			// once; each entry is "DeclaringType.Name".
			if (e.Exception is NullReferenceException && method != null) lock (thrown) thrown.Add(method.DeclaringType + "." + method.Name);
		};
		AppDomain.CurrentDomain.FirstChanceException += onThrown;
		try
		{
			// WaitIdle runs before the relay is disposed, so delayed answers that arrive after
			// `act` are still observed.
			using (new SlowNetwork(2000)) { act(); Phone.WaitIdle(); }
		}
		finally { AppDomain.CurrentDomain.FirstChanceException -= onThrown; }
		return thrown;
	}

	// What `f` gives on the UI thread once it is not null (views and answers the app makes in the background).
	static T Soon<T>(Func<T> f) where T : class
	{
		T value = null;
		// Polls up to 50 times, 100 ms apart (about 5 s plus the UI calls), and returns null if
		// the value never appears.
		for (int i = 0; i < 50 && (value = Phone.Ui(f)) == null; i++) Thread.Sleep(100);
		return value;
	}

	/// <summary>
	/// Changes the navigator's route directly on the UI thread, used where the fixture's screen
	/// helpers are not.
	/// </summary>
	static void SetUrl(string url) => Phone.Ui(() => Cybebex.CybebexAndroid.Current.Navigator.SetURL(url));

	[Fact]
	public void LeavingTheRegistrationWhileAFacebookLoginIsPendingCrashesNothing()
	{
		_app.LogOut();
		// Clearing the active session makes the Facebook button start a fresh login.
		Phone.Ui(() => Xamarin.Facebook.Session.ActiveSession = null);
		_app.Go("root/registration/r_home");
		_app.Run("tap registration_home_button_fb");
		var thrown = NullReferencesOnASlowNetwork(() =>
		{
			// PendingResult is the callback waiting for the login answer; it is cleared before
			// being answered so it cannot be answered twice.
			var answer = Phone.PendingResult;
			Phone.PendingResult = null;
			Phone.Ui(() => answer(new[] { "100004567890123", "lucas.bernard@example.com", "Lucas", "Bernard" }));
			Thread.Sleep(800); // the login is asked for
			// Leaves the registration while the delayed login request is still outstanding.
			SetUrl("root/main_activity/home");
		});
		// Only null references thrown in types whose name contains RegistrationHome fail the test.
		Assert.DoesNotContain(thrown, m => m.Contains("RegistrationHome"));
		_app.LogOut();
	}

	[Fact]
	public void TwoPicturesPickedOnASlowNetworkThatFailsShowOneError()
	{
		string email = Unique("paula"), picture = Path.Combine(_app.DataDir, "paula.png");
		using (var bitmap = Android.Graphics.Bitmap.CreateBitmap(40, 30, Android.Graphics.Bitmap.Config.Argb8888))
		using (var file = File.Create(picture))
			bitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 100, file);
		Service("registerUser", ("email", email), ("password", "pw"), ("firstname", "Paula"), ("lastname", "Pic"), ("language", "en"), ("id_country", "1"));
		_app.LogIn(email, "pw");
		_app.Go("root/registration/r_citytrail");
		// The activity is captured once the sign-up fragment shows and is reused for both
		// pictures.
		_app.Until(s => s.StartsWith("activity: Cybebex.registration.Registration\nfragment: RegistrationSignUp"));
		var activity = (Android.Support.V4.App.FragmentActivity)Phone.CurrentActivity;
		// A 4 s delay keeps both uploads outstanding when the network is cut.
		using (new SlowNetwork(4000))
		{
			for (int i = 0; i < 2; i++)
			{
				Phone.Ui(() => activity.FindViewById(Cybebex.Resource.Id.picture).PerformClick());
				var answer = Soon(() => Phone.PendingResult);
				Phone.PendingResult = null;
				Phone.Ui(() => answer(new[] { picture }));
				// The null-conditional chain yields null until the crop fragment and its view
				// exist, so Soon keeps polling until the save button can be clicked.
				var save = Soon(() => activity.SupportFragmentManager.FindFragmentByTag("image_position_fragment")?.View?.FindViewById(Cybebex.Resource.Id.save_button));
				Phone.Ui(() => save.PerformClick());
				Thread.Sleep(1000); // the picture is sent
			}
			// Going offline while both uploads are still delayed in the relay makes the forwarded
			// requests fail.
			_app.Run("offline"); // the uploads fail
		}
		var screen = _app.Run("online", "screen");
		// Two failed uploads must surface as exactly one alert dialog.
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(screen, "\ndialog: CybebexAlertDialog"));
		_app.Run("tap ABORT");
		_app.Go("root/main_activity/home");
		_app.LogOut();
	}

	[Fact]
	public void LogInWithEmailAfterAWrongPasswordReturnsToTheFeatureAsked()
	{
		_app.LogOut();
		// Opening settings while logged out redirects to the registration home.
		Assert.Contains("fragment: RegistrationHome", _app.Go("root/main_activity/settings/s_home"));
		_app.Run("tap registration_home_button_already", "type Registration_email jordi.puig@example.com", "type Registration_pwd wrong", "tap RegistrationLogin");
		Until("WRONG EMAIL OR PASSWORD");
		Assert.False(_app.Users.IsUserLogged);

		// The error dialog is closed before going offline, so only the forgot-password request
		// meets no network.
		_app.Run("tap close", "offline", "tap LoginForgotPwd");
		Until("AN ERROR OCCURED"); // no network: the request fails, and says so
		_app.Run("online", "tap close", "tap LoginForgotPwd");
		Until("A new password has been sent to your email.");

		_app.Run("tap close", "type Registration_pwd gracia", "tap RegistrationLogin");
		Until("Successfully logged");
		// After the successful login the app returns to settings, the screen first asked for,
		// rather than to home.
		Until("fragment: SettingsHomeFragment");
		Assert.Equal("jordi.puig@example.com", _app.Users.User.Email);
		_app.LogOut();
	}

	[Fact]
	public void FacebookSignInAfterACancelLogsAKnownAccountInAndFillsTheFormForANewOne()
	{
		_app.LogOut();
		Phone.Ui(() => Xamarin.Facebook.Session.ActiveSession = null);
		_app.Go("root/registration/r_home");
		// a cancelled sign-in closes the session: the next one must open a new active session
		var screen = _app.Run("tap registration_home_button_fb", "cancel", "tap registration_home_button_fb", "result 100000000000777 zoe.durand@example.com Zoe Durand", "screen");
		// An account the service doesn't know leads to the email sign-up form filled from the
		// Facebook answer, without logging in.
		Assert.Contains("fragment: RegistrationMail", screen);
		Assert.Contains("#Registration_email EditText \"zoe.durand@example.com\"", screen);
		Assert.Contains("#Registration_lastname EditText \"Durand\"", screen);
		Assert.False(_app.Users.IsUserLogged);

		// The session is cleared again so the second button tap opens a new one.
		Phone.Ui(() => Xamarin.Facebook.Session.ActiveSession = null);
		_app.Go("root/registration/r_home");
		_app.Run("tap registration_home_button_fb", "result 100004567890123 lucas.bernard@example.com Lucas Bernard");
		// A known account skips the form and logs straight in to home.
		Until("fragment: HomeV2Fragment");
		Assert.Equal("lucas.bernard@example.com", _app.Users.User.Email);
		Assert.Contains("#menu_nav_logged_title TextView \"Lucas Bernard\"", Menu());
		_app.LogOut();
	}

	[Fact]
	public void ProfileShowsTheUserAndHisPagesInHisUnitsAndAnActivityOpensItsFeedback()
	{
		var (email, uid) = RunnerWithARun(imperial: true);
		var stats = Service("getUserStats", ("uid", uid), ("language", "en"));
		// TotalDistance is in meters; the checks below convert it with 1609.344 meters per mile.
		float meters = stats.GetProperty("TotalDistance").GetSingle();
		LogInOnTheScreen(email);

		var screen = _app.Go("root/main_activity/profil/p_stats");
		Assert.Contains("#profil_heading TextView \"Rita Runner\"", screen);
		Assert.Contains("#profil_status_text TextView \"CITYTRAIL™ BEGINNER\"", screen);
		Assert.Contains("#profil_number_of_points TextView \"" + stats.GetProperty("TotalPoints").GetInt32() + "\"", screen);
		int spots = stats.GetProperty("SpotsExplored").GetInt32(); // 6, or more if other tests added spots on the way
		Assert.Contains("#stat_num_spotexplored TextView \"" + spots + "\"", screen);
		// With a single run the average equals the total, shown as F0 for the total and F1 for the
		// average, e.g. 4828 m gives "3" and "3.0".
		Assert.Contains("#stat_num_total_dist TextView \"" + (meters / 1609.344).ToString("F0") + "\"", screen);
		Assert.Contains("#stat_num_avg_dist TextView \"" + (meters / 1609.344).ToString("F1") + "\"", screen);
		Assert.Contains("#stat_num_total_dist_sign TextView \"mi\"", screen);
		Assert.Contains("#pts_num_points TextView \"" + stats.GetProperty("TotalPoints").GetInt32() + "\"", _app.Go("root/main_activity/profil/p_points"));

		screen = _app.Go("root/main_activity/profil/p_activities");
		// The activity row rounds the meters first and then converts, so its mile figure comes
		// from the rounded distance.
		Assert.Contains("#activity_distance TextView \"" + (Math.Round(meters) / 1609.344).ToString("F0") + " mi\"", screen);
		Assert.Contains("#activity_spot TextView \"x " + spots + "\"", screen);
		// Picking the first activity must open its feedback activity.
		Assert.Contains("activity: Cybebex.Screens.RunFeedBack.RunFeedBackActivity", _app.Run("item activitiesList 1", "screen"));
		_app.Run("back");
		_app.LogOut();
	}

	[Fact]
	public void BecomingAnExpertShowsTheNewStatusInTheProfileAndTheMenu()
	{
		// The rank dialog left unconfirmed by RunnerWithARun is what puts the rank button on the
		// profile.
		var (email, _) = RunnerWithARun(imperial: false);
		LogInOnTheScreen(email);
		var screen = _app.Go("root/main_activity/profil/p_stats");
		Assert.Contains("#profil_rank_updated_btn ImageButton", screen);
		// The add-spot button must be absent until the user is an expert.
		Assert.DoesNotContain("#main_nav_addspots_button", Menu());

		// Confirming the reopened rank dialog is what makes the user an expert.
		screen = _app.Run("tap profil_rank_updated_btn", "tap RankUpdatedDialog_ButtonOk", "screen");
		Assert.Equal(UserStatus.Expert, _app.Users.User.Status);
		Assert.Contains("#profil_status_text TextView \"CITYTRAIL™ EXPERT\"", screen);
		Assert.Contains("#profil_status_stamp ImageView src=picto_expert", screen);
		Assert.DoesNotContain("#profil_rank_updated_btn", screen);
		Assert.Contains("#main_nav_addspots_button Button \"ADD A SPOT\"", Menu());
		_app.LogOut();
	}

	[Fact]
	public void SettingsAreSavedThroughTheServiceAndTheLanguageRelabelsTheMenu()
	{
		var (email, _) = RunnerWithARun(imperial: false);
		LogInOnTheScreen(email);
		_app.Go("root/main_activity/settings/s_home");
		// the rows are, in order: language, units, countdown, pace or speed
		_app.Run("tap cell_setting_toggle_title 1", "item alert 1", "tap cell_setting_toggle_title 2", "item alert 2",
			"tap cell_setting_toggle_title 3", "item alert 1", "tap cell_setting_switch");
		// The first name is changed through the profile row and saved with the service.
		_app.Run("tap cell_setting_login_title", "type settings_firstname_text Rosa", "tap settings_profile_save");
		// Language is changed last, and the menu labels are then checked in French.
		var screen = _app.Run("tap cell_setting_toggle_title 0", "item alert 1", "screen");
		Assert.Contains("#cell_setting_toggle_subtitle TextView \"Français\"", screen);
		_app.Go("root/main_activity/home");
		var menu = Menu();
		Assert.Contains("#main_nav_home_button Button \"Accueil\"", menu);
		Assert.Equal("XL", TranslationManager.GetTranslation("size-3"));   // the French set holds the English values it lacks (FormUtils' sizes)
		Assert.Contains("#menu_nav_logged_title TextView \"Rosa Runner\"", menu);   // the service's new name, at once

		// what the service kept comes back at the next login
		LogInOnTheScreen(email);
		// A fresh on-screen login reloads the user from the service, so these values show what the
		// service kept.
		var user = _app.Users.User;
		Assert.Equal(("fr", "Rosa Runner"), (user.Language, user.Name));
		Assert.Equal((UnitSystem.Imperial, CountdownType.FiveSecs, RunUnitType.Speed, true), (user.DistanceUnit, user.CountdownType, user.RunUnitType, user.AutomaticPauseOnAddSpot));
		_app.Go("root/main_activity/settings/s_home");
		// Switching back to English stops the French labels from leaking into other tests on the
		// shared app.
		_app.Run("tap cell_setting_toggle_title 0", "item alert 0");
		_app.Go("root/main_activity/home");
		Assert.Contains("#main_nav_home_button Button \"Home\"", Menu());
		_app.LogOut();
	}

	[Fact]
	public void LogOutShowsTheLoggedOutMenuAndForgetsTheStoredUser()
	{
		_app.LogIn();
		_app.Go("root/main_activity/settings/s_home");
		_app.Run("tap cell_setting_logout_button");
		Until("fragment: HomeV2Fragment");
		Assert.Contains("#menu_nav_logged_title TextView \"SIGN IN OR REGISTER\"", Menu());
		// Opens the app's database file directly; `using var` closes the connection when the
		// method ends.
		using var db = new SQLite.SQLiteConnection(Path.Combine(_app.DataDir, "WelvoLor.db3"));
		Assert.Equal(0, db.ExecuteScalar<int>("SELECT COUNT(*) FROM UserTable"));
	}

	[Fact]
	public void ALoggedOutUserOnABritishPhoneSpeaksEnglish()
	{
		// The phone's culture is saved on the UI thread so it can be restored afterwards.
		var culture = Phone.Ui(() => System.Globalization.CultureInfo.CurrentCulture);
		try
		{
			Phone.Ui(() => System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-GB"));
			// Logging out under en-GB builds the logged-out user whose language is checked.
			_app.LogOut();
			Assert.Equal("en", _app.Users.User.Language);
		}
		finally
		{
			Phone.Ui(() => System.Globalization.CultureInfo.CurrentCulture = culture);
			// Logging out again after restoring the culture gives later tests a logged-out user
			// made under the phone's own culture.
			_app.LogOut();
		}
	}

	[Fact]
	public void AnAlertShownWithoutACallbackAnswersNoEarlierCaller()
	{
		_app.Go("root/main_activity/home");
		var answers = new List<Cybebex.DialogResponseType>();
		Cybebex.DialogManager dm = null;
		// The DialogManager is built over the current activity's fragment manager.
		Phone.Ui(() => dm = new Cybebex.DialogManager(((Android.Support.V4.App.FragmentActivity)Phone.CurrentActivity).SupportFragmentManager));
		Phone.Ui(() => dm.ShowAlert("FIRST QUESTION", "YES", "NO", answers.Add));
		_app.Run("tap YES");
		// One tap on a dialog with a callback reports Positive and then Closed.
		Assert.Equal(new[] { Cybebex.DialogResponseType.Positive, Cybebex.DialogResponseType.Closed }, answers);
		Phone.Ui(() => dm.ShowAlert("A NOTICE", "YES"));
		Assert.Contains("A NOTICE", _app.Screen());
		_app.Run("tap YES");
		// The list still holds only the first two answers, so closing the callback-less alert
		// called no earlier callback.
		Assert.Equal(new[] { Cybebex.DialogResponseType.Positive, Cybebex.DialogResponseType.Closed }, answers);
	}
}

// Stands between the app and the web-service stand-in and passes each request on after a delay: a slow network.
sealed class SlowNetwork : IDisposable
{
	/// <summary>
	/// One client forwards every relayed request.
	/// </summary>
	static readonly HttpClient Http = new HttpClient();
	/// <summary>
	/// Captured at construction, this is the URL requests are forwarded to and the value restored
	/// on Dispose.
	/// </summary>
	readonly string _service = Environment.GetEnvironmentVariable("CYBEBEX_WEBSERVICE_URL");
	readonly System.Net.HttpListener _listener = new System.Net.HttpListener();

	public SlowNetwork(int delayMs)
	{
		// Binding to port 0 lets the OS pick a free port, which is released again so the
		// HttpListener can take it.
		var free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		free.Start();
		int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		_listener.Start();
		// The accept loop ends when Stop makes GetContextAsync throw.
		Task.Run(async () =>
		{
			while (_listener.IsListening)
			{
				System.Net.HttpListenerContext c;
				try { c = await _listener.GetContextAsync(); } catch (Exception) { return; }
				// Each request gets its own task, so delays overlap: two requests sent 1 s apart
				// are each answered about one delay later instead of one after the other.
				_ = Task.Run(async () =>
				{
					await Task.Delay(delayMs);
					var body = new MemoryStream();
					await c.Request.InputStream.CopyToAsync(body);
					// The "/api/" prefix is cut from the path, e.g. "/api/getUserStats.php" is
					// forwarded to the saved URL plus "getUserStats.php".
					var request = new HttpRequestMessage(new HttpMethod(c.Request.HttpMethod), _service + c.Request.Url.PathAndQuery.Substring("/api/".Length)) { Content = new ByteArrayContent(body.ToArray()) };
					// The content type is copied so form posts are still read as forms by the
					// service.
					if (c.Request.ContentType != null) request.Content.Headers.TryAddWithoutValidation("Content-Type", c.Request.ContentType);
					try
					{
						var answer = await Http.SendAsync(request);
						var bytes = await answer.Content.ReadAsByteArrayAsync();
						// Status, content type and body of the service's answer are passed back
						// unchanged.
						c.Response.StatusCode = (int)answer.StatusCode;
						c.Response.ContentType = answer.Content.Headers.ContentType?.ToString();
						await c.Response.OutputStream.WriteAsync(bytes);
					}
					catch (HttpRequestException) { c.Response.StatusCode = 502; } // the service is stopped (offline)
					// The response is closed on success and on failure, so the app always receives
					// an answer.
					c.Response.Close();
				});
			}
		});
		// From here on, any code that builds its URL from this variable goes through the relay.
		Environment.SetEnvironmentVariable("CYBEBEX_WEBSERVICE_URL", "http://127.0.0.1:" + port + "/api/");
	}

	public void Dispose()
	{
		// The saved URL is put back before the listener stops, so no new request is sent to the
		// closing relay.
		Environment.SetEnvironmentVariable("CYBEBEX_WEBSERVICE_URL", _service);
		_listener.Stop();
	}
}
