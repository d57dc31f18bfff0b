// Stand-in for the Unity engine's services (UnityEngine, UnityEngine.SceneManagement): time, input,
// logging, PlayerPrefs, application paths, Resources, JsonUtility, WWW, scenes and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }

		internal static void Advance(float seconds)
		{
			unscaledDeltaTime = seconds;
			deltaTime = seconds * timeScale;
			time += deltaTime;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public TouchPhase phase;
	}

	public static class Input
	{
		static HashSet<string> keys = new HashSet<string>();
		static bool mouse, mouseUp;

		public static bool multiTouchEnabled { get; set; }
		public static int touchCount { get { return 0; } }

		public static bool GetKey(string name) { return keys.Contains(name); }
		/// <summary>
		/// Only button 0 is ever pressed here, while in Unity buttons 1 and 2 report the right and
		/// middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouse; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static Touch GetTouch(int index) { throw new ArgumentException("No touch " + index); }

		internal static void SetKey(string name, bool held)
		{
			if (held)
			{
				keys.Add(name);
			}
			else
			{
				keys.Remove(name);
			}
		}

		internal static void SetMouse(bool held)
		{
			mouseUp = mouse && !held;
			mouse = held;
		}

		internal static void EndFrame()
		{
			mouseUp = false;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed, writable values, while Unity's Screen.width and height are read-only and report
		/// the real window.
		/// </summary>
		public static int width = 1920;
		public static int height = 1080;
	}

	public static class Application
	{
		/// <summary>The game folder; its Resources hold the level files.</summary>
		public static string dataPath { get; set; }

		/// <summary>Where PlayerPrefs, downloaded levels and screenshots are kept.</summary>
		public static string persistentDataPath { get; set; }

		// A 1x1 white PNG: there is no renderer to take a real picture.
		static readonly byte[] blank = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/58BAwAI/AL+hc2rNAAAAABJRU5ErkJggg==");

		public static void CaptureScreenshot(string filename)
		{
			Directory.CreateDirectory(persistentDataPath);
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), blank);
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedFrom;

		static string File
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null || loadedFrom != File)
				{
					loadedFrom = File;
					values = System.IO.File.Exists(File)
						? JsonConvert.DeserializeObject<Dictionary<string, object>>(System.IO.File.ReadAllText(File))
						: new Dictionary<string, object>();
				}
				return values;
			}
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			// Every set rewrites the whole file at once, while Unity keeps changes in memory until
			// PlayerPrefs.Save or the application quits.
			System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(values));
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return Values.TryGetValue(key, out v) && (v is int || v is long) ? Convert.ToInt32(v) : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
	}

	public static class Resources
	{
		/// <summary>A registered asset, else a TextAsset read from dataPath/Resources/path.json or .txt.</summary>
		public static Object Load(string path)
		{
			Object asset = Host.Resource(path);
			if (asset != null)
			{
				return asset;
			}
			foreach (string extension in new[] { ".json", ".txt" })
			{
				string file = Path.Combine(Application.dataPath, "Resources", path + extension);
				if (System.IO.File.Exists(file))
				{
					return new TextAsset(System.IO.File.ReadAllText(file)) { name = Path.GetFileName(path) };
				}
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}
	}

	public static class JsonUtility
	{
		// Unity's rules: public and [SerializeField] fields only, enums as numbers, no constructor
		// called, UnityEngine.Object fields left out.
		class Fields : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type type)
			{
				List<MemberInfo> list = new List<MemberInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (Host.Serialized(f) && !typeof(Object).IsAssignableFrom(f.FieldType) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						{
							list.Add(f);
						}
					}
				}
				return list;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = true;
				p.Writable = true;
				return p;
			}

			protected override JsonObjectContract CreateObjectContract(Type type)
			{
				JsonObjectContract contract = base.CreateObjectContract(type);
				if (!type.IsValueType)
				{
					contract.DefaultCreator = () => Host.New(type);
					contract.DefaultCreatorNonPublic = false;
				}
				return contract;
			}
		}

		static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new Fields() };

		public static T FromJson<T>(string json)
		{
			T result = JsonConvert.DeserializeObject<T>(json, settings);
			Host.Fill(result, 0);
			return result;
		}

		public static string ToJson(object obj)
		{
			return JsonConvert.SerializeObject(obj, settings);
		}
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	/// <summary>Reads file:// and this machine's http(s); any other host fails at once.</summary>
	public class WWW
	{
		public string text { get; private set; }
		public string error { get; private set; }
		/// <summary>
		/// A new blank 50x50 texture on every read, whatever was downloaded, while Unity decodes
		/// the downloaded image.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(50, 50); } }

		public WWW(string url)
		{
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile)
				{
					text = System.IO.File.ReadAllText(uri.LocalPath);
				}
				else if (uri.IsLoopback || uri.Host.StartsWith("127."))
				{
					using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
					{
						// Blocks until the answer arrives, so text and error are set when the
						// constructor returns, while Unity's WWW downloads in the background and
						// is read once isDone is true.
						HttpResponseMessage response = client.GetAsync(uri).Result;
						text = response.Content.ReadAsStringAsync().Result;
						if (!response.IsSuccessStatusCode)
						{
							error = (int)response.StatusCode + " " + response.ReasonPhrase;
						}
					}
				}
				else
				{
					error = "Cannot resolve destination host " + uri.Host;
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}
	}

	public enum Space { World, Self }

	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		/// <summary>Loads at the end of the frame; objects kept by DontDestroyOnLoad stay.</summary>
		public static void LoadScene(string sceneName)
		{
			Host.RequestScene(sceneName, null);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation operation = new AsyncOperation();
			Host.RequestScene(sceneName, operation);
			return operation;
		}

		public static Scene GetActiveScene()
		{
			return new Scene { name = Host.activeScene };
		}
	}
}
