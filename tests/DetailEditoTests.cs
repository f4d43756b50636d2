/*
 * Tests the running app through AppFixture and checks text dumps of the screen for spot and trail
 * details, editorial pages, events, slides and the About rows. AppFixture.Go moves to a navigator
 * URL, Run types commands, and Until waits for a matching dump. Most tests go to a base screen
 * first, so the detail opened next sits under it and back returns there. Tests that switch the app
 * offline or change the user's distance unit set them back in finally blocks. State read off the
 * UI thread goes through Phone.Ui, and the last test checks the navigator's star-path rules on its
 * own instance.
 */
using System.Net.Http;
using Android.Device;
using Cybebex;
using Cybebex.BL.Constants;
using Xunit;

// Spot and trail details, editorial pages and events, slides, About (issue 9, jobs 4 to 8).
[Collection("app")]
public class DetailEditoTests
{
	/// <summary>
	/// The fixture of the xUnit collection "app": every test in this class, and in the other
	/// classes of that collection, drives the same running app one test at a time, so whatever
	/// screen or login a test leaves is where the next one starts.
	/// </summary>
	readonly AppFixture _app;
	public DetailEditoTests(AppFixture app) { _app = app; }

	/// <summary>
	/// Detail paths are built by appending "/name:param" to these, e.g. Home + "/spot_detail:2" for
	/// spot 2 opened from home.
	/// </summary>
	const string Home = "root/main_activity/home", About = "root/main_activity/about";

	/// <summary>
	/// Evaluated again on each access, so each assertion sees the navigator's URL at that moment;
	/// it is read inside Phone.Ui so the navigator is only touched on the UI thread.
	/// </summary>
	static string Url => Phone.Ui(() => CybebexAndroid.Current.Navigator.CURRENT_URL);

