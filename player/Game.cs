// The start: does the engine's part for the game's scripts. It sets the paths, hands the native side
// its UnitySendMessage, defines the PlayMaker globals, registers the scenes "Map" and "Main", loads
// "Map", and runs the player's commands.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Start must run before the other public methods. It registers both scene builders and steps two
/// frames so that "Map" is live; after that, Command and Wait drive Host one frame at a time.
/// </summary>
public static class Game
{
	/// <summary>
	/// Every Host.Frame call in this class advances by this step, so one second of Wait is 30
	/// frames.
	/// </summary>
	public const float FrameTime = 1f / 30f;

	/// <summary>
	/// Marked Cdecl so the native library can call the managed lambda through a plain C function
	/// pointer.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	delegate void UnitySendMessage(string objectName, string methodName, string message);

	[DllImport("mygamebridge")]
	static extern void SetUnitySendMessage(UnitySendMessage fn);

	// Kept here so the collector never frees what the native side calls.
	static readonly UnitySendMessage sendMessage = (objectName, methodName, message) =>
	{
		// GameObject.Find matches only active objects, so a message for a hidden object is logged
		// here and dropped.
		GameObject go = GameObject.Find(objectName);
		if (go == null)
		{
			Debug.LogError("UnitySendMessage: no object " + objectName);
			return;
		}
		go.SendMessage(methodName, message);
	};

