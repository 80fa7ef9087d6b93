// Jobs 15 and 16: the gift in video and crystal mode, the ad at every fifth game over, and the gift's cooldown, reward and countdown rules.
using System;
using UnityEngine;
using Xunit;

public class Gift_Tests
{
	static void Fall_Off()
	{
		Game.Run("wait 2", "tap");
		for (int i = 0; i < 200 && !(MENU.active && Game.Object("game_over").activeSelf); i++)
		{
			Game.Run("wait 0.1");
		}
	}

	static int Count(string line)
	{
		return Game.Output.Split(line).Length - 1;
	}

	static Gift_Manager Crystal_Gift()
	{
		Game.Launch();
		Game.Run("wait 0.1");
		Gift_Manager gift = Game.Get<Gift_Manager>();
		gift.current_gift = 1;
		return gift;
	}

	[Fact]
	public void Video_gift_pays_100_and_works_again_and_hides_offline()
	{
		Game.Play();
		Fall_Off();
		Game.Run("click gift", "wait 0.1");
		Assert.Equal(1, Count("ad shown YOUR_TGSDK_AD_SCENE_ID"));
		Assert.Equal(100, Game_Manager.crystall);
		Assert.Equal("100", Game.Text("crystalls"));
		Assert.Equal("100", Game.Text("in_game_crystalls"));
		Assert.Equal("+100", Game.Text("reward"));
		Assert.True(Game.Object("reward").activeInHierarchy);
		Game.Run("wait 3.2");
		Assert.True(MENU.active);
		Game.Run("click replay");
		Fall_Off();
		Game.Run("click gift", "wait 3.3");
		Assert.Equal(2, Count("ad shown YOUR_TGSDK_AD_SCENE_ID"));
		Assert.Equal(200, Game_Manager.crystall);
		Host.internet_reachability = NetworkReachability.NotReachable;
		Game.Run("click replay");
		Fall_Off();
		Gift_Manager gift = Game.Get<Gift_Manager>();
		Assert.False(gift.gift_video.activeSelf);
		Assert.False(gift.oval_sprite.activeSelf);
		Assert.False(gift.col.enabled);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Video_gift_with_no_ad_ready_leaves_the_menu_usable()
	{
		Game.Play();
		Fall_Off();
		// No ad to fill: play can't reach a game over before the SDK's preload (8.5 s).
		Together.TGSDK.ad_ready = false;
		Game.Run("click gift", "wait 0.1", "click home", "wait 1.2");
		Assert.DoesNotContain("ad shown", Game.Output);
		Assert.False(Game.Object("game_over").activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Fifth_game_over_shows_an_unrewarded_ad()
	{
		Game.Play();
		Fall_Off();
		Game.Run("click gift", "wait 3.3");
		for (int i = 2; i <= 5; i++)
		{
			Assert.DoesNotContain("YOUR_AD_SCENE_ID", Game.Output);
			Game.Run("click replay");
			Fall_Off();
		}
		Assert.Contains("ad shown YOUR_AD_SCENE_ID", Game.Output);
		Assert.Equal(100, Game_Manager.crystall);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Crystal_gift_claims_then_counts_down()
	{
		Game.Play();
		Gift_Manager gift = Game.Get<Gift_Manager>();
		gift.current_gift = 1;
		// No claim yet: the first launch's timestamp is the one read.
		Fall_Off();
		Assert.True(Game.Object("free").activeInHierarchy);
		Game.Run("click gift", "wait 3.6");
		Assert.Equal(35, Game_Manager.crystall);
		Assert.Equal("35", Game.Text("crystalls"));
		Assert.Equal("+35", Game.Text("reward"));
		Game.Run("wait 3.3");
		Assert.Equal(1, PlayerPrefs.GetInt("gift_count"));
		DateTime saved = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("gift_last_time")));
		Assert.True(DateTime.Now - saved < TimeSpan.FromMinutes(1));
		Game.Run("click replay");
		Fall_Off();
		Assert.False(Game.Object("free").activeInHierarchy);
		Assert.Matches("^00:5[0-9]$", Game.Text("timer"));
		Game.Run("click gift", "wait 4");
		Assert.Equal(35, Game_Manager.crystall);
		Game.Run("wait 57", "click gift", "wait 3.6");
		Assert.Equal(60, Game_Manager.crystall);
		Assert.Empty(Host.exceptions);
	}

	[Theory]
	[InlineData(0, 35)]
	[InlineData(1, 25)]
	[InlineData(2, 20)]
	[InlineData(3, 15)]
	[InlineData(4, 10)]
	public void Gift_reward_falls_with_the_claim_count(int count, int reward)
	{
		Gift_Manager gift = Crystal_Gift();
		PlayerPrefs.SetInt("gift_count", count);
		gift.StartCoroutine(gift.Blow_Gift());
		Game.Run("wait 3.6");
		Assert.Equal(reward, Game_Manager.crystall);
		Assert.Empty(Host.exceptions);
	}

	[Theory]
	[InlineData(0, 1, null)]
	[InlineData(1, 30, "00:29")]
	[InlineData(2, 270, "00:29")]
	[InlineData(3, 1170, "00:29")]
	[InlineData(4, 3510, "00:29")]
	public void Gift_cooldown_grows_with_the_claim_count(int count, int elapsed_seconds, string timer)
	{
		Gift_Manager gift = Crystal_Gift();
		PlayerPrefs.SetInt("gift_count", count);
		PlayerPrefs.SetString("gift_last_time", DateTime.Now.AddSeconds(-elapsed_seconds).ToBinary().ToString());
		gift.Set_Gift();
		Assert.Equal(timer == null, gift.col.enabled);
		Assert.Equal(timer == null, gift.free_text.activeSelf);
		if (timer != null)
		{
			Assert.Equal(timer, gift.timer_text.text);
		}
		Assert.Empty(Host.exceptions);
	}

	[Theory]
	[InlineData(0, 1, 0, "00:59", "00:58")]
	[InlineData(1, 0, 0, "59:59", "59:58")]
	[InlineData(0, 0, 1, "00:00", "00:00")]
	[InlineData(0, 0, 0, "00:00", "00:00")]
	public void Countdown_borrows_and_ends_at_zero(int h, int m, int s, string first, string later)
	{
		Gift_Manager gift = Crystal_Gift();
		gift.Empty();
		gift.Init_Timer(h, m, s);
		Assert.Equal(first, gift.timer_text.text);
		Assert.Equal(first == "00:00", gift.col.enabled);
		gift.Empty();
		Game.Run("wait 1.05");
		Assert.Equal(later, gift.timer_text.text);
		Assert.False(gift.col.enabled);
		Assert.Empty(Host.exceptions);
	}
}
