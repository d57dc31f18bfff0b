/*
 * Pauses the game with a tutorial prompt when the player enters this trigger, and resumes once the
 * shared stop button reports a press. OnGuide shows the text and freezes time. Update then hides
 * it, restores time and re-arms the trigger a second later.
 */
using UnityEngine;

public class GuideStop : MonoBehaviour {

    public int type;
    public Transform pointUI;

    public GameObject hand;

    public bool isWait = false;
    private bool isTap;

	// Use this for initialization
	void Start () {
        hand = TSingleton<MainEvent>.Instance.handStop;
        hand.SetActive(true);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player") && !isWait)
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

    private void Update()
    {
        if (isWait && TSingleton<MainEvent>.Instance.isPressStop && !isTap)
        {
            // Invoke runs on scaled time, so the one-second re-arm starts counting only after
            // timeScale returns to 1 below.
            Invoke("Reset", 1f);
            TSingleton<TapUI>.Instance.HideText(type);
            hand.SetActive(false);
            Time.timeScale = 1f;
            isTap = true;
        }
    }

    Vector3 GetPositionByCamera(Vector3 position)
    {
        // Gives the point's offset from the camera, e.g. (3, 2, 0) with the camera at (1, 0, -10)
        // gives (2, 2, 10).
        return position - Camera.main.transform.position;
    }
}
