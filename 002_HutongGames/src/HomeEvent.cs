/*
 * Drives the home and map screens: Start gives first-time players their starting checkpoints, then
 * shows either the home screen or, when the game state is not Home, the map. Screen changes slide
 * ItweenPosition objects between their show and hide positions with iTween and toggle the
 * homeScreen and mapScreen object lists. Button handlers run the transitions through
 * Transitions.EffectRipple and report the new screen name to analytics.
 */
using UnityEngine;

[System.Serializable]
public class ItweenType
{
	public iTween.EaseType typeMove;
	public iTween.EaseType typeScale;
	public iTween.LoopType loop;
}

public class HomeEvent : TSingleton<HomeEvent> {

	public ItweenType typeAnim;

	public ItweenPosition logo, btnStart;
	public ItweenPosition leftMap,rightMap;

	public GameObject downloadText;
	public GameObject[] homeScreen, mapScreen;

	public Story storyfilm;

	public Option option;
	void Start()
	{
		int isFirstGame = PlayerPrefs.GetInt(GameConfig.NamePrefabs.IsFirstGame.ToString());
		// A missing IsFirstGame pref reads as 0, so this runs until the flag is written: 10
		// checkpoints are added under the Heart key and the flag is set to 1.
		if (isFirstGame <= 0)
		{
			Transitions.Instance.AddPrefab(GameConfig.NamePrefabs.Heart, 10);
			PlayerPrefs.SetInt(GameConfig.NamePrefabs.IsFirstGame.ToString(), 1);
			UploadData.Instance.SetOriginLevel();
		}
		SoundManager.Instance.PlaySFX_BGM(SoundType.BGM_Map, true);
		CheckHome();
	}
	void CheckHome()
	{
		// Any state other than Home opens the map directly, shows the comic for the saved
		// LevelPass and then clears LevelPass and levelCurrentPass to 0 so that comic is not shown
		// again.
		if (Transitions.Instance.gameState != GameState.Home) {
			HideHome();
			ShowMap();
			Transitions.Instance.Show(true);
			PlatformHelper.doSetAnalyticScreenName(GameConfig.Analytic.MapScene);
			Comic.Instance.ShowComic(PlayerPrefs.GetInt(GameConfig.NamePrefabs.LevelPass.ToString()), false );
			PlayerPrefs.SetInt(GameConfig.NamePrefabs.LevelPass.ToString(), 0);
			GameValue.Instance.levelCurrentPass = 0;
		} else {
			ShowHome();
			PlatformHelper.doSetAnalyticScreenName(GameConfig.Analytic.HomeScene);
		}
	}
	public void ShowBtnStart()
	{
		// Hides the text ShowHome displays, slides the start button in and scales it to 1.05 with
		// the inspector's loop type.
		downloadText.SetActive(false);
		ItweenMove(btnStart.gameObject, btnStart.showPosition, btnStart.time, true);
		ItweenScale(btnStart.gameObject, new Vector3(1.05f,1.05f,1), btnStart.time);
	}
	void SwitchHome()
	{
		HideMap();
		OnActive(homeScreen, true);
	}
	
	public void ShowStory()
	{
		Transitions.Instance.ChangeGameState(GameState.Story);
		HideMap();
		storyfilm.Reset();
		storyfilm.gameObject.SetActive(true);
		storyfilm.Show();	
	}

	#region AnimScreen
	void ItweenMove(GameObject go, Vector3 targetPos, float time, bool isLocal)
	{
		// ignoretimescale keeps these tweens running while Time.timeScale is 0.
		iTween.MoveTo(go, iTween.Hash("position", targetPos, "time" , time , "islocal", isLocal, "easetype", typeAnim.typeMove, "ignoretimescale", true));
	}
	void ItweenScale(GameObject go, Vector3 target, float time)
	{
		iTween.ScaleTo(go, iTween.Hash("scale", target, "time" , time, "easetype", typeAnim.typeScale,"ignoretimescale", true, "looptype", typeAnim.loop));
	}
	void OnActive(GameObject[] list, bool state)
	{
		for (int i = 0; i < list.Length; i ++) {
			list[i].SetActive(state);
		}
	}
	void ShowHome()
	{
		OnActive(homeScreen, true);
		
		ItweenMove(logo.gameObject , logo.showPosition , logo.time, true);
		downloadText.SetActive(true);
		Transitions.Instance.ChangeGameState(GameState.Home);
		// Each time the home shows it requests level versions, passing the stateTest value
		// through.
		PlatformHelper.doGetLevelVersion(GameValue.Instance.stateTest);
	}
	void HideMap()
	{
		ItweenMove(leftMap.gameObject, leftMap.hidePosition, leftMap.time, true);
		ItweenMove(rightMap.gameObject, rightMap.hidePosition, rightMap.time, true);
		OnActive(mapScreen, false);
	}
	void HideHome()
	{
		ItweenMove(logo.gameObject, logo.hidePosition, logo.time, true);
		ItweenMove(btnStart.gameObject, btnStart.hidePosition, btnStart.time, true);
		OnActive(homeScreen, false);
		OnActive(mapScreen, true);
	}
	void ShowMap()
	{
		ItweenMove(leftMap.gameObject, leftMap.showPosition, leftMap.time, true);
		ItweenMove(rightMap.gameObject, rightMap.showPosition, rightMap.time, true);
		Transitions.Instance.ChangeGameState(GameState.Map);
	}
	#endregion
	#region EventBtn
	public void EventBtn_Option()
	{
		option.Show();
	}
	public void EventBtn_Start()
	{
		SoundManager.Instance.PlaySFX_UI(SoundType.UI_Click);
		// Hiding the home is passed as the first ripple callback and showing the map as the
		// second.
		Transitions.Instance.EffectRipple(() => HideHome(), () => ShowMap());
		PlatformHelper.doSetAnalyticScreenName(GameConfig.Analytic.MapScene);
	}
	public void EventBtn_Back()
	{
		SoundManager.Instance.PlaySFX_UI(SoundType.UI_Click);
		// ShowHome does not move the start button, so the back path also calls ShowBtnStart to
		// bring it back in.
		Transitions.Instance.EffectRipple(() => SwitchHome(), 
		                                  () => { ShowHome(); ShowBtnStart(); });
		PlatformHelper.doSetAnalyticScreenName(GameConfig.Analytic.HomeScene);
	}
	public void EventBtn_CheckPoint()
	{
		BuyStore.Instance.Show();
}
	public void EventBtn_SkipLevel()
	{
		PopupManager.Instance.skipPopup.Show();
	}
	#endregion
}
