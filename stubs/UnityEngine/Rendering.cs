// Stand-in for the Unity engine (UnityEngine): renderers, materials, sprites, text, the orthographic camera and GUI labels, kept as state; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public Color GetColor(string property)
		{
			return colors.TryGetValue(property, out Color c) ? c : Color.white;
		}

		public void SetColor(string property, Color c)
		{
			colors[property] = c;
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}
	}

	public class Renderer : Component
	{
		Material shared;
		bool own_copy;
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;

		public Material sharedMaterial
		{
			get { return shared; }
			set
			{
				shared = value;
				own_copy = false;
			}
		}

		/// <summary>
		/// The renderer's own copy of its shared material, made on first use.
		/// </summary>
		public Material material
		{
			get
			{
				if (!own_copy)
				{
					shared = shared == null ? new Material() : new Material(shared);
					own_copy = true;
				}
				return shared;
			}
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Sprite : Object
	{
		public Bounds bounds;

		public static Sprite Create(string name, Vector2 size)
		{
			return new Sprite { name = name, bounds = new Bounds(Vector3.zero, size) };
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	/// <summary>
	/// An orthographic camera: the screen maps onto a rectangle twice orthographicSize high,
	/// centred on the camera and facing along its forward.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Color backgroundColor;

		public static Camera main
		{
			get
			{
				foreach (Camera c in Scene.Live<Camera>())
				{
					if (c.enabled && c.CompareTag("MainCamera"))
					{
						return c;
					}
				}
				return null;
			}
		}

		float Pixels_Per_Unit { get { return Screen.height / 2f / orthographicSize; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Transform t = transform;
			return t.position + t.right * ((p.x - Screen.width / 2f) / Pixels_Per_Unit) + t.up * ((p.y - Screen.height / 2f) / Pixels_Per_Unit) + t.forward * p.z;
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Transform t = transform;
			Vector3 d = p - t.position;
			return new Vector3(Screen.width / 2f + Vector3.Dot(d, t.right) * Pixels_Per_Unit, Screen.height / 2f + Vector3.Dot(d, t.up) * Pixels_Per_Unit, Vector3.Dot(d, t.forward));
		}
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		/// <summary>
		/// Keeps the label for the host, which prints the labels of the last frame.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style)
		{
			Host.gui_labels.Add(text);
		}
	}
}
