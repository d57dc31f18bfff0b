/*
 * Defines the JSON shapes of platform responses and a singleton whose response methods each take
 * the raw JSON string, parse it with JsonUtility and route on status. A 200 triggers the matching
 * game action; where handled, 401 shows the Fail notification and 450 the Internet one, and any
 * other status does nothing unless a handler has a default branch. Successful results flow into
 * the GameValue, BuyStore, PopupManager, AdsManager, FacebookManager and UploadData singletons.
 */
using UnityEngine;

/// <summary>
/// Shared response shape; each handler reads only status plus whichever array it needs.
/// </summary>
[System.Serializable]
public class JsonReponse
{
	public int status;
	public string message;
	public string[] recipients;
	public BestFriendUnlock[] best_scores;
}

/// <summary>
/// Sync payload holding the server's version number and its copy of the player's attributes, merged
/// by GameValue.SynInfoPlayer.
/// </summary>
[System.Serializable]
public class GameVersion
{
	public int status;
	public string message;
	public int game_version;
	public SyncGameAttributes game_attributes;
}

/// <summary>
/// Carries the server config for responseGameConfig and the level list for responseGetLevelVersion;
/// the restore handlers use it for status only.
/// </summary>
[System.Serializable]
public class ReponseConfig
{
	public int status;
	public string message;

	public ServerConfig config;
	public LevelVersion[] levels;
}

/// <summary>
/// One level's version number and download url, handed to UploadData.LoadDataLevel.
/// </summary>
[System.Serializable]
public class LevelVersion
{
	public int level;
	public int version;
	public string url;
}
/// <summary>
/// Friends listed for one level, passed to FacebookManager.BestFriendsUnlock.
/// </summary>
[System.Serializable]
public class BestFriendUnlock
{
	public int level;
	public string[] friends;
}

public class NativeToUnity : TSingleton<NativeToUnity>
{
	public void SetPriceToPurchase(float unlimit, float removeAds, float unlockLevel)
	{
	}
	#region RESPONSE WATCH VIDEO ADS
	public void responseLetWatchVideoAds(string result)
	{
		JsonReponse data = JsonUtility.FromJson<JsonReponse>(result);
		switch (data.status)
		{
			case 200:
			// A rewarded video grants server.number_checkpointVideo checkpoints through the same
			// success path as a purchase.
			BuyStore.Instance.BuySuccessful(GameValue.Instance.server.number_checkpointVideo);
			break;
			case 401:
			PopupManager.Instance.ShowPopupNotification(TypeNotification.Fail);
			break;
			case 450:
			PopupManager.Instance.ShowPopupNotification(TypeNotification.Internet);
			break;
		}
	}
	#endregion
	#region RESPONSE BUY REMOVE ADS
	public void responseBuyRemoveAdsPackage(string result)
	{
		JsonReponse data = JsonUtility.FromJson<JsonReponse>(result);
		switch (data.status)
		{
		case 200:
			AdsManager.Instance.RemoveAds();
			PopupManager.Instance.ShowPopupNotification(TypeNotification.Ads);
			break;
		case 401:
			PopupManager.Instance.ShowPopupNotification(TypeNotification.Fail);
			break;
		case 450:
			PopupManager.Instance.ShowPopupNotification(TypeNotification.Internet);
			break;
		}
	}
	#endregion
	
