// Stand-in for the Unity engine (UnityEngine): objects, GameObjects, components, behaviours and
// transforms, with the lifecycle that Host drives.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string m_Name = "";
		internal bool destroyed;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
			{
				return aNull && bNull;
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

		public static void Destroy(Object obj)
		{
			Host.Destroy(obj, false);
		}

		public static void DestroyImmediate(Object obj)
		{
			Host.Destroy(obj, true);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component)
			{
				go = ((Component)target).gameObject;
			}
			if (go != null)
			{
				// Marks the root, so the whole hierarchy stays; Unity applies DontDestroyOnLoad
				// only to root objects and warns otherwise.
				go.transform.root.gameObject.keep = true;
			}
		}

		public static Object Instantiate(Object original)
		{
			// The cast throws for anything but a GameObject, while Unity also clones a component
			// by copying its GameObject.
			return Host.Clone((GameObject)original, null, null);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			// A component passes null here, where Unity clones the component's GameObject and
			// returns that copy's component.
			return (T)(Object)Host.Clone(original as GameObject, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			// The rotation is ignored, unlike Unity, which applies it to the clone.
			return (T)(Object)Host.Clone(original as GameObject, null, position);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)(Object)Host.Clone(original as GameObject, parent, null);
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Host.Live())
			{
				if (go.activeInHierarchy)
				{
					Component c = go.GetComponent(type);
					if (c != null)
					{
						return c;
					}
				}
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectOfType(typeof(T)) as T;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool keep;
		internal bool asset;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			Host.Attach(this, transform);
			Host.Register(this);
			foreach (Type t in components)
			{
				if (!typeof(Transform).IsAssignableFrom(t))
				{
					AddComponent(t);
				}
			}
		}

		/// <summary>A prefab or other asset: never started, found or destroyed by a scene load.</summary>
		internal bool isAsset
		{
			get { return transform.root.gameObject.asset; }
		}

		public bool activeSelf
		{
			get { return activeSelfField; }
		}

		public bool activeInHierarchy
		{
			get { return activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeSelfField == value)
			{
				return;
			}
			bool was = activeInHierarchy;
			activeSelfField = value;
			if (was != activeInHierarchy)
			{
				Host.ActiveChanged(this);
			}
		}

		public bool CompareTag(string value)
		{
			return tag == value;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(require.type) == null)
				{
					AddComponent(require.type);
				}
			}
			Component c = (Component)Activator.CreateInstance(type);
			Host.Attach(this, c);
			Host.Fill(c, 0);
			Host.Wake(this);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
			{
				if (c is T)
				{
					list.Add((T)(object)c);
				}
			}
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy)
			{
				return;
			}
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform)
			{
				Collect(child.gameObject, list, includeInactive);
			}
		}

		public void SendMessage(string methodName)
		{
			Host.Send(this, methodName, null, false);
		}

		public void SendMessage(string methodName, object value)
		{
			Host.Send(this, methodName, value, true);
		}

		/// <summary>The active object of that name, or null.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Host.Live())
			{
				// Compares the whole name only, while Unity reads a '/' in the name as a path down
				// the hierarchy.
				if (go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool awoken, enableCalled, started;

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject.transform; }
		}

		public override string name
		{
			get { return m_GameObject.name; }
			set { m_GameObject.name = value; }
		}

		public string tag
		{
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		public bool CompareTag(string value)
		{
			return m_GameObject.CompareTag(value);
		}

		public T GetComponent<T>()
		{
			return m_GameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return m_GameObject.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled != value)
				{
					m_Enabled = value;
					Host.Wake(gameObject);
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_Enabled && gameObject.activeInHierarchy; }
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Host.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return Host.StartCoroutine(this, (IEnumerator)Host.Call(this, methodName, null, false));
		}

		public void StopAllCoroutines()
		{
			Host.StopCoroutines(this);
		}

		public void Invoke(string methodName, float time)
		{
			Host.Invoke(this, methodName, time);
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition;
		internal Vector3 m_LocalScale = Vector3.one;
		internal Vector3 m_LocalEuler;

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get { return m_Parent == null ? this : m_Parent.root; }
		}

		public int childCount
		{
			get { return m_Children.Count; }
		}

		public Transform GetChild(int index)
		{
			return m_Children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(m_Children).GetEnumerator();
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 world = position;
			Vector3 scale = lossyScale;
			bool was = gameObject.activeInHierarchy;
			if (m_Parent != null)
			{
				m_Parent.m_Children.Remove(this);
			}
			m_Parent = p;
			if (p != null)
			{
				p.m_Children.Add(this);
			}
			if (worldPositionStays)
			{
				position = world;
				m_LocalScale = p == null ? scale : Divide(scale, p.lossyScale);
			}
			if (was != gameObject.activeInHierarchy)
			{
				Host.ActiveChanged(gameObject);
			}
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		// No rotation: world position goes through the parents' positions and scales only.
		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : Divide(value - m_Parent.position, m_Parent.lossyScale); }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 lossyScale
		{
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		// Read back in 0..360, as Unity does after going through a rotation.
		public Vector3 localEulerAngles
		{
			get { return new Vector3(Mathf.Repeat(m_LocalEuler.x, 360), Mathf.Repeat(m_LocalEuler.y, 360), Mathf.Repeat(m_LocalEuler.z, 360)); }
			set { m_LocalEuler = value; }
		}

		public void Rotate(Vector3 eulers)
		{
			m_LocalEuler += eulers;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			// Just localPosition's x and y, with no anchors or pivot, while Unity measures it from
			// the anchor reference point.
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}
}
