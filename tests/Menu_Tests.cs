// Jobs 4 and 17 to 21, 24: the menu buttons, skins, sound, links, no-ads popup, Escape and Services.
using UnityEngine;
using Xunit;

public class Menu_Tests
{
	static void To_Menu(bool keep_prefs = false)
	{
		Game.Launch(keep_prefs);
		Game.Run("wait 6");
	}

	static void To_Game_Over()
	{
		Game.Play();
		Game.Run("tap", "wait 5");
		Assert.True(Game.Object("game_over").activeSelf);
	}

	static Vector3 Point(string name)
	{
		GameObject go = Game.Object(name);
		Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position + go.GetComponent<BoxCollider>().center);
		return new Vector3(p.x, p.y, 0f);
	}

	static float Y(string name)
	{
		return Game.Object(name).transform.position.y;
	}

	[Fact]
	public void Button_shows_its_press_and_acts_only_when_released_on_it()
	{
		To_Menu();
		Transform circle = Game.Object("rate us").transform.FindChild("circle");
		Vector3 scale = circle.localScale;
		Color color = circle.GetComponent<SpriteRenderer>().color;
		Host.Press(Point("rate us"));
		Host.Run_Frame();
		Assert.Equal(scale.x + 0.06f, circle.localScale.x, 4);
		Assert.Equal(color.a - 0.2f, circle.GetComponent<SpriteRenderer>().color.a, 4);
		Host.Release(Point("sound"));
		Host.Run_Frame();
		Assert.Equal(scale.x, circle.localScale.x, 4);
		Assert.Equal(color.a, circle.GetComponent<SpriteRenderer>().color.a, 4);
		Assert.False(AudioListener.pause);
		Assert.DoesNotContain("open URL", Game.Output);
		Host.Press(Point("rate us"));
		Host.Run_Frame();
		Host.Release(Point("rate us"));
		Host.Run_Frame();
		Assert.Contains("open URL https://www.taptap.com/app/41113", Game.Output);
		Assert.Equal(scale.x, circle.localScale.x, 4);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Skins_open_from_the_menu_and_game_over_and_close_back()
	{
		To_Menu();
		Game.Run("click skins_a", "wait 1.2");
		Assert.True(Game.Object("skins").activeSelf);
		Assert.Equal(4.34f, Y("header"), 2);
		Assert.Equal(0f, Y("skins_list"), 2);
		Game.Run("click close_skins", "wait 1");
		Assert.False(Game.Object("skins").activeSelf);
		Assert.True(Game.Object("main_menu").activeSelf);
		Assert.Equal(6.43f, Y("header"), 2);
		To_Game_Over();
		Game.Run("click skins_b", "wait 1.2");
		Assert.True(Game.Object("skins").activeSelf);
		Assert.False(Game.Object("game_over").activeSelf);
		Game.Run("click close_skins", "wait 1.5");
		Assert.False(Game.Object("skins").activeSelf);
		Assert.True(Game.Object("game_over").activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Theory]
	[InlineData("sk1", "sk1", 120)]
	[InlineData("sk3", "sk3", 20)]
	[InlineData("sk4", "sk2", 120)]
	public void Skin_is_selected_when_owned_bought_when_affordable_else_its_price_flashes(string skin, string current, int crystals)
	{
		Game.Launch();
		Game.Run("wait 0.1");
		PlayerPrefs.SetInt("crystall", 120);
		PlayerPrefs.SetInt("sk1", 1);
		To_Menu(true);
		TextMesh price = Game.Object("price").GetComponent<TextMesh>();
		Game.Run("click skins_a", "wait 1.2", "click " + skin, "wait 0.3");
		Assert.Equal(current == "sk2" ? 0f : 1f, price.color.g, 1);
		Game.Run("wait 1");
		Assert.Equal(Color.white, price.color);
		Assert.Equal(current, Player.current_skin);
		Assert.Equal(current, PlayerPrefs.GetString("current_skin"));
		Assert.Equal(current == skin ? 1 : 0, PlayerPrefs.GetInt(skin));
		Assert.Equal(crystals, PlayerPrefs.GetInt("crystall"));
		Assert.Equal(crystals.ToString(), Game.Text("crystalls"));
		Assert.Empty(Host.exceptions);
	}

	[Theory]
	[InlineData("skin_arm", "ska", "https://www.taptap.com/app/40441")]
	[InlineData("skin_appsolute", "skb", "https://www.taptap.com/app/30099")]
	public void Store_skin_unlocks_after_its_page_opens(string button, string skin, string url)
	{
		To_Menu();
		Game.Run("click skins_a", "wait 1.2", "click " + button, "wait 0.9");
		Assert.Contains("open URL " + url, Game.Output);
		Assert.Equal(0, PlayerPrefs.GetInt(skin));
		Game.Run("wait 0.5");
		Assert.Equal(1, PlayerPrefs.GetInt(skin));
		Assert.Equal(skin, Player.current_skin);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Sound_button_pauses_and_resumes_the_sound()
	{
		To_Menu();
		SpriteRenderer sprite = Game.Object("sound").GetComponent<SpriteRenderer>();
		Assert.Equal("sound_on", sprite.sprite.name);
		Game.Run("click sound");
		Assert.True(AudioListener.pause);
		Assert.Equal("sound_off", sprite.sprite.name);
		Game.Run("click sound");
		Assert.False(AudioListener.pause);
		Assert.Equal("sound_on", sprite.sprite.name);
	}

	[Fact]
	public void Link_buttons_open_their_pages()
	{
		To_Menu();
		Game.Run("click rate us", "click twitter", "click fblike");
		Assert.Equal("open URL https://www.taptap.com/app/41113\nopen URL twitter://user?user_id=1000000001\nopen URL fb://page/1000000002\n", Game.Output);
		To_Game_Over();
		Game.Run("click fb");
		Assert.EndsWith("open URL twitter://user?user_id=1000000001\n", Game.Output);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void No_ads_popup_opens_and_closes()
	{
		To_Menu();
		Game.Run("click no ads");
		Assert.True(Game.Object("noads_popup").activeSelf);
		Game.Run("click close_noads");
		Assert.False(Game.Object("noads_popup").activeSelf);
	}

	[Fact]
	public void Escape_goes_home_from_game_over_closes_skins_and_quits_on_the_menu()
	{
		To_Game_Over();
		Game.Run("key escape", "wait 1.5");
		Assert.False(Game.Object("game_over").activeSelf);
		Assert.True(Game.Object("main_menu").activeSelf);
		Game.Run("click skins_a", "wait 1.2", "key escape", "wait 1");
		Assert.False(Game.Object("skins").activeSelf);
		Assert.False(Host.has_quit);
		Game.Run("key escape");
		Assert.True(Host.has_quit);
		Assert.EndsWith("quit\n", Game.Output);
	}

	[Theory]
	[InlineData("wait 4")]
	[InlineData("wait 0")]
	public void Escape_is_ignored_while_playing_or_locked(string wait)
	{
		To_Menu();
		Game.Run("click play", wait, "key escape", "wait 0.5");
		Assert.False(Host.has_quit);
	}

	[Fact]
	public void Services_open_their_urls_and_set_the_device()
	{
		Game.Launch();
		Services.OpenURL("http://a.b");
		Services.Rate_Us("1", "com.cube");
		Services.FB_Open_Page("42");
		Services.TW_Share("hi there", "http://a.b/?c=1", "me");
		Services.TW_Open_Page("7");
		Assert.Equal("open URL http://a.b\nopen URL market://details?id=com.cube\nopen URL fb://page/42\nopen URL http://twitter.com/intent/tweet?text=hi+there&url=http%3A%2F%2Fa.b%2F%3Fc%3D1&related=me&lang=en\nopen URL twitter://user?user_id=7\n", Game.Output);
		Assert.Equal(Application.systemLanguage.ToString(), Services.Get_System_Language());
		Services.Screen_Never_Sleep();
		Assert.Equal(-1, Screen.sleepTimeout);
		Services.Set_Framerate(30);
		Assert.Equal(30, Application.targetFrameRate);
	}

	[Theory]
	[InlineData(NetworkReachability.NotReachable, false)]
	[InlineData(NetworkReachability.ReachableViaCarrierDataNetwork, true)]
	[InlineData(NetworkReachability.ReachableViaLocalAreaNetwork, true)]
	public void Internet_counts_carrier_data_and_local_network(NetworkReachability reachability, bool expected)
	{
		Host.internet_reachability = reachability;
		Assert.Equal(expected, Services.Have_Mobile_Internet());
	}

	[Theory]
	[InlineData("", "http%3A%2F%2Fwww.facebook.com")]
	[InlineData("http://x.y/z", "http%3A%2F%2Fx.y%2Fz")]
	public void FB_Share_escapes_all_but_the_app_id_and_falls_back_to_facebook(string redirect, string escaped)
	{
		Game.Launch();
		Services.FB_Share("a b", "http://l.k/?q=1", "p q", "n&m", "c d", "d=e", redirect);
		Assert.Equal("open URL http://www.facebook.com/dialog/feed?app_id=a b&link=http%3A%2F%2Fl.k%2F%3Fq%3D1&picture=p+q&name=n%26m&caption=c+d&description=d%3De&redirect_uri=" + escaped + "\n", Game.Output);
	}
}
