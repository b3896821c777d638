#pragma warning disable 612, 618
using System.Collections.Generic;
using System.Linq;
using APBLegacyPrototype;
using TELRATEC.APB.Game;
using TELRATEC.APB.Game.Legacy;
using TELRATEC.APB.Game.Prototype;
using UnityEngine;
using Xunit;

namespace APB.Tests
{
	/// <summary>The older scripts (global, APBLegacyPrototype, Game.Legacy, Game.Prototype) wired by messages and names.</summary>
	public class LegacyTests
	{
		/// <summary>
		/// Enumerating a transform yields only its direct children.
		/// </summary>
		static int Shown(string bar) { return GameObject.Find(bar).transform.Cast<Transform>().Count(t => t.gameObject.activeSelf); }

		/// <summary>
		/// Object here is UnityEngine.Object, since System is not imported.
		/// </summary>
		static int Count(string name) { return Object.FindObjectsOfType<Transform>().Count(t => t.name == name); }

		/// <summary>An object at (x, y) with a trigger box and the given components.</summary>
		static GameObject Box(string name, float x, float y, params System.Type[] components)
		{
			var g = new GameObject(name);
			g.transform.position = new Vector3(x, y);
			g.AddComponent<BoxCollider2D>().isTrigger = true;
			foreach (var t in components) g.AddComponent(t);
			return g;
		}

		static life Life(string name, float x, float y, int health, int damage = 1)
		{
			// The Rigidbody2D lets the trigger boxes report contacts to the life.
			var l = Box(name, x, y, typeof(Rigidbody2D), typeof(life)).GetComponent<life>();
			l.health = health;
			l.damage = damage;
			return l;
		}

