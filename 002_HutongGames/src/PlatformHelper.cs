/*
 * Static bridge between game code and the native layer for ads, analytics, purchases, social
 * login, friend lists, level data and data sync. Most methods check isBuildTest first. When it is
 * false they forward to ContactNative. When it is true they either do nothing or call the matching
 * NativeToUnity response handler at once with a canned JSON reply, so the caller receives the
 * reply before the call returns. That reply is either a fixed status object or a text asset under
 * Resources/JsonResponse. The banner, share and rate calls forward in every case, and the status
 * argument only changes the fake reply in connectToFBUnity.
 */
using UnityEngine;
using Assets.Plugins.ContactNative;

/// <summary>
/// The reply a test build fakes for a native call.
/// </summary>
public enum NATIVE_RESPONSE_TYPE
{
	SUCCESS, FAILED, NO_INTERNET
}

public class PlatformHelper : TSingleton<PlatformHelper>
{
	/// <summary>
	/// When true, native calls are skipped or answered locally; as a static field it switches every
	/// caller at once.
	/// </summary>
	public static bool isBuildTest = false;
	
	void Start()
	{
		
	}
	
	/// <summary>
	/// Forwards without checking isBuildTest, unlike the small-ad calls below.
	/// </summary>
	public static void showRectBannerAdsFromNative()
	{
		ContactNative.showRectBannerAdsFromNative();
	}
	
	public static void hideRectBannerAdsFromNative()
	{
		ContactNative.hideRectBannerAdsFromNative();
	}
	
	public static void showSmallAdsFromNative()
	{
		if(isBuildTest)
		{
			return;
		}
		
		ContactNative.showSmallAdsFromNative();
	}
	
	public static void hideSmallAdsFromNative()
	{
		if(isBuildTest)
		{
			return;
		}
		
		ContactNative.hideSmallAdsFromNative();
	}
	
	public static void showFullPopupAds()
	{
		if(isBuildTest)
		{
			Debug.Log("PlatformHelper: showFullPopupAds");
			// A test build shows no ad, so the resume-game response is sent straight away with an
			// empty payload.
			TSingleton<NativeToUnity>.Instance.responseResumeGameByPopupAds(string.Empty);
			return;
		}
		
		ContactNative.showFullPopupAds();
	}
	/// <summary>
	/// The test reply is a status 200 object whatever status is passed; the purchase calls below
	/// follow the same pattern.
	/// </summary>
	public static void letWatchVideoAds(NATIVE_RESPONSE_TYPE status)
	{
		if(isBuildTest)
		{
			TSingleton<NativeToUnity>.Instance.responseLetWatchVideoAds("{\"status\":200}");
			return;
		}
		
		ContactNative.letWatchVideoAds();
	}
	
	public static void doAnalyticsSendEvent(string category_str, string action_str, string label_str, int score)
	{
		if(isBuildTest)
		{
			return;
		}
		
		ContactNative.doAnalyticsSendEvent(category_str, action_str, label_str, score);
	}
	
	public static void doSetAnalyticScreenName(string screenName)
	{
		if(isBuildTest)
		{
			return;
		}
		
		ContactNative.doSetAnalyticScreenName(screenName);
	}
	
	public static void buyRemoveAdsPackageUniy(NATIVE_RESPONSE_TYPE status)
	{
		if(isBuildTest)
		{
			TSingleton<NativeToUnity>.Instance.responseBuyRemoveAdsPackage("{\"status\":200}");
			return;
		}
		
		ContactNative.buyRemoveAdsPackageUniy();
	}
	
	public static void buyUnlimitedCheckpointPackageUnity(NATIVE_RESPONSE_TYPE status)
	{
		if(isBuildTest)
		{
			TSingleton<NativeToUnity>.Instance.responseBuyUnlimitedCheckpointPackage("{\"status\":200}");
			return;
		}
		
		ContactNative.buyUnlimitedCheckpointPackageUnity();
	}
	
	public static void buySkipLevelPackageUnity(NATIVE_RESPONSE_TYPE status)
	{
		if(isBuildTest)
		{
			TSingleton<NativeToUnity>.Instance.responseBuySkipLevelPackage("{\"status\":200}");
			return;
		}
		
		ContactNative.buySkipLevelPackageUnity();
	}
	
	public static void getFriendUnlockLevelUnity(NATIVE_RESPONSE_TYPE status)
	{
		if(isBuildTest)
		{
			// Test builds read the reply from the getFriendUnlockLevelUnity text asset instead of
			// a fixed status object.
			TSingleton<NativeToUnity>.Instance.responseGetFriendUnlockLevel(LoadResourceTextfileName("getFriendUnlockLevelUnity"));
			return;
		}
		
		ContactNative.getFriendUnlockLevelUnity();
	}
	
