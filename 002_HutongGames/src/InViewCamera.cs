/*
 * Turns this object's Spine animations off while it sits well outside the camera view, and back on
 * when it returns. Update converts the position to viewport coordinates each frame. It toggles
 * only when the inside/outside state changes, which isCheck tracks.
 */
using UnityEngine;
using Spine.Unity;

public class InViewCamera : MonoBehaviour
{
    private Camera cam;
    private Vector3 screenPos;
    private SkeletonAnimation[] anim;
    private bool isCheck = false;
    /// <summary>
    /// Margin in viewport units. With 0.3, x from -0.3 to 1.3 counts as visible, so 1.35 switches
    /// the animations off.
    /// </summary>
    private float delta = 0.3f;
    // Use this for initialization
    void Start()
    {
        cam = Camera.main;
        anim = GetComponentsInChildren<SkeletonAnimation>();
        isCheck = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (anim == null) return;
        CheckinView();
    }

    void CheckinView()
    {
        screenPos = cam.WorldToViewportPoint(transform.position);
        if (screenPos.x < -delta || screenPos.x > 1 + delta || screenPos.y < -delta || screenPos.y > 1 + delta)
        {
            if (isCheck)
            {
                SetAnim(false);
            }
        }
        else if (!isCheck)
        {
            SetAnim(true);
        }
    }

    void SetAnim(bool state)
    {
        for (int i = 0; i < anim.Length; i++)
        {
            anim[i].valid = state;
        }
        isCheck = state;

        if (state)
        {
            Swamp();
        }
    }

    void Swamp()
    {
        if (this.gameObject.name.Contains("Swamp"))
        {
            for (int i = 0; i < anim.Length; i++)
            {
                // Objects with Swamp in their name restart at a random speed between 0 and 1 each
                // time they come back into view.
                anim[i].timeScale = Random.value;
            }
        }
    }
}
