using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Show number level player unlocked
/// </summary>
[RequireComponent(typeof(Text))]
public class UnlockNumberLevel : MonoBehaviour {
	public Text myTxt;
	int value;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// The text changes only when the value changes. Values of 0 or less keep the previous
		// text, and because value starts at 0, a pass count of 0 never writes.
		if (value != GameValue.Instance.levelCurrentPass) {
			value = GameValue.Instance.levelCurrentPass;
			if(value > 0){
				myTxt.text = "Completed level " + value;
			}
		}
	}
}
