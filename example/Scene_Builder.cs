// The game's two scenes, built in code as Unity would load them from its scene files.
using System.Collections.Generic;
using UnityEngine;

public static class Scene_Builder
{
	// The camera rig's menu view: the menus are laid out by where they appear on its screen.
	static readonly Quaternion view = Quaternion.Euler(32f, 45f, 0f);
	/// <summary>
	/// This is the direction the camera looks. The rig gets the same Euler angles in
	/// Build_Game_Scene.
	/// </summary>
	static readonly Vector3 forward = view * Vector3.forward;
	/// <summary>
	/// These are the rig heights passed as cam_y to Seen for the main menu, the game-over screen
	/// and the skins screen.
	/// </summary>
	const float menu_y = -1.7f, over_y = 0.8f, skins_y = -3.6f;
	static readonly Vector3 left_point = new Vector3(-3.59f, 3.85f, -3.45f);
	static readonly Vector3 right_point = new Vector3(-1.07f, 5.2f, -9.45f);
	static readonly Vector3 crystall_point = new Vector3(-2.2f, 9.73f, -8.32f);

	// Obstacles 0 to 18, then the crystal (19). Widths fit the narrowest band (eight cubes, or a half).
	static readonly int[] widths = { 1, 2, 1, 2, 1, 3, 2, 1, 2, 1, 3, 2, 2, 3, 2, 1, 2, 1, 3, 1 };
	/// <summary>
	/// This has the same index order and length as widths. Both go to Game_Manager beside the 20
	/// obstacle prefabs, so all three must stay 20 long.
	/// </summary>
	static readonly int[] lengths = { 1, 1, 2, 2, 3, 1, 3, 2, 1, 3, 1, 2, 3, 2, 3, 1, 1, 2, 3, 1 };

	public static void Register()
	{
		// Cleared first so a second Register does not duplicate entries. The list index is the
		// build index: 0 is level_loader, 1 is the game scene.
		Host.scene_builders.Clear();
		Host.scene_builders.Add(() => Make("level_loader", null, Vector3.zero).AddComponent<level_loader>());
		Host.scene_builders.Add(Build_Game_Scene);
	}

