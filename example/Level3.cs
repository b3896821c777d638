using System.Collections.Generic;
using DG.Tweening;
using TELRATEC.APB.Game;
using TELRATEC.APB.Game.Behaviour.Enemy.Boss;
using TELRATEC.APB.Game.Prototype;
using TELRATEC.APB.Game.UI;
using UnityEngine;
using UnityEngine.UI;

namespace APB.Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// The last level: the train rides to the Queen Bee's arena; its stop starts the boss encounter,
		/// which brings the boss in and ends when its hearts are gone. The player fires while Z is held
		/// (auto fire); from the title, the start's input "0.5 Z", "1.0 Z down", "25 Z up" plays it.
		/// </summary>
		static void Level3()
		{
			MainCamera();
			GameObject Child(GameObject parent, string name)
			{
				var g = new GameObject(name);
				g.transform.SetParent(parent.transform, false);
				return g;
			}

			// HUD: the hub puts the boss's name on the top bar; the encounter UI and the spell count.
			var hud = new GameObject("HUD");
			hud.AddComponent<APBUIHub>();
			var topBar = Child(hud, "UITopBar");
			topBar.transform.localPosition = new Vector3(0, 255);
			topBar.AddComponent<APBUITopBar>();
			Child(topBar, "BossName").AddComponent<Text>();
			Child(topBar, "BossHealth").AddComponent<Slider>();
			var ui = Child(hud, "EncounterUI").AddComponent<APBUIEncounter>();
			ui.amountText = Child(ui.gameObject, "Amount").AddComponent<Text>();
			ui.timedImage = Child(ui.gameObject, "Clock").AddComponent<Image>();
			ui.resultText = Child(ui.gameObject, "Result").AddComponent<Text>();
			foreach (var arrow in new[] { "northArrow", "southArrow", "eastArrow", "westArrow" })
				Host.Set(ui, arrow, Child(ui.gameObject, arrow).AddComponent<Image>());
			var spells = Child(hud, "Spells").AddComponent<APBUISpellScript>();
			spells.spellText = Child(spells.gameObject, "Count").AddComponent<Text>();

			// The rail: the train carries the player to the arena and stops there with the path key.
			var rail = new GameObject("Rail").AddComponent<DoPath>();
			rail.PathName = "QueenBeeArena";
			rail.Speed = 200;
			rail.Path.Add(new Vector2(0, -150));
			var train = new GameObject("Train") { tag = "Train" };
			train.transform.position = new Vector3(0, -600);
			train.AddComponent<DoTrain>().PathKey = rail.PathName;

			// The player: moves with the arrows, fires straight up while Z is held.
			var bullet = Host.Prefab("PlayerBullet");
			bullet.AddComponent<Rigidbody2D>();
			bullet.AddComponent<CircleCollider2D>().radius = 15;
			bullet.AddComponent<BasicDamageDealer>();
			var player = Child(train, "Player");
			player.tag = "Player";
			player.transform.localPosition = new Vector3(0, -50);
			player.AddComponent<Animator>();
			player.AddComponent<EntityCore>();
			player.AddComponent<Motor>().movementType = Motor.MoveType.Player;
			var gun = player.AddComponent<BasicWeapon>();
			gun.Bullet = bullet;
			gun.Offset = new Vector3(0, 40);
			gun.Direction = Vector2.up;
			gun.Speed = 500;
			gun.FireWait = 0.2f;
			Host.Set(gun, "tags", new List<string> { "Z" });
			player.AddComponent<BasicWeaponManager>();
			var controller = player.AddComponent<PlayerController>();
			controller.MovementSpeed = 300;
			controller.FirstKey = "Z";
			Host.Set(controller, "autoFire", true);

			// The boss: comes in when the encounter starts, fires acid at the player, swarms while it waits.
			var acid = Host.Prefab("Acid");
			acid.AddComponent<Rigidbody2D>();
			acid.AddComponent<CircleCollider2D>().radius = 10;
			var boss = new GameObject("Queen Bee") { tag = "Boss" };
			boss.transform.position = new Vector3(0, 400);
			boss.AddComponent<Rigidbody2D>().isKinematic = true;
			boss.AddComponent<BoxCollider2D>().size = new Vector2(80, 80);
			boss.AddComponent<Animator>();
			var health = boss.AddComponent<BasicHealth>();
			Host.Set(health, "hearts", 3);
			Host.Set(health, "heartsMax", 3);
			Host.Set(boss.AddComponent<BasicDamageReceiver>(), "_frameCooldown", 10);
			var stinger = boss.AddComponent<BasicWeapon>();
			stinger.Bullet = acid;
			stinger.Offset = new Vector3(0, -60);
			stinger.Speed = 200;
			Host.Set(stinger, "tags", new List<string> { "acid" });
			boss.AddComponent<BasicWeaponManager>();
			var queen = boss.AddComponent<QueenBeeAiNew>();
			queen.duration = 1;
			queen.horizontalEaseType = Ease.Linear;
			queen.verticalEaseType = Ease.InOutQuad;
			queen.swarmObject = Host.Prefab("Swarm");
			queen.waitStageTime = 2;
			queen.loopCycleList = new List<int> { 1, 1, 1 };
			queen.fireTimer = 2;
			boss.SetActive(false);

			// The encounter: starts on the train's stop, its StartEncounter brings the boss in.
			var encounter = new GameObject("Queen Bee Encounter") { tag = "EncounterJunction" }.AddComponent<BossEncounter>();
			encounter.startMessage = rail.PathName;
			encounter.BossHealth = health;
			encounter.StartEncounter.AddListener(() => boss.SetActive(true));
		}
	}
}
