using System.Collections;
using UnityEngine;
using TELRATEC.APB.Game.Weapons;

namespace TELRATEC.APB.Game
{
	public class TypeWeapon : BasicWeapon
	{
		/// <summary>
		/// For the three shot types this script will? use, ChainGun might be an extension of Repeater and not its own thing.
		/// </summary>
		public enum ShotType { Normal, Spread, Repeater, Charge, ChainGun };

		public ShotType shotType;//this here will directly state what kind of shot will be used for this enemy

		[Header("Type Weapon Variables")]
		public Weapons.ShotType.Normal normalShot;
		public Weapons.ShotType.Spread spreadShot;
		public Weapons.ShotType.Repeater repeaterShot;
		public Weapons.ShotType.Charge chargeShot;

		int _nos; //Number Of Spreads

		/// <summary>
		/// The radius that the bullets will fire out in. Positive for forward, negative for backward. Avoid 1 and 0 as they do not work well.
		/// </summary>
		[Tooltip("The radius that the bullets will fire out in. Positive for forward, negative for backward. Avoid 1 and 0 as they do not work well.")]
		[SerializeField]
		[Range(-360, 360)]
		private float rotationAngle;

		private bool isFiring;
		private float tempSpreadCount;

		/// <summary>
		/// The variables that are exclusive to the spread shot.
		/// </summary>
		[Header("Spread Shot Variables")]
		[SerializeField]
		private int numberOfSpreads = 1;  //The number of times the weapon will fire in the spread pattern
		[SerializeField]
		private float NumberOfBullets = 1; //The amount of bullets that will be in the spread

		[SerializeField]
		private int chargeTime;
		[SerializeField]
		private float chargeMidTime = 2f;
		[SerializeField]
		private float chargeFullTime = 3f;
		[SerializeField]
		private float chargePartRate;

		EntityCore core;

		/// <summary>
		/// Listens for global shot changes and for fire messages from this entity; both need an
		/// EntityCore and a ParticleSystem on this object.
		/// </summary>
		void Start()
		{
			Singleton<GameCore>.Instance.Register(GameEvent.T.EntityShotChange, ChangeShotType);
			core = GetComponent<EntityCore>();
			core.Register(GameEvent.T.EntityFire, ParseChargeMsg);
			chargePartRate = this.GetComponent<ParticleSystem>().emission.rate.constant;
			

		}

		void OnDestroy()
		{
			Singleton<GameCore>.Instance.Unregister(GameEvent.T.EntityShotChange, ChangeShotType);
		}

		/// <summary>
		/// Switches the character's current weapon and modifies the behavior of the weapon accordingly.
		/// </summary>
		/// <param name="sender">The sender of the message.</param>
		/// <param name="message">Matches a ShotType if the weapon needs to change.</param>
		public void ChangeShotType(object sender, GameEvent message)
		{
			// Each branch copies one shot profile onto the weapon and sets auto fire and charge
			// fire for that type.
			if (message.Message == "Normal")
			{
				shotType = ShotType.Normal;
				Bullet = normalShot.bullet;
				DamageMod = normalShot.damageMod;
				Speed = normalShot.speed;
				FireWait = normalShot.fireWait;
				Direction = normalShot.Direction;
				Acceleration = normalShot.Acceleration;
				core.OnEvent(this, new GameEvent(GameEvent.T.EntityFire, "AutoFireOff"));
				core.OnEvent(this, new GameEvent(GameEvent.T.EntityFire, "ChargeFireOff"));
			}


			if (message.Message == "Spread")
			{
				shotType = ShotType.Spread;
				Bullet = spreadShot.bullet;
				DamageMod = spreadShot.damageMod;
				Speed = spreadShot.speed;
				FireWait = spreadShot.fireWait;
				Direction = spreadShot.Direction;
				Acceleration = spreadShot.Acceleration;
				core.OnEvent(this, new GameEvent(GameEvent.T.EntityFire, "AutoFireOff"));
				core.OnEvent(this, new GameEvent(GameEvent.T.EntityFire, "ChargeFireOff"));
			}


			if (message.Message == "Repeater")
			{
				shotType = ShotType.Repeater;
				Bullet = repeaterShot.bullet;
				DamageMod = repeaterShot.damageMod;
				Speed = repeaterShot.speed;
				FireWait = repeaterShot.fireWait;
				Direction = repeaterShot.Direction;
				Acceleration = repeaterShot.Acceleration;
				core.OnEvent(this, new GameEvent(GameEvent.T.EntityFire, "AutoFireOn"));
				core.OnEvent(this, new GameEvent(GameEvent.T.EntityFire, "ChargeFireOff"));
			}


			if (message.Message == "Charge")
			{
				shotType = ShotType.Charge;
				Bullet = chargeShot.lowBullet;
				DamageMod = chargeShot.lowDamageMod;
				Speed = chargeShot.speed;
				Direction = chargeShot.Direction;
				Acceleration = chargeShot.Acceleration;
				// Charge waits longer as lowDamageMod grows: fireWait 0.5 with lowDamageMod 2
				// gives 1.
				FireWait = chargeShot.fireWait * chargeShot.lowDamageMod;
				core.OnEvent(this, new GameEvent(GameEvent.T.EntityFire, "AutoFireOff"));
				core.OnEvent(this, new GameEvent(GameEvent.T.EntityFire, "ChargeFireOn"));
			}

			// ChainGun turns off both fire modes and keeps the previous bullet settings.
			if(message.Message == "ChainGun")
			{
				core.OnEvent(this, new GameEvent(GameEvent.T.EntityFire, "AutoFireOff"));
				core.OnEvent(this, new GameEvent(GameEvent.T.EntityFire, "ChargeFireOff"));
			}
		}

