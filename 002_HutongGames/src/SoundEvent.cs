/*
 * Settings buttons for music and sound. The OffMusic and OffSound keys in PlayerPrefs hold 0 for
 * on (also the default when unset) and a positive value for off. Each toggle shows the matching
 * sprite and sets the SoundManager volume to 1 or 0.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ToggleButton {
	public Image button;
	public Sprite on;
	public Sprite off;

	public void IsOn(bool state)
	{
		if (state)
			button.sprite = on;
		else
			button.sprite = off;
	}
}

public class SoundEvent : MonoBehaviour 
{
	public ToggleButton music;
	public ToggleButton sound;

	void Start () 
	{
		CheckToggle ();
	}

	public void CheckToggle()
	{
		int stateSound = PlayerPrefs.GetInt (GameConfig.NamePrefabs.OffSound.ToString ());
		int stateMusic = PlayerPrefs.GetInt (GameConfig.NamePrefabs.OffMusic.ToString ());
		sound.IsOn (stateSound <= 0);
		music.IsOn (stateMusic <= 0);
		TSingleton<SoundManager>.Instance.SetSoundVolume ((stateSound <= 0) ? 1 : 0, TypeAudio.Effect);
		TSingleton<SoundManager>.Instance.SetSoundVolume ((stateMusic <= 0) ? 1 : 0, TypeAudio.BGM);
	}

	void ToggleClick(GameConfig.NamePrefabs prefab, ToggleButton toggle, TypeAudio type)
	{	
		TSingleton<SoundManager>.Instance.PlaySFX_UI(SoundType.UI_Click);

		int stateSound = PlayerPrefs.GetInt (prefab.ToString ());
		// Flips 0 to 1 and any other value to 0, then saves it and applies the same on/off rule as
		// CheckToggle.
		if (stateSound == 0)
			stateSound = 1;
		else
			stateSound = 0;
		
		toggle.IsOn (stateSound <= 0);
		
		PlayerPrefs.SetInt (prefab.ToString(), stateSound);
		TSingleton<SoundManager>.Instance.SetSoundVolume ((stateSound <= 0) ? 1 : 0, type);
	}

	public void SetMusic()
	{
		ToggleClick (GameConfig.NamePrefabs.OffMusic, this.music, TypeAudio.BGM);
	}

	public void SetSound()
	{
		ToggleClick (GameConfig.NamePrefabs.OffSound, this.sound, TypeAudio.Effect);
	}
}
