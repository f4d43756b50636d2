/*
 * Drives the app's add-spot flow end to end through AppFixture's typed commands, then checks both
 * the screen dumps and what reached the web service. Most tests go through TypePhotoPosition,
 * which covers the type, photo and position steps and returns whatever screen follows CONTINUE.
 * Each test then asserts on the proximity dialog, the describe and preview steps, the upload or
 * its failure. Positions are computed in metres from two seeded spots and printed by F so they
 * compare with marker text. All tests share one app and web service through the "app" collection,
 * so each logs in and goes to a known screen first, and tests that go offline or start a run undo
 * that before ending.
 */
using System.Globalization;
using Android.Device;
using Android.Graphics;
using Newtonsoft.Json.Linq;
using Xunit;

// Issue 12: adding a spot with a photo (menu, map, run), the 50 m proximity check, the upload and its errors.
[Collection("app")]
public class AddSpotTests
{
	/// <summary>
	/// The shared app and web service: logins, open screens, runs and the offline state left by one
	/// test are seen by the next.
	/// </summary>
	readonly AppFixture _app;
	public AddSpotTests(AppFixture app) { _app = app; }

	// Seed spots 2 (Pont des Arts) and 7 (Rue Crémieux); metres of latitude per degree there.
	const double ArtsLat = 48.8583, ArtsLng = 2.3375, CremieuxLat = 48.8466, CremieuxLng = 2.3702, MetresPerDegree = 111195;

	// An 800x300 PNG, wider than the editor's 4:3 frame, that the camera or the gallery hands back.
	static readonly string Photo = MakePhoto();

