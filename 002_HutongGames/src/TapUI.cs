using UnityEngine;

/// <summary>
/// Tutorial texts, one per guide type, shown at an offset from the screen centre.
/// </summary>
public class TapUI : TSingleton<TapUI> {

	public GameObject[] texts;

	public void ShowText(int type, Vector3 position)
	{
		texts[type].transform.localPosition = position;
		texts[type].SetActive(true);
	}

	public void HideText(int type)
	{
		texts[type].SetActive(false);
	}
}
