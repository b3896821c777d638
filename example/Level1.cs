/*
 * Assembles the first combat level from public helpers that other scenes can reuse. Ship fills a
 * scene object or a prefab with the player's movement, health, four weapons and a controller whose
 * keys are the tags the Gun helper gives those weapons, while Enemy, PowerUp and Tether place the
 * other actors. Layers tie the pieces together: CombatLayers names layers 8 to 10 and turns off
 * the player–bullet, bullet–bullet and bullet–power-up pairs, and Ship, Shot and PowerUp put their
 * objects on exactly those layers. Level1 calls the helpers in turn and fits a second ship onto a
 * prefab for the train.
 */
using System.Collections.Generic;
using TELRATEC.APB.Game;
using TELRATEC.APB.Game.UI;
using TELRATEC.APB.Game.Weapons.ShotType;
using UnityEngine;
using UnityEngine.UI;

namespace APB.Example
{
	public static partial class Scenes
	{
		static void Level1()
		{
			MainCamera();
			CombatLayers();
			// Shot and BombShot are called again for each ship rather than shared, as for the
			// train's ship below.
			var ship = Ship(new GameObject("Player"), Shot("Shot"), BombShot());
			ship.transform.position = new Vector3(0, -3, 0);
			Tether(new Vector3(0, -4.5f, 0));
			Enemy("Enemy 1", new Vector3(0, 2, 0), 3, 100);
			Enemy("Enemy 2", new Vector3(-4, 2, 0), 2, 50);
			Enemy("Enemy 3", new Vector3(4, 3, 0), 2, 50);
			PowerUp(new Vector3(4, -3, 0), PowerUpScript.PowerupType.SpreadShot);
			PowerUp(new Vector3(-5, -4.5f, 0), PowerUpScript.PowerupType.RepeaterShot);
			PowerUp(new Vector3(5, -4.5f, 0), PowerUpScript.PowerupType.ChargeShot);
			CombatHud();
			AddTrain(Ship(Host.Prefab("Player"), Shot("Shot"), BombShot()));
			AddHud();
			AddLevelExit();
		}

		/// <summary>The layer matrix of the project: the player's shots touch neither the player, each other nor the power-ups.</summary>
		public static void CombatLayers()
		{
			// These numbers must match the layers Ship (8), Shot (9) and PowerUp (10) assign.
			Host.SetLayerName(8, "Player Character");
			Host.SetLayerName(9, "Player Bullet");
			Host.SetLayerName(10, "Power Up");
			Physics2D.IgnoreLayerCollision(8, 9);
			Physics2D.IgnoreLayerCollision(9, 9);
			Physics2D.IgnoreLayerCollision(9, 10);
		}

		/// <summary>A bullet prefab: art, body and a small collider; the weapon adds the rest.</summary>
		public static GameObject Shot(string name)
		{
			var shot = Host.Prefab(name);
			shot.layer = 9;
			shot.AddComponent<SpriteRenderer>();
			shot.AddComponent<Rigidbody2D>();
			shot.AddComponent<CircleCollider2D>().radius = 0.2f;
			shot.AddComponent<BasicDamageDealer>();
			return shot;
		}

		/// <summary>The bomb: a growing circle that damages, ends on its timer and freezes the enemies.</summary>
		public static GameObject BombShot()
		{
			// Built on Shot, the bomb keeps layer 9, the body and the damage dealer; its collider
			// becomes a trigger that starts at radius 0.
			var bomb = Shot("Bomb");
			var circle = bomb.GetComponent<CircleCollider2D>();
			circle.isTrigger = true;
			circle.radius = 0;
			var area = bomb.AddComponent<DestroyAll>();
			area.updateDelay = 0.1f;
			// Timer and TimedDeath are linked by the same timer_tag "Bomb", with 0.5 seconds on
			// the timer.
			bomb.AddComponent<Timer>().seconds = 0.5f;
			bomb.GetComponent<Timer>().timer_tag = "Bomb";
			bomb.AddComponent<TimedDeath>().timer_tag = "Bomb";
			bomb.AddComponent<EntityEffectsSender>().entityEffect = "Freeze";
			return bomb;
		}

