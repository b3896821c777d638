using System;
using System.Collections.Generic;
using System.Linq;
using APB.Example;
using TELRATEC.APB.Game;
using TELRATEC.APB.Game.Legacy;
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

			ship.GetComponent<BasicHealth>().addHearts(-3);
			Host.Step(2);
			Assert.Null(Find("Player"));
			Assert.Null(Find("Tether"));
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

			// The charge shot fires on release, its bullet chosen by the time held.
			var main = Get<TypeWeapon>("Player");
			main.chargeShot.midBullet = Scenes.Shot("Mid");
			main.chargeShot.highBullet = Scenes.Shot("High");
			ShotChange("Charge");
			Assert.Equal("Charge", Label("Shot Type"));
			Hold(KeyCode.Z, 2.3f);
			Assert.Equal(1, Count("Mid(Clone)"));
			Hold(KeyCode.Z, 3.3f);
			Assert.Equal(new[] { 0, 1 }, new[] { Count("Mid(Clone)"), Count("High(Clone)") });

			var controller = Get<PlayerController>("Player");
			Play.Tap(KeyCode.X);
			Play.Tap(KeyCode.C);
			Play.Tap(KeyCode.S);
			Assert.Equal(new[] { 1, 4, 2 }, new[] { controller.SecondAmmo.ammoCount, controller.ThirdAmmo.ammoCount, controller.FourthAmmo.ammoCount });
			Assert.Equal(1, Count("Bomb(Clone)"));
			Assert.Empty(Host.Exceptions);
		}
	}
}
