/*
 * Plays its FadeColor items in sequence: Play fades in the first, Update calls Next whenever the
 * current item completes, the previous item fades out when its isHide is set, and the page is
 * complete after the last.
 */
using UnityEngine;

public class Page : MonoBehaviour {
    public FadeColor[] listImg;
    [HideInInspector]
    public bool isComplete = false;
    public int index = -1;

    void Start () {
	}

    public void Stop()
    {
        isComplete = true;

        for (int i = 0; i < listImg.Length; i++)
        {
            listImg[i].isComplete = true;
        }
    }

    public void Reset()
    {
        index = -1;
        isComplete = false;

        for (int i = 0; i < listImg.Length; i++)
        {
            listImg[i].Stop();
        }
    }

    public void Play()
    {
        index = -1;
        isComplete = false;
        Next();
    }

    /// <summary>
    /// Index is -1 before Play, so the first call shows item 0; passing the end only sets
    /// isComplete.
    /// </summary>
    void Next () {
        index++;

        if (index >= listImg.Length) {
            isComplete = true;
            return;
        }

        listImg[index].FadeIn();
        if (index > 0 && listImg[index - 1].isHide) {
            listImg[index - 1].FadeOut();
        }
    }

    void Update()
    {
        if (isComplete) {
            return;
        }

        if (index < 0 || index >= listImg.Length) {
            return;
        }

        if (listImg[index].isComplete) {
            Next();
        }
    }
}
