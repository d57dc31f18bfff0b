// Scene "Map": the home screen and level map, built as the scene would be, with blank placeholder
// art; and the managers that live across scenes (a second copy removes itself, as in Unity).
using System;
using UnityEngine;
using UnityEngine.UI;

public static class MapScene
{
	/// <summary>
	/// Build is what Game.Start registers for "Map", the first scene it loads.
	/// </summary>
	public static void Build()
	{
		GameObject camera = Game.Obj("Main Camera", null, new Vector3(0, 0, -10));
		camera.tag = "MainCamera";
		// An orthographic size of 5.4 is half the view height, so the camera shows 10.8 units
		// vertically.
		camera.AddComponent<Camera>().orthographicSize = 5.4f;
		// The cross-scene managers are built before the canvas and its screens.
		Managers();

		Transform canvas = Game.Obj("Canvas").transform;
		for (int i = 0; i < 3; i++)
		{
			// Index 0 makes Coins showing NamePrefabs.Coin, 1 makes Checkpoints showing Heart, and
			// 2 makes Deaths showing Times.
			ValuePrefab counter = Game.Add<ValuePrefab>(i == 0 ? "Coins" : i == 1 ? "Checkpoints" : "Deaths", canvas);
			counter.typePrefab = i == 0 ? GameConfig.NamePrefabs.Coin : i == 1 ? GameConfig.NamePrefabs.Heart : GameConfig.NamePrefabs.Times;
		}

		HomeEvent home = Game.SceneLocal(Game.Add<HomeEvent>("HomeEvent"));
		// The home animation eases linearly and loops ping-pong.
		home.typeAnim = new ItweenType { typeMove = iTween.EaseType.linear, typeScale = iTween.EaseType.linear, loop = iTween.LoopType.pingPong };
		GameObject homeScreen = Game.Obj("HomeScreen", canvas);
		home.homeScreen = new[] { homeScreen };
		// The logo slides from y 800 to 250 and the start button from −800 to −250, each over half
		// a second, and each hides back to its start.
		home.logo = Game.Tweened("Logo", homeScreen.transform, new Vector3(0, 800, 0), new Vector3(0, 250, 0), new Vector3(0, 800, 0), 0.5f);
		home.btnStart = Game.Tweened("BtnStart", homeScreen.transform, new Vector3(0, -800, 0), new Vector3(0, -250, 0), new Vector3(0, -800, 0), 0.5f);
		// Loading goes on the label's own object, so GetComponent finds the Text that Game.Label
		// created.
		Loading loading = Game.Label("DownloadText", homeScreen.transform).gameObject.AddComponent<Loading>();
		loading.speed = 0.3f;
		loading.loadingTxt = loading.GetComponent<Text>();
		home.downloadText = loading.gameObject;
		Hint hint = Game.Label("Hint", homeScreen.transform).gameObject.AddComponent<Hint>();
		// Hint gets the Text of its own label, and the hint lines are plain strings.
		hint.text = hint.GetComponent<Text>();
		hint.hints = new[] { "A level holds at most XXX coins", "Tap to jump", "A checkpoint keeps your place" };

		// The map screen starts inactive, with its two panels off screen at x ±1500 and shown at
		// ±480.
		GameObject mapScreen = Game.Obj("MapScreen", canvas, false);
		home.mapScreen = new[] { mapScreen };
		home.leftMap = Game.Tweened("LeftMap", mapScreen.transform, new Vector3(-1500, 0, 0), new Vector3(-480, 0, 0), new Vector3(-1500, 0, 0), 0.5f);
		home.rightMap = Game.Tweened("RightMap", mapScreen.transform, new Vector3(1500, 0, 0), new Vector3(480, 0, 0), new Vector3(1500, 0, 0), 0.5f);
		// LevelsMap lives on the left panel; its three buttons, Level1 to Level3, sit at x −300, 0
		// and 300.
		LevelsMap levels = Game.SceneLocal(Game.Add<LevelsMap>("LevelsMap", home.leftMap.transform));
		levels.levels = new Button[3];
		for (int i = 0; i < levels.levels.Length; i++)
		{
			levels.levels[i] = Game.Obj("Level" + (i + 1), levels.transform, new Vector3(-300 + 300 * i, 0, 0)).AddComponent<Button>();
		}

		// Story starts inactive, with two pages of two images and one image.
		Story story = Game.Add<Story>("Story", canvas, false);
		story.pages = new[] { Game.Page("Page1", story.transform, 2), Game.Page("Page2", story.transform, 1) };
		story.btnSkip = Game.Tweened("BtnSkip", story.transform, new Vector3(800, -700, 0), new Vector3(800, -450, 0), new Vector3(800, -700, 0), 0.3f);
		home.storyfilm = story;

		Comic comic = Game.SceneLocal(Game.Add<Comic>("Comic", canvas));
		comic.panel = Game.Obj("Panel", comic.transform, false);
		// The comic pages are tied to levels 1 and 3, both inside an inactive panel.
		comic.pages = new[] { new ComicTypeBoss { level = 1, page = Game.Page("Level1", comic.panel.transform, 2) },
			new ComicTypeBoss { level = 3, page = Game.Page("Level3", comic.panel.transform, 2) } };
		comic.btnSkip = Game.Tweened("BtnSkip", comic.panel.transform, new Vector3(800, -700, 0), new Vector3(800, -450, 0), new Vector3(800, -700, 0), 0.3f);

		Option option = Game.Popup<Option>("Option", canvas, GameState.Option);
		// Option's price label and sound toggles sit inside the popup's Box, the object its tween
		// moves.
		option.price_Ads = Game.Label("PriceAds", option.itween.transform);
		option.sound = Game.Add<SoundEvent>("Sound", option.itween.transform);
		option.sound.music = Toggle("Music", option.sound.transform);
		option.sound.sound = Toggle("Effects", option.sound.transform);
		home.option = option;
	}

