/*
 * Moves a row of middle-layer sprites sideways by currentSpeed every frame, not scaled by frame
 * time. Any sprite past MAX_POSITION + 2 respawns on the other side with a new random sprite.
 * SetDirection sets both the speed sign and the respawn side. Until it is called, direction is
 * zero, so no sprite is recycled.
 */
using UnityEngine;

public class BGMiddle_2 : BGDirection
{
    public Sprite[] listSprite;
    public SpriteRenderer[] listMiddle;
    public float speed;
    private float direction;
   public  float currentSpeed;
    public  float MAX_POSITION = 16.0f;
    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < listMiddle.Length; i++)
        {
            listMiddle[i].sprite = listSprite[Random.Range(0, listSprite.Length)];
        }
        
    }

    public override void SetDirection(float dir)
    {
        direction = dir;
        currentSpeed = speed * dir;
 
    }

    // Update is called once per frame
    void Update()
    {
 
        Move();
        Pool();
    }
    void  Move()
    {
        for (int i = 0; i < listMiddle.Length; i++)
        {
            listMiddle[i].transform.localPosition += new Vector3(currentSpeed, 0, 0);
        }
    }
    void Pool()
    {
        for (int i = 0; i < listMiddle.Length; i++)
        {
            if (direction != 0)
            {
                Vector3 pos = listMiddle[i].transform.localPosition;
                if (Mathf.Abs(pos.x) > MAX_POSITION +2)
                {
                    // With MAX_POSITION 16 and direction 1, the respawn x is between -16 and -13.
                    listMiddle[i].transform.localPosition = new Vector3((MAX_POSITION - Random.Range(0.0f, 3.0f)) * (-direction) , pos.y, pos.z);
                    listMiddle[i].sprite = listSprite[Random.Range(0,listSprite.Length)];
                    
                }
            }
        }
    }
}