	public static void getFBFriendToInviteUnity(NATIVE_RESPONSE_TYPE status)
	{
		if(isBuildTest)
		{
			// The reply is always the page1 asset, however many times this is called.
			TSingleton<NativeToUnity>.Instance.responseGetFBFriendToInvite(LoadResourceTextfileName("getFBFriendToInviteByPageIdUnity_page1"));
			return;
		}
		
		ContactNative.getFBFriendToInviteUnity();
	}
	
	public static void sendInviteFBRequestUnity(string recipients, NATIVE_RESPONSE_TYPE status)
	{
		if(isBuildTest)
		{
			TSingleton<NativeToUnity>.Instance.responseSendInviteFBRequest(LoadResourceTextfileName("sendInviteFBRequestUnity"));
			return;
		}
		
		ContactNative.sendInviteFBRequestUnity(recipients);
	}
	
	public static void setUnlockLevelUnity(int levelId, NATIVE_RESPONSE_TYPE status)
	{
		if(isBuildTest)
		{
			TSingleton<NativeToUnity>.Instance.responseSetUnlockLevel("{\"status\":200}");
			return;
		}
		
		ContactNative.setUnlockLevelUnity(levelId);
	}
	
	public static void connectToFBUnity(NATIVE_RESPONSE_TYPE status)
	{
		if(isBuildTest)
		{
			Debug.Log("PlatformHelper: connectToFBUnity");
			// Maps SUCCESS to status 200, FAILED to 401 and NO_INTERNET to 450, so a test build
			// chooses which reply responseConnectToFB receives.
			switch(status)
			{
				case NATIVE_RESPONSE_TYPE.SUCCESS:
				TSingleton<NativeToUnity>.Instance.responseConnectToFB("{\"status\":200}");
				break;
				
				case NATIVE_RESPONSE_TYPE.FAILED:
				TSingleton<NativeToUnity>.Instance.responseConnectToFB("{\"status\":401}");
				break;
				
				case NATIVE_RESPONSE_TYPE.NO_INTERNET:
				TSingleton<NativeToUnity>.Instance.responseConnectToFB("{\"status\":450}");
				break;
				
				default:
				break;
			}
			return;
		}
		
		ContactNative.connectToFBUnity();
	}
	
	public static void logOutFBUnity(NATIVE_RESPONSE_TYPE status)
	{
		if(isBuildTest)
		{
			TSingleton<NativeToUnity>.Instance.responseLogOutFB("{\"status\":200}");
			return;
		}
		
		ContactNative.logOutFBUnity();
	}
	
	public static void shareGameWithFBUnity(int level)
	{
		ContactNative.shareGameWithFBUnity(level);
	}
	
	public static void rateGameUnity()
	{
		ContactNative.rateGameUnity();
	}


	// sync fb
	public static void syncGameAttributes(int coin, int checkpoint, int death_times, int max_level, 
		int rated, int isUnlimit, int isRemoveads, int gameVersion, NATIVE_RESPONSE_TYPE status)
	{
		if(isBuildTest)
		{
			return;
		}
		
		// Only seven of the arguments go into the JSON body built by JsonUtility; gameVersion is
		// passed beside it, and a test build sends nothing.
		SyncGameAttributes sync = new SyncGameAttributes();
		sync.coin = coin;
		sync.checkpoint = checkpoint;
		sync.death_times = death_times;
		sync.max_level = max_level;
		sync.rated = rated;
		sync.isUnlimit = isUnlimit;
		sync.isRemoveAds = isRemoveads;
		ContactNative.syncGameAttributesUnity(JsonUtility.ToJson(sync), gameVersion);
	}

	// sync fb
	public static void syncData(NATIVE_RESPONSE_TYPE status)
	{
		if(isBuildTest)
		{
			return;
		}

		ContactNative.syncDataUnity();
	}

	// level
	public static void doGetLevelVersion(NATIVE_RESPONSE_TYPE status)
	{
		if(isBuildTest)
		{
			
			TSingleton<NativeToUnity>.Instance.responseGetLevelVersion(LoadResourceTextfileName("getDataLevel"));
			
			return;
		}
		
		ContactNative.doGetLevelVersion();
	}

	/// <summary>
	/// Restoring purchases is done through a full data sync, with the global stateTest value as the
	/// test status.
	/// </summary>
	public static void restorePurchase(){
		syncData(TSingleton<GameValue>.Instance.stateTest);
	}
	
	/// <summary>
	/// Loads JsonResponse/&lt;fileName&gt; as a TextAsset from a Resources folder and returns its
	/// text; Resources.Load gives null when no such asset exists, and reading .text on that null
	/// throws a NullReferenceException.
	/// </summary>
	public static string LoadResourceTextfileName (string fileName) 
	{
		TextAsset t_textAsset = Resources.Load<TextAsset>("JsonResponse/" + fileName);
		return t_textAsset.text;
	}
}
