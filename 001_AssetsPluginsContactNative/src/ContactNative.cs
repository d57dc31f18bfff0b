/*
 * Exposes static entry points the game calls to reach a native bridge library for ads, analytics,
 * purchases, friend invites, level unlocking, rating and data sync. Each public method follows the
 * same pattern: it returns at once when isDebug is set, otherwise it forwards its arguments
 * unchanged to the matching extern function and logs any thrown exception instead of letting it
 * escape. Every wrapper returns void, so even the get-style calls hand nothing back to their
 * caller through this class. The only shared state is the isDebug switch, and the class enforces
 * no order of calls.
 */
using UnityEngine;

namespace Assets.Plugins.ContactNative
{
	public class ContactNative
	{
		/// <summary>
		/// When true, every public wrapper returns before touching the native library, so the game
		/// can run where that library is absent. It starts false and nothing in this class changes
		/// it.
		/// </summary>
		private static bool isDebug = false;

		/* IMPORT MOBILE C++ LIB */

		[System.Runtime.InteropServices.DllImport("mygamebridge")]
		private static extern void showRectBannerAds();

		[System.Runtime.InteropServices.DllImport("mygamebridge")]
		private static extern void hideRectBannerAds();

		[System.Runtime.InteropServices.DllImport("mygamebridge")]
		private static extern void showInterstitialAd();

		[System.Runtime.InteropServices.DllImport("mygamebridge")]
		private static extern void showSmallBannerAds();

		[System.Runtime.InteropServices.DllImport ("mygamebridge")]
		private static extern void hideSmallBannerAds();

		[System.Runtime.InteropServices.DllImport ("mygamebridge")]
		private static extern void showRemindReviewApp();

		[System.Runtime.InteropServices.DllImport ("mygamebridge")]
		private static extern void gameReady();

		[System.Runtime.InteropServices.DllImport ("mygamebridge")]
		private static extern void watchVideoAds();

		[System.Runtime.InteropServices.DllImport ("mygamebridge")]
		private static extern void rateGame();
		
		[System.Runtime.InteropServices.DllImport ("mygamebridge")]
		private static extern void restorePurchase();
		
		/// <summary>
		/// Only this import and setAnalyticScreenName state Cdecl explicitly, while the others use
		/// the DllImport default, so any change to a native signature must keep each convention
		/// matching.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("mygamebridge",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		private static extern void analyticsSendEvent(string category_str, string action_str, string label_str, int score);
		
