/*
 * Checks that, at start, the app's screen dump shows the main activity with its home fragment and
 * menu bar.
 */
using Xunit;

[Collection("app")]
public class StartTests
{
	readonly AppFixture _app;
	public StartTests(AppFixture app) { _app = app; }

	[Fact]
	public void StartShowsTheHomeScreenUnderTheMenuBar()
	{
		var screen = _app.Run("screen");
		Assert.Contains("activity: Cybebex.MainActivity", screen);
		Assert.Contains("fragment: HomeV2Fragment", screen);
		Assert.Contains("#main_menubar", screen);
	}
}
