/*
 * Starts the app as a separate dotnet process whose data folder is set through the CYBEBEX_DATA
 * environment variable, types commands on its input and returns everything it printed. The test
 * starts it twice on one new folder. The first start must show the welcome slides and the city at
 * the given position and leave the database file there, and the second must skip the welcome and
 * follow the new position.
 */
using System.Diagnostics;
using Xunit;

// The launcher as a user starts it: a process reading typed commands, its data in the folder it is given.
public class LauncherTests
{
	static string Launch(string dataDir, params string[] lines)
	{
		var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll"))
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
		};
		info.Environment["CYBEBEX_DATA"] = dataDir;
		using var p = Process.Start(info);
		// The error stream is read in the background so a full error pipe cannot stall the process
		// while the output is read to its end.
		var err = p.StandardError.ReadToEndAsync();
		foreach (var l in lines) p.StandardInput.WriteLine(l);
		// "quit" ends the process, which closes its output so ReadToEnd returns.
		p.StandardInput.WriteLine("quit");
		var output = p.StandardOutput.ReadToEnd();
		Assert.True(p.WaitForExit(120000));
		return output;
	}

	[Fact]
	public void FirstStartShowsTheNearestCityAndASecondStartFindsTheStoredData()
	{
		var data = Path.Combine(Path.GetTempPath(), "cybebex-launch-" + Guid.NewGuid().ToString("N"));
		var first = Launch(data, "gps 48.8566 2.3522", "wait 3000", "screen");
		Assert.Contains("dialog: EditoSlidesWelcome", first);
		Assert.Contains("#HomeEditoTitle TextView \"Paris\"", first);
		Assert.True(File.Exists(Path.Combine(data, "WelvoLor.db3")));

		var second = Launch(data, "gps 45.7640 4.8357", "wait 3000", "screen");
		Assert.DoesNotContain("EditoSlidesWelcome", second);
		Assert.Contains("#HomeEditoTitle TextView \"Lyon\"", second);
	}
}
