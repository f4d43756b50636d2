/*
 * Checks the side menu, the home screen, city choice, offline behaviour and push messages of the
 * shared app. Most steps use typed commands and screen dumps, and a few direct UI-thread calls set
 * session state or build views. HomeInParis brings the app to a known start: no unsaved-run
 * question, no dialog, menu closed, a fix in Paris and no current city, so the home picks the
 * nearest city again. Tests that go offline turn the connection back on in finally blocks. The
 * last test starts a separate process to get an app that has never had a fix.
 */
using System.Diagnostics;
using Android.Device;
using Cybebex;
using Cybebex.BL;
using Cybebex.SAL;
using Cybebex.SAL.Responses;
using Xunit;

// Side menu, home, choosing a city, connectivity and push messages (issue 8).
[Collection("app")]
public class MenuHomeTests
{
	readonly AppFixture _app;
	public MenuHomeTests(AppFixture app) { _app = app; }

	/// <summary>
	/// Read again on each use from the app's current instance.
	/// </summary>
	static AppSessionData Session => CybebexAndroid.Current.AppSessionData;

	// The fragment is shown (not hidden) in the main activity.
	static bool Shows(string screen, string fragment) =>
		screen.Split('\n').Any(l => l.StartsWith("fragment: " + fragment + " ") && !l.Contains("[hidden]"));

	/// <summary>
	/// The failure message carries the whole dump, so a failed check shows what was on screen.
	/// </summary>
	static void Has(string screen, string text) => Assert.True(screen.Contains(text), "no " + text + " in\n" + screen);

	// Backs out of dialogs left open (the welcome slides shown late on a busy machine, the unsaved-run question).
	void NoDialog()
	{
		// At most three backs; the newline before "dialog: " matches only a dialog line, not the
		// text elsewhere in a line.
		for (int i = 0; i < 3 && _app.Screen().Contains("\ndialog: "); i++) _app.Run("back");
	}

	// Home of the nearest city (Paris for the fixture's fix), menu closed.
	string HomeInParis()
	{
		Phone.Ui(() => WelvoLorEngine.Instance.RunManager.LastUnsavedRunId = -1); // no unsaved-run question at each return
		NoDialog();
		// The home button is only in the dump while the menu is open, so menukey closes it here.
		if (_app.Screen().Contains("#main_nav_home_button")) _app.Run("menukey");
		_app.Run("gps 48.8566 2.3522");
		// With no current city, the round trip through About lets the home choose again from the
		// fix; 48.8566,2.3522 gives Paris.
		Phone.Ui(() => Session.CURRENT_CITY = null);
		_app.Go("root/main_activity/about");
		return _app.Go("root/main_activity/home");
	}

	[Fact]
	public void MenuOpensAndClosesAndEachEntryReachesItsScreen()
	{
		_app.LogOut();
		HomeInParis();
		var menu = _app.Run("tap menu_button", "screen");
		// A guest sees the sign-in title and neither settings nor add-spot.
		Has(menu, "#menu_nav_logged_title TextView \"SIGN IN OR REGISTER\"");
		Assert.DoesNotContain("#main_nav_settings_button", menu);
		Assert.DoesNotContain("#main_nav_addspots_button", menu);
		// menukey toggles the menu: closed, then open, then closed again below.
		Assert.DoesNotContain("#main_nav_home_button", _app.Run("menukey", "screen"));
		Has(_app.Run("menukey", "screen"), "#main_nav_home_button");
		_app.Run("menukey");

		var entries = new[] { ("explore", "MapExplorerFragment"), ("community", "CommunityRunFragment"), ("cybebex", "CybebexRunningFragment"),
			("products", "ProductsFragment"), ("about", "AboutFragment"), ("home", "HomeV2Fragment") };
		foreach (var (entry, fragment) in entries)
		{
			// Each entry's button id is "main_nav_" + entry + "_button"; after the tap its
			// fragment is shown and the menu is closed.
			var screen = _app.Run("tap menu_button", "tap main_nav_" + entry + "_button", "screen");
			Assert.True(Shows(screen, fragment), screen);
			Assert.DoesNotContain("#main_nav_home_button", screen);
		}

		// a guest asking for a run is sent to registration; the run is kept for after
		var run = _app.Run("tap menu_button", "tap main_nav_startrun_button", "screen");
		Has(run, "activity: Cybebex.registration.Registration");
		// The navigator's MEMORY keeps the run URL to resume after registering.
		Assert.Equal("root/run_activity/map_explorer", CybebexAndroid.Current.Navigator.MEMORY);
		Has(_app.Run("back", "screen"), "activity: Cybebex.MainActivity");
		NoDialog();
		Has(_app.Run("menukey", "tap menu_nav_user_block", "screen"), "activity: Cybebex.registration.Registration");
		_app.Run("back");
	}

