/*
 * Drives the explore map of the shared app with typed commands (camera moves, marker taps, filter
 * switches) and reads the markers, lines and camera values from screen dumps. The tests wait with
 * Until because the map loads its data around the camera in the background. Explore brings the
 * filters back to their defaults with the plan view before placing the camera, so filters from
 * earlier tests do not carry over. Two tests call the location manager and the session's filter
 * rules directly.
 */
using System.Text.RegularExpressions;
using Android.Device;
using Android.Locations;
using Cybebex;
using Cybebex.BL;
using Cybebex.BL.Constants;
using Cybebex.Screens.MapExplorer;
using Xunit;

// Issue 9, jobs 1-3: the explore map, its filters and the enlarged map of a detail screen.
[Collection("app")]
public class MapTests
{
	/// <summary>
	/// Shared with the other classes of the "app" collection.
	/// </summary>
	readonly AppFixture _app;
	public MapTests(AppFixture app) { _app = app; }

	// The explore map (default filters, plan view) moved by the user to a place and zoom.
	string Explore(double lat, double lng, int zoom, string awaited)
	{
		_app.Go("root/main_activity/map_explorer");
		_app.Run("tap filterButton1", "tap Reset", "tap PlanButton", "tap ValidateButton");
		// Invariant formatting keeps a decimal point in the command whatever the machine's
		// culture; 48.8566 would otherwise become 48,8566 in some cultures.
		_app.Run(FormattableString.Invariant($"camera {lat} {lng} {zoom}"));
		// Returns the first dump that contains the awaited text.
		return _app.Until(awaited);
	}

	// Index of the filter switch on the row labelled `label` (counting the switches shown before it).
	static int SwitchOf(string screen, string label)
	{
		// Only switches drawn inside the filters dialog count. If the dialog or the label is
		// missing from the dump, IndexOf gives -1 and Substring throws.
		var dialog = screen.Substring(screen.IndexOf("dialog: FiltersDialog"));
		// For example, two "#Switch " lines before the label give 2, the index later passed to
		// "tap Switch".
		return Regex.Matches(dialog.Substring(0, dialog.IndexOf("\"" + label + "\"")), "#Switch ").Count;
	}

	// The markers and lines of the first map block of a screen dump, without their on/off-screen state.
	static string Overlays(string dump) =>
		Regex.Replace(Regex.Match(dump, "^map [^\n]*\n((  [^\n]*\n)*)").Groups[1].Value, " (on|off)-screen", "");

	[Fact]
	public void ExploreShowsMarkersByZoomReloadsAroundTheCameraOpensSpotsAndLocates()
	{
		_app.Go("root/main_activity/home");
		// At zoom 11 only city markers are shown, no spot markers.
		_app.Run("tap home_explore_button", "camera 48.8566 2.3522 11");
		var screen = _app.Until("marker \"city_marker_1\"");
		Assert.DoesNotContain("marker \"spot_", screen);

		_app.Run("marker city_marker_1");   // a city zooms in: its trails' markers and itineraries
		screen = _app.Until("marker \"citytrail_marker_");
		Assert.Contains("polyline 11 points", screen);
		Assert.DoesNotContain("marker \"city_marker_1\"", screen);
		// Picks the trail marker placed at 48.85130,2.34390 by its id in the dump, then taps it.
		_app.Run("marker " + Regex.Match(screen, "marker \"(citytrail_marker_\\d+)\" 48.85130,2.34390").Groups[1].Value);
		Assert.Contains("camera=48.85130,2.34390 zoom=14.0", _app.Until("camera=48.85130,2.34390"));   // a trail zooms in on it

		_app.Run("camera 48.8616 2.2893 15");
		_app.Until("marker \"spot_1\"");
		// At zoom 15 spot markers appear, and tapping one opens its popup with the spot's name.
		Assert.Contains("#subtitle TextView \"Trocadéro esplanade\"", _app.Run("marker spot_1", "screen"));
		_app.Run("tap marker_button");
		screen = _app.Until("#spot_detail_title TextView \"Trocadéro esplanade\"");
		Assert.Contains("activity: Cybebex.SpotDetailActivity", screen);

		_app.Run("back", "wait 300", "camera 41.4145 2.1527 15");   // Barcelona, 830 km away: its data is loaded
		screen = _app.Until("marker \"spot_13\"");
		Assert.Contains("marker \"spot_12\"", screen);
		Assert.Contains("polyline 6 points", screen);
		// A fake fix, then the location button: the camera must centre on the fix at zoom 14.
		_app.Run("gps 48.8718 2.3655", "tap locationButton");
		screen = _app.Until("camera=48.87180,2.36550 zoom=14.0");
		// The fixture's fix is restored before the assertion, so a failing check does not leave
		// the fake position for later tests.
		_app.Run(FormattableString.Invariant($"gps {AppFixture.Lat} {AppFixture.Lng}"));
		Assert.Contains("camera=48.87180,2.36550 zoom=14.0", screen);
	}

