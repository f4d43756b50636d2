// The launcher: plays the phone's part. Starts the web-service stand-in on a free 127.0.0.1 port,
// points the app's setting at it, boots the app on the device stand-in and hands it typed input.
using Android.Device;

var dataDir = Path.GetFullPath(Environment.GetEnvironmentVariable("CYBEBEX_DATA") ?? Path.Combine(AppContext.BaseDirectory, "data"));
Directory.CreateDirectory(dataDir);
var url = await WebServiceHost.StartAsync();
Environment.SetEnvironmentVariable("CYBEBEX_WEBSERVICE_URL", url);
Console.WriteLine($"web service: {url}   app data: {dataDir}");
Phone.Boot(typeof(Cybebex.Resource).Assembly, dataDir);
string line;
while ((line = Console.ReadLine()) != null)
{
	line = line.Trim();
	if (line.Length == 0 || line.StartsWith("#")) continue;
	if (line == "quit") break;
	Console.WriteLine("> " + line);
	Console.WriteLine(Phone.Run(line));
}
Phone.Shutdown();
await WebServiceHost.StopAsync();
