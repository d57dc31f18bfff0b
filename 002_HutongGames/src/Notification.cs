/*
 * A notification popup that shows one of its panels for a TypeNotification and, on exit, returns
 * the game to a state chosen by that type. Config must run before the popup closes, because it
 * records the previous game state, the type and whether a level comic follows.
 */
using UnityEngine;
using UnityEngine.UI;

public enum TypeNotification
{
	Internet, Checkpoint, ShareFB, Level, Fail, Success, Ads
}

public class Notification : Popup {

	public TypeNotification type;

	public GameObject internet, checkpoint, level, fail, ads, success;

	public Text numberCheckpoint, numberLevel;

	bool isShowComic;
	int idLevel;
	GameState oldState;
	public void Config(TypeNotification type, int value)
	{
		this.oldState = Transitions.Instance.gameState;
		this.type = type;
		isShowComic = false;
		internet.SetActive(false);
		checkpoint.SetActive(false);
		level.SetActive(false);
		fail.SetActive(false);
		ads.SetActive(false);
		success.SetActive(false);
		switch (type) {
			case TypeNotification.Internet:
			internet.SetActive(true);
			break;
			case TypeNotification.Checkpoint:
			// A negative value means an unlimited package, shown as text instead of a count.
			if (value < 0) {
				numberCheckpoint.text = "Unlimit checkpoint";
			} else {
				numberCheckpoint.text = "Get " + value + " checkpoint";
			}
			checkpoint.SetActive(true);
			break;
			case TypeNotification.ShareFB:
			numberCheckpoint.text = "Get " + value + " checkpoint";
			checkpoint.SetActive(true);
			break;
			case TypeNotification.Level:
			// Example: value 5 shows "Unlock level 5" and stores 4, which ResetExit passes to
			// Comic.ShowComic.
			idLevel = value - 1;
			isShowComic = true;
			numberLevel.text = "Unlock level " + value;
			level.SetActive(true);
			break;
			case TypeNotification.Fail:
			fail.SetActive(true);
			break;
			case TypeNotification.Success:
			success.SetActive(true);
			break;
			case TypeNotification.Ads:
			ads.SetActive(true);
			break;
			default:
			fail.SetActive(true);
			break;
		}
	}
	public override void ConfigShow()
	{
		
	}
	public override void ResetExit()
	{
		#region Home
		// Ads returns to the options state and Checkpoint hands the exit back to the store.
		if (type == TypeNotification.Ads)
		{
			Transitions.Instance.ChangeGameState(GameState.Option);
		}
		else if (type == TypeNotification.Checkpoint)
		{
			BuyStore.Instance.ResetExit();
		}
		else if (type == TypeNotification.Fail || type == TypeNotification.Internet)
		{
			// Fail and Internet return to whatever state was current when Config ran.
			Transitions.Instance.ChangeGameState(oldState);
		}
		else if (type == TypeNotification.ShareFB)
		{
			Transitions.Instance.ChangeGameState(GameState.ShareFB );
		}
		else
		{
			Transitions.Instance.ChangeGameState(GameState.Map);
		}
		#endregion
		if (isShowComic) {
			Comic.Instance.ShowComic(idLevel, false );
		}
	}
}
