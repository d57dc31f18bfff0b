/*
 * Creates an avatar object from the FriendAvatar prefab in Resources for each friend that lacks
 * one, parents it under this object and records it. Every friend in the list, new or not, then has
 * its data handed to the avatar's FriendAvatar component.
 */
using UnityEngine;
using System.Collections.Generic;

public class AvatarManager : TSingleton<AvatarManager> {
    public List<GameObject> avatars = new List<GameObject>();
    /// <summary>
    /// Only forgets the recorded avatars and destroys none of them.
    /// </summary>
    public void Clear()
    {
        avatars.Clear();
    }

    public void CheckFriendsList(List<FriendData> listFriend)
    {
        List<FriendData> friends = listFriend;
        for (int i = 0; i < friends.Count; i++)
        {
            CreateAvatar(friends[i]);
        }
    }

    void CreateAvatar(FriendData friendData)
    {


        GameObject avatar = friendData.avatar;
        if (avatar == null)
        {
            avatar = Instantiate(Resources.Load("Prefabs/FriendAvatar")) as GameObject;
            avatars.Add(avatar);
            friendData.avatar = avatar;
            avatar.transform.SetParent(transform);
        }

        avatar.GetComponent<FriendAvatar>().FriendData = friendData;
    }

        
}
