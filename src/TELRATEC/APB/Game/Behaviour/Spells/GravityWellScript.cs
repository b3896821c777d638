/*
 * Captures objects that enter its trigger by making them its children. Each physics step it pushes
 * every captured child against the direction of the latest arrival, and once the timer runs out it
 * logs a detonation every step. That direction is shared, so all children are pulled along the
 * latest entry line, not toward the well from where each one is.
 */
using System.Collections.Generic;
using UnityEngine;


namespace TELRATEC.APB.Game.Behaviour.Spells
{
	public class GravityWellScript : BasicBehaviour {

		[SerializeField]
		private GameObject targetObject;
		[SerializeField]
		private int LastObjectID;
		[SerializeField]
		private float gravityForce;
		[SerializeField]
		private float deathTimer = 5;
		[SerializeField]
		private List<GameObject> deathList;


		private Vector3 forceDirection;
		            
		void FixedUpdate()
		{
			// The timer counts down by the physics step and goes negative after deathTimer
			// seconds; from then on the well detonates.
			deathTimer -= Time.fixedDeltaTime;
			if(deathTimer < 0)
			{
				Detonate();
			}

			foreach(Transform child in transform)
			{
				// Children at the exact local origin are skipped, and every other child needs a
				// Rigidbody2D. Negating forceDirection, which points from the well to the entry
				// point, pulls the object back toward the well.
				if(child.transform.localPosition != new Vector3(0,0))
				{
					child.gameObject.GetComponent<Rigidbody2D>().AddForce(forceDirection * -gravityForce * Time.fixedDeltaTime);
				}
			}
		}
			
		private void Detonate()
		{
			Debug.Log("Boom!");
		}

		void OnDrawGizmosSelected()
		{
			Color col = Gizmos.color;
			Gizmos.color = Color.red;

			Vector3 originPosition = transform.position;
			Vector3 targetPosition = targetObject.transform.position;

			Gizmos.DrawLine(originPosition, targetPosition);
			Gizmos.color = col;
		}
		            
		void OnTriggerEnter2D(Collider2D other)
		{
			targetObject = other.gameObject;
			other.gameObject.transform.parent = gameObject.transform;
			forceDirection = other.gameObject.transform.position - transform.position;

			foreach (Transform child in transform)
			{
				// The new child is already in transform, so this runs at least once. LastObjectID
				// updates on the first pass, so each entry adds at most one item, and an object
				// that enters twice in a row is not added again.
				if(other.gameObject.GetInstanceID() != LastObjectID)
				{
					deathList.Add(targetObject);
					LastObjectID = other.gameObject.GetInstanceID();
				}
			}
		}
	}
}
