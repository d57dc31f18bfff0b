/*
 * Tracks Facebook login and builds the list of friends shown as avatars. Login and logout requests
 * go through PlatformHelper. LoginFail, LoggedSuccefull and LogOUT_FB are the public handlers for
 * their outcomes. A stored flag makes Start reconnect if the last session ended logged in. After
 * login, friend unlock data reaches BestFriendsUnlock. It adds a FriendData for each friend and
 * level, starts each profile picture download and passes the list to AvatarManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;



[System.Serializable]
public class FriendData
{
    public string userID;
    public int level;
    public int id;
    public Sprite picture;
    public GameObject avatar;
}
public class FacebookManager : TSingleton<FacebookManager> {
    public static string userID;

    public Image logoutFB;

    /// <summary>
    /// Set only by a button press, so a failure popup appears for logins the player started and not
    /// for the automatic reconnect in Start.
    /// </summary>
    bool isClickFbBtn;
    /// <summary>
    /// saveID holds the last level seen by GetFriends and count the next id within that level; ids
    /// restart at 0 whenever the level changes, e.g. friends at levels 3, 3, 5 get ids 0, 1, 0.
    /// </summary>
    int saveID;
    int count = 0;
    public List<FriendData> Friends = new List<FriendData>();
	// Use this for initialization
	void Start () {
        CheckLogin();
	}

    void CheckLogin()
    {
        logoutFB.enabled = false;
        if (PlayerPrefs.GetInt(GameConfig.NamePrefabs.FB_Logged.ToString()) >= 1)
        {
            PlatformHelper.connectToFBUnity(TSingleton<GameValue>.Instance.stateTest);
        }
    }

    public void LoginFail(TypeNotification type)
    {
        if (isClickFbBtn == true)
        {
            isClickFbBtn = false;
            TSingleton<PopupManager>.Instance.ShowPopupNotification(type);
        }
    }

    public void LoginFB()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_UI(SoundType.UI_Click);
        isClickFbBtn = true;
        if (!TSingleton<GameValue>.Instance.isLoginFB)
        {
            PlatformHelper.doAnalyticsSendEvent(GameConfig.Analytic.category,
                                                GameConfig.Analytic.label_FB_login, 
                                                GameConfig.Analytic.label_FB_login,
                                                GameConfig.Analytic.value);
            PlatformHelper.connectToFBUnity(TSingleton<GameValue>.Instance.stateTest);
        }
        else
        {

            PlatformHelper.doAnalyticsSendEvent(GameConfig.Analytic.category,
                                    GameConfig.Analytic.label_FB_logout,
                                    GameConfig.Analytic.label_FB_logout,
                                    GameConfig.Analytic.value);
            PlatformHelper.logOutFBUnity(TSingleton<GameValue>.Instance.stateTest);

        }
    }

    public void LogOUT_FB()
    {
        
        logoutFB.enabled = false;
        isClickFbBtn = false;
        TSingleton<GameValue>.Instance.isLoginFB = false;
        PlayerPrefs.SetInt(GameConfig.NamePrefabs.FB_Logged.ToString(), 0);
        TSingleton<PopupManager>.Instance.skipPopup.isLoadFriend = false;
        for (int i = 0; i < Friends.Count; i++)
        {
            // Avatar objects are destroyed here because AvatarManager.Clear only empties its own
            // list.
            Destroy(Friends[i].avatar);
        }
        Friends.Clear();
        TSingleton<AvatarManager>.Instance.Clear();
    }
    public void LoggedSuccefull()
    {
        Debug.Log("Login FB Successful");
        PlayerPrefs.SetInt(GameConfig.NamePrefabs.FB_Logged.ToString(), 1);
        isClickFbBtn = false;
        logoutFB.enabled = true;
        TSingleton<GameValue>.Instance.isLoginFB = true;
        PlatformHelper.getFriendUnlockLevelUnity(TSingleton<GameValue>.Instance.stateTest);
        PlatformHelper.syncData(TSingleton<GameValue>.Instance.stateTest);
    }

    

    public void BestFriendsUnlock(BestFriendUnlock[] myfriends)
    {
        for (int i = 0; i < myfriends.Length; i++)
        {
            for (int j = 0; j < myfriends[i].friends.Length; j++)
            {
                GetFriends(myfriends[i].friends[j], myfriends[i].level);
            }
        }

        PlatformHelper.doAnalyticsSendEvent(GameConfig.Analytic.category, GameConfig.Analytic.label_Played_friends, GameConfig.Analytic.label_Played_friends, myfriends.Length);

        // Runs while the picture downloads are still pending, so avatars get their FriendData
        // before FriendData.picture is filled in by GetPictureCor.
        TSingleton<AvatarManager>.Instance.CheckFriendsList(Friends);
    }

    void GetFriends(string id, int level)
    {
        FriendData friend = new FriendData();
        if (saveID != level)
        {
            saveID = level;
            count = 0;
        }

        friend.id = count++;
        friend.level = level;
        Friends.Add(friend);
        GetPictureByURL(id, friend);
    }

    public void GetPictureByURL(string url, FriendData friend)
    {

        StartCoroutine(GetPictureCor(url, friend));
    }

    IEnumerator GetPictureCor(string id, FriendData friend)
    {
        Sprite sprite = new Sprite();
        // The id goes into a Graph API URL for the square profile picture; Sprite.Create then cuts
        // a 50 by 50 rect from the texture.
        WWW www = new WWW("http://graph.facebook.com/" + id + "/picture?type=square");
        yield return www;
        sprite = Sprite.Create(www.texture, new Rect(0, 0, 50, 50), new Vector2(0.5f, 0.5f), 1);
        friend.picture = sprite;

    }

}
