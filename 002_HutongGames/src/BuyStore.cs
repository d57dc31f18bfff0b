using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Checkpoint store: a watched video grants number_checkpointVideo checkpoints, and the unlimited
/// package removes the checkpoint limit. Both replies arrive through NativeToUnity.
/// </summary>
public class BuyStore : Popup {

	public static BuyStore Instance;

	[Header("Buy store")]
	public Text price_Unlimit;
	GameState oldState;

	void Awake()
	{
		// Keeps the first, live store, as TSingleton does: a reloaded Map wakes a duplicate that
		// is destroyed.
		if (Instance == null) {
			Instance = this;
		}
	}

	public override void ConfigShow()
	{
		// Captured on open so that closing, or the notice after a purchase, returns there.
		oldState = TSingleton<Transitions>.Instance.gameState;
		price_Unlimit.text = TSingleton<GameValue>.Instance.server.price_Unlimit + "$";
	}

	public override void ResetExit()
	{
		TSingleton<Transitions>.Instance.ChangeGameState(oldState);
	}

	public void EventBtn_Video()
	{
		TSingleton<SoundManager>.Instance.PlaySFX_UI(SoundType.UI_Click);
		PlatformHelper.doAnalyticsSendEvent(GameConfig.Analytic.category, GameConfig.Analytic.label_Video, GameConfig.Analytic.label_Video, GameConfig.Analytic.value);
		PlatformHelper.letWatchVideoAds(TSingleton<GameValue>.Instance.stateTest);
	}

	public void EventBtn_Unlimit()
	{
		TSingleton<SoundManager>.Instance.PlaySFX_UI(SoundType.UI_Click);
		PlatformHelper.doAnalyticsSendEvent(GameConfig.Analytic.category, GameConfig.Analytic.label_Unlimit, GameConfig.Analytic.label_Unlimit, GameConfig.Analytic.value);
		PlatformHelper.buyUnlimitedCheckpointPackageUnity(TSingleton<GameValue>.Instance.stateTest);
	}

	/// <summary>
	/// Adds number checkpoints; a negative number means the unlimited package.
	/// </summary>
	public void BuySuccessful(int number)
	{
		if (number < 0) {
			PlayerPrefs.SetInt(GameConfig.NamePrefabs.UnlimitedCheckpoint.ToString(), 1);
			TSingleton<GameValue>.Instance.UpdatePlayer(GameConfig.NamePrefabs.UnlimitedCheckpoint);
		} else {
			TSingleton<Transitions>.Instance.BonusCheckpoint(number);
		}
		TSingleton<Transitions>.Instance.PushDataToServer();
		Exit();
		TSingleton<PopupManager>.Instance.ShowPopupNotification(TypeNotification.Checkpoint, number);
	}
}
