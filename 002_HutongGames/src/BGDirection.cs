/*
 * Base type for background layers whose scroll direction can be set; SetDirection does nothing
 * here.
 */
using UnityEngine;

public class BGDirection : MonoBehaviour
{
  

    public virtual void SetDirection(float dir)
    {
        
    }
}
