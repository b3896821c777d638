using System;
using System.Collections.Generic;
using System.Linq;
using APB.Example;
using TELRATEC.APB.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace APB.Tests
{
	/// <summary>The first level's player, weapons, enemies, score, power-ups and effects.</summary>
	public class CombatTests
	{
		static GameObject Find(string name) { return GameObject.Find(name); }
		static T Get<T>(string name) { return Find(name).GetComponent<T>(); }
		static int Count(string name) { return Object.FindObjectsOfType<Transform>().Count(t => t.name == name); }
		static string Label(string name) { return Get<Text>(name).text; }

		/// <summary>Every event of these types GameCore sees, as "type source message".</summary>
		static List<string> Watch(params GameEvent.T[] types)
		{
			var seen = new List<string>();
			foreach (var type in types)
				GameCore.Instance.Register(type, (s, e) => seen.Add(e.EventType + " " + ((s as Component)?.name ?? s.GetType().Name) + " " + e.Message));
			return seen;
		}

		static void Hold(KeyCode key, float seconds)
		{
			Host.Press(key);
			Host.RunFor(seconds);
			Host.Release(key);
			Host.Step(2);
		}

		static void ShotChange(string type)
		{
			GameCore.Instance.OnEvent(null, new GameEvent(GameEvent.T.EntityShotChange, type));
		}

		/// <summary>A test object built as a scene's are, awake before it is returned.</summary>
		static GameObject Build(string name, Vector3 at, Action<GameObject> fill)
		{
			GameObject g = null;
			Host.Build(() => { g = new GameObject(name); g.transform.position = at; fill(g); });
			return g;
		}

		[Fact]
		public void ArrowsMoveTheShipThroughItsMotorAndItsFollowersKeepUp()
		{
			Play.Start("Level1");
			var ship = Find("Player");
			var body = ship.GetComponent<Rigidbody2D>();
			Host.Press(KeyCode.RightArrow);
			Host.Press(KeyCode.UpArrow);
			Host.RunFor(0.5f);
			// Up moves up (the arrows read inverted and the controller negates them); a diagonal goes faster.
			Assert.Equal(5f * Mathf.Sqrt(2), body.velocity.magnitude, 3);
			Assert.True(body.velocity.x > 0 && body.velocity.y > 0);
			Assert.Equal(1f, ship.GetComponent<Animator>().GetFloat("SpeedHorizontal"));
			Host.Release(KeyCode.RightArrow);
			Host.Release(KeyCode.UpArrow);
			Host.Step(3);
			Assert.Equal(Vector2.zero, body.velocity);
			Assert.InRange(ship.transform.position.x, 2.4f, 2.6f);
			Assert.Equal((Vector2)ship.transform.position - new Vector2(0, 1.5f), (Vector2)Find("Tether").transform.position);

			var motor = Get<Motor>("Enemy 2");
			motor.direction = Vector2.left;
			motor.speed = 2;
			Host.Step(2);
			Assert.Equal(-2f, Get<Animator>("Enemy 2").GetFloat("SpeedHorizontal"));
			motor.speed = 0;
			int arrived = 0;
			motor.MoveTo(new Vector2(-4, 0), 4, 0.2f, true, () => arrived++);
			Host.RunFor(1f);
			Assert.Equal(1, arrived);
			Assert.InRange(Vector2.Distance(motor.transform.position, new Vector2(-4, 0)), 0f, 0.2f);

			var gun = ship.GetComponent<TypeWeapon>();
			ship.GetComponent<BasicHealth>().addHearts(-3);
			Host.Step(2);
			Assert.True(ship == null);
			Assert.Null(Find("Tether"));
			// The dead ship's weapon no longer hears shot changes.
			var heard = new List<object>();
			GameCore.Instance.Register(GameEvent.T.EntityFire, (s, e) => heard.Add(s));
			ShotChange("Repeater");
			Assert.DoesNotContain(gun, heard);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void ZFiresTheTypeWeaponByItsShotTypeAndXCAndSSpendTheirAmmo()
		{
			Play.Start("Level1");
			Find("Enemy 1").SetActive(false);
			Play.Tap(KeyCode.Z);
			var shot = Find("Shot(Clone)");
			Assert.Equal("Bullet", shot.tag);
			Assert.NotNull(shot.GetComponent<BasicDamageDealer>());
			Assert.NotNull(shot.GetComponent<BulletDamageReceiver>());
			Assert.NotNull(shot.GetComponent<BulletScope>());
			float y = shot.transform.position.y;
			Host.Step(5);
			Assert.Equal(y + 1f, shot.transform.position.y, 3);

			// Held, the normal shot fires once; the repeater fires on its own every fireWait.
			Hold(KeyCode.Z, 0.6f);
			Assert.Equal(2, Count("Shot(Clone)"));
			ShotChange("Repeater");
			Assert.Equal("Auto", Label("Shot Type"));
			Hold(KeyCode.Z, 0.6f);
			Assert.Equal(8, Count("Shot(Clone)"));
			// Two spreads fire two fans, fireWait apart, and no more.
			var main = Get<TypeWeapon>("Player");
			main.spreadShot.bullet = Scenes.Shot("Fan");
			main.spreadShot.Direction = Vector2.up;
			Host.Set(main, "numberOfSpreads", 2);
			ShotChange("Spread");
			Host.RunFor(0.2f);
			Play.Tap(KeyCode.Z);
			Host.RunFor(1f);
			Assert.Equal(6, Count("Fan(Clone)"));

			// The charge shot fires on release, its bullet chosen by the time held (whole seconds,
			// also when the player's threshold is not).
			Host.Set(Get<PlayerController>("Player"), "chargeMidTime", 2.5f);
			main.chargeShot.midBullet = Scenes.Shot("Mid");
			main.chargeShot.highBullet = Scenes.Shot("High");
			ShotChange("Charge");
			Assert.Equal("Charge", Label("Shot Type"));
			Hold(KeyCode.Z, 2.3f);
			Assert.Equal(1, Count("Mid(Clone)"));
			Hold(KeyCode.Z, 3.3f);
			Assert.Equal(new[] { 0, 1 }, new[] { Count("Mid(Clone)"), Count("High(Clone)") });
			// Each tier adds its own damage modifier (high 3) to the bullet's strength of 1.
			Assert.Equal(4, Get<BasicDamageDealer>("High(Clone)").strength);
			// A hold past the full time fires the full charge and ends the glow.
			Hold(KeyCode.Z, 4.5f);
			Assert.Equal(new object[] { 1, PlayerEntityEffects.Effect.Normal }, new object[] { Count("High(Clone)"), Get<PlayerEntityEffects>("Player").currentEffect });
			// A release that no press started (the charge shot taken while Z is held) fires nothing and
			// leaves the glow closed.
			ShotChange("Normal");
			Host.Press(KeyCode.Z);
			Host.Step(2);
			ShotChange("Charge");
			Host.Release(KeyCode.Z);
			Host.Step(2);
			Assert.Equal(new object[] { 1, PlayerEntityEffects.Effect.Normal }, new object[] { Count("High(Clone)"), Get<PlayerEntityEffects>("Player").currentEffect });

			var controller = Get<PlayerController>("Player");
			Play.Tap(KeyCode.X);
			Play.Tap(KeyCode.C);
			Play.Tap(KeyCode.S);
			Assert.Equal(new[] { 1, 4, 2 }, new[] { controller.SecondAmmo.ammoCount, controller.ThirdAmmo.ammoCount, controller.FourthAmmo.ammoCount });
			Assert.Equal(1, Count("Bomb(Clone)"));

			// The shot type's label, gone with its scene, no longer hears the shot changes.
			var label = Get<Text>("Shot Type");
			Host.LoadScene("Level2");
			Host.Step(2);
			ShotChange("Spread");
			Assert.Equal("Charge", label.text);
			Assert.Empty(Host.Exceptions);
		}

		static List<Motor> Shots(string prefab)
		{
			return Object.FindObjectsOfType<Motor>().Where(m => m.name == prefab + "(Clone)").ToList();
		}

		[Fact]
		public void OtherWeaponsFireTheirPatternsWithinTheirCooldownAndAmmo()
		{
			Play.Start("Level1");
			var unlocked = typeof(TypeWeapon).Assembly.GetType("TELRATEC.APB.Game.UnlockedWeapon");
			IWeapon free = null;
			var turret = Build("Turret", new Vector3(-2, -4, 0), g =>
			{
				var circle = g.AddComponent<BurstCircularWeapon>();
				Scenes.Gun(circle, "Circle", Scenes.Shot("Circle"), Vector2.up, 5, 1);
				circle.NumberOfBullets = 4;
				circle.numberOfBursts = 3;
				Host.Set(circle, "rotationAngle", 360f);
				var fan = g.AddComponent<BurstDirectionalWeapon>();
				Scenes.Gun(fan, "Fan", Scenes.Shot("Fan"), Vector2.up, 5, 1);
				fan.NumberOfBullets = 3;
				fan.numberOfBursts = 3;
				Host.Set(fan, "rotationAngle", 90f);
				var line = g.AddComponent<RepeaterWeapon>();
				Scenes.Gun(line, "Line", Scenes.Shot("Line"), Vector2.up, 5, 0);
				line.Spread = 2;
				var spin = g.AddComponent<ThreeSixtyRepeaterWeapon>();
				Scenes.Gun(spin, "Spin", Scenes.Shot("Spin"), Vector2.up, 5, 0);
				spin.rotation = 90;
				spin.changePerShot = 90;
				free = (IWeapon)g.AddComponent(unlocked);
				Host.Set(free, "bullet", Scenes.Shot("Free"));
				Host.Set(free, "tags", new List<string> { "Free" });
				g.AddComponent<BasicWeaponManager>();
			});
			var arms = turret.GetComponent<BasicWeaponManager>();
			arms.FireTagged("Circle");
			arms.FireTagged("Fan");
			Func<Motor, Vector2> dir = m => new Vector2(Mathf.Round(m.direction.x * 100) / 100, Mathf.Round(m.direction.y * 100) / 100);
			Assert.Equal(new[] { Vector2.up, Vector2.left, Vector2.down, Vector2.right }, Shots("Circle").Select(dir));
			Assert.Equal(new[] { Vector2.up, new Vector2(-0.5f, 0.87f), new Vector2(-0.87f, 0.5f) }, Shots("Fan").Select(dir));
			// The two more bursts of three follow the trigger's one every rateOfFire (0.5 s), then they stop.
			var shots = new List<int[]>();
			foreach (var t in new[] { 0.45f, 0.1f, 1.05f }) { Host.RunFor(t); shots.Add(new[] { Shots("Circle").Count, Shots("Fan").Count }); }
			Assert.Equal(new[] { new[] { 4, 3 }, new[] { 8, 6 }, new[] { 12, 9 } }, shots);
			// The 360 repeater turns each shot by its offset, which swings back at the rotation.
			for (int i = 0; i < 4; i++) { arms.FireTagged("Spin"); Host.Step(1); }
			Assert.Equal(new[] { Vector2.up, Vector2.left, Vector2.up, Vector2.right }, Shots("Spin").Select(dir));

			// One shot a fixed step at most, sliding sideways up to Spread and back.
			var xs = new List<float>();
			for (int i = 0; i < 4; i++)
			{
				arms.FireTagged("Line");
				arms.FireTagged("Line");
				xs.Add(Shots("Line").Last().transform.position.x);
				Host.Step(1);
			}
			Assert.Equal(new[] { -2f, -1f, 0f, -1f }, xs);
			var weapon = turret.GetComponent<RepeaterWeapon>();
			weapon.CurrentAmmo = new BasicAmmo { ammoCount = 1, ammoLimit = 1 };
			for (int i = 0; i < 2; i++) { arms.FireTagged("Line"); Host.Step(1); }
			Assert.Equal(0, weapon.CurrentAmmo.ammoCount);
			weapon.CurrentAmmo = new BasicAmmo { ammoCount = 1, infinite = true };
			for (int i = 0; i < 2; i++) { arms.FireTagged("Line"); Host.Step(1); }
			Assert.Equal(new[] { 1, 7 }, new[] { weapon.CurrentAmmo.ammoCount, Shots("Line").Count });
			// Infinite ammo fires also at its default count of zero.
			weapon.CurrentAmmo = new BasicAmmo { infinite = true };
			arms.FireTagged("Line");
			Assert.Equal(8, Shots("Line").Count);

			// The unlocked weapon fires only while active (its infinite ammo at zero too), adding what its bullet lacks.
			arms.FireTagged("Free");
			Assert.Empty(Shots("Free"));
			free.WeaponActive = true;
			free.CurrentAmmo = new BasicAmmo { infinite = true };
			arms.FireTagged("Free");
			Assert.NotNull(Shots("Free").Single().GetComponent<BulletDamageReceiver>());
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void SlaveAndUpgradableWeaponsAndTheBulletsScope()
		{
			Play.Start("Level1");
			var enemy = Find("Enemy 1");
			enemy.SetActive(false);
			Play.Tap(KeyCode.Z);
			var shot = Find("Shot(Clone)");
			Host.RunFor(1f);
			// Out of the camera's view the bullet stops hitting; its duration ends it.
			Assert.False(shot.GetComponent<Collider2D>().enabled);
			Host.RunFor(2f);
			Assert.Null(Find("Shot(Clone)"));

			// The slave is pulled to its place beside the ship until its node calls back, and lives its duration.
			Play.Tap(KeyCode.S);
			var slave = Find("Shot(Clone)");
			var place = new Vector2(3, -2);
			Host.RunFor(1f);
			Assert.Equal(2f, Vector2.Distance(slave.transform.position, place), 1);
			Host.RunFor(1f);
			Assert.Null(Find("Shot(Clone)"));

			var ship = Find("Player");
			var gun = ship.AddComponent<UpgradableWeapon>();
			gun.upgradeShotList = new[] { "L0", "L1", "L2" }.Select(n => new UpgradableShotStruct { bullet = Scenes.Shot(n), damageMod = n[1] - '0', speed = 1, nextLvlEXPReq = 10 }).ToList();
			Host.Step(1);
			GameCore.Instance.OnEntityEXPAdjust(null, new GameEvent(GameEvent.T.EntityEXPAdjust, "6"));
			Assert.Equal(0, gun.weaponLevel);
			GameCore.Instance.OnEntityEXPAdjust(null, new GameEvent(GameEvent.T.EntityEXPAdjust, "6"));
			Assert.Equal(new object[] { 1, "L1", 0f }, new object[] { gun.weaponLevel, gun.Bullet.name, gun.magicEXP });
			// An item's power-up "Magic" upgrades it; touching an enemy takes a level back.
			Object.Destroy(Build("Item", Vector3.zero, g => g.AddComponent<ItemEvent>()));
			Host.Step(1);
			Assert.Equal(new object[] { 2, "L2" }, new object[] { gun.weaponLevel, gun.Bullet.name });
			// At the last entry neither more EXP nor another "Magic" upgrades it.
			var raised = Watch(GameEvent.T.EntityPowerUp);
			GameCore.Instance.OnEntityEXPAdjust(null, new GameEvent(GameEvent.T.EntityEXPAdjust, "12"));
			GameCore.Instance.OnEntityPowerUp(gun, new GameEvent(GameEvent.T.EntityPowerUp, "Magic"));
			Assert.Equal(new object[] { 1, 2, "L2" }, new object[] { raised.Count, gun.weaponLevel, gun.Bullet.name });
			enemy.SetActive(true);
			ship.transform.position = new Vector3(0, 1.2f, 0);
			Host.Step(2);
			Assert.Equal(new object[] { 1, "L1" }, new object[] { gun.weaponLevel, gun.Bullet.name });
			Assert.Equal(1, gun.DamageMod);
			// Its shots step sideways by ChangePerShot, as the repeater's.
			gun.Direction = Vector2.up;
			gun.Fire();
			Assert.Equal(1f, Shots("L1").Single().transform.position.x - ship.transform.position.x, 3);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void ShotsTakeHeartsAndGlanceInTheCooldownUntilTheEnemyDiesAsTouchingKillsThePlayer()
		{
			Play.Start("Level1");
			var seen = Watch(GameEvent.T.EntityHealthChange, GameEvent.T.EntityGlance, GameEvent.T.EntityDeath);
			// A shot 0.6 s after a hit comes within a 40-frame cooldown; each shot lands once.
			Host.Set(Get<BasicDamageReceiver>("Enemy 1"), "_frameCooldown", 40);
			for (int i = 0; i < 5; i++) { Play.Tap(KeyCode.Z); Host.RunFor(0.5f); }
			var hit = "EntityHealthChange Enemy 1 BasicHealth changed, -1";
			var glance = "EntityGlance Enemy 1 Invulnerability Prevented damage";
			Assert.Equal(new[] { hit, glance, hit, glance, hit, "EntityDeath Enemy 1 BasicHealth depleted, Enemy 1 died." }, seen);
			Assert.Null(Find("Enemy 1"));

			seen.Clear();
			var player = Find("Player");
			Host.Set(Get<BasicHealth>("Player"), "hearts", 1);
			// With no cooldown on either side, each still takes the other's damage once.
			Host.Set(Get<BasicDamageReceiver>("Player"), "_frameCooldown", 0);
			Host.Set(Get<BasicDamageReceiver>("Enemy 2"), "_frameCooldown", 0);
			player.transform.position = new Vector3(-4, 1.2f, 0);
			Host.Step(2);
			Assert.Contains("EntityHealthChange Enemy 2 BasicHealth changed, -1", seen);
			Assert.Contains("EntityDeath Player BasicHealth depleted, Player died.", seen);
			Assert.True(player == null);
			Assert.Equal(1, Get<BasicHealth>("Enemy 2").Hearts);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void BombsBoundariesAndTimersEndWhatTheyHold()
		{
			Play.Start("Level1");
			Host.Set(Get<BasicHealth>("Enemy 3"), "hearts", 10);
			var seen = Watch(GameEvent.T.TimerNotify);
			Find("Player").GetComponents<BasicWeapon>().Single(w => w.Bullet.name == "Bomb").Bullet.GetComponent<DestroyAll>().colliderTime = 0.1f;
			Play.Tap(KeyCode.X);
			Host.Step(3);
			// The growing circle waits its collider time, then takes a heart off the enemies it holds, one after the
			// other every 0.1 s, until its timer ends it.
			Assert.Equal(3, Get<BasicHealth>("Enemy 1").Hearts);
			Host.RunFor(0.4f);
			Assert.Null(Find("Enemy 1"));
			Assert.Equal(2, Get<BasicHealth>("Enemy 2").Hearts);
			Assert.Equal(10, Get<BasicHealth>("Enemy 3").Hearts);
			Assert.Equal(new[] { "TimerNotify Bomb(Clone) Bomb" }, seen);
			Assert.Null(Find("Bomb(Clone)"));

			var field = Build("Field", Vector3.zero, g =>
			{
				g.AddComponent<BoxCollider2D>().size = new Vector2(12, 10);
				g.GetComponent<BoxCollider2D>().isTrigger = true;
				g.AddComponent<ContextMaster>();
			});
			var drifter = Build("Drifter", Vector3.zero, g =>
			{
				g.AddComponent<BoxCollider2D>();
				g.AddComponent<Motor>().direction = Vector2.right;
				g.GetComponent<Motor>().speed = 10;
				g.AddComponent<ContextTracker>().ContextBoundary = field;
			});
			// A tracker destroyed otherwise leaves the boundaries' static events too.
			var dud = Build("Dud", Vector3.zero, g => g.AddComponent<ContextTracker>().ContextBoundary = field);
			var deaths = new List<string>();
			drifter.GetEntityCore().EntityDeath += (s, e) => deaths.Add(e.Message);
			Host.RunFor(0.5f);
			Assert.True(drifter.GetComponent<ContextTracker>().inContext);
			Object.Destroy(dud);
			Host.RunFor(0.3f);
			Assert.Equal(new[] { "ContextExit:Field" }, deaths);
			Assert.Null(Find("Drifter"));
			var exit = (Delegate)typeof(ContextMaster).GetField("ContextExit", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
			Assert.Null(exit);

			Build("Spark", Vector3.zero, g => g.AddComponent<sparks>().timer = 5);
			Build("Leftover", Vector3.zero, g => g.AddComponent<TTL>().timer = 5);
			Host.Step(5);
			Assert.NotNull(Find("Spark"));
			Assert.NotNull(Find("Leftover"));
			Host.Step(2);
			Assert.Null(Find("Spark"));
			Assert.Null(Find("Leftover"));
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void AnEnemysDeathAddsItsScoreToThePaddedScoreText()
		{
			Play.Start("Level1");
			var seen = Watch(GameEvent.T.UIScoreUpdate);
			for (int i = 0; i < 3; i++) { Play.Tap(KeyCode.Z); Host.RunFor(0.5f); }
			Assert.Equal("000000000100", Label("Score"));
			Play.Tap(KeyCode.X);
			Host.RunFor(0.6f);
			Assert.Equal("000000000200", Label("Score"));
			Assert.Equal(new[] { "UIScoreUpdate Enemy 1 100", "UIScoreUpdate Enemy 2 50", "UIScoreUpdate Enemy 3 50" }, seen);

			var old = Build("Old Score", Vector3.zero, g => g.AddComponent<Text>().gameObject.AddComponent<APBUIScore>());
			Host.Step(1);
			Assert.Equal("000000000000", old.GetComponent<Text>().text);
			old.GetComponent<APBUIScore>().AddScore(150);
			Assert.Equal("000000000150", old.GetComponent<Text>().text);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void PickupsChangeTheShotAddBombsAndDropsAndExpComeToThePlayer()
		{
			Play.Start("Level1");
			var seen = Watch(GameEvent.T.EntityHealthChange, GameEvent.T.EntityPowerUp);
			// The player's shots pass over a power-up.
			Host.Build(() => Scenes.PowerUp(new Vector3(0, -1.5f, 0), PowerUpScript.PowerupType.Health));
			Play.Tap(KeyCode.Z);
			Host.RunFor(0.3f);
			Assert.NotNull(Find("Power Up Health"));
			Assert.Equal(TypeWeapon.ShotType.Normal, Get<TypeWeapon>("Player").shotType);
			Hold(KeyCode.RightArrow, 0.8f);
			Assert.Null(Find("Power Up SpreadShot"));
			Assert.Equal("Spread", Label("Shot Type"));
			Assert.Equal(TypeWeapon.ShotType.Spread, Get<TypeWeapon>("Player").shotType);
			Play.Tap(KeyCode.Z);
			Assert.Equal(3, Count("Shot(Clone)"));

			// Bombs go up to their limit; the health pickup gives a heart back through "HealthUp".
			var at = Find("Player").transform.position;
			Host.Set(Get<BasicHealth>("Player"), "hearts", 2);
			Host.Build(() =>
			{
				Scenes.PowerUp(at, PowerUpScript.PowerupType.Bomb);
				Scenes.PowerUp(at + Vector3.up, PowerUpScript.PowerupType.Bomb);
				Scenes.PowerUp(at + Vector3.down, PowerUpScript.PowerupType.Health);
			});
			Host.Step(2);
			Assert.Equal(3, Get<PlayerController>("Player").SecondAmmo.ammoCount);
			Hold(KeyCode.UpArrow, 0.2f);
			Hold(KeyCode.DownArrow, 0.4f);
			Assert.Equal(3, Get<PlayerController>("Player").SecondAmmo.ammoCount);
			Assert.Equal(3, Get<BasicHealth>("Player").Hearts);
			Assert.Equal(new[] { "EntityPowerUp Power Up Bomb BombUp", "EntityPowerUp Power Up Bomb BombUp", "EntityHealthChange Power Up Health HealthUp" }, seen.Where(e => e.Contains("Power Up")));

			// A dropper leaves its items where it died; an exp pickup sets off toward the player.
			Find("Enemy 1").AddComponent<ItemDropperNoRate>();
			Host.Set(Get<ItemDropperNoRate>("Enemy 1"), "dropList", new List<GameObject> { Host.Prefab("Drop") });
			Get<BasicHealth>("Enemy 1").addHearts(-3);
			Host.Step(1);
			Assert.Equal(new Vector3(0, 2, 0), Find("Drop(Clone)").transform.position);
			var exp = Build("Exp", new Vector3(-2, 1.2f, 0), g =>
			{
				g.AddComponent<CircleCollider2D>().isTrigger = true;
				g.AddComponent<Motor>();
				g.AddComponent<ExpAnimation>().rotation = 5;
			});
			Find("Player").transform.position = new Vector3(-2, 0.7f, 0);
			Host.Step(2);
			Assert.Equal(new object[] { 300f, Vector2.down }, new object[] { exp.GetComponent<Motor>().speed, exp.GetComponent<Motor>().direction });
			Assert.Empty(Host.Exceptions);
		}

		class ColourProbe : MonoBehaviour
		{
			public List<Color> seen = new List<Color>();
			void OnCollisionEnter2D(Collision2D coll) { seen.Add(GetComponent<SpriteRenderer>().color); }
		}

		[Fact]
		public void EndingBombsAndBulletsFreezeBurnAndSlowEnemiesAndHitsFlash()
		{
			Play.Start("Level1");
			foreach (var name in new[] { "Enemy 1", "Enemy 2", "Enemy 3" }) { Host.Set(Get<BasicHealth>(name), "heartsMax", 50); Host.Set(Get<BasicHealth>(name), "hearts", 50); }
			var effects = Get<EntityEffects>("Enemy 2");
			var one = Get<EntityEffects>("Enemy 1");
			Get<Motor>("Enemy 2").speed = 2;
			Get<Motor>("Enemy 1").speed = 2;
			// A destroyed enemy no longer takes effects.
			var gone = Get<EntityEffects>("Enemy 3");
			Object.Destroy(gone.gameObject);
			Play.Tap(KeyCode.X);
			Host.RunFor(0.6f);
			Assert.Equal(new[] { EntityEffects.Effect.Freeze, EntityEffects.Effect.Normal }, new[] { effects.currentEffect, gone.currentEffect });
			Assert.Equal(new object[] { Color.cyan, 0f }, new object[] { Get<SpriteRenderer>("Enemy 2").color, Get<Motor>("Enemy 2").speed });
			// A burning bullet burns only the enemy it hits, and gives back the speed its freeze took.
			var sender = Get<TypeWeapon>("Player").Bullet.AddComponent<EntityEffectsSender>();
			sender.entityEffect = "Burning";
			Play.Tap(KeyCode.Z);
			Host.RunFor(0.5f);
			Assert.Equal(new object[] { EntityEffects.Effect.Burning, 2f, EntityEffects.Effect.Freeze }, new object[] { one.currentEffect, Get<Motor>("Enemy 1").speed, effects.currentEffect });
			// A second freeze starts the 3 s over; then the speed from before and the colour come back.
			Play.Tap(KeyCode.X);
			Host.RunFor(3.6f);
			Assert.Equal(new object[] { EntityEffects.Effect.Normal, null, Color.white, 2f }, new object[] { effects.currentEffect, effects.updater, Get<SpriteRenderer>("Enemy 2").color, Get<Motor>("Enemy 2").speed });

			// A hit flashes the enemy red for a moment (GameCore adds the FlashTimer).
			var colours = new List<Color>();
			GameCore.Instance.EntityHealthChange += (s, e) => colours.Add(Get<SpriteRenderer>("Enemy 1").color);
			Play.Tap(KeyCode.Z);
			Host.RunFor(0.5f);
			Assert.Equal(Color.red, colours.Last());
			Assert.Equal(Color.white, Get<SpriteRenderer>("Enemy 1").color);
			Assert.NotNull(Get<FlashTimer>("Enemy 1"));
			// Slow holds the speed at 100 for 3 s, then puts back the speed from before.
			sender.entityEffect = "Slow";
			Play.Tap(KeyCode.Z);
			Host.RunFor(0.5f);
			Assert.Equal(new object[] { EntityEffects.Effect.Slow, 100f }, new object[] { one.currentEffect, Get<Motor>("Enemy 1").speed });
			Host.RunFor(3f);
			Assert.Equal(new object[] { EntityEffects.Effect.Normal, 2f }, new object[] { one.currentEffect, Get<Motor>("Enemy 1").speed });
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void ThePlayerChargesAndCoolsDownAndABossFlashesByItsHearts()
		{
			Play.Start("Level1");
			// Charging while Z is held with the charge shot: the particles play and their rate climbs.
			var player = Get<PlayerEntityEffects>("Player");
			var particles = Get<ParticleSystem>("Player");
			ShotChange("Charge");
			Host.Press(KeyCode.Z);
			Host.RunFor(1f);
			Assert.Equal(PlayerEntityEffects.Effect.Charging, player.currentEffect);
			Assert.True(particles.isPlaying);
			Assert.InRange(particles.emission.rate.constant, 45f, 52f);
			Host.Release(KeyCode.Z);
			Host.Step(2);
			Assert.Equal(new object[] { PlayerEntityEffects.Effect.Normal, false, 0f }, new object[] { player.currentEffect, particles.isPlaying, particles.emission.rate.constant });

			// Touching an Enemy starts the damage cooldown: the collider goes off for 5 s.
			Find("Player").transform.position = new Vector3(-4, 1.2f, 0);
			Host.Step(2);
			Find("Player").transform.position = new Vector3(0, -3, 0);
			Assert.Equal(PlayerEntityEffects.Effect.DamageCooldown, player.currentEffect);
			Assert.False(Get<Collider2D>("Player").enabled);
			Host.RunFor(5.1f);
			Assert.Equal(PlayerEntityEffects.Effect.Normal, player.currentEffect);
			Assert.True(Get<Collider2D>("Player").enabled);
			// A Slow message greys the ship for 3 s.
			player.GetComponent<EntityCore>().OnEvent(player, new GameEvent(GameEvent.T.EntityPlayerEffect, "Slow"));
			Host.RunFor(2.9f);
			Assert.Equal(new object[] { PlayerEntityEffects.Effect.Slow, Color.grey }, new object[] { player.currentEffect, Get<SpriteRenderer>("Player").color });
			Host.RunFor(0.2f);
			Assert.Equal(PlayerEntityEffects.Effect.Normal, player.currentEffect);

			// A boss's flash colour follows its hearts: yellow, then red at 3/4, orange at 1/2, yellow at 1/4.
			var boss = Build("Boss", new Vector3(0, 0, 0), g =>
			{
				g.tag = "Boss";
				g.AddComponent<EntityCore>();
				g.AddComponent<SpriteRenderer>();
				g.AddComponent<Rigidbody2D>().isKinematic = true;
				g.AddComponent<BoxCollider2D>();
				Host.Set(g.AddComponent<BasicHealth>(), "heartsMax", 4);
				Host.Set(g.GetComponent<BasicHealth>(), "hearts", 4);
				g.AddComponent<BasicDamageReceiver>();
				g.AddComponent<DamageEffects>();
				g.AddComponent<ColourProbe>();
			});
			ShotChange("Normal");
			for (int i = 0; i < 4; i++) { Play.Tap(KeyCode.Z); Host.RunFor(0.5f); }
			Assert.Equal(new[] { Color.yellow, Color.red, (Color)new Color32(255, 131, 36, 255), Color.yellow }, boss.GetComponent<ColourProbe>().seen);
			Assert.Empty(Host.Exceptions);
		}
	}
}
