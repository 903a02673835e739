using UnityEngine;
using Xunit;

public class StartTests : PlayerTest
{
	[Fact]
	public void FirstSceneLoadsTheCoverPageAndSplashLeaves()
	{
		Engine.Start(Program.FirstScene);
		Assert.NotNull(Object.FindObjectOfType<SplashScreen>());

		// Three frames let the splash hand over and be destroyed.
		Engine.Step(3);

		Assert.Contains(ScreenId.COVER_PAGE, Engine.LoadedScenes);
		Assert.Null(Object.FindObjectOfType<SplashScreen>());
		Assert.Null(GameObject.Find("SplashScreen"));
	}
}
