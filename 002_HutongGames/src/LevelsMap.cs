using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The map's level buttons in level order: levels up to max_level are unlocked, and choosing one
/// plays it, after the story film the first time.
/// </summary>
public class LevelsMap : TSingleton<LevelsMap> {

	public Button[] levels;

	public static LevelsMap _instance
	{
		get { return Instance; }
	}

	void Start()
	{
		Reset();
	}

	public void Reset()
	{
		// A new player has level 1 unlocked.
		int maxLevel = Mathf.Max(TSingleton<GameValue>.Instance.player.max_level, 1);
		for (int i = 0; i < levels.Length; i++) {
			levels[i].interactable = i < maxLevel;
		}
	}

	/// <summary>
	/// id is 1-based, as DataManager reads LevelSelected.
	/// </summary>
	public void EventBtn_Level(int id)
	{
		if (id < 1 || id > levels.Length || !levels[id - 1].interactable) {
			return;
		}
		TSingleton<SoundManager>.Instance.PlaySFX_UI(SoundType.UI_Click);
		PlayerPrefs.SetInt(GameConfig.NamePrefabs.LevelSelected.ToString(), id);
		// The story plays before a level until it has been watched; its Skip loads the level.
		if (PlayerPrefs.GetInt(GameConfig.NamePrefabs.isStory.ToString()) < 1) {
			TSingleton<HomeEvent>.Instance.ShowStory();
			return;
		}
		TSingleton<Transitions>.Instance.LoadScene("Main");
	}
}