	[Fact]
	public void LoggedInMenuShowsProfileAndSettingsAndHidesAddSpotForABeginner()
	{
		// A new address each run, so registration always creates a new user, who starts as a
		// beginner without add-spot.
		var email = "beginner-" + Guid.NewGuid().ToString("N").Substring(0, 10) + "@example.com";
		_app.LogOut();
		Phone.Ui(() => _app.Users.RegisterUser(new UserPostData { email = email, password = "pass1234", firstname = "Bea", lastname = "Ginner", language = "en", id_country = 1 }));
		// Lets the UI work started by the registration finish before navigating.
		Phone.WaitIdle();
		_app.Go("root/registration/r_home");
		// Going back from registration home starts a new main activity, as after signing up.
		_app.Run("back"); // as after signing up: a new main activity
		HomeInParis();
		var menu = _app.Run("menukey", "screen");
		Has(menu, "#menu_nav_logged_title TextView \"Bea Ginner\"");
		Has(menu, "#main_nav_settings_button");
		Assert.DoesNotContain("#main_nav_addspots_button", menu);
		_app.Run("menukey");

		// The fixture's own user has add-spot in the menu.
		_app.LogIn();
		HomeInParis();
		Has(_app.Run("tap home_profil_brief", "screen"), "fragment: ProfilFragment tag=profil in #screen_container\n"); // the home's user block
		HomeInParis();
		Has(_app.Run("menukey", "screen"), "#main_nav_addspots_button Button \"ADD A SPOT\"");
		var profile = _app.Run("tap menu_nav_user_block", "screen");
		Has(profile, "fragment: ProfilFragment tag=profil in #screen_container\n");
		Has(_app.Run("tap bt_settings", "screen"), "activity: Cybebex.settings.SettingsActivity");
		Has(_app.Run("tap back_button", "screen"), "fragment: ProfilFragment tag=profil in #screen_container\n");
		Has(_app.Run("menukey", "tap main_nav_addspots_button", "screen"), "activity: Cybebex.Screens.AddPOI.AddPOIActivity");
		_app.Run("back");
		Has(_app.Run("menukey", "tap main_nav_settings_button", "screen"), "activity: Cybebex.settings.SettingsActivity");
		_app.Run("back");
		_app.LogOut();
	}

	[Fact]
	public void HomeShowsHighlightedCitiesThenTheNearestCityAndOpensItsItems()
	{
		_app.LogOut();
		HomeInParis();
		var home = _app.Go("root/main_activity/home");
		// One highlighted city title, placed before the nearest city's block.
		Assert.Single(home.Split('\n'), l => l.Contains("#HomeCityTitle"));
		Assert.True(home.IndexOf("#HomeCityTitle") < home.IndexOf("#HomeEditoTitle TextView \"Paris\""), home);
		Has(home, "#HomeEditoTitle TextView \"Left Bank loop\"");
		Has(home, "#HomeEditoTitle TextView \"Sunday along the Seine\"");
		Assert.DoesNotContain("#home_user_status_layout", home);

		Has(_app.Run("tap HomeEditoTitle 1", "screen"), "#txtTrailName TextView \"Left Bank loop\"");
		Has(_app.Run("back", "tap HomeEditoTitle 2", "screen"), "activity: Cybebex.SpotDetailActivity");
		Has(_app.Run("back", "tap HomeEditoTitle 3", "screen"), "SUNDAY ALONG THE SEINE");
		Has(_app.Run("back", "tap home_explore_button", "screen"), "fragment: MapExplorerFragment");
		// A guest starting a run from the home is sent to registration as well.
		Has(_app.Run("tap menu_button", "tap main_nav_home_button", "tap home_start_run_button", "screen"), "activity: Cybebex.registration.Registration");
		_app.Run("back");

		// a highlighted city shows its own content
		home = _app.Screen();
		// The city name is the text between the first pair of quotes on the highlighted title's
		// line.
		var city = home.Split('\n').First(l => l.Contains("#HomeCityTitle")).Split('"')[1];
		Has(_app.Run("tap home_highlighted_media", "screen"), "#HomeEditoTitle TextView \"" + city + "\"");

		_app.LogIn();
		HomeInParis();
		home = _app.Screen();
		// Logged in, the home's user block shows the fixture user's points and visited-spot count.
		Has(home, "#home_user_point_count TextView \"" + _app.Users.User.NumPoints + "\"");
		Has(home, "#home_user_spots_visited_number TextView \"" + _app.Users.User.DiscoveredSpots.Count + "\"");
		_app.LogOut();
	}

