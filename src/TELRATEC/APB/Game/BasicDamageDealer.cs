/*
 * Holds an entity's editable damage strength and damage type, and returns its inherited damageable
 * member as the receiver that answers when this dealer is hit back.
 */
using UnityEngine;
using TELRATEC.APB.Game;

namespace TELRATEC.APB.Game
{
	[AddComponentMenu("APB/Damage Dealer/Basic Damage Dealer")]
	public class BasicDamageDealer : EntityMonoBehaviour, IDamageDealer
	{
		[SerializeField] private int _strength = 1;
		[SerializeField] private string _damageType = "Basic";

		public int strength
		{
			get { return _strength; }
			set { _strength = value; }
		}
		public string damageType
		{
			get { return _damageType; }
			set { _damageType = value; }
		}

		public IDamageReceiver damageReceiver
		{
			get { return damageable; }
		}
	}
}
