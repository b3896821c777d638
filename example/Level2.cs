using System;
using System.Collections.Generic;
using TELRATEC.APB.Game;
using TELRATEC.APB.Game.Behaviour;
using TELRATEC.APB.Game.Behaviour.Enemy.Common;
using Common = TELRATEC.APB.Game.Behaviour.Enemy.Common;
using UnityEngine;

namespace APB.Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// The second level: enemies around a player that stands still (tagged "Player", named
		/// "PlayerZenith" as the ice spinner looks for it). Each enemy plays its sounds through
		/// AudioEventConfiguration, so the log tells what they do: mosquitoes from a popper, a blue
		/// bottle fly on its legs, a bee swarm flying at the player, an evil eye sweeping with its
		/// laser and an ice spinner firing its bursts.
		/// </summary>
		static void Level2()
		{
			MainCamera();
			// Enemies and their shots touch the player, not each other.
			Host.SetLayerName(8, "Player Character");
			Host.SetLayerName(9, "Enemy");
			Host.SetLayerName(10, "Enemy Bullet");
			Physics2D.IgnoreLayerCollision(9, 9);
			Physics2D.IgnoreLayerCollision(9, 10);
			Physics2D.IgnoreLayerCollision(10, 10);

			GameObject Make(string name, float x, float y, params Type[] components)
			{
				var g = new GameObject(name, components) { layer = 9 };
				g.transform.position = new Vector3(x, y);
				return g;
			}
			void Sound(GameObject g, GameEvent.T type, string fmodEvent)
			{
				var sound = g.AddComponent<AudioEventConfiguration>();
				sound.playEventType = type;
				sound.fmodEvent = fmodEvent;
			}
			void Hearts(GameObject g, int hearts)
			{
				Host.Set(Host.Set(g.GetComponent<BasicHealth>(), "heartsMax", hearts), "hearts", hearts);
			}

			var player = Make("PlayerZenith", 0, -250, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(BasicHealth), typeof(BasicDamageReceiver), typeof(BasicDamageDealer));
			player.tag = "Player";
			player.layer = 8;
			player.GetComponent<BoxCollider2D>().size = new Vector2(40, 40);
			Hearts(player, 99);
			Host.Set(player.GetComponent<BasicDamageReceiver>(), "_frameCooldown", 25);
			Sound(player, GameEvent.T.EntityHealthChange, "event:/Player/Hurt");

			// Three mosquitoes, one a second, that enter, stop to prepare and wait for their charge.
			var mosquito = Host.Prefab("Mosquito");
			mosquito.layer = 9;
			Sound(mosquito, GameEvent.T.EntityFire, "event:/Enemies/Mosquito");
			mosquito.AddComponent<Animator>();
			mosquito.AddComponent<Motor>();
			var mosquitoAi = mosquito.AddComponent<Common.MosquitoAi>();
			mosquito.AddComponent<Clips>();
			mosquitoAi.delayTimer = 40;
			mosquitoAi.chargeSpeed = 300;
			mosquitoAi.autoAim = true;
			var popper = Make("Mosquito popper", 0, 350).AddComponent<PopperScript>();
			popper.enemies = new List<GameObject> { mosquito, mosquito, mosquito };
			popper.cooldown = 50;
			popper.spread = new Vector2(200, 0);

			// A blue bottle fly: three legs, a stop to look around and aim between them.
			var fly = Make("Blue bottle fly", -300, 200, typeof(Animator), typeof(Motor), typeof(BasicWeapon));
			Sound(fly, GameEvent.T.EntityFire, "event:/Enemies/BlueBottle");
			var flyAi = fly.AddComponent<Common.BlueBottleFlyAI>();
			fly.AddComponent<Clips>();
			flyAi.DirectionToMovePoints = new[] { new Vector2(200, 0), new Vector2(0, -150), new Vector2(200, 0) };
			var ink = Host.Prefab("Ink");
			ink.layer = 10;
			ink.AddComponent<BasicDamageDealer>();
			ink.AddComponent<CircleCollider2D>().radius = 5;
			fly.GetComponent<BasicWeapon>().Bullet = ink;
			fly.GetComponent<BasicWeapon>().Speed = 150;

			// A swarm of two rings of three bees flying at the player; a bee that touches it dies.
			var swarm = Make("Bee swarm", 300, 300, typeof(EntityCore), typeof(Motor));
			Host.Set(swarm.GetComponent<Motor>(), "_speed", 100f);
			Sound(swarm, GameEvent.T.EntityFire, "event:/Enemies/Swarm");
			Sound(swarm, GameEvent.T.EntityDeath, "event:/Enemies/BeeDeath");
			swarm.AddComponent<BeeSwarmAi>();
			var bee = Host.Prefab("Bee");
			bee.layer = 9;
			bee.AddComponent<CircleCollider2D>().radius = 8;
			bee.AddComponent<BasicHealth>();
			Host.Set(bee.GetComponent<BasicHealth>(), "hearts", 1);
			bee.AddComponent<BasicDamageReceiver>();
			bee.AddComponent<BasicDamageDealer>();
			var beeAi = bee.AddComponent<Common.BeeAi>();
			beeAi.width = 40;
			beeAi.height = 15;
			beeAi.rotationSpeed = 3;
			for (int ring = 0; ring < 2; ring++)
			{
				var spokes = Make("Spokes", 0, 0);
				spokes.transform.SetParent(swarm.transform, false);
				var tracker = spokes.AddComponent<Common.SpokeTracker>();
				tracker.numberOfBees = 3;
				tracker.beePrefab = bee;
			}

			// An evil eye sweeping the top of the field, its laser firing a second into each move.
			var eye = Make("Evil eye", 0, 0, typeof(Animator), typeof(Motor), typeof(BasicHealth), typeof(BasicDamageReceiver), typeof(BasicDamageDealer));
			Hearts(eye, 20);
			Make("Laser", 0, 0, typeof(LineRenderer)).transform.SetParent(eye.transform, false);
			var eyeAi = eye.AddComponent<EvilEyeAi>();
			eyeAi.playingFieldDimensions = new Vector2(800, 600);
			eyeAi.verticalOffset = 50;
			eyeAi.horizontalOffset = 0;
			eyeAi.startFromLeft = true;
			eyeAi.phasesVersionForInspector = new[]
			{
				new EvilEyeAi.EnemyStagePlusPhaseInfoPair { enemyStage = EvilEyeAi.EnemyStages.movePattern,
					phaseInfo = new EnemyPhaseInfo { moveSpeed = 200, fireMethod = EnemyPhaseInfo.fireType.fireContinuously, timeBetweenContinuousShots = 1 } },
				new EvilEyeAi.EnemyStagePlusPhaseInfoPair { enemyStage = EvilEyeAi.EnemyStages.death, phaseInfo = new EnemyPhaseInfo { moveSpeed = 200 } },
			};

			// An ice spinner beside the player: alerted in its outer circle, firing in its inner one.
			var spinner = Make("Ice spinner", 250, -250, typeof(CircleCollider2D), typeof(CircleCollider2D), typeof(Animator), typeof(BurstCircularWeapon), typeof(IceSpinnerAI));
			var circles = spinner.GetComponents<CircleCollider2D>();
			circles[0].radius = 260;
			circles[1].radius = 400;
			foreach (var circle in circles) circle.isTrigger = true;
			var burst = spinner.GetComponent<BurstCircularWeapon>();
			Host.Set(burst, "rotationAngle", 360f);
			burst.NumberOfBullets = 8;
			burst.Direction = Vector2.left;
			burst.Speed = 150;
			burst.FireWait = 2;
			var shard = Host.Prefab("Ice shard");
			shard.layer = 10;
			shard.AddComponent<BasicDamageDealer>();
			shard.AddComponent<CircleCollider2D>().radius = 5;
			burst.Bullet = shard;

			AddSound();
		}
	}

	/// <summary>
	/// The host's part of the clips the engine stand-in cannot play: the fly's shooting clip fires
	/// its ink when "shoot" goes on, and the mosquito's prepare clip ends in its charge half a
	/// second after "PrepCharge", as their animation events would.
	/// </summary>
	class Clips : MonoBehaviour
	{
		bool shooting;
		float prepared = -1;

		void Update()
		{
			var anim = GetComponent<Animator>();
			if (anim.GetBool("shoot") && !shooting) SendMessage("FireWithSound");
			shooting = anim.GetBool("shoot");
			if (anim.GetBool("PrepCharge"))
			{
				anim.ResetTrigger("PrepCharge");
				prepared = Time.time;
			}
			if (prepared >= 0 && Time.time - prepared >= 0.5f)
			{
				prepared = -1;
				SendMessage("StageChange", Common.MosquitoAi.enemyStates.charge);
			}
		}
	}
}
