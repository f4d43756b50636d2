/*
 * Tests the community-run screens through navigator URLs, typed commands and the app's
 * UserManager, checking screen dumps and the current user's registration lists. Start and Calm
 * clear dialogs left by earlier tests before a list is read, and RowOf turns the text of a dumped
 * row into the index that `item` takes. Registration tests work on run 2, whose places run out,
 * using NewUser for fresh accounts and FillQuestionnaireAndValidate for the product dialog. Dates
 * are formatted on the UI thread so they match the app's culture, and one test builds
 * CommunityRunAdapter directly to check where month headers go.
 */
using Android.Device;
using Cybebex.BL;
using Cybebex.SAL.Responses;
using Xunit;

// Community runs of the current city, their detail, registration with the questionnaire, and the two web pages.
[Collection("app")]
public class CommunityTests
{
	readonly AppFixture _app;
	public CommunityTests(AppFixture app) { _app = app; }

	/// <summary>
	/// A detail URL is the list URL plus cr_detail: and a run id, for example
	/// root/main_activity/community_run/cr_detail:2.
	/// </summary>
	const string List = "root/main_activity/community_run", Detail = List + "/cr_detail:";

	// The number of the list row (as `item` counts) whose dump holds the text.
	static int RowOf(string screen, string text)
	{
		// A "row N" or "row N: ..." line sets the current row, and the first later line holding
		// the text returns it; text above any row line gives -1, and text found nowhere throws
		// with the screen attached.
		int row = -1;
		foreach (var line in screen.Split('\n'))
		{
			var t = line.Trim();
			if (t.StartsWith("row ")) row = int.Parse(t.Substring(4).Split(' ', ':')[0]);
			else if (t.Contains(text)) return row;
		}
		throw new Xunit.Sdk.XunitException("no row with " + text + " in\n" + screen);
	}

	// Backs out of the dialogs that earlier tests may have left open (e.g. a run not saved, offered again on return).
	string Calm(string s)
	{
		// At most ten backs, so a dialog that keeps returning cannot loop forever; the last screen
		// read is returned.
		for (int i = 0; i < 10 && s.Contains("\ndialog: "); i++) s = _app.Run("back", "screen");
		return s;
	}

	string Start(string url) => Calm(_app.Go(url));

	// A date written as the app writes it (on its UI thread, in its culture).
	static string Written(DateTime d, string format) => Phone.Ui(() => d.ToString(format));

	string NewUser()
	{
		// A random ten-hex-digit part keeps each email unique across tests and runs.
		var email = "runner-" + Guid.NewGuid().ToString("N").Substring(0, 10) + "@example.com";
		Phone.Ui(() => _app.Users.RegisterUser(new UserPostData { email = email, password = "pass1234", firstname = "New", lastname = "Runner", language = "en", id_country = 1 }));
		Phone.WaitIdle();
		// Registration must leave a current user with a Uid; the email is returned so the test can
		// log that user in again.
		Assert.False(string.IsNullOrEmpty(_app.Users.User.Uid));
		return email;
	}

	// Opens the detail of run 2 (Montmartre, 3 places, asks the questionnaire) and taps its button.
	string TapRegisterOnRun2()
	{
		// The list is opened first so the detail is reached from it.
		Start(List);
		_app.Go(Detail + 2);
		return _app.Run("tap page_communityrun_detail_registerbutton", "screen");
	}

	string FillQuestionnaireAndValidate(bool phone)
	{
		// The phone is typed only when the caller says the dialog asks for it; shoe and size take
		// list items 3 and 1.
		if (phone) _app.Run("type community_run_new_product_input_phone 0612345678");
		return _app.Run("item community_run_new_product_input_shoe 3", "item community_run_new_product_input_size 1",
			"tap community_run_new_product_validate", "screen");
	}

