// Jobs of scene "Main": a level built from its file, winning, losing, sharing, progress, the boss,
// camera, backgrounds, tutorials, skins, decorations, screenshots and ads.
using System.IO;
using System.Linq;
using HutongGames.PlayMaker;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using P = GameConfig.NamePrefabs;

public class MainTests : World
{
	/// <summary>Plays a level as the map's button does, once the mask has opened.</summary>
	static void Play(int level)
	{
		PlayerPrefs.SetInt("LevelSelected", level);
		SceneManager.LoadScene("Main");
		Run("wait 1.5");
	}

	static Transform Parent(string name)
	{
		// GameObject.Find returns only active objects, so a hidden or missing name fails the test
		// here with an exception rather than a null.
		return GameObject.Find(name).transform;
	}

	[Fact]
	public void LevelFileBuildsTheLevelAndPlacesThePlayer()
	{
		Play(2);
		Assert.Equal(GameState.Main, State);
		Assert.Equal(2, Transitions.Instance.level);
		Assert.Equal(16, Parent("Ground").childCount);
		// Each child name is cut at the first '|' and only the part before it is compared, so the
		// first child under Obstacle must be a Spike, under Item a Coin, under Point a Flag and
		// under Deco a Bush.
		Assert.Equal(new[] { "Spike", "Coin", "Flag", "Bush" }, new[] { "Obstacle", "Item", "Point", "Deco" }.Select(p => Parent(p).GetChild(0).name.Split('|')[0]));
		Assert.Equal(new Vector3(6, 1, 0), Parent("Obstacle").GetChild(0).localPosition);
		Assert.Equal(new Vector3(-9.6f, -5.4f, 0), Parent("LevelController").position);
		// The start position is the LevelController position plus (2, 2): -9.6 + 2 = -7.6 and -5.4
		// + 2 = -3.4.
		Assert.Equal(new Vector3(-7.6f, -3.4f, 0), FsmVariables.GlobalVariables.FindFsmVector3("firstPosition").Value);
		Assert.False(Active("Boss_1"));
	}

	[Fact]
	public void DownloadedCopyOfALevelIsReadFirst()
	{
		Directory.CreateDirectory(Path.Combine(save, "UploadLevels"));
		// The file holds a single Block at x 5, so exactly one Ground child at (5, 0, 0) shows
		// that level 1 was built from the copy in UploadLevels.
		File.WriteAllText(Path.Combine(save, "UploadLevels", "level_00.json"),
			"{\"Level\":[{\"name\":\"Block\",\"type\":0,\"position\":{\"x\":5,\"y\":0,\"z\":0},\"rotation\":{\"x\":0,\"y\":0,\"z\":0},\"scale\":{\"x\":1,\"y\":1,\"z\":1}}]}");
		Play(1);
		Assert.Equal(1, Parent("Ground").childCount);
		Assert.Equal(new Vector3(5, 0, 0), Parent("Ground").GetChild(0).localPosition);
	}

	[Fact]
	public void BossLevelOpensItsRoomInsteadOfAMap()
	{
		Play(3);
		Assert.True(Active("Boss_1"));
		Assert.True(Active("Boder"));
		Assert.True(Active("HealthBoss"));
		Assert.False(Active("ProgressUI"));
		// A boss level builds no ground and shows the room border and boss health in place of the
		// progress display.
		Assert.Equal(0, Parent("Ground").childCount);
	}

	[Fact]
	public void WinUnlocksTheNextLevelAndContinueLoadsIt()
	{
		Play(1);
		// The output printed by these steps is searched for the ad call; after the win, time stays
		// frozen at scale 0 until a button moves on.
		string printed = Printed("send DataManager UnlockNextLevel", "send Transitions ChangeGameState Win");
		// Winning level 1 saves Level as 2 and LevelPass as 1.
		Assert.Equal(2, Pref(P.Level));
		Assert.Equal(1, Pref(P.LevelPass));
		Assert.True(Active("BtnShare"));
		Assert.Contains("showInterstitialAd", printed);
		Assert.Equal(0f, Time.timeScale);
		Run("send DataManager ContinueLevel", "wait 3");
		Assert.Equal(2, Transitions.Instance.level);
		Assert.Equal(16, Parent("Ground").childCount);
		Assert.Equal(GameState.Main, State);

		// Level 3 is a boss level, and continuing from it goes back to the Map scene instead of
		// loading another level.
		Play(3);
		Run("send DataManager ContinueLevel", "wait 3");
		Assert.Equal("Map", SceneManager.GetActiveScene().name);
		Assert.Equal(GameState.Map, State);
	}

