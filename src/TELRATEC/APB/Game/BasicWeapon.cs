/*
 * Pairs a serializable ammo record with a weapon component that spawns bullet prefabs. Fire checks
 * the cooldown and, when an ammo object is set, its count, then calls the overridable fire. fire
 * passes the weapon's own settings to createBullet. createBullet restarts the cooldown and fills
 * in any parts the prefab lacks. It then places the bullet at this object's position plus the
 * offset and hands it direction, speed and acceleration. Overrides such as BurstCircularWeapon's
 * call createBullet once per bullet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;





namespace TELRATEC.APB.Game
{
    /// <summary>
    /// While infinite is true, writes to ammoCount and ammoLimit are ignored, so a count that Fire
    /// decrements stays where it was.
    /// </summary>
    [Serializable]
    public class BasicAmmo : IAmmo
    {
        [SerializeField]
        private int _ammoCount;
        [SerializeField]
        private int _ammoLimit;
        [SerializeField]
        private bool _infinite;
        [SerializeField]
        private string _ammoType;

        public BasicAmmo()
        {
            _ammoType = "Basic";
        }

        public int ammoCount
        {
            get
            {
                return _ammoCount;
            }

            set
            {
                if (!_infinite)
                {
                    _ammoCount = value;
                }
            }
        }
        public int ammoLimit
        {
            get
            {
                return _ammoLimit;
            }

            set
            {
                if (!_infinite)
                {
                    _ammoLimit = value;
                }
            }
        }
        public bool infinite
        {
            get
            {
                return _infinite;
            }

            set
            {
                _infinite = value;
            }
        }
        public string ammoType
        {
            get
            {
                return "Ammo(" + _ammoType + ")";
            }
        }
    }





    [AddComponentMenu("APB/Weapon Scripts/Basic Weapon")]
    public class BasicWeapon : EntityMonoBehaviour, IWeapon
    {
        public GameObject Bullet;
        public Vector3 Offset;

        public Vector2 Direction;
        public Vector2 Acceleration;

        public float Speed;
        public float FireWait;

        [SerializeField]
        private List<string> tags;
        [SerializeField]
        protected IAmmo currentAmmo;
        [SerializeField]
        protected int damageMod;

        /// <summary>
        /// This is the fixed-time moment after which the weapon may fire again. createBullet sets
        /// it to the current fixed time plus FireWait.
        /// </summary>
        protected float cooldownEnd;

        public List<string> Tags
        {
            get { return tags; }
        }
        public bool WeaponActive
        {
            get { return enabled; }
            set { enabled = value; }
        }
        /// <summary>
        /// Get or set the currently loaded ammo.
        /// Firing is still possible with empty ammo; It just doesn't use ammo.
        /// </summary>
        public virtual IAmmo CurrentAmmo
        {
            get
            {
                return currentAmmo;
            }

            set
            {
                currentAmmo = value;
            }
        }
        /// <summary>
        /// An integer that is added to the base strength of all bullets this weapon fires
        /// </summary>
        public virtual int DamageMod
        {
            get
            {
                return damageMod;
            }

            set
            {
                damageMod = value;
            }
        }
        /// <summary>
        /// Ready to... Fire!
        /// </summary>
        protected virtual bool FireReady
        {
            get
            {
                // The comparison is strict. With FireWait 0.5 and a shot at fixed time 2.0,
                // cooldownEnd is 2.5, and the next shot needs a fixed time past 2.5.
                return WeaponActive && cooldownEnd < Time.fixedTime;
            }
        }


        void Start()
        {
            // Starting the cooldown at the current fixed time lets the first shot through on a
            // later physics step. Within the same step the strict comparison blocks it.
            cooldownEnd = Time.fixedTime;
        }
        /// <summary>
        /// Hit the trigger. Fires the weapon if it's ready; All child classes need to support this functionality as defined
        /// </summary>
        public virtual void Fire()
        {
            // With no ammo object firing is unlimited; with one, a count of zero blocks firing
            // unless the ammo is infinite.
            if (currentAmmo == null)
            {
                if (FireReady) { fire(); }  
            }
            else
            {
                if (FireReady && (currentAmmo.infinite || currentAmmo.ammoCount > 0))
                {
                    fire();
                    // Ammo is spent after the shot, one per Fire call however many bullets fire
                    // spawns. For BasicAmmo marked infinite, this write is ignored.
                    currentAmmo.ammoCount -= 1;
                }
            }
        }

        /// <summary>
        /// This method creates the prefab at the Offset position and gives it the Direction
        /// </summary>
        protected virtual void fire()
        {
            createBullet(Bullet, Offset, Direction, Speed, Acceleration);
        }

        protected GameObject createBullet(GameObject prefab, Vector3 offset, Vector2 direction, float speed, Vector2 acceleration)
        {
            // This is set for every bullet, but calls within one physics step write the same
            // value, so a multi-bullet volley costs a single cooldown.
            cooldownEnd = Time.fixedTime + FireWait;

            GameObject bullet = Instantiate<GameObject>(prefab);

            var DamageDealer = bullet.GetComponent<IDamageDealer>();
            var DamageReceiver = bullet.GetComponent<IDamageReceiver>();
            var Motor = bullet.GetComponent<IMotor>();
            var bulletTransform = bullet.transform;

            // Missing parts are added so any prefab can be fired: a dealer of type Bullet with
            // strength 0, a Motor, and a BulletDamageReceiver.
            if (DamageDealer == null)
            {
                DamageDealer = createDamageDealer(bullet);
            }
            if (Motor == null)
            {
                Motor = createMotor(bullet);
            }
            if (DamageReceiver == null)
            {
                DamageReceiver = createDamageReceiver(bullet);
            }

            var body = bullet.GetComponent<Rigidbody2D>();

            bulletTransform.position = this.transform.position + offset;
            // These are assigned after positioning. With the Motor class, direction is normalized
            // and speed is capped at its limit of 1000.
            Motor.direction = direction;
            Motor.speed = speed;
            Motor.acceleration = acceleration;

            // Adds the weapon's modifier to the bullet's base strength. A freshly added dealer at
            // 0 with DamageMod 2 ends at 2, and a prefab dealer of 5 ends at 7.
            DamageDealer.strength += DamageMod;

            // Physics rotation is locked so collisions do not spin the bullet. Setting isKinematic
            // to false makes it a dynamic body that collisions act on.
            body.freezeRotation = true;
            body.isKinematic = false;

            bullet.AddComponent<BulletScope>();
            bullet.tag = "Bullet";

            return bullet;
        }

        #region supporting functions

        private IDamageDealer createDamageDealer(GameObject obj)
        {
            IDamageDealer dealer = obj.AddComponent<BasicDamageDealer>();
            dealer.damageType = "Bullet";
            dealer.strength = 0;
            return dealer;
        }
        private IMotor createMotor(GameObject obj)
        {
            IMotor motor = obj.AddComponent<Motor>();
            return motor;
        }

        private IDamageReceiver createDamageReceiver(GameObject obj)
        {
            IDamageReceiver receiver = obj.AddComponent<BulletDamageReceiver>();
            return receiver;
        }

        #endregion

    }

}