	[Fact]
	public void RunsOfTheCityAreGroupedUnderMonthsAndAnEmptyCityShowsItsText()
	{
		Start(List);
		// City 1 is Lyon, which has no runs.
		var lyon = Calm(_app.Run("tap bt_city_selector", "item chooseCity_city 1", "screen"));
		Assert.Contains("#page_title TextView \"Lyon\"", lyon);
		Assert.Contains("#page_community_run_empty_title TextView \"No run is available in this city.\"", lyon);
		// Tapping the empty view opens the AEdito activity.
		Assert.Contains("activity: Cybebex.AEdito", _app.Run("tap page_community_run_empty", "screen"));
		Calm(_app.Run("back", "screen"));

		var paris = Calm(_app.Run("tap bt_city_selector", "item chooseCity_city 0", "screen"));
		Assert.Contains("#page_title TextView \"Paris\"", paris);
		// Seeded runs fall 3, 10 and 17 days from today, so the months and years shown change with
		// the test date; each must have its header.
		foreach (var days in new[] { 3, 10, 17 })
		{
			var d = DateTime.Today.AddDays(days);
			Assert.Contains("#txt_title TextView \"" + Written(d, "MMMM") + "\"", paris);
			Assert.Contains("#txt_date TextView \"" + Written(d, "yyyy") + "\"", paris);
		}
		// The run 3 days ahead starts at 9:30; its row shows the day number and the full date-time
		// text.
		var seine = DateTime.Today.AddDays(3).AddMinutes(9 * 60 + 30);
		Assert.Contains("#txt_day TextView \"" + seine.Day + "\"", paris);
		Assert.Contains("#txt_date TextView \"" + Written(seine, "f") + "\"", paris);
		Assert.Contains("#txt_level TextView \"Hard\"", paris);
		Assert.DoesNotContain("Luxembourg loops", paris); // past runs are not listed

		// Row 0 opens the page titled COMMUNITY RUNS, not a run detail.
		var edito = _app.Run("item page_community_run_list 0", "screen");
		Assert.Contains("#page_title TextView \"COMMUNITY RUNS\"", edito);
		Calm(_app.Run("back", "screen"));
		// The row index is read from the Paris dump, since header rows shift the positions.
		var detail = _app.Run("item page_community_run_list " + RowOf(paris, "Montmartre by night"), "screen");
		Assert.Contains("MONTMARTRE BY NIGHT - Hard", detail);
		_app.Run("back");
	}

	[Fact]
	public void DetailShowsTheRunItsPinAndTheCitysOtherRuns()
	{
		Start(List);
		var s = _app.Go(Detail + 3);
		var date = DateTime.Today.AddDays(17);
		Assert.Contains("activity: Cybebex.Screens.CommunityRun.CommunityRunDetailActivity", s);
		// "m" is the culture's month-day pattern, applied to the run 17 days ahead.
		Assert.Contains("#page_community_run_detail_date_one TextView \"" + Written(date, "m") + "\"", s);
		Assert.Contains("#page_community_run_detail_date_two TextView \"19:00\"", s);
		Assert.Contains("\"CANAL SAINT-MARTIN TEMPO - Medium\"", s);
		Assert.Contains("\"Tempo run on the towpath, 6 km.\"", s);
		// Places left are shown in black while some remain; the registration test sees red once
		// none are left.
		Assert.Contains("\"15 RUNNERS LEFT / 15 TOTAL\" color=#FF000000", s);
		Assert.Contains("#page_community_run_detail_date_eight TextView \"Lucas Bernard\"", s);
		Assert.Contains("#page_community_run_detail_date_nine TextView \"CITYTRAIL™ EXPLORER\"", s);
		Assert.Contains("\"Quai de Valmy, Récollets footbridge\"", s);
		Assert.Contains("48.87180,2.36550 on-screen", s);
		// The title appears only upper-cased with its level.
		Assert.DoesNotContain("\"Canal Saint-Martin tempo\"", s);

		// Tapping a row of the city's other runs opens that run's detail.
		var other = _app.Run("item page_community_run_detail_list " + RowOf(s, "Sunday along the Seine"), "screen");
		Assert.Contains("\"SUNDAY ALONG THE SEINE - Easy\"", other);
		Assert.Contains("\"8 km at an easy pace along the quays.\"", other);

		var share = _app.Run("tap bt_share", "screen");
		Assert.Contains("dialog: ShareDialog", share);
		Assert.Contains("SHARE THIS COMMUNITY RUN", share);
		_app.Run("back");
		_app.Go(List);
	}

