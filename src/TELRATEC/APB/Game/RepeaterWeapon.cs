using UnityEngine;

namespace TELRATEC.APB.Game
{
	public class RepeaterWeapon : BasicWeapon
	{

		private float currentOffset;
		public float Spread = 10f; //the spread is how far shots from the gun 
		public float numberOfBullets = 1;
		public float ChangePerShot = 1f;
		public float rateOfFire = 1f;

		protected override void fire()
		{
			// Perpendicular to Direction, so for Direction (0,1) the shot moves sideways along
			// (1,0) times currentOffset.
			Vector3 alignment = new Vector2(Direction.y, -Direction.x) * currentOffset;
			currentOffset += ChangePerShot;
			//currentOffset is way out of the Spread limit
			if (currentOffset >= Spread || currentOffset <= -Spread)
			{
				ChangePerShot = -ChangePerShot;
			}
			createBullet(Bullet, Offset + alignment, Direction, Speed, Acceleration);
		}
	}

}
