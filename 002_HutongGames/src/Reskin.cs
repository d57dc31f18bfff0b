/*
 * Picks a visual theme from the level index and applies it to the background, the ground and boss
 * room sprites, and per-type sprites for map objects. GetSkinById must run before SetSkin, which
 * acts on the skin it chose, and before SkinObject components call GetSpriteByType. ReskinGround
 * swaps each ground sprite found in skinLand for the sprite at the same index in the theme's skin
 * array.
 */
using UnityEngine;

public enum SkinType
{
    Tree, Rock
}

[System.Serializable]
public class SpriteBySkin
{
    public SkinType type;
    public Sprite image;
}

[System.Serializable]
public class SkinLevel
{
    public string name;
    /// <summary>
    /// Highest zero-based level index this theme covers.
    /// </summary>
    public int idMax;
    public GameObject background;
    public Sprite[] skin;

    public SpriteBySkin[] objectMaps;
    public bool isChangeSkin;
}

public class Reskin : TSingleton<Reskin> {

    public SkinLevel currentSkin;
    public Sprite[] skinLand;
    public GameObject ground;
    public GameObject bossRoom;
    public SkinLevel[] skins;

    public void GetSkinById(int idLevel)
    {
        currentSkin = null;
        for (int i = 0; i < skins.Length; i++)
        {
            // Themes must be listed in ascending idMax order. With idMax 9, 19, 29, level index 12
            // takes the second theme. An index above 29 leaves currentSkin null, so SetSkin
            // changes nothing.
            if (idLevel <= skins[i].idMax)
            {
                currentSkin = skins[i];
                break;
            }
        }
    }

    public Sprite GetSpriteByType(SkinType type, bool isRandom = false)
    {
        SkinLevel mSkin = currentSkin;
        if (isRandom && skins.Length > 0)
        {
            mSkin = skins[Random.Range(0, skins.Length)];
        }

        for (int i = 0; i < mSkin.objectMaps.Length; i++)
        {
            if(type == mSkin.objectMaps[i].type)
            {
                return mSkin.objectMaps[i].image;
            }
        }
        return null;
    }

    void ResetBackground()
    {
        for (int i = 0; i < skins.Length; i++)
        {
            skins[i].background.SetActive(false);
        }
    }

    public void SetSkin(int id)
    {
        if (currentSkin != null)
        {
            // Every background is turned off first, so only the chosen one stays visible.
            ResetBackground();
            currentSkin.background.SetActive(true);
            if (currentSkin.isChangeSkin)
            {
                ReskinGround(ground, currentSkin);
                ReskinGround(bossRoom, currentSkin);
            }
        }
    }

    int GetIndexBySprite(Sprite sp)
    {
        if(sp == null)
        {
            return -1;
        }
        for (int i = 0; i < skinLand.Length; i++)
        {
            if(sp == skinLand[i])
            {
                return i;
            }
        }
        return -1;
    }

    void ReskinGround(GameObject parent, SkinLevel level)
    {
        SpriteRenderer[] children = parent.GetComponentsInChildren<SpriteRenderer>();
        int index = -1;
        for (int i = 0; i < children.Length; i++)
        {
            index = GetIndexBySprite(children[i].sprite);
            // Sprites not found in skinLand, or past the end of this theme's skin array, keep
            // their current image.
            if(index >= 0 && index < level.skin.Length)
            {
                children[i].sprite = level.skin[index];
            }
            else
            {
                Debug.Log("Skin NOT Change!");
            }
        }
    }
}
