/*
 * Counts Player-tagged colliders inside this trigger, never below zero, and after each change
 * passes the count to the behaviour's sensorChange through reflection.
 */
using UnityEngine;


namespace TELRATEC.APB.Game.Example
{
	[AddComponentMenu("APB/Behaviour Scripts/Spinner Sensor")]
	public class SpinnerSensor : EntityMonoBehaviour
	{
		private int layers;

		private void OnTriggerEnter2D (Collider2D coll)
		{
			if (coll.tag == "Player")
			{
				layers += 1;
				report();
			}
		}

		private void OnTriggerExit2D (Collider2D coll)
		{
			if (coll.tag == "Player")
			{
				layers -= 1;
				if (layers < 0)
				{
					layers = 0;
				}
				report();
			}
		}

		private void report()
		{
			behaviour.callFunction("sensorChange",layers);
		}
		
	}
}
