/*
 * Plays a frame-by-frame sprite animation: the normal frames loop until Effect switches to the
 * dissapear frames, which play once and then hide the image. Update calls CountDown, which adds up
 * frame time and calls SetAnimation each time speed seconds have passed. SetAnimation shows the
 * next frame and handles the wrap at the end of the sequence. Start calls Reset first, which shows
 * normal[0], so normal must hold at least one sprite.
 */
using UnityEngine;

public class AnimationSprite : MonoBehaviour {

    
    public SpriteRenderer image;

    public float speed = 0f;
    public Sprite[] normal;
    public Sprite[] dissapear;

    public bool isPlay;
    public bool isEffect;
    int indexAnim = 0;
    float countTime = 0;
    // Use this for initialization
    void Start () {
        Reset();

    }
    public  void Reset()
    {

        countTime = 0;
        indexAnim = 0;

        this.image.sprite = normal[0];
        isPlay = true;
        isEffect = false;
        this.image.enabled = true;
        this.image.transform.localScale = Vector3.one * 0.6f;
        speed = 0.1f;

    }


    public  void Effect()
    {

        countTime = 0;
        indexAnim = 0;
        this.image.sprite = dissapear[0];
        isEffect = true;
        this.image.transform.localScale = Vector3.one;
        speed = 0.05f;


    }


    // Update is called once per frame
    void Update() {

     
        if (isPlay)
        {
            if (!isEffect)
            {
                    CountDown(normal, true);
            }
            else
            {

                    CountDown(dissapear, false);
            }
        }
      

    }


    void CountDown(Sprite[] animations,bool isLoop)
    {
       
       
            countTime += Time.deltaTime;
            if (countTime >= speed)
            {
                countTime = 0;
                SetAnimation(animations, isLoop);

            }

       

    }



    void SetAnimation(Sprite[] animations, bool isLoop)
    {

       
            // With three frames, the ticks show frames 0, 1 and 2. On the fourth tick indexAnim is
            // 3, so a looping sequence shows frame 0 again and a one-shot stops.
            if (indexAnim >= animations.Length)
            {
                indexAnim = 0;
                // After the last frame has shown, a looping sequence restarts. A one-shot hides the
                // image and clears isPlay.
                this.image.enabled = isLoop;
                isPlay = isLoop;
                if (!isLoop)
                {
                    return;
                }
            }

            this.image.sprite = animations[indexAnim];
            indexAnim++;
        

    }


}
