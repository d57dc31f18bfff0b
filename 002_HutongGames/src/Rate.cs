/*
 * Rate popup: GoRate logs an analytics event, opens the native rating flow and closes;
 * RateSuccessful stores the rated flag and pushes player data to the server.
 */
using UnityEngine;

public class Rate : Popup 
{
	public void GoRate()
	{
		PlatformHelper.doAnalyticsSendEvent (GameConfig.Analytic.category, GameConfig.Analytic.label_Rate,GameConfig.Analytic.label_Rate ,GameConfig.Analytic.value);

		PlatformHelper.rateGameUnity ();
		Exit ();
	}

	public void RateSuccessful()
	{
		PlayerPrefs.SetInt (GameConfig.NamePrefabs.Rated.ToString(), 1);
		TSingleton<GameValue>.Instance.UpdatePlayer (GameConfig.NamePrefabs.Rated);
		TSingleton<Transitions>.Instance.PushDataToServer ();
	}
}
