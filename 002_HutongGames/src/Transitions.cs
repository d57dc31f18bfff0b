/*
 * A singleton that runs screen transitions and tracks the current GameState. Hide pauses time and
 * shrinks the logo mask with iTween, then shows the loading object and runs a callback. Show grows
 * the mask back, then restores time and switches to Map or Main. UpdateScale runs on every tween
 * frame to keep the four edge panels against the scaled logo. LoadScene chains Hide into an async
 * scene load, and ChangeGameState also sets the time scale and informs AdsManager; on Win or Lose
 * it also opens a popup and syncs player data.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Prime31.TransitionKit;

/// <summary>
/// Game screens and popups; Home comes first, so a new session starts on the home screen.
/// </summary>
public enum GameState
{
    Home, Map, Main, PlayGame, Story, Option, SkipLevel, ShareFB, Win, Lose, Rate, Notification, BuyStore
}

public class Transitions : TSingleton<Transitions>
{
    /// <summary>
    /// Easing used for both the hide and the show logo tweens.
    /// </summary>
    public iTween.EaseType typeAnim;

    public RectTransform logo;
    public RectTransform left;
    public RectTransform right;
    public RectTransform bot;
    public RectTransform top;
    public GameState gameState;
    public GameObject loading;
    public GameObject mask;

    /// <summary>
    /// Sprite bounds size times 100, captured in Start; UpdateScale multiplies it by the logo's
    /// current scale to get sizeScale.
    /// </summary>
    private Vector2 sizeLogo;
    private Vector2 sizeScale;

    /// <summary>
    /// The two ends of the logo tween: Hide shrinks from scaleShow to scaleHide, and Show grows
    /// back.
    /// </summary>
    private Vector3 scaleShow = new Vector3(10f, 10f, 1f);
    private Vector3 scaleHide = new Vector3(0.3f, 0.1f, 1f);
    private float timeMask = 1.5f;
    private bool isFollow;
    public int level;
    /// <summary>
    /// Inset in anchored units, so each edge panel sits this far inside the matching logo edge.
    /// </summary>
    private float deltaAnchor = 140f;

    void Start()
    {
        iTween.Init(gameObject);
        sizeLogo = logo.GetComponent<Image>().sprite.bounds.size * 100;
    }
    /// <summary>
    /// ignoretimescale lets the tween run while Hide has set Time.timeScale to 0. UpdateScale is
    /// called on this object every frame, and the named callback receives param when the tween
    /// ends.
    /// </summary>
    void ItweenScale(GameObject go, Vector3 target, float time, string callback, object param) {
        iTween.ScaleTo(go, iTween.Hash("scale", target, "time", time, "easetype", typeAnim,
            "ignoretimescale", true,
            "oncomplete", callback, "oncompletetarget", gameObject, "oncompleteparams", param,
            "onupdate", "UpdateScale", "onupdatetarget", gameObject
            ));
    }
    /// <summary>
    /// Example: sizeLogo 200x100 at scale 0.3x0.1 gives sizeScale 60x10. With the logo at (0,0),
    /// left goes to x = -30+140 = 110, right to -110, top to y = 5-140 = -135 and bot to 135.
    /// </summary>
    void UpdateScale() {
        sizeScale = new Vector2(sizeLogo.x * logo.transform.localScale.x, sizeLogo.y * logo.transform.localScale.y);
        left.anchoredPosition = new Vector2(logo.anchoredPosition.x - sizeScale.x / 2 + deltaAnchor, logo.anchoredPosition.y);
        right.anchoredPosition = new Vector2(logo.anchoredPosition.x + sizeScale.x / 2 - deltaAnchor, logo.anchoredPosition.y);
        top.anchoredPosition = new Vector2(logo.anchoredPosition.x, logo.anchoredPosition.y + sizeScale.y / 2 - deltaAnchor);
        bot.anchoredPosition = new Vector2(logo.anchoredPosition.x, logo.anchoredPosition.y - sizeScale.y/2 + deltaAnchor);
    }
    /// <summary>
    /// Loading and mask are always set opposite to each other.
    /// </summary>
    void ShowLoading(bool state) {
        loading.SetActive(state);
        OnActiveMask(!state);
    }
    void OnActiveMask(bool state) {
        mask.SetActive(state);
    }
    /// <summary>
    /// Snaps the logo to scaleShow first, so the shrink always starts from full size; the callback
    /// travels as the tween's oncomplete parameter.
    /// </summary>
    public void Hide(System.Action callback = null)
    {
        Time.timeScale = 0;
        logo.localScale = scaleShow;
        ShowLoading(false);
        isFollow = true;
        ItweenScale(logo.gameObject, scaleHide, timeMask, "OnCompleteHideMask", callback);
    }
    /// <summary>
    /// isMap picks the state entered at the end: true gives Map, false gives Main. Time keeps its
    /// current scale until the tween completes.
    /// </summary>
    public void Show(bool isMap = false)
    {
        logo.localScale = scaleHide;
        ShowLoading(false);
        isFollow = true;
        ItweenScale(logo.gameObject, scaleShow, timeMask/2, "OnCompleteShowMask", isMap);
    }
    /// <summary>
    /// At the end of the hide tween, loading turns on and the mask off before the callback runs.
    /// </summary>
    void OnCompleteHideMask(System.Action callback = null) {
        iTween.Stop(logo.gameObject);
        ShowLoading(true);
        if (callback != null) callback();
    }
    /// <summary>
    /// Time is resumed here, then ChangeGameState applies SetTimeScale again for the chosen state.
    /// </summary>
    void OnCompleteShowMask(bool s) {
        iTween.Stop(logo.gameObject);
        OnActiveMask(false);
        Time.timeScale = 1;
        if (s)
            ChangeGameState(GameState.Map);
        else
            ChangeGameState(GameState.Main);
    }

    /// <summary>
    /// Does nothing when the requested scene is already active. With isEffect the load starts only
    /// after the hide tween finishes; otherwise the scene loads at once, synchronously.
    /// </summary>
    public void LoadScene(string nameScene, bool isEffect = true) {
        if(nameScene.Equals(SceneManager.GetActiveScene().name))
        {
            return;
        }
        if (isEffect)
        {
            Hide(() =>
            {
                StartCoroutine(WaitLoad(nameScene));
            });
        }
        else
        {
            SceneManager.LoadScene(nameScene);
        }
    }
    /// <summary>
    /// Yields once per frame until the async load reports isDone.
    /// </summary>
    IEnumerator WaitLoad(string name)
    {
        AsyncOperation asyn = SceneManager.LoadSceneAsync(name);

        while (!asyn.isDone)
        {
            yield return 0;
        }
        Debug.Log("Loading complete");
    }

    /// <summary>
    /// The callbacks are added to static TransitionKit events with += and are not removed by this
    /// method.
    /// </summary>
    public void EffectRipple(System.Action callbackStart, System.Action callbackCompleted) {
        var transition = new WindTransition
        {
            duration = 1.0f,
            size = 0.3f
        };
        TransitionKit.instance.transitionWithDelegate(transition);
        if (callbackStart != null)
            TransitionKit.onScreenObscured += callbackStart;

        if (callbackCompleted != null)
            TransitionKit.onTransitionComplete += callbackCompleted;
    }
    public void SetIdLevel(int id) {
        level = id;
    }
    /// <summary>
    /// The state is stored before SetTimeScale reads it. On Lose, the analytics label is label_Die
    /// followed by the level number.
    /// </summary>
    public void ChangeGameState(GameState state) {
        gameState = state;
        SetTimeScale();
        if (AdsManager.Instance != null) AdsManager.Instance.SetState(state);
        if (gameState == GameState.Lose)
        {
            PlatformHelper.doAnalyticsSendEvent(GameConfig.Analytic.category, GameConfig.Analytic.label_Die + level, GameConfig.Analytic.label_Die + level, GameConfig.Analytic.value);
            PopupManager.Instance.ShowSkipLevel(level);
            PushDataToServer();
        }
        else if (gameState == GameState.Win)
        {
            PopupManager.Instance.ShowRate(level);
            PushDataToServer();
        }
    }
    /// <summary>
    /// Only PlayGame, Lose, Main, Map and Story run at normal speed; every other state, Home and
    /// Win included, pauses with timeScale 0.
    /// </summary>
    void SetTimeScale() {
        if (gameState == GameState.PlayGame || gameState == GameState.Lose || gameState == GameState.Main || gameState == GameState.Map|| gameState == GameState.Story)
        {
            Time.timeScale = 1;
        }
        else {
            Time.timeScale = 0;
        }
    }

    /// <summary>
    /// Syncs only when GameValue reports isLoginFB. The version sent is the stored IDVersion plus
    /// one, and a missing key reads as 0, so the first sync sends 1.
    /// </summary>
    public void PushDataToServer()
    {
        if (GameValue.Instance.isLoginFB) {
            int IdVersion = PlayerPrefs.GetInt(GameConfig.NamePrefabs.IDVersion.ToString());
            SyncGameAttributes player = GameValue.Instance.player;
            PlatformHelper.syncGameAttributes(player.coin, player.checkpoint, player.death_times, player.max_level, player.rated, player.isUnlimit, player.isRemoveAds, IdVersion + 1, GameValue.Instance.stateTest);
        }
    }

    /// <summary>
    /// value may be negative; the sum is clamped at 0, so a stored 2 plus -5 stores 0. GameValue
    /// then refreshes that field.
    /// </summary>
    public void AddPrefab(GameConfig.NamePrefabs name, int value) {
        int x = PlayerPrefs.GetInt(name.ToString());
        x = x + value;
        x = x <= 0 ? 0 : x;
        PlayerPrefs.SetInt(name.ToString(), x);
        GameValue.Instance.UpdatePlayer(name);
    }
    /// <summary>
    /// Plays the bonus sound, then adds value to the stored Heart count.
    /// </summary>
    public void BonusCheckpoint(int value) {
        SoundManager.Instance.PlaySFX_UI(SoundType.UI_BonusVideo);
        AddPrefab(GameConfig.NamePrefabs.Heart, value);
    }

}
