using System;
using System.Collections.Generic;
using System.Linq;
using TELRATEC.APB.Game;
using TELRATEC.APB.Game.Behaviour;
using TELRATEC.APB.Game.Behaviour.Enemy.Common;
using TELRATEC.APB.Game.Example;
using Common = TELRATEC.APB.Game.Behaviour.Enemy.Common;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace APB.Tests
{
	/// <summary>The enemies, spawners and tween samples (issue 5), in scenes built as a level builds them.</summary>
	public class EnemyTests
	{
		internal static GameObject Make(string name, float x, float y, params Type[] components)
		{
			var g = new GameObject(name, components);
			g.transform.position = new Vector3(x, y);
			return g;
		}

		/// <summary>What GameCore hears of the given types, as "Type:Message".</summary>
		internal static List<string> Heard(params GameEvent.T[] types)
		{
			var heard = new List<string>();
			foreach (var t in types) GameCore.Instance.Register(t, (s, e) => heard.Add(e.EventType + ":" + e.Message));
			return heard;
		}

		internal static GameObject[] Named(string name) { return Object.FindObjectsOfType<Transform>().Where(t => t.name == name).Select(t => t.gameObject).ToArray(); }

		[Fact]
		public void PoppersSpawnInEachModeAndSpawnPopsOnItsTime()
		{
			Host.Reset();
			var heard = Heard(GameEvent.T.EntitySpawn, GameEvent.T.EntityDeath);
			var poppers = new List<PopperScript>();
			Host.Build(() =>
			{
				foreach (var mode in new[] { "A", "B", "C", "D" })
				{
					var popper = Make("Popper " + mode, 10, 5).AddComponent<PopperScript>();
					popper.enemies = new List<GameObject> { Host.Prefab(mode), Host.Prefab(mode) };
					popper.unlimitedEnemies = mode == "C" || mode == "D";
					popper.fireEverything = mode == "B" || mode == "D";
					popper.cooldown = 10;
					popper.spread = mode == "A" ? new Vector2(2, 0) : Vector2.zero;
					poppers.Add(popper);
				}
				var spawn = Make("Spawn", 0, 0).AddComponent<Spawn>();
				spawn.spawnMe = Host.Prefab("E");
				spawn.setTime = 0.5f;
				spawn.popping = true;
			});
			// A shot once more than cooldown frames have passed: frames 11 and 22.
			Host.Step(21);
			Assert.Equal(new[] { 1, 2, 1, 2 }, new[] { "A", "B", "C", "D" }.Select(m => Named(m + "(Clone)").Length));
			Host.Step(1);
			Assert.Equal(new[] { 2, 2, 2, 4 }, new[] { "A", "B", "C", "D" }.Select(m => Named(m + "(Clone)").Length));
			Assert.All(Named("A(Clone)"), a => Assert.True(Mathf.Abs(a.transform.position.x - 10) <= 2 && a.transform.position.y == 5));
			Assert.Contains(Named("A(Clone)"), a => a.transform.position.x != 10);
			Assert.False(poppers[0] || poppers[1]);
			Assert.True(poppers[2] && poppers[3]);
			Assert.Equal(new[] { 10, 2 }, new[] { "EntitySpawn:", "EntityDeath:PopperDeath" }.Select(m => heard.Count(h => h.StartsWith(m))));

			// Spawn pops on a fixed grid of setTime while popping, and not once toggled off.
			Assert.Empty(Named("E(Clone)"));
			Host.RunFor(1f);
			Assert.Equal(2, Named("E(Clone)").Length);
			Object.FindObjectOfType<Spawn>().toggle();
			Host.RunFor(1f);
			Assert.Equal(2, Named("E(Clone)").Length);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void ActivatorsWakeTheirChildrenAndEffectsEndOnTheirCue()
		{
			Host.Reset();
			GameObject Holder(string name, float x, Type type)
			{
				var holder = Make(name, x, 0, typeof(CircleCollider2D), type);
				holder.GetComponent<CircleCollider2D>().isTrigger = true;
				var child = Make(name + " child", x, 0, typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(life));
				child.transform.SetParent(holder.transform);
				child.GetComponent<life>().health = 1;
				return child;
			}
			GameObject basic = null, two = null, legacy = null, front = null, particles = null, timer = null;
			Host.Build(() =>
			{
				basic = Make("Basic", -10, 0, typeof(ActivatorBasic));
				basic.GetComponent<ActivatorBasic>().frameWait = 5;
				Make("Sleeper", -10, 0).transform.SetParent(basic.transform);
				basic.transform.GetChild(0).gameObject.SetActive(false);
				two = Holder("Activator", 10, typeof(global::Activator));
				legacy = Holder("activator", 20, typeof(activator));
				front = Make("Front", 0, 50, typeof(BoxCollider2D), typeof(Rigidbody2D));
				front.tag = "FrontTrigger";
				var boom = Make("Boom", 5, 5).AddComponent<explosions>();
				boom.particle = Host.Prefab("Spark");
				boom.density = 2;
				boom.cooldown = 10;
				particles = Make("Particles", 0, -50, typeof(ParticleSystem), typeof(ParticleSystemAutoDestroy));
				var system = particles.GetComponent<ParticleSystem>();
				system.loop = false;
				system.duration = system.startLifetime = 0.5f;
				timer = Make("Blast", 0, -60, typeof(Animator), typeof(nintendoExplosionTimer));
			});
			Host.Step(5);
			Assert.False(basic.transform.GetChild(0).gameObject.activeSelf);
			Assert.False(two.activeSelf || legacy.activeSelf);
			Host.Step(1);
			Assert.True(basic.transform.GetChild(0).gameObject.activeSelf);

			// A collider tagged triggerName wakes the children of both trigger activators.
			front.transform.position = new Vector3(10, 0);
			Host.Step(2);
			Assert.True(two.activeSelf);
			front.transform.position = new Vector3(20, 0);
			Host.Step(2);
			Assert.True(legacy.activeSelf);

			// The legacy activator goes with its last child.
			var holder = legacy.transform.parent.gameObject;
			Make("Shot", 20, 0, typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(life));
			Host.Step(3);
			Assert.False(legacy || holder);

			// Sparks every 10 frames, one in each cell of the 2 by 2 grid of side 2 around the explosion.
			var sparks = Named("Spark(Clone)");
			Assert.Equal(4, sparks.Length);
			Assert.All(sparks, s => Assert.InRange(s.transform.position.x, 4f, 6f));
			Assert.Equal(2, sparks.Count(s => s.transform.position.y < 5));
			Assert.True(particles);
			Host.RunFor(1f);
			Assert.Equal(4 * ((Time.frameCount - 1) / 10), Named("Spark(Clone)").Length);
			Assert.False(particles);
			Assert.True(timer.GetComponent<Animator>().GetBool("explode"));
			Assert.Null(timer.GetComponent<nintendoExplosionTimer>());
			Assert.Empty(Host.Exceptions);
		}

		internal static GameObject Player(float x, float y)
		{
			var player = Make("PlayerZenith", x, y, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(BasicHealth), typeof(BasicDamageReceiver), typeof(BasicDamageDealer));
			player.tag = "Player";
			Host.Set(player.GetComponent<BasicHealth>(), "hearts", 10);
			return player;
		}

		/// <summary>An enemy as a level places it: its AI, a Motor on a Rigidbody2D and an Animator.</summary>
		internal static T Enemy<T>(float x, float y, params Type[] more) where T : Component
		{
			var enemy = Make(typeof(T).Name, x, y, new[] { typeof(Animator), typeof(Motor) }.Concat(more).Append(typeof(T)).ToArray());
			return enemy.GetComponent<T>();
		}

		static void Kill(GameObject g) { g.GetComponent<BasicHealth>().addHearts(-g.GetComponent<BasicHealth>().Hearts); }

		[Fact]
		public void SwarmsCircleTheirBeesAndFallWithThemAndHivesShowTheirHealth()
		{
			Host.Reset();
			var heard = Heard(GameEvent.T.EntityFire, GameEvent.T.EntityDeath);
			var swarms = new List<GameObject>();
			var hives = new List<GameObject>();
			GameObject player = null;
			Host.Build(() =>
			{
				player = Player(0, -100);
				foreach (var common in new[] { false, true })
				{
					var swarm = Make("Swarm", common ? 50 : -50, 100, typeof(EntityCore), typeof(Motor), typeof(BeeSwarmAi));
					Host.Set(swarm.GetComponent<Motor>(), "_speed", 50f);
					var bee = Host.Prefab(common ? "Bee" : "Old bee");
					bee.AddComponent<CircleCollider2D>().radius = 3;
					bee.AddComponent<BasicDamageReceiver>();
					Host.Set(bee.AddComponent<BasicHealth>(), "hearts", 1);
					var ai = common ? (BasicBehaviour)bee.AddComponent<Common.BeeAi>() : bee.AddComponent<BeeAi>();
					Host.Set(Host.Set(Host.Set(ai, "width", 30f), "height", 10f), "rotationSpeed", 2f);
					// Two rings of three bees: the six the swarm counts.
					for (int ring = 0; ring < 2; ring++)
					{
						var spokes = Make("Spokes", 0, 0);
						spokes.transform.SetParent(swarm.transform, false);
						var tracker = common ? (Component)spokes.AddComponent<Common.SpokeTracker>() : spokes.AddComponent<SpokeTracker>();
						Host.Set(Host.Set(tracker, "numberOfBees", 3), "beePrefab", bee);
						if (!common) Host.Set(Host.Set(tracker, "aRadius", 15f), "beeRotation", 0.2f);
						else Host.Set(tracker, "aRadius", 10f);
					}
					swarms.Add(swarm);

					var hive = Make("Hive", common ? 200 : -200, 0, typeof(Animator), typeof(BasicHealth));
					Host.Set(hive.GetComponent<BasicHealth>(), "hearts", 4);
					Host.Set(hive.GetComponent<BasicHealth>(), "heartsMax", 4);
					if (common) hive.AddComponent<Common.BeehiveAi>();
					else hive.AddComponent<BeehiveAi>().items = new List<GameObject> { Host.Prefab("Honey") };
					hives.Add(hive);
				}
			});
			Host.Step(3);
			Assert.Equal(2, heard.Count(h => h == "EntityFire:entrance"));
			foreach (var swarm in swarms)
			{
				var rings = swarm.transform.Cast<Transform>().ToList();
				var bees = rings.SelectMany(r => r.Cast<Transform>()).ToList();
				Assert.Equal(6, bees.Count);
				var before = bees.Select(b => b.localPosition).ToList();
				var far = Vector3.Distance(player.transform.position, swarm.transform.position);
				Host.Step(5);
				// Each bee is drawn on its 30 by 10 ellipse, where BeeAi moves it, whatever the
				// trackers' radii.
				Assert.All(bees, b => Assert.Equal(1f, Mathf.Pow(b.localPosition.x / 30, 2) + Mathf.Pow(b.localPosition.y / 10, 2), 3));
				Assert.All(bees.Zip(before), p => Assert.NotEqual(p.Second, p.First.localPosition));
				Assert.Equal(far - 5, Vector3.Distance(player.transform.position, swarm.transform.position), 2);

				// A ring goes with its last bee; the swarm lives while one bee does. A bee killed twice
				// in one step (both sides of a contact) counts once.
				foreach (var bee in bees.Take(5).Append(bees[0])) Kill(bee.gameObject);
				Host.Step(2);
				Assert.False(rings[0]);
				Assert.True(swarm && rings[1]);
				// A shot set where the last bee is drawn hits it.
				var shot = Make("Shot", 0, 0, typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(BasicDamageDealer));
				shot.GetComponent<CircleCollider2D>().radius = 3;
				shot.transform.position = bees[5].position;
				Host.Step(2);
				Assert.False(swarm);
			}
			Assert.Equal(12, heard.Count(h => h == "EntityDeath:Bee"));

			// Damaged at three quarters of the hearts, Critical at a quarter; the global hive drops its items.
			foreach (var hive in hives)
			{
				var health = hive.GetComponent<BasicHealth>();
				var anim = hive.GetComponent<Animator>();
				health.addHearts(-1);
				Host.Step(1);
				Assert.True(anim.GetBool("Damaged") && !anim.GetBool("Critical"));
				health.addHearts(-2);
				Host.Step(1);
				Assert.True(anim.GetBool("Critical"));
				health.addHearts(-1);
				Host.Step(1);
			}
			Assert.Single(Named("Honey(Clone)"));
			Assert.Empty(Host.Exceptions);
		}

		static Vector3 At(Component c) { return c.transform.position; }
		static Vector3 At(GameObject g) { return g.transform.position; }

		[Fact]
		public void FliesFlyTheirLegsAndFireAtThePlayerAndMosquitoesCharge()
		{
			Host.Reset();
			var heard = Heard(GameEvent.T.EntityFire);
			var flies = new List<BasicBehaviour>();
			var mosquitoes = new List<BasicBehaviour>();
			GameObject player = null;
			Host.Build(() =>
			{
				player = Player(0, -200);
				var ink = Host.Prefab("Ink");
				foreach (var common in new[] { false, true })
				{
					var fly = common ? (BasicBehaviour)Enemy<Common.BlueBottleFlyAI>(-300, 200, typeof(BasicWeapon))
						: Enemy<BlueBottleFlyAI>(-300, 0, typeof(BasicWeapon));
					Host.Set(Host.Set(fly, "DirectionToMovePoints", new[] { new Vector2(100, 0), new Vector2(0, -100) }), "MoveSpeed", 100f);
					if (!common) Host.Set(fly, "TargetObjectTag", "Player");
					var weapon = fly.GetComponent<BasicWeapon>();
					weapon.Bullet = ink;
					weapon.Speed = 200;
					flies.Add(fly);
					var mosquito = common ? (BasicBehaviour)Enemy<Common.MosquitoAi>(300, 200)
						: Enemy<MosquitoAi>(300, 0);
					Host.Set(Host.Set(Host.Set(mosquito, "delayTimer", 25f), "chargeSpeed", 300f), "autoAim", true);
					if (!common) Host.Set(mosquito, "TargetObjectTag", "Player");
					mosquitoes.Add(mosquito);
				}
			});
			// The first leg: 100 to the right at 100 a second, then a stop to look around and aim.
			Host.RunFor(1.1f);
			foreach (var fly in flies)
			{
				Assert.Equal(-200f, At(fly).x, 3f);
				Assert.True(fly.GetComponent<Animator>().GetBool("lookAround"));
				Assert.Equal(((Vector2)(At(player) - At(fly))).normalized, fly.GetComponent<BasicWeapon>().Direction.normalized);
			}
			// Entering, the mosquitoes go down at 100 a second; after delayTimer steps they stop to prepare.
			Assert.All(mosquitoes, m => Assert.True(m.GetComponent<Animator>().GetBool("PrepCharge")));
			var stop = mosquitoes.Select(At).ToList();
			Assert.Equal(new[] { -50f, 150f }, stop.Select(p => Mathf.Round(p.y)));
			Host.Step(5);
			Assert.Equal(stop, mosquitoes.Select(At));

			// The shooting clip fires the ink at the player; the charge clip sends the mosquitoes at the player.
			foreach (var fly in flies) fly.SendMessage("FireWithSound");
			foreach (var m in mosquitoes) m.SendMessage(m is MosquitoAi ? "StateChange" : "StageChange", m is MosquitoAi ? (object)MosquitoAi.enemyStates.charge : Common.MosquitoAi.enemyStates.charge);
			var chargers = mosquitoes.Cast<Component>().Concat(Named("Ink(Clone)").Select(s => s.transform)).ToList();
			Assert.Equal(4, chargers.Count);
			var far = chargers.Select(c => Vector3.Distance(At(c), At(player))).ToList();
			Host.RunFor(0.5f);
			// Mosquitoes at 300 a second, ink at 200.
			Assert.All(chargers.Zip(far, (c, d) => d - Vector3.Distance(At(c), At(player)) - (c is Transform ? 100 : 150)), d => Assert.InRange(d, -1f, 1f));

			// With no object carrying its tag (Respawn), the global fly keeps its aim and flies on, and
			// the global mosquito's charge clip finds nothing to aim at; a banking charge sets its alignment.
			var old = (MosquitoAi)mosquitoes[0];
			((BlueBottleFlyAI)flies[0]).TargetObjectTag = old.TargetObjectTag = "Respawn";
			old.SendMessage("StateChange", MosquitoAi.enemyStates.charge);
			(old.autoAim, old.isBanking, old.alignment) = (false, true, 0.8f);
			old.SendMessage("StateChange", MosquitoAi.enemyStates.charge);
			Assert.Equal(0.8f, old.GetComponent<Animator>().GetFloat("Alignment"));

			// After the stop, the last leg, then the fly is gone.
			Host.RunFor(4f);
			Assert.False(flies[0] || flies[1]);
			Assert.Equal(new[] { 2, 2, 1, 1, 1 }, new[] { "move", "fire", "entrance", "prepare", "charge" }.Select(m => heard.Count(h => h == "EntityFire:" + m)));

			// A banking mosquito charging its set way turns to its alignment.
			var bank = Enemy<Common.MosquitoAi>(0, 0);
			bank.isBanking = true;
			bank.alignment = 0.8f;
			Host.Step(1);
			bank.SendMessage("StageChange", Common.MosquitoAi.enemyStates.charge);
			Assert.Equal(0.8f, bank.GetComponent<Animator>().GetFloat("Alignment"));
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void VulturesDiveAndBogLightsScarabsAndWormsCloseInOnThePlayer()
		{
			Host.Reset();
			GameObject player = null;
			VultureAi vulture = null;
			BasicBehaviour scarab = null, worm = null;
			var bogs = new List<BasicBehaviour>();
			Host.Build(() =>
			{
				player = Player(0, -200);
				vulture = Enemy<VultureAi>(0, 300);
				vulture.delayTimer = 50;
				vulture.numberDives = 2;
				foreach (var common in new[] { false, true })
				{
					var bog = common ? (BasicBehaviour)Enemy<Common.BogLightAi>(100, 100, typeof(BoxCollider2D), typeof(CircleCollider2D))
						: Enemy<BogLightAi>(-100, 100, typeof(BoxCollider2D), typeof(CircleCollider2D));
					Host.Set(Host.Set(bog, "TargetObjectTag", "Player"), "closeEnoughDistance", 50f);
					bogs.Add(bog);
				}
				scarab = Enemy<ScarabAi>(50, 0);
				worm = Enemy<WormAi>(20, 100);
			});
			Animator Anim(Component c) { return c.GetComponent<Animator>(); }
			int dives = 0, flips = 0;
			bool diving = false, flipping = false;
			for (int i = 1; i <= 250; i++)
			{
				Host.Step();
				if (Anim(vulture).GetBool("Dive") && !diving) dives++;
				if (Anim(vulture).GetBool("PrepDive") && !flipping) flips++;
				diving = Anim(vulture).GetBool("Dive");
				flipping = Anim(vulture).GetBool("PrepDive");
				// Above the player, the worm stops to prepare, then leaps 150 down after 30 steps.
				if (i == 29) Assert.True(Anim(worm).GetBool("Prepare") && !Anim(worm).GetBool("Attack") && At(worm).y > 98);
				if (i == 46) Assert.Equal(-50f, At(worm).y, 5f);
				// The scarab prepares within 150 of the player, chases 60 steps later and attacks 60 after that.
				if (i == 100) Assert.True(Anim(scarab).GetBool("Prepare") && !Anim(scarab).GetBool("Chase"));
				if (i == 160) Assert.True(Anim(scarab).GetBool("Chase") && !Anim(scarab).GetBool("Attack"));
			}
			// It flips and dives numberDives times, then flies on where the last dive sent it.
			Assert.Equal(new[] { 2, 2 }, new[] { flips, dives });
			Assert.True(Anim(scarab).GetBool("Attack"));

			// The bog lights chase the player and attack within 50 of it, with the circle collider.
			foreach (var bog in bogs)
			{
				Assert.InRange(Vector3.Distance(At(bog), At(player)), 45f, 50f);
				Assert.True(Anim(bog).GetBool("Attack") && !Anim(bog).GetBool("Move"));
				Assert.True(bog.GetComponent<CircleCollider2D>().enabled && !bog.GetComponent<BoxCollider2D>().enabled);
			}
			player.transform.position = new Vector3(0, -400);
			Host.RunFor(1f);
			Assert.All(bogs, b => Assert.True(Anim(b).GetBool("Move") && b.GetComponent<BoxCollider2D>().enabled && At(b).y < -200));
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void DollsThrowTheirHeadsTheEvilEyeLasersThePlayerAndTheSkullCharges()
		{
			Host.Reset();
			Host.SetLayerName(8, "Player Character");
			var heard = Heard(GameEvent.T.EntityHealthChange);
			GameObject player = null;
			var dolls = new List<BasicBehaviour>();
			BasicBehaviour eye = null, each = null, skull = null;
			var lit = false;
			Host.Build(() =>
			{
				player = Player(-400, -200);
				player.layer = 8;
				player.GetComponent<BoxCollider2D>().size = new Vector2(40, 40);
				var head = Host.Prefab("Doll head");
				head.AddComponent<Motor>();
				head.AddComponent<DollHead>();
				foreach (var two in new[] { false, true })
				{
					var doll = two ? (BasicBehaviour)Enemy<DollAi2>(200, 600)
						: Enemy<DollAi>(-200, 600);
					Host.Set(doll, "DollHead", head);
					dolls.Add(doll);
				}

				eye = Enemy<EvilEyeAi>(0, 0, typeof(BasicHealth), typeof(BasicDamageReceiver), typeof(BasicDamageDealer));
				Make("Laser", 0, 0, typeof(LineRenderer)).transform.SetParent(eye.transform, false);
				Host.Set(eye, "playingFieldDimensions", new Vector2(800, 600));
				Host.Set(Host.Set(Host.Set(eye, "verticalOffset", 100), "horizontalOffset", 100), "startFromLeft", true);
				var phases = new[] { EvilEyeAi.EnemyStages.movePattern, EvilEyeAi.EnemyStages.death }.Select(stage => new EvilEyeAi.EnemyStagePlusPhaseInfoPair
				{
					enemyStage = stage,
					phaseInfo = new EnemyPhaseInfo { moveSpeed = 200, fireMethod = EnemyPhaseInfo.fireType.fireContinuously, timeBetweenContinuousShots = 0.5f },
				}).ToArray();
				Host.Set(eye, "phasesVersionForInspector", phases);
				// A second eye, from the right, fires at the end of each move.
				each = Enemy<EvilEyeAi>(0, 0, typeof(BasicDamageDealer));
				Make("Laser", 0, 0, typeof(LineRenderer)).transform.SetParent(each.transform, false);
				Host.Set(Host.Set(Host.Set(each, "playingFieldDimensions", new Vector2(800, 600)), "verticalOffset", 100), "horizontalOffset", 100);
				Host.Set(each, "phasesVersionForInspector", phases.Select(p => { p.phaseInfo.fireMethod = EnemyPhaseInfo.fireType.fireEachMove; return p; }).ToArray());

				skull = Enemy<HorseSkullAi>(400, -200, typeof(BasicHealth));
				Host.Set(Host.Set(skull, "TargetObjectTag", "Player"), "dropList", new List<GameObject> { Host.Prefab("Bone") });
			});
			var skull0 = At(skull);
			// The eye starts off the field's left edge and sweeps right; half a second in, its laser finds the player below.
			Host.RunFor(0.4f);
			Assert.Equal(200f, At(eye).y);
			Assert.InRange(At(eye).x, -430f, -410f);
			Assert.True(eye.GetComponent<Animator>().GetBool("MovingRight"));
			Host.RunFor(0.2f);
			Assert.Equal(9, player.GetComponent<BasicHealth>().Hearts);
			Assert.Equal(new[] { "EntityHealthChange:BasicHealth changed, -1" }, heard.Take(1));

			// The skull charges at where the player was; it drops its items where it dies.
			Assert.True(At(skull).x < skull0.x - 50 && Mathf.Abs(At(skull).y - skull0.y) < 1);
			Kill(skull.gameObject);
			Host.Step(1);
			Assert.Equal(At(Named("Bone(Clone)").Single()), At(skull));

			// Each doll walks down, stops and throws its head, which flies 90 steps at the player and 90 back.
			var thrown = new Dictionary<GameObject, Vector3>();
			var nearest = new Dictionary<GameObject, float>();
			for (int i = 0; i < 400; i++)
			{
				Host.Step();
				lit |= At(each).x < 0 && each.GetComponentInChildren<LineRenderer>().enabled;
				foreach (var head in Named("Doll head(Clone)"))
				{
					thrown.TryAdd(head, At(head));
					nearest[head] = Mathf.Min(nearest.GetValueOrDefault(head, float.MaxValue), Vector3.Distance(At(head), At(player)));
				}
			}
			var back = thrown.Where(h => !h.Key).ToList();
			Assert.Equal(2, back.Count);
			Assert.All(back, h => Assert.Equal(Vector3.Distance(h.Value, At(player)) - 540, nearest[h.Key], 10f));
			Assert.All(dolls, d => Assert.True(d.GetComponent<Animator>().GetBool("Attack")));

			// After its six moves, stopping to fire on the way, the eye is off the field's left edge and done;
			// the second eye, its laser lit at the end of its first move, is off the right edge.
			for (int i = 0; i < 5000 && (eye.GetComponent<EvilEyeAi>() != null || each.GetComponent<EvilEyeAi>() != null); i++) Host.Step();
			Assert.Null(eye.GetComponent<EvilEyeAi>());
			Assert.Equal(-600f, At(eye).x, 10f);
			Assert.True(lit);
			Assert.Null(each.GetComponent<EvilEyeAi>());
			Assert.Equal(600f, At(each).x, 10f);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void SpiritsStrafeSpinnersFireAtTheNearPlayerAndSpectresBlink()
		{
			Host.Reset();
			GameObject player = null;
			IceSpiritAi spirit = null;
			IceSpinnerAI spinner = null;
			BasicBehaviour spectre = null, old = null;
			Host.Build(() =>
			{
				Make("Main Camera", 0, 0, typeof(Camera)).tag = "MainCamera";
				player = Player(300, -600);
				spirit = Enemy<IceSpiritAi>(-1024, 0, typeof(SpriteRenderer));
				spirit.movementSpeed = 1000;

				spinner = Make("Ice spinner", 300, -300, typeof(CircleCollider2D), typeof(CircleCollider2D), typeof(Animator), typeof(BurstCircularWeapon), typeof(IceSpinnerAI)).GetComponent<IceSpinnerAI>();
				var circles = spinner.GetComponents<CircleCollider2D>();
				circles[0].radius = 50;
				circles[1].radius = 150;
				foreach (var c in circles) c.isTrigger = true;
				var burst = spinner.GetComponent<BurstCircularWeapon>();
				Host.Set(burst, "rotationAngle", 360f);
				burst.NumberOfBullets = 4;
				burst.Bullet = Host.Prefab("Shard");
				burst.Direction = Vector2.right;
				burst.Speed = 100;
				burst.FireWait = 0.5f;

				spectre = Enemy<Common.SpectreAi>(0, 200, typeof(SpriteRenderer), typeof(BasicWeapon), typeof(CircleCollider2D), typeof(BasicHealth));
				Host.Set(Host.Set(spectre, "invisible", new Color(1, 1, 1, 0)), "visible", Color.white);
				old = Enemy<SpectreAi>(-300, 200);
			});
			// The spirit strafes its path to the far side and back, turning at each end; it strafes for 3 s,
			// locks on for 3 s, then charges.
			string Stage() { return ((Delegate)typeof(IceSpiritAi).GetField("updater", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(spirit)).Method.Name; }
			Host.RunFor(1f);
			Assert.True(Mathf.Abs(At(spirit).x) < 1000 && At(spirit).y == 0);
			Assert.Equal("UpdateStrafe", Stage());
			Assert.False(spirit.GetComponent<Animator>().GetBool("turningLeft"));

			// The spectre blinks out: it fades, loses its collider and moves to a random point in view.
			Host.RunFor(0.3f);
			var sprite = spectre.GetComponent<SpriteRenderer>();
			Assert.True(sprite.color.a < 1 && !spectre.GetComponent<CircleCollider2D>().enabled && At(spectre).y < 200);
			Host.RunFor(0.3f);
			Assert.Equal(0f, sprite.color.a);

			// Back in view, the spectre shows again and attacks at the player.
			for (int i = 0; i < 200 && !spectre.GetComponent<CircleCollider2D>().enabled; i++) Host.Step();
			Host.RunFor(0.55f);
			Assert.True(sprite.color.a == 1 && spectre.GetComponent<CircleCollider2D>().enabled);
			Assert.True(spectre.GetComponent<Animator>().GetBool("Attacking"));
			Assert.Equal((Vector2)At(player), spectre.GetComponent<BasicWeapon>().Direction);

			// The spinner is alerted by PlayerZenith in its outer circle and fires its bursts while it is in the inner one.
			player.transform.position = new Vector3(300, -420);
			Host.Step(2);
			Assert.True(spinner.GetComponent<Animator>().GetBool("isAlerted"));
			Assert.Empty(Named("Shard(Clone)"));
			player.transform.position = new Vector3(300, -330);
			// A shot passing through its circles leaves it attacking.
			var shot = Make("Shot", 300, -300, typeof(CircleCollider2D), typeof(Rigidbody2D));
			Host.Step(1);
			shot.transform.position = Vector3.zero;
			Host.RunFor(0.88f);
			var shards = Named("Shard(Clone)");
			Assert.Equal(8, shards.Length);
			Assert.Equal(new[] { 0f, 90f, 180f, 270f }, shards.Take(4).Select(b => Mathf.Round(Vector2.SignedAngle(Vector2.right, b.GetComponent<Rigidbody2D>().velocity) + 360) % 360));
			Assert.True(spirit.GetComponent<Animator>().GetBool("turningLeft"));
			player.transform.position = new Vector3(300, -600);
			Host.RunFor(1f);
			Assert.False(spinner.GetComponent<Animator>().GetBool("isAlerted"));
			Assert.Equal(8, Named("Shard(Clone)").Length);

			Assert.True(spirit.GetComponent<Animator>().GetBool("turningRight"));

			// The older spectre moves when Space is let go.
			Play.Tap(KeyCode.Space, 1);
			Host.Step(2);
			Assert.NotEqual(new Vector3(-300, 200), At(old));
			Assert.Equal("UpdateLockOn", Stage());
			Host.RunFor(0.6f);
			Assert.Equal("UpdateCharge", Stage());
			Assert.Empty(Host.Exceptions);
		}

		/// <summary>A behaviour with a method taking its arguments as strings, as parseMessage hands them on.</summary>
		public class Relay : BasicBehaviour
		{
			public string said;
			public void say(string a, string b) { said = a + " " + b; }
		}

		internal static string Logged(Action act)
		{
			var log = new System.IO.StringWriter();
			var was = Console.Out;
			Console.SetOut(log);
			try { act(); }
			finally { Console.SetOut(was); }
			return log.ToString();
		}

		[Fact]
		public void ExampleEnemiesFireOnTheirScheduleAndSenseThePlayer()
		{
			Host.Reset();
			GameObject player = null;
			IceSpinnerAITest ice = null;
			MovingSpinnerAITest moving = null;
			Host.Build(() =>
			{
				player = Player(0, -500);
				var hive = Make("Evil hive", 0, 0, typeof(BasicWeapon), typeof(EvilHiveTest)).GetComponent<EvilHiveTest>();
				var rifle = hive.GetComponent<BasicWeapon>();
				rifle.Bullet = Host.Prefab("Sting");
				rifle.Speed = 100;
				rifle.FireWait = 0.5f;
				hive.bulletSpeedUp = 50;

				ice = Make("Ice spinner", 300, 0, typeof(Animator), typeof(CircleCollider2D), typeof(CircleCollider2D), typeof(SpinnerSensor), typeof(BasicWeapon), typeof(BasicWeaponManager), typeof(IceSpinnerAITest)).GetComponent<IceSpinnerAITest>();
				ice.calibration = 0;
				ice.GetComponent<BasicWeapon>().Bullet = Host.Prefab("Flake");
				foreach (var c in ice.GetComponents<CircleCollider2D>()) { c.isTrigger = true; c.radius = 100; }
				ice.GetComponents<CircleCollider2D>()[1].radius = 200;

				moving = Enemy<MovingSpinnerAITest>(-300, 0, typeof(BasicWeapon), typeof(BasicWeaponManager));
				moving.GetComponent<BasicWeapon>().Bullet = Host.Prefab("Spark");
				moving.positions = new List<Vector2> { new Vector2(0, 100), new Vector2(100, 0) };
			});
			// The moving spinner patrols its points in turn, from where it started, and fires every quarter second.
			var nearest = new[] { float.MaxValue, float.MaxValue };
			for (int i = 0; i < 100; i++)
			{
				Host.Step();
				nearest[0] = Mathf.Min(nearest[0], Vector3.Distance(At(moving), new Vector3(-300, 100)));
				nearest[1] = Mathf.Min(nearest[1], Vector3.Distance(At(moving), new Vector3(-200, 0)));
			}
			Assert.All(nearest, d => Assert.InRange(d, 0f, 10f));
			Assert.Equal(7, Named("Spark(Clone)").Length);

			// The hive fires at the player each time its rifle is ready, its stings speeding up on the way.
			var stings = Named("Sting(Clone)");
			Assert.Equal(4, stings.Length);
			Assert.All(stings, b => Assert.True(b.GetComponent<Rigidbody2D>().velocity.y < -100 && b.GetComponent<Rigidbody2D>().velocity.x == 0));

			// The ice spinner fires on its schedule until, after 100 frames, it takes every shot off it.
			Host.Step(1);
			var flakes = Named("Flake(Clone)").Length;
			Assert.InRange(flakes, 80, 100);
			Host.RunFor(0.8f);
			Assert.Equal(flakes, Named("Flake(Clone)").Length);

			// Its sensor counts the circles the player is in and calls sensorChange with the count.
			player.transform.position = new Vector3(300, -150);
			Host.Step(2);
			Assert.True(ice.GetComponent<Animator>().GetBool("isAttacking"));
			player.transform.position = new Vector3(300, -500);
			Host.Step(2);
			Assert.False(ice.GetComponent<Animator>().GetBool("isAttacking"));

			// An event's message "name:arg:arg" calls that method with the strings.
			var relay = Make("Relay", 0, 0).AddComponent<Relay>();
			relay.gameObject.GetEntityCore().Register(GameEvent.T.EntityFire, relay.parseEvent);
			relay.gameObject.GetEntityCore().OnEvent(this, new GameEvent(GameEvent.T.EntityFire, "say:hello:world"));
			Assert.Equal("hello world", relay.said);
			var log = Logged(() => { relay.parseMessage("say:hi"); relay.parseMessage("shout:hi"); ice.parseMessage("sensorChange:1"); });
			Assert.Equal(new[] { "Warning: BasicBehaviour: the parameters array has the wrong number of arguments", "BasicBehaviour: shout not implemented in class",
				"Warning: BasicBehaviour: the parameters array does not match the function signature" }, log.Trim().Split(Environment.NewLine));
			Assert.Equal("hello world", relay.said);

			// A callback that takes itself off the schedule while it runs leaves the others on it.
			var calls = new List<string>();
			Action once = null;
			once = () => { calls.Add("once"); relay.descheduleCallback(once); };
			relay.scheduleCallback(once, 0.1f, true);
			relay.scheduleCallback(() => calls.Add("later"), 0.2f);
			Host.RunFor(0.5f);
			Assert.Equal(new[] { "once", "later" }, calls);

			// With the player gone the hive holds its fire.
			Object.Destroy(player);
			var fired = Named("Sting(Clone)");
			Host.RunFor(1f);
			Assert.Empty(Named("Sting(Clone)").Except(fired));
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void TweenSamplesPlayTheirSequencesAndSampleInfoShowsItsPanel()
		{
			Host.Reset();
			Transform a = null, b = null, target = null, sample = null;
			Host.Build(() =>
			{
				var basics = Make("Basics", 0, 0).AddComponent<Basics>();
				basics.cubeA = a = Make("Cube A", 1, 1).transform;
				basics.cubeB = b = Make("Cube B", 5, 0).transform;
				Make("Sequences", 0, 0).AddComponent<Sequences>().target = target = Make("Target", 0, 0).transform;
				sample = Make("Sample", 0, 0, typeof(SampleTweenSequence)).transform;
				Make("Info", 0, 0, typeof(SampleInfo));
			});
			void Near(float x, float y, Transform t) { Assert.Equal(x, t.position.x, 0.01f); Assert.Equal(y, t.position.y, 0.01f); }
			// Each sample on the whole seconds (its moves ease out: halfway in time is three quarters of the way).
			var seconds = new List<Action>
			{
				() => { Near(-1, 3, a); Near(3, 2, b); Near(3, 2, target); Near(100, 100, sample); Assert.Equal(0f, Quaternion.Angle(Quaternion.Euler(0, 135, 0), target.rotation), 1f); },
				() => { Near(1, 1, a); Near(5, 0, b); Near(4, 2, target); Assert.Equal(0.2f, target.localScale.y, 0.01f); Near(-50, 100, sample); },
				() => { Near(3, 2, target); Assert.Equal(1f, target.localScale.y, 0.01f); Near(-100, 100, sample); },
				() => { Near(0, 0, target); Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, target.rotation), 1f); Near(100, 100, sample); },
				() => Near(-50, 100, sample),
				() => Near(-100, 100, sample),
			};
			foreach (var check in seconds)
			{
				Host.RunFor(1f);
				check();
			}
			// Yoyo loops without end for Basics; four for Sequences, which ends where it began; two for the sample.
			Host.RunFor(2f);
			Near(0, 0, target);
			Near(-100, 100, sample);
			Near(1, 1, a);
			// SampleInfo lays out its two lines and the documentation link each frame.
			Assert.Equal(new[] { "iTween can spin,", "iTween works with", "http://itween.pixelplacement.com" }, Host.GUI.Select(t => string.Join(" ", t.Split(' ').Take(3))));
			Assert.Empty(Host.Exceptions);
		}
	}
}
