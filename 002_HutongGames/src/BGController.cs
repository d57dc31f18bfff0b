/*
 * Scrolls a grid of background tiles with the player and moves tiles that leave the camera view to
 * the opposite edge, so the backdrop never runs out. Each frame Update calls Move with axisX and
 * axisY. Move scales speed by the player's x velocity relative to the PlayMaker global
 * NormalSpeed, shifts this object, then calls CheckPosition. CheckPosition wraps any tile farther
 * from the camera than half the view plus one tile. topLeft and botRight mark the grid's bounds
 * and shift after each wrap, so later wraps land next to the current edge.
 */
using UnityEngine;

public class BGController : MonoBehaviour
{

    public Transform cam;
    public Sprite[] lstSprite;
    public SpriteRenderer[] lstObj;
    public Rigidbody2D playerRigid;

    public Transform topLeft;
    public Transform botRight;
    
    public float speed;

    public float axisX = 0f;
    public float axisY = 0f;
    
    public float sizeTile = 0f;

    private float widthCam = 0f;
    private float heightCam = 0f;
    private float normalSpeed;
    private float speedFollow;

    private bool isChangeX;
    private bool isChangeY;

    private float yPlayer;
    
    /// <summary>
    /// Divisors that turn the count of wrapped tiles into the bounds shift in CheckPosition.
    /// </summary>
    float sizeX = 9;
    float sizeY = 5;
    void Start()
    {

        Init();

    }


    /// <summary>
    /// speedFollow is speed times the ratio of the player's x velocity to NormalSpeed. With speed
    /// 2, NormalSpeed 5 and velocity 10, speedFollow is 4. Without a player rigidbody the ratio is
    /// 1.
    /// </summary>
    void SetSpeed()
    {
        float sppedX;
        if (playerRigid != null)
        {
            sppedX = playerRigid.velocity.x;
        }
        else
        {
            sppedX = normalSpeed;
        }



        speedFollow = speed * sppedX / normalSpeed;
    }

    void Init()
    {
        // The orthographic size is half the view height, so size 5 with aspect 16/9 gives a view
        // of 10 by about 17.8 world units.
        heightCam = 2f * Camera.main.orthographicSize;
        widthCam =  heightCam * Camera.main.aspect;

        normalSpeed = HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmFloat("NormalSpeed").Value;



        for (int i=0; i < lstObj.Length; i++)
        {
            lstObj[i].sprite = lstSprite[Random.Range(0, lstSprite.Length)];
        }
        

  

    }

    void Move(float dirX, float dirY)
    {
        SetSpeed();

        // Only the magnitude of speedFollow is used, so dirX and dirY alone set the direction.
        // Vertical motion is cut to 30 percent.
        transform.localPosition += new Vector3(dirX * Mathf.Abs(speedFollow), dirY * Mathf.Abs(speedFollow) *0.3f, 0) * Time.deltaTime;
        CheckPosition(dirX,dirY);
    }

    void CheckPosition(float dirX, float dirY)
    {

        int plusX = 0;
        int plusY = 0;
        isChangeX = false;
        isChangeY = false;
        for (int i = 0; i < lstObj.Length; i++)
        {
            Vector3 currentPos = lstObj[i].transform.localPosition;


            Vector2 dir = lstObj[i].transform.position - cam.position;
       
            // Only values of at least 1 or at most -1 wrap tiles on an axis; anything in between
            // leaves that axis alone.
            if(dirX >= 1)
            {
                if (dir.x > (widthCam + sizeTile) / 2)
                {
                       // ex keeps the tile's offset from the right bound and mirrors it past the
                       // left bound. With botRight.x 8, tile x 8, topLeft.x 0 and sizeTile 2, the
                       // tile moves to -2.
                       float ex = botRight.localPosition.x - currentPos.x;
                    
                    lstObj[i].transform.localPosition = new Vector3(topLeft.localPosition.x - sizeTile  - ex, currentPos.y, currentPos.z);
                    lstObj[i].sprite = lstSprite[Random.Range(0, lstSprite.Length)];
                    isChangeX = true;
                    plusX++;
                }
                
            }else if(dirX <= -1)
            {
                 

                 if (dir.x < -(widthCam + sizeTile) / 2)
                {

                    
                    float ex = currentPos.x -  topLeft.localPosition.x;
                   lstObj[i].transform.localPosition = new Vector3(botRight.localPosition.x + sizeTile + ex, currentPos.y, currentPos.z);
                    lstObj[i].sprite = lstSprite[Random.Range(0, lstSprite.Length)];

                    isChangeX = true;
                    plusX++;
                }
            }



            if (dirY >= 1)
            {

                 if (dir.y > (heightCam + sizeTile) / 2)
                {
                    float e = topLeft.localPosition.y - currentPos.y;
                    lstObj[i].transform.localPosition = new Vector3(currentPos.x, botRight.localPosition.y - sizeTile - e, currentPos.z);
                    lstObj[i].sprite = lstSprite[Random.Range(0, lstSprite.Length)];
                    

                    isChangeY = true;
                    plusY++;
                }
                
            }
            else if (dirY <= -1)
                {
                   

                    if (dir.y < - (heightCam + sizeTile) / 2)
                {

                    float e =  currentPos.y - botRight.localPosition.y;
                    lstObj[i].transform.localPosition = new Vector3(currentPos.x, topLeft.localPosition.y + sizeTile + e, currentPos.z);
                    lstObj[i].sprite = lstSprite[Random.Range(0, lstSprite.Length)];

                    isChangeY = true;
                    plusY++;
                }

                
            }


        }


         


        // The bounds move by sizeTile times plusX / sizeY, so sizeY wrapped tiles shift them by
        // one tile. With 5 wrapped tiles, sizeY 5, sizeTile 2 and dirX 1, both bounds move 2 to
        // the left. sizeY is a float, so the ratio is not truncated.
        if (isChangeX)
        {


            topLeft.localPosition = new Vector3(topLeft.localPosition.x - dirX * sizeTile * (plusX / sizeY), topLeft.localPosition.y,topLeft.localPosition.z);
            botRight.localPosition = new Vector3(botRight.localPosition.x - dirX * sizeTile * (plusX / sizeY), botRight.localPosition.y, botRight.localPosition.z);


        }
        if (isChangeY)
        {


            topLeft.localPosition = new Vector3(topLeft.localPosition.x, topLeft.localPosition.y - dirY * sizeTile * (plusY / sizeX), topLeft.localPosition.z);
            botRight.localPosition = new Vector3(botRight.localPosition.x, botRight.localPosition.y - dirY * sizeTile * (plusY / sizeX), botRight.localPosition.z);


        }


    }
  
        

   
    void Update()
    {

            Move(axisX,axisY);
     

    }


}
