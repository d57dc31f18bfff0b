/*
 * Animates a tree in wind as a loop of three phases, each run by whichever method treeBlow holds.
 * Windy leans and stretches the tree, Shake pushes the lean further, and Normal returns it to
 * rest. Update checks whether the transform matches a phase's end pose, resets countTime and swaps
 * the delegate, then calls it.
 */
using UnityEngine;

public class WindTree : MonoBehaviour {
    public float deltaScale;
    public float deltaRot;
    public float time;
    /// <summary>
    /// With deltaRot 10, Shake swings the tree from 10 to 13 degrees.
    /// </summary>
    float ratioShakeRot = 1.3f;

    Vector3 scaleWind;
    Vector3 rotWind;
    Vector3 scaleOrigin;

    private float countTime;
    public System.Action treeBlow;

    void Start()
    {
        
        scaleOrigin = transform.localScale;
        // The wind pose is narrower in X and taller in Y by deltaScale.
        scaleWind = new Vector3(scaleOrigin.x - deltaScale, scaleOrigin.y + deltaScale, 0);
        rotWind = new Vector3(0, 0, deltaRot);
        treeBlow = Windy;
    }
    void Windy() {
        countTime += Time.deltaTime;
            transform.localScale = Vector3.Lerp(scaleOrigin, scaleWind, countTime / time);
            transform.localEulerAngles = Vector3.Lerp(Vector3.zero , rotWind, countTime / time);
    }
    void Shake()
    {
        // Runs twice as fast as the other phases, so with time 1 it lasts about half a second.
        countTime += Time.deltaTime * 2;
        transform.localEulerAngles = Vector3.Lerp(rotWind, rotWind * ratioShakeRot, countTime / time);
    }
    void Normal()
    {
        countTime += Time.deltaTime;
        transform.localScale = Vector3.Lerp(scaleWind, scaleOrigin,countTime / time);
        transform.localEulerAngles = Vector3.Lerp(rotWind*ratioShakeRot, Vector3.zero, countTime / time);
    }

    void Update () {
        // Vector3 == compares approximately, and Lerp clamps its factor at 1, so each end pose is
        // reached and then held until it is detected here.
        if (transform.localScale == scaleOrigin && transform.localEulerAngles == Vector3.zero)
        {
            countTime = 0;
            // Cleared first, so Windy is the only handler whatever the delegate held before.
            treeBlow = null;
            treeBlow += Windy;
        }else if(transform.localScale == scaleWind && transform.localEulerAngles == rotWind)
        {
            countTime = 0;
            treeBlow -= Windy;
            treeBlow += Shake;
        }
        else if (transform.localScale == scaleWind && transform.localEulerAngles == rotWind*ratioShakeRot )
        {
            countTime = 0;
            treeBlow -= Shake;
            treeBlow += Normal;
        }
        treeBlow();
        
    }
}
