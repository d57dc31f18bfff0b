/*
 * Fixes the main camera's visible width at 19.2 world units for any screen aspect ratio.
 */
using UnityEngine;

public class CameraFixed : MonoBehaviour {

	public const float WIDTHSCREEN = 1920;


    [HideInInspector]
	void Awake()
	{

        Camera.main.orthographicSize = WIDTHSCREEN * Screen.height / Screen.width * 0.005f;

     
    }

	




}