	public static void Build_Game_Scene()
	{
		// Layers: 0 obstacles, 4 wall, 5 menu buttons, 8 platforms, 9 player, 10 boosters, 11 destroyer, 12 bomb.
		for (int layer = 1; layer < 32; layer++)
		{
			// The loop starts at 1, and it also covers 11 and 12 themselves. So the destroyer and
			// the bomb collide only with layer 0, the obstacles.
			Physics.IgnoreLayerCollision(11, layer);
			Physics.IgnoreLayerCollision(12, layer);
		}

		GameObject manager_go = Make("Game_Manager", null, Vector3.zero);
		Game_Manager manager = manager_go.AddComponent<Game_Manager>();
		Source(manager_go, "turn");

		GameObject rig = Make("camera_rig", null, new Vector3(0f, 0.5f, -5f));
		rig.transform.eulerAngles = new Vector3(32f, 45f, 0f);
		// The camera sits 40 units back along the rig's z. Seen subtracts 40 from depth for this.
		GameObject cam = Make("Main Camera", rig, new Vector3(0f, 0f, -40f));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().orthographicSize = 5f;
		Camera middle = Make("middle_camera", rig, new Vector3(0f, 0f, -40f)).AddComponent<Camera>();
		SpriteRenderer[] backs = new SpriteRenderer[5];
		for (int i = 0; i < backs.Length; i++)
		{
			// The backs sit at depths 90 to 94, farthest from the camera. Fade at 1 and splash at
			// 2 are nearest.
			backs[i] = Sprite_Of(Make("back_" + i, cam, new Vector3(0f, 0f, 90f + i)), "back");
		}
		backs[0].gameObject.AddComponent<sprite_rescale>();
		SpriteRenderer fade = Sprite_Of(Make("fade", cam, new Vector3(0f, 0f, 1f)), "fade");
		Anim(fade.gameObject, "fade");
		Animation splash = Anim(Make("splash", cam, new Vector3(0f, 0f, 2f)), "splash");
		Sprite_Of(splash.gameObject, "splash");
		Animation fog = Anim(Make("fog", rig, new Vector3(0f, -3f, 0f)), "fog_menu", "fog_game");
		Animation gradient = Anim(Make("gradient", cam, new Vector3(0f, 0f, 80f)), "gradient_menu", "gradient_game");

		GameObject in_game_ui = Make("in_game_ui", rig, Vector3.zero);
		GameObject score_ui = Make("score_ui", in_game_ui, new Vector3(0f, 7f, 0f));
		TextMesh score_text = Text("score", score_ui, Vector3.zero, "0");
		Text_Rend_Order score_order = score_text.gameObject.AddComponent<Text_Rend_Order>();
		score_order.layer = "UI";
		score_order.order = 2;
		GameObject in_game_crystall = Make("in_game_crystall", in_game_ui, new Vector3(-8.24f, 9.4f, 15.61f));
		TextMesh in_game_crystalls = Text("in_game_crystalls", in_game_crystall, Vector3.zero, "0");
		in_game_ui.SetActive(false);

		Material obstacle_mat = new Material();
		Material platform_mat = new Material();
		GameObject field = Make("platform", null, new Vector3(-0.5f, 0f, 0.5f));
		List<platform> cubes = new List<platform>();
		for (int i = 0; i < 12; i++)
		{
			// The twelve cubes sit at local z 0 to -11. Only cube 6 starts level with the field,
			// and the rest sit 12 below. This matches platform_status[6] being the only raised
			// flag.
			GameObject cube = Make("cube_" + i, field, new Vector3(0f, i == 6 ? 0f : -12f, -i));
			Box(cube, 8, Vector3.zero, Vector3.one, false);
			MeshRenderer mesh = Make("mesh", cube, Vector3.zero).AddComponent<MeshRenderer>();
			mesh.sharedMaterial = platform_mat;
			platform cube_platform = cube.AddComponent<platform>();
			Host.Set_Field(cube_platform, "mesh_rend", mesh);
			cubes.Add(cube_platform);
		}

		GameObject player_go = Make("_PLAYER", null, new Vector3(-0.5f, 0f, -5.5f));
		Player player = player_go.AddComponent<Player>();
		player_go.AddComponent<AudioSource>();
		Box(player_go, 9, new Vector3(0f, 1f, 0f), new Vector3(0.5f, 1f, 0.5f), false);
		player.char_rigid = Body(Make("character", player_go, Vector3.zero), true);
		Host.Set_Field(player, "ray_down_point", Make("ray_down_point", player_go, new Vector3(0f, 0.6f, 0f)).transform);
		player.shadow = Make("shadow", player_go, new Vector3(0f, 0.51f, 0f));
		player.shadow.AddComponent<MeshRenderer>();
		Mesh_Rend_Order shadow_order = player.shadow.AddComponent<Mesh_Rend_Order>();
		shadow_order.layer = "Shadow";
		shadow_order.order = 1;
		player.psys = Particles(Make("psys", player_go, Vector3.zero));
		Particle_order psys_order = player.psys.gameObject.AddComponent<Particle_order>();
		psys_order._name = "Particles";
		psys_order.order = 3;
		player.psys_god = Particles(Make("psys_god", player_go, Vector3.zero));
		player.psys_god.gameObject.SetActive(false);
		player.mat = new Material();
		player.clips = new AudioClip[] { Sound("crash"), Sound("wall") };
		player.g_manager = manager;

		Transform mover_left = Make("Mover_left", null, Vector3.zero).transform;
		Transform mover_right = Make("Mover_right", null, Vector3.zero).transform;
		Transform gener_right = Make("gener_right_point", null, new Vector3(12f, 0f, 0f)).transform;
		Transform gener_left = Make("gener_left_point", null, new Vector3(-12f, 0f, 0f)).transform;
		Make("_Boosters", null, Vector3.zero);

		GameObject destroyer_go = Make("destroyer", null, new Vector3(0f, 0f, 3f));
		// This is a 240-wide trigger on layer 11, so it spans the field whatever the x.
		Box(destroyer_go, 11, new Vector3(0f, 1f, 0f), new Vector3(240f, 2f, 1f), true);
		AnimationClip sweep = Clip("sweep");
		// The sweep moves local z from 3 to -14 in 1 s, or 17 units per second. That passes every
		// cube, which lies from z 0.5 to -10.5 in world space.
		sweep.SetCurve("", typeof(Transform), "localPosition.z", AnimationCurve.Linear(0f, 3f, 1f, -14f));
		Animation sweep_anim = destroyer_go.AddComponent<Animation>();
		sweep_anim.AddClip(sweep, sweep.name);
		sweep_anim.clip = sweep;
		Destroyer destroyer = destroyer_go.AddComponent<Destroyer>();

		GameObject[] obstacles = new GameObject[20];
		// Only slots 0 to 18 are obstacles. Slot 19 is the crystal booster, made after the loop.
		for (int i = 0; i < 19; i++)
		{
			GameObject root = Make("obstacle_" + i, null, Vector3.zero);
			Obstacle obstacle = root.AddComponent<Obstacle>();
			obstacle.width = widths[i];
			obstacle.lenght = lengths[i];
			// The order is root, then body, then mesh, because Obstacle.Start takes each direct
			// child's first child's Renderer. Here that is the body's mesh.
			GameObject mesh = Make("mesh", Body(Make("body", root, Vector3.zero), true).gameObject, Vector3.zero);
			mesh.AddComponent<MeshRenderer>().sharedMaterial = obstacle_mat;
			// The box runs from the root corner toward +x and -z. For example, width 3 and length
			// 2 give centre (1, 1, -1.5) and size (2, 1, 3).
			Box(mesh, 0, new Vector3(lengths[i] / 2f, 1f, -widths[i] / 2f), new Vector3(lengths[i], 1f, widths[i]), true);
			obstacles[i] = Host.Make_Prefab(root);
		}
		obstacles[19] = Booster_Prefab("crystall", Boost_Type.crystall, 8f, null);

		GameObject bomb = Make("bomb_blast", null, Vector3.zero);
		Anim(bomb, "bomb_blast");
		GameObject blast = Make("blast", bomb, Vector3.zero);
		Source(blast, "bomb");
		Box(blast, 12, new Vector3(0.5f, 1f, -0.5f), new Vector3(6f, 2f, 6f), true);
		blast.AddComponent<bomb_effect>();
		GameObject wall = Make("wall", null, Vector3.zero);
		// The two wall sides are 9 apart on z.
		foreach (float z in new float[] { -0.5f, -9.5f })
		{
			GameObject side = Make("wall_side", wall, new Vector3(-0.5f, 0f, z));
			Box(side, 4, new Vector3(0f, 1f, 0f), Vector3.one, true);
			Body(side, true);
		}
		GameObject tutor = Make("tutor", null, Vector3.zero);
		Text("hint", tutor, new Vector3(0f, 2f, 0f), "TAP TO TURN");

		Color_Manager colors = Make("Color_Manager", null, Vector3.zero).AddComponent<Color_Manager>();
		colors.combination_0_menu = Palette(0xF2E6D9, 0xE8D5C0, 0xCDB79E, 0xFF6F59, 0x4D5B6A, 0x2E3740, 0x43AA8B);
		colors.combination_1 = Palette(0xD9F0FF, 0xA3D5FF, 0x83C9F4, 0xFF8C42, 0x6F73D2, 0x3D3F8F, 0xFFD166);
		colors.combination_2 = Palette(0xFFE5EC, 0xFFC2D1, 0xFB6F92, 0x2EC4B6, 0x8E9AAF, 0x4A4E69, 0x9B5DE5);
		colors.combination_3 = Palette(0xE9F5DB, 0xCFE1B9, 0x97A97C, 0xF94144, 0x577590, 0x277DA1, 0xF8961E);
		colors.combination_4 = Palette(0xFDF0D5, 0xF3D9B1, 0xC29979, 0x00A6FB, 0x780000, 0x3A0000, 0x669BBC);
		colors.player = player;
		colors.platforms = cubes.ToArray();
		colors.backs = backs;
		colors.middle = middle;
		colors.obstacle_mat = obstacle_mat;

		GameObject music_go = Make("Music_Controller", null, Vector3.zero);
		Music_Controller music = music_go.AddComponent<Music_Controller>();
		music.a_game_source = Make("music_a", music_go, Vector3.zero).AddComponent<AudioSource>();
		music.b_game_source = Make("music_b", music_go, Vector3.zero).AddComponent<AudioSource>();
		music.filter_a = music.a_game_source.gameObject.AddComponent<AudioLowPassFilter>();
		music.filter_b = music.b_game_source.gameObject.AddComponent<AudioLowPassFilter>();
		// The clip is 60 s long, so Fade_Audio hands over after 54 s.
		music.clips = new AudioClip[] { Sound("music", 60f) };

		GameObject audio_go = Make("Audio_Manager", null, Vector3.zero);
		Audio_Manager audio = audio_go.AddComponent<Audio_Manager>();
		audio_go.AddComponent<AudioSource>();
		// Clips and sources pair by index, ten of each.
		audio.clips = new AudioClip[10];
		audio._a_sources = new AudioSource[10];
		for (int i = 0; i < 10; i++)
		{
			audio.clips[i] = Sound("sound_" + i);
			audio._a_sources[i] = Make("source_" + i, audio_go, Vector3.zero).AddComponent<AudioSource>();
		}

		Make("FPSDisplay", null, Vector3.zero).AddComponent<FPSDisplay>();
		Uni_Service service = Make("_service", null, Vector3.zero).AddComponent<Uni_Service>();

		GameObject menu_go = Make("__MENU", null, Vector3.zero);
		MENU menu = menu_go.AddComponent<MENU>();
		GameObject menu_player = Make("menu_player", menu_go, new Vector3(-0.5f, 0f, -5.5f));
		Make("character", menu_player, Vector3.zero).AddComponent<MeshRenderer>();
		GameObject main_menu = Make("main_menu", menu_go, Vector3.zero);
		GameObject game_over = Make("game_over", menu_go, Vector3.zero);
		GameObject skins = Make("skins", menu_go, Vector3.zero);
		GameObject noads = Make("noads_popup", menu_go, Vector3.zero);
		// Slides along the view ray to y 6.43, so the header keeps its screen spot at that height.
		GameObject header = Place("header", menu_go, On_Y(Seen(0f, 4.3f, 30f, menu_y), 6.43f));
		TextMesh best_text = Text("best", header, view * new Vector3(-1.2f, 0f, 0f), "0");
		TextMesh crystalls = Text("crystalls", header, view * new Vector3(1.2f, 0f, 0f), "0");

		GameObject title = Place("title", main_menu, On_Y(Seen(0f, 3.2f, 30f, menu_y), 4.59f));
		Button("achiv", title, Seen(-1.2f, 3.2f, 30f, menu_y), true);
		Button("leader", title, Seen(1.2f, 3.2f, 30f, menu_y), true);
		GameObject sound = Button("sound", main_menu, On_X(Seen(-1f, 1.8f, 30f, menu_y), -4.1f), true);
		GameObject twitter = Button("twitter", main_menu, On_X(Seen(1f, 1.8f, 30f, menu_y), -1.48f), true);
		GameObject skins_a = Button("skins_a", main_menu, On_X(Seen(-1f, 0.4f, 30f, menu_y), -4.1f), true);
		GameObject rate = Button("rate us", main_menu, On_X(Seen(1f, 0.4f, 30f, menu_y), -1.48f), true);
		GameObject bottom = Place("bottom", main_menu, On_Y(Seen(0f, -1f, 30f, menu_y), 0f));
		Button("play", bottom, Seen(0f, -1f, 30f, menu_y), true);
		Button("fblike", bottom, Seen(-1.6f, -2.4f, 30f, menu_y), true);
		Button("no ads", bottom, Seen(1.6f, -2.4f, 30f, menu_y), false);

		Button("close_noads", noads, Seen(0f, 2.2f, 15f, menu_y), false);
		Button("buy", noads, Seen(-1f, 0.7f, 15f, menu_y), false);
		Button("restore", noads, Seen(1f, 0.7f, 15f, menu_y), false);
		noads.SetActive(false);

		GameObject over_left = Place("over_left", game_over, new Vector3(-3.98f, 2.76f, -6.62f));
		Button("home", over_left, Seen(-1.2f, -2f, 30f, over_y), true);
		GameObject over_right = Place("over_right", game_over, new Vector3(-1.62f, 2.76f, -8.98f));
		Button("replay", over_right, Seen(1.2f, -2f, 30f, over_y), true);
		GameObject over_bottom = Place("over_bottom", game_over, On_Y(Seen(0f, -3.5f, 30f, over_y), 0.5f));
		Button("skins_b", over_bottom, Seen(-1.8f, -3.5f, 30f, over_y), true);
		Button("fb", over_bottom, Seen(0f, -3.5f, 30f, over_y), true);
		GameObject gift_panel = Place("gift_panel", game_over, Seen(1.8f, -3.5f, 30f, over_y));
		// This button must stay oval, because Gift_Manager below takes its "circle" child.
		GameObject gift_button = Button("gift", gift_panel, gift_panel.transform.position, true);
		GameObject over_score = Place("over_score", game_over, On_Y(Seen(0f, 2.4f, 30f, over_y), 6.45f));
		TextMesh over_score_text = Text("game_over_score", over_score, Vector3.zero, "0");
		GameObject over_crystall = Place("over_crystall", game_over, crystall_point);
		Sprite_Of(over_crystall, "crystall");
		game_over.SetActive(false);

		GameObject gift_go = Make("Gift_Manager", menu_go, Vector3.zero);
		Gift_Manager gift = gift_go.AddComponent<Gift_Manager>();
		gift.col = gift_button.GetComponent<Collider>();
		gift.oval_sprite = gift_button.transform.FindChild("circle").gameObject;
		gift.gift_video = Make("gift_video", gift_button, Vector3.zero);
		gift.gift_skin = Make("gift_skin", gift_button, Vector3.zero);
		gift.gift_crystall = Make("gift_crystall", gift_button, Vector3.zero);
		gift.crystall_gift_anim = Anim(gift.gift_crystall, "gift_crystall_anim", "gift_crystall_inactive", "gift_crystall_blow");
		gift.free_text = Text("free", gift.gift_crystall, new Vector3(0f, -0.7f, 0f), "FREE").gameObject;
		gift.timer_text = Text("timer", gift.gift_crystall, new Vector3(0f, -0.7f, 0f), "00:00");
		gift.blow_particle = Particles(Make("blow", gift_button, Vector3.zero));
		gift.gift_skin.SetActive(false);
		gift.gift_crystall.SetActive(false);
		gift.crystall_video_anim = Anim(Make("gift_reward", gift_panel, new Vector3(0f, 1f, 0f)), "video_gift_anim");
		gift.crys_text = Text("reward", gift.crystall_video_anim.gameObject, Vector3.zero, "+0");
		gift.crystall_video_anim.gameObject.SetActive(false);
		gift.current_gift = 2;
		gift.g_manager = manager;
		gift.menu = menu;
		gift._camera_tr = rig.transform;
		gift.character = menu_player;

		GameObject skins_right = Place("skins_right", skins, right_point);
		Button("close_skins", skins_right, Seen(2f, 3f, 30f, skins_y), false);
		GameObject skins_list = Place("skins_list", skins, On_Y(Seen(0f, 0f, 30f, skins_y), 0f));
		GameObject skins_left = Place("skins_left", skins, left_point);
		// Text takes a local position, so the parent's world position is subtracted.
		Text("price", skins_left, Seen(-1.5f, 3f, 30f, skins_y) - left_point, "50 - 200");
		string[] skin_names = { "sk1", "sk2", "sk3", "sk4", "sk5" };
		int[] prices = { 50, 0, 100, 150, 200 };
		List<Skin_Item> skin_items = new List<Skin_Item>();
		for (int i = 0; i < skin_names.Length; i++)
		{
			// The five items are 1.1 apart on screen, from x -2.2 to 2.2.
			GameObject item = Place(skin_names[i], skins_list, Seen(-2.2f + 1.1f * i, 1f, 30f, skins_y));
			// The UI Button makes these count as buttons and be clicked through onClick, with no
			// layer-5 collider.
			item.AddComponent<UnityEngine.UI.Button>();
			skin_items.Add(Skin(item, skin_names[i], prices[i]));
		}
		Skin_Item ska = Skin(Button("skin_arm", skins_list, Seen(-1.2f, -1.5f, 30f, skins_y), false), "ska", 0);
		Skin_Item skb = Skin(Button("skin_appsolute", skins_list, Seen(1.2f, -1.5f, 30f, skins_y), false), "skb", 0);
		skin_items.Add(ska);
		skin_items.Add(skb);
		gift.skins = skin_items.ToArray();

		multi_res_anchors anchors = Make("anchors", menu_go, Vector3.zero).AddComponent<multi_res_anchors>();
		anchors.left_p_1 = Make("skins_left_point", menu_go, left_point).transform;
		anchors.right_p_1 = Make("skins_right_point", menu_go, right_point).transform;
		anchors.right_p_2 = Make("crystall_point", menu_go, crystall_point).transform;
		anchors.in_game_crystall = in_game_crystall.transform;

		menu.g_manager = manager;
		menu.gift = gift;
		menu._service = service;
		menu._camera_tr = rig.transform;
		menu.player = menu_player;
		menu.fade = fade.GetComponent<Animation>();
		menu.splash = splash;
		menu.main_menu = main_menu;
		menu.main_menu_items = new Transform[] { title.transform, sound.transform, twitter.transform, skins_a.transform, rate.transform, bottom.transform };
		menu.skins = skins;
		menu.skins_items = new Transform[] { skins_right.transform, skins_list.transform, skins_left.transform };
		menu.game_over = game_over;
		menu.game_over_items = new Transform[] { over_left.transform, over_right.transform, over_bottom.transform, gift_panel.transform, over_score.transform, over_crystall.transform };
		menu.header = header.transform;
		menu.skins_left_point = anchors.left_p_1;
		menu.skins_right_point = anchors.right_p_1;
		menu.crystall_point = anchors.right_p_2;
		menu.noads_popup = noads;
		menu.sound_rend = sound.GetComponent<SpriteRenderer>();
		menu.sound_on = Icon("sound_on");
		menu.sound_off = Icon("sound_off");
		menu.twit_share_rend = twitter.GetComponent<SpriteRenderer>();
		menu.twit_icon = Icon("twitter_icon");
		menu.twit_share_rend.sprite = menu.twit_icon;
		menu.share_icon = Icon("share_icon");
		menu.sk_arm = ska;
		menu.sk_ketch = skb;

		manager.player = player;
		manager.color_manager = colors;
		manager.mus_control = music;
		manager._service = service;
		manager.cam_parent = rig.transform;
		manager.menu = menu;
		manager.gift = gift;
		manager.score_ui = score_ui.transform;
		manager.fade = fade;
		manager.fog = fog;
		manager.gradient = gradient;
		manager.tutor = Host.Make_Prefab(tutor);
		manager.speed = 5;
		manager.score_text = score_text;
		manager.score_text_gameover = over_score_text;
		manager.best_text = best_text;
		manager.crystall_texts = new TextMesh[] { crystalls, in_game_crystalls };
		manager.in_game_crystall_anim = Anim(in_game_crystall, "crystall_add");
		manager.platform_cubes = cubes;
		// There is one flag per cube, in the same order as platform_cubes.
		manager.platform_status = new bool[12];
		manager.platform_status[6] = true;
		manager.Mover_left = mover_left;
		manager.Mover_right = mover_right;
		manager.gener_right_point = gener_right;
		manager.gener_left_point = gener_left;
		manager.parent = rig;
		manager.destroyer = destroyer;
		// The first angle equals the rig's starting rotation. The second mirrors its yaw.
		manager.turn_angles = new Vector3[] { new Vector3(32f, 45f, 0f), new Vector3(32f, -45f, 0f) };
		manager.obstacle_prefs = obstacles;
		manager.obs_width = widths;
		manager.obs_lenght = lengths;
		manager.boosters = new GameObject[]
		{
			Booster_Prefab("bomb", Boost_Type.bomb, 8f, Host.Make_Prefab(bomb)),
			Booster_Prefab("wall", Boost_Type.wall, 5f, Host.Make_Prefab(wall)),
			Booster_Prefab("god", Boost_Type.god, 6f, null),
		};
	}

