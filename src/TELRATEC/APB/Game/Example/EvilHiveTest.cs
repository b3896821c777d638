using UnityEngine;


namespace TELRATEC.APB.Game.Example
{
	[AddComponentMenu("APB/Behaviour Scripts/Basic Behaviour/Evile Hive Test")]
	public class EvilHiveTest : BasicBehaviour
	{
		private BasicWeapon rifle;

		private GameObject zenith;

		public float bulletSpeedUp;

		private void Start ()
		{
			rifle = GetComponent<BasicWeapon>();
		}

		public override void Update ()
		{
			if(rifle != null)
			{
				targetZenith();
				if(zenith != null)
				{
					rifle.Fire();
				}
			}

			base.Update();
		}

		/// <summary>
		/// Looks up the tag while none is cached (or the cached one is destroyed) and caches it; with
		/// no player there is nothing to aim at.
		/// </summary>
		private void targetZenith ()
		{
			if(zenith == null)
			{
				zenith = GameObject.FindGameObjectWithTag("Player");
				if(zenith == null)
				{
					return;
				}
			}

			// Aims from this object toward the player; acceleration grows bullets along the same
			// line.
			rifle.Direction = zenith.transform.position - transform.position;
			rifle.Direction.Normalize();
			rifle.Acceleration = rifle.Direction * bulletSpeedUp;
		}
	}
}