	[Fact]
	public void RegisteringAsksTheQuestionnaireAbortRegistersNothingAndUnregisterFreesThePlace()
	{
		_app.LogOut();
		// Logged out, the button leads to the registration screen instead of the questionnaire.
		Assert.Contains("activity: Cybebex.registration.Registration", TapRegisterOnRun2());

		NewUser();
		var dialog = TapRegisterOnRun2();
		// The new account was registered without a phone, and the questionnaire shows a phone
		// field.
		Assert.Contains("dialog: ProductDialog", dialog);
		Assert.Contains("#community_run_new_product_input_phone EditText", dialog);
		var aborted = _app.Run("tap community_run_new_product_abort", "screen");
		Assert.DoesNotContain("dialog:", aborted);
		Assert.Contains("_label TextView \"REGISTER\"", aborted);
		// Aborting registers nothing: one of the three places is still left.
		Assert.Contains("\"1 RUNNER LEFT / 3 TOTAL\"", aborted);
		Assert.DoesNotContain(2, _app.Users.User.CommunityRunRegister);

		var missing = _app.Run("tap page_communityrun_detail_registerbutton", "tap community_run_new_product_validate", "screen");
		// Validating without a phone sets an error on the phone field.
		Assert.Contains("error=\"Please enter an phone number\"", missing);
		var registered = FillQuestionnaireAndValidate(true);
		Assert.Contains("\"You are now registered for this Community run\"", registered);
		Assert.Contains("_label TextView \"REGISTERED\"", registered);
		Assert.Contains("\"0 RUNNER LEFT / 3 TOTAL\" color=#FFFF0000", registered);
		Assert.Contains(2, _app.Users.User.CommunityRunRegister);
		// The typed phone is saved on the user.
		Assert.Equal("0612345678", _app.Users.User.Phone);

		_app.Go(List);
		var again = _app.Go(Detail + 2);
		Assert.Contains("_label TextView \"REGISTERED\"", again);
		// Tapping while registered unregisters at once, with no questionnaire, and frees the place
		// again.
		var left = _app.Run("tap page_communityrun_detail_registerbutton", "screen");
		Assert.Contains("\"You've been unregistered to the communityrun\"", left);
		Assert.Contains("_label TextView \"REGISTER\"", left);
		Assert.Contains("\"1 RUNNER LEFT / 3 TOTAL\" color=#FF000000", left);
		Assert.DoesNotContain(2, _app.Users.User.CommunityRunRegister);
		_app.Go(List);
		_app.LogOut();
	}

	[Fact]
	public void AFullRunPutsTheNextRunnerOnTheWaitingListAndAFreedPlaceGoesToHim()
	{
		_app.LogIn();
		TapRegisterOnRun2();
		// The seeded user is asked for a phone only if the dialog shows its field; this
		// registration takes run 2's last place.
		Assert.Contains("\"You are now registered for this Community run\"", FillQuestionnaireAndValidate(_app.Screen().Contains("input_phone")));

		var waiting = NewUser();
		TapRegisterOnRun2();
		// With the run full, the new user goes on the waiting list.
		var s = FillQuestionnaireAndValidate(true);
		Assert.Contains("\"You'll receive an email as soon as a free space will be available at this community run\"", s);
		Assert.Contains("_label TextView \"WAITING LIST\"", s);
		Assert.Contains(2, _app.Users.User.CommunityRunWaitingList);
		// While waiting, a tap after the alert has closed opens no dialog.
		Assert.DoesNotContain("dialog:", _app.Run("wait 1500", "tap page_communityrun_detail_registerbutton", "screen"));

		_app.LogIn();
		Assert.Contains("\"You've been unregistered to the communityrun\"", TapRegisterOnRun2());
		// Once the seeded user unregisters, the waiting user holds the freed place, and
		// unregistering undoes it.
		_app.LogIn(waiting, "pass1234");
		Assert.Contains(2, _app.Users.User.CommunityRunRegister);
		Assert.Contains("\"You've been unregistered to the communityrun\"", TapRegisterOnRun2());
		_app.Go(List);
		_app.LogOut();
	}

