/*
 * Follows the splash scene from launch until it hands over to the game scene, checking the camera
 * path, the opening box and when scene 1 loads.
 */
using Xunit;

public class SplashTests
{
	[Fact]
	public void SplashEasesTheCameraBackOpensTheBoxAndLoadsTheGame()
	{
		var g = new GameRun();
		g.Launch("show SplashCam; wait 3.5; show boxtop; wait 0.6; show tounge; wait 1.2; show SplashCam; wait 1");
		Assert.StartsWith("(62.30,", g.Shown("SplashCam", "pos")[0]);
		// By 5.3 s, the camera's x must have eased below 10.
		Assert.True(float.Parse(g.Shown("SplashCam", "pos")[1].Substring(1).Split(',')[0], System.Globalization.CultureInfo.InvariantCulture) < 10f);
		Assert.Contains("show boxtop: active=True pos=(0.00, 0.50, 0.00) euler=(60.00", g.Output);
		Assert.NotEqual("0", g.Shown("tounge", "points")[0]);
		Assert.Contains("scene 1 loaded at t=5.62", g.Output);
		Assert.DoesNotContain("Exception", g.Output);
	}
}
