using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A friend's picture on the map, beside the level that friend has reached; friends of one level
/// stand side by side.
/// </summary>
public class FriendAvatar : MonoBehaviour {

	public Image picture;
	public Vector3 spacing;
	public FriendData FriendData;

	void Update()
	{
		// The avatars outlive the map, so each frame they follow their level's button while the
		// level map is there, and show the picture (downloaded later by FacebookManager) only then.
		LevelsMap map = TSingleton<LevelsMap>.Instance;
		bool onMap = FriendData != null && map != null && map.gameObject.activeInHierarchy;
		picture.enabled = onMap && FriendData.picture != null;
		if (!onMap) {
			return;
		}
		Button[] levels = map.levels;
		Transform level = levels[Mathf.Clamp(FriendData.level - 1, 0, levels.Length - 1)].transform;
		transform.position = level.position + spacing * (FriendData.id + 1);
		picture.sprite = FriendData.picture;
	}
}
