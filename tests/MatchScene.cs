/*
 * Builds the gamePlay scene from blank objects, placed and named as the game looks them up, with
 * spawn templates and effects kept at 10 or 20 units out, away from the leaders near the origin.
 * Fill wires the remaining public fields after the explicit ones, because it skips fields that
 * already hold live objects. Versus sets the game settings before the scene exists, then taps and
 * presses buttons until the attack phase. Tap and Shoot turn world points into mouse input through
 * the camera. SceneAssets, added last, watches animator parameters and collider positions each
 * LateUpdate and sends the messages the assets would.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gamePlay scene's objects, blank, named and wired as the code looks them up, with the
/// managers that come from the menu scene. SceneAssets does what the scene's assets would:
/// Mecanim clip events and physics triggers.
/// </summary>
public class MatchScene
{
	public readonly GamePlay gamePlay;
	public readonly MainGameUi ui;
	public readonly Bullet bullet;
	public readonly Camera camera;
	public readonly MobLeader yingluck, suthep;

	/// <summary>
	/// This shadows GameTest.Make and also sets a world position, always with z 0.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f)
	{
		GameObject go = GameTest.Make(name, parent);
		go.transform.position = new Vector3(x, y, 0f);
		return go;
	}

	static T Fill<T>(T component) where T : Component { return GameTest.Fill(component); }

	/// <summary>
	/// This adds count half-second TweenAlpha components, but only the first one calls back. The
	/// fog panel gets two tweens with no callback.
	/// </summary>
	static void OnFinished(GameObject go, EventDelegate.Callback callback, int count = 1)
	{
		for (int i = 0; i < count; i++)
		{
			TweenAlpha tween = go.AddComponent<TweenAlpha>();
			tween.duration = 0.5f;
			if (callback != null && i == 0) tween.onFinished.Add(new EventDelegate(callback));
		}
	}

	static MobLeader Leader(string name, float y)
	{
		GameObject go = Make(name, null, 0f, y);
		// SceneAssets reads this radius of 0.2 when it tests whether an attack reaches the leader.
		go.AddComponent<CircleCollider2D>().radius = 0.2f;
		MobLeader leader = Fill(go.AddComponent<MobLeader>());
		GameObject body = Make("body", go, 0f, y);
		body.AddComponent<Animator>();
		// The body child carries the Animator, and its event script points back to the leader, so
		// end-of-clip messages sent to the body reach the leader.
		body.AddComponent<MobLeaderEvent>().mobLeader = leader;
		return leader;
	}

	static void Pawn(string name)
	{
		GameObject go = Make(name, null, 10f, 10f);
		go.AddComponent<CircleCollider2D>().radius = 0.08f;
		MobMember member = go.AddComponent<MobMember>();
		member.sprite = Make("sprite", go, 10f, 10f);
		member.sprite.AddComponent<Renderer>();
		GameObject body = Make("body", go, 10f, 10f);
		body.AddComponent<Animator>();
		body.AddComponent<MobMenberEvent>().mobMember = member;
	}

	static void Effect(string name)
	{
		GameObject go = Make(name, null, 10f, 10f);
		go.AddComponent<Animation>();
		Make("label", go).AddComponent<UILabel>();
	}

	public MatchScene()
	{
		// The tutorial is turned off before the managers exist, so the match starts without it.
		TutorialManager.setEnableTutorial(false);
		MenuScene.Managers();
		new GameObject("inAppPurchase").AddComponent<InAppPurchase>();
		Make("tutorialPanel");
		camera = Make("mainCamera").AddComponent<Camera>();
		camera.orthographicSize = 2.22f;
		Make("scoutPoint", null, 10f, 10f);
		Make("scoutPanel");
		Make("timeAttackModePanel");
		Make("survivalModePanel");
		Make("normalHitEffect", null, 10f, 10f);
		Make("mobReboundEffect", null, 10f, 10f);
		Effect("onHitTimeAttackEffect");
		Effect("onHitSurvivalEffect");
		Make("jetTrailEffect", null, 10f, 10f).AddComponent<TrailRenderer>();
		Make("jetTrailEffect2", null, 10f, 10f).AddComponent<TrailRenderer>();
		Pawn("protesterChess");
		Pawn("governerChess");
		yingluck = Leader("yingluck", -1.25f);
		suthep = Leader("suthep", 1.25f);

		GameObject bulletObject = Make("bullet", null, -10f, 10f);
		bulletObject.AddComponent<Animation>();
		bulletObject.AddComponent<CircleCollider2D>().radius = 0.06f;
		bullet = Fill(bulletObject.AddComponent<Bullet>());
		// Fill has made these sprite objects blank, so renderers are added afterwards.
		bullet.yellowSprite.AddComponent<Renderer>();
		bullet.redSprite.AddComponent<Renderer>();

		GameObject leafParticle = Make("leafParticle");
		leafParticle.AddComponent<leafParticleController>();
		Make("leafType1Particle", leafParticle).AddComponent<ParticleSystem>();
		Make("leafType2Particle", leafParticle).AddComponent<ParticleSystem>();
		string[] effects = { "explosionEffect", "purpleWaterEffect", "govermentHeroFlyingEffect", "sonicBoomEffect", "protesterHeroRunningEffect" };
		string[] names = { "explosion", "government_verticalDestroy", "government_HorizontalDestroy", "protester_verticalDestroy", "protester_HorizontalDestroy" };
		string[] attacks = { "explosionRigidBody", "purpleWater", "governmentHeroFlying", "sonicBoom", "protestHeroRunning" };
		GameObject[] effectObjects = new GameObject[effects.Length];
		for (int i = 0; i < effects.Length; i++)
		{
			// The effects sit 2 units apart along x (20, 22 … 28) at y 20, so none overlaps
			// another before it plays.
			GameObject effect = Make(names[i], null, 20f + 2f * i, 20f);
			SpecialAbilityEffect special = effect.AddComponent<SpecialAbilityEffect>();
			GameObject body = Make("body", effect, 20f + 2f * i, 20f);
			body.AddComponent<Animator>();
			body.AddComponent<SpecialAbilityEffectEvent>().specialAbilityEffect = special;
			// The attack child's name must be listed in SceneAssets.attacks, or its collider never
			// triggers. The explosion's radius is 0.25 and the others' is 0.1.
			special.targetForCameraReplay = Make(attacks[i], effect, 20f + 2f * i, 20f);
			special.targetForCameraReplay.AddComponent<CircleCollider2D>().radius = i == 0 ? 0.25f : 0.1f;
			// Fill runs after targetForCameraReplay is set, so that field is kept.
			Fill(special);
			effectObjects[i] = effect;
		}
		// The effects start before mainGameUi, whose Start hides purpleWaterEffect.
		GameObject uiObject = Make("mainGameUi");
		ui = uiObject.AddComponent<MainGameUi>();
		ui.leafParticle = leafParticle;
		ui.yingluck = yingluck.gameObject;
		ui.suthep = suthep.gameObject;
		// Effect fields are set by name through reflection, so each name in effects must be a
		// public field of MainGameUi. Otherwise GetField returns null and SetValue throws.
		for (int i = 0; i < effects.Length; i++) typeof(MainGameUi).GetField(effects[i]).SetValue(ui, effectObjects[i]);
		// Fill after the explicit assignments, so it only fills the fields still empty.
		Fill(ui);
		ui.quitConfirmDialogPanel.AddComponent<Animator>();
		Make("label", ui.redAbilityTagCutscene).AddComponent<UILabel>();
		Make("label", ui.yellowAbilityTagCutscene).AddComponent<UILabel>();
		foreach (GameObject label in new[] { ui.timeAttackTimerLabel, ui.killedCountCommonLabel, ui.killedCountSurvivalLabel })
			Make("label", label).AddComponent<UILabel>();
		foreach (GameObject particle in new[] { ui.particle1, ui.particle2, ui.particle3, ui.particle4 })
			particle.AddComponent<TweenPosition>();
		foreach (GameObject fog in new[] { ui.fog1, ui.fog2 })
			Make("body", fog).AddComponent<Animator>();
		OnFinished(ui.fogPanel, null, 2);
		OnFinished(ui.comboLabel, ui.endPlayComboTag);
		OnFinished(ui.comboPanel, null);
		OnFinished(ui.mobLeaderHPPlus, ui.onEndAnimateGotHp);
		OnFinished(ui.gotNewSpecialAbilityLabel, ui.onEndAnimateGotNewSpacialAbility);
		OnFinished(ui.gotBonusPawnPanel, ui.onDownSideAutoSpawnTagHide);
		OnFinished(ui.timesUpPanel, ui.endShowTimesUp);

		GameObject board = Make("gamePlay");
		board.AddComponent<GameStateChanger>();
		// GameStateChanger sits on the board, so queued states get applied during the match.
		gamePlay = Fill(board.AddComponent<GamePlay>());
		foreach (GameObject label in new[] { gamePlay.windLabelOne, gamePlay.windLabelTwo, gamePlay.windLabelThree }) label.AddComponent<UILabel>();
		// Added last, so it runs its LateUpdate after the scene's own components.
		Make("assets").AddComponent<SceneAssets>();
	}

	public static GAMESTATE State() { return GameManager.getSingleton().getGameState(); }

	/// <summary>Runs frames until done, for at most the given seconds of game time.</summary>
	public static bool RunUntil(System.Func<bool> done, float seconds = 30f)
	{
		// The limit is in game time, not frames. The final done() lets a condition met on the last
		// frame still count.
		float end = Time.time + seconds;
		while (!done() && Time.time < end) EngineHost.RunFrame();
		return done();
	}

	/// <summary>A versus match between two players, the first pawns placed by hand, government to play first.</summary>
	public static MatchScene Versus(Vector3[] governmentPawns, Vector3[] protesterPawns, int pawns = 5)
	{
		// Settings go in before the scene is built. The versus-computer preset is then overridden
		// to a two-player versus game.
		GameSetting setting = GameManager.getSingleton().getGameSetting();
		setting.setPlayerOneMobFaction(MobFaction.GOVERNMENT);
		setting.setPlayerTwoMobFaction(MobFaction.PROTESTER);
		PresetSettings.loadVersusComputer(setting);
		setting.setGamePlayMode(GamePlayMode.GAME_PLAY_MODE_VERSUS);
		setting.setPlayerTwoIsComputer(false);
		setting.setNumberOfMobMember(pawns);
		MatchScene scene = new MatchScene();
		Xunit.Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_SELECT_MOB_POINT));
		EngineHost.RunFrame();
		// All pawns are placed by tapping their board points, government first, before both
		// auto-spawn buttons finish the rest.
		foreach (Vector3 pawn in governmentPawns) scene.Tap(pawn);
		foreach (Vector3 pawn in protesterPawns) scene.Tap(pawn);
		scene.ui.OnClickDownSideAutoSpawnButton();
		scene.ui.OnClickUpSideAutoSpawnButton();
		Xunit.Assert.True(RunUntil(() => State() == GAMESTATE.FIND_FIRST_TOUCH));
		EngineHost.RunFor(0.6f);
		// A tap 0.6 seconds into FIND_FIRST_TOUCH, after which the game moves on to the attack
		// phase.
		scene.Tap(new Vector3(0.9f, -1.4f, 0f));
		Xunit.Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_TO_ATTACK));
		return scene;
	}

	/// <summary>The side whose turn it is shoots sideways, then the game runs to the other side's turn.</summary>
	public void ShootAside()
	{
		MobFaction side = GamePlay.getCurrentMobFactionTurn();
		// The pawn is the first one of the current side not marked for destruction.
		GameObject pawn = System.Linq.Enumerable.First(GamePlay.getMob(side).getMobMemberList(), m => !m.GetComponent<MobMember>().isWillDestroy());
		Vector3 from = pawn.transform.position;
		// It shoots across x 0 at its own height, for example from x 0.3 to x -1.
		Shoot(pawn, new Vector3(from.x > 0 ? -1f : 1f, from.y, 0f));
		// This waits for the attack phase of the other side, so a shot that ends the match fails
		// the assertion.
		Xunit.Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_TO_ATTACK && GamePlay.getCurrentMobFactionTurn() != side));
	}

	public Vector3 Screen(Vector3 world) { return camera.WorldToScreenPoint(world); }

	/// <summary>A tap on the board at a world point, as a frame of input.</summary>
	public void Tap(Vector3 world)
	{
		// Press and release each get their own frame, so the game sees two separate events.
		EngineHost.MouseDown(Screen(world));
		EngineHost.RunFrame();
		EngineHost.MouseUp(Screen(world));
		EngineHost.RunFrame();
	}

	/// <summary>
	/// A player's shot: press on the pawn, drag through the targets in turn, and release. The drag
	/// is bent against the wind, as a player who reads the compass would: each point of the route
	/// drifts by half the force times the square of its time, so each is placed that far upwind.
	/// </summary>
	public void Shoot(GameObject pawn, params Vector3[] targets)
	{
		EngineHost.RunFor(0.5f);
		Vector3 start = pawn.transform.position;
		EngineHost.MouseDown(Screen(start));
		// OnMouseDown is sent to the pawn directly, besides the mouse press.
		pawn.SendMessage("OnMouseDown");
		EngineHost.RunFrame();
		EngineHost.RunFrame();
		List<Vector3> path = new List<Vector3> { start };
		path.AddRange(targets);
		int last = path.Count - 1;
		// The last target moves 0.1 further along the final leg, so (0,0) to (1,0) ends at
		// (1.1,0).
		path[last] += (path[last] - path[last - 1]).normalized * 0.1f;
		float length = 0f;
		for (int i = 1; i <= last; i++) length += Vector3.Distance(path[i - 1], path[i]);
		// Three moves plus three per target: one target gives 6 moves.
		int steps = 3 + 3 * targets.Length;
		Wind wind = GamePlay.getWind();
		// upwind is the opposite of the wind direction times half the force, the acceleration that
		// the offset below squares time against.
		Vector3 upwind = -new Vector3(wind.getDirection().x, wind.getDirection().y, 0f) * (0.5f * wind.getForce());
		float points = 1f + length / 0.1f;
		// Example: a route of length 1 gives points = 11, and 6 steps give routeTime = 8/60 ×
		// 10/11 ≈ 0.121. So the final point is moved by upwind × 0.0147.
		float routeTime = (steps + 2) / 60f * (points - 1f) / points;
		Vector3 aim = path[last];
		for (int i = 1; i <= steps; i++)
		{
			float f = i / (float)steps;
			aim = Along(path, f * length) + upwind * (f * routeTime) * (f * routeTime);
			EngineHost.MouseMove(Screen(aim));
			EngineHost.RunFrame();
		}
		EngineHost.MouseUp(Screen(aim));
		EngineHost.RunFrame();
	}

	/// <summary>The point at a distance along a path of straight legs.</summary>
	static Vector3 Along(List<Vector3> path, float distance)
	{
		// This walks the legs, taking each leg's length off the distance. For (0,0), (1,0), (1,1)
		// at distance 1.5 it returns (1,0.5). Unity's Lerp clamps, so a distance past the end
		// gives the last point.
		for (int i = 1; i < path.Count; i++)
		{
			float leg = Vector3.Distance(path[i - 1], path[i]);
			if (distance <= leg || i == path.Count - 1) return Vector3.Lerp(path[i - 1], path[i], distance / leg);
			distance -= leg;
		}
		return path[0];
	}

}

/// <summary>
/// What the scene's assets do and the engine does not here: Mecanim clips send their end events
/// a moment after a parameter starts them, and a moving attack collider that reaches a pawn's or
/// a leader's circle sends OnTriggerEnter2D to it.
/// </summary>
public class SceneAssets : MonoBehaviour
{
	/// <summary>
	/// Each row holds a bool parameter, the message sent when its clip ends (null for none), and
	/// the clip length in seconds.
	/// </summary>
	static readonly string[][] clips = { new[] { "trow", "onDoneTrowAnimation", "0.3" }, new[] { "die", "onDoneDieAnimation", "1.2" },
		new[] { "hit", "onDoneWasHitAnimation", "0.5" }, new[] { "useAbility", null, "0.5" } };
	static readonly string[] attacks = { "bullet", "explosionRigidBody", "purpleWater", "governmentHeroFlying", "sonicBoom", "protestHeroRunning" };
	/// <summary>
	/// The start time per animator and parameter. -1 marks an end already sent, so each time the
	/// parameter is on sends at most one message. Removing the entry lets the next start count
	/// again.
	/// </summary>
	readonly Dictionary<(Animator, string), float> started = new Dictionary<(Animator, string), float>();
	/// <summary>
	/// Pairs already overlapping, so OnTriggerEnter2D is sent once each time a pair starts to
	/// overlap, not every frame.
	/// </summary>
	readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
	/// <summary>
	/// The start time per playing effect. -1000 marks the end as sent.
	/// </summary>
	readonly Dictionary<SpecialAbilityEffect, float> effects = new Dictionary<SpecialAbilityEffect, float>();

	/// <summary>
	/// An ability effect's clip: it starts (onStartAnimation), its attack part stays on the bomb's
	/// point or sweeps its line across the board, and it ends (onDoneAnimation).
	/// </summary>
	void PlayEffects()
	{
		foreach (SpecialAbilityEffect effect in EngineHost.FindAll<SpecialAbilityEffect>())
		{
			Animator animator = effect.GetComponentsInChildren<Animator>(true)[0];
			// An effect plays while it is active and its first animator, inactive children
			// included, has the int "play" set to 1.
			bool on = effect.gameObject.activeInHierarchy && animator.parameters.TryGetValue("play", out object value) && (int)value == 1;
			if (!on) { effects.Remove(effect); continue; }
			if (!effects.ContainsKey(effect))
			{
				effects[effect] = Time.time;
				animator.gameObject.SendMessage("onStartAnimation");
			}
			float elapsed = Time.time - effects[effect];
			Vector3 start = effect.transform.position, sweep = Vector3.zero;
			// Line effects sweep 4 units toward and past the middle, so y 1.5 gives a sweep of
			// (0,-4) that ends at y -2.5.
			if (effect.name.Contains("vertical")) sweep = new Vector3(0f, -Mathf.Abs(start.y) / start.y * 4f, 0f);
			else if (effect.name.Contains("Horizontal")) sweep = new Vector3(-Mathf.Abs(start.x) / start.x * 4f, 0f, 0f);
			effect.targetForCameraReplay.transform.position = start + sweep * Mathf.Clamp01(elapsed / 1f);
			// After the end, the start time of -1000 makes elapsed huge. The clamp then holds the
			// attack at the sweep's end until play is turned off.
			if (elapsed >= 1f && effects[effect] >= 0f)
			{
				effects[effect] = -1000f;
				animator.gameObject.SendMessage("onDoneAnimation");
			}
		}
	}

	void LateUpdate()
	{
		// Effects move first, so the overlap test below uses this frame's sweep position.
		PlayEffects();
		foreach (Animator animator in EngineHost.FindAll<Animator>())
		{
			if (!animator.gameObject.activeInHierarchy) continue;
			foreach (string[] clip in clips)
			{
				var key = (animator, clip[0]);
				bool on = animator.parameters.TryGetValue(clip[0], out object value) && (bool)value;
				if (!on) { started.Remove(key); continue; }
				if (!started.ContainsKey(key)) started[key] = Time.time;
				else if (started[key] >= 0f && Time.time - started[key] >= float.Parse(clip[2], System.Globalization.CultureInfo.InvariantCulture))
				{
					started[key] = -1f;
					if (clip[1] != null) animator.gameObject.SendMessage(clip[1], null, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		List<Collider2D> colliders = EngineHost.FindAll<Collider2D>();
		foreach (Collider2D attack in colliders)
		{
			// Attacks are picked by object name: the Bullet object itself, or an effect's attack
			// child.
			if (System.Array.IndexOf(attacks, attack.gameObject.name) < 0) continue;
			foreach (Collider2D target in colliders)
			{
				// Only objects carrying a MobMember or MobLeader can be hit.
				if (target.GetComponent<MobMember>() == null && target.GetComponent<MobLeader>() == null) continue;
				// Circles overlap when their centres are closer than the two radii together:
				// bullet 0.06 + pawn 0.08 = 0.14.
				bool overlap = attack.isActiveAndEnabled && target.isActiveAndEnabled
					&& Vector3.Distance(attack.transform.position, target.transform.position) < Radius(attack) + Radius(target);
				if (!overlap) touching.Remove((attack, target));
				else if (touching.Add((attack, target))) target.gameObject.SendMessage("OnTriggerEnter2D", attack, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Any collider that is not a circle counts as radius 0.1.
	/// </summary>
	static float Radius(Collider2D collider) { return collider is CircleCollider2D circle ? circle.radius : 0.1f; }
}
