using UnityEngine;

namespace TELRATEC.APB.Game
{
	public class BurstDirectionalWeapon : BasicWeapon
	{
		/// <summary>
		/// The radius that the bullets will fire out in. avoid 1 and 0!
		/// </summary>
		[Tooltip("The radius that the bullets will fire out in. avoid 1 and 0!")]
		[SerializeField]
		[Range(-360, 360)]
		private float rotationAngle;
		private float _rof;
		private bool isFiring;
		private float tempBurstCount;

		public int numberOfBursts = 1;
		public float NumberOfBullets = 1;
		[SerializeField]
		private float rateOfFire = 0.5f;

		protected override void fire()
		{
			Vector2 alignment = Direction;
			// A trigger pull saves the starting rate, so the burst timer can be reset after each
			// extra volley, and starts the extra bursts; a volley of the burst keeps both.
			if (!isFiring)
			{
				_rof = rateOfFire;
				isFiring = numberOfBursts > 1;
			}
			// Each extra bullet turns a further rotationAngle / NumberOfBullets degrees, so 90
			// over 3 bullets gives shots at 0, 30 and 60 degrees from Direction.
			float rotateDegrees = rotationAngle / NumberOfBullets;

			//create first bullet with base direction
			createBullet(Bullet, Offset, alignment, Speed, Acceleration);

			//rotate direction and create bullets
			for (int i = 1; i < NumberOfBullets; i++)
			{
				// Rotation is about the z axis, which turns the 2D direction within the screen
				// plane.
				alignment = Quaternion.AngleAxis(rotateDegrees, Vector3.forward)  * alignment;
				createBullet(Bullet, Offset, alignment, Speed, Acceleration);
			}
		}

		void FixedUpdate()
		{

			if (isFiring == true)
			{

				rateOfFire -= Time.fixedDeltaTime;
				// rateOfFire counts down once a physics step as a timer and is refilled from _rof
				// after each burst.
				if (rateOfFire <= 0)
				{
					fire();
					rateOfFire = _rof;
					tempBurstCount++;
				}
			
				// tempBurstCount goes up once per extra burst; the triggering Fire was the first.
				if (tempBurstCount >= numberOfBursts - 1)
				{
					isFiring = false;
					tempBurstCount = 0;
				}
			}
		}

	}
}
