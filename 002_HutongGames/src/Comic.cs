/*
 * Plays the story comic page linked to a level id, with a skip button that slides in at once if
 * the comic was watched before, or else when the page finishes. ShowComic picks the matching page
 * and sets the button's start position. Play then resets all pages, shows the panel and the chosen
 * page, and starts the story music. Update polls the running page until it completes. Skip marks
 * the comic watched in PlayerPrefs and switches to map music and state. It then either loads the
 * Map scene or just hides the comic.
 */
using UnityEngine;
using System;
using Spine.Unity; 

[Serializable]
public class ComicTypeBoss{
    public int level;
    public Page page;
}
public class Comic : TSingleton<Comic> {


    /// <summary>
    /// ShowComic searches these by level, and the first entry whose level equals the id wins; an id
    /// with no entry makes ShowComic return false.
    /// </summary>
    public ComicTypeBoss[] pages;
    public bool isWait = true;
    public GameObject panel;
    public ItweenPosition btnSkip;
    Page pageRun;
    int idComic = 0;
    bool isBackMapScene = false;
    void Update(){
        
        // isWait holds until a page plays, and stops the skip button from being shown again on
        // every frame after the page completes.
        if (isWait == true) {
            return;
        }
        if(pageRun.isComplete)
        {
            isWait = true; 
            ShowBtn_Skip();
        }
    }

    public void Reset()
    {
        isWait = true;
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i].page.Reset();
            pages[i].page.gameObject.SetActive(false);
        }
        panel.SetActive(false);
    }

    void ShowBtn_Skip()
    {
        iTween.MoveTo(btnSkip.gameObject, iTween.Hash("position", btnSkip.showPosition,
                                                    "time", btnSkip.time,
                                                    "islocal", true,
                                                    "easetype", iTween.EaseType.spring,
                                                    "ignoretimescale", true));
    }

    private bool IsWatched(int id)
    {
        // Comics for levels below max_level minus one count as watched and get the flag stored;
        // e.g. with max_level 5, ids 0 to 3 are watched.
        if (id < TSingleton<GameValue>.Instance.player.max_level - 1)
        {
            PlayerPrefs.SetInt(GameConfig.NamePrefabs.Comic.ToString() + id, 1);
            return true;
        }
        int comic = PlayerPrefs.GetInt(GameConfig.NamePrefabs.Comic.ToString() + id);
        return comic >= 1;
    }

    void CheckSkip(int id)
    {
        if (IsWatched(id))
        {
            ShowBtn_Skip();
        }
        else
        {
            // Unwatched comics start with the button off screen; Update slides it in once the page
            // completes.
            btnSkip.transform.localPosition = btnSkip.hidePosition;
        }
    }
    void Play()
    {
        Reset();
        panel.SetActive(true);
        isWait = false;
        
        pageRun.gameObject.SetActive(true);
        pageRun.Play();
        TSingleton<SoundManager>.Instance.PlaySFX_BGM(SoundType.BGM_Story, true);
    }

    public void ShowComicAfterSkip(int id)
    {
        // A comic that was already watched is not shown again.
        if(IsWatched(id)){
            return;
        }
        ShowComic(id, false);
    }

    public bool ShowComic(int id, bool isLoadMap){
        Debug.Log("Show Comic: " + id);
        idComic = id;
        isBackMapScene = isLoadMap;
        for (int i = 0; i < pages.Length; i++)
        {
            if(idComic == pages[i].level){
                pageRun = pages[i].page;
                CheckSkip(idComic);
                Play();
                return true;
            }
        }
        return false;
    }

    public void Skip()
    {

        TSingleton<SoundManager>.Instance.PlaySFX_UI(SoundType.UI_Click);
        TSingleton<SoundManager>.Instance.PlaySFX_BGM(SoundType.BGM_Map, true);
        PlayerPrefs.SetInt(GameConfig.NamePrefabs.Comic.ToString() + idComic, 1);
        if (isBackMapScene)
        {
            TSingleton<Transitions>.Instance.ChangeGameState(GameState.Map);
            TSingleton<Transitions>.Instance.LoadScene("Map", false);
        }
        else
        {
            TSingleton<Transitions>.Instance.ChangeGameState(GameState.Map);
            Reset();
        }
        
        
    }

}
