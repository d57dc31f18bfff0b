// Scene "Main": one level, which DataManager builds with BuildMap from the level files, with its
// camera, GUI, tutorials, backgrounds and decorations, built as the scene would be with blank
// placeholder art.
using System.Collections.Generic;
using HutongGames.PlayMaker;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Build is the builder Game.Start registers for "Main". It wires each component to objects created
/// earlier in the method, so an object must be built before anything that stores it.
/// </summary>
public static class MainScene
{
	public static void Build()
	{
		// One Land sprite is shared by the Block prefab, the boss floor, the two Land renderers
		// and Reskin's skinLand, so all of them start with the same sprite.
		Sprite land = Game.Blank("Land");
		// The camera follow, Progress and Hand below are all given this same player transform.
		GameObject player = Game.Obj("Player");
		player.tag = "Player";
		player.AddComponent<BoxCollider2D>();
		player.AddComponent<Rigidbody2D>();

		// At z −10 the camera sits in front of the z 0 plane where the level objects are placed.
		GameObject camera = Game.Obj("Main Camera", null, new Vector3(0, 0, -10));
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraFixed>();
		CameraFollow follow = Game.SceneLocal(camera.AddComponent<CameraFollow>());
		follow.paddingLeft = 0.25f;
		follow.paddingBottom = 0.2f;
		follow.smoothTime = 0.2f;
		follow.isHorizontal = true;
		follow.goTarget = player;
		follow.goDirection = player.transform;
		// Both background layers are children of the camera, so they move with it, and they go
		// into follow.layers as BGDirection.
		BGScrolling far = Game.Add<BGScrolling>("FarBackground", camera.transform);
		far.gameObject.AddComponent<MeshRenderer>();
		far.sortingLayer = "Background";
		BGMiddle_2 middle = Game.Add<BGMiddle_2>("MiddleBackground", camera.transform);
		middle.speed = 0.05f;
		middle.listSprite = new[] { Game.Blank("Hill0"), Game.Blank("Hill1") };
		// Three hill renderers 8 units apart, at x −8, 0 and 8, share two sprites.
		middle.listMiddle = new[] { Game.Renderer("Hill0", middle.transform, new Vector3(-8, 0, 0)), Game.Renderer("Hill1", middle.transform, Vector3.zero), Game.Renderer("Hill2", middle.transform, new Vector3(8, 0, 0)) };
		follow.layers = new BGDirection[] { far, middle };
		Game.Add<EventSystem>("EventSystem");

		GameObject level = Game.Obj("LevelController");
		// Every parent the builder fills is a child of LevelController, and DataManager is given
		// the same LevelController.
		BuildMap builder = Game.Add<BuildMap>("BuildMap");
		builder.levelController = level;
		builder.sizeTile = 1f;
		builder.groundParent = Game.Obj("Ground", level.transform);
		builder.obstacleParent = Game.Obj("Obstacle", level.transform);
		builder.pointParent = Game.Obj("Point", level.transform);
		builder.itemParent = Game.Obj("Item", level.transform);
		builder.progressParent = Game.Obj("Progress", level.transform);
		builder.decoParent = Game.Obj("Deco", level.transform);
		builder.decoParent.AddComponent<Decoration>().foregrounds = new[] { Game.Blank("Bush"), Game.Blank("Stone") };
		builder.decoprefab = Prefab("Deco", null);
		// ObjectMap gets one prefab in each list; only Block uses the Land sprite, and the others
		// get a blank of their own name.
		builder.lstObject = ScriptableObject.CreateInstance<ObjectMap>();
		builder.lstObject.ground.Add(Prefab("Block", land));
		builder.lstObject.obstacle.Add(Prefab("Spike", null));
		builder.lstObject.item.Add(Prefab("Coin", null));
		builder.lstObject.checkPoint.Add(Prefab("Flag", null));
		builder.lstObject.progress.Add(Prefab("Point", null));
		builder.levelManager = ScriptableObject.CreateInstance<LevelManager>();
		// The level order is level_00, level_01, Boss_1; only the last is a boss level, and it
		// loads no level file.
		builder.levelManager.levels.Add(Level("level_00", false));
		builder.levelManager.levels.Add(Level("level_01", false));
		builder.levelManager.levels.Add(Level("Boss_1", true));

		GameObject gui = Game.Obj("GUI");
		// The GUI FSM has one state, Play, with no actions. GUI_RePlay leads back into Play, so
		// the event is accepted and the FSM stays in Play.
		FsmState play = new FsmState("Play");
		play.Transitions["GUI_RePlay"] = "Play";
		gui.AddComponent<PlayMakerFSM>().Fsm.States.Add(play);
		Text progressText = Game.Label("ProgressUI", gui.transform, "0");
		UnlockNumberLevel unlocked = Game.Add<UnlockNumberLevel>("UnlockNumberLevel", gui.transform);
		unlocked.myTxt = unlocked.GetComponent<Text>();
		// The boss health bar starts inactive, with its Image as a child.
		HealthBoss health = Game.Add<HealthBoss>("HealthBoss", gui.transform, false);
		health.health = Game.Add<Image>("Health", health.transform);
		BossController boss = Game.Add<BossController>("BossRoom");
		boss.healthUI = health;
		boss.progressUI = progressText.gameObject;
		boss.boder = Game.Obj("Boder", boss.transform, false);
		// The inactive room has the name Boss_1, the same as the boss level's name and nameBoss.
		GameObject room = Game.Obj("Boss_1", boss.transform, false);
		Game.Renderer("Floor", room.transform, Vector3.zero, land);
		boss.listRoom = new[] { room };

		// Progress sits on the Progress parent and writes to the same ProgressUI text that the
		// boss controller holds as progressUI.
		Progress progress = builder.progressParent.AddComponent<Progress>();
		progress.player = player.transform;
		progress.progressTxt = progressText;

		DataManager data = Game.Add<DataManager>("DataManager");
		data.managerLevel = builder.levelManager;
		data.levelController = level;
		data.bossRoom = boss;
		data.mapBuilder = builder;
		data.cam = follow;
		data.guiManager = gui;

		// MainEvent, TapUI and Reskin are singletons marked as belonging to this scene.
		MainEvent events = Game.SceneLocal(Game.Add<MainEvent>("MainEvent"));
		events.btnShare = Game.Obj("BtnShare", events.transform, false);
		events.handStop = Game.Obj("HandStop", events.transform);
		TapUI tap = Game.SceneLocal(Game.Add<TapUI>("TapUI"));
		tap.texts = new[] { Game.Label("TapText", tap.transform, "Tap to jump").gameObject, Game.Label("StopText", tap.transform, "Press stop").gameObject };
		// Both tap hints start hidden.
		tap.texts[0].SetActive(false);
		tap.texts[1].SetActive(false);

		Reskin reskin = Game.SceneLocal(Game.Add<Reskin>("Reskin"));
		reskin.skinLand = new[] { land };
		reskin.ground = Game.Obj("Land");
		Game.Renderer("Land0", reskin.ground.transform, new Vector3(-6, -5, 0), land);
		Game.Renderer("Land1", reskin.ground.transform, new Vector3(6, -5, 0), land);
		reskin.bossRoom = boss.gameObject;
		// Forest has idMax 0; Desert has idMax 10 with isChangeSkin set. Each skin gets its own
		// inactive background object.
		reskin.skins = new[] { Skin("Forest", 0, false), Skin("Desert", 10, true) };

		// The guides stand at x 6 and x 12. Each trigger is 1 wide and 20 tall, so it spans a tall
		// band around y 0.
		GuideTap guideTap = Guide<GuideTap>("GuideTap", 6f);
		guideTap.pointUI = Game.Obj("Point", guideTap.transform, new Vector3(0, 2, 0)).transform;
		guideTap.hand = Game.Obj("TapHand", guideTap.transform, false);
		GuideStop guideStop = Guide<GuideStop>("GuideStop", 12f);
		// Only the stop guide sets type, to 1; the tap guide keeps the default.
		guideStop.type = 1;
		guideStop.pointUI = Game.Obj("Point", guideStop.transform, new Vector3(0, 2, 0)).transform;
		Hand hand = Game.Add<Hand>("Hand");
		hand.timeWait = 3f;
		hand.hand = Game.Obj("HandIcon", hand.transform);
		hand.player = player.transform;
		hand.delta = new Vector3(1, 1, 0);

		BGController background = Game.Add<BGController>("BGController");
		background.cam = camera.transform;
		background.speed = 1f;
		background.axisX = 1f;
		background.sizeTile = 3f;
		background.lstSprite = new[] { Game.Blank("Cloud0"), Game.Blank("Cloud1") };
		// The 45 tiles form 9 columns by 5 rows, 3 units apart. Tile 0 is at (−12, 6), tile 8 at
		// (12, 6) and tile 44 at (12, −6), matching the TopLeft and BotRight corners set below.
		background.lstObj = new SpriteRenderer[45];
		for (int i = 0; i < background.lstObj.Length; i++)
		{
			background.lstObj[i] = Game.Renderer("Tile" + i, background.transform, new Vector3(-12 + 3 * (i % 9), 6 - 3 * (i / 9), 0));
		}
		background.topLeft = Game.Obj("TopLeft", background.transform, new Vector3(-12, 6, 0)).transform;
		background.botRight = Game.Obj("BotRight", background.transform, new Vector3(12, -6, 0)).transform;

		Decorations();
	}

