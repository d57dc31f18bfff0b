// Stand-in for the Unity engine's player loop: what the engine does between the game's scripts
// (lifecycle calls, frames, coroutines, Invoke, SendMessage, trigger contacts, destroys, scene
// loads, serialized-field filling and Instantiate). The host program drives it through the public
// members below.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Host
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static List<GameObject> objects = new List<GameObject>();
		static List<Object> pendingDestroy = new List<Object>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<MonoBehaviour, string>> invokeNames = new List<KeyValuePair<MonoBehaviour, string>>();
		static List<float> invokeTimes = new List<float>();
		static HashSet<string> contacts = new HashSet<string>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string pendingScene;
		static AsyncOperation pendingOperation;
		static bool loading;
		internal static string activeScene = "";
		internal static int frame;

		#region host API
		public static void AddScene(string name, Action build)
		{
			scenes[name] = build;
		}

		public static void AddResource(string path, Object asset)
		{
			GameObject go = asset as GameObject;
			if (go != null)
			{
				go.asset = true;
			}
			resources[path] = asset;
		}

		/// <summary>A prefab: an asset object that only Instantiate brings to life.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.asset = true;
			return go;
		}

		public static void Key(string name, bool held)
		{
			Input.SetKey(name, held);
		}

		public static void Mouse(bool held)
		{
			Input.SetMouse(held);
		}

		/// <summary>Runs one frame of the given length in seconds.</summary>
		public static void Frame(float seconds)
		{
			// No FixedUpdate or LateUpdate is called and no Rigidbody2D moves, while Unity's loop
			// calls both and steps physics on a fixed timestep.
			frame++;
			Time.Advance(seconds);
			List<Behaviour> behaviours = Behaviours();
			foreach (Behaviour b in behaviours)
			{
				if (Running(b) && !b.started)
				{
					b.started = true;
					Call(b, "Start", null, false);
				}
			}
			foreach (Behaviour b in behaviours)
			{
				if (Running(b) && b.started)
				{
					Call(b, "Update", null, false);
				}
			}
			ResumeCoroutines();
			FireInvokes();
			// Trigger enters arrive after Update here, while Unity sends them in its physics step
			// before Update; OnTriggerStay2D and OnTriggerExit2D, which Unity also sends, are
			// never sent.
			SendContacts();
			Input.EndFrame();
			EndOfFrame();
		}

		/// <summary>Destroys every object and forgets pending work: a new, empty world.</summary>
		public static void Clear()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null)
				{
					DestroyNow(go);
				}
			}
			objects.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			invokeNames.Clear();
			invokeTimes.Clear();
			contacts.Clear();
			resources.Clear();
			pendingScene = null;
			activeScene = "";
			Time.timeScale = 1f;
			Input.SetMouse(false);
			Input.EndFrame();
		}
		#endregion

		#region objects
		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.m_GameObject = go;
			go.components.Add(c);
		}

		/// <summary>Every object of the world, assets left out.</summary>
		public static List<GameObject> Live()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in objects)
			{
				if (!go.destroyed && !go.isAsset)
				{
					list.Add(go);
				}
			}
			return list;
		}

		static List<Behaviour> Behaviours()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in Live())
			{
				foreach (Component c in go.components)
				{
					if (c is Behaviour)
					{
						list.Add((Behaviour)c);
					}
				}
			}
			return list;
		}

		static bool Running(Behaviour b)
		{
			return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
		}

		/// <summary>Brings one object's components in line with its activity: Awake, OnEnable, OnDisable.</summary>
		internal static void Wake(GameObject go)
		{
			if (loading || go.destroyed || go.isAsset)
			{
				return;
			}
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed)
				{
					continue;
				}
				if (active && !c.awoken)
				{
					c.awoken = true;
					Call(c, "Awake", null, false);
				}
				bool enabled = active && (!(c is Behaviour) || ((Behaviour)c).enabled);
				if (c.awoken && enabled != c.enableCalled)
				{
					c.enableCalled = enabled;
					Call(c, enabled ? "OnEnable" : "OnDisable", null, false);
				}
			}
		}

		internal static void ActiveChanged(GameObject go)
		{
			Wake(go);
			if (!go.activeInHierarchy)
			{
				coroutines.RemoveAll(co => co.owner.gameObject == go);
			}
			foreach (Transform child in go.transform)
			{
				if (child.gameObject.activeSelf)
				{
					ActiveChanged(child.gameObject);
				}
			}
		}

		static void WakeAll()
		{
			foreach (GameObject go in Live())
			{
				Wake(go);
			}
		}

		internal static void Destroy(Object obj, bool immediate)
		{
			if (obj == null)
			{
				return;
			}
			if (immediate || loading)
			{
				DestroyNow(obj);
			}
			else if (!pendingDestroy.Contains(obj))
			{
				pendingDestroy.Add(obj);
			}
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if ((object)go == null)
			{
				Component c = obj as Component;
				if ((object)c != null)
				{
					EndComponent(c);
					c.gameObject.components.Remove(c);
				}
				obj.destroyed = true;
				return;
			}
			foreach (Transform child in go.transform)
			{
				DestroyNow(child.gameObject);
			}
			foreach (Component c in go.components.ToArray())
			{
				EndComponent(c);
			}
			if (go.transform.parent != null)
			{
				go.transform.parent.m_Children.Remove(go.transform);
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		static void EndComponent(Component c)
		{
			if (c.enableCalled)
			{
				c.enableCalled = false;
				Call(c, "OnDisable", null, false);
			}
			if (c.awoken)
			{
				Call(c, "OnDestroy", null, false);
			}
			coroutines.RemoveAll(co => co.owner == c);
			c.destroyed = true;
		}

		static void EndOfFrame()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object obj in list)
				{
					DestroyNow(obj);
				}
			}
			if (pendingScene != null)
			{
				LoadScene();
			}
		}
		#endregion

		#region scenes
		internal static void RequestScene(string name, AsyncOperation operation)
		{
			pendingScene = name;
			pendingOperation = operation;
		}

		static void LoadScene()
		{
			string name = pendingScene;
			AsyncOperation operation = pendingOperation;
			pendingScene = null;
			pendingOperation = null;
			foreach (GameObject go in Live())
			{
				if (go.transform.parent == null && !go.keep)
				{
					DestroyNow(go);
				}
			}
			contacts.Clear();
			activeScene = name;
			loading = true;
			try
			{
				scenes[name]();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			loading = false;
			WakeAll();
			if (operation != null)
			{
				operation.isDone = true;
			}
			EndOfFrame();
		}
		#endregion

		#region calls
		static MethodInfo Method(Type type, string name, bool hasArg)
		{
			string key = type.FullName + ":" + name + ":" + hasArg;
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
			{
				return found;
			}
			// Found on the class or any base class, of any access, as Unity does.
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Members))
				{
					int count = m.GetParameters().Length;
					if (m.Name == name && count <= 1 && (found == null || (count == 1) == hasArg))
					{
						found = m;
					}
				}
				if (found != null)
				{
					break;
				}
			}
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a method by name; an exception is logged and the frame goes on.</summary>
		internal static object Call(Component c, string name, object arg, bool hasArg)
		{
			MethodInfo m = Method(c.GetType(), name, hasArg);
			if (m == null)
			{
				return null;
			}
			ParameterInfo[] parameters = m.GetParameters();
			object[] args = new object[parameters.Length];
			if (parameters.Length == 1)
			{
				Type type = parameters[0].ParameterType;
				args[0] = hasArg ? arg : parameters[0].HasDefaultValue ? parameters[0].DefaultValue : null;
				if (args[0] == null && type.IsValueType)
				{
					args[0] = Activator.CreateInstance(type);
				}
			}
			try
			{
				return m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return null;
		}

		internal static void Send(GameObject go, string name, object arg, bool hasArg, bool requireReceiver = true)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!c.destroyed && Method(c.GetType(), name, hasArg) != null)
				{
					received = true;
					Call(c, name, arg, hasArg);
				}
			}
			if (!received && requireReceiver)
			{
				Debug.LogError("SendMessage " + name + " has no receiver on " + go.name);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because " + owner.name + " is inactive");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			coroutines.RemoveAll(co => co.owner == owner);
		}

		static void Step(Coroutine co)
		{
			co.frame = frame;
			try
			{
				if (co.routine.MoveNext())
				{
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			coroutines.Remove(co);
		}

		static void ResumeCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (!coroutines.Contains(co) || co.frame == frame)
				{
					continue;
				}
				// Only an unfinished AsyncOperation holds a coroutine back, so every other yielded
				// value resumes it on the next frame, while Unity also waits on timed yields and
				// on a yielded nested coroutine.
				object wait = co.routine.Current;
				if (wait is AsyncOperation && !((AsyncOperation)wait).isDone)
				{
					continue;
				}
				Step(co);
			}
		}

		internal static void Invoke(MonoBehaviour owner, string name, float time)
		{
			invokeNames.Add(new KeyValuePair<MonoBehaviour, string>(owner, name));
			invokeTimes.Add(time);
		}

		static void FireInvokes()
		{
			for (int i = 0; i < invokeTimes.Count; i++)
			{
				invokeTimes[i] -= Time.deltaTime;
				if (invokeTimes[i] <= 0f)
				{
					KeyValuePair<MonoBehaviour, string> call = invokeNames[i];
					invokeNames.RemoveAt(i);
					invokeTimes.RemoveAt(i);
					i--;
					if (call.Key != null)
					{
						Call(call.Key, call.Value, null, false);
					}
				}
			}
		}

		static void SendContacts()
		{
			List<BoxCollider2D> boxes = new List<BoxCollider2D>();
			foreach (GameObject go in Live())
			{
				if (go.activeInHierarchy)
				{
					foreach (BoxCollider2D box in go.GetComponents<BoxCollider2D>())
					{
						if (box.enabled)
						{
							boxes.Add(box);
						}
					}
				}
			}
			for (int i = 0; i < boxes.Count; i++)
			{
				for (int j = i + 1; j < boxes.Count; j++)
				{
					BoxCollider2D a = boxes[i], b = boxes[j];
					string key = RuntimeHelpers.GetHashCode(a) + ":" + RuntimeHelpers.GetHashCode(b);
					// A pair counts when either box is a trigger, with no Rigidbody2D needed and
					// rotation ignored, while Unity sends trigger messages only when one of the
					// two has a Rigidbody2D.
					if (!(a.isTrigger || b.isTrigger) || !a.Overlaps(b))
					{
						contacts.Remove(key);
					}
					else if (contacts.Add(key))
					{
						Send(a.gameObject, "OnTriggerEnter2D", b, true, false);
						Send(b.gameObject, "OnTriggerEnter2D", a, true, false);
					}
				}
			}
		}
		#endregion

		#region serialization
		internal static bool Serialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		}

		static bool SerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
				&& !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
		}

		internal static object New(Type t)
		{
			return t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
		}

		/// <summary>
		/// Gives each serialized field that is null what Unity's serializer would: "", an empty array
		/// or list, or a new instance of a [Serializable] class, filled the same way.
		/// </summary>
		internal static void Fill(object o, int depth)
		{
			// Stops filling below eight levels of nesting, while Unity's serializer allows ten.
			if (depth > 7)
			{
				return;
			}
			for (Type t = o.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Members))
				{
					if (!Serialized(f))
					{
						continue;
					}
					object value = f.GetValue(o);
					Type type = f.FieldType;
					if (value == null)
					{
						if (type == typeof(string))
						{
							value = "";
						}
						else if (type.IsArray)
						{
							value = Array.CreateInstance(type.GetElementType(), 0);
						}
						else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
						{
							value = Activator.CreateInstance(type);
						}
						else if (SerializableClass(type))
						{
							value = New(type);
						}
						f.SetValue(o, value);
					}
					if (value is IList)
					{
						foreach (object item in (IList)value)
						{
							if (item != null && SerializableClass(item.GetType()))
							{
								Fill(item, depth + 1);
							}
						}
					}
					else if (value != null && SerializableClass(type))
					{
						Fill(value, depth + 1);
					}
				}
			}
		}
		#endregion

		#region instantiate
		internal static GameObject Clone(GameObject original, Transform parent, Vector3? position)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<Component> sources = new List<Component>();
			GameObject root = CloneTree(original, parent, map, sources);
			foreach (Component source in sources)
			{
				Component target = (Component)map[source];
				for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(Members))
					{
						// Copies every instance field, private and [NonSerialized] ones included,
						// while Unity's Instantiate carries over only serialized fields.
						if (!f.IsLiteral)
						{
							f.SetValue(target, Copy(f.GetValue(source), map));
						}
					}
				}
			}
			root.name = original.name + "(Clone)";
			if (position.HasValue)
			{
				root.transform.position = position.Value;
			}
			ActiveChanged(root);
			return root;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> sources)
		{
			GameObject go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			go.tag = source.tag;
			go.activeSelfField = source.activeSelfField;
			map[source] = go;
			map[source.transform] = go.transform;
			Transform from = source.transform, to = go.transform;
			to.m_LocalPosition = from.m_LocalPosition;
			to.m_LocalScale = from.m_LocalScale;
			to.m_LocalEuler = from.m_LocalEuler;
			if (parent != null)
			{
				to.m_Parent = parent;
				parent.m_Children.Add(to);
			}
			foreach (Component c in source.components)
			{
				if (!(c is Transform))
				{
					Component copy = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
					Attach(go, copy);
					map[c] = copy;
					sources.Add(c);
				}
			}
			foreach (Transform child in source.transform)
			{
				CloneTree(child.gameObject, to, map, sources);
			}
			return go;
		}

		// References inside the original point inside the clone; serialized data is copied deeply.
		static object Copy(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value == null || value is string || value.GetType().IsValueType)
			{
				return value;
			}
			if (map.TryGetValue(value, out mapped))
			{
				return mapped;
			}
			Type t = value.GetType();
			if (value is Array)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(t.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					copy.SetValue(Copy(source.GetValue(i), map), i);
				}
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
				{
					copy.Add(Copy(item, map));
				}
				return copy;
			}
			if (SerializableClass(t))
			{
				object copy = RuntimeHelpers.GetUninitializedObject(t);
				map[value] = copy;
				for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
				{
					foreach (FieldInfo f in b.GetFields(Members))
					{
						f.SetValue(copy, Copy(f.GetValue(value), map));
					}
				}
				return copy;
			}
			return value;
		}
		#endregion

		internal static Object Resource(string path)
		{
			Object asset;
			return resources.TryGetValue(path, out asset) ? asset : null;
		}
	}
}
