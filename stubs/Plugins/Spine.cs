// Stand-in for the Spine runtime (Spine.Unity): an animated skeleton that only keeps its switches.
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		public bool valid = true;
		public float timeScale = 1f;
	}
}
