// Jobs of scene "Map": home screen, level map, story, comic, popups, Facebook, counters and sound.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using P = GameConfig.NamePrefabs;

public class MapTests : World
{
	[Fact]
	public void FirstLaunchGivesTenCheckpointsOnce()
	{
		// The first launch has already stored 10 checkpoints, set IsFirstGame and marked levels 1
		// and 2 at version 1 before any command; starting again must not add another 10.
		Assert.Equal(10, Pref(P.Heart));
		Assert.Equal(1, Pref(P.IsFirstGame));
		Assert.Equal(1, PlayerPrefs.GetInt("LevelVersion1"));
		Assert.Equal(1, PlayerPrefs.GetInt("LevelVersion2"));
		Game.Start(save);
		Assert.Equal(10, Pref(P.Heart));
		Assert.Equal("10", Find<Text>("Checkpoints").text);
	}

	[Fact]
	public void NewerLevelsAreDownloadedAndAFailedOneStillEnds()
	{
		// server.json, read from this folder, sets MAX_COIN to 7 and lists version 3 of levels 1,
		// 2 and 3. Level 2's url names a file that does not exist.
		string data = Path.Combine(save, "server");
		Directory.CreateDirectory(data);
		File.WriteAllText(Path.Combine(data, "level.json"), "{\"Level\":[]}");
		File.WriteAllText(Path.Combine(data, "server.json"), "{\"status\":200,\"config\":{\"MAX_COIN\":7,\"frequence_ShowRate\":1},\"levels\":["
			+ "{\"level\":1,\"version\":3,\"url\":\"file://" + data + "/level.json\"},{\"level\":2,\"version\":3,\"url\":\"file://" + data + "/none.json\"},"
			+ "{\"level\":3,\"version\":3,\"url\":\"file://" + data + "/level.json\"}]}");
		// A directory occupies the path level_02.json, so no file can be written there.
		Directory.CreateDirectory(Path.Combine(save, "UploadLevels", "level_02.json"));
		NativeData(data);
		Game.Start(save);
		Assert.Equal(7, GameValue.Instance.server.MAX_COIN);
		// The download text shows while downloads run and hides once all have ended. Only level
		// 1's new copy is kept: it is written to level_00.json at version 3, level 2 stays at 1
		// and level 3 at 0.
		Assert.True(Active("DownloadText"));
		Run("wait 0.2");
		Assert.Equal("{\"Level\":[]}", File.ReadAllText(Path.Combine(save, "UploadLevels", "level_00.json")));
		Assert.Equal(3, PlayerPrefs.GetInt("LevelVersion1"));
		Assert.Equal(1, PlayerPrefs.GetInt("LevelVersion2"));
		Assert.Equal(0, PlayerPrefs.GetInt("LevelVersion3"));
		Assert.False(Active("DownloadText"));
	}

	[Fact]
	public void HomeToMapAndBack()
	{
		Run("send HomeEvent EventBtn_Start", "wait 2");
		Assert.True(Active("MapScreen"));
		Assert.False(Active("HomeScreen"));
		Assert.Equal(GameState.Map, State);
		// After Start the left map panel has slid to its show position; Back returns to the home
		// screen and the Home state.
		Assert.Equal(HomeEvent.Instance.leftMap.showPosition, HomeEvent.Instance.leftMap.transform.localPosition);
		Run("send HomeEvent EventBtn_Back", "wait 2");
		Assert.True(Active("HomeScreen"));
		Assert.False(Active("MapScreen"));
		Assert.Equal(GameState.Home, State);
	}

