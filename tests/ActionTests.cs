// The game's PlayMaker actions, each run in a state of a PlayMakerFSM with a designer's values.
using System;
using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class ActionTests : World
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts in GameState.Map.
	/// </summary>
	public ActionTests()
	{
		Transitions.Instance.ChangeGameState(GameState.Map);
	}

	/// <summary>An object whose FSM runs the action in its start state.</summary>
	static PlayMakerFSM Fsm<A>(Action<A> setup, GameObject owner = null) where A : FsmStateAction, new()
	{
		// Puts a single state, Run, holding the configured action, then lets 0.03 s pass so the
		// action has entered and run before the test reads its outputs. Tests that need the action
		// again map an event back to Run.
		PlayMakerFSM fsm = (owner ?? Game.Obj("Owner")).AddComponent<PlayMakerFSM>();
		fsm.Fsm.States.Add(new FsmState("Run").Add(setup));
		Run("wait 0.03");
		return fsm;
	}

	static FsmOwnerDefault Other(GameObject go)
	{
		// Points an action's owner field at another object instead of the FSM's own.
		return new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = go };
	}

	[Fact]
	public void ChangeStateFSM()
	{
		Fsm<ChangeStateFSM>(a => a.state = GameState.Lose);
		Assert.Equal(GameState.Lose, State);
	}

	[Fact]
	public void FadeAlphaFadesOutThenIn()
	{
		SpriteRenderer sprite = Game.Obj("Owner").AddComponent<SpriteRenderer>();
		Fsm<FadeAlpha>(a => a.time = 1f, sprite.gameObject);
		float least = 1f;
		// 33 frames of 0.03 s cover the 1 s fade out, so the lowest alpha seen must reach 0. Half
		// a second later it must have climbed back above 0.1.
		for (int frame = 0; frame < 33; frame++)
		{
			Run("wait 0.03");
			least = Math.Min(least, sprite.color.a);
		}
		Assert.Equal(0f, least);
		Run("wait 0.5");
		Assert.True(sprite.color.a > 0.1f);
	}

	[Fact]
	public void FloatToTimeStringOnceOrEveryFrame()
	{
		FsmString text = new FsmString();
		FsmFloat seconds = 125.7f;
		Fsm<FloatToTimeString>(a => { a.floatVariable = seconds; a.timeString = text; });
		// 125.7 s is 2 min 5.7 s, and the fraction is dropped, giving 02:05. Without everyFrame,
		// the later change to 7 s leaves the text as it was.
		Assert.Equal("02:05", text.Value);
		seconds.Value = 7f;
		Run("wait 0.03");
		Assert.Equal("02:05", text.Value);
		Fsm<FloatToTimeString>(a => { a.floatVariable = seconds; a.timeString = text; a.everyFrame = true; });
		// With everyFrame the text follows the value; 6000 s is 100 whole minutes, so minutes run
		// past two digits.
		seconds.Value = 6000f;
		Run("wait 0.03");
		Assert.Equal("100:00", text.Value);
	}

	[Fact]
	public void GetGravity2dScale()
	{
		Rigidbody2D body = Game.Obj("Owner").AddComponent<Rigidbody2D>();
		body.gravityScale = 2.5f;
		FsmFloat scale = new FsmFloat();
		Fsm<GetGravity2dScale>(a => a.gravityScale = scale, body.gameObject);
		Assert.Equal(2.5f, scale.Value);
	}

	[Fact]
	public void GetPlayerPrefs()
	{
		FsmInt number = new FsmInt();
		FsmString text = new FsmString();
		Fsm<GetPlayerPrefs>(a => { a.prefab = GameConfig.NamePrefabs.Heart; a.iResult = number; a.storeResult = text; });
		Assert.Equal(10, number.Value);
		Assert.Equal("10", text.Value);
	}

	[Fact]
	public void GetSignFloat()
	{
		FsmFloat value = -3f, sign = new FsmFloat();
		Fsm<GetSignFloat>(a => { a.floatValue = value; a.storeResult = sign; a.everyFrame = true; });
		Assert.Equal(-1f, sign.Value);
		// Because everyFrame is set, the new value 0 must show up as sign 0 after one more frame.
		value.Value = 0f;
		Run("wait 0.03");
		Assert.Equal(0f, sign.Value);
	}

	[Fact]
	public void GoToStateByName()
	{
		PlayMakerFSM fsm = Game.Obj("Owner").AddComponent<PlayMakerFSM>();
		// Start jumps by name straight to Win, and the assertion on GameState.Win shows Lose,
		// which would set GameState.Lose, never ran.
		fsm.Fsm.States.Add(new FsmState("Start").Add<GoToStateByName>(a => a.stateName = "Win"));
		fsm.Fsm.States.Add(new FsmState("Lose").Add<ChangeStateFSM>(a => a.state = GameState.Lose));
		fsm.Fsm.States.Add(new FsmState("Win").Add<ChangeStateFSM>(a => a.state = GameState.Win));
		Run("wait 0.03");
		Assert.Equal("Win", fsm.Fsm.ActiveState.Name);
		Assert.Equal(GameState.Win, State);
	}

	[Fact]
	public void PauseSpine()
	{
		SkeletonAnimation skeleton = Game.Obj("Owner").AddComponent<SkeletonAnimation>();
		Fsm<PauseSpine>(a => a.timeScale = 0f, skeleton.gameObject);
		Assert.Equal(0f, skeleton.timeScale);
	}

	[Fact]
	public void PlaySoundAudioOnTheMusicChannel()
	{
		// A BGM sound is expected on the Background source, looping.
		Fsm<PlaySoundAudio>(a => { a.typeAudio = TypeAudio.BGM; a.sound = SoundType.BGM_Story; });
		Assert.Equal("BGM_Story", SoundManager.Instance.Background.clip.name);
		Assert.True(SoundManager.Instance.Background.loop);
	}

	[Fact]
	public void PlaySoundRandomAudioPlaysEachClipOnceBeforeAnyRepeats()
	{
		FsmInt played = new FsmInt();
		AudioClip[] clips = { new AudioClip(), new AudioClip(), new AudioClip() };
		PlayMakerFSM fsm = Fsm<PlaySoundRandomAudio>(a => { a.audioClips = clips.ToArray(); a.result = played; });
		// Mapping Again back to Run makes each event re-enter the state and pick another clip.
		// Each round reads three picks, and sorted they must be 0, 1, 2, so no clip repeats before
		// all three have played, checked over two rounds.
		fsm.Fsm.ActiveState.Transitions["Again"] = "Run";
		for (int round = 0; round < 2; round++)
		{
			int[] order = new int[3];
			for (int i = 0; i < 3; i++)
			{
				order[i] = played.Value;
				fsm.SendEvent("Again");
			}
			Assert.Equal(new[] { 0, 1, 2 }, order.OrderBy(i => i));
		}
	}

	[Fact]
	public void RandomCircle()
	{
		FsmVector3 position = new FsmVector3();
		FsmFloat angle = new FsmFloat();
		Fsm<RandomCircle>(a => { a.center = new Vector3(1, 1, 0); a.radius = 2f; a.posResult = position; a.angleResult = angle; });
		// The point must lie 2 from the centre (1,1,0), and x = 1 + 2·sin(-angle) ties the
		// reported angle to that same point.
		Assert.Equal(2f, Vector3.Distance(new Vector3(1, 1, 0), position.Value), 4);
		Assert.Equal(1f + 2f * Mathf.Sin(-angle.Value * Mathf.Deg2Rad), position.Value.x, 4);
	}

	[Fact]
	public void ShootSendsTheNextProjectileAtTheTarget()
	{
		Rigidbody2D[] bullets = { Game.Obj("Bullet0").AddComponent<Rigidbody2D>(), Game.Obj("Bullet1").AddComponent<Rigidbody2D>() };
		GameObject target = Game.Obj("Target", null, new Vector3(4, 5, 0));
		GameObject gun = Game.Obj("Gun", null, new Vector3(1, 1, 0));
		// Gun at (1,1,0) and target at (4,5,0) give the offset (3,4), of length 5, so at speed 5
		// the velocity is (3,4). With everyFrame the second bullet fires too, starting at the
		// gun's position.
		Fsm<Shoot>(a =>
		{
			a.array = new FsmArray { objectReferences = bullets.Select(b => b.gameObject).ToArray() };
			a.targetObject = Other(target);
			a.speed = 5f;
			a.everyFrame = true;
		}, gun);
		Assert.Equal(new Vector2(3, 4), bullets[0].velocity);
		Assert.Equal(new Vector2(3, 4), bullets[1].velocity);
		Assert.Equal(new Vector3(1, 1, 0), bullets[1].transform.position);
	}

	[Fact]
	public void SmoothFollowMovesTheCameraAheadOfTheTarget()
	{
		GameObject target = Game.Obj("Target", null, new Vector3(10, 3, 0));
		Fsm<SmoothFollow>(a =>
		{
			a.targetObject = Other(target);
			a.paddingLeft = 0.25f;
			a.paddingBottom = 0f;
			a.smoothTime = 0.2f;
			a.isHorizontal = true;
		}, Camera.main.gameObject);
		// Two seconds is ten times smoothTime, and x is checked only to one decimal place.
		Run("wait 2");
		Assert.Equal(14.8f, Camera.main.transform.position.x, 1);
		Assert.Equal(0f, Camera.main.transform.position.y);
	}

	[Fact]
	public void StopBGMFadesTheMusicOut()
	{
		Fsm<StopBGM>(a => a.time = 1f);
		// 1.1 s leaves a little over the 1 s fade before the volume must read 0.
		Run("wait 1.1");
		Assert.Equal(0f, SoundManager.Instance.Background.volume);
	}

	[Fact]
	public void TimePieceSwingsBetweenTheAngles()
	{
		GameObject pendulum = Game.Obj("Owner");
		Fsm<TimePiece>(a => { a.angle = 30f; a.speed = 60f; }, pendulum);
		// 90 frames of 0.03 s is 2.7 s of swinging. localEulerAngles reads back in 0..360, so
		// adding 180, wrapping and subtracting 180 turns 330 into -30 before max and min are
		// taken.
		float[] angles = new float[90];
		for (int frame = 0; frame < angles.Length; frame++)
		{
			Run("wait 0.03");
			angles[frame] = Mathf.Repeat(pendulum.transform.localEulerAngles.z + 180f, 360f) - 180f;
		}
		Assert.Equal(30f, angles.Max(), 3);
		Assert.Equal(-30f, angles.Min(), 3);
	}

	[Fact]
	public void UpdatePlayerPrefsAddsAndStopsAtZero()
	{
		FsmInt add = 5;
		PlayMakerFSM fsm = Fsm<UpdatePlayerPrefs>(a => { a.prefab = GameConfig.NamePrefabs.Heart; a.add = add; });
		// Heart starts at 10, as GetPlayerPrefs reads it, so adding 5 gives 15. Adding -100 next
		// must stop at 0 instead of going negative.
		Assert.Equal(15, GameValue.Instance.player.checkpoint);
		fsm.Fsm.ActiveState.Transitions["Again"] = "Run";
		add.Value = -100;
		fsm.SendEvent("Again");
		Assert.Equal(0, PlayerPrefs.GetInt("Heart"));
	}

	[Fact]
	public void ZigZacHeadsForTheTarget()
	{
		GameObject bird = Game.Obj("Owner");
		Game.Obj("Target", null, new Vector3(10, 0, 0));
		Fsm<ZigZac>(a =>
		{
			a.targetObject = Other(GameObject.Find("Target"));
			a.speed = 3f;
			// With sequence, magnitude and direction all zero, the bird is expected to move only
			// along x toward the target at (10,0,0).
			a.sequence = 0f;
			a.magnitude = 0f;
			a.direction = Vector3.zero;
		}, bird);
		Run("wait 1");
		Assert.Equal(new Vector3(3.1f, 0, 0), bird.transform.position);
	}

	[Fact]
	public void GetMouseDoubleDownFollowsTheButton()
	{
		Game.Add<EventSystem>("EventSystem");
		FsmBool down = new FsmBool();
		Fsm<GetMouseDoubleDown>(a => a.storeResult = down);
		// The button is pressed and released between frames, and the stored result must follow one
		// frame later.
		Host.Mouse(true);
		Run("wait 0.03");
		Assert.True(down.Value);
		Host.Mouse(false);
		Run("wait 0.03");
		Assert.False(down.Value);
	}
}