		/// <summary>Fills a ship (a scene object or a prefab) with the player's components.</summary>
		public static GameObject Ship(GameObject ship, GameObject shot, GameObject bomb)
		{
			ship.tag = "Player";
			ship.layer = 8;
			ship.AddComponent<EntityCore>();
			ship.AddComponent<SpriteRenderer>();
			ship.AddComponent<Animator>();
			ship.AddComponent<ParticleSystem>().playOnAwake = false;
			ship.AddComponent<Rigidbody2D>();
			ship.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
			var motor = ship.AddComponent<Motor>();
			motor.movementType = Motor.MoveType.Player;
			motor.rotateByDirection = false;
			Host.Set(ship.AddComponent<BasicHealth>(), "hearts", 3);
			Host.Set(ship.AddComponent<BasicDamageReceiver>(), "_frameCooldown", 10);
			ship.AddComponent<BasicDamageDealer>();

			var main = ship.AddComponent<TypeWeapon>();
			// Gun takes a BasicWeapon, so TypeWeapon, BurstDirectionalWeapon and SlaveWeapon all
			// derive from it; each weapon gets the one tag that a controller key names below.
			Gun(main, "Shot", shot, new Vector2(0, 1), 10, 0.2f);
			// All four shot types fire the same bullet prefab and differ in speed, wait and
			// direction; the spread leans left at (-0.3, 1).
			main.normalShot = new Normal { bullet = shot, speed = 10, fireWait = 0.2f, Direction = new Vector2(0, 1) };
			main.spreadShot = new Spread { bullet = shot, speed = 8, fireWait = 0.3f, Direction = new Vector2(-0.3f, 1) };
			main.repeaterShot = new Repeater { bullet = shot, speed = 12, fireWait = 0.1f, Direction = new Vector2(0, 1) };
			main.chargeShot = new Charge { lowBullet = shot, midBullet = shot, highBullet = shot, lowDamageMod = 1, midDamageMod = 2, highDamageMod = 3, speed = 10, fireWait = 0.2f, Direction = new Vector2(0, 1) };
			// These two go in by member name as floats, 3 bullets and a rotationAngle of 30; the
			// burst below sets its count directly and its angle to 45.
			Host.Set(main, "NumberOfBullets", 3f);
			Host.Set(main, "rotationAngle", 30f);
			Gun(ship.AddComponent<BasicWeapon>(), "Bomb", bomb, Vector2.up, 0, 1f);
			var burst = ship.AddComponent<BurstDirectionalWeapon>();
			Gun(burst, "Burst", shot, new Vector2(-0.5f, 1), 8, 0.5f);
			burst.NumberOfBullets = 3;
			Host.Set(burst, "rotationAngle", 45f);
			var slave = ship.AddComponent<SlaveWeapon>();
			Gun(slave, "Option", shot, Vector2.up, 4, 1f);
			slave.SlaveLocation = new Vector3(3, 1, 0);
			slave.SlaveDuration = 2f;
			ship.AddComponent<BasicWeaponManager>();

			var controller = ship.AddComponent<PlayerController>();
			controller.MovementSpeed = 5;
			// The key strings must equal the tags given to Gun above, "Shot", "Bomb", "Burst" and
			// "Option", in that order.
			controller.FirstKey = "Shot";
			controller.SecondKey = "Bomb";
			controller.ThirdKey = "Burst";
			controller.FourthKey = "Option";
			// Ammo for keys two to four: 2 bombs of a limit of 3, 5 of 5 bursts and 3 of 3
			// options; the first key gets none here.
			controller.SecondAmmo = new BasicAmmo { ammoCount = 2, ammoLimit = 3 };
			controller.ThirdAmmo = new BasicAmmo { ammoCount = 5, ammoLimit = 5 };
			controller.FourthAmmo = new BasicAmmo { ammoCount = 3, ammoLimit = 3 };
			Host.Set(controller, "chargeMidTime", 2f);
			Host.Set(controller, "chargeFullTime", 3f);
			ship.AddComponent<PlayerEntityEffects>();
			return ship;
		}

