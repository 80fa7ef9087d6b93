// Stand-in for the iTween tween library: a small working replacement, written from its callers in src/.
// Each call adds an iTween_Runner to the target; it runs on scaled time from the next frame and ends exactly on its end value.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class iTween
{
	public enum EaseType
	{
		linear,
		easeInOutCubic,
		easeOutExpo,
		easeOutCubic
	}

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		string on_update = args["onupdate"] as string;
		iTween_Runner runner = Add_Runner(target, iTween_Runner.Tween_Kind.Value, "value:" + on_update, args);
		if (runner == null)
		{
			return;
		}
		runner.on_update = on_update;
		if (args["from"] is Color)
		{
			runner.is_color = true;
			runner.from_color = (Color)args["from"];
			runner.to_color = (Color)args["to"];
		}
		else
		{
			runner.from_value = Convert.ToSingle(args["from"]);
			runner.to_value = Convert.ToSingle(args["to"]);
		}
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween_Runner runner = Add_Runner(target, iTween_Runner.Tween_Kind.Move, "move", args);
		if (runner != null)
		{
			Read_Axes(runner, args, "position");
		}
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		iTween_Runner runner = Add_Runner(target, iTween_Runner.Tween_Kind.Rotate, "rotate", args);
		if (runner != null)
		{
			Read_Axes(runner, args, "rotation");
		}
	}

	public static void ColorTo(GameObject target, Color color, float time)
	{
		iTween_Runner runner = Add_Runner(target, iTween_Runner.Tween_Kind.Color, "color", Hash("time", time));
		if (runner != null)
		{
			runner.to_color = color;
		}
	}

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		iTween_Runner runner = Add_Runner(target, iTween_Runner.Tween_Kind.Shake, "shake", args);
		if (runner != null && args.ContainsKey("amount"))
		{
			runner.amount = (Vector3)args["amount"];
		}
	}

	public static void Stop()
	{
		foreach (iTween_Runner runner in new List<iTween_Runner>(iTween_Runner.runners))
		{
			runner.Finish();
		}
		iTween_Runner.runners.Clear();
	}

	static iTween_Runner Add_Runner(GameObject target, iTween_Runner.Tween_Kind kind, string key, Hashtable args)
	{
		if (target == null)
		{
			return null;
		}
		iTween_Runner.runners.RemoveAll(r => r == null || r.done);
		foreach (iTween_Runner old in iTween_Runner.runners.FindAll(r => r.target == target && r.key == key))
		{
			old.Finish();
		}
		iTween_Runner runner = target.AddComponent<iTween_Runner>();
		runner.target = target;
		runner.added_frame = Host.frame_count;
		runner.kind = kind;
		runner.key = key;
		runner.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		runner.ease = Read_Ease(args["easetype"]);
		runner.is_local = args.ContainsKey("islocal") && Convert.ToBoolean(args["islocal"]);
		iTween_Runner.runners.Add(runner);
		return runner;
	}

	static EaseType Read_Ease(object value)
	{
		if (value is EaseType)
		{
			return (EaseType)value;
		}
		if (value is string)
		{
			return (EaseType)Enum.Parse(typeof(EaseType), (string)value);
		}
		return EaseType.easeOutExpo;
	}

	static void Read_Axes(iTween_Runner runner, Hashtable args, string vector_key)
	{
		if (args.ContainsKey(vector_key))
		{
			runner.end_values = (Vector3)args[vector_key];
			runner.set_x = runner.set_y = runner.set_z = true;
			return;
		}
		Vector3 values = Vector3.zero;
		runner.set_x = args.ContainsKey("x");
		runner.set_y = args.ContainsKey("y");
		runner.set_z = args.ContainsKey("z");
		if (runner.set_x)
		{
			values.x = Convert.ToSingle(args["x"]);
		}
		if (runner.set_y)
		{
			values.y = Convert.ToSingle(args["y"]);
		}
		if (runner.set_z)
		{
			values.z = Convert.ToSingle(args["z"]);
		}
		runner.end_values = values;
	}

	public static float Ease(EaseType ease, float t)
	{
		switch (ease)
		{
			case EaseType.linear:
				return t;
			case EaseType.easeInOutCubic:
				return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(2f - 2f * t, 3) / 2f;
			case EaseType.easeOutCubic:
				return 1f - (float)Math.Pow(1f - t, 3);
			default:
				return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10f * t);
		}
	}
}

