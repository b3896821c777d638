using System;
using System.Collections.Generic;
using System.Linq;
using TELRATEC.APB.Game;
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
			GameObject basic = null, two = null, legacy = null, front = null, grid = null, particles = null, timer = null;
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
				boom.particle = grid = Host.Prefab("Spark");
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

		internal static GameObject Player(float x, float y, int hearts = 10)
		{
			var player = Make("PlayerZenith", x, y, typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(BasicHealth), typeof(BasicDamageReceiver), typeof(BasicDamageDealer));
			player.tag = "Player";
			Host.Set(player.GetComponent<BasicHealth>(), "hearts", hearts);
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
					bee.AddComponent<BasicHealth>();
					var ai = common ? (BasicBehaviour)bee.AddComponent<TELRATEC.APB.Game.Behaviour.Enemy.Common.BeeAi>() : bee.AddComponent<BeeAi>();
					Host.Set(Host.Set(Host.Set(ai, "width", 30f), "height", 10f), "rotationSpeed", 2f);
					// Two rings of three bees: the six the swarm counts.
					for (int ring = 0; ring < 2; ring++)
					{
						var spokes = Make("Spokes", 0, 0);
						spokes.transform.SetParent(swarm.transform, false);
						var tracker = common ? (Component)spokes.AddComponent<TELRATEC.APB.Game.Behaviour.Enemy.Common.SpokeTracker>() : spokes.AddComponent<SpokeTracker>();
						Host.Set(Host.Set(tracker, "numberOfBees", 3), "beePrefab", bee);
					}
					swarms.Add(swarm);

					var hive = Make("Hive", common ? 200 : -200, 0, typeof(Animator), typeof(BasicHealth));
					Host.Set(hive.GetComponent<BasicHealth>(), "hearts", 4);
					Host.Set(hive.GetComponent<BasicHealth>(), "heartsMax", 4);
					if (common) hive.AddComponent<TELRATEC.APB.Game.Behaviour.Enemy.Common.BeehiveAi>();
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
				// Each bee stays on its 30 by 10 ellipse around the swarm, moving along it.
				Assert.All(bees, b => Assert.Equal(1f, Mathf.Pow(b.localPosition.x / 30, 2) + Mathf.Pow(b.localPosition.y / 10, 2), 3));
				Assert.All(bees.Zip(before), p => Assert.NotEqual(p.Second, p.First.localPosition));
				Assert.Equal(far - 5, Vector3.Distance(player.transform.position, swarm.transform.position), 2);

				// A ring goes with its last bee; the swarm lives while one bee does.
				foreach (var bee in bees.Take(5)) Kill(bee.gameObject);
				Host.Step(2);
				Assert.False(rings[0]);
				Assert.True(swarm && rings[1]);
				Kill(bees[5].gameObject);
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
	}
}
