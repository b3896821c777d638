using UnityEngine;

namespace TELRATEC.APB.Game
{
	public class ThreeSixtyRepeaterWeapon : BasicWeapon
	{
		private float currentOffset;
		public float rotation = 10f; //how far the shots from the gun will rotate 
		public float changePerShot = 1f;

		/// <summary>
		/// Each shot's Direction is turned by currentOffset degrees, which swings back and forth
		/// between -rotation and rotation by changePerShot.
		/// </summary>
		protected override void fire()
		{
			Vector2 alignment = Quaternion.AngleAxis(currentOffset, Vector3.forward) * Direction;
			currentOffset += changePerShot;
			if (currentOffset >= rotation || currentOffset <= -rotation)
			{
				changePerShot = -changePerShot;
			}
			createBullet(Bullet, Offset, alignment, Speed, Acceleration);
		}
	}

}
