/*
 * Options popup: on show it syncs the sound toggles and displays the server's remove-ads price
 * with a dollar sign, and closing returns to the map state. Buttons forward to SoundEvent, the
 * rate popup and PlatformHelper purchase and restore calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class Option : Popup {

	public SoundEvent sound;

	public Text price_Ads;

	public override void ConfigShow()
	{
		sound.CheckToggle();
		price_Ads.text = GameValue.Instance.server.price_RemoveAds + "$";
	}
	public override void ResetExit ()
	{
		Transitions.Instance.ChangeGameState(GameState.Map);
	}
	public void EventToggle_Music()
	{
		sound.SetMusic();
	}
	public void EventToggle_Sound()
	{
		sound.SetSound();
	}
	public void EventBtn_Rate()
	{
		PopupManager.Instance.ratePopup.GoRate();
	}
	public void EventBtn_RemoveAds()
	{
		PlatformHelper.doAnalyticsSendEvent(GameConfig.Analytic.category, GameConfig.Analytic.label_RemoveAds, GameConfig.Analytic.label_RemoveAds, GameConfig.Analytic.value);
		PlatformHelper.buyRemoveAdsPackageUniy(GameValue.Instance.stateTest);
	}
	public void EventBtn_Restore()
	{
		PlatformHelper.restorePurchase();
	}
}
