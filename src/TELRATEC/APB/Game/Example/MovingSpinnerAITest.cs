/*
 * Test enemy that fires its active weapons every quarter second and, given two or more positions,
 * loops the motor through them, each taken as an offset from its starting position. Each MoveTo
 * ends by calling nextMove, which advances the index, wraps to zero past the end and starts the
 * next move.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATEC.APB.Game.Example
{
	[AddComponentMenu("APB/Behaviour Scripts/Basic Behaviour/Moving Spinner Test AI")]
	public class MovingSpinnerAITest : BasicBehaviour
	{
		private bool attacking;

		public List<Vector2> positions;
		private Vector2 startPosition;
		private int positionIndex;

		public int calibration = 2;

		public string animationBoolName = "isAttacking";
		
		private int count = 0;

		private void Start ()
		{
			System.Action fireWeapon = weaponManager.FireActive;
			// The shot is wrapped in a lambda, so descheduleCallback with FireActive would not
			// match this entry.
			scheduleCallback(()=>{fireWeapon();},.25f,true);
			if (positions.Count > 1){
				startPosition = transform.position;
				motor.MoveTo(positions[positionIndex]+startPosition,360,10,true,()=>{nextMove();});
			}
		}

		public override void Update ()
		{
			System.Action fireWeapon = weaponManager.FireActive;
			base.Update();
		}

		public void sensorChange (int number)
		{
			// With calibration 2, a sensor count of 2 becomes 0 and clears the bool.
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

		private void nextMove ()
		{
			positionIndex++;
			if (positionIndex >= positions.Count){
				positionIndex = 0;
			}
			motor.MoveTo(positions[positionIndex]+startPosition,360,10,true,()=>{nextMove();});

		}
		
	}
}