	[Fact]
	public void CityAndTrailMarkersDoNotReplaceSpotsOfTheSameId()
	{
		// city 1 (Paris), trails 1 and 2, and city 2 (Lyon) share their ids with spots 1 and 2
		Explore(48.8566, 2.3522, 9, "marker \"city_marker_1\"");
		// Zoom 13 brings the trail markers of the city.
		_app.Run("camera 48.8566 2.3522 13");
		_app.Until("marker \"citytrail_marker_");
		_app.Run("camera 48.8616 2.2893 15");
		_app.Until("marker \"spot_1\"");
		// Tapping spot_1 must open the spot's own popup, not that of the city or trail with the
		// same id.
		var screen = _app.Run("marker spot_1", "screen");
		Assert.Contains("#subtitle TextView \"Trocadéro esplanade\"", screen);

		_app.Run("camera 48.8583 2.3375 15");
		_app.Until("marker \"spot_2\"");
		screen = _app.Run("marker spot_2", "screen");
		Assert.Contains("#subtitle TextView \"Pont des Arts\"", screen);
		Assert.Contains("#marker_trailname TextView \"Left Bank loop\"", screen);   // spot 2 is on trail 1
	}

	[Fact]
	public void FiltersSwitchTheMapTypeAndHideRoutesAndSpotsUntilReset()
	{
		// Luxembourg garden at zoom 15, default filters: spot 5 and the 11-point trail line are
		// shown.
		var screen = Explore(48.8583, 2.3375, 15, "marker \"spot_5\"");
		Assert.Contains("polyline 11 points", screen);

		screen = _app.Run("tap filterButton1", "screen");
		Assert.Matches("filter_cm\\s+#Text TextView \"COMMUNITY RUN SPOTS\"", screen);
		// the Luxembourg garden (spot 5) is an official park: both switches hide it
		int route = SwitchOf(screen, "Left Bank loop"), official = SwitchOf(screen, "OFFICIAL SPOTS"), park = SwitchOf(screen, "Park");
		// All three switch indexes come from the same dump, taken before any switch is tapped.
		_app.Run("tap SatelliteButton", $"tap Switch {route}", $"tap Switch {official}", $"tap Switch {park}", "tap ValidateButton");
		// Waits until spot 5 is gone and no city marker is shown, so the dump is at spot zoom with
		// the new filters applied.
		screen = _app.Until(s => !s.Contains("marker \"spot_5\"") && !s.Contains("marker \"city_marker_"));
		Assert.Contains("type=satellite", screen);
		Assert.DoesNotContain("marker \"spot_5\"", screen);
		Assert.DoesNotContain("polyline 11 points", screen);
		Assert.Contains("marker \"spot_2\"", screen);           // an official historic site stays

		_app.Run("tap filterButton1", "tap Reset", "tap PlanButton", "tap ValidateButton");
		screen = _app.Until(s => s.Contains("marker \"spot_5\"") && !s.Contains("marker \"city_marker_"));
		Assert.DoesNotContain("marker \"city_marker_", screen);                  // only the markers of this zoom level
		Assert.Contains("type=normal", screen);
		Assert.Contains("polyline 11 points", screen);
	}

	[Fact]
	public void SavingOrResettingFiltersKeepsTheRoutesOfOtherCities()
	{
		// Barcelona is visited first so its 6-point route is loaded before Paris becomes the
		// current city.
		Explore(41.4145, 2.1527, 15, "polyline 6 points");             // Barcelona's route is known
		_app.Run("camera 48.8583 2.3375 15");
		_app.Until("polyline 11 points");
		_app.Run("tap filterButton1", "tap ValidateButton");          // Paris is the current city: its routes only are listed
		_app.Run("camera 41.4145 2.1527 15");
		Assert.Contains("polyline 6 points", _app.Until("polyline 6 points"));

		// Reset then Abort must keep the other city's route too; the camera is moved slightly so
		// the map loads again.
		_app.Run("tap filterButton1", "tap Reset", "tap AbortButton", "camera 41.4146 2.1527 15", "wait 800");
		Assert.Contains("polyline 6 points", _app.Until("polyline 6 points"));
	}

