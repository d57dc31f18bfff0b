/*
 * Moves the camera toward a target each frame with SmoothDamp, keeping it ahead of the target by a
 * padding sized as a fraction of the visible view. It also tells each background layer which way
 * the camera is heading. Start turns the padding fractions into world units, Reset rescales them
 * for a new player start, and SetLevel stops following on boss levels.
 */
using UnityEngine;

public class CameraFollow : TSingleton<CameraFollow> {

    [Header("=> Padding Camera")]
    public float paddingLeft;
    public float paddingBottom;
    public float smoothTime;

    [Header("=> Axis Follow")]
    public bool isVertical;
    public bool isHorizontal;
    public bool isDown;

    [Header("=> Object Target")]
    public GameObject goTarget;
    public Transform goDirection;
    public float targetX;
    public float targetY;
    public BGDirection[] layers;

    //Private
    float m_PaddingX;
    float m_PaddingY;
    Vector3 velocity = Vector3.zero;
    Vector3 targetPosition;
    bool isBossLevel;
    float oldx;
    float oldy, x, y;

    void Start() {
        // With orthographic size 5, aspect 1.78 and paddingLeft 0.2, the view is about 17.8 units
        // wide and the offset is 2*5*1.78*0.2 = 3.56.
        m_PaddingX = 2f * Camera.main.orthographicSize * Camera.main.aspect * paddingLeft;
        m_PaddingY = 2f * Camera.main.orthographicSize * paddingBottom;
        targetX = transform.position.x;
        targetY = transform.position.y;
    }

    public void SetX(float x) {
        targetX = x + m_PaddingX;
    }

    public void SetY(float y) {
        targetY = y + m_PaddingY;
    }

    public void UpdatePaddingLeft() {
        m_PaddingX = 2f * Camera.main.orthographicSize * Camera.main.aspect * paddingLeft;
    }

    void Update() {
        if (!isBossLevel) {
            Follow();
        }
    }

    private void Follow() {
        // With all three axes on, the lead is half the padding and y tracks the target fully. The
        // lead is multiplied by goDirection's x scale, so a negative scale puts it on the left.
        if (isHorizontal && isVertical && isDown) {
            x = goTarget.transform.position.x + 0.5f * Mathf.Abs(m_PaddingX) * goDirection.localScale.x;
            y = goTarget.transform.position.y;

            targetPosition = new Vector3(x, y, transform.position.z);
            transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref velocity, smoothTime);
        } else {
            if (isHorizontal) {
                x = goTarget.transform.position.x + Mathf.Abs(m_PaddingX) * goDirection.localScale.x;
            } else {
                x = targetX;
            }

            if (isVertical) {

                // Without isDown the camera holds targetY while the target is at or below it, and
                // climbs only when the target rises above.
                if (targetY >= goTarget.transform.position.y && !isDown) {
                    y = targetY;
                } else {
                    y = goTarget.transform.position.y;
                }

            } else {
                y = targetY;
            }

            targetPosition = new Vector3(x, y, transform.position.z);
            transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref velocity, smoothTime);
        }

        for (int i = 0; i < layers.Length; i++) {
            if (isHorizontal) {
                // Direction is the sign of oldx minus x, so a rightward move gives -1. Changes
                // under 0.01 count as standing still.
                if (Mathf.Abs(oldx - x) >= 0.01f) {
                    layers[i].SetDirection(Mathf.Sign(oldx - x));
                } else {
                    layers[i].SetDirection(0);
                }
            } else {
                layers[i].SetDirection(0);
            }
        }
        oldx = x;
    }

    public void Reset(Vector3 pos, float scale) {
        if (isActiveAndEnabled && !isBossLevel) {
            // The padding takes the sign of scale, which SetX uses to offset the start; Follow
            // reads only its size.
            paddingLeft = scale * Mathf.Abs(paddingLeft);
            UpdatePaddingLeft();
            SetX(pos.x);
            SetY(pos.y);
            transform.position = new Vector3(targetX, targetY, transform.position.z);
        }
    }

    public void SetLevel(bool isBoss) {
        isBossLevel = isBoss;
        if (isBoss) {
            for (int i = 0; i < layers.Length; i++) {
                layers[i].SetDirection(0);
            }
        }
    }
}
