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

	[Fact]
	public void First_start_saves_the_defaults_once_and_every_start_shows_the_saves()
	{
		Game.Launch();
		Game.Run("wait 0.1");
		Assert.Equal("sk2", PlayerPrefs.GetString("current_skin"));
		Assert.Equal(1, PlayerPrefs.GetInt("sk2"));
		PlayerPrefs.SetInt("best", 7);
		PlayerPrefs.SetInt("crystall", 30);
		Game.Launch(keep_prefs: true);
		Game.Run("wait 0.1");
		Assert.Equal("7", Game.Text("best"));
		Assert.Equal("30", Game.Text("crystalls"));
		Assert.Equal(30, PlayerPrefs.GetInt("crystall"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Splash_comes_first_then_the_menu_answers_and_the_ad_sdk_preloads()
	{
		Game.Launch();
		Game.Run("wait 4.4", "click sound");
		Assert.False(AudioListener.pause);
		Assert.True(Game.Object("skins").activeSelf);
		Game.Run("wait 0.2", "click sound");
		Assert.True(AudioListener.pause);
		Assert.False(Game.Object("skins").activeSelf);
		Game.Run("wait 0.7");
		Assert.False(Together.TGSDK.initialized);
		Game.Run("wait 0.2");
		Assert.True(Together.TGSDK.initialized);
		Game.Run("wait 2.8");
		Assert.False(Together.TGSDK.ad_ready);
		Game.Run("wait 0.2");
		Assert.True(Together.TGSDK.ad_ready);
		Assert.Empty(Host.exceptions);
	}
}