	[Fact]
	public void DataAroundTheUserAndAroundAPlaceLoadedTogetherKeepToTheirPlaceAndAnswerOnce()
	{
		// A location with an empty provider name, carrying only coordinates.
		static Location At(double lat, double lng) => new Location(string.Empty) { Latitude = lat, Longitude = lng };
		var places = CybebexLocationManager.Instance;
		// Kept to tell by reference when the list around the place has been replaced.
		var before = places.SpotsAroundLocation;
		_app.Go("root/main_activity/home");
		// Two loads in one UI call: around the user in Lyon, around a place in Barcelona. Until
		// then waits for both cities and the new list.
		Phone.Ui(() => { places.LoadDataAroundMe(At(45.7713, 4.832), true); places.LoadDataArroundLocation(At(41.4145, 2.1527), true); }); // Lyon, Barcelona
		_app.Until(_ => places.CityAroundMe?.Id == 2 && places.CityAroundLocation?.Id == 3 && places.SpotsAroundLocation != before);
		Assert.Equal(2, places.CityAroundMe.Id);
		Assert.Contains(places.SpotsAroundMe, s => s.Id == 15);
		Assert.Equal(3, places.CityAroundLocation.Id);
		Assert.Contains(places.SpotsAroundLocation, s => s.Id == 12);

		int answers = 0;
		// Interlocked, since the response may be raised off the test thread.
		EventHandler<CybebexLocationManager.CybebexLocationManagerArgs> count = (s, e) => Interlocked.Increment(ref answers);
		places.OnDataAroundMeResponse += count;
		// Two identical requests in a row must answer once.
		Phone.Ui(() => { places.LoadDataAroundMe(At(AppFixture.Lat, AppFixture.Lng), true); places.LoadDataAroundMe(At(AppFixture.Lat, AppFixture.Lng), true); });
		_app.Until(_ => answers > 0);
		// Gives a late second answer time to arrive before counting; the handler is then removed
		// so it does not count loads of later tests.
		_app.Run("wait 1000");
		places.OnDataAroundMeResponse -= count;
		Assert.Equal(1, answers);
		// Back at the fixture's position, the city around the user is Paris again.
		Assert.Equal(1, places.CityAroundMe.Id);
	}

	[Fact]
	public void FilterRulesShowASpotByCategoryOrByItsTypeAndARouteByName()
	{
		var session = new AppSessionData { Filters = new List<FilterItem> { new FilterItem { Type = SpotType.Park }, new FilterItem { Type = SpotType.AddedByUsers },
			new FilterItem { Type = SpotType.Route, Data = "Left Bank loop" } } };
		// A spot passes if its type is selected, or if it is unapproved and "added by users" is
		// selected; an approved water point matches neither.
		Assert.True(session.FilterContains(new SpotData { Type = SpotType.Park, Approved = true }));
		Assert.True(session.FilterContains(new SpotData { Type = SpotType.WaterPoint, Approved = false }));   // added by users
		Assert.False(session.FilterContains(new SpotData { Type = SpotType.WaterPoint, Approved = true }));   // official: not selected
		// Routes are matched by the name held in the Route filter's Data.
		Assert.True(session.FilterContainsTrail(new TrailData(1, "Left Bank loop")));
		Assert.False(session.FilterContainsTrail(new TrailData(2, "Montmartre climb")));
	}

	[Fact]
	public void TappingTheStillMapOfATrailOpensTheEnlargedMapWithTheSameMarkersAndLines()
	{
		_app.Go("root/main_activity/home/trail_detail:1");
		var screen = _app.Until("#txtTrailName TextView \"Left Bank loop\"");
		// Overlays of the first map block after the still map's header.
		var still = Overlays(screen.Substring(screen.IndexOf("map (no id)")));
		Assert.Contains("polyline 11 points", still);

		_app.Run("mapclick 48.85 2.34");
		screen = _app.Until("dialog: MapExplorerDialog");
		// The enlarged map's block is found with LastIndexOf, since it is drawn after the still
		// map. On/off-screen state is dropped because the two maps frame the trail differently.
		Assert.Equal(still, Overlays(screen.Substring(screen.LastIndexOf("map map "))));

		screen = _app.Run("marker spot_5", "screen");            // its popups have no link
		Assert.Contains("#subtitle TextView \"Jardin du Luxembourg\"", screen);
		Assert.DoesNotContain("#marker_more_info", screen);
		// The close button removes the dialog; back then leaves the trail detail.
		Assert.DoesNotContain("MapExplorerDialog", _app.Run("tap dialog_close", "screen"));
		_app.Run("back", "wait 300");
	}
}
