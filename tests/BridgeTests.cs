// The native bridge: a call through PlatformHelper reaches the native side, and its answer reaches
// NativeToUnity's handler, for 200, 401 (the unpaid store) and 450 (a missing data file).
using System.IO;
using Assets.Plugins.ContactNative;
using UnityEngine;
using Xunit;
using P = GameConfig.NamePrefabs;

public class BridgeTests : World
{
	[Fact]
	public void EachAnswerReachesItsHandler()
	{
		Notification notice = PopupManager.Instance.notification;
		string printed = Printed(() => PlatformHelper.doAnalyticsSendEvent("Game Scene", "die", "level_3", 4));
		Assert.Contains("mygamebridge: analyticsSendEvent Game Scene | die | level_3 | 4", printed);

		// A watched ad adds 3 to the starting 10 hearts. Before SetPaid the purchase is refused:
		// the fail notice shows, RemoveAds stays 0, and restore shows no success.
		PlatformHelper.letWatchVideoAds(NATIVE_RESPONSE_TYPE.SUCCESS);
		Assert.Equal(13, Pref(P.Heart));
		PlatformHelper.buyRemoveAdsPackageUniy(NATIVE_RESPONSE_TYPE.SUCCESS);
		Assert.True(notice.fail.activeSelf);
		Assert.Equal(0, Pref(P.RemoveAds));
		ContactNative.doRestorePurchase();
		Assert.False(notice.success.activeSelf);

		// An empty folder as native data makes the friends request fail, which the invite popup
		// shows as no internet.
		NativeData(Path.Combine(save, "empty"));
		PlatformHelper.getFBFriendToInviteUnity(NATIVE_RESPONSE_TYPE.SUCCESS);
		Assert.True(PopupManager.Instance.skipPopup.invitePopup.noInternet.activeSelf);

		// Once paid, the same purchase and restore succeed and also grant unlimited checkpoints.
		SetPaid(1);
		PlatformHelper.buyRemoveAdsPackageUniy(NATIVE_RESPONSE_TYPE.SUCCESS);
		Assert.True(notice.ads.activeSelf);
		Assert.Equal(1, Pref(P.RemoveAds));
		ContactNative.doRestorePurchase();
		Assert.True(notice.success.activeSelf);
		Assert.Equal(1, Pref(P.UnlimitedCheckpoint));
	}
}