	[Fact]
	public void ACityWithoutContentOffersTheOtherCitiesAndPickingOneReturnsToTheMap()
	{
		HomeInParis();
		// A made-up city with no media; About then home rebuilds the home for it.
		Phone.Ui(() => Session.CURRENT_CITY = new CityShort { Id = 999, Name = "Atlantis", Medias = new List<MediaInfo>() });
		_app.Go("root/main_activity/about");
		var home = _app.Go("root/main_activity/home");
		Has(home, "#no_content_title TextView \"Atlantis\"");
		Assert.DoesNotContain("#HomeEditoTitle TextView \"Paris\"", home);
		Has(_app.Run("tap home_no_content_city_selector", "screen"), "activity: Cybebex.Screens.CitySelector.CitySelectorActivity");
		Has(_app.Run("tap btnCloseCityChooser", "screen"), "fragment: HomeV2Fragment");

		// from the map's bar: the countries, then Spain's cities; Barcelona becomes current and the map shows it
		_app.Go("root/main_activity/map_explorer");
		var cities = _app.Run("tap bt_city_selector", "screen");
		Has(cities, "#tvLibelle TextView \"Lyon\"");
		Has(_app.Run("page pagerChooseCity 1", "screen"), "#tvLibelle TextView \"Spain\"");
		Has(_app.Run("item chooseCountry_country 1", "screen"), "#tvLibelle TextView \"Barcelona\"");
		// Countries are page 1 of the selector; Spain is item 1, Barcelona item 0. The map then
		// centres on 41.38740,2.16860.
		var map = _app.Run("item chooseCity_city 0", "wait 500", "screen");
		Assert.True(Shows(map, "MapExplorerFragment"), map);
		Has(map, "camera=41.38740,2.16860");
		Assert.Equal("Barcelona", Session.CURRENT_CITY.Name);
		Assert.True(Shows(_app.Run("back", "screen"), "HomeV2Fragment"));   // Back leaves the map, not back into the selector
		Has(_app.Go("root/main_activity/home"), "#HomeEditoTitle TextView \"Gràcia heights\"");

		// from the menu
		// only the current city, then the current country, has the bullet
		string Marked(string screen) { var l = screen.Split('\n'); Assert.Single(l, x => x.Contains("#v_bullet")); return l[Array.FindIndex(l, x => x.Contains("#v_bullet")) - 1]; }
		// The menu's current-city button opens the selector with Barcelona marked; its countries
		// page marks Spain.
		Assert.Contains("\"Barcelona\"", Marked(_app.Run("menukey", "tap menu_nav_current_city_button", "screen")));
		Assert.Contains("\"Spain\"", Marked(_app.Run("page pagerChooseCity 1", "screen")));
		// Country 0 and city 0 give Paris.
		_app.Run("item chooseCountry_country 0", "item chooseCity_city 0", "menukey"); // Paris again
		Assert.Equal("Paris", Session.CURRENT_CITY.Name);
	}

