using Android.Device;
using Cybebex.BL;
using Xunit;

// Starts the web-service stand-in and the app on the device stand-in once for all tests, as the launcher
// does: the phone already has a fix in Paris when the app starts. Offline, no request reaches the web service:
// it is stopped, and started again on its address (its store kept) at `online`.
public sealed class AppFixture : IDisposable
{
	public const double Lat = 48.8566, Lng = 2.3522;
	public string DataDir { get; } = Path.Combine(Path.GetTempPath(), "cybebex-tests-" + Guid.NewGuid().ToString("N"));

	public AppFixture()
	{
		var url = WebServiceHost.StartAsync().GetAwaiter().GetResult();
		Environment.SetEnvironmentVariable("CYBEBEX_WEBSERVICE_URL", url);
		Environment.SetEnvironmentVariable("CYBEBEX_MEDIA_URL", url.Replace("/api/", "/uploads"));
		// The fix is set before Boot so the app starts with one. The invariant culture keeps the
		// dot, as in "48.8566", whatever the machine's culture.
		Phone.Run("gps " + Lat.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + Lng.ToString(System.Globalization.CultureInfo.InvariantCulture));
		Phone.Boot(typeof(Cybebex.Resource).Assembly, DataDir);
		Phone.Run("tap editoWelcomeClose");
	}

	// Runs the typed commands; returns what the last one printed.
	public string Run(params string[] commands)
	{
		string last = "";
		foreach (var c in commands)
		{
			// The web service is switched before the phone runs the command. Going offline, the
			// service is already stopped when the app learns of it; going online, it is already
			// listening.
			if (c == "offline" || c == "online") WebServiceHost.SetOnlineAsync(c == "online").GetAwaiter().GetResult();
			last = Phone.Run(c);
		}
		return last;
	}

	public string Screen() => Phone.Run("screen");

	// Re-reads the screen until it shows what is awaited (data and photos load in the background,
	// alerts close themselves after a delay); returns the last screen.
	public string Until(Func<string, bool> ok)
	{
		string s = Screen();
		// At most 40 re-reads 300 ms apart, about 12 s. A screen that never matches is still
		// returned, so the caller's assert fails and shows it.
		for (int i = 0; i < 40 && !ok(s); i++) s = Run("wait 300", "screen");
		return s;
	}

	public string Until(string text) => Until(s => s.Contains(text));

	// Backs out of what other tests may have left open (dialogs, popups, another app), then goes to an app
	// URL through the app's navigator, as its buttons do; returns the screen.
	public string Go(string url)
	{
		// At most five backs, so a screen that cannot be left does not loop forever.
		for (int i = 0; i < 5; i++)
		{
			var s = Screen();
			if (!s.Contains("\ndialog: ") && !s.Contains("\npopup:") && !s.Contains("another app is on screen")) break;
			Run("back");
		}
		Phone.Ui(() => Cybebex.CybebexAndroid.Current.Navigator.SetURL(url));
		return Screen();
	}

	public UserManager Users => WelvoLorEngine.Instance.UserManager;

	// Logs a seeded user in through the app's UserManager (the login screens have tests of their own).
	public void LogIn(string email = "lucas.bernard@example.com", string password = "montmartre")
	{
		Phone.Ui(() => Users.Log(email, password));
		Phone.WaitIdle();
	}

	public void LogOut()
	{
		Phone.Ui(() => Users.LogOut());
		Phone.WaitIdle();
	}

	public void Dispose()
	{
		// The app goes down first, so it sends no request to a stopped web service.
		Phone.Shutdown();
		WebServiceHost.StopAsync().GetAwaiter().GetResult();
	}
}

[CollectionDefinition("app")]
public sealed class AppCollection : ICollectionFixture<AppFixture> { }
