// The legacy level: the older scripts (global namespace, APBLegacyPrototype, Game.Prototype) wired
// as their messages and names say. The player boards the moving "Train" as "Zenith" and shoots
// with X (APBInput's Fire1 through Prototype.PlayerWeaponManager); the hive sends its swarm after
// Zenith; the popper fires acid bullets and tells its parent when it is empty; pickups lie ahead.
#pragma warning disable 612, 618
using System.Collections.Generic;
using APBLegacyPrototype;
using TELRATEC.APB.Game;
using TELRATEC.APB.Game.Prototype;
using UnityEngine;

namespace APB.Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// Builds the whole level in one pass; the prefabs come first because the shot, acid, hive,
		/// bees and Zenith's life and weapon hold references to them.
		/// </summary>
		static void LegacyLevel()
		{
			MainCamera();
			new GameObject("Input").AddComponent<APBInput>();
			var sparks = Host.Prefab("Sparks");
			sparks.AddComponent<sparks>().timer = 10;
			var flare = Host.Prefab("Flare");
			flare.AddComponent<TTL>().timer = 20;
			var explosion = Host.Prefab("Explosion");
			explosion.AddComponent<sparks>().timer = 25;

			// Box places the shot at the origin with a 0.2 trigger square, and Life gives it 1
			// health with sparks as its obituary.
			var shot = Box(Host.Prefab("Shot"), 0, 0, 0.2f);
			Life(shot, 1, sparks);
			shot.AddComponent<Motor>();
			shot.AddComponent<TTL>().timer = 60;
			var acid = Box(Host.Prefab("Acid"), 0, 0, 0.2f);
			Life(acid, 1, sparks);
			acid.AddComponent<Rigidbody2D>();
			acid.AddComponent<acidbullet>();
			acid.AddComponent<TTL>().timer = 150;

			var train = new GameObject("Train") { tag = "Train" };
			train.transform.position = new Vector3(0, -3);
			var motor = train.AddComponent<Motor>();
			motor.rotateByDirection = false;
			// Direction and speed go in through Host.Set by member name, giving a steady rightward
			// motion at speed 1 from (0, -3), the height Zenith starts at.
			Host.Set(motor, "_direction", Vector2.right);
			Host.Set(motor, "_speed", 1f);

			var zenith = Box(new GameObject("Zenith") { tag = "Player" }, 0, -3, 0.5f);
			zenith.AddComponent<Rigidbody2D>();
			zenith.AddComponent<Animator>();
			zenith.AddComponent<player>();
			// Zenith gets 4 health of a limit of 5 and no obituary, so Life adds nothing to its
			// deathAnim list.
			var life = Life(zenith, 4, null);
			life.healthLimit = 5;
			life.cooldown = 10;
			life.healthUpFlare = flare;
			var legacyWeapon = zenith.AddComponent<weapon>();
			// The chained assignment points bullet, flare and bombUpFlare all at the flare prefab.
			legacyWeapon.bullet = legacyWeapon.flare = legacyWeapon.bombUpFlare = flare;
			legacyWeapon.bombCount = 1;
			legacyWeapon.bombLimit = 3;
			// Zenith carries both the legacy weapon and the Prototype Weapon; only the latter,
			// which fires the shot prefab up at speed 8 from 0.6 above the centre, joins the
			// manager's armory.
			var gun = zenith.AddComponent<Weapon>();
			gun.bullet = shot;
			gun.speed = 8;
			gun.direction = Vector2.up;
			gun.offset = new Vector2(0, 0.6f);
			var manager = zenith.AddComponent<PlayerWeaponManager>();
			manager.fireNumber = 1;
			manager.cooldownSeconds = 0.2f;
			manager.weaponArmory.Add(gun);

			var hud = new GameObject("HUD");
			hud.AddComponent<Animator>();
			// Five heart icons with the first life.health (4) active; Children hands them to
			// heartsUI in creation order, and the bomb bar does the same with 3 icons, 1 shown.
			var hearts = Icons(hud, "Hearts", 5, life.health).AddComponent<heartsUI>();
			hearts.heartAmmo = Children(hearts.gameObject);
			var bombs = Icons(hud, "Bombs", 3, legacyWeapon.bombCount).AddComponent<bombsUI>();
			bombs.bombAmmo = Children(bombs.gameObject);
			// What the hearts' animation clip calls once the HUD shows.
			hearts.RegisterLifeTrack();

			var hive = Box(new GameObject("Hive"), 1, 2, 1f);
			Life(hive, 3, explosion);
			hive.AddComponent<Rigidbody2D>();
			hive.AddComponent<Animator>();
			hive.AddComponent<hive>();
			hive.AddComponent<beehive>();
			hive.AddComponent<particleTrigger>().onHitList.Add(sparks);
			var swarm = new GameObject("Swarm");
			// The position is set before SetParent, which keeps world positions by default, so the
			// swarm stays at (-3, 0) under the hive.
			swarm.transform.position = new Vector3(-3, 0);
			swarm.transform.SetParent(hive.transform);
			swarm.AddComponent<Rigidbody2D>();
			var chase = swarm.AddComponent<swarm>();
			chase.targetName = "Zenith";
			chase.speed = 1.5f;
			chase.wait = 50;
			// Two bees, at (-3, 0) and (-2.7, 0.3), with 1 health each, are parented to the swarm
			// at those world positions.
			for (int i = 0; i < 2; i++)
				Life(Box(new GameObject("Bee"), -3 + 0.3f * i, 0.3f * i, 0.3f), 1, sparks).transform.SetParent(swarm.transform);

			var level = new GameObject("Level");
			level.transform.position = new Vector3(4, 2);
			var trigger = level.AddComponent<LevelTriggerScript>();
			trigger.animationController = level.AddComponent<Animator>();
			trigger.uiController = hud.GetComponent<Animator>();
			var popper = new GameObject("Popper");
			// Passing false keeps the zero local position, so the popper sits exactly at the
			// level's (4, 2).
			popper.transform.SetParent(level.transform, false);
			var pop = popper.AddComponent<popper>();
			// The same acid prefab goes in twice, a magazine of two shots.
			pop.magazine.AddRange(new[] { acid, acid });
			pop.cooldown = 60;
			pop.broadcastDeath = true;

			// Each pickup is named and tagged after its kind, at y = -3 and x = 2.5, 3.5 and 4.5.
			string[] pickups = { "Health", "Bomb", "Magic" };
			for (int i = 0; i < pickups.Length; i++)
				Box(new GameObject(pickups[i]) { tag = pickups[i] }, 2.5f + i, -3, 0.5f).AddComponent<powerUp>();
		}

		/// <summary>
		/// Puts g at (x, y) with a size-by-size trigger BoxCollider2D and returns g so calls can be
		/// chained.
		/// </summary>
		static GameObject Box(GameObject g, float x, float y, float size)
		{
			g.transform.position = new Vector3(x, y);
			var box = g.AddComponent<BoxCollider2D>();
			box.size = new Vector2(size, size);
			box.isTrigger = true;
			return g;
		}

		/// <summary>A life with its death animation (spawning the obituary, if any).</summary>
		static life Life(GameObject g, int health, GameObject obituary)
		{
			var life = g.AddComponent<life>();
			life.health = health;
			var death = g.AddComponent<deathAnim>();
			if (obituary != null) death.Obituaries.Add(obituary);
			return life;
		}

		/// <summary>
		/// Makes count children named "&lt;name&gt; &lt;i&gt;", active only while i &lt; shown:
		/// count 5 and shown 4 turn on icons 0 to 3 and leave icon 4 off; shown of 0 or less leaves
		/// all off.
		/// </summary>
		static GameObject Icons(GameObject hud, string name, int count, int shown)
		{
			var bar = new GameObject(name);
			bar.transform.SetParent(hud.transform);
			for (int i = 0; i < count; i++)
			{
				var icon = new GameObject(bar.name + " " + i);
				icon.transform.SetParent(bar.transform);
				icon.SetActive(i < shown);
			}
			return bar;
		}

		static List<GameObject> Children(GameObject g)
		{
			var list = new List<GameObject>();
			foreach (Transform t in g.transform) list.Add(t.gameObject);
			return list;
		}
	}
}
