using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TELRATEC.APB.Game;
using TELRATEC.APB.Game.Behaviour;
using TELRATEC.APB.Game.Behaviour.Enemy.Boss;
using TELRATEC.APB.Game.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static APB.Tests.BossTests;
using Stage = TELRATEC.APB.Game.Behaviour.Enemy.Boss.QueenBeeAi.EnemyStagePlusStageInfoPair;
using Fire = TELRATEC.APB.Game.Behaviour.EnemyPhaseInfo.fireType;

namespace APB.Tests
{
	/// <summary>The bosses: Queen Bee (both), Blackwood Ghost, Wendigo Says, Flame Serpent.</summary>
	public class BossAiTests
	{
		/// <summary>A camera, a player and a boss with an Animator, hearts and one weapon tagged as given.</summary>
		static GameObject Boss(string name, string weaponTag)
		{
			new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
			new GameObject("Player") { tag = "Player" }.transform.position = new Vector3(0, -100);
			var bullet = Host.Prefab(weaponTag);
			bullet.AddComponent<Rigidbody2D>();
			var boss = new GameObject(name);
			boss.AddComponent<Animator>();
			Host.Set(boss.AddComponent<BasicHealth>(), "hearts", 10);
			var weapon = boss.AddComponent<BasicWeapon>();
			weapon.Bullet = bullet;
			weapon.Speed = 50;
			Host.Set(weapon, "tags", new List<string> { weaponTag });
			boss.AddComponent<BasicWeaponManager>();
			return boss;
		}

		static int Clones(string prefix) { return UnityEngine.Object.FindObjectsOfType<GameObject>().Count(g => g.name.StartsWith(prefix + "(Clone)")); }

		/// <summary>Steps for the given time, adding each position the object takes.</summary>
		static List<Vector3> Track(Transform t, float seconds, List<Vector3> track = null)
		{
			track = track ?? new List<Vector3>();
			float end = Time.time + seconds;
			while (Time.time < end - 1e-4f) { Host.Step(); track.Add(t.position); }
			return track;
		}

		/// <summary>The track passes each point, in this order.</summary>
		static void Visits(List<Vector3> track, params Vector3[] points)
		{
			int at = 0;
			foreach (var p in points)
			{
				at = track.FindIndex(at, q => (q - p).magnitude < 1);
				Assert.True(at >= 0, "never reached " + p + " in order");
			}
		}

