// The launcher: plays the phone's part. Starts the web-service stand-in on a free 127.0.0.1 port,
// points the app's setting at it, boots the app on the device stand-in and hands it typed input.
using Android.Device;

var dataDir = Path.GetFullPath(Environment.GetEnvironmentVariable("CYBEBEX_DATA") ?? Path.Combine(AppContext.BaseDirectory, "data"));
Directory.CreateDirectory(dataDir);
var url = await WebServiceHost.StartAsync(storeFile: Path.Combine(dataDir, "webservice-store.json"));
Environment.SetEnvironmentVariable("CYBEBEX_WEBSERVICE_URL", url);
Environment.SetEnvironmentVariable("CYBEBEX_MEDIA_URL", url.Replace("/api/", "/uploads"));
Console.WriteLine($"web service: {url}   app data: {dataDir}");
// `gps` lines typed before any other command are fixes the phone already had when the app starts.
bool booted = false;
string line;
while ((line = Console.ReadLine()) != null)
{
	line = line.Trim();
	if (line.Length == 0 || line.StartsWith("#")) continue;
	if (!booted && !line.StartsWith("gps "))
	{
		Phone.Boot(typeof(Cybebex.Resource).Assembly, dataDir);
		booted = true;
	}
	if (line == "quit") break;
	Console.WriteLine("> " + line);
	Console.WriteLine(Phone.Run(line));
}
if (booted) Phone.Shutdown();
await WebServiceHost.StopAsync();
