// Jobs 11 to 14, 22 and 23: boosters, crash and fall, game over, replay and home, sounds and music, layout helpers.
using UnityEngine;
using Xunit;

public class Over_Tests
{
	static Game_Manager Manager { get { return Game.Get<Game_Manager>(); } }
	static Player Runner { get { return Game.Get<Player>(); } }

	// Drops a prefab on the runner's lane just ahead of it, carried by the left mover as spawned obstacles are.
	static GameObject Put(GameObject prefab, float x)
	{
		GameObject go = Object.Instantiate(prefab, new Vector3(x, 0f, Runner.transform.position.z + 0.5f), Quaternion.identity) as GameObject;
		go.transform.SetParent(Manager.Mover_left);
		return go;
	}

	// A player's dodging: turns before the edge or an obstacle that is about to cross the runner's lane.
	static void Dodge()
	{
		float z = Runner.transform.position.z, a = z + Game.Field<int>(Runner, "direction") * 2f;
		bool turn = a > -1.5f || a < -9.5f;
		foreach (GameObject go in Host.Scene_Objects())
		{
			BoxCollider b = go.GetComponent<BoxCollider>();
			if (go.layer == 0 && b != null && b.enabled)
			{
				Vector3 c = go.transform.position + b.center;
				turn |= System.Math.Abs(c.x + 0.5f) < b.size.x / 2 + 2.5f && System.Math.Max(z, a) > c.z - b.size.z / 2 - 0.4f && System.Math.Min(z, a) < c.z + b.size.z / 2 + 0.4f;
			}
		}
		Game.Run(turn ? "tap" : "wait 0.033");
	}

	// The game's start, with the music clip shortened so its loop hands over within seconds.
	static Music_Controller Play_With_Music(int seconds)
	{
		Game.Launch();
		Game.Run("wait 6");
		Music_Controller music = Game.Get<Music_Controller>();
		music.clips[0] = AudioClip.Create("music", seconds * 1000, 1, 1000, false);
		Game.Run("click play", "wait 3");
		return music;
	}

