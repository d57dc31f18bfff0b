/*
 * Saves a numbered screenshot on every frame the C key is held, keeping the next index in
 * PlayerPrefs so that numbering continues across sessions.
 */
using UnityEngine;

public class CaptureScreenshot : MonoBehaviour
{
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetKey("c"))
        {
            doCaptureScreen();
        }
	}

    public void doCaptureScreen()
    {
        int ss_index = PlayerPrefs.GetInt("CaptureScreenshotIndex", 0);
        Application.CaptureScreenshot("Screenshot" + ss_index + ".png");
        ss_index++;
        PlayerPrefs.SetInt("CaptureScreenshotIndex", ss_index);
    }
}
