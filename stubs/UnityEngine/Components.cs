// Stand-in for the Unity engine's assets and built-in components (UnityEngine): camera, renderers,
// sprites, audio, 2D physics and particles. They hold what the game sets; nothing is drawn or heard.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.Live())
				{
					// The Camera's own enabled flag is not checked here, while Unity's Camera.main
					// returns only an enabled camera tagged MainCamera.
					if (go.CompareTag("MainCamera") && go.activeInHierarchy && go.GetComponent<Camera>() != null)
					{
						return go.GetComponent<Camera>();
					}
				}
				return null;
			}
		}

		public float aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
				c.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (2f * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2f * orthographicSize) + 0.5f, p.z - c.z);
		}
	}

	public class Texture2D : Object
	{
		public Texture2D(int width, int height)
		{
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Bounds bounds;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite sprite = new Sprite();
			sprite.texture = texture;
			// Only the size is set here and the pivot is ignored, while Unity also centres a
			// sprite's bounds by its pivot.
			sprite.bounds.size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0);
			return sprite;
		}
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }

		public TextAsset(string text)
		{
			this.text = text;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			T asset = Activator.CreateInstance<T>();
			Host.Fill(asset, 0);
			return asset;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName;
		public int sortingOrder;
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;

		public void Play() { }
		public void Stop() { }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal bool Overlaps(BoxCollider2D other)
		{
			Vector3 a = transform.position, b = other.transform.position;
			Vector3 sa = Vector3.Scale(size, transform.lossyScale), sb = Vector3.Scale(other.size, other.transform.lossyScale);
			return Mathf.Abs(a.x - b.x) * 2f <= Mathf.Abs(sa.x) + Mathf.Abs(sb.x) && Mathf.Abs(a.y - b.y) * 2f <= Mathf.Abs(sa.y) + Mathf.Abs(sb.y);
		}
	}

	public class ParticleSystem : Component
	{
		bool emitting = true;
		public bool isPlaying;

		public EmissionModule emission
		{
			get { return new EmissionModule { system = this }; }
		}

		public void Play(bool withChildren)
		{
			// Ignores withChildren and starts only this system, while Unity's Play(true) also
			// starts child particle systems.
			isPlaying = true;
		}

		public struct EmissionModule
		{
			internal ParticleSystem system;

			public bool enabled
			{
				get { return system.emitting; }
				set { system.emitting = value; }
			}
		}
	}
}