		protected override void fire()
		{
			switch (shotType)
			{
				case ShotType.Repeater:
					NormalFire();
					break;

				case ShotType.Spread:
					//start the coroutine
					StartCoroutine(SpreadFire());
					break;

				// Charge shots fire through ParseChargeMsg, not the normal fire call.
				case ShotType.Charge:
					break;

				default:
					NormalFire();
					break;
			}
		}



		void NormalFire()
		{
			createBullet(Bullet, Offset, Direction, Speed, Acceleration);
		}


		/// <summary>
		/// Fires one fan of bullets per pass, spaced like BurstDirectionalWeapon, waiting
		/// spreadShot.fireWait between passes.
		/// </summary>
		IEnumerator SpreadFire()
		{
			while (_nos < numberOfSpreads)
			{
				Vector2 alignment = Direction;
				float rotateDegrees = rotationAngle / NumberOfBullets;

				//create first bullet with base direction
				createBullet(Bullet, Offset, alignment, Speed, Acceleration);

				//rotate direction and create bullets
				for (int i = 1; i < NumberOfBullets; i++)
				{
					alignment = Quaternion.AngleAxis(rotateDegrees, Vector3.forward) * alignment;
					createBullet(Bullet, Offset, alignment, Speed, Acceleration);
				}
				_nos++;
				yield return new WaitForSeconds(spreadShot.fireWait);
			}
			yield return null;
			_nos = 0;
		}



		/// <summary>
		/// Attempts to parse the ChargeTime out of a GameEvent Message, toggles the charge fire to see if it should fire and reset its timer
		/// </summary>
		/// <param name="sender">The sender of the Message.</param>
		/// <param name="e">The game event being sent.</param>
		void ParseChargeMsg(object sender, GameEvent e)
		{
			if (e.Message.Contains("ChargeShot"))
			{
				// The charge time follows the 11 characters of "ChargeShot" and one separator; if
				// parsing fails chargeTime becomes 0.
				int.TryParse(e.Message.Substring(11), out chargeTime);
				ChargeFire();
			}
		}



		/// <summary>
		/// Up to 1 fires the low bullet, up to chargeMidTime the mid one, up to chargeFullTime the
		/// high one, each with its tier's damage modifier; longer times fire nothing.
		/// </summary>
		void ChargeFire()
		{
			if (chargeTime <= 1)
			{
				Bullet = chargeShot.lowBullet;
				DamageMod = chargeShot.lowDamageMod;
				NormalFire();
				chargeTime = 0;
			}
			else if (chargeTime >= 1 & chargeTime <= chargeMidTime)
			{
				Bullet = chargeShot.midBullet;
				DamageMod = chargeShot.midDamageMod;
				NormalFire();
				chargeTime = 0;
			}
			else if (chargeTime >= chargeMidTime & chargeTime <= chargeFullTime)
			{
				Bullet = chargeShot.highBullet;
				DamageMod = chargeShot.highDamageMod;
				NormalFire();
				chargeTime = 0;
			}
		}


		void FixedUpdate()
		{
			// Space sends the current type again, which re-applies its profile.
			if (Input.GetKeyDown(KeyCode.Space))
			{
				ChangeShotType(this, new GameEvent(GameEvent.T.EntityFire, shotType.ToString()));
			}
		}
	}
}