	[Fact]
	public void ChoosingAnUnlockedLevelPlaysIt()
	{
		PlayerPrefs.SetInt("isStory", 1);
		// Before Level is saved as 2, choosing level 2 keeps the Map scene open.
		Run("send HomeEvent EventBtn_Start", "wait 2", "send LevelsMap EventBtn_Level 2", "wait 2");
		Assert.Equal("Map", SceneManager.GetActiveScene().name);
		PlayerPrefs.SetInt("Level", 2);
		// UpdatePlayer and Reset make the map read the new Level. Buttons are indexed from 0, so
		// index 1 (level 2) turns on and index 2 stays off.
		GameValue.Instance.UpdatePlayer(P.Level);
		LevelsMap._instance.Reset();
		Assert.True(LevelsMap.Instance.levels[1].interactable);
		Assert.False(LevelsMap.Instance.levels[2].interactable);
		Run("send LevelsMap EventBtn_Level 2", "wait 3");
		Assert.Equal("Main", SceneManager.GetActiveScene().name);
		Assert.Equal(2, Pref(P.LevelSelected));
		Assert.Equal(2, Transitions.Instance.level);
		Assert.Equal(GameState.Main, State);
	}

	[Fact]
	public void StoryPlaysBeforeTheFirstLevelThenSkipsToIt()
	{
		// Without isStory set, level 1 opens the story instead of the level. Its first page shows,
		// and the skip button waits at its start position until the story completes about 4 s
		// later.
		Run("send HomeEvent EventBtn_Start", "wait 2", "send LevelsMap EventBtn_Level 1", "wait 1");
		Story story = HomeEvent.Instance.storyfilm;
		Assert.Equal(GameState.Story, State);
		Assert.False(Active("MapScreen"));
		Assert.True(story.pages[0].gameObject.activeSelf);
		Assert.Equal(story.btnSkip.initPosition, story.btnSkip.transform.localPosition);
		Run("wait 4");
		Assert.True(story.isComplete);
		Assert.Equal(story.btnSkip.showPosition, story.btnSkip.transform.localPosition);
		// Skip stores isStory as 1 and then loads level 1.
		Run("send Story Skip", "wait 3");
		Assert.Equal(1, Pref(P.isStory));
		Assert.Equal("Main", SceneManager.GetActiveScene().name);
		Assert.Equal(1, Pref(P.LevelSelected));
		Assert.Equal(1, Transitions.Instance.level);

		Game.Start(save);
		// Once isStory is stored, replaying the story from home shows the skip button at once,
		// before the story completes.
		Run("send HomeEvent ShowStory", "wait 0.5");
		story = HomeEvent.Instance.storyfilm;
		Assert.False(story.isComplete);
		Assert.Equal(story.btnSkip.showPosition, story.btnSkip.transform.localPosition);
	}

	[Fact]
	public void ComicOfThePassedBossLevelPlaysBackOnTheMap()
	{
		// Nothing printed in the first 0.1 s may contain an exception.
		Assert.DoesNotContain("Exception", Printed("wait 0.1"));
		PlayerPrefs.SetInt("LevelSelected", 3);
		SceneManager.LoadScene("Main");
		// Winning boss level 3 and continuing returns to the map. There the comic opens with only
		// its level 3 page, and LevelPass stays 0.
		Run("wait 1.5", "send DataManager UnlockNextLevel", "send DataManager ContinueLevel", "wait 2");
		Comic comic = Comic.Instance;
		Assert.True(comic.panel.activeSelf);
		Assert.Equal(new[] { 3 }, comic.pages.Where(p => p.page.gameObject.activeSelf).Select(p => p.level));
		Assert.Equal(0, Pref(P.LevelPass));
		Assert.Equal(comic.btnSkip.hidePosition, comic.btnSkip.transform.localPosition);
		// The comic's skip button slides in after 2 s; Skip stores Comic3 as 1 and closes the
		// panel.
		Run("wait 2");
		Assert.Equal(comic.btnSkip.showPosition, comic.btnSkip.transform.localPosition);
		Run("send Comic Skip");
		Assert.Equal(1, PlayerPrefs.GetInt("Comic3"));
		Assert.False(comic.panel.activeSelf);
	}

