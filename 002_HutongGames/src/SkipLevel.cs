/*
 * Skip-level popup offering two ways past a level: buying the skip package, or inviting as many
 * friends as there are avatar slots. Invited friend ids persist in PlayerPrefs as one string, each
 * id followed by a comma. ReloadFriendsInvited rebuilds the slots from that string on every show,
 * and GetAvatarFriend appends new ids when invitations are reported. Once all slots are filled,
 * the invite button becomes a skip button that runs UnlockLevel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SkipLevel : Popup {
	
	[Header("Skip level")]
	public Text price_Skip;
	public Text txt_Invite;
	public Image[] listFriend;
	public GameState oldState;

	public InviteFriends invitePopup;
	/// <summary>
	/// Set once a friend list arrives through ShowInviteFriends; later invite presses reuse it
	/// instead of requesting it again.
	/// </summary>
	public bool isLoadFriend;
	int NUMBER_FRIENDS = 5;
	string TEXT_INVITE = "Invite 5 new friends";
	string TEXT_SKIP = "Skip Level";
	bool isFullFriends;
	int countFriend;
	// id friens in list
	string saveId;
	// save id friends
	string[] friendsInvited;

	void ResetAvatar()
	{
		isFullFriends = false;
		txt_Invite.text = TEXT_INVITE;
		for (int i = 0; i < listFriend.Length; i ++) {
			listFriend[i].enabled = false;
		}
	}

	public override void ConfigShow()
	{
		oldState = TSingleton<Transitions>.Instance.gameState;
		ResetAvatar ();
		price_Skip.text = TSingleton<GameValue>.Instance.server.price_skipLevel + "$";
		ReloadFriendsInvited ();
	}

	public override void ResetExit()
	{
		// Called from EventBtn_Exit before Exit; returns to Map if the popup was opened there,
		// otherwise to Main.
		if (oldState == GameState.Map) {
			TSingleton<Transitions>.Instance.ChangeGameState(GameState.Map);
		}
		else {
			TSingleton<Transitions>.Instance.ChangeGameState(GameState.Main);
		}
	}

	public void PurchaseLevel()
	{
		TSingleton<SoundManager>.Instance.PlaySFX_UI(SoundType.UI_Click);
		PlatformHelper.doAnalyticsSendEvent (GameConfig.Analytic.category, GameConfig.Analytic.label_Skip,GameConfig.Analytic.label_Skip ,GameConfig.Analytic.value);

		PlatformHelper.buySkipLevelPackageUnity (TSingleton<GameValue>.Instance.stateTest);
	}

	public void UnlockLevel()
	{
		int maxLevel = TSingleton<GameValue>.Instance.player.max_level;
		// Floors the level at 1, so a max_level of 0 stores 2, while a max_level of 7 stores 8.
		if (maxLevel <= 1) {
			maxLevel = 1;
		}
		PlayerPrefs.SetInt (GameConfig.NamePrefabs.Level.ToString (), maxLevel + 1);
		TSingleton<GameValue>.Instance.UpdatePlayer (GameConfig.NamePrefabs.Level);
		PlatformHelper.doAnalyticsSendEvent (GameConfig.Analytic.category, GameConfig.Analytic.label_Unlock + (maxLevel +1),GameConfig.Analytic.label_Unlock + (maxLevel +1) ,GameConfig.Analytic.value);
		TSingleton<Transitions>.Instance.PushDataToServer ();

		// Clearing the saved ids means the next skip needs a fresh set of invitations.
		PlayerPrefs.SetString(GameConfig.NamePrefabs.IDFriendsInvited.ToString(), string.Empty);
		if (LevelsMap._instance != null) {
			LevelsMap._instance.Reset ();
		}

		this.Exit ();
		TSingleton<PopupManager>.Instance.ShowPopupNotification (TypeNotification.Level, maxLevel + 1);
		TSingleton<Transitions>.Instance.ChangeGameState (GameState.Map);
		TSingleton<Transitions>.Instance.LoadScene("Map", false);
	}
	/// click from invite buttion
	public void InviteFB()
	{
		TSingleton<SoundManager>.Instance.PlaySFX_UI(SoundType.UI_Click);

		// Once the slots are full, the same button unlocks the level instead of opening the invite
		// list.
		if (!isFullFriends) {

			invitePopup.Show ();
			if (!isLoadFriend) {
				PlatformHelper.getFBFriendToInviteUnity(TSingleton<GameValue>.Instance.stateTest);
			}
			else {
				invitePopup.CheckCloseLoading();
			}
		}
		else {
			this.UnlockLevel();
		}
	}

	void ReloadFriendsInvited()
	{
		countFriend = 0;
		saveId = PlayerPrefs.GetString(GameConfig.NamePrefabs.IDFriendsInvited.ToString());
		friendsInvited = saveId.Split(',');

		// Splitting an empty string yields one empty entry, so the empty case is skipped. Empty
		// entries, such as the one after the trailing comma, are also ignored. Example: "a,b,"
		// fills two slots and gives countFriend 2.
		if (!string.Empty.Equals (saveId)) {
			for (int i = 0; i < friendsInvited.Length; i ++) {
				if (!string.Empty.Equals (friendsInvited [i]) && i < listFriend.Length) {
					GetPictureByURL (friendsInvited [i], listFriend [i]);
					countFriend ++;
				}
			}
			if (countFriend >= listFriend.Length) {
				EnableSkipBtn();
			}
		}

	}

	/// goi tu native ve avatar
	public void GetAvatarFriend(string[] idFriends)
	{
		invitePopup.Exit ();
		TSingleton<Transitions>.Instance.ChangeGameState (GameState.SkipLevel);

		isFullFriends = false;
		for (int i = 0; i < idFriends.Length; i ++) {
			bool isInvited = false;
			// An id counts as already invited only if it was loaded by the last
			// ReloadFriendsInvited.
			for (int j = 0; j < friendsInvited.Length; j ++) {
				if (friendsInvited[j].Equals(idFriends[i])) {
					isInvited = true;
					break;
				}
			}
			if (isInvited)
				continue;
			
			// All slots are full: the list is saved and the remaining ids are dropped.
			if (countFriend >= listFriend.Length) {
				EnableSkipBtn();
				//set list was stored in memory
				PlayerPrefs.SetString(GameConfig.NamePrefabs.IDFriendsInvited.ToString(), saveId);
				return;
			}
			GetPictureByURL (idFriends [i], listFriend [countFriend]);
			countFriend ++;
			// Appends in the same id-plus-comma form that ReloadFriendsInvited splits.
			saveId = saveId + idFriends[i] + ",";
		}
		if (countFriend >= listFriend.Length) {
			EnableSkipBtn();
		}
		//set list was stored in memory
		PlayerPrefs.SetString(GameConfig.NamePrefabs.IDFriendsInvited.ToString(), saveId);
	}

	public void ShowInviteFriends(DetailFB[] friends)
	{
		isLoadFriend = true;
		invitePopup.GetFriends (friends);
	}

	public void ShowInviteNOInternet()
	{
		invitePopup.ShowNOInternet ();
	}

	void EnableSkipBtn()
	{
		isFullFriends = true;
		txt_Invite.text = TEXT_SKIP;
	}
	
	void GetPictureByURL(string id, Image avatar)
	{
		StartCoroutine (GetPictureCor (id, avatar));
	}
	IEnumerator GetPictureCor(string id, Image avatar)
	{
		Sprite sprite = new Sprite ();
		//url
		WWW www = new WWW ("http://graph.facebook.com/"+ id +"/picture?type=square");
		yield return www;
		//convert
		sprite = Sprite.Create (www.texture, new Rect(0,0,50,50), new Vector2(0.5f, 0.5f),1f);
		avatar.sprite = sprite;
		avatar.enabled = true;
	}
}
