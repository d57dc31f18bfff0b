// Stand-in for the Unity engine's UI and event system (UnityEngine.UI, UnityEngine.EventSystems):
// plain components holding what the game sets.
namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
		float fill = 1f;

		public float fillAmount
		{
			get { return fill; }
			set { fill = Mathf.Clamp01(value); }
		}
	}

	public class Text : Behaviour
	{
		public string text;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	// A property, so typing is a message: send SearchField set_text NAME.
	public class InputField : Behaviour
	{
		public string text { get; set; } = "";
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current;

		void OnEnable()
		{
			current = this;
		}

		// Nothing is drawn, so the pointer is never over a UI object.
		public bool IsPointerOverGameObject(int pointerId = -1)
		{
			return false;
		}
	}
}
