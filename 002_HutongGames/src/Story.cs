/*
 * Plays an array of pages in order as a story. Show starts the story music, reveals the skip
 * button when a PlayerPrefs flag marks the story as watched, and plays page 0. Update polls the
 * current page and advances when it completes. Between pages a ripple transition hides the old
 * page and plays the new one.
 */
using UnityEngine;

public class Story : MonoBehaviour
{
    public Page[] pages;
    public ItweenPosition btnSkip;
    private bool isWait;
    public bool isComplete;
    /// <summary>
    /// -1 means no page is playing; Next increments before use, so the first call plays page 0.
    /// </summary>
    public int index = -1;

    void Start()
    {
        
    }

    #region Skip
    bool IsWatched()
    {
        int result = PlayerPrefs.GetInt(GameConfig.NamePrefabs.isStory.ToString());
        // PlayerPrefs.GetInt returns 0 for a missing key, so a first run counts as not watched.
        return result >= 1;
    }

    void CheckSkip()
    {
        if(IsWatched())
        {
            ShowBtn_Skip();
        }
    }
    #endregion

    public void Show( )
    {
        TSingleton<SoundManager>.Instance.PlaySFX_BGM(SoundType.BGM_Story, false);
        CheckSkip();
        Next();
    }

    void ShowBtn_Skip()
    {
        iTween.MoveTo(this.btnSkip.gameObject,
            iTween.Hash(
                "position", this.btnSkip.showPosition,
                "time", this.btnSkip.time,
                "islocal", true,
                "easetype", iTween.EaseType.spring,
                "ignoretimescale",true
            )
        );
    }

    public void Skip()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_UI(SoundType.UI_Click);
        PlayerPrefs.SetInt(GameConfig.NamePrefabs.isStory.ToString(), 1);
        Stop();
        Prime31.TransitionKit.TransitionKit.instance.cleanup();
        TSingleton<Transitions>.Instance.LoadScene("Main", true);
    }

    void Stop()
    {
        this.isComplete = true;

        for(int i = 0 ; i < this.pages.Length ; i++ )
        {
            this.pages[i].Stop();
        } 
    }

    public void Reset()
    {
        // Returns to the state before Show and hides every page, so the next Show starts again at
        // page 0.
        this.index = -1;
        this.isComplete = false;
        this.isWait = false;
        
        for(int i = 0 ; i < this.pages.Length ; i++ )
        {
            this.pages[i].Reset(); 
            this.pages[i].gameObject.SetActive(false);
        }
    }

    void Update()
    {
        // isWait skips the check during the ripple, when index already points at a page that has
        // not been played yet.
        if(this.index < 0 
            || this.index >= this.pages.Length
            || this.isWait 
            || this.isComplete)
            return;
      
        if(this.pages[this.index].isComplete)
        {
            Next();
        }
    }

    void Next()
    {
        this.index += 1;

        // With 3 pages, the fourth call makes index 3, which ends the story and shows the skip
        // button.
        if(this.index >= this.pages.Length)
        {
            this.isComplete = true;
            ShowBtn_Skip();
            return;
        }

        if(this.index > 0)
        {
            isWait = true;
            // index is already advanced, so CloseOldPage acts on index-1 and PlayNextPage on
            // index.
            TSingleton<Transitions>.Instance.EffectRipple(CloseOldPage, PlayNextPage);
        }
        else
        {
            PlayNextPage();
        }
    }

    void PlayNextPage()
    {
        isWait = false;
        this.pages[this.index].gameObject.SetActive(true);
        this.pages[this.index].Play();
    }

    void CloseOldPage()
    {
        if(this.index > 0)
        {
            this.pages[this.index-1].gameObject.SetActive(false);
            this.pages[this.index-1].Reset();
        }
    }
}