	static ToggleButton Toggle(string name, Transform parent)
	{
		// A ToggleButton pairs one Image with an on sprite and an off sprite.
		return new ToggleButton { button = Game.Add<Image>(name, parent), on = Game.Blank(name + "On"), off = Game.Blank(name + "Off") };
	}

	static RectTransform Rect(string name, Transform parent)
	{
		// Passing typeof(RectTransform) makes the object's transform a RectTransform, which is
		// what makes the cast below valid.
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		return (RectTransform)go.transform;
	}

	static void Managers()
	{
		GameValue value = Game.Add<GameValue>("GameValue");
		// Fixed configuration values: at most 100 coins, prices of 0.99, 1.99 and 2.99, and small
		// counts for videos, rating and skips.
		value.server = new ServerConfig { MAX_COIN = 100, time_Ads = 60, price_skipLevel = 0.99f, price_Unlimit = 1.99f, price_RemoveAds = 2.99f,
			number_checkpointVideo = 3, minLevelRate = 2, frequence_ShowRate = 3, addCountSkip = 2, minShowSkip = 3 };

		Transitions transitions = Game.Add<Transitions>("Transitions");
		transitions.typeAnim = iTween.EaseType.linear;
		transitions.mask = Game.Obj("Mask", transitions.transform);
		// The logo and four edges are RectTransforms under Mask; Loading starts inactive with its
		// text.
		transitions.logo = Rect("Logo", transitions.mask.transform);
		transitions.logo.gameObject.AddComponent<Image>().sprite = Game.Blank("Logo");
		transitions.left = Rect("Left", transitions.mask.transform);
		transitions.right = Rect("Right", transitions.mask.transform);
		transitions.top = Rect("Top", transitions.mask.transform);
		transitions.bot = Rect("Bot", transitions.mask.transform);
		transitions.loading = Game.Obj("Loading", transitions.transform, false);
		Game.Label("Text", transitions.loading.transform, "Loading...");

		SoundManager sound = Game.Add<SoundManager>("SoundManager");
		sound.Background = sound.gameObject.AddComponent<AudioSource>();
		sound.Effect = sound.gameObject.AddComponent<AudioSource>();
		sound.SUI = sound.gameObject.AddComponent<AudioSource>();
		// Builds one Sound for every SoundType value, each with a clip named after its value, so
		// no type is left without an entry.
		sound.sounds = Array.ConvertAll((SoundType[])Enum.GetValues(typeof(SoundType)), t => new Sound { type = t, clip = new AudioClip { name = t.ToString() } });

		PopupManager popups = Game.Add<PopupManager>("PopupManager");
		// Every popup is a child of PopupManager and is built by Game.Popup with its own
		// GameState.
		popups.ratePopup = Game.Popup<Rate>("Rate", popups.transform, GameState.Rate);
		SkipLevel skip = Game.Popup<SkipLevel>("SkipLevel", popups.transform, GameState.SkipLevel);
		skip.price_Skip = Game.Label("PriceSkip", skip.itween.transform);
		skip.txt_Invite = Game.Label("TxtInvite", skip.itween.transform);
		// Five friend images sit inside SkipLevel's Box.
		skip.listFriend = new Image[5];
		for (int i = 0; i < skip.listFriend.Length; i++)
		{
			skip.listFriend[i] = Game.Add<Image>("Friend" + i, skip.itween.transform);
		}
		// The invite popup is a sibling of SkipLevel under PopupManager and uses the SkipLevel
		// state too.
		skip.invitePopup = Invite(popups.transform);
		popups.skipPopup = skip;
		Notification notice = Game.Popup<Notification>("Notification", popups.transform, GameState.Notification);
		Transform box = notice.itween.transform;
		notice.internet = Game.Label("Internet", box, "No internet connection").gameObject;
		notice.checkpoint = Game.Obj("Checkpoint", box);
		notice.numberCheckpoint = Game.Label("Number", notice.checkpoint.transform);
		notice.level = Game.Obj("Level", box);
		notice.numberLevel = Game.Label("Number", notice.level.transform);
		notice.fail = Game.Label("Fail", box, "Failed, please try again").gameObject;
		notice.ads = Game.Label("Ads", box, "Ads removed").gameObject;
		notice.success = Game.Label("Success", box, "Restored").gameObject;
		popups.notification = notice;
		BuyStore store = Game.Popup<BuyStore>("BuyStore", popups.transform, GameState.BuyStore);
		store.price_Unlimit = Game.Label("PriceUnlimit", store.itween.transform);

		// Banner ads are listed for the Map and Main states.
		Game.Add<AdsManager>("AdsManager").showBannerAds = new[] { GameState.Map, GameState.Main };
		Game.Add<NativeToUnity>("NativeToUnity");
		Game.Add<PlatformHelper>("PlatformHelper");
		FacebookManager facebook = Game.Add<FacebookManager>("FacebookManager");
		facebook.logoutFB = Game.Add<Image>("Logout", facebook.transform);
		Game.Add<AvatarManager>("AvatarManager");
		// Levels 1 and 2 are listed at version 1.
		Game.Add<UploadData>("UploadData").originLevels = new[] { new LevelVersion { level = 1, version = 1 }, new LevelVersion { level = 2, version = 1 } };

		// The friend avatar prefab is registered as the resource Prefabs/FriendAvatar, with its
		// picture disabled and a spacing of 60 along x.
		GameObject avatar = Host.Prefab("FriendAvatar");
		FriendAvatar friend = avatar.AddComponent<FriendAvatar>();
		friend.picture = Game.Add<Image>("Picture", avatar.transform);
		friend.picture.enabled = false;
		friend.spacing = new Vector3(60, 0, 0);
		Host.AddResource("Prefabs/FriendAvatar", avatar);
	}

