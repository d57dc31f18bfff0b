/*
 * Shows a popup for choosing Facebook friends to invite, with pages of 20 rows, search by name,
 * select all and send. GetFriends drops duplicates, keeps an unfiltered copy in saveFriends and
 * shows the first page. detailList holds the list now on display, which each search rebuilds from
 * saveFriends. A set of at most 20 ElementFB rows is reused, and every page change refills them
 * from detailList. The loading indicator hides on the second of two CheckCloseLoading calls: one
 * when the first page is set, one when the timeout ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class FriendInList
{
    public int status;
    public string message;
    public DetailFB[] friends;
}

[System.Serializable]
public class DetailFB
{
    public string name;
    public string id;
    public string avatar;
    /// <summary>
    /// bien kiem tra xem nguoi nay co duoc chon ko
    /// </summary>
    public bool isChecked;
    public Sprite sprite;
}


public class InviteFriends : Popup
{
    /// <summary>
    /// detailList and saveFriends share the same DetailFB objects, so check marks survive
    /// filtering.
    /// </summary>
    public List<DetailFB> detailList = new List<DetailFB>();
    public List<DetailFB> saveFriends = new List<DetailFB>();
    [Header("InviteFB")]
    public GameObject elementPrefabs;
    public Transform parent;
    public Image checkAll;
    public InputField searchField;
    const int FRIEND_IN_PAGE = 20;
    List<ElementFB> objectsCreated = new List<ElementFB>();

    int numberObjectCreated = 0;
    int idCurrentPage;

    bool stateAll = false;

    public float timeLoading;
    float countTime;
    bool isLoadComplete = false;
    bool isLoading = false;
    public GameObject loading;
    public GameObject noInternet;
    public GameObject scrollView;

    public Button btn_NextPage, btn_BackPage;

    public override void ConfigShow()
    {
        checkAll.enabled = false;
        scrollView.SetActive(true);
        noInternet.SetActive(false);
        StartLoading();
    }

    public override void ResetExit()
    {

        TSingleton<Transitions>.Instance.ChangeGameState(GameState.SkipLevel);
    }

	public void GetFriends(DetailFB[] friends)
    {
        // DetailFB has no Equals of its own, so Contains drops only repeats of the same object,
        // not separate entries with equal ids.
        detailList = ArrayToList(friends, true);
        SetListByList(saveFriends, detailList);

        StartCoroutine(LoadFriendFristPage(friends));
    }

    IEnumerator LoadFriendFristPage(DetailFB[] friends)
    {
        // Adds rows until there are 20 or one has been added per friend; rows from earlier loads
        // are kept and reused.
        if (objectsCreated.Count < FRIEND_IN_PAGE)
        {
            for (int i = 0; i < friends.Length; i++)
            {

                GameObject item = GameObject.Instantiate(elementPrefabs, parent) as GameObject;
                item.transform.localScale = Vector3.one;
                objectsCreated.Add(item.GetComponent<ElementFB>());
                if(objectsCreated.Count >= FRIEND_IN_PAGE){
                    break;
                }
            }   
        }
        
        idCurrentPage = 0;
        SetInfoFriend(0);
        CheckCurrentPage();
        CheckCloseLoading();
        yield return null;
    }

    void SetInfoFriend(int numberPage)
    {
        // Page n starts at entry n times 20, e.g. page 2 at index 40; rows past the end of the
        // list are hidden.
        int start = numberPage * FRIEND_IN_PAGE;
        DetailFB detail = new DetailFB();
        ElementFB element = new ElementFB();
        for (int i = 0; i < objectsCreated.Count; i++)
        {
            element = objectsCreated[i];
            if (start >= detailList.Count)
            {
                element.gameObject.SetActive(false);
                continue;
            }
            detail = detailList[start++];
            element.SetValueFB(detail);
            element.gameObject.SetActive(true);
        }
    }

    void SetListByList(List<DetailFB> list, List<DetailFB> target)
    {
        list.Clear();
        for (int i = 0; i < target.Count; i++)
        {
            list.Add(target[i]);
        }
    }

    List<T> ArrayToList<T>(T[] array, bool isContain = false)
    {
        List<T> list = new List<T>();
        for (int i = 0; i < array.Length; i++)
        {
            if (isContain)
            {
                if (list.Contains(array[i])) { continue; }
                list.Add(array[i]);
            }
            else
            {
                list.Add(array[i]);
            }
        }
        return list;
    }

    void NextPage()
    {

        idCurrentPage++;
        SetInfoFriend(idCurrentPage);
        CheckCurrentPage();
    }

    void BackPage()
    {
        idCurrentPage--;
        SetInfoFriend(idCurrentPage);
        CheckCurrentPage();
    }

    void CheckCurrentPage()
    {

        btn_BackPage.interactable = true;
        btn_NextPage.interactable = true;
        if (idCurrentPage <= 0)
        {
            btn_BackPage.interactable = false;
        }

        // With 45 friends, 45/20 - 1 = 1.25, so Next stays enabled on page 1 and is disabled on
        // page 2, the last; with no friends it is disabled on page 0.
        if (idCurrentPage >= ((float)detailList.Count / FRIEND_IN_PAGE) - 1)
        {
            btn_NextPage.interactable = false;
        }
    }

    void GetFriendByName(string name)
    {
        SetListByList(detailList, saveFriends);
        // An empty search leaves the full list from saveFriends in place.
        if (!string.Empty.Equals(name))
        {
            for (int i = 0; i < detailList.Count; i++)
            {
                // Case-insensitive substring match; i-- keeps the entry that shifted into this
                // index from being skipped.
                if (!detailList[i].name.ToLower().Contains(name.ToLower()))
                {
                    detailList.Remove(detailList[i]);
                    i--;
                }
            }
        }

        idCurrentPage = 0;
        SetInfoFriend(0);
        CheckCurrentPage();

    }

    void StartLoading()
    {
        loading.SetActive(true);
        isLoading = true;
        isLoadComplete = false;
        countTime = 0;
    }
    void Update()
    {
        if (isLoading)
        {
            // Unscaled time keeps the countdown running while the game is paused.
            countTime += Time.unscaledDeltaTime;
            if (countTime >= timeLoading)
            {
                countTime = 0;
                isLoading = false;
                CheckCloseLoading();
            }
        }
    }
    public void CheckCloseLoading()
    {
        // The first call only marks one condition as met; the second hides the indicator, so it
        // shows for at least timeLoading seconds and until the first page is set.
        if (isLoadComplete)
        {
            loading.SetActive(false);
        }
        isLoadComplete = true;
    }

    public void ShowNOInternet()
    {
        scrollView.SetActive(false);

        loading.SetActive(false);
        noInternet.SetActive(true);
    }
    #region EVENT
    public void EventBtn_Next()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_UI(SoundType.UI_Click);
        NextPage();
    }

    public void EventBtn_Back()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_UI(SoundType.UI_Click);
        BackPage();
    }

    public void CheckAll()
    {

        TSingleton<SoundManager>.Instance.PlaySFX_UI(SoundType.UI_Click);
        stateAll = !stateAll;
        checkAll.enabled = stateAll;
        // Only entries in the current detailList change, so after a search just the matching
        // friends are checked or unchecked; the row icons, hidden rows included, are then set
        // directly.
        for (int i = 0; i < detailList.Count; i++)
        {
            detailList[i].isChecked = stateAll;
        }

        for (int i = 0; i < objectsCreated.Count; i++)
        {
            objectsCreated[i].iconChecked.enabled = stateAll;
        }
    }

    public void EventBtn_SearchName()
    {

        TSingleton<SoundManager>.Instance.PlaySFX_UI(SoundType.UI_Click);
        string search = searchField.text;
        GetFriendByName(search);
    }

    public void EventBtn_SendInvite()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_UI(SoundType.UI_Click);
        // Restoring and showing the full list first means that friends checked before a search
        // are also invited, and the rows, page and buttons match the list afterwards.
        GetFriendByName(string.Empty);

        string friendsID = string.Empty;
        int count = 0;
        for (int i = 0; i < detailList.Count; i++)
        {
            if (detailList[i].isChecked == true)
            {

                // Ids are joined with a comma and a space, e.g. three checked friends give "a, b,
                // c"; count is the number sent to analytics.
                if (!string.Empty.Equals(friendsID))
                {
                    friendsID += ", ";
                }
                friendsID += detailList[i].id;
                count++;
            }
        }
        PlatformHelper.doAnalyticsSendEvent(GameConfig.Analytic.category, GameConfig.Analytic.label_Invite, GameConfig.Analytic.label_Invite, count);
        PlatformHelper.sendInviteFBRequestUnity(friendsID, TSingleton<GameValue>.Instance.stateTest);
    }
    #endregion
}
