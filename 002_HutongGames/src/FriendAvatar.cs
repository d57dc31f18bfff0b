using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A friend's picture on the map, beside the level that friend has reached; friends of one level
/// stand side by side.
/// </summary>
public class FriendAvatar : MonoBehaviour {

	public Image picture;
	public Vector3 spacing;
	FriendData friendData;

	public FriendData FriendData
	{
		get { return friendData; }
		set
		{
			friendData = value;
			Button[] levels = TSingleton<LevelsMap>.Instance.levels;
			Transform level = levels[Mathf.Clamp(value.level - 1, 0, levels.Length - 1)].transform;
			transform.position = level.position + spacing * (value.id + 1);
		}
	}

	void Update()
	{
		// The picture arrives later, from FacebookManager's download.
		if (friendData != null && friendData.picture != null && picture.sprite != friendData.picture) {
			picture.sprite = friendData.picture;
			picture.enabled = true;
		}
	}
}
