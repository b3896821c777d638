/*
 * Adds an empty, overridable StageChange hook to the basic behaviour.
 */
using UnityEngine;

namespace TELRATEC.APB.Game
{
	public class EnemyBasicBehaviour : BasicBehaviour 
	{
		public virtual void StageChange() {
		}
	}
}