		[System.Runtime.InteropServices.DllImport("mygamebridge",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		private static extern void setAnalyticScreenName(string screenName);

		[System.Runtime.InteropServices.DllImport ("mygamebridge")]
		private static extern void buyRemoveAdsPackage();

		[System.Runtime.InteropServices.DllImport ("mygamebridge")]
		private static extern void buyUnlimitedCheckpointPackage();
		[System.Runtime.InteropServices.DllImport ("mygamebridge")]
		private static extern void buySkipLevelPackage();

		[System.Runtime.InteropServices.DllImport ("mygamebridge")]
		private static extern void getFriendUnlockLevel();
		[System.Runtime.InteropServices.DllImport ("mygamebridge")]
		private static extern void getFBFriendToInvite();
		
		/// <summary>
		/// recipients crosses as a single string whose format is left to the native side and is not
		/// checked here.
		/// </summary>
		[System.Runtime.InteropServices.DllImport ("mygamebridge")]
		private static extern void sendInviteFBRequest(string recipients);
		/// <summary>
		/// levelId goes through with no range check, so 0 or a negative value reaches native code
		/// as is.
		/// </summary>
		[System.Runtime.InteropServices.DllImport ("mygamebridge")]
		private static extern void setUnlockLevel(int levelId);
		

		[System.Runtime.InteropServices.DllImport ("mygamebridge")]
		private static extern void connectToFB();
		
		[System.Runtime.InteropServices.DllImport ("mygamebridge")]
		private static extern void logOutFB();
		
		[System.Runtime.InteropServices.DllImport ("mygamebridge")]
		private static extern void shareGameWithFB(int level);

		/// <summary>
		/// The attribute string and the version number are sent together in one call, so the native
		/// side receives them as a pair.
		/// </summary>
		[System.Runtime.InteropServices.DllImport ("mygamebridge")]
		private static extern void syncGameAttributes(string gameAttrs, int gameVersion);

		[System.Runtime.InteropServices.DllImport ("mygamebridge")]
		private static extern void syncData();

		[System.Runtime.InteropServices.DllImport ("mygamebridge")]
		private static extern void getLevelVersion();

		/* CALLED FROM UNITY GAME */
		public static void showRectBannerAdsFromNative()
		{
			// The guard sits before the try, so with isDebug set not even the log line below is
			// written.
			if(isDebug){
				return;
			}
			// Only this wrapper logs its own name before the native call; the other wrappers log
			// only when the call fails.
			Debug.Log("showRectBannerAdsFromNative");
			// A missing library or entry point surfaces as a managed exception such as
			// DllNotFoundException or EntryPointNotFoundException when the call is made, which
			// this catch turns into a log line.
			try
			{
				showRectBannerAds();
			}catch (System.Exception e){
				// The exception is logged and swallowed, so the caller gets no sign that the
				// native call failed.
				Debug.Log(e.ToString());
			}
		}
		
		public static void hideRectBannerAdsFromNative()
		{
			if(isDebug){
				return;
			}
			try
			{
				hideRectBannerAds();
			}catch (System.Exception e){
				Debug.Log(e.ToString());
			}
		}

		
		public static void showSmallAdsFromNative()
		{
			if(isDebug){
				return;
			}
			try
			{
				showSmallBannerAds();
			}catch (System.Exception e){
				Debug.Log(e.ToString());
			}
		}
		public static void hideSmallAdsFromNative()
		{
			if(isDebug){
				return;
			}
			try
			{
				hideSmallBannerAds();
			}catch (System.Exception e){
				Debug.Log(e.ToString());
			}
		}
		//show Full popup Ads
		public static void showFullPopupAds()
		{
			// The wrapper's name differs from the extern it forwards to, which is
			// showInterstitialAd.
			if(isDebug){
				return;
			}
			try
			{
				showInterstitialAd();
			}catch (System.Exception e){
				Debug.Log(e.ToString());
			}
		}
		/// <summary>
		/// Like the other wrappers, it only starts the native action and reports nothing back.
		/// </summary>
		public static void letWatchVideoAds(){
			if(isDebug){
				return;
			}
			try
			{
				watchVideoAds();
			}catch (System.Exception e){
				Debug.Log(e.ToString());
			}
		}
		
		//==================================================================
		//Analytics
		public static void doAnalyticsSendEvent(string category_str, string action_str, string label_str, int score)
		{
			// All four arguments pass straight through, and null strings are not replaced here, so
			// how a null is handled depends on the marshaller and the native code.
			if(isDebug){
				return;
			}
			try
			{
				analyticsSendEvent(category_str, action_str, label_str, score);
			}catch (System.Exception e){
				Debug.Log(e.ToString());
			}
		}
		
		public static void doSetAnalyticScreenName(string screenName)
		{
			if(isDebug){
				return;
			}
			try
			{
				// The screen name is forwarded unchanged; an empty or null name is not filtered
				// out.
				setAnalyticScreenName(screenName);
			}catch (System.Exception e){
				Debug.Log(e.ToString());
			}
		}
		//==================================================================

		public static void buyRemoveAdsPackageUniy(){
			// Each buy wrapper only asks the native side to begin a purchase, and no outcome
			// returns through this method.
			if(isDebug){
				return;
			}
			try
			{
				buyRemoveAdsPackage();
			}catch (System.Exception e){
				Debug.Log(e.ToString());
			}
		}
		public static void buyUnlimitedCheckpointPackageUnity(){
			if(isDebug){
				return;
			}
			try
			{
				buyUnlimitedCheckpointPackage();
			}catch (System.Exception e){
				Debug.Log(e.ToString());
			}
		}
		public static void buySkipLevelPackageUnity(){
			if(isDebug){
				return;
			}
			try
			{
				buySkipLevelPackage();
			}catch (System.Exception e){
				Debug.Log(e.ToString());
			}
		}

		/// <summary>
		/// Despite the get prefix, this wrapper returns void and receives no data from the native
		/// call.
		/// </summary>
		public static void getFriendUnlockLevelUnity(){
			if(isDebug){
				return;
			}
			try
			{
				getFriendUnlockLevel();
			}catch (System.Exception e){
				Debug.Log(e.ToString());
			}
		}
		public static void getFBFriendToInviteUnity(){
			if(isDebug){
				return;
			}
			try
			{
				getFBFriendToInvite();
			}catch (System.Exception e){
				Debug.Log(e.ToString());
			}
		}
		
		
		public static void sendInviteFBRequestUnity(string recipients){
			if(isDebug){
				return;
			}
			try
			{
				sendInviteFBRequest(recipients);
			}catch (System.Exception e){
				Debug.Log(e.ToString());
			}
		}
		public static void setUnlockLevelUnity(int levelId){
			if(isDebug){
				return;
			}
			try
			{
				setUnlockLevel(levelId);
			}catch (System.Exception e){
				Debug.Log(e.ToString());
			}
		}
		
		
		/// <summary>
		/// Connect and log out are separate native calls, and this class tracks no login state
		/// between them.
		/// </summary>
		public static void connectToFBUnity(){
			if(isDebug){
				return;
			}
			try
			{
				connectToFB();
			}catch (System.Exception e){
				Debug.Log(e.ToString());
			}
		}
		
		public static void logOutFBUnity(){
			if(isDebug){
				return;
			}
			try
			{
				logOutFB();
			}catch (System.Exception e){
				Debug.Log(e.ToString());
			}
		}
		
		/// <summary>
		/// level is forwarded without validation, in the same way as setUnlockLevelUnity.
		/// </summary>
		public static void shareGameWithFBUnity(int level){
			if(isDebug){
				return;
			}
			try
			{
				shareGameWithFB(level);
			}catch (System.Exception e){
				Debug.Log(e.ToString());
			}
		}
		
		public static void rateGameUnity(){
			if(isDebug){
				return;
			}
			try
			{
				rateGame();
			}catch (System.Exception e){
				Debug.Log(e.ToString());
			}
		}
		public static void syncGameAttributesUnity(string gameAttrs, int gameVersion){
			if(isDebug){
				return;
			}
			try
			{
				syncGameAttributes(gameAttrs, gameVersion);
			}catch (System.Exception e){
				Debug.Log(e.ToString());
			}
		}
		public static void syncDataUnity(){
			if(isDebug){
				return;
			}
			try
			{
				syncData();
			}catch (System.Exception e){
				Debug.Log(e.ToString());
			}
		}
		/// <summary>
		/// Any level version the native side produces is not returned here.
		/// </summary>
		public static void doGetLevelVersion(){
			if(isDebug){
				return;
			}
			try
			{
				getLevelVersion();
			}catch (System.Exception e){
				Debug.Log(e.ToString());
			}
		}
		/// <summary>
		/// Restoring purchases follows the same guard, then forward, then log pattern as the buy
		/// wrappers.
		/// </summary>
		public static void doRestorePurchase(){
			if(isDebug){
				return;
			}
			try
			{
				restorePurchase();
			}catch (System.Exception e){
				Debug.Log(e.ToString());
			}
		}
	}
}
