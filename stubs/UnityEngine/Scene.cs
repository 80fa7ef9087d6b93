// Stand-in for the Unity engine (UnityEngine): the running scene, its message order, coroutines, cloning and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	internal static class Scene
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static List<(Object target, double time)> destroys = new List<(Object, double)>();
		internal static bool loading;

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static void Behaviour_Added(MonoBehaviour b)
		{
			behaviours.Add(b);
			if (!loading && b.gameObject.Is_Live)
			{
				Wake(b);
			}
		}

		static void Wake(MonoBehaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Messages.Call(b, "Awake");
			}
			if (b.enabled && !b.is_destroyed && b.gameObject.Is_Live)
			{
				Messages.Call(b, "OnEnable");
			}
		}

		internal static void Clear()
		{
			foreach (GameObject go in objects)
			{
				Mark_Destroyed(go);
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroys.Clear();
			Physics.Clear();
		}

		internal static void Build(Action builder)
		{
			Clear();
			loading = true;
			try
			{
				builder();
			}
			finally
			{
				loading = false;
			}
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.gameObject.Is_Live && !b.is_destroyed)
				{
					Wake(b);
				}
			}
		}

		internal static List<GameObject> Live_Subtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			Collect(root.transform, list);
			return list;
		}

		static void Collect(Transform t, List<GameObject> list)
		{
			if (!t.gameObject.Is_Live)
			{
				return;
			}
			list.Add(t.gameObject);
			foreach (Transform child in t.children)
			{
				Collect(child, list);
			}
		}

		internal static void Activated(List<GameObject> list)
		{
			foreach (GameObject go in list)
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour b && !b.is_destroyed)
					{
						Wake(b);
					}
				}
			}
		}

		internal static void Deactivated(List<GameObject> list)
		{
			foreach (Coroutine c in coroutines)
			{
				if (list.Contains(c.owner.gameObject))
				{
					c.done = true;
				}
			}
		}

		internal static Coroutine Start_Coroutine(MonoBehaviour owner, IEnumerator routine, string method_name)
		{
			if (!owner.gameObject.Is_Live)
			{
				Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { routine = routine, owner = owner, method_name = method_name };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			c.last_step_frame = Host.frame_count;
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.Log_Exception(e);
				more = false;
			}
			if (!more)
			{
				c.done = true;
				return;
			}
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.wake_time = wait == null ? 0f : (float)(Time.time_now + wait.seconds);
		}

		internal static void Run_Starts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour b in behaviours.ToArray())
				{
					if (b.awoken && !b.started && b.enabled && !b.is_destroyed && b.gameObject.Is_Live)
					{
						b.started = true;
						any = true;
						Messages.Call(b, "Start");
					}
				}
			}
		}

		internal static void Run_Message(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.started && b.enabled && !b.is_destroyed && b.gameObject.Is_Live && Messages.Has(b, message))
				{
					Messages.Call(b, message);
				}
			}
		}

		internal static void Run_Coroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done)
				{
					continue;
				}
				if (c.owner.is_destroyed || !c.owner.gameObject.Is_Live)
				{
					c.done = true;
					continue;
				}
				if (c.last_step_frame < Host.frame_count && Time.time_now >= c.wake_time - 1e-5)
				{
					Step(c);
				}
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void Destroy_Later(Object target, float t)
		{
			if (target == null)
			{
				return;
			}
			destroys.Add((target, Time.time_now + Math.Max(t, 0f)));
		}

		internal static void Run_Destroys()
		{
			foreach (var d in destroys.ToArray())
			{
				if (d.time <= Time.time_now + 1e-5)
				{
					destroys.Remove(d);
					Destroy_Now(d.target);
				}
			}
		}

		static void Destroy_Now(Object target)
		{
			if (target.is_destroyed)
			{
				return;
			}
			if (target is GameObject go)
			{
				Transform p = go.transform.parent_tr;
				if (p != null)
				{
					p.children.Remove(go.transform);
				}
				go.transform.parent_tr = null;
				Mark_Destroyed(go);
				objects.RemoveAll(o => o.is_destroyed);
				behaviours.RemoveAll(b => b.is_destroyed);
			}
			else if (target is Component c)
			{
				c.is_destroyed = true;
				c.gameObject.components.Remove(c);
				behaviours.RemoveAll(b => b.is_destroyed);
			}
			coroutines.RemoveAll(co => co.owner.is_destroyed);
		}

		static void Mark_Destroyed(GameObject go)
		{
			go.is_destroyed = true;
			foreach (Component c in go.components)
			{
				c.is_destroyed = true;
			}
			foreach (Transform child in go.transform.children)
			{
				Mark_Destroyed(child.gameObject);
			}
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<(Component from, Component to)> pairs = new List<(Component, Component)>();
			List<GameObject> made = new List<GameObject>();
			Make_Copies(source.transform, map, pairs, made);
			foreach (var p in pairs)
			{
				p.to.Copy_From(p.from, map);
			}
			GameObject root = (GameObject)map[source];
			root.name = source.name + "(Clone)";
			root.transform.position = position ?? source.transform.position;
			root.transform.rotation = rotation ?? source.transform.rotation;
			objects.AddRange(made);
			foreach (var p in pairs)
			{
				if (p.to is MonoBehaviour b)
				{
					Behaviour_Added(b);
				}
			}
			return map[original];
		}

		static void Make_Copies(Transform from, Dictionary<Object, Object> map, List<(Component, Component)> pairs, List<GameObject> made)
		{
			GameObject go = from.gameObject;
			GameObject copy = new GameObject(go.name, false) { layer = go.layer, tag = go.tag };
			copy.active_self = go.active_self;
			map[go] = copy;
			made.Add(copy);
			foreach (Component c in go.components)
			{
				Component c_copy = copy.Add((Component)Activator.CreateInstance(c.GetType(), true));
				map[c] = c_copy;
				pairs.Add((c, c_copy));
			}
			foreach (Transform child in from.children)
			{
				Make_Copies(child, map, pairs, made);
			}
		}

		/// <summary>
		/// A cloned field's value: a reference into the cloned hierarchy becomes the clone's own,
		/// and arrays and lists are copied with their items remapped.
		/// </summary>
		internal static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
			{
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			}
			if (value is Array a)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					copy.SetValue(Remap(a.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					copy.Add(Remap(item, map));
				}
				return copy;
			}
			return value;
		}

		internal static IEnumerable<T> Live<T>() where T : Component
		{
			return objects.Where(go => go.Is_Live).SelectMany(go => go.components.OfType<T>()).Where(c => !c.is_destroyed).ToList();
		}
	}
}
