/*
 * Holds a tweened object's three positions and duration; Awake prepares it for iTween.
 */
using UnityEngine;

public class ItweenPosition : MonoBehaviour {
	public Vector3 initPosition, showPosition, hidePosition;
	public float time;
	void Awake()
	{
		iTween.Init(gameObject);
	}
}