	[Fact]
	public void OfflineShowsNoConnectionAndAsksNothingOnlineReloads()
	{
		HomeInParis();
		// Opening and closing the selector online loads the city list that is used offline below.
		_app.Run("tap bt_city_selector", "tap btnCloseCityChooser"); // the city list is known
		try
		{
			Has(_app.Run("offline", "screen"), "#home_unable_content_title");
			bool refused = false;
			var parser = new HighlightedCitiesParser();
			parser.OnIOError += (s, e) => refused = true;
			// refused is checked right after LoadData, so while offline the error event must be
			// raised before LoadData returns.
			parser.LoadData();
			Assert.True(refused);

			// City 1 of the current country is Lyon; chosen offline, the home shows no connection
			// and no content.
			var lyon = _app.Run("tap bt_city_selector", "item chooseCity_city 1", "wait 500", "screen");
			Has(lyon, "#home_no_connection_label TextView \"NO CONNECTION\"");
			Assert.DoesNotContain("#HomeEditoTitle", lyon);
		}
		finally { _app.Run("online", "wait 500"); }
		// Back online, the home loads Lyon's content without the no-connection label.
		var online = _app.Screen();
		Has(online, "#HomeEditoTitle TextView \"Lyon\"");
		Assert.DoesNotContain("NO CONNECTION", online);
	}

	[Fact]
	public void HighlightedCitiesThatFailStillLetTheCitysContentCome()
	{
		HomeInParis();
		try
		{
			Phone.Ui(() => Session.HighligtedCities = null); // never loaded, as after a start without network
			// Without highlighted cities, going offline shows the unable-content title but not the
			// no-connection label.
			var home = _app.Run("offline", "screen");
			Has(home, "#home_unable_content_title");
			Assert.DoesNotContain("NO CONNECTION", home);
		}
		finally { _app.Run("online", "wait 500"); }
	}

	[Fact]
	public void AHomePagerShownAgainKeepsOnePagerAndOneOverlay()
	{
		HomeInParis();
		Phone.Ui(() =>
		{
			var activity = (Android.Support.V4.App.FragmentActivity)Phone.CurrentActivity;
			var bloc = activity.FindViewById<Android.Widget.LinearLayout>(Resource.Id.home_content_ize);
			// A pager with no items, attached, detached and attached again to the home's content
			// block; two children must remain, not more.
			var pager = new HomeViewPager(activity, activity.SupportFragmentManager, new List<HomeItem>(), HomeEditoType.HIGHLIGHTED);
			bloc.AddView(pager);
			bloc.RemoveView(pager);
			bloc.AddView(pager);
			Assert.Equal(2, pager.ChildCount);
			bloc.RemoveView(pager);
		});
	}

	[Fact]
	public void APushMessageShowsItsToast()
	{
		HomeInParis();
		// A push with a message and collapse key must show the received toast.
		Has(_app.Run("push message=Hello collapse_key=run", "screen"), "toast: Received intent!");
	}

	[Fact]
	public void WithoutAFixTheHomeSaysSoAndTheChosenCityIsShown()
	{
		// A fresh data folder and no gps command, so this app has never had a fix.
		var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll"))
		{ RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
		info.Environment["CYBEBEX_DATA"] = Path.Combine(Path.GetTempPath(), "cybebex-nofix-" + Guid.NewGuid().ToString("N"));
		using var p = Process.Start(info);
		var err = p.StandardError.ReadToEndAsync();
		// The welcome slides are closed first; city 1 of the selector is Lyon.
		foreach (var l in new[] { "wait 3000", "tap editoWelcomeClose", "wait 1000", "screen", "tap home_select_city_button", "wait 1000", "item chooseCity_city 1", "wait 1500", "screen", "quit" })
			p.StandardInput.WriteLine(l);
		var output = p.StandardOutput.ReadToEnd();
		Assert.True(p.WaitForExit(120000));
		// Split at each "> screen" marker, element 1 is the dump of the first screen command and
		// element 2 that of the second.
		var screens = output.Split("> screen");
		Has(screens[1], "#home_no_location_title TextView \"NO LOCATION\"");
		Assert.DoesNotContain("#HomeEditoTitle", screens[1]);
		Has(screens[2], "#HomeEditoTitle TextView \"Lyon\"");
	}
}
