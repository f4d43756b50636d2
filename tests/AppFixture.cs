using Android.Device;
using Xunit;

// Starts the web-service stand-in and the app on the device stand-in once for all tests, as the launcher does.
public sealed class AppFixture : IDisposable
{
	public string DataDir { get; } = Path.Combine(Path.GetTempPath(), "cybebex-tests-" + Guid.NewGuid().ToString("N"));

	public AppFixture()
	{
		var url = WebServiceHost.StartAsync().GetAwaiter().GetResult();
		Environment.SetEnvironmentVariable("CYBEBEX_WEBSERVICE_URL", url);
		Phone.Boot(typeof(Cybebex.Resource).Assembly, DataDir);
	}

	public string Run(params string[] commands)
	{
		string last = "";
		foreach (var c in commands) last = Phone.Run(c);
		return last;
	}

	public void Dispose()
	{
		Phone.Shutdown();
		WebServiceHost.StopAsync().GetAwaiter().GetResult();
	}
}

[CollectionDefinition("app")]
public sealed class AppCollection : ICollectionFixture<AppFixture> { }