	[Fact]
	public void LossesShowTheSkipPopupAfterMinShowSkipThenEveryAddCountSkip()
	{
		Play(1);
		SkipLevel skip = PopupManager.Instance.skipPopup;
		// Two losses leave the popup closed and the third opens it; after it is closed, four more
		// losses leave it shut and the fifth opens it again. Each loss prints a death event that
		// names the level.
		string printed = Printed("send Transitions ChangeGameState Lose", "send Transitions ChangeGameState Lose");
		Assert.Contains("player_die_level_1", printed);
		Assert.False(skip.panel.activeSelf);
		Run("send Transitions ChangeGameState Lose");
		Assert.True(skip.panel.activeSelf);
		Run("send SkipLevel EventBtn_Exit", "wait 1");
		Assert.Equal(GameState.Main, State);
		for (int i = 0; i < 4; i++)
		{
			Run("send Transitions ChangeGameState Lose");
		}
		Assert.False(skip.panel.activeSelf);
		Run("send Transitions ChangeGameState Lose");
		Assert.True(skip.panel.activeSelf);
	}

	[Fact]
	public void ShareAfterAWinPaysFiveToNineCheckpointsOnce()
	{
		Play(1);
		Run("send DataManager UnlockNextLevel");
		string printed = Printed("send MainEvent EventBtn_Share", "wait 1");
		// A first launch stores 10 checkpoints, so subtracting 10 leaves only the share bonus,
		// which must be 5 to 9 and match the notification text.
		int bonus = Pref(P.Heart) - 10;
		Assert.Contains("shareGameWithFB 1", printed);
		Assert.InRange(bonus, 5, 9);
		Assert.Equal("Get " + bonus + " checkpoint", PopupManager.Instance.notification.numberCheckpoint.text);
		// The share button hides once the bonus is paid, so the player cannot share a second time
		// for it.
		Assert.False(Active("BtnShare"));
		Run("send Notification EventBtn_Exit", "wait 1");
		Assert.Equal(GameState.ShareFB, State);
	}

	[Fact]
	public void ProgressFollowsThePathAndReturnsToTheSavePoint()
	{
		Play(1);
		Text text = Find<Text>("ProgressUI");
		FsmInt progress = FsmVariables.GlobalVariables.GetFsmInt("progressLevel");
		// After GetPoints, walking from x -8.6 to -6.6 gives 18. Walking back keeps 18, reaching
		// -1.6 gives 63, and SavePoint then sets 45.
		Run("move Player -8.6 -4.4", "send Progress GetPoints", "move Player -6.6 -4.4", "wait 0.1");
		Assert.Equal("18", text.text);
		Assert.Equal(18, progress.Value);
		Run("move Player -8.6 -4.4", "wait 0.1");
		Assert.Equal("18", text.text);
		Run("move Player -3.6 -4.4", "wait 0.1", "move Player -1.6 -4.4", "wait 0.1");
		Assert.Equal("63", text.text);
		Run("send Progress SavePoint");
		Assert.Equal("45", text.text);
		Run("send Progress ResetProgress");
		Assert.Equal("0", text.text);
		Assert.Equal(0, progress.Value);
	}

	[Fact]
	public void BossHealthDropsPerHitAndRefillsWhenEmpty()
	{
		Play(3);
		Image health = Find<HealthBoss>("HealthBoss").health;
		Run("send BossRoom BeAttacked");
		// Default boss health takes five hits: each one removes 0.2 of the bar (1, 0.8 … 0.2), and
		// the fifth empties it, which refills the bar to 1.
		Assert.Equal(0.8f, health.fillAmount, 4);
		Run("send BossRoom BeAttacked", "send BossRoom BeAttacked", "send BossRoom BeAttacked");
		Assert.Equal(0.2f, health.fillAmount, 4);
		Run("send BossRoom BeAttacked");
		Assert.Equal(1f, health.fillAmount);
		// With seven points each hit removes 1/7, so six hits leave 1/7 and the seventh refills
		// the bar.
		Run("send BossRoom InitHealth 7");
		for (int hit = 1; hit < 7; hit++)
		{
			Run("send BossRoom BeAttacked");
		}
		Assert.Equal(1f / 7, health.fillAmount, 4);
		Run("send BossRoom BeAttacked");
		Assert.Equal(1f, health.fillAmount);
	}

