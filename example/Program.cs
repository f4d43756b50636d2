// The launcher: plays the phone's part. Starts the web-service stand-in on a free 127.0.0.1 port,
// points the app's setting at it, boots the app on the device stand-in and hands it typed input.
using Android.Device;

var dataDir = Path.GetFullPath(Environment.GetEnvironmentVariable("CYBEBEX_DATA") ?? Path.Combine(AppContext.BaseDirectory, "data"));
Directory.CreateDirectory(dataDir);
var url = await WebServiceHost.StartAsync(storeFile: Path.Combine(dataDir, "webservice-store.json"));
Environment.SetEnvironmentVariable("CYBEBEX_WEBSERVICE_URL", url);
Environment.SetEnvironmentVariable("CYBEBEX_MEDIA_URL", url.Replace("/api/", "/uploads"));
Console.WriteLine($"web service: {url}   app data: {dataDir}");
// `gps` and `offline` lines typed before any other command are the phone's state when the app starts.
// Offline, no request reaches the web service: it is stopped, and started again on its address at `online`.
bool booted = false;
string line;
while ((line = Console.ReadLine()) != null)
{
	line = line.Trim();
	if (line.Length == 0 || line.StartsWith("#")) continue;
	if (!booted && !line.StartsWith("gps ") && line != "offline")
	{
		Phone.Boot(typeof(Cybebex.Resource).Assembly, dataDir);
		booted = true;
	}
	if (line == "quit") break;
	if (line == "offline" || line == "online") await WebServiceHost.SetOnlineAsync(line == "online");
	Console.WriteLine("> " + line);
	Console.WriteLine(Phone.Run(line));
}
if (booted) Phone.Shutdown();
await WebServiceHost.StopAsync();
