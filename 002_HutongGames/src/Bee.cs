/*
 * Drifts the object down and to the right each frame with a small sideways sine wobble.
 */
using UnityEngine;

public class Bee : MonoBehaviour
{
    public GameObject target;
    void Update()
    {
        transform.localPosition += new Vector3(1,-1,0) * Time.deltaTime * 1 + new Vector3(1,0,0) * Mathf.Sin(Time.time * 5) * 0.1f;
    }
}