	// Another app comes over the current screen (which stops it) once the UI work queued so far is done; `cancel` returns from it.
	static void AnotherAppLater() => Phone.Ui(() => new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() =>
		Phone.CurrentActivity.StartActivityForResult(new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse("http://www.example.com/")), 7)));

	// Asks the web service itself to count one more abuse report of a spot; returns the count it then holds.
	static int ReportsAfterOneMore(int spot)
	{
		// Each call makes and disposes its own client.
		using var http = new HttpClient();
		// The base address must be set and end with a slash, since the path is appended to it as
		// text; .Result blocks the test until the service answers, and a failing request surfaces
		// as an exception from here.
		var json = http.GetStringAsync(Environment.GetEnvironmentVariable("CYBEBEX_WEBSERVICE_URL") + "reportSpotAbuse.php?id_spot=" + spot).Result;
		// GetProperty throws if the answer has no "reports" member, and GetInt32 throws if that
		// member is not a number that fits an int.
		return System.Text.Json.JsonDocument.Parse(json).RootElement.GetProperty("reports").GetInt32();
	}

	[Fact]
	public void SpotDetailShowsTheSpotReportsItOnceSharesItAndExploresAroundIt()
	{
		// Home first, so the spot detail opens as a child of home.
		_app.Go(Home);
		var spot = _app.Go(Home + "/spot_detail:2");
		Assert.Contains("#spot_detail_title TextView \"Pont des Arts\"", spot);
		Assert.Contains("#spot_detail_icon ImageView src=historical_blue", spot);
		Assert.Contains("#spot_detail_approved_label TextView \"Spot approved by CYBEBEX\"", spot);
		Assert.Contains("Iron footbridge of 1804", spot);
		Assert.Contains("#spot_detail_name TextView \"BY Cybebex City Trail team\"", spot);
		Assert.Contains("ImageView src=bitmap", spot); // its photo
		Assert.Contains("marker \"spot_-1\" 48.85830,2.33750", spot); // the still map

		// The helper itself adds a report. If it returns 10 here, confirming in the app makes 11
		// and the helper's second call makes 12, hence before + 2 below.
		int before = ReportsAfterOneMore(2);
		// Run executes its commands in order; the dump it returns is the one taken by its last
		// "screen" command.
		var asked = _app.Run("tap spot_detail_report", "screen");
		Assert.Contains("Declare this spot as inappropriate to Cybebex?", asked);
		var reported = _app.Run("tap YES", "screen");
		// Once confirmed, the report button is gone from the screen, so the same spot cannot be
		// reported a second time from it.
		Assert.DoesNotContain("#spot_detail_report", reported);
		Assert.Equal(before + 2, ReportsAfterOneMore(2));

		// The dump names the package of the share target and the shared link, whose path ends with
		// the spot id.
		var shared = _app.Run("tap bt_share", "tap twitterBtn", "screen");
		Assert.Contains("#shareTitle TextView \"SHARE THIS SPOT\"", shared);
		Assert.Contains("com.twitter.android", shared);
		Assert.Contains("/share/spot/2", shared);
		Assert.Contains("facebook: share", _app.Run("tap facebookBtn", "screen"));
		// Closes the share dialog, so the next tap reaches the detail screen.
		_app.Run("back");

		var map = _app.Run("tap spot_detail_explore_map", "screen");
		Assert.Contains("fragment: MapExplorerFragment", map);
		// The explore map receives the spot's position as "lat;lng". The still map's marker at
		// 48.85830,2.33750 arrives here as 48.8583;2.3375.
		Assert.Equal("root/main_activity/map_explorer:48.8583;2.3375", Url);
	}

	[Fact]
	public void TrailDetailShowsItsFiguresInTheUsersUnitsItsPagesAndSpotsAndRunsIt()
	{
		_app.LogIn();
		_app.Go(Home);
		var trail = _app.Go(Home + "/trail_detail:1");
		Assert.Contains("#txtTrailName TextView \"Left Bank loop\"", trail);
		Assert.Contains("#txtTrailDist TextView \"4.3\"", trail);
		Assert.Contains("#txtTrailDistUnit TextView \"km\"", trail);
		Assert.Contains("#txtTrailAscent TextView \"28\"", trail);
		Assert.Contains("#txtByAuthor TextView \"BY Cybebex City Trail team\"", trail);
		// At this point the distance (4.3) and ascent (28) are shown in the user's metric units.
		Assert.Contains("polyline 11 points", trail); // the map page with the itinerary
		Assert.Contains("marker \"spot_5\"", trail);
		Assert.Contains("#tvTitle TextView \"Jardin du Luxembourg\"", trail);
		// Pager pages count from zero: page 1 is the second and last of two.
		Assert.Contains("page 1 of 2:\n", _app.Run("page pagerMedias 1", "screen")); // its photo

		// Row 2 of the spot list is the Luxembourg garden, spot 5. The URL becomes
		// home/spot_detail:5, not trail_detail:1/spot_detail:5: the spot takes the trail detail's
		// place, as the star-path test at the end of this class checks on the navigator.
		var spot = _app.Run("item listSpots 2", "screen");
		Assert.Contains("#spot_detail_title TextView \"Jardin du Luxembourg\"", spot);
		Assert.Equal(Home + "/spot_detail:5", Url);
		Assert.Contains("#txtTrailName", _app.Run("back", "screen"));
		// Opening the same spot a second time must not leave the loading text on screen.
		Assert.DoesNotContain("Loading. Please wait.", _app.Run("item listSpots 2", "screen"));
		_app.Run("back");

		Assert.Contains("SHARE THIS TRAIL", _app.Run("tap bt_share", "screen"));
		_app.Run("back");
		// The explore map opened from a trail draws the trail's 11-point line; its position
		// parameters are not fixed, hence StartsWith on the URL.
		var explore = _app.Run("tap btnExploreCommunity", "screen");
		Assert.Contains("polyline 11 points", explore);
		Assert.StartsWith("root/main_activity/map_explorer:", Url);
		_app.Run("back");

		// The run screen's URL carries the trail id as run_activity:1, and its map draws the same
		// line.
		var run = _app.Run("tap btnRunCommunity", "screen");
		Assert.Contains("activity: Cybebex.Screens.Run.RunActivity", run);
		Assert.StartsWith("root/run_activity:1/map_explorer:", Url);
		Assert.Contains("polyline 11 points", run);
		// Cancelling leaves the run screen, so the test can return home.
		_app.Run("tap RunCancelButton");
		_app.Go(Home);

		// The fixture's user object; the detail screen formats its figures from this user's
		// DistanceUnit, which is set back to metric in the finally.
		var user = _app.Users.User;
		user.DistanceUnit = UnitSystem.Imperial;
		try
		{
			// Home is visited again so the trail detail below is opened anew under the imperial
			// setting.
			_app.Go(Home);
			var imperial = _app.Go(Home + "/trail_detail:1");
			// Traced: 4.3 km is about 2.67 mi, shown as 2.7; 28 m is about 91.9 ft, shown as 92.
			Assert.Contains("#txtTrailDist TextView \"2.7\"", imperial);
			Assert.DoesNotContain("Loading. Please wait.", imperial);
			Assert.Contains("#txtTrailDistUnit TextView \"mi\"", imperial);
			Assert.Contains("#txtTrailAscent TextView \"92\"", imperial);
			Assert.Contains("#txtTrailAscentUnit TextView \"ft\"", imperial);
		}
		finally { user.DistanceUnit = UnitSystem.Metric; _app.Go(Home); }
	}

	[Fact]
	public void TrailSpotsOfAShopOrARouteHaveTheirBluePicto()
	{
		// Found by name through reflection in the app's assembly, the one holding Resource. If the
		// class is not found, GetType yields null and this line throws instead of failing an
		// assertion.
		var blue = typeof(Resource).Assembly.GetType("Cybebex.SpotUtils").GetMethod("SpotDrawableBlue");
		// Static call, hence the null target; it runs on the UI thread with the app's Resources
		// and returns the drawable id.
		int Picto(SpotType type) => Phone.Ui(() => (int)blue.Invoke(null, new object[] { type, Android.App.Application.Context.Resources }));
		Assert.Equal(Resource.Drawable.picto_shop_spot_blue, Picto(SpotType.CybebexRetailer));
		Assert.Equal(Resource.Drawable.picto_route_blue, Picto(SpotType.Route));
		Assert.Equal(Resource.Drawable.picto_stairs_blue, Picto(SpotType.Stairs));
	}

	[Fact]
	public void EditorialPagesAndEventsShowTheirItemsAndLinksOpenTheBrowserOrTheActivities()
	{
		// Community runs first, so edito:1 opens under that screen.
		_app.Go("root/main_activity/community_run");
		var runs = _app.Go("root/main_activity/community_run/edito:1");
		Assert.Contains("#page_title TextView \"COMMUNITY RUNS\"", runs);
		Assert.Contains("#iv_image ImageView src=bitmap", runs);
		Assert.Contains("#tv_edito_subTitle TextView \"Run together\"", runs);

		_app.Go(About);
		var about = _app.Run("tap ABOUT CITYTRAIL APP", "screen");
		Assert.Contains("#tv_edito_title TextView \"ABOUT CITY TRAIL\"", about);
		Assert.Contains("#iv_editoLink TextView \"Website\"", about);
		// Item 2 is the page's link row; the dump reports the VIEW intent with the link's address
		// that the tap sends to another app.
		Assert.Contains("intent for another app: android.intent.action.VIEW data=http://www.example.com/citytrail", _app.Run("item beTrailEdito 2", "screen"));

		_app.Go(Home);
		var status = _app.Go(Home + "/edito:2");
		Assert.Contains("#page_title TextView \"DISCOVER THE APPLICATION\"", status);
		Assert.Contains("SCORING AND STATUS", status);
		var terms = _app.Go(Home + "/edito:3"); // its title row, shown again, has no subtitle
		Assert.Contains("#tv_edito_title TextView \"TERMS AND CONDITIONS\"", terms);
		Assert.DoesNotContain("Beginner, Explorer", terms);

		_app.LogIn();
		_app.Go(Home);
		// The event opens in its own activity, reached while logged in.
		var ev = _app.Go(Home + "/event:1");
		Assert.Contains("activity: Cybebex.EventActivity", ev);
		Assert.Contains("#tv_edito_title TextView \"PARIS CITY TRAIL WEEK\"", ev);
		Assert.Contains("Cross 10 spots in Paris", ev);
		Assert.Contains("#iv_editoLink TextView \"VIEW ALL MY ACTIVITIES\"", ev);
		// Item 3 is the "VIEW ALL MY ACTIVITIES" link; it leads back into the main activity, to
		// the activities page of the profile.
		_app.Run("item beTrailEdito 3");
		Assert.Equal("root/main_activity/profil/p_activities", Url);
		_app.Go(Home);
	}

	[Fact]
	public void AboutRowsOpenHelpSlidesAboutTheAppAndTerms()
	{
		_app.Go(About);
		var help = _app.Run("tap HELP", "screen");
		Assert.Contains("activity: Cybebex.EditoSlidesActivity", help);
		// Help's slides get their own URL level under About, with slide set 1.
		Assert.Equal(About + "/editoSlide:1", Url);
		Assert.Contains("#txtEditoTitle TextView \"EXPLORE YOUR CITY\"", help);
		_app.Run("back");

		var app = _app.Run("tap ABOUT CITYTRAIL APP", "screen");
		Assert.Contains("#page_title TextView \"ABOUT\"", app);
		Assert.Contains("Cybebex City Trail turns your city into a playground", app);
		_app.Run("back");

		var terms = _app.Run("tap USER CONDITION", "screen");
		Assert.Contains("#page_title TextView \"USER CONDITION\"", terms);
		Assert.Contains("#tv_edito_title TextView \"TERMS AND CONDITIONS\"", terms);
		// The trailing newline makes the match fail if the fragment line goes on, as it does when
		// the fragment is marked [hidden].
		Assert.Contains("fragment: AboutFragment tag=about in #screen_container\n", _app.Run("back", "screen"));
	}

	[Fact]
	public void SlidesSwipeAndCloseBackToWhereTheUserWas()
	{
		_app.Go(About);
		// Page 2 is the third slide; the bullets show the selected one in third place.
		var slides = _app.Run("tap HELP", "page editoScrollView 2", "screen");
		Assert.Contains("#txtEditoTitle TextView \"SHARE\"", slides);
		Assert.Contains("ImageView src=bullet_default\n    ImageView src=bullet_default\n    ImageView src=bullet_selected", slides);
		// Queues the other app; in the next Run, "wait 300" lets it cover the slides and "cancel"
		// comes back from it.
		AnotherAppLater();
		var again = _app.Run("wait 300", "cancel", "page editoScrollView 1", "screen");
		// After the stop and return, the slides still page: page 1 is the second slide, with the
		// second bullet selected.
		Assert.Contains("#txtEditoTitle TextView \"RUN\"", again);
		Assert.Contains("ImageView src=bullet_default\n    ImageView src=bullet_selected\n    ImageView src=bullet_default", again);
		var back = _app.Run("tap editoClose", "screen");
		Assert.Contains("fragment: AboutFragment tag=about in #screen_container\n", back);
		// Closing returns to the screen the slides were opened from, About here and the profile
		// below.
		Assert.Equal(About, Url);

		_app.LogIn();
		_app.Go("root/main_activity/profil");
		var profile = _app.Run("tap profil_infos_btn", "screen");
		// The profile's info button opens another set of slides; the dump holds more than one
		// slide's title at once.
		Assert.Contains("#txtEditoTitle TextView \"JOIN CITY TRAIL\"", profile);
		Assert.Contains("#txtEditoTitle TextView \"EXPERT\"", profile);
		_app.Run("tap editoClose");
		Assert.Equal("root/main_activity/profil", Url);
		_app.Go(Home);
	}

	[Fact]
	public void UnknownSpotAndUnknownSlidesFailQuietlyOrOfferRetryAndCancel()
	{
		_app.Go(Home);
		var spot = _app.Go(Home + "/spot_detail:9999");
		// An unknown spot still opens the detail activity, but the title never appears.
		Assert.Contains("activity: Cybebex.SpotDetailActivity", spot);
		Assert.DoesNotContain("#spot_detail_title", spot);
		Assert.DoesNotContain("#spot_detail_loader", _app.Until(s => !s.Contains("#spot_detail_loader"))); // the error ends the loading
		// Connectivity is cut for the next lookup; the finally turns it back on so later tests are
		// not left offline.
		_app.Run("offline");
		try
		{
			_app.Go(Home + "/spot_detail:9998");
			Assert.DoesNotContain("#spot_detail_loader", _app.Until(s => !s.Contains("#spot_detail_loader"))); // so does a network failure
		}
		finally { _app.Run("online"); }
		_app.Go(Home);

		_app.Go(About);
		// Slide set 7 cannot be loaded: the slides show an error with RETRY and CANCEL, RETRY
		// fails the same way, and CANCEL returns to About.
		var error = _app.Go(About + "/editoSlide:7");
		Assert.Contains("We're sorry, an error occured", error);
		Assert.Contains("RETRY", error);
		Assert.Contains("We're sorry, an error occured", _app.Run("tap RETRY", "screen"));
		var closed = _app.Run("tap CANCEL", "screen");
		Assert.Contains("fragment: AboutFragment tag=about in #screen_container\n", closed);

		// slides stopped while they load load again on return
		Phone.Ui(() => { CybebexAndroid.Current.Navigator.SetURL(About + "/editoSlide:1"); AnotherAppLater(); });
		// The navigation and the queued other app were started in one UI call. "wait 300" lets the
		// other app cover the loading slides, and after "cancel" the first slide's title must be
		// there.
		var loaded = _app.Run("wait 300", "cancel", "screen");
		Assert.Contains("#txtEditoTitle TextView \"EXPLORE YOUR CITY\"", loaded);
		_app.Run("tap editoClose");

		_app.Go(Home);
		// An unknown trail shows the error text and no loading text.
		var trail = _app.Go(Home + "/trail_detail:9999");
		Assert.Contains("We're sorry, an error occured", trail);
		Assert.DoesNotContain("Loading. Please wait.", trail);
		_app.Go(Home);
	}

	[Fact]
	public void StarPathsReplaceTheDetailOnTopOfTheCurrentScreenAndBackReturnsToIt()
	{
		// A separate navigator, so these URL moves leave the running app's screens alone.
		var nav = new AppNavigator();
		Phone.Ui(() =>
		{
			nav.SetURL("root/main_activity/home/trail_detail:1");
			// The star path replaces the trail detail, the last level of the current URL, with the
			// spot detail.
			nav.SetURL("*/spot_detail:5");
			Assert.Equal("root/main_activity/home/spot_detail:5", nav.CURRENT_URL);
			Assert.Equal("spot_detail", nav.DataByLevel(2).Path);
			Assert.Equal("5", nav.DataByLevel(3).Params[0]);
			nav.SetURL("root/main_activity/map_explorer:48.85;2.34");
			// On the map the same star path adds a level instead, since the last level is the map
			// and not a detail.
			nav.SetURL("*/spot_detail:2");
			Assert.Equal("root/main_activity/map_explorer:48.85;2.34/spot_detail:2", nav.CURRENT_URL);
			// Each SetURL is one step of history: map → back from spot 2; the next back gives spot
			// 5; the one after gives the trail detail the first star path replaced.
			nav.Back();
			Assert.Equal("root/main_activity/map_explorer:48.85;2.34", nav.CURRENT_URL);
			nav.Back();
			nav.Back();
			Assert.Equal("root/main_activity/home/trail_detail:1", nav.CURRENT_URL);
		});
	}
}
