using UnityEngine;

namespace TELRATEC.APB.Game
{
	public class ThreeSixtyRepeaterWeapon : BasicWeapon
	{
		private float currentOffset;
		public float rotation = 10f; //how far the shots from the gun will rotate 
		public float changePerShot = 1f;

		/// <summary>
		/// Fires nothing in any case.
		/// </summary>
		protected override void fire()
		{
		}
	}

}