public class iTween_Runner : MonoBehaviour
{
	public enum Tween_Kind
	{
		Value,
		Move,
		Rotate,
		Color,
		Shake
	}

	public static List<iTween_Runner> runners = new List<iTween_Runner>();

	public GameObject target;
	public Tween_Kind kind;
	public string key;
	public float time;
	public iTween.EaseType ease;
	public bool is_local;
	public string on_update;
	public bool is_color;
	public float from_value;
	public float to_value;
	public Color from_color;
	public Color to_color;
	public Vector3 end_values;
	public bool set_x;
	public bool set_y;
	public bool set_z;
	public Vector3 amount;
	public bool done;
	public int added_frame;

	bool has_begun;
	float elapsed;
	Vector3 start_vector;
	Vector3 end_vector;
	SpriteRenderer sprite_renderer;
	Renderer mesh_renderer;

	void Update()
	{
		if (done || Host.frame_count == added_frame)
		{
			return;
		}
		if (!has_begun)
		{
			has_begun = true;
			Begin();
		}
		elapsed += Time.deltaTime;
		bool last = time <= 0f || elapsed >= time - 0.0001f;
		Apply(last ? 1f : iTween.Ease(ease, elapsed / time), last);
		if (last)
		{
			Finish();
		}
	}

	public void Finish()
	{
		done = true;
		runners.Remove(this);
		if (this != null)
		{
			Destroy(this);
		}
	}

	void Begin()
	{
		Transform tr = transform;
		if (kind == Tween_Kind.Move || kind == Tween_Kind.Shake)
		{
			start_vector = is_local ? tr.localPosition : tr.position;
		}
		else if (kind == Tween_Kind.Rotate)
		{
			start_vector = is_local ? tr.localEulerAngles : tr.eulerAngles;
		}
		else if (kind == Tween_Kind.Color)
		{
			sprite_renderer = GetComponent<SpriteRenderer>();
			mesh_renderer = GetComponent<Renderer>();
			if (sprite_renderer != null)
			{
				from_color = sprite_renderer.color;
			}
			else if (mesh_renderer != null)
			{
				from_color = mesh_renderer.material.color;
			}
		}
		end_vector = new Vector3(set_x ? end_values.x : start_vector.x, set_y ? end_values.y : start_vector.y, set_z ? end_values.z : start_vector.z);
	}

	void Apply(float e, bool last)
	{
		switch (kind)
		{
			case Tween_Kind.Value:
				if (is_color)
				{
					target.SendMessage(on_update, last ? to_color : Color.Lerp(from_color, to_color, e));
				}
				else
				{
					target.SendMessage(on_update, last ? to_value : from_value + (to_value - from_value) * e);
				}
				break;
			case Tween_Kind.Move:
				Set_Position(last ? end_vector : Lerp(start_vector, end_vector, e));
				break;
			case Tween_Kind.Rotate:
				Vector3 turn = new Vector3(Short_Turn(start_vector.x, end_vector.x), Short_Turn(start_vector.y, end_vector.y), Short_Turn(start_vector.z, end_vector.z));
				Vector3 angles = last ? end_vector : Lerp(start_vector, start_vector + turn, e);
				if (is_local)
				{
					transform.localEulerAngles = angles;
				}
				else
				{
					transform.eulerAngles = angles;
				}
				break;
			case Tween_Kind.Color:
				Color color = last ? to_color : Color.Lerp(from_color, to_color, e);
				if (sprite_renderer != null)
				{
					sprite_renderer.color = color;
				}
				else if (mesh_renderer != null)
				{
					mesh_renderer.material.color = color;
				}
				break;
			case Tween_Kind.Shake:
				float fade = 1f - elapsed / time;
				Vector3 offset = new Vector3(UnityEngine.Random.Range(-amount.x, amount.x), UnityEngine.Random.Range(-amount.y, amount.y), UnityEngine.Random.Range(-amount.z, amount.z));
				Set_Position(last ? start_vector : start_vector + offset * fade);
				break;
		}
	}

	void Set_Position(Vector3 position)
	{
		if (is_local)
		{
			transform.localPosition = position;
		}
		else
		{
			transform.position = position;
		}
	}

	static Vector3 Lerp(Vector3 a, Vector3 b, float e)
	{
		return a + (b - a) * e;
	}

	static float Short_Turn(float from, float to)
	{
		float turn = ((to - from) % 360f + 360f) % 360f;
		return turn > 180f ? turn - 360f : turn;
	}
}
