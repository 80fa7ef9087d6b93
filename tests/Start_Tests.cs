// Jobs 1 to 3: the start, the saves and the splash.
using UnityEngine;
using Xunit;

public class Start_Tests
{
	[Fact]
	public void Scene_0_loads_the_game_scene()
	{
		Game.Launch();
		Assert.NotNull(Game.Object("level_loader"));
		Game.Run("wait 0.1");
		Assert.Null(Game.Object("level_loader"));
		Assert.NotNull(GameObject.Find("__MENU"));
		Assert.Empty(Host.exceptions);
	}
}