	static GameObject Prefab(string name, Sprite sprite)
	{
		// Host.Prefab gives the prefab object; each one gets a renderer with the given sprite, or
		// a blank named after it.
		GameObject prefab = Host.Prefab(name);
		prefab.AddComponent<SpriteRenderer>().sprite = sprite ?? Game.Blank(name);
		return prefab;
	}

	static LevelDetail Level(string name, bool isBoss)
	{
		// Every level starts the player at (2, 2) with scale 1. Boss levels take their own name as
		// nameBoss and have no detail. The others load a TextAsset of the same name from
		// Resources, which is null if no such file exists.
		return new LevelDetail { name = name, playerPosition = new Vector2(2, 2), playerScale = 1f, isBoss = isBoss,
			nameBoss = isBoss ? name : "", detail = isBoss ? null : Resources.Load<TextAsset>(name) };
	}

	static SkinLevel Skin(string name, int idMax, bool isChangeSkin)
	{
		// Each skin carries one land sprite plus a Tree and a Rock sprite, matched by SkinType.
		return new SkinLevel { name = name, idMax = idMax, background = Game.Obj("BG_" + name, null, false), skin = new[] { Game.Blank(name + "Land") },
			objectMaps = new[] { new SpriteBySkin { type = SkinType.Tree, image = Game.Blank(name + "Tree") }, new SpriteBySkin { type = SkinType.Rock, image = Game.Blank(name + "Rock") } },
			isChangeSkin = isChangeSkin };
	}

