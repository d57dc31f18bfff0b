/*
 * Shows one hint per enable, cycling through hints and saving the next index under the Hint pref;
 * XXX becomes the server's MAX_COIN.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hint : MonoBehaviour {

	public string[] hints;
	public Text text;
	int index;

	void OnEnable()
	{
		index = PlayerPrefs.GetInt("Hint");
		string hint = hints[index ++].Replace("XXX", GameValue.Instance.server.MAX_COIN.ToString());
		text.text = "Hint: " + hint;
		if (index >= hints.Length)
		{
			index = 0;
		}
		PlayerPrefs.SetInt("Hint", index);
		
	}
}