		[Fact]
		public void QueenBeeAiRunsItsInspectorStagesFiringAcidAndSwarmingWhileItWaits()
		{
			Host.Reset();
			QueenBeeAi queen = null;
			Host.Build(() =>
			{
				var boss = Boss("Queen Bee", "acid");
				boss.transform.position = new Vector3(0, 150);
				boss.AddComponent<Motor>();
				queen = boss.AddComponent<QueenBeeAi>();
				queen.waitTimer = 1;
				queen.swarmObject = Host.Prefab("Swarm");
				Stage S(QueenBeeAi.EnemyStages stage, float x, float y, Fire fire, params Vector2[] moves) => new Stage
				{
					enemyStage = stage,
					StageInfo = new EnemyPhaseInfo { startingPoint = new Vector3(x, y), moveSpeed = 100, moveVectors = moves, fireMethod = fire, timeBetweenContinuousShots = 0.2f, loopCycles = stage <= QueenBeeAi.EnemyStages.movePattern1 ? 1 : 0 }
				};
				// Pattern 2 ends with no loop cycle left on its fourth move, more than the wait after it has.
				queen.StagesVersionForInspector = new[]
				{
					S(QueenBeeAi.EnemyStages.entrance, 0, 50, Fire.noFire, new Vector2(0, 10)),
					S(QueenBeeAi.EnemyStages.wait, 0, 0, Fire.fireContinuously, new Vector2(0, -20), new Vector2(0, -20), new Vector2(0, -20)),
					S(QueenBeeAi.EnemyStages.movePattern1, -100, 50, Fire.fireContinuously, new Vector2(200, 0)),
					S(QueenBeeAi.EnemyStages.movePattern2, 100, 50, Fire.fireOnce, new Vector2(-50, 0), new Vector2(-50, 0), new Vector2(-50, 0), new Vector2(-50, 0)),
					S(QueenBeeAi.EnemyStages.movePattern3, 0, 100, Fire.noFire, new Vector2(0, -50)),
				};
			});
			// Entrance (its move once more for its loop cycle), then the first wait, which ends before its
			// three moves are done; the swarm comes out while it waits.
			var track = Track(queen.transform, 2.3f);
			Visits(track, new Vector3(0, 50), new Vector3(0, 60), new Vector3(0, 70));
			Assert.Equal(1, Clones("Swarm"));
			// The move patterns fire acid (pattern 1 runs its move once more for its loop cycle), and
			// the round starts over with pattern 1 (each stage begins at its first move).
			Track(queen.transform, 20, track);
			Visits(track, new Vector3(0, 50), new Vector3(-100, 50), new Vector3(100, 50), new Vector3(300, 50), new Vector3(100, 50), new Vector3(0, 100), new Vector3(-100, 50), new Vector3(300, 50));
			Assert.True(Clones("acid") > 0);
			Assert.True(Clones("Swarm") >= 6, "each wait lasts its time and swarms");
			// At half the hearts or fewer each wait picks pattern 1 or 2, never pattern 3.
			queen.GetComponent<BasicHealth>().addHearts(-6);
			Assert.DoesNotContain(Track(queen.transform, 10), p => (p - new Vector3(0, 100)).magnitude < 1);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void QueenBeeAiNewEntersInvulnerableUnderItsNameRunsItsStagesAndHidesAtZeroHearts()
		{
			Host.Reset();
			QueenBeeAiNew queen = null;
			APBUITopBar bar = null;
			Host.Build(() =>
			{
				var hub = new GameObject("HUD").AddComponent<APBUIHub>();
				bar = Child(hub.gameObject, "UITopBar").AddComponent<APBUITopBar>();
				Child(bar.gameObject, "Name").AddComponent<Text>();
				var boss = Boss("Queen Bee", "acid");
				boss.AddComponent<BasicDamageReceiver>();
				queen = boss.AddComponent<QueenBeeAiNew>();
				queen.duration = 1;
				queen.waitStageTime = 1;
				queen.fireTimer = 1;
				queen.loopCycleList = new List<int> { 1, 1, 1 };
				queen.swarmObject = Host.Prefab("Swarm");
			});
			var receiver = queen.GetComponent<BasicDamageReceiver>();
			var track = Track(queen.transform, 8.9f);
			Assert.Equal("Queen Bee", bar.Content);
			Near(new Vector3(0, 199), bar.transform.localPosition);
			Assert.True(receiver.invulnerable);
			Assert.Equal(0, Clones("acid"));
			Track(queen.transform, 0.2f, track);
			Assert.False(receiver.invulnerable);

			// Stage one, a wait, stage two (yoyo), a wait, stage three.
			Track(queen.transform, 16, track);
			Visits(track, new Vector3(0, 100), new Vector3(278, 129), new Vector3(-278, 30), new Vector3(0, 80),
				new Vector3(10, 12), new Vector3(-278, 12), new Vector3(0, 80), new Vector3(-278, 90), new Vector3(278, 15));
			Assert.True(Clones("acid") > 0);
			Assert.True(Clones("Swarm") > 0);

			// Below half the hearts the wait picks a stage at random and keeps the rotation's place,
			// so the boss goes back to (278, 129) and not on to (300, 12).
			queen.GetComponent<BasicHealth>().addHearts(-6);
			Visits(Track(queen.transform, 6.5f), new Vector3(0, 80), new Vector3(278, 129));

			var hidden = Events(GameEvent.T.UIHide);
			queen.GetComponent<BasicHealth>().addHearts(-10);
			Assert.NotEmpty(hidden);
			Host.RunFor(1.1f);
			Near(new Vector3(0, 255), bar.transform.localPosition);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void BlackwoodGhostFadesInFiresSplitsAfterItsShotLimitAndItsPiecesJoinAfterTimeApart()
		{
			Host.Reset();
			BlackwoodGhostAI ghost = null;
			GameObject shot = null;
			var pieces = new List<GameObject>();
			Host.Build(() =>
			{
				shot = Host.Prefab("Shot");
				shot.AddComponent<Rigidbody2D>();
				shot.AddComponent<CircleCollider2D>();
				shot.AddComponent<BasicDamageDealer>();
				shot.AddComponent<BulletDamageReceiver>();
				// The pieces start before the ghost.
				for (int i = 0; i < 2; i++)
				{
					var piece = new GameObject("Piece");
					piece.AddComponent<SpriteRenderer>().color = Color.clear;
					piece.AddComponent<CircleCollider2D>().enabled = false;
					var child = piece.AddComponent<BlackwoodGhostChildAI>();
					child.duration = 1;
					child.timeApart = 5;
					Host.Set(child, "visibility", Color.white);
					pieces.Add(piece);
				}
				var boss = Boss("Blackwood Ghost", "ecto");
				boss.AddComponent<SpriteRenderer>();
				boss.AddComponent<CircleCollider2D>().radius = 30;
				boss.AddComponent<BasicDamageReceiver>();
				boss.GetComponent<Rigidbody2D>().isKinematic = true;
				ghost = boss.AddComponent<BlackwoodGhostAI>();
				ghost.duration = 4;
				ghost.weaponTimer = 0.5f;
				Host.Set(ghost, "shotLimit", 2);
				Host.Set(ghost, "visibility", Color.white);
			});
			var sprite = ghost.GetComponent<SpriteRenderer>();
			var collider = ghost.GetComponent<CircleCollider2D>();
			var weapon = ghost.GetComponent<BasicWeapon>();
			var receiver = ghost.GetComponent<BasicDamageReceiver>();
			Host.RunFor(4.3f);
			Assert.True(receiver.invulnerable);
			Assert.False(weapon.WeaponActive);
			Assert.True(sprite.color.a > 1);
			Assert.NotEqual(Vector3.one, ghost.transform.localScale);

			// Joined together: the main pattern moves it and it fires at the player.
			var track = Track(ghost.transform, 2.5f);
			Assert.False(receiver.invulnerable);
			Assert.True(weapon.WeaponActive);
			Assert.True(track.Select(p => p.x).Distinct().Count() > 20);
			Assert.True(Clones("ecto") > 0);
			// Paused, it holds its fire; another entity's hits do not count toward its limit.
			int fired = Clones("ecto");
			Time.timeScale = 0;
			Host.Step(50);
			Assert.Equal(fired, Clones("ecto"));
			Time.timeScale = 1;
			var bat = Host.Set(new GameObject("Bat").AddComponent<BasicHealth>(), "hearts", 10);
			bat.addHearts(-1);
			bat.addHearts(-1);

			UnityEngine.Object.Instantiate(shot, ghost.transform.position, Quaternion.identity);
			Host.Step(2);
			Assert.Equal(9, ghost.GetComponent<BasicHealth>().Hearts);
			Assert.True(collider.enabled);
			var other = new GameObject("Other").transform;
			other.DOMoveX(100, 3);
			UnityEngine.Object.Instantiate(shot, ghost.transform.position, Quaternion.identity);
			Host.Step(2);

			// Split apart: the ghost fades out of reach, the pieces show up and wander.
			var piece = pieces[0].transform;
			var wander = Track(piece, 1.5f);
			Near(new Vector3(15, 200), ghost.transform.localPosition);
			Assert.Equal(0, sprite.color.a);
			Assert.False(collider.enabled);
			Assert.False(weapon.WeaponActive);
			Assert.True(pieces[0].GetComponent<CircleCollider2D>().enabled);
			Assert.True(wander.Distinct().Count() > 20);
			// No pattern moves the ghost while split, and other objects' tweens run on.
			Assert.All(Track(ghost.transform, 3.3f), p => Near(new Vector3(15, 200), p));
			Assert.Equal(100, other.position.x);
			// Paused, the pieces' time apart stands still.
			Time.timeScale = 0;
			Host.Step(20);
			Assert.False(collider.enabled);
			Time.timeScale = 1;

			// After timeApart the pieces go back to where the ghost waits and fade; the ghost comes
			// back and moves on.
			Host.RunFor(1.2f);
			Near(new Vector3(15, 200), piece.localPosition);
			Assert.Equal(0, pieces[1].GetComponent<SpriteRenderer>().color.a);
			Assert.Equal(225, sprite.color.a);
			Assert.True(collider.enabled);
			Assert.True(weapon.WeaponActive);
			// Both pieces asked to rejoin, yet one pattern runs: after the main one it waits out the
			// random spots' delay.
			Host.RunFor(3.2f);
			Assert.Single(Track(ghost.transform, 3.6f).Distinct());
			Assert.Empty(Host.Exceptions);
		}
			[Fact]
		public void WendigoSaysPicksItsPhaseByHeartsGesturesThroughItsQueueThenFiresEachBand()
		{
			Host.Reset();
			Host.Build(() =>
			{
				var spit = Host.Prefab("Spit");
				spit.AddComponent<Rigidbody2D>();
				foreach (var (hearts, y) in new[] { (10, 0f), (4, 100f) })
				{
					var boss = new GameObject("Wendigo");
					boss.transform.position = new Vector3(0, y);
					Host.Set(boss.AddComponent<BasicHealth>(), "hearts", hearts);
					foreach (var x in new[] { -2f, 0f, 2f })
					{
						var weapon = boss.AddComponent<BasicWeapon>();
						weapon.Bullet = spit;
						weapon.Offset = new Vector3(x, 0);
					}
					boss.AddComponent<BasicWeaponManager>();
					var says = boss.AddComponent<WendigoSaysBehaviour>();
					says.waitOnActivate = 1;
					says.leftThreshold = -1;
					says.rightThreshold = 1;
					says.middleLeftThreshold = -0.5f;
					says.middleRightThreshold = 0.5f;
					says.phases = new List<WendigoPhaseInfo>
					{
						new WendigoPhaseInfo { actionCount = 3, attackPerAction = 2, timeBetweenGesture = 0.2f, timeBetweenAttack = 0.25f, timeBetweenTransition = 2, phaseEndThreshold = 5 },
						new WendigoPhaseInfo { actionCount = 5, attackPerAction = 2, timeBetweenGesture = 0.2f, timeBetweenAttack = 0.25f, timeBetweenTransition = 2, phaseEndThreshold = 0 },
					};
				}
			});
			// It waits, then gestures through its queue, one gesture each timeBetweenGesture: nothing
			// is fired yet.
			Host.RunFor(1.5f);
			Assert.Equal(0, Clones("Spit"));
			// The boss with 3 actions attacks from 1.62 s, one shot each timeBetweenAttack.
			Host.RunFor(0.5f);
			Assert.Equal(2, Clones("Spit"));
			Host.RunFor(2.5f);
			var shots = UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == "Spit(Clone)").OrderBy(g => g.GetInstanceID()).Select(g => g.transform.position).ToList();
			// Each action fires its band (left, middle or right weapon) attackPerAction times; the
			// boss above half its hearts runs the first phase's 3 actions, the other the second's 5.
			foreach (var (y, actions) in new[] { (0f, 3), (100f, 5) })
			{
				var xs = shots.Where(p => p.y == y).Select(p => p.x).ToList();
				Assert.Equal(actions * 2, xs.Count);
				for (int i = 0; i < xs.Count; i += 2)
				{
					Assert.Contains(xs[i], new[] { -2f, 0f, 2f });
					Assert.Equal(xs[i], xs[i + 1]);
				}
			}
			// timeBetweenTransition after its last attack (2.9 s), the first boss gestures through a
			// new queue and fires again.
			int last = UnityEngine.Object.FindObjectsOfType<GameObject>().Max(g => g.GetInstanceID());
			Host.RunFor(1.5f);
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<GameObject>(), g => g.name == "Spit(Clone)" && g.transform.position.y == 0 && g.GetInstanceID() > last);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void FlameSerpentIdlesAimsLungesIsStunnedByAMissSpraysFlameAndEndsWithItsHeadsLife()
		{
			Host.Reset();
			FlameTrain train = null;
			flameTrainOther neck = null;
			life head = null;
			GameObject bite = null, player = null;
			Host.Build(() =>
			{
				bite = Host.Prefab("Bite");
				bite.AddComponent<Rigidbody2D>();
				bite.AddComponent<CircleCollider2D>();
				bite.AddComponent<life>().health = 1;
				player = new GameObject("Zenith") { tag = "Player" };
				player.transform.position = new Vector3(3, -5);
				player.AddComponent<life>();
				var serpent = new GameObject("FlameTrain");
				serpent.AddComponent<Animator>();
				serpent.AddComponent<Rigidbody2D>().isKinematic = true;
				train = serpent.AddComponent<FlameTrain>();
				train.IdleCooldown = train.AimCooldown = train.StunCooldown = 10;
				train.FlameSprayCooldown = 20;
				neck = Child(serpent, "Neck").AddComponent<flameTrainOther>();
				var flameHead = Child(neck.gameObject, "FlameHead");
				flameHead.AddComponent<BoxCollider2D>();
				flameHead.AddComponent<FlameHead>().flameBullets.Add(Host.Prefab("Flame"));
				head = flameHead.AddComponent<life>();
				head.invulnerable = true;
				head.cooldown = 10;
			});
			var anim = train.GetComponent<Animator>();
			var body = train.GetComponent<Rigidbody2D>();
			// No target of its name when the aim starts: it waits where it is until one shows up.
			player.name = "Away";
			Host.Step(15);
			Assert.Equal(0, train.transform.position.x);
			Assert.Empty(Host.Exceptions);
			player.name = "Zenith";
			Host.RunFor(0.3f);
			Assert.InRange(train.transform.position.x, 0.1f, 2.9f);
			Host.RunFor(1);
			Assert.True(anim.GetBool("LungeTrigger"));
			Assert.InRange(train.transform.position.x, 2.8f, 3.2f);
			Assert.Equal(Vector2.zero, body.velocity);

			// The lunge animation's event reports the miss: stunned, the head can be hurt.
			neck.onPlayerMiss();
			Host.Step();
			Assert.False(head.invulnerable);
			UnityEngine.Object.Instantiate(bite, head.transform.position, Quaternion.identity);
			Host.Step(3);
			Assert.Equal(1, head.health);
			Host.RunFor(0.2f);
			Assert.True(anim.GetBool("UnStunTrigger") && anim.GetBool("MouthOpenTrigger"));
			Assert.True(head.invulnerable);
			Host.RunFor(0.25f);
			Assert.True(Clones("Flame") > 1);
			Host.RunFor(0.2f);
			Assert.True(anim.GetBool("MouthCloseTrigger"));
			int flames = Clones("Flame");
			Host.RunFor(0.5f);
			Assert.Equal(flames, Clones("Flame"));

			// Aimed and lunged again; another miss, and the stunned head's last heart ends it.
			neck.onPlayerMiss();
			Host.Step();
			UnityEngine.Object.Instantiate(bite, head.transform.position, Quaternion.identity);
			Host.Step(4);
			Assert.False(head);
			Assert.False(train);
			Assert.Empty(Host.Exceptions);
		}
	}
}