	static T Guide<T>(string name, float x) where T : Component
	{
		// Guide objects are root objects placed at x, on the line y 0.
		T guide = Game.Obj(name, null, new Vector3(x, 0, 0)).AddComponent<T>();
		BoxCollider2D trigger = guide.gameObject.AddComponent<BoxCollider2D>();
		trigger.isTrigger = true;
		trigger.size = new Vector2(1, 20);
		return guide;
	}

	static void Decorations()
	{
		// Every decoration component gets one instance under a root named Decorations, with small
		// fixed settings.
		Transform parent = Game.Obj("Decorations").transform;
		AnimationSprite butterfly = Game.Add<AnimationSprite>("Butterfly", parent);
		butterfly.image = butterfly.gameObject.AddComponent<SpriteRenderer>();
		butterfly.normal = new[] { Game.Blank("Fly0"), Game.Blank("Fly1"), Game.Blank("Fly2") };
		butterfly.dissapear = new[] { Game.Blank("Puff0"), Game.Blank("Puff1") };
		Game.Add<Bee>("Bee", parent);
		Game.Add<RotateObject>("Saw", parent).speed = 5f;
		WindTree tree = Game.Add<WindTree>("WindTree", parent);
		tree.deltaScale = 0.1f;
		tree.deltaRot = 10f;
		tree.time = 1f;
		FadeColorMultiObject glow = Game.Add<FadeColorMultiObject>("Glow", parent);
		glow.array = new[] { Game.Renderer("Glow0", glow.transform, Vector3.zero), Game.Renderer("Glow1", glow.transform, Vector3.zero) };
		glow.time = 1f;
		glow.loop = true;
		EnemyIntro intro = Game.Add<EnemyIntro>("EnemyIntro", parent);
		intro.limitX = 12f;
		intro.delay = 1f;
		intro.speed = 4f;
		// Both enemies are bare SkeletonAnimation objects under EnemyIntro.
		intro.listEnemy = new List<SkeletonAnimation> { Game.Add<SkeletonAnimation>("Enemy0", intro.transform), Game.Add<SkeletonAnimation>("Enemy1", intro.transform) };
		InViewCamera swamp = Game.Add<InViewCamera>("Swamp", parent);
		Game.Add<SkeletonAnimation>("Monster", swamp.transform);
		CFX_ShurikenThreadFix sparks = Game.Add<CFX_ShurikenThreadFix>("Sparks", parent);
		Game.Add<ParticleSystem>("Spark0", sparks.transform);
		Game.Add<ParticleSystem>("Spark1", sparks.transform);
		SortingMesh water = Game.Add<SortingMesh>("Water", parent);
		water.gameObject.AddComponent<MeshRenderer>();
		// Water draws in the Foreground sorting layer at order 2, while the far background uses
		// the Background layer.
		water.sortingLayer = "Foreground";
		water.orderInLayer = 2;
		SkinObject skinTree = Game.Add<SkinObject>("SkinTree", parent);
		skinTree.type = SkinType.Tree;
		skinTree.image = skinTree.gameObject.AddComponent<SpriteRenderer>();
		// CaptureScreenshot is added at root level, outside Decorations.
		Game.Add<CaptureScreenshot>("CaptureScreenshot");
	}
}
