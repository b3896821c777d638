using UnityEngine;

namespace TELRATEC.APB.Game
{
	/// <summary>
	/// Base of the entity components: each member is the component of that kind on the same object.
	/// </summary>
	public class EntityMonoBehaviour : MonoBehaviour
	{
		protected EntityCore Core { get { return gameObject.GetEntityCore(); } }
		protected IMotor motor { get { return GetComponent<IMotor>(); } }
		protected IHealth health { get { return GetComponent<IHealth>(); } }
		protected IWeaponManager weaponManager { get { return GetComponent<IWeaponManager>(); } }
		protected IBehaviour behaviour { get { return GetComponent<IBehaviour>(); } }
		protected IDamageDealer damage { get { return GetComponent<IDamageDealer>(); } }
		protected IDamageReceiver damageable { get { return GetComponent<IDamageReceiver>(); } }
	}
}