	[Fact]
	public void Boosters_god_mode_a_crystal_a_bomb_and_a_wall()
	{
		Game.Play(false, 6);
		Game.Run("wait 1.5", "tap");
		Put(Manager.boosters[2], -1f);
		Game.Run("wait 0.1");
		Assert.False(Runner.GetComponent<Collider>().enabled);
		Put(Manager.obstacle_prefs[0], -1f);
		Game.Run("wait 0.1");
		Assert.True(Runner.Is_Ready());
		for (int i = 0; i < 190; i++)
		{
			Dodge();
			if (i == 165)
			{
				Assert.False(Runner.GetComponent<Collider>().enabled);
			}
		}
		Assert.True(Runner.GetComponent<Collider>().enabled);
		Put(Manager.obstacle_prefs[19], -1f);
		GameObject near = Put(Manager.obstacle_prefs[0], 1.5f);
		Put(Manager.boosters[0], -1f);
		Game.Run("wait 0.2");
		Assert.Equal("1", Game.Text("in_game_crystalls"));
		Assert.False(near.transform.GetChild(0).GetComponent<Rigidbody>().isKinematic);
		Put(Manager.boosters[1], -1f);
		Game.Run("wait 3");
		Assert.True(Runner.Is_Ready());
		Assert.Empty(Host.exceptions);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void A_crash_or_a_fall_ends_the_run(bool crash)
	{
		Game.Play();
		Game.Run("tap");
		if (crash)
		{
			Put(Manager.obstacle_prefs[0], -1f);
		}
		Game.Run(crash ? "wait 0.1" : "wait 4");
		Assert.False(Runner.Is_Ready());
		Game.Run("wait 2");
		Assert.True(Game.Object("game_over").activeSelf);
	}

	[Fact]
	public void Game_over_saves_the_best_and_resets_field_camera_and_menu()
	{
		Game.Play(false, 6);
		Game.Run("wait 1.5", "tap");
		while (Runner.Is_Ready() && Manager.cam_parent.eulerAngles.y < 300f)
		{
			Dodge();
		}
		Assert.True(Runner.Is_Ready());
		Game.Run("wait 8");
		string score = Game.Text("score");
		Assert.Equal(score, Game.Text("game_over_score"));
		Assert.Equal(score, Game.Text("best"));
		Assert.Equal(int.Parse(score), PlayerPrefs.GetInt("best"));
		Assert.True(Game.Object("game_over").activeSelf);
		for (int i = 0; i < 12; i++)
		{
			Assert.Equal(i == 6 ? 0f : -12f, Game.Object("cube_" + i).transform.localPosition.y);
		}
		Assert.Equal(5f, Camera.main.orthographicSize);
		Assert.Equal(32f, Manager.cam_parent.eulerAngles.x, 2);
		Assert.Equal(45f, Manager.cam_parent.eulerAngles.y, 2);
	}

	[Fact]
	public void Replay_restarts_and_home_shows_the_menu_and_fades_the_music()
	{
		Music_Controller music = Play_With_Music(14);
		Game.Run("tap");
		Put(Manager.obstacle_prefs[0], -1f);
		Game.Run("wait 2.5", "click replay", "wait 2.5");
		Assert.Equal("0", Game.Text("score"));
		Assert.True(Game.Object("score").activeInHierarchy);
		Assert.True(Runner.Is_Ready());
		Assert.False(Game.Object("game_over").activeSelf);
		Game.Run("tap");
		Put(Manager.obstacle_prefs[0], -1f);
		Game.Run("wait 2.5", "click home", "wait 3.5");
		Assert.True(Game.Object("main_menu").activeSelf);
		Assert.False(Game.Object("game_over").activeSelf);
		Assert.Equal(0f, music.a_game_source.volume);
		Assert.Equal(0f, music.b_game_source.volume);
		Game.Run("wait 4");
		Assert.False(music.a_game_source.isPlaying);
	}

	[Fact]
	public void Sounds_pick_clips_and_sources_and_the_music_hands_over()
	{
		Music_Controller music = Play_With_Music(14);
		Game.Run("tap");
		Assert.Equal("sound_4", Audio_Manager.a_source.clip.name);
		Game.Run("wait 5.7");
		Assert.Equal("sound_8", Audio_Manager.a_source.clip.name);
		Assert.False(music.b_game_source.isPlaying);
		Game.Run("wait 0.5");
		Assert.True(music.b_game_source.isPlaying);
		Assert.Same(music.clips[0], music.b_game_source.clip);
		Game.Run("click gift");
		Assert.Equal("sound_0", Audio_Manager.a_source.clip.name);
		Game.Run("wait 0.5");
		foreach (AudioSource source in Audio_Manager.a_sources_static)
		{
			Assert.Equal("sound_1", source.clip.name);
			Assert.True(source.volume >= 0.4f && source.volume < 1f);
		}
		Game.Run("wait 2.3");
		Audio_Manager._Play(5);
		Audio_Manager._Play(6);
		Assert.Equal("sound_5", Audio_Manager.a_sources_static[0].clip.name);
		Assert.Equal("sound_6", Audio_Manager.a_sources_static[1].clip.name);
		Game.Run("wait 3");
		Assert.False(music.a_game_source.isPlaying);
		Game.Run("wait 2.5");
		Assert.True(music.a_game_source.isPlaying);
		Assert.Empty(Host.exceptions);
	}

	[Theory]
	[InlineData(768, 1024, -4.24f, 3.75f)]
	[InlineData(1000, 1400, -3.59f, 3.5714f)]
	public void Anchors_and_background_fit_the_screen(int width, int height, float left_x, float scale_x)
	{
		Host.screen_width = width;
		Host.screen_height = height;
		try
		{
			Game.Launch();
			Game.Run("wait 0.1");
		}
		finally
		{
			Host.screen_width = 1080;
			Host.screen_height = 1920;
		}
		Assert.Equal(left_x, Game.Object("skins_left_point").transform.localPosition.x, 3);
		Assert.Equal(scale_x, Game.Object("back_0").transform.localScale.x, 3);
		Assert.Equal(5f, Game.Object("back_0").transform.localScale.y, 3);
	}

	[Fact]
	public void Layout_helpers_set_sorting_layers_play_particles_and_show_the_fps()
	{
		Game.Launch();
		Game.Run("wait 6");
		Assert.Contains("16.7 ms (60 fps)", Host.gui_labels);
		Game.Run("click play", "wait 3");
		Renderer shadow = Game.Object("shadow").GetComponent<Renderer>(), score = Game.Object("score").GetComponent<Renderer>();
		ParticleSystem particles = Game.Get<Particle_order>().GetComponent<ParticleSystem>();
		Renderer particle_rend = particles.GetComponent<Renderer>();
		Assert.Equal("Shadow 1 UI 2 Particles 3", $"{shadow.sortingLayerName} {shadow.sortingOrder} {score.sortingLayerName} {score.sortingOrder} {particle_rend.sortingLayerName} {particle_rend.sortingOrder}");
		particles.Stop();
		particles.gameObject.SetActive(false);
		particles.gameObject.SetActive(true);
		Assert.True(particles.isPlaying);
	}

	[Fact]
	public void A_lower_score_keeps_the_best()
	{
		Game.Play();
		Game.Run("tap", "wait 1.5");
		Put(Manager.obstacle_prefs[0], -1f);
		Game.Run("wait 2.5", "click replay", "wait 2.5", "tap");
		Put(Manager.obstacle_prefs[0], -1f);
		Game.Run("wait 2.5");
		Assert.Equal("0", Game.Text("game_over_score"));
		Assert.Equal(2, PlayerPrefs.GetInt("best"));
		Assert.Equal("2", Game.Text("best"));
	}

	[Theory]
	[InlineData(-0.3f, -1)]
	[InlineData(-1f, 1)]
	[InlineData(-0.5f, -1)]
	public void An_obstacle_pushes_the_runner_away_from_its_side(float x, int side)
	{
		Game.Play();
		Put(Manager.obstacle_prefs[0], x);
		Game.Run("wait 0.3");
		Assert.Equal(side, System.Math.Sign(Runner.char_rigid.transform.position.x + 0.5f));
	}

	[Fact]
	public void The_wall_flag_turns_the_runner_back_at_the_edge()
	{
		Game.Play();
		Game.Run("wait 0.5");
		Assert.True(Runner.Is_Ready());
		Assert.Equal(1, Game.Field<int>(Runner, "direction"));
	}

	[Fact]
	public void Taps_play_the_skin_turn_clips()
	{
		Game.Launch();
		Game.Run("wait 6", "click play", "wait 1.5", "tap");
		Animation turns = Runner.char_rigid.GetComponent<Animation>();
		Assert.True(turns.IsPlaying("sk2-1"));
		Game.Run("wait 0.1", "tap");
		Assert.True(turns.IsPlaying("sk2-2"));
	}
}