		/// <summary>
		/// Replaces the weapon's tag list with a single tag; every gun fires from the same offset,
		/// 0.6 above its holder.
		/// </summary>
		public static void Gun(BasicWeapon gun, string tag, GameObject bullet, Vector2 direction, float speed, float wait)
		{
			Host.Set(gun, "tags", new List<string> { tag });
			gun.Bullet = bullet;
			gun.Offset = new Vector3(0, 0.6f, 0);
			gun.Direction = direction;
			gun.Speed = speed;
			gun.FireWait = wait;
		}

		/// <summary>A follower held on a tether behind the player.</summary>
		public static GameObject Tether(Vector3 at)
		{
			var tether = new GameObject("Tether");
			tether.transform.position = at;
			tether.AddComponent<Motor>();
			var line = tether.AddComponent<TetheredMotorController>();
			line.tetherLength = 1.5f;
			return tether;
		}

		/// <summary>An enemy that can be shot: hearts, a hurting touch, a score, effects and a death sound.</summary>
		public static GameObject Enemy(string name, Vector3 at, int hearts, int score)
		{
			// The "Enemy" tag is what AmountEncounter checks when it counts deaths.
			var enemy = new GameObject(name) { tag = "Enemy" };
			enemy.transform.position = at;
			enemy.AddComponent<EntityCore>();
			enemy.AddComponent<SpriteRenderer>();
			enemy.AddComponent<Animator>();
			// Kinematic, so physics forces do not move the enemy.
			enemy.AddComponent<Rigidbody2D>().isKinematic = true;
			enemy.AddComponent<BoxCollider2D>();
			enemy.AddComponent<Motor>().rotateByDirection = false;
			enemy.AddComponent<MotorAnimator>();
			Host.Set(enemy.AddComponent<BasicHealth>(), "hearts", hearts);
			// Enemies get a frame cooldown of 5 where the player has 10.
			Host.Set(enemy.AddComponent<BasicDamageReceiver>(), "_frameCooldown", 5);
			enemy.AddComponent<BasicDamageDealer>();
			enemy.AddComponent<Score>().scoreValue = score;
			enemy.AddComponent<TELRATEC.APB.Game.Legacy.ScoreOnDeath>();
			enemy.AddComponent<EntityEffects>();
			enemy.AddComponent<DamageEffects>();
			var sound = enemy.AddComponent<AudioEventConfiguration>();
			// The death sound is bound to the EntityDeath event type and names its audio event by
			// path.
			sound.playEventType = GameEvent.T.EntityDeath;
			sound.fmodEvent = "event:/Enemy/Death";
			return enemy;
		}

		public static GameObject PowerUp(Vector3 at, PowerUpScript.PowerupType type)
		{
			// The name takes the enum's text, such as "Power Up SpreadShot", and layer 10 keeps
			// player bullets from touching it.
			var item = new GameObject("Power Up " + type) { layer = 10 };
			item.transform.position = at;
			item.AddComponent<SpriteRenderer>();
			item.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
			item.AddComponent<PowerUpScript>().powerUpType = type;
			return item;
		}

		/// <summary>The score and the shot type on the screen.</summary>
		public static void CombatHud()
		{
			var score = new GameObject("Score");
			score.AddComponent<Text>();
			score.AddComponent<UIScore>();
			var shotType = new GameObject("Shot Type");
			// The Text is added on the same object and handed to APBUIShotType as its shotText.
			shotType.AddComponent<APBUIShotType>().shotText = shotType.AddComponent<Text>();
		}
	}
}
