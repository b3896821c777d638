using System.Collections.Generic;

using UnityEngine;

namespace TELRATEC.APB.Game
{

	/// <summary>
	/// This is gets attached to a scene object that represents an unlockable weapon.
	/// Unlockable weapons are spawned after the player gets a specific weapon spawner, replacing said specific weapon as their main weapon.
	/// </summary>
	class UnlockedWeapon : EntityMonoBehaviour, IWeapon
	{


		[SerializeField]
		private bool _weaponActive;
		/// <summary>
		/// Determines if the weapon is currently active and able to fire.
		/// </summary>
		/// <value><c>true</c> if this weapon is active; otherwise, <c>false</c>.</value>
		public bool WeaponActive { get { return _weaponActive; } set { _weaponActive = value; } }


		[SerializeField]
		private IAmmo _currentAmmo;
		/// <summary>
		/// Gets or sets the current ammo of the weapon.
		/// </summary>
		/// <value>The current ammo.</value>
		public IAmmo CurrentAmmo { get { return _currentAmmo; } set { _currentAmmo = value; } }


		[SerializeField]
		private int _damageMod;
		/// <summary>
		/// Changes to the damage modifier of the weapon.
		/// </summary>
		/// <value>The damage mod.</value>
		public int DamageMod { get { return _damageMod; } set { _damageMod = value; } }

		/// <summary>
		/// The amount employed to test if player can fire
		/// </summary>
		private bool fireReady { get { return _weaponActive; } }

		/// <summary>
		/// The bullet used when this weapon fires.
		/// </summary>
		public GameObject bullet;
		/// <summary>
		/// The initial position the bullet is created in
		/// </summary>
		public Vector3 offset;
		/// <summary>
		/// The direction the bullet will take
		/// </summary>
		public Vector2 direction;
		public Vector2 acceleration;
		/// <summary>
		/// the speed the bullet will move
		/// </summary>
		public float speed;
		[SerializeField]
		private List<string> tags;
		/// <summary>
		/// Gets the tags.
		/// </summary>
		/// <value>The tags.</value>
		public List<string> Tags
		{
			get { return tags; }
		}

		/// <summary>
		/// try to fire, but do not fire if you can't
		/// </summary>
		public void Fire()
		{
			// With no ammo system, firing is limited only by WeaponActive.
			if (_currentAmmo == null)
			{
				//if there is no ammo system and the player can fire
				if (fireReady)
				{
					createBullet();
				}
			}
			else if (fireReady && (_currentAmmo.infinite || _currentAmmo.ammoCount > 0))
			{
				//if the player has ammo, generate a pellet and 
				//decrement the ammo count
				createBullet();
				// Ammo is spent only after a bullet is made, and never below zero.
				_currentAmmo.ammoCount--;
			}
		}

		/// <summary>
		/// Creating the bullet
		/// </summary>
		private void createBullet()
		{
			// Components the bullet prefab lacks are added, so any prefab can be fired.
			GameObject bullet = GameObject.Instantiate(this.bullet);

			IDamageDealer damageDealer = bullet.GetComponent<IDamageDealer>();
			IDamageReceiver dmgRcv = bullet.GetComponent<IDamageReceiver>();
			IMotor motor = bullet.GetComponent<IMotor>();
			Transform transform = bullet.transform;

			if (damageDealer == null)
				damageDealer = createDamageDealer(bullet);

			if (motor == null)
				motor = createMotor(bullet);

			if (dmgRcv == null)
				dmgRcv = createDamageReceiver(bullet);




			// The prefab needs a Rigidbody2D, because rb is used below without a check.
			Rigidbody2D rb = bullet.GetComponent<Rigidbody2D>();


			transform.position = base.transform.position + offset; //make the bullet at the tip of the player's "gun"
			motor.direction = direction; //tell the bullet where to go
			motor.speed = speed; //how fast
			motor.acceleration = acceleration;
			// Adds to the dealer's strength; a new dealer starts at 0, so its strength equals the
			// modifier.
			damageDealer.strength += _damageMod;
			rb.freezeRotation = true;
			rb.isKinematic = false;

		}

		private IDamageDealer createDamageDealer(GameObject obj)
		{
			IDamageDealer dmgDealer = obj.AddComponent<BasicDamageDealer>();
			dmgDealer.damageType = "Bullet";
			dmgDealer.strength = 0;
			return dmgDealer;

		}

		private IMotor createMotor(GameObject obj)
		{
			IMotor m = obj.AddComponent<Motor>();
			return m;
		}

		private IDamageReceiver createDamageReceiver(GameObject obj)
		{
			IDamageReceiver d = obj.AddComponent<BulletDamageReceiver>();
			return d;
		}
	}

}
