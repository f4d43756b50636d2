using System.Globalization;
using Android.Device;
using Cybebex.BL;
using Cybebex.BL.Constants;
using Cybebex.DL;
using SQLite;
using Xunit;

// Issue 10: starting a run, recording it (GPS fixes, spots), pause and lock, saving it, its feedback, deleting and sharing it.
[Collection("app")]
public class RunTests
{
	readonly AppFixture _app;
	public RunTests(AppFixture app) { _app = app; }

	const string RunUrl = "root/run_activity/map_explorer";
	const double Lat = AppFixture.Lat, Lng = AppFixture.Lng, Cremieux = 48.8466, CremieuxLng = 2.3702; // spot 7, Rue Crémieux
	/// <summary>
	/// 6371000 m × π / 180 = 111194.93 m per degree, so 25 m north is about 0.000225°.
	/// </summary>
	const double MetresPerDegree = 111194.93; // along a meridian, with the app's earth radius of 6371 km

	static string Fix(double lat, double lng) => string.Format(CultureInfo.InvariantCulture, "gps {0} {1}", lat, lng);
	static RunManager Runs => WelvoLorEngine.Instance.RunManager;

	static void Has(string needle, string hay) => Assert.True(hay.Contains(needle), "missing: " + needle + "\n" + hay);
	/// <summary>
	/// "#id " with its space keeps ids that merely start with id from matching; the value is the
	/// text between the first quotes.
	/// </summary>
	static string Value(string screen, string id) => screen.Split('\n').First(l => l.Contains("#" + id + " ")).Split('"')[1];

	string CloseDialogs(string s)
	{
		for (int i = 0; i < 3 && s.Contains("\ndialog: "); i++) s = _app.Run("back", "screen");
		return s;
	}

	// No run going on and no dialog open (what an earlier test may have left), the home screen shown.
	void Reset()
	{
		_app.Run("online", Fix(Lat, Lng));
		// A Finish button means a run is still going; it is deleted before the next test.
		if (CloseDialogs(_app.Go(RunUrl)).Contains("#FinishRunButton")) DeleteRun();
		CloseDialogs(_app.Go("root/main_activity/home"));
	}

	void DeleteRun() { _app.Run("tap FinishRunButton", "tap DELETE THIS RUN", "wait 300"); _app.Go("root/main_activity/home"); }

	void NewUser()
	{
		Reset();
		var email = "runner-" + Guid.NewGuid().ToString("N").Substring(0, 10) + "@example.com";
		Phone.Ui(() => _app.Users.RegisterUser(new UserPostData { email = email, password = "pass1234", firstname = "New", lastname = "Runner", language = "en", id_country = 1 }));
		Phone.WaitIdle();
		Assert.Equal(UserStatus.Beginner, _app.Users.User.Status);
	}

	// Commands on the settings screen (its "during a run" rows), as the user sets them.
	void Settings(params string[] commands) { _app.Go("root/main_activity/settings/s_home"); _app.Run(commands); _app.Run("wait 500", "back"); }

	// Opens the run screen in Paris and starts the run (a new user has no countdown); returns once the GPS gave its first fix.
	void Start()
	{
		_app.Run("online", Fix(Lat, Lng));
		_app.Go(RunUrl);
		_app.Run("tap RunStartButton");
		// Up to 40 × 200 ms = 8 s for the first recorded point.
		for (int i = 0; i < 40 && (Runs.TempRunData == null || Runs.TempRunData.Count == 0); i++) _app.Run("wait 200");
	}

	// The runner stays at a place for a few fixes: the Kalman filter brings the recorded position onto it.
	string Stay(double lat, double lng, int fixes = 10)
	{
		// Ten positions by default; four suffice once the filtered position is already near.
		for (int i = 0; i < fixes; i++) _app.Run(Fix(lat, lng));
		return _app.Run("wait 300", "screen");
	}

