using UnityEngine;

namespace TELRATEC.APB.Game {
    public class BurstCircularWeapon : BasicWeapon {
        [Tooltip("The radius that the bullets will fire out in. avoid 1 and 0!")]
        [SerializeField, Range(-360, 360)]
        private float rotationAngle = 0;
        [SerializeField]
        private float rateOfFire = 0.5f;
        public int numberOfBursts = 1;
        public float NumberOfBullets = 1;
        private float _rof = 0;
        private bool isFiring = false;
        private float tempBurstCount = 0;

        protected override void fire() {
            var direction = Direction;
            // Bullets are spread evenly by this step, e.g. 90 degrees over 3 bullets puts them at
            // 0, 30 and 60 degrees from Direction.
            float rotateDegrees = rotationAngle/NumberOfBullets;
            // A trigger pull saves the starting rate, so the burst timer can be reset after each
            // extra volley, and starts the extra bursts; a volley of the burst keeps both.
            if (!isFiring) {
                _rof = rateOfFire;
                isFiring = numberOfBursts > 1;
            }

            createBullet(Bullet, Offset, direction, Speed, Acceleration);

            // The first bullet goes straight along Direction; each later one turns a further step.
            for (int i = 1; i < NumberOfBullets; i++) {
                direction = Quaternion.AngleAxis(rotateDegrees, Vector3.forward) * direction;
                createBullet(Bullet, Offset, direction, Speed, Acceleration);
            }
        }

        void FixedUpdate() {
            if (isFiring == true) {
                // The timer counts down once a physics step; the triggering Fire already counts as
                // the first burst.
                rateOfFire -= Time.fixedDeltaTime;
                if (rateOfFire <= 0) {
                    fire();
                    rateOfFire = _rof;
                    tempBurstCount += 1;
                }
                if (tempBurstCount >= numberOfBursts - 1) {
                    isFiring = false;
                    tempBurstCount = 0;
                }
            }
        }
    }
}