	#region RESPONSE BUY UNLIMITED CHECKPOINT PACKAGE
	public void responseBuyUnlimitedCheckpointPackage(string result)
	{
		JsonReponse data = JsonUtility.FromJson<JsonReponse>(result);
		switch (data.status)
		{
		case 200:
			// -1 is passed instead of a count; Notification.Config shows a negative checkpoint
			// value as unlimited.
			BuyStore.Instance.BuySuccessful(-1);
			break;
		case 401:
			PopupManager.Instance.ShowPopupNotification(TypeNotification.Fail);
			break;
		case 450:
			PopupManager.Instance.ShowPopupNotification(TypeNotification.Internet);
			break;
		}
	}
	#endregion
	#region RESPONSE BUY SKIP LEVEL PACKAGE
	public void responseBuySkipLevelPackage(string result)
	{
		JsonReponse data = JsonUtility.FromJson<JsonReponse>(result);
		switch (data.status)
		{
		case 200:
			PopupManager.Instance.skipPopup.UnlockLevel();
			break;
		case 401:
			PopupManager.Instance.ShowPopupNotification(TypeNotification.Fail);
			break;
		case 450:
			PopupManager.Instance.ShowPopupNotification(TypeNotification.Internet);
			break;
		}
	}
	#endregion
	#region RESPONSE GET FRIEND UNLOCK
	public void responseGetFriendUnlockLevel(string result)
	{
		JsonReponse data = JsonUtility.FromJson<JsonReponse>(result);
		// Only success is handled; other statuses leave the friend data unchanged.
		switch (data.status)
		{
		case 200:
			FacebookManager.Instance.BestFriendsUnlock(data.best_scores);
			break;
		}
	}
	#endregion
	#region RESPONSE GET INVITE FRIENDS FROM FB
	public void responseGetFBFriendToInvite(string result)
	{
		FriendInList data = JsonUtility.FromJson<FriendInList>(result);
		switch (data.status)
		{
		case 200:
			PopupManager.Instance.skipPopup.ShowInviteFriends(data.friends);
			break;
		case 401:
			PopupManager.Instance.ShowPopupNotification(TypeNotification.Fail);
			break;
		case 450:
			// No-internet is reported inside the skip popup rather than as a notification popup.
			PopupManager.Instance.skipPopup.ShowInviteNOInternet();
			break;
		}
	}
	#endregion
	#region RESPONSE SEND INVITE FB REQUEST
	public void responseSendInviteFBRequest(string result)
	{
		JsonReponse data = JsonUtility.FromJson<JsonReponse>(result);
		switch (data.status)
		{
		case 200:
			// GetAvatarFriend receives the recipients list from the response.
			PopupManager.Instance.skipPopup.GetAvatarFriend(data.recipients);
			break;
		case 401:
			PopupManager.Instance.ShowPopupNotification(TypeNotification.Fail);
			break;
		case 450:
			PopupManager.Instance.ShowPopupNotification(TypeNotification.Internet);
			break;
		}
	}
	#endregion
	#region RESPONSE SET UNLOCK LEVEL
	public void responseSetUnlockLevel(string result)
	{
		JsonReponse data = JsonUtility.FromJson<JsonReponse>(result);
		switch (data.status)
		{
		case 200:
			PopupManager.Instance.skipPopup.UnlockLevel();
			break;
		case 401:
			PopupManager.Instance.ShowPopupNotification(TypeNotification.Fail);
			break;
		case 450:
			PopupManager.Instance.ShowPopupNotification(TypeNotification.Internet);
			break;
		}
	}
	#endregion
	#region FB
	public void responseConnectToFB(string result)
	{
		JsonReponse data = JsonUtility.FromJson<JsonReponse>(result);
		switch (data.status)
		{
		case 200:
			FacebookManager.Instance.LoggedSuccefull();
			break;
		case 401:
			// Login failures go to FacebookManager with the reason instead of straight to a popup.
			FacebookManager.Instance.LoginFail(TypeNotification.Fail);
			break;
		case 450:
			FacebookManager.Instance.LoginFail(TypeNotification.Internet);
			break;
		}
	}
	public void responseLogOutFB(string result)
	{
		JsonReponse data = JsonUtility.FromJson<JsonReponse>(result);
		switch (data.status)
		{
		case 200:
			FacebookManager.Instance.LogOUT_FB();
			break;
		case 401:
			PopupManager.Instance.ShowPopupNotification(TypeNotification.Fail);
			break;
		case 450:
			PopupManager.Instance.ShowPopupNotification(TypeNotification.Internet);
			break;
		}
	}
	public void responseShareGameWithFB(string result)
	{
		JsonReponse data = JsonUtility.FromJson<JsonReponse>(result);
		switch (data.status)
		{
		case 200:
			PlatformHelper.doAnalyticsSendEvent(GameConfig.Analytic.category, GameConfig.Analytic.label_Share_Successful, GameConfig.Analytic.label_Share_Successful, GameConfig.Analytic.value);
			// Unity's integer Random.Range excludes the maximum, so the reward is 5 to 9
			// checkpoints; the same number is shown in the popup.
			int number = Random.Range(5, 10);
			Transitions.Instance.BonusCheckpoint(number);
			// Pushes right after granting so the server copy includes the bonus.
			Transitions.Instance.PushDataToServer();
			// MainEvent is only notified when an instance exists.
			if (MainEvent.Instance)
			{
				MainEvent.Instance.ShareSuccessful();
			}
			PopupManager.Instance.ShowPopupNotification(TypeNotification.ShareFB, number);
			break;
		case 401:
			PopupManager.Instance.ShowPopupNotification(TypeNotification.Fail);
			break;
		case 450:
			PopupManager.Instance.ShowPopupNotification(TypeNotification.Internet);
			break;
		}
	}
	#endregion
	#region RESPONSE RATE GAME
	public void responseRateGame(string result)
	{
		JsonReponse data = JsonUtility.FromJson<JsonReponse>(result);
		switch (data.status)
		{
		case 200:
			PopupManager.Instance.ratePopup.RateSuccessful();
			break;
		case 401:
			PopupManager.Instance.ShowPopupNotification(TypeNotification.Fail);
			break;
		case 450:
			PopupManager.Instance.ShowPopupNotification(TypeNotification.Internet);
			break;
		}
	}
	#endregion

