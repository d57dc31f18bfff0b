/*
 * At start, replaces this sprite with the current theme's sprite of its type, or a random theme's
 * when isRandom is set; keeps the existing sprite if none is found.
 */
using UnityEngine;

public class SkinObject : MonoBehaviour {

    public SkinType type;
    public SpriteRenderer image;
    public bool isRandom;

	void Start () {
        Sprite sp = TSingleton<Reskin>.Instance.GetSpriteByType(type, isRandom);
        if(sp!=null)
            image.sprite = sp;
	}
}
