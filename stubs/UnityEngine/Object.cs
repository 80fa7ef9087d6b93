// Stand-in for the Unity engine (UnityEngine): the object model, GameObjects, components and MonoBehaviour messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string own_name = "";
		internal bool is_destroyed;

		public virtual string name
		{
			get { return own_name; }
			set { own_name = value; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool a_null = ReferenceEquals(a, null) || a.is_destroyed;
			bool b_null = ReferenceEquals(b, null) || b.is_destroyed;
			if (a_null || b_null)
			{
				return a_null && b_null;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		/// <summary>
		/// This compares references only, so a destroyed object's Equals(null) is false here.
		/// Unity's Equals treats a destroyed object as equal to null, as its == does.
		/// </summary>
		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public static Object Instantiate(Object original)
		{
			return Scene.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Scene.Clone(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Scene.Clone(original, null, null);
		}

		public static void Destroy(Object obj)
		{
			Scene.Destroy_Later(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			Scene.Destroy_Later(obj, t);
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active_self = true;
		internal bool is_prefab;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			Add(new Transform());
			Scene.Register(this);
		}

		internal GameObject(string name, bool registered)
		{
			this.name = name;
		}

		internal T Add<T>(T c) where T : Component
		{
			c.game_object = this;
			components.Add(c);
			return c;
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active_self; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent_tr)
				{
					if (!t.gameObject.active_self)
					{
						return false;
					}
				}
				return true;
			}
		}

		internal bool In_Prefab
		{
			get
			{
				Transform t = transform;
				while (t.parent_tr != null)
				{
					t = t.parent_tr;
				}
				return t.gameObject.is_prefab;
			}
		}

		/// <summary>
		/// Active, in the running scene and not destroyed: what gets messages, physics and Find.
		/// </summary>
		internal bool Is_Live
		{
			get { return !is_destroyed && activeInHierarchy && !In_Prefab; }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = Add(new T());
			if (c is MonoBehaviour b)
			{
				Scene.Behaviour_Added(b);
			}
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
			{
				if (c is T t && !c.is_destroyed)
				{
					return t;
				}
			}
			return null;
		}

		/// <summary>
		/// This stub compares strings directly and accepts any tag. Unity reports an error when the
		/// tag is not defined in its tag list.
		/// </summary>
		public bool CompareTag(string t)
		{
			return tag == t;
		}

		public void SetActive(bool value)
		{
			if (value == active_self)
			{
				return;
			}
			List<GameObject> before = Scene.Live_Subtree(this);
			active_self = value;
			List<GameObject> after = Scene.Live_Subtree(this);
			if (value)
			{
				Scene.Activated(after);
			}
			else
			{
				Scene.Deactivated(before);
			}
		}

		/// <summary>
		/// A message that no script handles is skipped silently here. Unity's SendMessage requires
		/// a receiver by default and logs an error when none is found.
		/// </summary>
		public void SendMessage(string method_name, object value)
		{
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour && !c.is_destroyed)
				{
					Messages.Call(c, method_name, value);
				}
			}
		}

		/// <summary>
		/// Only whole names are compared here. Unity's Find treats a name containing '/' as a path
		/// through the hierarchy, so "A/B" finds nothing in this stub.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Scene.objects)
			{
				if (go.name == name && go.Is_Live)
				{
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject game_object;

		public GameObject gameObject { get { return game_object; } }
		public Transform transform { get { return game_object.transform; } }

		public override string name
		{
			get { return game_object.name; }
			set { game_object.name = value; }
		}

		public string tag
		{
			get { return game_object.tag; }
			set { game_object.tag = value; }
		}

		public bool CompareTag(string t)
		{
			return game_object.tag == t;
		}

		public T GetComponent<T>() where T : class
		{
			return game_object.GetComponent<T>();
		}

		/// <summary>
		/// The object's own component is returned here even when the object is inactive. Unity
		/// returns only components on active objects. Children are searched only while their
		/// activeSelf is true.
		/// </summary>
		public T GetComponentInChildren<T>() where T : class
		{
			T own = game_object.GetComponent<T>();
			if (own != null)
			{
				return own;
			}
			foreach (Transform child in transform.children)
			{
				if (child.gameObject.active_self)
				{
					T found = child.GetComponentInChildren<T>();
					if (found != null)
					{
						return found;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Copies this component's state from the original when Instantiate clones its object;
		/// map turns references into the original hierarchy into references to the clone.
		/// </summary>
		internal virtual void Copy_From(Component original, Dictionary<Object, Object> map)
		{
			for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					f.SetValue(this, Scene.Remap(f.GetValue(original), map));
				}
			}
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal string method_name;
		internal float wake_time;
		internal int last_step_frame;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Scene.Start_Coroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string method_name)
		{
			return StartCoroutine(method_name, null);
		}

		public Coroutine StartCoroutine(string method_name, object value)
		{
			MethodInfo m = Messages.Find(GetType(), method_name);
			if (m == null)
			{
				Debug.Log("Coroutine '" + method_name + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 1 ? new object[] { value } : new object[0];
			return Scene.Start_Coroutine(this, (IEnumerator)m.Invoke(this, args), method_name);
		}

		public void StopCoroutine(string method_name)
		{
			foreach (Coroutine c in Scene.coroutines)
			{
				if (c.owner == this && c.method_name == method_name)
				{
					c.done = true;
				}
			}
		}

		/// <summary>
		/// Copies the fields Unity serializes (public or [SerializeField]); the others keep the
		/// values the new instance's own initializers gave them.
		/// </summary>
		internal override void Copy_From(Component original, Dictionary<Object, Object> map)
		{
			for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
					{
						f.SetValue(this, Scene.Remap(f.GetValue(original), map));
					}
				}
			}
			enabled = ((MonoBehaviour)original).enabled;
		}
	}

	/// <summary>
	/// Finds and calls the messages a script declares, private ones too, by name.
	/// </summary>
	internal static class Messages
	{
		static Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Find(Type type, string method_name)
		{
			if (cache.TryGetValue((type, method_name), out MethodInfo found))
			{
				return found;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == method_name && m.GetParameters().Length <= 1)
					{
						found = m;
						break;
					}
				}
				if (found != null)
				{
					break;
				}
			}
			cache[(type, method_name)] = found;
			return found;
		}

		internal static bool Has(Component c, string method_name)
		{
			return Find(c.GetType(), method_name) != null;
		}

		internal static void Call(Component c, string method_name, object value = null)
		{
			MethodInfo m = Find(c.GetType(), method_name);
			if (m == null)
			{
				return;
			}
			object[] args = m.GetParameters().Length == 1 ? new object[] { value } : new object[0];
			try
			{
				object result = m.Invoke(c, args);
				if (result is IEnumerator routine && c is MonoBehaviour b)
				{
					Scene.Start_Coroutine(b, routine, null);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.Log_Exception(e.InnerException);
			}
		}
	}
}
