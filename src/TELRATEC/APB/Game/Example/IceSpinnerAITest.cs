/*
 * Test enemy that fires its active weapons on timers and sets an animator bool from sensor
 * reports. Start schedules a repeating shot every quarter second; for the first 100 frames each
 * Update adds a one-shot, then every later frame deschedules all entries for FireActive, the
 * repeating one included.
 */
using UnityEngine;


namespace TELRATEC.APB.Game.Example
{
	[AddComponentMenu("APB/Behaviour Scripts/Basic Behaviour/Ice Spinner Test AI")]
	public class IceSpinnerAITest : BasicBehaviour
	{
		private bool attacking;

		public int calibration = 2;

		public string animationBoolName = "isAttacking";

		private int count = 0;

		private void Start ()
		{
			System.Action fireWeapon = weaponManager.FireActive;
			scheduleCallback(fireWeapon,.25f,true);
		}

		public override void Update ()
		{
			System.Action fireWeapon = weaponManager.FireActive;
			base.Update();
			if(count < 100)
				scheduleCallback(fireWeapon,.25f);
			else descheduleCallback(fireWeapon);
			count++;
		}

		public void sensorChange (int number)
		{
			// With calibration 2, a report of 3 becomes 1: the bool is set but attacking stays
			// false; results outside 0 to 2 change nothing.
			number -= calibration;

			Animator anime = GetComponent<Animator>();

			switch (number) {
				case 0:
					anime.SetBool(animationBoolName,false);
					attacking = false;
				break;
				case 1:
					anime.SetBool(animationBoolName,true);
					attacking = false;
				break;
				case 2:
					anime.SetBool(animationBoolName,true);
					attacking = true;
				break;
			}

		}
		
	}
}