	[Fact]
	public void OfflineTheToggleShowsNothingAndChangesNothing()
	{
		_app.LogIn();
		Start(List);
		_app.Go(Detail + 3);
		// The tap is made offline; online is restored before any assertion can fail.
		var s = _app.Run("offline", "tap page_communityrun_detail_registerbutton", "screen");
		_app.Run("online");
		Assert.DoesNotContain("dialog:", s);
		Assert.Contains("_label TextView \"REGISTER\"", s);
		Assert.DoesNotContain(3, _app.Users.User.CommunityRunRegister);
		_app.Go(List);
		_app.LogOut();
	}

	[Fact]
	public void ARunThatCannotLoadSaysSoAndItsButtonsDoNothing()
	{
		_app.LogIn();
		Start(List);
		var s = _app.Go(Detail + 3);
		try
		{
			// Offline, another run's detail cannot load: it shows the error text and no loading
			// text.
			var failed = _app.Run("offline", "item page_community_run_detail_list " + RowOf(s, "Sunday along the Seine"), "screen");
			Assert.Contains("We're sorry, an error occured", failed);
			Assert.DoesNotContain("Loading. Please wait.", failed);
			_app.Run("wait 1500");
			// Neither button may print a "!!" line on a run that failed to load.
			Assert.DoesNotContain("!!", _app.Run("tap page_communityrun_detail_registerbutton"));
			Assert.DoesNotContain("!!", _app.Run("tap bt_share"));
			Assert.DoesNotContain("dialog:", _app.Screen());
		}
		finally { _app.Run("online"); }
		_app.Go(List);
		_app.LogOut();
	}

	[Fact]
	public void TheAdapterPutsAMonthHeaderBeforeEachNewMonthAndHeadersHaveNoRun()
	{
		// Two runs in December 2026, one in January 2027.
		var runs = new List<CommunityRunShort>
		{
			new CommunityRunShort { Id = 7, Title = "a", Level = "Easy", Schedule = "2026-12-20 09:30:00" },
			new CommunityRunShort { Id = 8, Title = "b", Level = "Easy", Schedule = "2026-12-27 09:30:00" },
			new CommunityRunShort { Id = 9, Title = "c", Level = "Hard", Schedule = "2027-01-03 10:00:00" },
		};
		Phone.Ui(() =>
		{
			var grouped = new Cybebex.communityrun.CommunityRunAdapter(Phone.CurrentActivity, runs, true);
			// Grouped, ItemData gives -1 for each header: one before December's runs 7 and 8 and
			// one before January's run 9.
			Assert.Equal(new[] { -1, 7, 8, -1, 9 }, Enumerable.Range(0, grouped.Count).Select(grouped.ItemData));
			// The header at index 3 is named after January in the UI thread's culture.
			Assert.Equal(new DateTime(2027, 1, 3).ToString("MMMM"), grouped[3].Name);
			var plain = new Cybebex.communityrun.CommunityRunAdapter(Phone.CurrentActivity, runs, false);
			// With grouping off, only the three runs are listed, in order.
			Assert.Equal(new[] { 7, 8, 9 }, Enumerable.Range(0, plain.Count).Select(plain.ItemData));
		});
	}

	[Fact]
	public void ProductsAndCybebexRunningPagesLoadTheirAddressUnderTheirTitle()
	{
		Start("root/main_activity");
		// The menu is opened only if its products button is not already on screen.
		if (!_app.Screen().Contains("#main_nav_products_button")) _app.Run("menukey");
		var products = _app.Run("tap main_nav_products_button", "screen");
		Assert.Contains("#page_title TextView \"CITYTRAIL products\"", products);
		// The web view under the page title loads the products address.
		Assert.Contains("#productWebview WebView url=http://www.trailbrand.example/fr/activity/trail-running.html", products);

		_app.Run("menukey");
		var running = _app.Run("tap main_nav_cybebex_button", "screen");
		Assert.Contains("#page_title TextView \"Cybebex Running\"", running);
		Assert.Contains("#productWebview WebView url=http://www.brandrunning.example/fr/", running);
		_app.Go("root/main_activity");
	}
}