		[Fact]
		public void LegacyLevelShowsHitsHeartsDeathsAndPickups()
		{
			// The start's own input: X held under the hive, whose 3 hearts three shots bring down.
			APB.Example.Program.Run("scene LegacyLevel\n0.3 X down\n1.6 X up\n5.6 end");
			Assert.Equal("LegacyLevel", Play.Scene);
			var zenith = GameObject.Find("Zenith").GetComponent<life>();
			// Zenith ends up parented under Train, and the hive has been brought down.
			Assert.Equal("Train", zenith.transform.parent.name);
			Assert.False(GameObject.Find("Hive"));

			// Health +1, acid -1, bee -1 (the second bee glances); the last bee takes its swarm along.
			Assert.Equal(3, zenith.health);
			Assert.Equal(3, Shown("Hearts"));
			Assert.Equal(2, Shown("Bombs"));
			foreach (var gone in new[] { "Swarm", "Popper", "Health", "Bomb", "Magic" }) Assert.False(GameObject.Find(gone));
			// At the end the level's Animator runs at speed 1.
			Assert.Equal(1f, GameObject.Find("Level").GetComponent<Animator>().speed);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void LifeSumsOneStepsContactsAndGlancesWithinCooldownOrWhenInvulnerable()
		{
			Host.Reset();
			life target = null, a = null, b = null;
			Host.Build(() =>
			{
				// Target has 6 health and immunity for 10 steps; A deals 1 and B deals 2, each
				// with 9 health and a 20-step cooldown.
				target = Life("Target", 0, 0, 6);
				target.cooldown = 10;
				a = Life("A", 5, 0, 9, 1);
				b = Life("B", -5, 0, 9, 2);
				a.cooldown = b.cooldown = 20;
			});
			var calls = new List<string>();
			target.onHitCallbackRegister(l => calls.Add("hit " + l.health));
			target.onGlanceCallbackRegister(l => calls.Add("glance " + l.health));
			target.onDeathCallbackRegister(l => calls.Add("death " + l.name));
			// A new life is immune for its cooldown too.
			Host.Step(22);

			// Both attackers arrive in one step: one hit of 1 + 2, applied at the next step (A takes
			// the target's 1 and B's 2 the same way).
			a.transform.position = b.transform.position = Vector3.zero;
			Host.Step(2);
			// 6 - (1 + 2) = 3, reported as a single hit.
			Assert.Equal(new[] { "hit 3" }, calls);
			Assert.Equal(6, a.health);
			// Staying in contact within the cooldown only glances; past it the next hit lands and
			// the target dies, renamed, before it is destroyed.
			Host.Step(10);
			// Each of the 10 steps still in contact within the cooldown glances once, leaving
			// health at 3.
			Assert.Equal(new[] { "hit 3" }.Concat(Enumerable.Repeat("glance 3", 10)), calls);
			Host.Step(1);
			// On the eleventh step 3 - 3 = 0, and the death callback sees the renamed TargetDying.
			Assert.Equal(new[] { "hit 0", "death TargetDying" }, calls.Skip(11));
			Assert.False(target);

			var shield = Life("Shield", 5, 5, 2);
			// noDamage(true) makes every contact a glance.
			shield.noDamage(true);
			shield.onGlanceCallbackRegister(l => calls.Add("shield glance"));
			Host.Step(12);
			a.transform.position = shield.transform.position;
			Host.Step(2);
			// A's damage reached the shield only as a glance: health stays 2 and its glance
			// callback ran.
			Assert.Equal(2, shield.health);
			Assert.Equal("shield glance", calls.Last());
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void HiveBoardsItsSwarmAndTheBeehiveShowsItsHitsAndOutlivesADyingSpoke()
		{
			Host.Reset();
			GameObject player = null, swarm = null, nest = null, spoke = null, bees = null, drones = null;
			life shot = null, guard = null;
			Host.Build(() =>
			{
				new GameObject("Train") { tag = "Train" };
				// The object named Player is renamed Zenith and moved under Train.
				player = Box("Player", 0, -3, typeof(player));
				var hive = new GameObject("Hive", typeof(Rigidbody2D), typeof(hive));
				swarm = new GameObject("Swarm", typeof(Rigidbody2D), typeof(swarm));
				swarm.transform.position = new Vector3(3, 1);
				swarm.transform.SetParent(hive.transform);
				Host.Set(swarm.GetComponent<swarm>(), "targetName", "Zenith");
				// The swarm targets whatever is named Zenith and waits 5 steps before moving.
				Host.Set(swarm.GetComponent<swarm>(), "wait", 5);

				var nestLife = Life("Nest", 0, 3, 2);
				// The nest has 2 health and a 5-step cooldown between hits.
				nestLife.cooldown = 5;
				nest = nestLife.gameObject;
				nest.AddComponent<Animator>();
				nest.AddComponent<beehive>();
				var sparks = Host.Prefab("Sparks");
				nest.AddComponent<particleTrigger>().onHitList.Add(sparks);
				spoke = new GameObject("Spoke", typeof(spoke));
				spoke.transform.SetParent(nest.transform);
				bees = new GameObject("Bees");
				bees.transform.position = new Vector3(-1.5f, 2);
				bees.transform.SetParent(nest.transform);
				drones = new GameObject("Drones");
				drones.transform.SetParent(nest.transform);
				guard = Life("Guard", 3, 3, 1);
				guard.transform.SetParent(spoke.transform);
				shot = Life("Shot", 0, -10, 9);
				shot.cooldown = 0;
			});
			Assert.Equal("Zenith", player.name);
			Assert.Equal("Train", player.transform.parent.name);
			// The hive hands its swarm to Train.
			Assert.Equal("Train", swarm.transform.parent.name);

			// The swarm waits its 5 frames, then heads for Zenith at its speed.
			Host.Step(4);
			Assert.Equal(Vector2.zero, swarm.GetComponent<Rigidbody2D>().velocity);
			Host.Step(2);
			// From (3, 1) to Zenith at (0, -3) is (-3, -4), length 5, so the unit direction (-0.6,
			// -0.8) is the velocity.
			Assert.Equal(new Vector2(-0.6f, -0.8f), swarm.GetComponent<Rigidbody2D>().velocity);

			shot.transform.position = nest.transform.position;
			Host.Step(3);
			// One hit of 1 leaves 1 of 2 health, so HealthPercent is 0.5.
			Assert.Equal(0.5f, nest.GetComponent<Animator>().GetFloat("HealthPercent"));
			// The beehive and the particle trigger each register the nest, so one hit sparks twice.
			Assert.Equal(2, Count("Sparks(Clone)"));

			// A dying guard takes its spoke along; the nest still has a child.
			shot.transform.position = guard.transform.position;
			Host.Step(3);
			Assert.False(spoke);
			Assert.True(nest);

			shot.transform.position = nest.transform.position;
			// Six steps outlast the nest's 5-step cooldown, so the second hit lands and kills it.
			Host.Step(6);
			Assert.False(nest);
			// The beehive lets all its bees go as it dies, where they were.
			Assert.True(bees && drones);
			Assert.Equal(new Vector3(-1.5f, 2), bees.transform.position);

			// With Zenith gone the swarm stops.
			Object.Destroy(player);
			Host.Step(2);
			Assert.Equal(Vector2.zero, swarm.GetComponent<Rigidbody2D>().velocity);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void PickupsReachTheLifeAndTheWeaponUpToTheirLimitsAndTheHudFollows()
		{
			Host.Reset();
			life zenith = null;
			var pickups = new List<GameObject>();
			Host.Build(() =>
			{
				var flare = Host.Prefab("Flare");
				zenith = Life("Zenith", 0, 0, 4);
				// Health starts at 4 with a limit of 5, bombs at 2 with a limit of 3, so one
				// pickup of each fills its count.
				zenith.healthLimit = 5;
				zenith.healthUpFlare = flare;
				var gun = zenith.gameObject.AddComponent<weapon>();
				gun.bombUpFlare = flare;
				gun.bombCount = 2;
				gun.bombLimit = 3;
				var icons = new Dictionary<string, List<GameObject>>();
				foreach (var bar in new[] { "Hearts", "Bombs" })
				{
					var ui = new GameObject(bar);
					icons[bar] = Enumerable.Range(0, 5).Select(i => new GameObject(bar + i)).ToList();
					icons[bar].ForEach(icon => icon.transform.SetParent(ui.transform));
				}
				GameObject.Find("Hearts").AddComponent<heartsUI>().heartAmmo = icons["Hearts"];
				GameObject.Find("Bombs").AddComponent<bombsUI>().bombAmmo = icons["Bombs"];
				// Two pickups of each kind plus a Magic one: every second pickup of a kind meets a
				// full count.
				foreach (var tag in new[] { "Health", "Health", "Bomb", "Bomb", "Magic" })
				{
					var item = Box(tag, 9, 9, typeof(powerUp));
					item.tag = tag;
					pickups.Add(item);
				}
			});
			// What the hearts' animation clip calls: the life sends its health at once.
			GameObject.Find("Hearts").GetComponent<heartsUI>().RegisterLifeTrack();
			// The life sends its current 4 health as soon as the HUD registers.
			Assert.Equal(4, Shown("Hearts"));

			foreach (var item in pickups)
			{
				item.transform.position = Vector3.zero;
				Host.Step(2);
				Assert.False(item);
			}
			// Only the first Health and the first Bomb raised a count; the second of each and the
			// Magic pickup were collected without effect, so two flares.
			Assert.Equal(5, zenith.health);
			Assert.Equal(5, Shown("Hearts"));
			Assert.Equal(3, Shown("Bombs"));
			// One flare for each pickup that raised a count.
			Assert.Equal(2, Count("Flare(Clone)"));
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void PoppersFireInTheirFourModesAndAnEmptyOneTellsItsLevel()
		{
			Host.Reset();
			Animator scroll = null;
			Host.Build(() =>
			{
				var level = new GameObject("Level", typeof(Animator), typeof(LevelTriggerScript));
				scroll = level.GetComponent<Animator>();
				level.GetComponent<LevelTriggerScript>().animationController = scroll;
				var magazine = new List<GameObject> { Host.Prefab("A"), Host.Prefab("B") };
				// Each pair is (unlimitedAmmo, fireEverything).
				var modes = new[] { (false, false), (false, true), (true, false), (true, true) };
				for (int i = 0; i < modes.Length; i++)
				{
					var pop = new GameObject("Popper" + i).AddComponent<popper>();
					pop.transform.position = new Vector3(i, 0);
					pop.transform.SetParent(level.transform);
					pop.magazine = magazine;
					pop.cooldown = 2;
					(pop.unlimitedAmmo, pop.fireEverything) = modes[i];
					// Only Popper0 announces its death to the level.
					pop.broadcastDeath = i == 0;
				}
			});
			// The level's scroll is stopped, so a restored speed of 1 shows a broadcast reached
			// it.
			scroll.speed = 0;

			// A popper with an empty magazine goes at once, telling its parent once.
			var empty = new GameObject("Empty popper").AddComponent<popper>();
			empty.broadcastDeath = true;
			// Its parent is Hold, not the level, so its broadcast leaves the level's scroll alone.
			empty.transform.SetParent(new GameObject("Hold").transform);

			// More than 2 frames after Start: a shot each, then a second one. Two physics steps a
			// frame, the emptied limited popper also tells its level once.
			var log = EnemyTests.Logged(() => Host.Step(4));
			Assert.Equal(0f, scroll.speed);
			Time.timeScale = 2;
			log += EnemyTests.Logged(() => Host.Step(3));
			// Two broadcasts in all: the empty popper's and Popper0's once its magazine ran dry.
			Assert.Equal(2, log.Split('\n').Count(l => l.Trim() == "BroadCast!"));
			var shots = Enumerable.Range(0, 4).Select(i => string.Concat(Object.FindObjectsOfType<Transform>()
				.Where(t => t.name.EndsWith("(Clone)") && t.position.x == i).Select(t => t.name[0]))).ToArray();
			// Limited: one each shot; all at once; non-stop cycling; the whole magazine each shot.
			Assert.Equal(new[] { "AB", "AB", "AB", "ABAB" }, shots);
			// Both limited poppers are gone once their ammunition ran out; the unlimited cycling
			// Popper2 remains.
			Assert.False(GameObject.Find("Popper0"));
			Assert.False(GameObject.Find("Popper1"));
			Assert.True(GameObject.Find("Popper2"));
			Assert.Equal(1f, scroll.speed);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void BulletsAndTimersCountFixedStepsAndLeaveTheirObituaries()
		{
			Host.Reset();
			GameObject shot = null, timed = null, spark = null;
			Host.Build(() =>
			{
				var obituary = Host.Prefab("Smoke");
				shot = new GameObject("Shot", typeof(Rigidbody2D), typeof(bullet), typeof(deathAnim));
				shot.GetComponent<bullet>().TTL = 3;
				timed = new GameObject("Timed", typeof(TTL), typeof(deathAnim));
				timed.GetComponent<TTL>().timer = 3;
				timed.GetComponent<TTL>().sendOnDeath = true;
				spark = new GameObject("Spark", typeof(sparks));
				spark.GetComponent<sparks>().timer = 3;
				shot.GetComponent<deathAnim>().Obituaries.Add(obituary);
				timed.GetComponent<deathAnim>().Obituaries.Add(obituary);
			});
			Host.Step(2);
			// The bullet moves 0.04 per fixed step, so two steps take it to y 0.08.
			Assert.Equal(0.08f, shot.transform.position.y, 4);
			Host.Step(1);
			// With a TTL of 3 the bullet is gone after the third step, leaving one obituary.
			Assert.False(shot);
			Assert.True(timed);
			Assert.Equal(1, Count("Smoke(Clone)"));
			Host.Step(1);
			Assert.False(timed);
			Assert.False(spark);
			// The timer and the sparks, both set to 3, are gone one step later, and the timer has
			// left the second obituary.
			Assert.Equal(2, Count("Smoke(Clone)"));
		}

		[Fact]
		public void FlyTrackAndFlyAnswerEachOthersClipEvents()
		{
			Host.Reset();
			GameObject track = null, fly = null;
			Host.Build(() =>
			{
				track = new GameObject("Track", typeof(Animator), typeof(flytrack));
				fly = new GameObject("Fly", typeof(Animator), typeof(fly));
				fly.transform.SetParent(track.transform);
				fly.GetComponent<fly>().bullet = Host.Prefab("Acid");
			});
			Host.Step(1);
			// On its first step the fly sets its Right parameter.
			Assert.True(fly.GetComponent<Animator>().GetBool("Right"));
			// The track's clip pauses its first fly; the fly's clip fires and reports back.
			track.SendMessage("fireTrigger");
			Assert.True(fly.GetComponent<Animator>().GetBool("Stop"));
			fly.SendMessage("Fire");
			Assert.Equal(1, Count("Acid(Clone)"));
			Assert.True(track.GetComponent<Animator>().GetBool("fireDone"));
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void MosquitoAndAcidAimAtZenith()
		{
			Host.Reset();
			GameObject zenith = null, acid = null;
			mosqA mosquito = null, banker = null;
			Host.Build(() =>
			{
				new GameObject("Train") { tag = "Train" };
				zenith = new GameObject("Zenith");
				zenith.transform.position = new Vector3(0, -4);
				mosquito = new GameObject("Mosquito", typeof(Rigidbody2D), typeof(Animator), typeof(mosqA)).GetComponent<mosqA>();
				mosquito.transform.position = new Vector3(2, 4);
				mosquito.flySpeedHorizontal = -1;
				banker = new GameObject("Banker", typeof(Rigidbody2D), typeof(Animator), typeof(mosqA)).GetComponent<mosqA>();
				banker.flySpeedHorizontal = 1;
				banker.bankingBehaviour = true;
				acid = Host.Prefab("Acid");
				acid.AddComponent<Rigidbody2D>();
				acid.AddComponent<acidbullet>();
			});
			Host.Step(2);
			// Horizontal speed -1 with a vertical speed of -2 gives (-1, -2).
			Assert.Equal(new Vector2(-1, -2), mosquito.GetComponent<Rigidbody2D>().velocity);
			Assert.Equal(1.07f, banker.GetComponent<Rigidbody2D>().velocity.x, 4);

			// At chargeTimer steps it stops to prepare; its clip then starts the charge.
			Host.Step(8);
			Assert.Equal(Vector2.zero, mosquito.GetComponent<Rigidbody2D>().velocity);
			Assert.True(mosquito.GetComponent<Animator>().GetBool("PrepCharge"));
			var from = mosquito.transform.position;
			mosquito.SendMessage("charge");
			Host.Step(1);
			// The charge descends at 5 toward Zenith at y -4, taking (from.y + 4) / 5 s, so the x
			// speed is chosen to cover -from.x in that time and reach x 0.
			Assert.Equal(new Vector2(from.x / ((from.y + 4) / 5) * -1, -5), mosquito.GetComponent<Rigidbody2D>().velocity);

			var shot = (GameObject)Object.Instantiate(acid, new Vector3(3, 0), Quaternion.identity);
			Host.Step(1);
			Assert.Equal("Train", shot.transform.parent.name);
			// From (3, 0) to Zenith at (0, -4) is (-3, -4), length 5; at speed 4 that is (-2.4,
			// -3.2).
			Assert.Equal(new Vector2(-2.4f, -3.2f), shot.GetComponent<Rigidbody2D>().velocity);
			zenith.name = "Gone";
			shot = (GameObject)Object.Instantiate(acid);
			Host.Step(1);
			// With nothing named Zenith the acid flies at (0, 4) instead.
			Assert.Equal(new Vector2(0, 4), shot.GetComponent<Rigidbody2D>().velocity);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void HealthOldTakesMessagesAndHurtsOnItsChosenContactAndScoresItsDeath()
		{
			Host.Reset();
			HealthOld a = null, b = null;
			Host.Build(() =>
			{
				a = Box("A", 0, 0, typeof(HealthOld)).GetComponent<HealthOld>();
				b = Box("B", 5, 0, typeof(HealthOld), typeof(ScoreOnDeath)).GetComponent<HealthOld>();
				b.GetComponent<Score>().scoreValue = 100;
				a.triggerBehavior = b.triggerBehavior = HealthOld.collisionBehavior.Exit;
			});
			var log = new List<string>();
			foreach (var type in new[] { GameEvent.T.EntityHit, GameEvent.T.EntityGlance, GameEvent.T.EntityHealthChange, GameEvent.T.EntityDeath, GameEvent.T.UIScoreUpdate })
				GameCore.Instance.Register(type, (source, e) => log.Add((((Component)source).name + " " + e.EventType + " " + e.Message).Replace(" No Event Message provided", "")));
			a.SendMessage("parseMessage", "SetDamage:2");
			a.SendMessage("parseMessage", "SetHeart:5");
			a.SendMessage("parseMessage", "SetResistTag:Spike");
			// SetDamage and SetResistTag change values silently; only SetHeart raises a health
			// change.
			Assert.Equal(new[] { "A EntityHealthChange Health:5" }, log);
			Assert.Equal(2, a.getDamage());
			Assert.Equal("Spike", a.getResistTag());

			// Triggers hurt on exit here: entering and staying do nothing.
			Host.Step(3);
			log.Clear();
			b.transform.position = Vector3.zero;
			Host.Step(3);
			// With Exit behaviour, entering and staying in contact changed nothing.
			Assert.Empty(log);
			b.transform.position = new Vector3(5, 0);
			Host.Step(2);
			// On separating, A takes 1 and drops from 5 to 4, while B drops to 0, scores its 100
			// and dies.
			Assert.Equal(new[] { "A EntityHit", "A EntityHealthChange Health:4", "B EntityHealthChange Health:0", "B UIScoreUpdate 100", "B EntityDeath" }, log);
			Assert.False(b);

			// A dealer wearing the resisted tag only glances.
			var spike = Box("Spike", 0, 0, typeof(HealthOld)).GetComponent<HealthOld>();
			spike.tag = "Spike";
			spike.triggerBehavior = HealthOld.collisionBehavior.Enter;
			log.Clear();
			Host.Step(3);
			Assert.Contains("A EntityGlance", log);
			// The glance leaves A at 4.
			Assert.Equal(4, a.getHeart());
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void PrototypeWeaponsFireThroughApbInputUntilTheirAmmoRunsOut()
		{
			Host.Reset();
			PlayerWeaponManager manager = null;
			Host.Build(() =>
			{
				new GameObject("Input", typeof(APBInput));
				var shot = Host.Prefab("Shot");
				shot.AddComponent<Motor>();
				manager = new GameObject("Gunner").AddComponent<PlayerWeaponManager>();
				foreach (var direction in new[] { Vector2.up, Vector2.right })
				{
					var gun = manager.gameObject.AddComponent<Weapon>();
					gun.bullet = shot;
					gun.speed = 5;
					gun.direction = direction;
					manager.weaponArmory.Add(gun);
				}
				manager.fireNumber = 1;
				manager.cooldownSeconds = 0.1f;
				// One shot per press cycle, 0.1 s apart, with 3 rounds in total.
				manager.ammunitionRemaining = 3;
			});
			// The first press only readies weapon 0; then a shot every cooldown while X is held.
			Host.Press(KeyCode.X);
			Host.RunFor(0.2f);
			Host.Release(KeyCode.X);
			Play.Tap(KeyCode.Escape);
			Host.Press(KeyCode.X);
			Host.RunFor(0.5f);
			var velocities = Object.FindObjectsOfType<Motor>().Select(m => m.GetComponent<Rigidbody2D>().velocity);
			// The 3 rounds end up as two shots up at speed 5 and one to the right, leaving no
			// ammunition.
			Assert.Equal(new[] { Vector2.up * 5, Vector2.up * 5, Vector2.right * 5 }, velocities);
			Assert.Equal(0, manager.ammunitionRemaining);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void FireEventFiresTheActiveWeaponsOncePerPressOfFire1()
		{
			Host.Reset();
			Host.Build(() =>
			{
				var gunner = new GameObject("Gunner");
				gunner.AddComponent<BasicWeapon>().Bullet = Host.Prefab("Shot");
				gunner.AddComponent<BasicWeaponManager>();
				gunner.AddComponent<FireEvent>();
			});
			Host.Step(2);
			// Left Control is Unity's default Fire1 key.
			Host.Press(KeyCode.LeftControl);
			Host.Step(10);
			// Ten steps of holding fire one shot; only a new press fires again.
			Assert.Equal(1, Count("Shot(Clone)"));
			Host.Release(KeyCode.LeftControl);
			Host.Step(1);
			Play.Tap(KeyCode.LeftControl);
			Assert.Equal(2, Count("Shot(Clone)"));
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void BombBlastsForFiveStepsOrUntilItDealsDamage()
		{
			Host.Reset();
			bomb blast = null;
			life enemy = null;
			Host.Build(() =>
			{
				blast = Life("Bomb", 0, 0, 9).gameObject.AddComponent<bomb>();
				// The bomb's collider starts disabled; explode switches it on.
				blast.GetComponent<BoxCollider2D>().enabled = false;
				enemy = Life("Enemy", 5, 0, 9);
			});
			Host.Step(1);
			// explode and the hit handshake are what the bomb's clip and a damage exchange call.
			blast.SendMessage("explode");
			Host.Step(4);
			Assert.True(blast.GetComponent<BoxCollider2D>().enabled);
			Host.Step(1);
			// The collider stays enabled for five steps after explode and is off on the sixth.
			Assert.False(blast.GetComponent<BoxCollider2D>().enabled);

			blast.SendMessage("explode");
			Host.Step(1);
			enemy.SendMessage("ApplyDamageHandshake", blast.GetComponent<life>());
			// The handshake costs the bomb 1 of its 9 health, and its collider is off by the next
			// step, before its five steps are up.
			Assert.Equal(8, blast.GetComponent<life>().health);
			Host.Step(1);
			Assert.False(blast.GetComponent<BoxCollider2D>().enabled);
			Assert.Empty(Host.Exceptions);
		}
	}
}