	[Fact]
	public void CameraFollowsThePlayerAheadAndTurnsTheLayers()
	{
		Play(1);
		Transform camera = Camera.main.transform;
		BGMiddle_2 middle = Find<BGMiddle_2>("MiddleBackground");
		Assert.Equal(5.4f, Camera.main.orthographicSize, 4);
		MeshRenderer far = Find<MeshRenderer>("FarBackground");
		// In the first frame, moving the player to x 10 sets the middle layer speed to -0.05 and
		// scrolls the far texture by 0.5/30. After 2 s the camera rests at x 14.8, which is 4.8
		// ahead of the player, and the middle layer stops.
		Run("move Player 10 0", "wait 0.03");
		Assert.Equal(-0.05f, middle.currentSpeed, 4);
		Assert.Equal(0.5f / 30f, far.material.mainTextureOffset.x, 4);
		Assert.Equal("Background", far.sortingLayerName);
		Run("wait 2");
		Assert.Equal(14.8f, camera.position.x, 1);
		Assert.Equal(0f, middle.currentSpeed);

		Play(3);
		// In a boss room the camera stays at x 0 wherever the player goes.
		Run("move Player 10 0", "wait 1");
		Assert.Equal(0f, Camera.main.transform.position.x);
	}

	[Fact]
	public void BackgroundTilesRecycleOnBothAxes()
	{
		Play(1);
		BGController background = Find<BGController>("BGController");
		// The tile grid is checked in all four scroll directions, once a second for a minute each.
		foreach (Vector2 axis in new[] { new Vector2(1, 0), new Vector2(-1, 0), new Vector2(0, 1), new Vector2(0, -1) })
		{
			background.axisX = axis.x;
			background.axisY = axis.y;
			for (int second = 0; second < 60; second++)
			{
				Run("wait 1");
				float[] columns = background.lstObj.Select(t => t.transform.position.x).Distinct().OrderBy(x => x).ToArray();
				float[] rows = background.lstObj.Select(t => t.transform.position.y).Distinct().OrderBy(y => y).ToArray();
				// The tiles must always form 9 columns and 5 rows, 3 units apart. The first column
				// stays between -15 and -3 and the first row between -10 and -3, so tiles that
				// leave one side reappear on the other. topLeft tracks the smallest local x and
				// botRight the smallest local y.
				Assert.Equal(9, columns.Length);
				Assert.Equal(5, rows.Length);
				Assert.All(columns.Skip(1).Zip(columns, (a, b) => a - b), step => Assert.Equal(3f, step, 2));
				Assert.All(rows.Skip(1).Zip(rows, (a, b) => a - b), step => Assert.Equal(3f, step, 2));
				Assert.InRange(columns[0], -15f, -3f);
				Assert.InRange(rows[0], -10f, -3f);
				Assert.Equal(background.lstObj.Min(t => t.transform.localPosition.x), background.topLeft.localPosition.x, 2);
				Assert.Equal(background.lstObj.Min(t => t.transform.localPosition.y), background.botRight.localPosition.y, 2);
			}
		}
		BGMiddle_2 middle = Find<BGMiddle_2>("MiddleBackground");
		for (int frame = 1; frame <= 300; frame++)
		{
			// The player walks right by 0.1 each frame up to x 30. Every hill must stay between
			// -18.1 and 16 locally, so hills wrap around, and at least one must end up right of 0.
			Run("move Player " + frame * 0.1f + " 0", "wait 0.03");
			Assert.All(middle.listMiddle, hill => Assert.InRange(hill.transform.localPosition.x, -18.1f, 16f));
		}
		Assert.Contains(middle.listMiddle, hill => hill.transform.localPosition.x > 0f);
	}

	[Fact]
	public void GuidesPauseUntilATapOrTheStopButton()
	{
		Play(1);
		// Reaching x 6 opens the tap guide and sets time scale to 0; a tap closes it and restores
		// scale 1. Reaching x 12 opens the stop guide, which the stop button closes together with
		// its hand.
		Run("move Player 6 0", "wait 0.1");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Active("TapText"));
		Run("tap");
		Assert.False(Active("TapText"));
		Assert.Equal(1f, Time.timeScale);