	[Fact]
	public void OptionsSwitchSoundBuyRemoveAdsRestoreAndRate()
	{
		// The Restore step later must bring back the 7 coins given here.
		syncGameAttributes("{\"coin\":7}", 3);
		Run("send HomeEvent EventBtn_Start", "wait 2", "send HomeEvent EventBtn_Option", "wait 1");
		Option option = HomeEvent.Instance.option;
		SoundManager sound = SoundManager.Instance;
		Notification notice = PopupManager.Instance.notification;
		Assert.Equal(GameState.Option, State);
		Assert.Equal("2.99$", option.price_Ads.text);
		// The music toggle stores OffMusic as 1 and mutes the background; toggling again restores
		// volume 0.5. The sound toggle mutes UI sound and shows the off sprite.
		Run("send Option EventToggle_Music");
		Assert.Equal(1, Pref(P.OffMusic));
		Assert.Equal(0f, sound.Background.volume);
		Run("send Option EventToggle_Music", "send Option EventToggle_Sound");
		Assert.Equal(0.5f, sound.Background.volume);
		Assert.Equal(0f, sound.SUI.volume);
		Assert.Same(option.sound.sound.off, option.sound.sound.button.sprite);

		// Without a completed payment, removing ads shows the fail notice and stores nothing.
		// After SetPaid(1) it shows the ads notice and stores RemoveAds as 1. Each notice closes
		// back to Option.
		Run("send Option EventBtn_RemoveAds", "wait 1");
		Assert.True(notice.fail.activeSelf);
		Assert.Equal(0, Pref(P.RemoveAds));
		Run("send Notification EventBtn_Exit", "wait 1");
		Assert.Equal(GameState.Option, State);
		SetPaid(1);
		Run("send Option EventBtn_RemoveAds", "wait 1");
		Assert.True(notice.ads.activeSelf);
		Assert.Equal(1, Pref(P.RemoveAds));
		Run("send Notification EventBtn_Exit", "wait 1");
		Assert.Equal(GameState.Option, State);

		// Restore brings back the 7 coins and Rate stores Rated as 1; Exit returns to the map and
		// hides the panel.
		Run("send Option EventBtn_Restore", "send Option EventBtn_Rate");
		Assert.Equal(7, Pref(P.Coin));
		Assert.Equal(1, Pref(P.Rated));
		Run("send Option EventBtn_Exit", "wait 1");
		Assert.Equal(GameState.Map, State);
		Assert.False(option.panel.activeSelf);
	}

	[Fact]
	public void CheckpointStoreAfterAReturnToTheMap()
	{
		PlayerPrefs.SetInt("LevelSelected", 3);
		SceneManager.LoadScene("Main");
		// Continuing from boss level 3 returns to the map, where the checkpoint button opens the
		// store.
		Run("wait 1.5", "send DataManager ContinueLevel", "wait 3", "send HomeEvent EventBtn_CheckPoint", "wait 1");
		Notification notice = PopupManager.Instance.notification;
		Assert.Equal(GameState.BuyStore, State);
		Assert.True(BuyStore.Instance.panel.activeInHierarchy);
		Assert.Equal("1.99$", BuyStore.Instance.price_Unlimit.text);
		// A video adds 3 to the first launch's 10 checkpoints, giving 13; closing the notice
		// returns to the map.
		Run("send BuyStore EventBtn_Video", "wait 1");
		Assert.Equal(13, Pref(P.Heart));
		Assert.Equal("Get 3 checkpoint", notice.numberCheckpoint.text);
		Run("send Notification EventBtn_Exit", "wait 1");
		Assert.False(BuyStore.Instance.panel.activeSelf);
		Assert.Equal(GameState.Map, State);

		// Unlimited checkpoints fail until a payment succeeds. After that, both the pref and the
		// player's isUnlimit are 1 and the notice shows the unlimited text.
		Run("send HomeEvent EventBtn_CheckPoint", "wait 1", "send BuyStore EventBtn_Unlimit", "wait 1");
		Assert.True(notice.fail.activeSelf);
		Assert.Equal(0, Pref(P.UnlimitedCheckpoint));
		SetPaid(1);
		Run("send BuyStore EventBtn_Unlimit", "wait 1");
		Assert.Equal(1, Pref(P.UnlimitedCheckpoint));
		Assert.Equal(1, GameValue.Instance.player.isUnlimit);
		Assert.Equal("Unlimit checkpoint", notice.numberCheckpoint.text);
	}

