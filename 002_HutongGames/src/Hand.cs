/*
 * After timeWait seconds without a Reset, moves the hand object to the player's position plus
 * delta and shows it once; Reset hides it and restarts the timer.
 */
using UnityEngine;

public class Hand : MonoBehaviour {

	public float timeWait;
	public GameObject hand;
	public Transform player;
	public Vector3 delta;

	float countTime;
	bool isShow = false;
	void Start () {
		Reset();
	}
	public void Reset()
	{
		hand.SetActive(false);
		countTime = 0;
		isShow = false;
	}
	void Update()
	{
		if (!isShow) {
			CountDown();
		}
	}
	void CountDown()
	{
		countTime += Time.deltaTime;
		if (countTime >= timeWait) {
			countTime = 0;
			hand.transform.position = player.position + delta;
			hand.SetActive(true);
			isShow = true;
		}
	}
}
