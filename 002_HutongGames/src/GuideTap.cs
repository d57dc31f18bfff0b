/*
 * Pauses the game with a tutorial prompt when the player enters this trigger, and resumes on the
 * next release of the left mouse button. The hand object comes from the inspector and stays shown
 * until that release.
 */
using UnityEngine;

public class GuideTap : MonoBehaviour {

    public int type;
    public Transform pointUI;

    public GameObject hand;

    private bool isWait = false;
    private bool isTap;

	// Use this for initialization
	void Start () {
        hand.SetActive(true);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.CompareTag("Player") && !isWait)
        {
            OnGuide();
        }
    }

    void OnGuide()
    {
        TSingleton<TapUI>.Instance.ShowText(type, GetPositionByCamera(pointUI.position));
        isWait = true;
        hand.SetActive(true);
        Time.timeScale = 0;
        isTap = false;
    }
    
    void Reset()
    {
        isWait = false;
    }
	
	// Update is called once per frame
	void Update () {
        // Input still reports button releases while timeScale is 0, so the tap is seen during the
        // pause. isTap limits it to one resume before Reset re-arms the trigger.
        if (isWait && Input.GetMouseButtonUp(0) && !isTap)
        {
            Invoke("Reset", 1f);
            TSingleton<TapUI>.Instance.HideText(type);
            hand.SetActive(false);
            Time.timeScale = 1f;
            isTap = true;
        }
	}

    Vector3 GetPositionByCamera(Vector3 position)
    {
        return position - Camera.main.transform.position;
    }
}
