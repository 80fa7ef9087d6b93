// Stand-in for the Unity engine (UnityEngine): transforms, with parents, children and rotations.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parent_tr;
		internal List<Transform> children = new List<Transform>();
		Vector3 local_position;
		Quaternion local_rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parent_tr; }
			set { SetParent(value); }
		}

		/// <summary>
		/// Keeps the world position and rotation, as Unity's default does.
		/// </summary>
		public void SetParent(Transform p)
		{
			Vector3 world_position = position;
			Quaternion world_rotation = rotation;
			if (parent_tr != null)
			{
				parent_tr.children.Remove(this);
			}
			parent_tr = p;
			if (p != null)
			{
				p.children.Add(this);
			}
			position = world_position;
			rotation = world_rotation;
		}

		public Vector3 localPosition
		{
			get { return local_position; }
			set { local_position = value; }
		}

		public Quaternion localRotation
		{
			get { return local_rotation; }
			set { local_rotation = value; }
		}

		public Vector3 position
		{
			get { return parent_tr == null ? local_position : parent_tr.position + parent_tr.rotation * local_position; }
			set { local_position = parent_tr == null ? value : Quaternion.Inverse(parent_tr.rotation) * (value - parent_tr.position); }
		}

		public Quaternion rotation
		{
			get { return parent_tr == null ? local_rotation : parent_tr.rotation * local_rotation; }
			set { local_rotation = parent_tr == null ? value : Quaternion.Inverse(parent_tr.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return local_rotation.eulerAngles; }
			set { local_rotation = Quaternion.Euler(value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public void Translate(float x, float y, float z, Space relative_to)
		{
			Vector3 move = new Vector3(x, y, z);
			position += relative_to == Space.World ? move : rotation * move;
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform FindChild(string child_name)
		{
			foreach (Transform child in children)
			{
				if (child.name == child_name)
				{
					return child;
				}
			}
			return null;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		internal override void Copy_From(Component original, Dictionary<Object, Object> map)
		{
			Transform o = (Transform)original;
			local_position = o.local_position;
			local_rotation = o.local_rotation;
			localScale = o.localScale;
			foreach (Transform child in o.children)
			{
				Transform copy = (Transform)map[child];
				copy.parent_tr = this;
				children.Add(copy);
			}
		}
	}
}