	[Fact]
	public void InvitedFriendsFillTheSlotsThenSkipUnlocksTheNextLevel()
	{
		// The skip popup starts by asking for 5 invites. Inviting everyone fills every slot,
		// changes the text to Skip Level and stores ids 1001 to 1005, each followed by a comma.
		Run("send HomeEvent EventBtn_Start", "wait 2", "send HomeEvent EventBtn_SkipLevel", "wait 1");
		SkipLevel skip = PopupManager.Instance.skipPopup;
		Assert.Equal("0.99$", skip.price_Skip.text);
		Assert.Equal("Invite 5 new friends", skip.txt_Invite.text);
		Run("send SkipLevel InviteFB", "wait 1.5", "send InviteFriends CheckAll", "send InviteFriends EventBtn_SendInvite", "wait 1");
		Assert.Equal("Skip Level", skip.txt_Invite.text);
		Assert.All(skip.listFriend, image => Assert.True(image.enabled));
		Assert.Equal("1001,1002,1003,1004,1005,", PlayerPrefs.GetString("IDFriendsInvited"));

		// The stored ids survive a restart, so the text still reads Skip Level. Pressing it
		// unlocks level 2, clears the ids and shows the unlock notice.
		Game.Start(save);
		Run("send HomeEvent EventBtn_Start", "wait 2", "send HomeEvent EventBtn_SkipLevel", "wait 1");
		Assert.Equal("Skip Level", PopupManager.Instance.skipPopup.txt_Invite.text);
		Run("send SkipLevel InviteFB", "wait 1");
		Assert.Equal(2, Pref(P.Level));
		Assert.Equal("", PlayerPrefs.GetString("IDFriendsInvited"));
		Assert.Equal("Unlock level 2", PopupManager.Instance.notification.numberLevel.text);
		Assert.True(LevelsMap.Instance.levels[1].interactable);
	}

	[Fact]
	public void InviteListPagesTwentyAndSearchesByName()
	{
		string data = Path.Combine(save, "server");
		Directory.CreateDirectory(data);
		// Twenty-five friends, Friend 1 to Friend 25, are served.
		File.WriteAllText(Path.Combine(data, "friends.json"), "[" + string.Join(",", Enumerable.Range(1, 25).Select(i => "{\"name\":\"Friend " + i + "\",\"id\":\"" + i + "\"}")) + "]");
		NativeData(data);
		Run("send HomeEvent EventBtn_SkipLevel", "wait 1", "send SkipLevel InviteFB", "wait 1.5");
		InviteFriends invite = PopupManager.Instance.skipPopup.invitePopup;
		Func<int> rows = () => invite.parent.GetComponentsInChildren<ElementFB>().Length;
		// A page holds 20 rows: page one shows 20 with Back disabled, and page two shows the other
		// 5 with Next disabled.
		Assert.Equal(20, rows());
		Assert.False(invite.btn_BackPage.interactable);
		Run("send InviteFriends EventBtn_Next");
		Assert.Equal(5, rows());
		Assert.False(invite.btn_NextPage.interactable);
		Assert.True(invite.btn_BackPage.interactable);
		// The search ignores case and matches any name that contains the text. "friend 2" matches
		// Friend 2 and Friend 20 to 25, seven rows, with Friend 2 listed first.
		Run("send SearchField set_text friend 2", "send InviteFriends EventBtn_SearchName");
		Assert.Equal(7, rows());
		Assert.Equal("Friend 2", invite.parent.GetChild(0).GetComponent<ElementFB>().txt_name.text);
	}

	[Fact]
	public void BuyingASkipUnlocksTheNextLevelOnlyWhenPaid()
	{
		// With no payment, buying a skip shows the fail notice and Level stays 0; once paid, Level
		// becomes 2.
		Run("send HomeEvent EventBtn_SkipLevel", "wait 1", "send SkipLevel PurchaseLevel", "wait 1");
		Assert.True(PopupManager.Instance.notification.fail.activeSelf);
		Assert.Equal(0, Pref(P.Level));
		SetPaid(1);
		Run("send Notification EventBtn_Exit", "wait 1", "send SkipLevel PurchaseLevel", "wait 1");
		Assert.Equal(2, Pref(P.Level));
	}