	static InviteFriends Invite(Transform parent)
	{
		InviteFriends invite = Game.Popup<InviteFriends>("InviteFriends", parent, GameState.SkipLevel);
		Transform box = invite.itween.transform;
		invite.timeLoading = 1f;
		invite.loading = Game.Obj("Loading", box);
		invite.noInternet = Game.Label("NoInternet", box, "No internet connection").gameObject;
		invite.scrollView = Game.Obj("ScrollView", box);
		invite.parent = Game.Obj("Content", invite.scrollView.transform).transform;
		invite.checkAll = Game.Add<Image>("CheckAll", box);
		invite.searchField = Game.Add<InputField>("SearchField", box);
		invite.btn_NextPage = Game.Add<Button>("Next", box);
		invite.btn_BackPage = Game.Add<Button>("Back", box);

		// The ElementFB row is kept only on elementPrefabs and is not registered as a resource.
		GameObject row = Host.Prefab("ElementFB");
		ElementFB element = row.AddComponent<ElementFB>();
		element.avatar = Game.Add<Image>("Avatar", row.transform);
		element.txt_name = Game.Label("Name", row.transform);
		element.iconChecked = Game.Add<Image>("Checked", row.transform);
		element.originSprite = Game.Blank("Avatar");
		invite.elementPrefabs = row;
		return invite;
	}
}
