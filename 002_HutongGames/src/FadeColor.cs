/*
 * Fades an Image's alpha toward 0 or 1 and can shake it around its start position. Both are timed
 * independently of Time.timeScale, so they also run while the game is paused. FadeIn and FadeOut
 * set a target, and Update steps the fade until the alpha is within 0.001 of it, then sets
 * isComplete. Stop hides the image at once.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class FadeColor : MonoBehaviour {
    public float time;

    public bool isHide;
    public bool isShake;
    public float timeShake;
    [HideInInspector]
    public bool isComplete = false;

    float targetAnpha;
    Image myImg;
    bool isPlay = false;
    Vector3 originPos;
    public Image MyIMG
    {
        get
        {
            if (myImg == null)
            {
                myImg = GetComponent<Image>();
            }
            return myImg;
        }
    }

    Color currentColor;
    float deltaColor;
    float countTime = 0;
    float countTimeShake = 0;

    float radiusShake = 5;
    bool isShaking = false;
    /// <summary>
    /// Dividing by timeScale undoes scaling, e.g. 0.008 at scale 0.5 gives 0.016; at scale 0 the
    /// unscaled delta is used.
    /// </summary>
    public float deltaTime
    {
        get
        {
            if (Time.timeScale > 0)
            {
                return Time.deltaTime / Time.timeScale;
            }
            return Time.unscaledDeltaTime;
        }
    }

    void Awake()
    {
        myImg = GetComponent<Image>();
        targetAnpha = MyIMG.color.a;
        originPos = transform.localPosition;
    }

    public void FadeOut()
    {
        countTime = 0;
        targetAnpha = 0;
        isPlay = true;
        isComplete = false;
    }

    public void FadeIn()
    {
        countTime = 0;
        targetAnpha = 1;
        isPlay = true;
        isComplete = false;
        if (isShake)
        {
            Shake();
        }
    }

    public void Stop()
    {
        isPlay = false;
        isComplete = false;
        currentColor = MyIMG.color;
        currentColor.a = 0;
        MyIMG.color = currentColor;
    }

    void Update()
    {
        // A shake runs its own time, past the end of the fade.
        DoShake();
        if (isComplete == true)
        {
            return;
        }
        DoFade();
    }
    void DoFade()
    {
        if (!isPlay || isComplete == true)
        {
            return;
        }

        countTime += deltaTime;
        currentColor = MyIMG.color;
        deltaColor = Mathf.Abs(currentColor.a - targetAnpha);
        if (deltaColor > 0.001f)
        {

            // The lerp starts from the current alpha each frame while the fraction countTime /
            // time grows, so the fade eases out; once countTime reaches time the fraction is 1 and
            // the alpha lands on the target.
            currentColor.a = Mathf.Lerp(currentColor.a, targetAnpha, countTime / time);
            MyIMG.color = currentColor;
        }
        else
        {
            currentColor.a = targetAnpha;
            MyIMG.color = currentColor;
            isComplete = true;
            isPlay = false;
        }
    }

    void Shake()
    {
        isShaking = true;
        countTimeShake = 0;

    }

    void DoShake()
    {
        if (!isShaking)
        {
            return;
        }
        countTimeShake += deltaTime;
        if (countTimeShake >= timeShake)
        {
            isShaking = false;
            countTimeShake = 0;
            transform.localPosition = originPos;
            return;
        }
        // The offset can reach radiusShake units in any direction, including z.
        transform.localPosition = originPos + Random.insideUnitSphere * radiusShake;
    }
}
