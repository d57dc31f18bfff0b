/*
 * Spins this object about z by a fixed random amount each frame, chosen between -speed and speed.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour {

	public float speed;
    private float rdSpeed;
	void Start () {
        rdSpeed = Random.Range(-speed, speed);
	}
	void Update () {
        transform.Rotate(new Vector3(0, 0, rdSpeed));
	}
}
