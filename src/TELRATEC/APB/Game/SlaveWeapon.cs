using UnityEngine;

namespace TELRATEC.APB.Game
{
	public class SlaveWeapon : BasicWeapon
	{
		public Vector3 SlaveLocation;
		public float SlaveDuration;

		MoveNode node;
		GameObject slave;

		/// <summary>
		/// Spawns one stationary bullet and steers it to SlaveLocation relative to this weapon.
		/// </summary>
		protected override void fire()
		{
			//create new bullet
			slave = createBullet(Bullet, Offset, Vector2.up, 0, Vector2.zero);

			//update motor
			Motor m = slave.GetComponent<Motor>();
			node = m.MoveTo(SlaveLocation + transform.position, Speed, 2);

			//update bulletscope
			BulletScope bs = slave.GetComponent<BulletScope>();
			// The slave is removed only when SlaveDuration runs out, not on contact.
			bs.disableHook = BulletScope.hook.DurationEnd;      //slaves should live in their duration
			bs.Duration = SlaveDuration;
		}

		// Update is called once per frame
		void Update()
		{
			//update target location
			if (node != null)
				node.targetLocation = SlaveLocation + transform.position;

		}

		/// <summary>
		/// Clears the references so Update stops steering the dead slave.
		/// </summary>
		void onSlaveDeath()
		{
			node = null;
			slave = null;
		}
	}
}
