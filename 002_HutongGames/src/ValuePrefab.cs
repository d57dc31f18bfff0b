/*
 * Shows one player value, chosen by typePrefab, in the attached Text; it checks GameValue every
 * frame and rewrites the text only when the number changes.
 */
using UnityEngine;
using UnityEngine.UI;
[RequireComponent (typeof(Text))]
public class ValuePrefab : MonoBehaviour {

	public GameConfig.NamePrefabs typePrefab;

	Text myTxt;
	/// <summary>
	/// Starts at 0, matching the "0" written in Start, so a player value of 0 causes no rewrite.
	/// </summary>
	int value;
	public Text MyText
	{
		get{
			if(myTxt == null){
				myTxt = GetComponent<Text>();
			}
			return myTxt;
		}
	}
	// Use this for initialization
	void Start () {
        MyText.text = "0";
	}
	
	// Update is called once per frame
	void Update () {
		if (value != GameValue.Instance.GetPlayer(typePrefab)) {
			value = GameValue.Instance.GetPlayer(typePrefab);
            MyText.text = value.ToString();
		}
	}
}
