/*
 * Decides when a native banner and a full-screen ad appear, based on the game state passed to
 * SetState. SetState first lets CheckShowAds show a full ad and freeze time, then GetBannerAds
 * shows or hides the banner for that state. Update runs a timer that arms the full ad after the
 * server's time_Ads seconds. ResumeAds restores time, and RemoveAds stores the purchase and turns
 * all ads off.
 */
using UnityEngine;

public class AdsManager : TSingleton<AdsManager> {

    public GameState[] showBannerAds;

    private GameState state;
    private float countTime = 0;

    private bool isShowAds = false;
    private bool isRemoveAds = false;
    /// <summary>
    /// Stays false until the Main state has been seen once, so no banner appears in any state
    /// before that.
    /// </summary>
    private bool isFirstRequestBanner = false;

    private void Start()
    {
        isRemoveAds = TSingleton<GameValue>.Instance.player.isRemoveAds >= 1;
    }

    void GetBannerAds(GameState s)
    {
        if(isRemoveAds)
        {
            PlatformHelper.hideSmallAdsFromNative();
            return;
        }

        if(!isFirstRequestBanner && s == GameState.Main)
        {
            isFirstRequestBanner = true;
        }

        if (isFirstRequestBanner)
        {
            for (int i = 0; i < showBannerAds.Length; i++)
            {
                if (s == showBannerAds[i])
                {
                    PlatformHelper.showSmallAdsFromNative();
                    return;
                }
            }
        }
        PlatformHelper.hideSmallAdsFromNative();
    }


    public void SetState(GameState s)
    {
        state = s;
        CheckShowAds();
        GetBannerAds(state);
    }

    private void Update()
    {
        if (isRemoveAds) return;

        // While an ad is armed the timer runs only in Main. Time.deltaTime is zero while timeScale
        // is 0, so a shown ad also halts the count.
        if (isShowAds && state != GameState.Main)
        {
            return;
        }

        countTime += Time.deltaTime;

        if(countTime >= TSingleton<GameValue>.Instance.server.time_Ads)
        {
            isShowAds = true;
            countTime = 0;
        }
    }

    public void CheckShowAds()
    {
        if (isRemoveAds) return;

        // Win always shows the full ad, while Lose shows it only after the timer has armed it. For
        // example, with time_Ads 60, a loss 40 seconds in shows nothing.
        if (state == GameState.Win || (isShowAds && state == GameState.Lose))
        {
            isShowAds = false;
            countTime = 0;
            Time.timeScale = 0;
            PlatformHelper.showFullPopupAds();
        }
    }

    public void ResumeAds()
    {
        if (TSingleton<Transitions>.Instance.gameState == GameState.Lose || TSingleton<Transitions>.Instance.gameState == GameState.Main)
        {
            Time.timeScale = 1f;
        }
    }

    public void RemoveAds()
    {
        PlayerPrefs.SetInt(GameConfig.NamePrefabs.RemoveAds.ToString(), 1);
        TSingleton<GameValue>.Instance.UpdatePlayer(GameConfig.NamePrefabs.RemoveAds);
        TSingleton<Transitions>.Instance.PushDataToServer();
        isRemoveAds = true;
        PlatformHelper.hideSmallAdsFromNative();
    }
}
