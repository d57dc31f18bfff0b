using UnityEngine;

/// <summary>
/// Buttons of the level screen: share after a win, and the stop button that GuideStop waits for.
/// </summary>
public class MainEvent : TSingleton<MainEvent> {

	public GameObject btnShare;
	public GameObject handStop;
	public bool isPressStop;

	public void Enable_BtnShare()
	{
		btnShare.SetActive(true);
	}

	public void EventBtn_Share()
	{
		TSingleton<SoundManager>.Instance.PlaySFX_UI(SoundType.UI_Click);
		PlatformHelper.doAnalyticsSendEvent(GameConfig.Analytic.category, GameConfig.Analytic.label_Share_Request, GameConfig.Analytic.label_Share_Request, GameConfig.Analytic.value);
		// The reply arrives through responseShareGameWithFB.
		PlatformHelper.shareGameWithFBUnity(TSingleton<Transitions>.Instance.level);
	}

	/// <summary>
	/// Hides the button, so one win pays one share bonus.
	/// </summary>
	public void ShareSuccessful()
	{
		btnShare.SetActive(false);
	}

	public void EventBtn_PressStop()
	{
		isPressStop = true;
	}

	public void EventBtn_ReleaseStop()
	{
		isPressStop = false;
	}
}
