using UnityEngine;
using System.Collections;

/// <summary>
/// CFX_ShurikenThreadFix:
/// Used on Shuriken particle systems to add CPU cores utilization.
/// Requirements: Unity 4.0.1 and Win/Mac standalone or OSX/iOS editor platform.
/// </summary>
public class CFX_ShurikenThreadFix : MonoBehaviour
{
    ParticleSystem[] systems;

    /// <summary>
    /// The child systems are collected again on every enable, so systems added later are included.
    /// </summary>
    void OnEnable()
    {
        systems = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in systems)
        {
            ParticleSystem.EmissionModule e = ps.emission;
            e.enabled = false;
        }
        // Emission is turned off now and back on with Play one frame later, so every child system
        // starts together on the next frame.
        StartCoroutine("WaitFrame");
    }

    IEnumerator WaitFrame()
    {
        yield return null;

        foreach (ParticleSystem ps in systems)
        {
            ParticleSystem.EmissionModule e = ps.emission;
            e.enabled = true;
            ps.Play(true);
        }
    }
}
