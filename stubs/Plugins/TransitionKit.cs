// Stand-in for Prime31 TransitionKit (Prime31.TransitionKit): a screen transition that runs for its
// duration in unscaled time, raising onScreenObscured half way and onTransitionComplete at the end.
using System;
using UnityEngine;

namespace Prime31.TransitionKit
{
	public class WindTransition
	{
		public float duration = 0.5f;
		public float size = 0.3f;
	}

	public class TransitionKit : MonoBehaviour
	{
		static TransitionKit _instance;
		public static event Action onScreenObscured;
		public static event Action onTransitionComplete;

		WindTransition running;
		float elapsed;
		bool obscured;

		/// <summary>Lives across scene loads.</summary>
		public static TransitionKit instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject go = new GameObject("TransitionKit");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<TransitionKit>();
					_instance.cleanup();
				}
				return _instance;
			}
		}

		public void transitionWithDelegate(WindTransition transition)
		{
			running = transition;
			elapsed = 0f;
			obscured = false;
		}

		/// <summary>Ends a running transition; its handlers are dropped.</summary>
		public void cleanup()
		{
			running = null;
			onScreenObscured = null;
			onTransitionComplete = null;
		}

		void Update()
		{
			if (running == null)
			{
				return;
			}
			elapsed += Time.unscaledDeltaTime;
			if (!obscured && elapsed >= running.duration / 2f)
			{
				obscured = true;
				if (onScreenObscured != null)
				{
					onScreenObscured();
				}
			}
			if (elapsed >= running.duration)
			{
				// Handlers are cleared before the last call, so the caller can start the next one.
				Action complete = onTransitionComplete;
				cleanup();
				if (complete != null)
				{
					complete();
				}
			}
		}
	}
}