		Run("move Player 12 0", "wait 0.5");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Active("StopText"));
		Run("send MainEvent EventBtn_PressStop", "wait 0.1");
		Assert.False(Active("StopText"));
		Assert.False(Active("HandStop"));
		Assert.Equal(1f, Time.timeScale);
		Run("send MainEvent EventBtn_ReleaseStop");
		Assert.False(MainEvent.Instance.isPressStop);
	}

	[Fact]
	public void HandShowsBesideThePlayerAfterItsWait()
	{
		Play(1);
		// The hand is still hidden after 1 s. After 3.1 s it sits one unit up and right of the
		// player: (1, 1) + (1, 1) = (2, 2). Reset hides it again.
		Run("move Player 1 1", "wait 1");
		Assert.False(Active("HandIcon"));
		Run("wait 2.1");
		Assert.Equal(new Vector3(2, 2, 0), GameObject.Find("HandIcon").transform.position);
		Run("send Hand Reset");
		Assert.False(Active("HandIcon"));
	}

	[Fact]
	public void SkinsFollowTheLevel()
	{
		// Level 1 uses the forest sprites and background; level 2 uses the desert ones and turns
		// the forest background off.
		Play(1);
		Assert.Equal("ForestTree", Find<SpriteRenderer>("SkinTree").sprite.name);
		Assert.Equal("Land", Find<SpriteRenderer>("Land0").sprite.name);
		Assert.True(Active("BG_Forest"));
		Play(2);
		Assert.Equal("DesertTree", Find<SpriteRenderer>("SkinTree").sprite.name);
		Assert.Equal("DesertLand", Find<SpriteRenderer>("Land0").sprite.name);
		Assert.True(Active("BG_Desert"));
		Assert.False(Active("BG_Forest"));
	}

	[Fact]
	public void DecorationsMove()
	{
		Play(1);
		Vector3 bee = Parent("Bee").position;
		SkeletonAnimation monster = Find<SkeletonAnimation>("Monster");
		Run("wait 0.5");
		// Within half a second the bee has flown, the saw has turned, the tree has bent below
		// scale 1 and the sparks are playing.
		Assert.NotEqual(bee, Parent("Bee").position);
		Assert.NotEqual(0f, Parent("Saw").localEulerAngles.z);
		Assert.True(Parent("WindTree").localScale.x < 1f);
		Assert.True(Find<ParticleSystem>("Spark0").emission.enabled && Find<ParticleSystem>("Spark1").isPlaying);
		Assert.Equal("Foreground", Find<MeshRenderer>("Water").sortingLayerName);
		Assert.Equal(2, Find<MeshRenderer>("Water").sortingOrder);

		AnimationSprite butterfly = Find<AnimationSprite>("Butterfly");
		Assert.StartsWith("Fly", butterfly.image.sprite.name);
		// The butterfly starts on a Fly frame, and its image turns off shortly after the Effect
		// event.
		Run("send Butterfly Effect", "wait 0.2");
		Assert.False(butterfly.image.enabled);

		FadeColorMultiObject glow = Find<FadeColorMultiObject>("Glow");
		Assert.Equal(1f, glow.array[0].color.a);
		// The glow starts paused at full alpha. Once unpaused, all elements fade together, so
		// after 0.5 s the first two share an alpha strictly between 0 and 1.
		glow.isPause = false;
		Run("wait 0.5");
		Assert.True(glow.array[0].color.a > 0f && glow.array[0].color.a < 1f);
		Assert.Equal(glow.array[0].color.a, glow.array[1].color.a);

		Run("wait 1.5");
		// By 2.5 s into the level, fewer than two intro enemies remain.
		Assert.True(Find<EnemyIntro>("EnemyIntro").listEnemy.Count < 2);

		// Moving the swamp 100 units away invalidates the monster skeleton, and moving it back
		// restores it.
		Run("move Swamp 100 0", "wait 0.1");
		Assert.False(monster.valid);
		Run("move Swamp 0 0", "wait 0.1");
		Assert.True(monster.valid);
	}

	[Fact]
	public void HoldingCSavesNumberedScreenshots()
	{
		Play(1);
		// Each c press saves the next numbered screenshot and stores the next index, so two
		// presses leave files 0 and 1 and index 2.
		Run("key c", "key c");
		Assert.True(File.Exists(Path.Combine(save, "Screenshot0.png")));
		Assert.True(File.Exists(Path.Combine(save, "Screenshot1.png")));
		Assert.Equal(2, PlayerPrefs.GetInt("CaptureScreenshotIndex"));
	}

	[Fact]
	public void AdsFollowTheStateAndTheTimer()
	{
		// The ad interval is cut to 2 seconds and the story is marked as seen, so starting level 1
		// goes straight to play.
		GameValue.Instance.server.time_Ads = 2f;
		PlayerPrefs.SetInt("isStory", 1);
		string printed = Printed("send HomeEvent EventBtn_Start", "wait 2");
		// No banner shows on the home screen or the map; one appears once the level is open.
		Assert.DoesNotContain("showSmallBannerAds", printed);
		printed = Printed("send LevelsMap EventBtn_Level 1", "wait 3.5");
		Assert.Contains("showSmallBannerAds", printed);
		// A loss shows an interstitial without pausing time, and a second loss straight after
		// shows none. After RemoveAds even a win shows none, and RemoveAds is stored as 1.
		Assert.Contains("showInterstitialAd", Printed("send Transitions ChangeGameState Lose"));
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("showInterstitialAd", Printed("send Transitions ChangeGameState Main", "send Transitions ChangeGameState Lose"));
		AdsManager.Instance.RemoveAds();
		Assert.DoesNotContain("showInterstitialAd", Printed("send Transitions ChangeGameState Win"));
		Assert.Equal(1, Pref(P.RemoveAds));
	}
}