	// The screen as it is drawn right after a command, before the animations it started run (they end at once here).
	string ScreenRightAfter(string command)
	{
		string screen = null;
		using (var drawn = new ManualResetEventSlim())
		{
			// The dump runs in a message posted behind the command on the main looper, so it shows
			// the screen the command left before later queued work runs.
			Phone.Ui(() => { _app.Run(command); new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() => { screen = _app.Run("screen"); drawn.Set(); }); });
			// Waits up to 10 s; if the post never runs, the result is null.
			drawn.Wait(10000);
		}
		return screen;
	}

	// The phone's database: the last run recorded, the rows of a run in a table.
	static int LocalRunId() => Sql("SELECT IFNULL(MAX(idRun), -1) FROM RunTable");
	/// <summary>
	/// The table name is pasted into the query, so callers pass only fixed names; idRun goes as a
	/// parameter.
	/// </summary>
	static int Rows(string table, int idRun) => Sql("SELECT COUNT(*) FROM " + table + " WHERE idRun = ?", idRun);
	/// <summary>
	/// A connection per query on the app's own database file sees what the app wrote.
	/// </summary>
	static int Sql(string query, params object[] args) { using (var db = new SQLiteConnection(CybebexDatabase.GetDatabaseFilePath)) return db.ExecuteScalar<int>(query, args); }

	[Fact]
	public void ALoggedOutUserLogsInFirstAndComesBackToTheRunAlsoFromASpotOrATrail()
	{
		Reset();
		_app.LogOut();
		_app.Go("root/main_activity/home");
		Has("fragment: RegistrationHome", _app.Run("tap home_start_run_button", "screen"));
		_app.Run("tap registration_home_button_already", "type Registration_email lucas.bernard@example.com", "type Registration_pwd montmartre", "tap RegistrationLogin");
		var run = _app.Until("activity: Cybebex.Screens.Run.RunActivity");
		Has("#RunStartButton Button \"START\"", run);
		Has("page 0 of 3:", run);
		Has("fragment: HomeV2Fragment", _app.Run("tap RunCancelButton", "screen"));

		_app.Go("root/main_activity/home/spot_detail:7");
		Has("activity: Cybebex.Screens.Run.RunActivity", _app.Run("tap spot_detail_run", "screen"));
		_app.Run("tap RunCancelButton");
		_app.Go("root/main_activity/home/trail_detail:1");
		var trail = _app.Run("tap btnRunCommunity", "screen");
		Has("page 0 of 4:", trail); // map, stats, spots and the trail's spots
		Has("#RunSpotOnTrailButton Button \"ON THE ROUTE\"", _app.Run("page RunViewPager 2", "screen"));
		Has("#tvTitle TextView \"Pont des Arts\"", _app.Run("tap RunSpotOnTrailButton", "wait 500", "screen"));
		_app.Run("tap RunCancelButton");
	}

	[Fact]
	public void TheCountdownIsTheOneTheUserChoseAndNoneForImmediately()
	{
		NewUser();
		Settings("tap cell_setting_toggle_title 2", "item alert 1"); // 3 seconds
		_app.Go(RunUrl);
		var atTap = ScreenRightAfter("tap RunStartButton");
		Has("#countDown TextView \"3\"", atTap);
		Has("#beforeRunButtons", atTap);
		Has("services running: CybebexRunningService", _app.Until("#duringRunButtons"));
		DeleteRun();

		Settings("tap cell_setting_toggle_title 2", "item alert 0"); // immediately
		_app.Go(RunUrl);
		var now = ScreenRightAfter("tap RunStartButton");
		Assert.DoesNotContain("#countDown", now);
		Has("#ToggleRunButton Button \"PAUSE\"", now);
		DeleteRun();
	}

	[Fact]
	public void FixesAreStoredAndShownInTheUsersUnitsAndASpotWithin30mIsDiscovered()
	{
		NewUser();
		Settings("tap cell_setting_toggle_title 1", "item alert 1", "wait 500", "tap cell_setting_toggle_title 3", "item alert 1"); // imperial, speed
		Start();
		// 1609.344 m is one mile: 0.014473° north, shown as "1.00" mi.
		var mile = Stay(Lat + 1609.344 / MetresPerDegree, Lng);
		Assert.Equal("1.00", Value(mile, "RunDistanceValue"));
		Assert.Equal("mi", Value(mile, "RunDistanceUnit"));
		Assert.Equal("mph", Value(mile, "RunPaceUnit"));
		Assert.NotEqual("0.0", Value(mile, "RunAvgPaceValue")); // the fixes' speed
		Assert.Equal("00", Value(mile, "RunStatsHours")); // the chrono shows real time, not ticks read as milliseconds
		Assert.InRange(int.Parse(Value(mile, "RunStatsSeconds")), 1, 30);

		// 35 m lies outside the 30 m discovery radius, 25 m inside it.
		var far = Stay(Cremieux + 35 / MetresPerDegree, CremieuxLng);
		Assert.DoesNotContain("vibrate", far);
		var near = Stay(Cremieux + 25 / MetresPerDegree, CremieuxLng, 4);
		Has("* vibrate 500 ms", near);
		Assert.Contains(7, _app.Users.User.DiscoveredSpots);
		Has("#Run_Stats_SpotsFoundCount TextView \"1\"", _app.Run("page RunViewPager 1", "screen"));
		var spots = _app.Run("page RunViewPager 2", "screen");
		// About 25 m is 0.0155 mi, shown rounded as "0.02mi".
		Has("#SpotName TextView \"Rue Crémieux\"\n              #SpotDistance TextView \"0.02mi away\"", spots);

		int id = LocalRunId();
		// Gives the app time to write the last points before the rows are counted.
		_app.Run("wait 500");
		Assert.Equal(Runs.TempRunData.Count, Rows("RunGpsPointTable", id));
		Assert.Equal(1, Rows("RunSpotTable", id));
		DeleteRun();
		Assert.Equal(0, Rows("RunGpsPointTable", id));
	}

	[Fact]
	public void TheRunIsOneLineOnTheMapAndSpotRowsShowOnlyTheirOwnPhoto()
	{
		NewUser();
		Start();
		// Five steps of 0.0005°, about 56 m each, drawn as a single line.
		for (int i = 1; i < 6; i++) _app.Run(Fix(Lat + 0.0005 * i, Lng));
		var map = _app.Run("wait 500", "screen");
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(map, "polyline \\d+ points #FF6DC225")); // the run's green line

		const string canal = "#SpotImage ImageView src=bitmap\n              #SpotName TextView \"Canal Saint-Martin\"";
		_app.Run("page RunViewPager 2");
		Has(canal, _app.Until(canal));
		// 0.15° is about 16.7 km north.
		Stay(Lat + 0.15, Lng); // 17 km away: the spots around are loaded again, nearest first
		Func<string, bool> reloaded = s => s.IndexOf("\"Rue Foyatier stairs\"") < s.IndexOf("\"Cybebex store Rivoli\"");
		var north = _app.Until(reloaded);
		Assert.True(reloaded(north));
		// A reused row must not keep the photo of the spot it showed before.
		Assert.DoesNotContain("src=bitmap\n              #SpotName TextView \"Fountain of square Viviani\"", north); // on Canal Saint-Martin's former row
		DeleteRun();
	}

	[Fact]
	public void PausingLockingAndAddingASpotStopTheRecording()
	{
		NewUser();
		Settings("tap cell_setting_switch"); // pause automatically when adding a spot
		Start();
		var before = Stay(Lat + 0.001, Lng, 6);
		var paused = _app.Run("tap ToggleRunButton", "screen");
		Has("dialog: PauseFragment", paused);
		Has("#ToggleRunButton Button \"RESUME\"", paused);
		// Three positions about 1.1 km away while paused leave the distance unchanged.
		Assert.Equal(Value(before, "RunDistanceValue"), Value(Stay(Lat + 0.01, Lng, 3), "RunDistanceValue")); // fixes while paused are dropped
		Has("#ToggleRunButton Button \"PAUSE\"", _app.Run("tap unPAuse", "screen"));

		Has("dialog: LockScreenFragment", _app.Run("tap LockRunButton", "screen"));
		// Locking records a "stop" mark, unlocking a "start".
		Assert.Equal("stop", Runs.TempRunData.Last().Mark);
		Assert.DoesNotContain("LockScreenFragment", _app.Run("type UnlockSeekBar 100", "screen"));
		Assert.Equal("start", Runs.TempRunData.Last().Mark);

		Has("activity: Cybebex.Screens.AddPOI.AddPOIActivity", _app.Run("tap RunAddSpotButton", "screen"));
		Assert.Equal("stop", Runs.TempRunData.Last().Mark);
		Has("#ToggleRunButton Button \"RESUME\"", _app.Go(RunUrl));
		_app.Run("tap unPAuse");
		DeleteRun();
	}

	// The user opens another app's screen (a web page), which stops the run screen until `cancel` comes back.
	static void OpenAnotherApp() => Phone.CurrentActivity.StartActivityForResult(new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse("https://example.com")), 1);

	[Fact]
	public void GoingToAnotherAppNeitherEndsTheCountdownNorResumesAPausedRun()
	{
		NewUser();
		Settings("tap cell_setting_toggle_title 2", "item alert 1"); // 3 seconds
		_app.Go(RunUrl);
		// Start and leaving happen in one UI call, so the countdown cannot end before the run
		// screen stops.
		Phone.Ui(() => { Phone.CurrentActivity.FindViewById(Cybebex.Resource.Id.RunStartButton).PerformClick(); OpenAnotherApp(); });
		Assert.DoesNotContain("services running: CybebexRunningService", _app.Run("wait 1000", "screen")); // the countdown waits
		_app.Run("cancel");
		Has("services running: CybebexRunningService", _app.Until("#duringRunButtons"));
		for (int i = 0; i < 40 && Runs.TempRunData.Count == 0; i++) _app.Run("wait 200");

		Has("dialog: PauseFragment", _app.Run("tap ToggleRunButton", "screen"));
		Phone.Ui(OpenAnotherApp);
		var back = _app.Run("wait 500", "cancel", "wait 500", "screen");
		Has("dialog: PauseFragment", back);
		Has("#ToggleRunButton Button \"RESUME\"", back);
		Assert.Equal("stop", Runs.TempRunData.Last().Mark);
		_app.Run("tap unPAuse");
		DeleteRun();
	}

	[Fact]
	public void AFinishedRunIsSavedThenTheRankDialogAndTheFeedbackWithItsPointsShow()
	{
		NewUser();
		Start();
		Stay(48.8606, 2.347); // past the Cybebex store Rivoli: a retailer is no spot to discover
		Stay(Cremieux, CremieuxLng);
		// 0.13° is about 14.5 km; with the earlier legs the run is about 18 km.
		Stay(Lat + 0.13, Lng); // about 18 km in all: 300 points and more make a beginner able to become expert
		Has("dialog: CybebexAlertDialog", _app.Run("tap FinishRunButton", "screen"));
		var rank = _app.Run("tap SAVE MY RUN", "wait 1000", "screen");
		Has("#RankUpdatedDialog_TextLabel_Line3 TextView \"EXPERT STATUS\"", rank);
		_app.Run("tap RankUpdatedDialog_ButtonOk");
		var feedback = _app.Until("#textView_runfeedback_value_final_points");
		Assert.Equal(UserStatus.Expert, _app.Users.User.Status);
		Has("#textView_runfeedback_value_exploration_points TextView \"1\"", feedback); // one new spot
		Has("#textView_runfeedback_value_points_exploration TextView \"50\"", feedback);
		double km = double.Parse(Value(feedback, "textView_runfeedback_value_exploration_distance"), CultureInfo.InvariantCulture);
		Assert.InRange(km, 17.5, 19.5);
		int distancePoints = int.Parse(Value(feedback, "textView_runfeedback_value_running_subtotal_points"));
		// 20 points per km, ±2 for rounding: 18.0 km gives 360, accepted from 358 to 362.
		Assert.InRange(distancePoints, (int)(km * 20) - 2, (int)(km * 20) + 2);
		// Total is 50 for the one spot plus the distance points.
		Assert.Equal("+" + (50 + distancePoints), Value(feedback, "textView_runfeedback_value_final_points"));
		Has("map mapView", feedback);
		var profile = _app.Run("tap VIEW ALL MY ACTIVITIES", "wait 1000", "screen");
		Has("fragment: ProfilActivitiesFragment", profile);
		Has("#profil_number_of_points TextView \"" + (50 + distancePoints) + "\"", profile); // the new points at once
	}

	[Fact]
	public void ARunNotSavedIsOfferedAtTheNextStartAndRetrySavesThatRun()
	{
		NewUser();
		Start();
		Stay(Lat + 0.002, Lng, 4);
		int id = LocalRunId();
		// Offline before finishing, so saving fails and the run stays on the phone.
		_app.Run("offline", "tap FinishRunButton");
		Has("YOUR RUN COULD NOT BE SAVED NOW", _app.Run("tap SAVE MY RUN", "wait 500", "screen"));
		Assert.DoesNotContain("A PREVIOUS RUN", _app.Run("tap OK", "screen")); // not while offline
		_app.Run("online", "tap home_start_run_button");
		Has("A PREVIOUS RUN WASN'T SAVED", _app.Run("tap RunCancelButton", "wait 500", "screen"));
		Assert.Equal(id, Runs.LastUnsavedRunId);
		Has("Button \"RETRY\"", _app.Run("offline", "tap SAVE IT NOW", "wait 500", "screen"));
		_app.Run("online", "tap RETRY", "wait 1000");
		// Once saved online the run's points are removed from the phone and no unsaved run is
		// left.
		Assert.Equal(0, Rows("RunGpsPointTable", id)); // saved, then removed from the phone
		Assert.Equal(-1, Runs.LastUnsavedRunId);
		Assert.True(Runs.LastRunId > 0);
		_app.Go("root/main_activity/home");
	}

	[Fact]
	public void ARunOfTheProfileIsSharedAndDeletedOnTheWebServiceOnly()
	{
		NewUser();
		Start();
		Stay(Lat + 0.002, Lng, 4);
		_app.Run("tap FinishRunButton", "tap SAVE MY RUN");
		_app.Until("#textView_runfeedback_value_final_points");
		int saved = Runs.LastRunId;

		Start();
		Stay(Lat + 0.002, Lng, 4);
		// Saving offline leaves this run's points on the phone.
		_app.Run("offline", "tap FinishRunButton", "tap SAVE MY RUN", "wait 500", "tap OK", "online"); // a run left on the phone
		int local = LocalRunId(), points = Rows("RunGpsPointTable", local);

		_app.Go("root/main_activity/profil/p_activities");
		var feedback = _app.Run("item activitiesList 1", "wait 1000", "screen");
		Has("#text_runfeedback_button Button \"DELETE RUN\"", feedback);
		var share = _app.Run("tap bt_share", "tap twitterBtn", "screen");
		Has("intent for another app: android.intent.action.SEND component=com.twitter.android", share);
		Has("/share/course/" + saved + "?uid=" + _app.Users.User.Uid, share);
		_app.Run("tap bt_share", "tap facebookBtn", "result 100009999 new.runner@example.com New Runner");
		Has("* facebook: POST me/fitness.runs", _app.Run("wait 500", "screen"));

		// The wait lets the Facebook post end before Delete is tapped.
		Has("Are you sure you want to delete this run?", _app.Run("wait 1500", "tap text_runfeedback_button", "screen"));
		var profile = _app.Run("tap YES", "wait 2000", "screen");
		Has("fragment: ProfilActivitiesFragment", profile);
		Assert.DoesNotContain("#activity_duration", profile);
		// Deleting the online run leaves the run kept on the phone untouched.
		Assert.Equal(points, Rows("RunGpsPointTable", local)); // the run left on the phone is still there, and offered
		Has("A PREVIOUS RUN WASN'T SAVED", profile);
		_app.Run("tap DELETE IT", "wait 300");
		Assert.Equal(0, Rows("RunGpsPointTable", local));
		Assert.Equal(-1, Runs.LastUnsavedRunId);
	}
}
