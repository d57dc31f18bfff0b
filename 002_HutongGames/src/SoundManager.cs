/*
 * Owns three audio sources, for background music, effects and UI sounds, and plays clips looked up
 * by SoundType. It turns the saved on/off settings into volumes. A music fade started by OffBGM
 * runs frame by frame in Update.
 */
using UnityEngine;

public enum SoundType
{
	BGM_Map, BGM_Story, UI_Click, UI_PopupShow, UI_PopupHide, UI_BonusVideo
}

public enum TypeAudio
{
	BGM, Effect, UI
}

[System.Serializable]
public class Sound
{
	public SoundType type;
	public AudioClip clip;
}

public class SoundManager : TSingleton<SoundManager> {


	public AudioSource Background;
	public AudioSource Effect;
	public AudioSource SUI;
	public Sound[] sounds;
	int mIndexSound;
	private float m_volume = 1f;

	bool isStopBGM;
	float timeOff;
	float countTime;
	float currentVolume;

	/// <summary>
	/// Returns the clip of the first entry with the type, or null when none matches.
	/// </summary>
	AudioClip GetSoundByType(SoundType type, Sound[] _Clips)
	{
		foreach (Sound s in _Clips) {
			if (s.type == type)
				return s.clip;
		}
		return null;
	}

	void Init()
	{
		// Sources not assigned in the inspector are added here, in Start before CheckOn, which
		// sets their volumes.
		if (Background == null) {
			Background = gameObject.AddComponent<AudioSource>();
		}
		if (Effect == null) {
			Effect = gameObject.AddComponent<AudioSource>();
		}
		if (SUI == null) {
			SUI = gameObject.AddComponent<AudioSource>();
		}
	}
	
	public void PlaySFX_UI(SoundType type)
	{
		SUI.PlayOneShot (GetSoundByType (type, sounds), m_volume);
	}
	
	public void PlaySFX_EF(SoundType type)
	{
		Effect.PlayOneShot (GetSoundByType (type, sounds), m_volume);
	}

	public void PlaySFX_EF(AudioClip clip)
	{
		Effect.PlayOneShot (clip);
	}

	/// <summary>
	/// stop other player when player die.
	/// </summary>
	public void StopSFX_SE()
	{
		Effect.Stop ();
	}
	
	public void PlaySFX_BGM(SoundType type, bool isloop = true)
	{
		AudioClip clip = GetSoundByType (type, sounds);
		Background.clip = clip;
		Background.Play ();
		Background.loop = isloop;
		isStopBGM = false;
		
		//if play sound when off music, auto set on off to true
		int offOn = PlayerPrefs.GetInt (GameConfig.NamePrefabs.OffMusic.ToString ());
		if (offOn <= 0f)
			SetSoundVolume (1f, TypeAudio.BGM);
	}
	
	
	void Start()
	{
		Init ();
		CheckOn ();
	}
	
	void CheckOn()
	{	/// check volume sound and music
		int checkSound = PlayerPrefs.GetInt (GameConfig.NamePrefabs.OffSound.ToString ());
		int checkMusic = PlayerPrefs.GetInt (GameConfig.NamePrefabs.OffMusic.ToString ());
		
		SetSoundVolume ((checkMusic <= 0) ? 1f : 0, TypeAudio.BGM);
		SetSoundVolume ((checkSound <= 0) ? 1 : 0, TypeAudio.Effect);
	}
	
	public void SetSoundVolume(float value, TypeAudio type)
	{
		
		value = (value < 0f) ?  0f : value;
		value = (value > 1f) ?  1f : value;
		if (type == TypeAudio.BGM) {
			// Music volume is value minus 0.5, so the full setting of 1 gives 0.5, 0.75 gives
			// 0.25, and 0.5 or less is silent; effects and UI get value unchanged.
			if (value <= 0.5f)
				Background.volume = 0f;
			else
				Background.volume = value - 0.5f;
		} else {
			Effect.volume = value;
			SUI.volume = value;
		}
	}

	public void OffBGM(float time)
	{

		currentVolume = Background.volume;
		// Music that is already silent needs no fade.
		if (currentVolume <= 0f) {
			isStopBGM = false;
			return;
		}

		isStopBGM = true;
		timeOff = time;
		countTime = timeOff;
	}
	
	void Update()
	{
		if (isStopBGM) {

			countTime -= Time.deltaTime;
			if (countTime <= 0f) {
				isStopBGM = false;
				SetSoundVolume (0f, TypeAudio.BGM);
				return;
			}
			// Linear fade: from a starting volume of 0.5 over time 2, after one second the volume
			// is 0.25; when the count reaches zero, SetSoundVolume silences it.
			Background.volume = currentVolume * countTime / timeOff;
		}
	}
}