	[Fact]
	public void FacebookLoginMergesTheCloudShowsFriendsAndLogsOut()
	{
		// The cloud holds 50 coins, 2 checkpoints and level 2. After login, coins and level come
		// from the cloud, the local 10 checkpoints are kept, the story counts as seen, and the
		// merged data sent back carries checkpoint 10.
		syncGameAttributes("{\"coin\":50,\"checkpoint\":2,\"max_level\":2}", 3);
		string printed = Printed("send HomeEvent EventBtn_Start", "wait 2", "send FacebookManager LoginFB", "wait 0.5");
		Assert.True(GameValue.Instance.isLoginFB);
		Assert.Equal(1, Pref(P.FB_Logged));
		Assert.Equal(50, Pref(P.Coin));
		Assert.Equal(10, Pref(P.Heart));
		Assert.Equal(2, Pref(P.Level));
		Assert.Equal(1, Pref(P.isStory));
		Assert.True(LevelsMap.Instance.levels[1].interactable);
		Assert.Contains("syncGameAttributes {\"coin\":50,\"checkpoint\":10,", printed);


		// The login survives a restart. Three friends are shown: two beside level 1, at 60 and 120
		// to its right, and one 60 to the right of level 2, each with its picture.
		printed = Printed(() => { Game.Start(save); Run("send HomeEvent EventBtn_Start", "wait 2"); });
		Assert.True(GameValue.Instance.isLoginFB);
		Assert.DoesNotContain("Exception", printed);
		GameObject[] avatars = AvatarManager.Instance.avatars.ToArray();
		Vector3 level1 = LevelsMap.Instance.levels[0].transform.position, level2 = LevelsMap.Instance.levels[1].transform.position;
		Assert.Equal(3, avatars.Length);
		Assert.Equal(level1 + new Vector3(60, 0, 0), avatars[0].transform.position);
		Assert.Equal(level1 + new Vector3(120, 0, 0), avatars[1].transform.position);
		Assert.Equal(level2 + new Vector3(60, 0, 0), avatars[2].transform.position);
		Assert.All(avatars, a => Assert.True(a.GetComponent<FriendAvatar>().picture.enabled));
		// Pressing login while logged in logs out, clears the stored flag and destroys every
		// avatar.
		Run("send FacebookManager LoginFB", "wait 0.1");
		Assert.False(GameValue.Instance.isLoginFB);
		Assert.Equal(0, Pref(P.FB_Logged));
		Assert.Empty(AvatarManager.Instance.avatars);
		Assert.Null(GameObject.Find("FriendAvatar(Clone)"));
	}

	[Fact]
	public void RateShowsAtLevelMilestonesAndIsStored()
	{
		Rate rate = PopupManager.Instance.ratePopup;
		// A win on level 3 opens no rate popup, while a win on level 2 opens it in the Rate state.
		// GoRate stores Rated as 1 and closes it, yet a win on level 5 opens it again.
		Run("send Transitions SetIdLevel 3", "send Transitions ChangeGameState Win");
		Assert.False(rate.panel.activeSelf);
		Run("send Transitions SetIdLevel 2", "send Transitions ChangeGameState Win");
		Assert.True(rate.panel.activeSelf);
		Assert.Equal(GameState.Rate, State);
		Run("send Rate GoRate", "wait 1");
		Assert.Equal(1, Pref(P.Rated));
		Assert.False(rate.panel.activeSelf);
		Run("send Transitions SetIdLevel 5", "send Transitions ChangeGameState Win");
		Assert.True(rate.panel.activeSelf);
	}

