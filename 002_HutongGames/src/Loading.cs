/*
 * Animates the loading label through one, two and three dots, advancing one step each time speed
 * seconds accumulate.
 */
using UnityEngine;
using UnityEngine.UI;

public class Loading : MonoBehaviour {

	public float speed;
	public Text loadingTxt;

	float countTime;
	int index;

	void Start () {
		countTime = 0;
		index = 0;
		loadingTxt.text = "Loading.";
	}
	void SetText()
	{
		index ++;
		index = index > 2 ? 0 : index;
		if (index == 0) {
			loadingTxt.text = "Loading.";
		} else if (index == 1) {
			loadingTxt.text = "Loading..";
		} else {
			loadingTxt.text = "Loading...";
		}
	}
	public void UpdateText(float time)
	{
		Debug.Log("UpdateText " + time);
		countTime += time;
		if (countTime >= speed) {
			countTime = 0;
			SetText();
		}
	}
	void Update()
	{
		countTime += Time.deltaTime;
		if (countTime >= speed) {
			countTime = 0;
			SetText();
		}
	}
}
