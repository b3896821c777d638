using System.Collections.Generic;

using UnityEngine;

namespace TELRATEC.APB.Game
{
	/// <summary>
	/// This is gets attached to our main hero to control their upgradable weapon, which is upgraded by leveling.
	/// This object does not use other objects to damage or move, it is all contained in the object.
	/// </summary>
	public class UpgradableWeapon : BasicWeapon
	{
		private float currentOffset;
		[Tooltip("a list of the shots that the object can change to upon leveling.")]
		public List<UpgradableShotStruct> upgradeShotList;

		[HideInInspector]
		public float magicEXP;
		[HideInInspector]
		public int upgradeListNum;
		public int weaponLevel;
		[SerializeField]
		[Tooltip("When checked, this component will send heatmap data when the player's level changes")]
		private bool reportLevel;

		private bool isNumeric;

		public float Spread = 10f; //the spread is how far shots from the gun 
		public float ChangePerShot = 1f;


		#region Accessors

		private bool checkEXP
		{
			get
			{
				// At the end of upgradeShotList no further level up is reported.
				if (upgradeListNum != upgradeShotList.Count - 1)
				{
					if (magicEXP >= upgradeShotList[upgradeListNum].nextLvlEXPReq)
						return true;
				}
				return false;
			}
		}


		#endregion




		/// <summary>
		/// when we start, bind to the exp and power up events.
		/// </summary>
		void Start()
		{
			// Must be matched by the removals in OnDestroy, or the singleton keeps calling into a
			// destroyed weapon.
			Singleton<GameCore>.Instance.EntityEXPAdjust += adjustEXP;
			Singleton<GameCore>.Instance.EntityPowerUp += upgradeWeapon;

		}

		/// <summary>
		/// when the player dies (this weapon goes with), remove the event bindings
		/// </summary>
		void OnDestroy()
		{
			Singleton<GameCore>.Instance.EntityEXPAdjust -= adjustEXP;
			Singleton<GameCore>.Instance.EntityPowerUp -= upgradeWeapon;
		}

		/// <summary>
		/// fire a bullet
		/// </summary>
		protected override void fire()
		{
			currentOffset += ChangePerShot;

			//currentOffset is way out of the Spread limit
			if (currentOffset >= Spread || currentOffset <= -Spread)
			{
				ChangePerShot = -ChangePerShot;
			}
			// As RepeaterWeapon: the shot moves sideways to Direction by currentOffset.
			createBullet(Bullet, Offset + (Vector3)(new Vector2(Direction.y, -Direction.x) * currentOffset), Direction, Speed, Acceleration);
		}

		/// <summary>
		/// add exp to the weapon
		/// </summary>
		/// <param name="source">Source.</param>
		/// <param name="args">Arguments.</param>
		public void adjustEXP(object source, GameEvent args)
		{
			float incoming_exp;
			// A message that is not a number adds no experience but still checks for a level up.
			isNumeric = float.TryParse(args.Message, out incoming_exp);

			if (isNumeric)
			{
				magicEXP += incoming_exp;
			}

			if (checkEXP)
			{
				// The level up goes out as a global "Magic" event, so every upgradable weapon
				// listening moves up a step.
				Singleton<GameCore>.Instance.OnEntityPowerUp(this, new GameEvent("Magic"));
			}
		}

		/// <summary>
		/// Upgrades the weapon.
		/// </summary>
		/// <param name="source">This is normally the "sender" information of the event.</param>
		/// <param name="args">Additional arguments.</param>
		public void upgradeWeapon(object source, GameEvent args)
		{
			// At the last entry of upgradeShotList no upgrade happens.
			if (args.Message == "Magic" && upgradeListNum != upgradeShotList.Count - 1)
			{
				//upgrade weapon
				upgradeListNum++;
				Bullet = upgradeShotList[upgradeListNum].bullet;
				damageMod = upgradeShotList[upgradeListNum].damageMod;
				FireWait = upgradeShotList[upgradeListNum].fireWait;
				Speed = upgradeShotList[upgradeListNum].speed;
				weaponLevel++;
				magicEXP = 0;
			}


		}

		/// <summary>
		/// Downgrades the weapon.
		/// </summary>
		private void downgradeWeapon()
		{
			// The bullet, damage modifier, speed and fire wait of the level below are restored here.
			if (weaponLevel >= 1)
			{
				weaponLevel--;
				upgradeListNum--;
				Bullet = upgradeShotList[upgradeListNum].bullet;
				damageMod = upgradeShotList[upgradeListNum].damageMod;
				Speed = upgradeShotList[upgradeListNum].speed;
				FireWait = upgradeShotList[upgradeListNum].fireWait;
				magicEXP = 0;

			}
			else if (magicEXP <= 0 && weaponLevel <= 1)
			{
				//prevent underflow
				Bullet = upgradeShotList[0].bullet;
				magicEXP = 0;
			}
			else
			{
				//take remaining exp
				magicEXP = 0;
			}
		}

		/// <summary>
		/// on player collision with enemy, downgrade weapon
		/// </summary>
		/// <param name="coll">Coll.</param>
		void OnCollisionEnter2D(Collision2D coll)
		{
			if (coll.gameObject.tag == "Enemy")
			{
				// At level 1 or lower a hit only clears experience.
				if (weaponLevel > 1)
				{
					downgradeWeapon();
				}
				else
				{
					magicEXP = 0;
				}
			}
		}
	}

}