	/// <summary>
	/// A new world on scene "Map". Settings: GAME_DATA_PATH (the game folder), GAME_SAVE_PATH (saved
	/// data, unless savePath is given), MYGAMEBRIDGE_DATA (read by the native side).
	/// </summary>
	public static void Start(string savePath)
	{
		Host.Clear();
		// GAME_DATA_PATH wins; otherwise GameFolder searches upward from the executable's folder.
		Application.dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? GameFolder();
		// The savePath argument comes first, then GAME_SAVE_PATH, then a HutongGames folder under
		// the user's local application data.
		Application.persistentDataPath = savePath ?? Environment.GetEnvironmentVariable("GAME_SAVE_PATH")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "HutongGames");
		// This is handed over before any scene is built, so callbacks the native side makes during
		// the first frames already find a receiver.
		SetUnitySendMessage(sendMessage);
		// firstPosition and progressLevel start at zero; only the two floats get explicit starting
		// values.
		FsmVariables.GlobalVariables.Add(new FsmVector3 { Name = "firstPosition" });
		FsmVariables.GlobalVariables.Add(new FsmFloat { Name = "firstScale", Value = 1f });
		FsmVariables.GlobalVariables.Add(new FsmFloat { Name = "NormalSpeed", Value = 3f });
		FsmVariables.GlobalVariables.Add(new FsmInt { Name = "progressLevel" });
		// Each name maps to the static method that creates that scene's objects.
		Host.AddScene("Map", MapScene.Build);
		Host.AddScene("Main", MainScene.Build);
		SceneManager.LoadScene("Map");
		// The scene loads at the end of the first frame; its objects start in the second.
		Host.Frame(FrameTime);
		Host.Frame(FrameTime);
	}

	/// <summary>
	/// Walks from the executable's folder up through every parent and returns the first that holds
	/// a "002_HutongGames" folder. Past the root, Parent is null, the loop ends and the
	/// executable's folder itself is returned.
	/// </summary>
	static string GameFolder()
	{
		for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
		{
			string folder = Path.Combine(dir.FullName, "002_HutongGames");
			if (Directory.Exists(folder))
			{
				return folder;
			}
		}
		return AppContext.BaseDirectory;
	}

	/// <summary>
	/// The half-frame margin rounds to the nearest whole frame despite float drift. Wait(0.1) runs
	/// at t = 0, 1/30 and 2/30, all below 0.0833, so it gives three frames. Wait(0.01) gives none,
	/// and so does a zero or negative time.
	/// </summary>
	public static void Wait(float seconds)
	{
		for (float t = 0f; t < seconds - FrameTime / 2f; t += FrameTime)
		{
			Host.Frame(FrameTime);
		}
	}

	public static void Command(string line)
	{
		// The limit of four keeps everything after the third word as one argument, spaces
		// included: "send Box SetText hello world" passes "hello world". Runs of spaces between
		// the first words are dropped. Only the space character splits, so tabs stay inside words.
		string[] words = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}
		// A missing word (IndexOutOfRangeException), a bad number (FormatException) or an unknown
		// object (ArgumentException from Find) is printed with the line, and later commands still
		// run.
		try
		{
			switch (words[0])
			{
				case "send":
					Send(Find(words[1]), words[2], words.Length > 3 ? words[3] : null);
					break;
				case "wait":
					Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
					break;
				// The key is down for exactly one frame. No frame runs after the release, unlike
				// tap.
				case "key":
					Host.Key(words[1], true);
					Host.Frame(FrameTime);
					Host.Key(words[1], false);
					break;
				// Unlike key, a frame also follows the release, so the mouse is up again before
				// the command returns.
				case "tap":
					Host.Mouse(true);
					Host.Frame(FrameTime);
					Host.Mouse(false);
					Host.Frame(FrameTime);
					break;
				case "move":
					// Sets world x and y and keeps z. No frame runs, so the next frame is the
					// first to see the new position.
					Transform t = Find(words[1]).transform;
					t.position = new Vector3(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture), t.position.z);
					break;
				case "show":
					// Only root objects start a walk here; Show descends into the children and
					// skips any inactive object together with its whole subtree.
					foreach (GameObject go in Host.Live())
					{
						if (go.transform.parent == null)
						{
							Show(go, "");
						}
					}
					break;
				default:
					Console.WriteLine("Unknown command: " + words[0]);
					break;
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("Command failed: " + line + ": " + e.Message);
		}
	}

	/// <summary>
	/// Throws instead of returning null so that Command's catch reports the missing name; inactive
	/// objects are not found.
	/// </summary>
	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
		{
			throw new ArgumentException("no active object " + name);
		}
		return go;
	}

	// The value is converted to the method's parameter type, as a button or an FSM call would pass it.
	static void Send(GameObject go, string method, string value)
	{
		// With no value, the method is called with no argument.
		if (value == null)
		{
			go.SendMessage(method);
			return;
		}
		// The type is fixed by the first component, in GetComponents order, whose class or a base
		// class declares a one-parameter method of that name. For OnLevel(int), "3" is sent as the
		// int 3, and an enum value is parsed by member name. Later overloads are not considered.
		foreach (Component c in go.GetComponents<Component>())
		{
			for (Type type = c.GetType(); type != null; type = type.BaseType)
			{
				foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == method && m.GetParameters().Length == 1)
					{
						Type p = m.GetParameters()[0].ParameterType;
						go.SendMessage(method, p.IsEnum ? Enum.Parse(p, value) : Convert.ChangeType(value, p, CultureInfo.InvariantCulture));
						return;
					}
				}
			}
		}
		// If no such method is found, the text is sent unchanged as a string.
		go.SendMessage(method, value);
	}

	/// <summary>
	/// Each level appends "/" so a nested object prints as its full path, such as
	/// Canvas/HomeScreen/Hint, followed by its Text in quotes when it has one.
	/// </summary>
	static void Show(GameObject go, string path)
	{
		if (!go.activeInHierarchy)
		{
			return;
		}
		path += go.name;
		Text text = go.GetComponent<Text>();
		Console.WriteLine(text != null ? path + " \"" + text.text + "\"" : path);
		foreach (Transform child in go.transform)
		{
			Show(child.gameObject, path + "/");
		}
	}

	#region scene building
	/// <summary>
	/// worldPositionStays false gives the new object an identity local transform under the parent;
	/// activation is set after parenting.
	/// </summary>
	public static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.SetParent(parent, false);
		}
		go.SetActive(active);
		return go;
	}

	public static GameObject Obj(string name, Transform parent, Vector3 position)
	{
		GameObject go = Obj(name, parent);
		go.transform.localPosition = position;
		return go;
	}

	/// <summary>
	/// The component is added after SetActive, so with active false it goes onto an already
	/// inactive object.
	/// </summary>
	public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	public static Text Label(string name, Transform parent, string text = "")
	{
		Text label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	/// <summary>
	/// A 100 by 100 texture at 100 pixels per unit gives a sprite one world unit square, with its
	/// pivot in the middle.
	/// </summary>
	public static Sprite Blank(string name)
	{
		Sprite sprite = Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f), 100f);
		sprite.name = name;
		return sprite;
	}

	public static SpriteRenderer Renderer(string name, Transform parent, Vector3 position, Sprite sprite = null)
	{
		SpriteRenderer renderer = Obj(name, parent, position).AddComponent<SpriteRenderer>();
		// Without a sprite, each renderer gets its own new blank named after the object.
		renderer.sprite = sprite ?? Blank(name);
		return renderer;
	}

	public static ItweenPosition Tweened(string name, Transform parent, Vector3 init, Vector3 show, Vector3 hide, float time)
	{
		// The object starts at init; show and hide are the positions the tween moves between.
		ItweenPosition tween = Add<ItweenPosition>(name, parent);
		tween.transform.localPosition = init;
		tween.initPosition = init;
		tween.showPosition = show;
		tween.hidePosition = hide;
		tween.time = time;
		return tween;
	}

	/// <summary>
	/// Builds popup/Panel/Box. Box starts 1200 units below, shows at the panel's centre and hides
	/// back down over half a second; statePopup ties the popup to a game state.
	/// </summary>
	public static T Popup<T>(string name, Transform parent, GameState state) where T : Popup
	{
		T popup = Add<T>(name, parent);
		popup.statePopup = state;
		popup.panel = Obj("Panel", popup.transform);
		popup.itween = Tweened("Box", popup.panel.transform, new Vector3(0, -1200, 0), Vector3.zero, new Vector3(0, -1200, 0), 0.5f);
		return popup;
	}

	/// <summary>A singleton that belongs to its scene (m_IsNeedDestroy ticked in the inspector).</summary>
	public static T SceneLocal<T>(T singleton) where T : Component
	{
		// Sets the private field on the direct base class of the component's runtime type. If that
		// class does not declare m_IsNeedDestroy, GetField gives null and SetValue throws.
		singleton.GetType().BaseType.GetField("m_IsNeedDestroy", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(singleton, true);
		return singleton;
	}

	/// <summary>
	/// The page starts inactive, and every image but the last is hidden, so a page with 2 images
	/// has Image0 hidden and Image1 shown.
	/// </summary>
	public static Page Page(string name, Transform parent, int images)
	{
		Page page = Add<Page>(name, parent, false);
		page.listImg = new FadeColor[images];
		for (int i = 0; i < images; i++)
		{
			page.listImg[i] = Add<FadeColor>("Image" + i, page.transform);
			page.listImg[i].time = 0.5f;
			page.listImg[i].isHide = i < images - 1;
		}
		return page;
	}
	#endregion
}