	#region RESPONSE SYNC GAME ATTRIBUTES
	public void responseSyncGameAttributes(string result)
	{
		JsonReponse data = JsonUtility.FromJson<JsonReponse>(result);
		switch (data.status)
		{
		case 200:
			// A confirmed upload moves the local sync version up by one, for example 5 to 6.
			int idVersion = PlayerPrefs.GetInt(GameConfig.NamePrefabs.IDVersion.ToString());
			PlayerPrefs.SetInt(GameConfig.NamePrefabs.IDVersion.ToString(), idVersion + 1);
			break;
		}
	}
	public void responseSyncData(string result)
	{
		GameVersion data = JsonUtility.FromJson<GameVersion>(result);
		// Incremented before the status check, so SynInfoPlayer compares against server version
		// plus one; a server 3 becomes 4 and a local version of 4 or less still merges.
		data.game_version ++;
		switch (data.status)
		{
		case 200:
			GameValue.Instance.SynInfoPlayer(data);
			break;
		case 401:
			PopupManager.Instance.ShowPopupNotification(TypeNotification.Fail);
			break;
		case 450:
			PopupManager.Instance.ShowPopupNotification(TypeNotification.Internet);
			break;
		}
	}
	public void responseGameConfig(string result)
	{
		ReponseConfig data = JsonUtility.FromJson<ReponseConfig>(result);
		// Only a 200 stores the config; otherwise GameValue.server keeps its previous value.
		switch (data.status)
		{
		case 200:
			GameValue.Instance.SynGameConfig(data.config);
			break;
		}
	}
	public void responseGetLevelVersion(string result)
	{
		ReponseConfig data = JsonUtility.FromJson<ReponseConfig>(result);
		// On success the level list goes to UploadData; any other status ends the download step
		// directly through DownloadComplete.
		switch (data.status)
		{
		case 200:
			UploadData.Instance.LoadDataLevel(data.levels);
			break;
		default:
			UploadData.Instance.DownloadComplete();
			break;
		}
	}
	#endregion
	#region RESPONSE
	public void responseResumeGameByPopupAds(string result)
	{
		// Ignores the payload and resumes ads.
		AdsManager.Instance.ResumeAds();
	}
	#endregion
	#region RESPONSE RESTORE_(InAppPurchases)
	public void responseRestoreRemoveAdsPackage(string result)
	{
		ReponseConfig data = JsonUtility.FromJson<ReponseConfig>(result);
		switch (data.status)
		{
		case 200:
			AdsManager.Instance.RemoveAds();
			break;
		}
	}
	public void responseRestoreUnlimitedCheckpointsPackage(string result)
	{
		ReponseConfig data = JsonUtility.FromJson<ReponseConfig>(result);
		switch (data.status)
		{
		case 200:
			// The pref is written before UpdatePlayer because UpdatePlayer reloads the cached
			// field from PlayerPrefs; in the other order the cache would keep the old value.
			PlayerPrefs.SetInt(GameConfig.NamePrefabs.UnlimitedCheckpoint.ToString(), 1);
			GameValue.Instance.UpdatePlayer(GameConfig.NamePrefabs.UnlimitedCheckpoint);
			break;
		}
	}
	public void responseRestoreShowPopup(string result)
	{
		ReponseConfig data = JsonUtility.FromJson<ReponseConfig>(result);
		switch (data.status)
		{
		case 200:
			PopupManager.Instance.ShowPopupNotification(TypeNotification.Success);
			break;
		}
	}
	#endregion
}
