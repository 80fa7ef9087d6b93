// The start: loads the game the way the player's device does and takes the player's input as commands from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	const string usage = "commands: wait SECONDS | tap | click NAME | key escape | show";

	public static void Main()
	{
		Host.prefs_path = "prefs.txt";
		Start();
		string line;
		// Stops at the end of input, where ReadLine gives null, or as soon as the game has quit.
		while (!Host.has_quit && (line = Console.ReadLine()) != null)
		{
			Run_Command(line.Trim());
		}
	}

	// What the device does at launch: the ad server's scene settings, the scenes by build index, then scene 0.
	public static void Start()
	{
		if (!Together.TGSDK.reward_scenes.Contains("YOUR_TGSDK_AD_SCENE_ID"))
		{
			Together.TGSDK.reward_scenes.Add("YOUR_TGSDK_AD_SCENE_ID");
		}
		Scene_Builder.Register();
		Host.Load_Scene(0);
	}

	public static void Run_Command(string line)
	{
		// A count of 2 keeps everything after the first space as the argument, so names with
		// spaces such as "rate us" reach Click whole.
		string[] parts = line.Split(' ', 2);
		string argument = parts.Length > 1 ? parts[1].Trim() : "";
		switch (parts[0])
		{
			case "":
				break;
			case "wait":
				float seconds;
				// The invariant culture makes "0.5" parse the same on every system locale. Text
				// that does not parse prints the usage.
				if (float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				{
					Host.Run_Seconds(seconds);
				}
				else
				{
					Console.WriteLine(usage);
				}
				break;
			case "tap":
				Tap(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
				break;
			case "click":
				Click(argument);
				break;
			case "key":
				if (argument == "escape")
				{
					Host.Press_Key(KeyCode.Escape);
					Host.Run_Frame();
				}
				else
				{
					Console.WriteLine(usage);
				}
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine(usage);
				break;
		}
	}

	/// <summary>
	/// Press and release each get their own frame, with one more frame after the release.
	/// </summary>
	static void Tap(Vector3 screen_point)
	{
		Host.Press(screen_point);
		Host.Run_Frame();
		Host.Release(screen_point);
		Host.Run_Frame();
	}

	/// <summary>
	/// Gives the first active object with this name, skipping inactive ones with the same name.
	/// Gives null when there is none.
	/// </summary>
	static GameObject Find_Active(string name)
	{
		foreach (GameObject go in Host.Scene_Objects())
		{
			if (go.name == name && go.activeInHierarchy)
			{
				return go;
			}
		}
		return null;
	}

	// Where the player sees the object on the screen (its collider's centre if it has one); null when off the screen.
	static Vector3? Screen_Point(GameObject go)
	{
		BoxCollider box = go.GetComponent<BoxCollider>();
		Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position + (box == null ? Vector3.zero : box.center));
		if (p.x < 0f || p.x > Screen.width || p.y < 0f || p.y > Screen.height)
		{
			return null;
		}
		return new Vector3(p.x, p.y, 0f);
	}

	static bool Is_Button(GameObject go)
	{
		Collider col = go.GetComponent<Collider>();
		// A layer-5 object counts as a button only while its collider is enabled. An object with a
		// UI Button counts even without a collider.
		return (go.layer == 5 && col != null && col.enabled) || go.GetComponent<UnityEngine.UI.Button>() != null;
	}

	static void Click(string name)
	{
		GameObject go = Find_Active(name);
		Vector3? screen_point = go == null ? null : Screen_Point(go);
		if (go == null || !Is_Button(go))
		{
			Console.WriteLine("no active button named " + name);
		}
		else if (screen_point == null)
		{
			Console.WriteLine(name + " is off the screen");
		}
		else if (go.GetComponent<UnityEngine.UI.Button>() != null)
		{
			go.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		}
		else
		{
			Tap(screen_point.Value);
		}
	}

	static void Show()
	{
		List<string> buttons = new List<string>();
		int obstacles = 0;
		foreach (GameObject go in Host.Scene_Objects())
		{
			// Obstacles are counted before the active check, so inactive ones count too.
			if (go.GetComponent<Obstacle>() != null)
			{
				obstacles++;
			}
			if (!go.activeInHierarchy)
			{
				continue;
			}
			TextMesh text = go.GetComponent<TextMesh>();
			if (text != null)
			{
				Console.WriteLine(go.name + ": " + text.text);
			}
			if (Is_Button(go) && Screen_Point(go) != null)
			{
				buttons.Add(go.name + Sprite_Name(go));
			}
		}
		// Needs an active _PLAYER in the scene. Without one, this line throws.
		Vector3 p = GameObject.Find("_PLAYER").transform.position;
		Console.WriteLine("buttons: " + string.Join(", ", buttons));
		Console.WriteLine("obstacles: " + obstacles);
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "player: ({0:0.00}, {1:0.00}, {2:0.00})", p.x, p.y, p.z));
		Console.WriteLine("fps: " + string.Join(" ", Host.gui_labels));
	}

	static string Sprite_Name(GameObject go)
	{
		SpriteRenderer rend = go.GetComponent<SpriteRenderer>();
		// Oval buttons carry their sprite on the "circle" child. The result is empty when neither
		// has a sprite.
		Transform circle = go.transform.FindChild("circle");
		if (rend == null && circle != null)
		{
			rend = circle.GetComponent<SpriteRenderer>();
		}
		return rend == null || rend.sprite == null ? "" : " (" + rend.sprite.name + ")";
	}
}