	static GameObject Make(string name, GameObject parent, Vector3 local_position)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			// localPosition is set after parenting, so the argument is always local to the parent.
			go.transform.SetParent(parent.transform);
		}
		go.transform.localPosition = local_position;
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	static GameObject Place(string name, GameObject parent, Vector3 world_position)
	{
		GameObject go = Make(name, parent, Vector3.zero);
		// Set after parenting, so the object lands at this world point under any parent.
		go.transform.position = world_position;
		return go;
	}

	// The world point shown at (sx, sy) on the menu screen, depth in front of the camera, while the rig is at height cam_y.
	static Vector3 Seen(float sx, float sy, float depth, float cam_y)
	{
		// The rig is at (0, cam_y, -5) with the camera 40 back, so the view depth d is rig-local z
		// d - 40. For example, depth 30 gives local z -10 before rotating by view.
		return new Vector3(0f, cam_y, -5f) + view * new Vector3(sx, sy, depth - 40f);
	}

	// Slides p along the view ray (so it stays at the same screen point) to the given x or y.
	static Vector3 On_X(Vector3 p, float x)
	{
		// This divides by forward.x and forward.y. Both are nonzero for a 45° yaw and a 32° pitch,
		// where forward.y is about -0.53.
		return p + forward * ((x - p.x) / forward.x);
	}

	static Vector3 On_Y(Vector3 p, float y)
	{
		return p + forward * ((y - p.y) / forward.y);
	}

	static GameObject Button(string name, GameObject parent, Vector3 world_position, bool oval)
	{
		GameObject go = Place(name, parent, world_position);
		// This is a 0.8 cube on layer 5 and not a trigger, so Is_Button accepts it.
		Box(go, 5, Vector3.zero, new Vector3(0.8f, 0.8f, 0.8f), false);
		go.tag = oval ? "oval_button" : "rect_button";
		Sprite_Of(go, name);
		if (oval)
		{
			Sprite_Of(Make("circle", go, Vector3.zero), "circle");
		}
		return go;
	}

	static BoxCollider Box(GameObject go, int layer, Vector3 center, Vector3 size, bool trigger)
	{
		go.layer = layer;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	static Rigidbody Body(GameObject go, bool kinematic)
	{
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.isKinematic = kinematic;
		return body;
	}

	static SpriteRenderer Sprite_Of(GameObject go, string sprite_name)
	{
		SpriteRenderer rend = go.AddComponent<SpriteRenderer>();
		rend.sprite = Icon(sprite_name);
		return rend;
	}

	static Sprite Icon(string name)
	{
		return Sprite.Create(name, new Vector2(2f, 2f));
	}

	static TextMesh Text(string name, GameObject parent, Vector3 local_position, string text)
	{
		GameObject go = Make(name, parent, local_position);
		go.AddComponent<MeshRenderer>();
		TextMesh mesh = go.AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	// Unity gives every particle system its renderer; the stand-in's needs one added.
	static ParticleSystem Particles(GameObject go)
	{
		go.AddComponent<MeshRenderer>();
		return go.AddComponent<ParticleSystem>();
	}

	static AnimationClip Clip(string name)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.legacy = true;
		return clip;
	}

	// Clips without curves; the first is the default clip.
	static Animation Anim(GameObject go, params string[] clip_names)
	{
		Animation anim = go.AddComponent<Animation>();
		foreach (string clip_name in clip_names)
		{
			AnimationClip clip = Clip(clip_name);
			anim.AddClip(clip, clip_name);
			if (anim.clip == null)
			{
				anim.clip = clip;
			}
		}
		return anim;
	}

	static AudioClip Sound(string name, float seconds = 1f)
	{
		// At 1000 samples per second on one channel, length in seconds equals samples / 1000. For
		// example, a 60 s clip is 60000 samples.
		return AudioClip.Create(name, (int)(seconds * 1000f), 1, 1000, false);
	}

	static AudioSource Source(GameObject go, string clip_name)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = Sound(clip_name);
		return source;
	}

	static Color[] Palette(params int[] rgb)
	{
		Color[] colors = new Color[rgb.Length];
		for (int i = 0; i < rgb.Length; i++)
		{
			// Each int is 0xRRGGBB and alpha stays 1. For example, 0x80FF00 gives (0.502, 1, 0).
			colors[i] = new Color((rgb[i] >> 16 & 255) / 255f, (rgb[i] >> 8 & 255) / 255f, (rgb[i] & 255) / 255f);
		}
		return colors;
	}

	static GameObject Booster_Prefab(string name, Boost_Type type, float time, GameObject spawn)
	{
		GameObject go = Make(name, null, Vector3.zero);
		// This is a 0.8 × 0.8 trigger centred in its cell on layer 10, matching the obstacle box's
		// corner offset.
		Box(go, 10, new Vector3(0.5f, 1f, -0.5f), new Vector3(0.8f, 1f, 0.8f), true);
		Body(go, true);
		Booster booster = go.AddComponent<Booster>();
		booster.b_type = type;
		booster.time = time;
		booster.spawn = spawn;
		booster.a_source = Source(go, name);
		bool crystall = type == Boost_Type.crystall;
		// The children differ by type, but particles always go on the child named "psys". The aura
		// animation goes on "glow" for the crystal and on "aura" for the others.
		GameObject first = Make(crystall ? "crystall" : "container", go, Vector3.zero);
		GameObject second = Make(crystall ? "glow" : "psys", go, Vector3.zero);
		GameObject third = Make(crystall ? "psys" : "aura", go, Vector3.zero);
		booster.psys = Particles(crystall ? third : second);
		booster.anim_container = Anim(first, "booster_hide");
		booster.anim_aura = Anim(crystall ? second : third, "booster_aura_anim");
		return Host.Make_Prefab(go);
	}

	static Skin_Item Skin(GameObject go, string skin, int price)
	{
		Skin_Item item = go.AddComponent<Skin_Item>();
		item._name = skin;
		item.price = price;
		item.skin_rend = Sprite_Of(Make("skin", go, Vector3.zero), skin).gameObject;
		item.box_container = Sprite_Of(Make("box", go, Vector3.zero), "box").gameObject;
		// A price of 0 shows "free".
		item.additional_things = new GameObject[] { Text(skin + "_price", go, new Vector3(0f, -0.6f, 0f), price > 0 ? price.ToString() : "free").gameObject };
		Source(go, "select");
		GameObject prefab = Make(skin, null, Vector3.zero);
		Body(prefab, true);
		Animation turns = prefab.AddComponent<Animation>();
		foreach (string turn in new string[] { "-1", "-2" })
		{
			AnimationClip clip = Clip(skin + turn);
			clip.SetCurve("", typeof(Transform), "localPosition.y", AnimationCurve.Linear(0f, 0f, 0.3f, 0f));
			turns.AddClip(clip, clip.name);
		}
		item.prefab = Host.Make_Prefab(prefab);
		return item;
	}
}
