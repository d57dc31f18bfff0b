/*
 * Displays one row of the friend invite list: a name, a check mark and a picture. The row's check
 * state is stored on the DetailFB it shows. Each picture is downloaded once from the avatar URL
 * and cached on that DetailFB's sprite.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
public class ElementFB : MonoBehaviour
{
    public Image avatar;
    public Text txt_name;
    public Image iconChecked;
    public DetailFB data;
    
    public Sprite originSprite;

    // Use this for initialization
    void Start()
    {
        iconChecked.enabled = false;
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }
    public void Selected(bool state)
    {
        iconChecked.enabled = state;
        data.isChecked = state;
    }

    public void SelectFB()
    {

        iconChecked.enabled = !iconChecked.enabled;
        data.isChecked = iconChecked.enabled;
    }

    public void SetValueFB(DetailFB fb)
    {
        data = fb;
        txt_name.text = fb.name;
        iconChecked.enabled = fb.isChecked;
        // Resetting to the default sprite first keeps a reused row from showing the previous
        // friend's picture while a download runs.
        avatar.sprite = originSprite;
        if (data.sprite != null)
        {
            avatar.sprite = data.sprite;
        }
        else
        {
            GetPictureByURL(fb.avatar, avatar);
        }
    }

    void GetPictureByURL(string url, Image avatar)
    {
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(GetPictureCor(url, avatar));
        }

    }
	IEnumerator GetPictureCor(string url, Image avatar)
    {
        Sprite sprite = new Sprite();
        WWW www = new WWW(url);
        yield return www;
        sprite = Sprite.Create(www.texture, new Rect(0, 0, 50, 50), new Vector2(0.5f, 0.5f), 1);
        // The row may have been given another friend during the download, so the picture is only
        // applied if the URL still matches.
        if (url.Equals(data.avatar))
        {
            data.sprite = sprite;
            avatar.sprite = sprite;
        }
    }
}