	[Fact]
	public void EachNoticeShowsItsPanelAndClosesToItsState()
	{
		Notification notice = PopupManager.Instance.notification;
		// Each row pairs a notice type with the only panel it may show and the state that closing
		// it must return to: Ads returns to Option, ShareFB stays in ShareFB, and the rest return
		// to the map.
		object[][] cases =
		{
			new object[] { TypeNotification.Internet, notice.internet, GameState.Map },
			new object[] { TypeNotification.Fail, notice.fail, GameState.Map },
			new object[] { TypeNotification.Success, notice.success, GameState.Map },
			new object[] { TypeNotification.Ads, notice.ads, GameState.Option },
			new object[] { TypeNotification.ShareFB, notice.checkpoint, GameState.ShareFB },
			new object[] { TypeNotification.Level, notice.level, GameState.Map },
		};
		foreach (object[] c in cases)
		{
			Transitions.Instance.ChangeGameState(GameState.Map);
			// The number 4 fills both the checkpoint text and the level text.
			PopupManager.Instance.ShowPopupNotification((TypeNotification)c[0], 4);
			Assert.Equal(GameState.Notification, State);
			Assert.Equal(new[] { c[1] }, new[] { notice.internet, notice.checkpoint, notice.level, notice.fail, notice.ads, notice.success }.Where(p => p.activeSelf));
			Run("send Notification EventBtn_Exit", "wait 1");
			Assert.Equal(c[2], State);
			Assert.False(notice.panel.activeSelf);
		}
		Assert.Equal("Get 4 checkpoint", notice.numberCheckpoint.text);
		Assert.Equal("Unlock level 4", notice.numberLevel.text);
	}

	[Fact]
	public void CountersHintAndLoadingFollowTheirValues()
	{
		// Adding 5 coins and 2 deaths shows 5 and 2. Taking 20 from the first launch's 10
		// checkpoints shows 0, not -10.
		Transitions.Instance.AddPrefab(P.Coin, 5);
		Transitions.Instance.AddPrefab(P.Times, 2);
		Transitions.Instance.AddPrefab(P.Heart, -20);
		Run("send HomeEvent EventBtn_Start", "wait 2");
		Assert.Equal("5", Find<Text>("Coins").text);
		Assert.Equal("2", Find<Text>("Deaths").text);
		Assert.Equal("0", Find<Text>("Checkpoints").text);
		PlayerPrefs.SetInt("isStory", 1);
		// Completing level 1 puts its number in the unlock text.
		Run("send LevelsMap EventBtn_Level 1", "wait 3", "send DataManager UnlockNextLevel", "wait 0.1");
		Assert.Equal("Completed level 1", Find<Text>("UnlockNumberLevel").text);

		Game.Start(save);
		// After a restart the home screen shows the hint.
		Assert.Equal("Hint: Tap to jump", Find<Text>("Hint").text);
		HomeEvent.Instance.downloadText.SetActive(true);
		// Each 0.3 step adds a dot: one step shows two dots, and two more steps bring it back to
		// one, so the dots cycle.
		Run("send DownloadText UpdateText 0.3");
		Assert.Equal("Loading..", Find<Text>("DownloadText").text);
		Run("send DownloadText UpdateText 0.3", "send DownloadText UpdateText 0.3");
		Assert.Equal("Loading.", Find<Text>("DownloadText").text);
	}

	[Fact]
	public void MusicFollowsTheScreenAndFadesOut()
	{
		AudioSource music = SoundManager.Instance.Background;
		// The map plays a looping map theme, and the story switches to a story clip that does not
		// loop.
		Assert.Equal("BGM_Map", music.clip.name);
		Assert.True(music.loop);
		Run("send HomeEvent ShowStory");
		Assert.Equal("BGM_Story", music.clip.name);
		Assert.False(music.loop);
		// OffBGM 1 fades the music over one second: at 0.5 s the volume is between 0.2 and 0.3,
		// and after 1.1 s it is 0.
		Run("send SoundManager OffBGM 1", "wait 0.5");
		Assert.InRange(music.volume, 0.2f, 0.3f);
		Run("wait 0.6");
		Assert.Equal(0f, music.volume);
	}
}