	/// <summary>
	/// Writes a blank 800x300 ARGB bitmap as a PNG under a unique temp name, once for the class
	/// through the static Photo field; 800:300 is wider than 4:3, so the editor's frame must cut
	/// its width.
	/// </summary>
	static string MakePhoto()
	{
		var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "addspot-" + Guid.NewGuid().ToString("N") + ".png");
		using (var bitmap = Bitmap.CreateBitmap(800, 300, Bitmap.Config.Argb8888))
		using (var file = File.Create(path))
			bitmap.Compress(Bitmap.CompressFormat.Png, 90, file);
		return path;
	}

	// A JPEG whose EXIF GPS position, as a phone writes it (degrees, minutes, seconds, N and E), is 48°51'30" N 2°20'15" E.
	static string MakeGeotaggedPhoto()
	{
		// Builds a little-endian TIFF block by hand: the 8-byte header points to IFD0 at offset 8,
		// whose single entry (2 + 12 + 4 bytes) places the GPS IFD at 8 + 18 = 26.
		var tiff = new MemoryStream();
		var w = new BinaryWriter(tiff);
		w.Write("II*\0"u8.ToArray()); w.Write(8u);
		w.Write((ushort)1); w.Write((ushort)0x8825); w.Write((ushort)4); w.Write(1u); w.Write(26u); w.Write(0u);   // IFD0: the GPS IFD at 26
		w.Write((ushort)4);
		// Tags 1 and 3 are ASCII references held inline with a count of 2 (letter and NUL); tags 2
		// and 4 are three RATIONALs each, stored at an offset. The GPS IFD takes 2 + 4×12 + 4 = 54
		// bytes, so latitude data starts at 26 + 54 = 80 and longitude, after 3×8 bytes, at 104.
		foreach (var (tag, type, value) in new[] { (1, 2, (uint)'N'), (2, 5, 80u), (3, 2, (uint)'E'), (4, 5, 104u) })
		{ w.Write((ushort)tag); w.Write((ushort)type); w.Write(type == 2 ? 2u : 3u); w.Write(value); }
		w.Write(0u);
		// Numerator and denominator pairs: 48/1, 51/1, 30/1 give 48 + 51/60 + 30/3600 = 48.858333,
		// and 2/1, 20/1, 1500/100 give 2 + 20/60 + 15/3600 = 2.3375, the position the GPS test
		// expects on the pin.
		foreach (uint v in new uint[] { 48, 1, 51, 1, 30, 1, 2, 1, 20, 1, 1500, 100 }) w.Write(v);
		var jpeg = new MemoryStream();
		using (var bitmap = Bitmap.CreateBitmap(800, 300, Bitmap.Config.Argb8888)) bitmap.Compress(Bitmap.CompressFormat.Jpeg, 90, jpeg);
		var bytes = jpeg.ToArray();
		// The APP1 length counts its own two length bytes and the six bytes of "Exif\0\0" besides
		// the TIFF block, hence 8 plus the block's length, written high byte first.
		int length = 8 + (int)tiff.Length;
		var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "addspot-" + Guid.NewGuid().ToString("N") + ".jpg");
		// The APP1 segment goes right after the 2-byte start-of-image marker, ahead of the rest of
		// the JPEG that Compress produced.
		File.WriteAllBytes(path, bytes.Take(2).Concat(new byte[] { 0xFF, 0xE1, (byte)(length >> 8), (byte)length })
			.Concat("Exif\0\0"u8.ToArray()).Concat(tiff.ToArray()).Concat(bytes.Skip(2)).ToArray());
		return path;
	}

	/// <summary>
	/// Five decimals in the invariant culture, the form in which the screen dump prints marker
	/// positions, so computed coordinates can be matched as text.
	/// </summary>
	static string F(double v) => v.ToString("0.00000", CultureInfo.InvariantCulture);

	// Step 1 to the end of step 2: a type, a photo (camera or gallery) cropped in the editor, the position moved on
	// the map, then CONTINUE; returns the screen that follows.
	string TypePhotoPosition(string type, string source, double lat, double lng)
	{
		// "result" hands the PNG back as the camera or gallery result, which must open the crop
		// editor before save_button is tapped.
		_app.Run("tap " + type, "wait 300", "tap " + source, "result " + Photo, "wait 300");
		Assert.Contains("dialog: ImageEditionDialog", _app.Screen());
		_app.Run("tap save_button");
		var photo = _app.Until("#imgPhotoSpotPreview ImageView src=bitmap");
		Assert.Contains("#imgPhotoSpotPreview ImageView src=bitmap", photo);
		Assert.Contains("#btn_validate Button \"CONTINUE\"\n", photo);
		// A long click on the map moves the new spot's pin, still named spot_-2 before upload;
		// saveButton keeps the new position.
		var moved = _app.Run("tap btn_edit_position", "maplongclick " + F(lat) + " " + F(lng), "tap saveButton", "screen");
		Assert.Contains("marker \"spot_-2\" " + F(lat) + "," + F(lng), moved);
		// What follows CONTINUE depends on the distance to existing spots: either the proximity
		// dialog or step 4.
		return _app.Run("tap btn_validate", "wait 1000", "screen");
	}

	string Home() => _app.Go("root/main_activity/home");

	/// <summary>
	/// If going home already shows the menu's home button, the menu is open and the current screen
	/// is returned; otherwise the menu key opens it.
	/// </summary>
	string OpenMenu() => Home().Contains("#main_nav_home_button") ? _app.Screen() : _app.Run("menukey", "screen");

	static JObject WebService(string php, string query)
	{
		using var http = new HttpClient();
		// The base URL comes from the variable AppFixture sets at start; the query travels in the
		// URL with an empty POST body, and the call blocks on .Result.
		var url = Environment.GetEnvironmentVariable("CYBEBEX_WEBSERVICE_URL") + php + "?" + query;
		return JObject.Parse(http.PostAsync(url, new StringContent("")).Result.Content.ReadAsStringAsync().Result);
	}

	/// <summary>
	/// The navigator URL of a spot detail ends in spot_detail: and the id; it is read on the UI
	/// thread, and parsing throws if that part is absent.
	/// </summary>
	int DetailSpotId() => int.Parse(Phone.Ui(() => Cybebex.CybebexAndroid.Current.Navigator.CURRENT_URL).Split("spot_detail:")[1]);

	[Fact]
	public void FromTheMenuASpotWithACroppedPhotoIsSentAndItsDetailOpensAndTheMapShowsIt()
	{
		_app.LogIn();
		OpenMenu();
		Assert.Contains("#stepText TextView \"STEP 1/5\"", _app.Run("tap main_nav_addspots_button", "wait 300", "screen"));

		// 40 / 111195 ≈ 0.00036°, so 48.8583 + 0.00036 rounds to 48.85866, a value F prints
		// unchanged.
		double lat = Math.Round(ArtsLat + 40 / MetresPerDegree, 5);   // 40 m north of the Pont des Arts: within 50 m, beyond the 30 m a run there crosses
		var near = TypePhotoPosition("lieu_insolite", "btn_take_pic", lat, ArtsLng);
		Assert.Contains("dialog: AddPOIProximitySpotsDialog", near);
		Assert.Contains("#SpotName TextView \"Pont des Arts\"", near);
		Assert.Contains("#b_positive Button \"CONTINUE\"", near);

		var describe = _app.Run("tap b_positive", "wait 300", "screen");
		// The describe step keeps CONTINUE disabled until a name is typed.
		Assert.Contains("#nextButton Button \"CONTINUE\" [disabled]", describe);
		_app.Run("type editText Bench on the quay", "tap nextButton");
		var preview = _app.Until("#background ImageView src=bitmap");
		Assert.Contains("#author TextView \"BY Lucas Bernard\"", preview);
		Assert.Contains("#spotTitle TextView \"Bench on the quay\"", preview);
		Assert.Contains("#spotTypeIcon ImageView src=secret_blue", preview);   // a hidden path has the secret pictogram
		Assert.Contains("#background ImageView src=bitmap", preview);
		Assert.Contains("marker \"spot_-2\" " + F(lat) + "," + F(ArtsLng), preview);

		Assert.Contains("SUCCESSFULLY UPLOADED", _app.Run("tap validateButton", "wait 1500", "screen"));
		var detail = _app.Run("tap OK", "wait 1500", "screen");
		Assert.Contains("activity: Cybebex.SpotDetailActivity", detail);
		Assert.Contains("#spot_detail_title TextView \"Bench on the quay\"", detail);
		Assert.Contains("#spot_detail_name TextView \"BY Lucas Bernard\"", detail);

		// what was sent: the name, the type of the first button (hidden path), the moved position, the user, the cropped photo
		int id = DetailSpotId();
		var spot = WebService("getSpot.php", "language=en&id_spot=" + id);
		Assert.Equal("Bench on the quay", (string)spot["title"]);
		Assert.Equal((int)Cybebex.BL.Constants.SpotType.HiddenPath, (int)spot["type"]);
		Assert.Equal(lat, (double)spot["lat"], 6);
		Assert.Equal(ArtsLng, (double)spot["lng"], 6);
		Assert.Equal("Lucas Bernard", (string)spot["author"]["fullname"]);
		using (var http = new HttpClient())
		{
			var bytes = http.GetByteArrayAsync((string)spot["medias"][0]["url"]).Result;
			using var picture = BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
			// Ratio checked to one decimal place: the 800x300 photo was sent as the editor's 4:3
			// crop, not whole.
			Assert.Equal(4.0 / 3.0, (double)picture.Width / picture.Height, 1);
			Assert.True(picture.Height >= 299, picture.Height + " px high");   // at the smallest zoom the frame holds the photo's whole height
			// The sent photo is at most 1024 px wide.
			Assert.True(picture.Width <= 1024);
		}

		// The camera is moved to the spot at zoom 16 and given time to load markers before the new
		// spot's marker, now named with its real id, is looked for.
		var map = _app.Run("tap spot_detail_explore_map", "wait 1000", "camera " + F(lat) + " " + F(ArtsLng) + " 16", "wait 2500", "screen");
		Assert.Contains("marker \"spot_" + id + "\" " + F(lat) + "," + F(ArtsLng), map);
	}

	[Fact]
	public void TheProximityDialogComesForSpotsWithinFiftyMetresAndItsAbortReturnsToTheStart()
	{
		_app.LogIn();
		OpenMenu();
		_app.Run("tap main_nav_addspots_button", "wait 300");

		// 53 m south of Rue Crémieux is beyond the 50 m radius, so CONTINUE leads straight to step
		// 4 with no proximity dialog.
		var far = TypePhotoPosition("passage_scenic", "btn_gallery", CremieuxLat - 53 / MetresPerDegree, CremieuxLng);
		Assert.DoesNotContain("AddPOIProximitySpotsDialog", far);
		Assert.Contains("#step TextView \"STEP 4/5\"", far);

		_app.Run("tap backButton", "wait 300");                 // back to step 2, the photo kept
		// 47 m south falls inside the radius.
		_app.Run("tap btn_edit_position", "maplongclick " + F(CremieuxLat - 47 / MetresPerDegree) + " " + F(CremieuxLng), "tap saveButton");
		var near = _app.Run("tap btn_validate", "wait 1000", "screen");
		Assert.Contains("dialog: AddPOIProximitySpotsDialog", near);
		Assert.Contains("#SpotName TextView \"Rue Crémieux\"", near);
		// Only spots within 50 m are listed; the Pont des Arts seed is more than 2 km away.
		Assert.DoesNotContain("Pont des Arts", near);

		// The dialog's negative button abandons the whole flow and lands on the home fragment, not
		// on step 2.
		var home = _app.Run("tap b_negative", "wait 800", "screen");
		Assert.Contains("activity: Cybebex.MainActivity", home);
		Assert.Contains("fragment: HomeV2Fragment tag=home in #screen_container\n", home);
	}

	[Fact]
	public void FromTheMapAbortReturnsToTheMapAndAnUploadErrorOffersRetryAndAbort()
	{
		_app.LogIn("jordi.puig@example.com", "gracia");
		Home();
		// Entered from the map explorer, the flow's abort must return there rather than home.
		_app.Go("root/main_activity/map_explorer");
		_app.Run("tap addSpotButton", "wait 300", "tap my_spot", "wait 300");
		var map = _app.Run("tap btn_abort", "wait 800", "screen");
		Assert.Contains("activity: Cybebex.MainActivity", map);
		Assert.Contains("fragment: MapExplorerFragment tag=map_explorer in #screen_container\n", map);

		_app.Run("tap addSpotButton", "wait 300");
		TypePhotoPosition("my_spot", "btn_gallery", 48.8700, 2.3000);
		// Going offline after the preview stops the web service, so the upload started by the
		// validate tap fails.
		_app.Run("type editText Secret courtyard", "tap nextButton", "wait 500", "offline");
		var error = _app.Run("tap validateButton", "wait 800", "screen");
		Assert.Contains("THE UPLOAD OF YOUR SPOT FAILED", error);
		Assert.Contains("Button \"RETRY\"", error);
		// The uploading message is gone once the failure shows.
		Assert.DoesNotContain("UPLOADING YOUR SPOT", error);
		Assert.Contains("THE UPLOAD OF YOUR SPOT FAILED", _app.Run("tap RETRY", "wait 800", "screen"));   // still offline

		// Service is put back online before ABORT; aborting returns to the map explorer, and the
		// query around 48.87, 2.30 shows nothing was stored.
		var back = _app.Run("online", "tap ABORT", "wait 800", "screen");
		Assert.Contains("fragment: MapExplorerFragment tag=map_explorer in #screen_container\n", back);
		Assert.DoesNotContain("Secret courtyard", WebService("getSpotsAroundMe.php", "language=en&latitude=48.87&longitude=2.30").ToString());
	}

	[Fact]
	public void APhotoWithAGpsPositionPlacesTheSpotThere()
	{
		_app.LogIn();
		OpenMenu();
		// The geotagged JPEG comes from the gallery and must be saved from the crop editor before
		// the position can be edited.
		_app.Run("tap main_nav_addspots_button", "wait 300", "tap graffiti", "wait 300", "tap btn_gallery", "result " + MakeGeotaggedPhoto(), "wait 300", "tap save_button");
		_app.Until("#imgPhotoSpotPreview ImageView src=bitmap");
		Assert.Contains("marker \"\" " + F(48.858333) + "," + F(2.3375), _app.Run("tap btn_edit_position", "wait 300", "screen"));   // the position dialog's pin
		// Closes the position dialog, then leaves the flow so the next test starts from a clear
		// screen.
		_app.Run("tap abortButton", "tap btn_abort", "wait 800");
	}

	[Fact]
	public void AbortingThePhotoStepBeforeItsFixArrivesDoesNotCrash()
	{
		_app.LogIn();
		OpenMenu();
		_app.Run("tap main_nav_addspots_button", "wait 300");
		// The type tap and the posted abort both run on the UI thread, with no screen read between
		// them.
		Phone.Ui(() =>
		{
			var add = Phone.CurrentActivity;
			add.FindViewById(Cybebex.Resource.Id.lieu_insolite).PerformClick();
			// queued behind the photo step: the activity closes once its map has asked for the fix, before the fix comes
			add.Window.DecorView.Post(() => add.FindViewById(Cybebex.Resource.Id.btn_abort).PerformClick());
		});
		var home = _app.Screen();
		// A "!! " line in the dump fails the test and prints the dump.
		Assert.False(home.Contains("!! "), home);
		Assert.Contains("activity: Cybebex.MainActivity", home);
	}

	[Fact]
	public void DuringARunTheNewSpotIsKeptWithTheRunAndItsDetailOpensOverTheRun()
	{
		_app.LogIn();
		Home();
		var run = _app.Go("root/run_activity/map_explorer");
		// A run left started by an earlier test already shows RunAddSpotButton; otherwise one is
		// started.
		if (!run.Contains("#RunAddSpotButton")) _app.Run("tap RunStartButton");
		_app.Until("#RunAddSpotButton");
		_app.Run("tap RunAddSpotButton", "wait 300");
		TypePhotoPosition("bench", "btn_take_pic", 48.8650, 2.3200);
		_app.Run("type editText Bench of the run", "tap nextButton", "wait 500", "tap validateButton", "wait 1500");
		var detail = _app.Run("tap OK", "wait 1500", "screen");
		Assert.Contains("#spot_detail_title TextView \"Bench of the run\"", detail);
		// The detail is opened under the run's map URL, which carries a map position, instead of
		// replacing the run.
		Assert.StartsWith("root/run_activity/map_explorer:48.865;2.32/spot_detail:", Phone.Ui(() => Cybebex.CybebexAndroid.Current.Navigator.CURRENT_URL));
		// The local database must hold exactly one row tying the new spot to the most recent run.
		using (var db = new SQLite.SQLiteConnection(Cybebex.DL.CybebexDatabase.GetDatabaseFilePath))
			Assert.Equal(1, db.ExecuteScalar<int>("SELECT COUNT(*) FROM RunSpotAddedDuringRunTable WHERE idSpot = ? AND idRun = (SELECT MAX(idRun) FROM RunTable)", DetailSpotId()));

		_app.Go("root/run_activity/map_explorer");
		// Finishing and deleting the run leaves no started run for the tests that follow.
		_app.Run("tap FinishRunButton", "tap DELETE THIS RUN", "wait 300");
		Home();
	}
}
