/*
 * Makes a projectile entity remove itself on contact: every collision reaching OnHit destroys it,
 * whether or not the other object deals damage, and a handshake first passes this entity's damage
 * to the other side. The cooldown and invulnerability properties read as zero and false and ignore
 * writes. Start and CleanUp register and unregister the hit handlers with the entity core.
 */
using UnityEngine;
using TELRATEC.APB.Game;

namespace TELRATEC.APB.Game
{
	[AddComponentMenu("APB/Damage Receiver/Bullet Damage Receiver")]
	[RequireComponent(typeof (Rigidbody2D))]
	public class BulletDamageReceiver : EntityMonoBehaviour, IDamageReceiver
	{
		private void Start()
		{
            var core = gameObject.GetEntityCore();
            core.Register(GameEvent.T.EntityCollide, OnHit);
            core.Register(GameEvent.T.EntityDestroy, CleanUp);
		}

		private void CleanUp (object sender, GameEvent e)
		{
			var core = gameObject.GetEntityCore();
			core.Unregister(GameEvent.T.EntityCollide, OnHit);
			core.Unregister(GameEvent.T.EntityDestroy, CleanUp);
		}

        private void OnHit(object sender, GameEvent e)
        {
            var collision = (Collision2D)sender;
            var damage = collision.gameObject.GetComponent<IDamageDealer>();
            if (damage != null)
            {
                // The other side's receiver takes its own damage from this collision.
                applyDamage(damage);
            }
            else
            {
                Destroy(gameObject);
            }
        }

		public void applyHandshake(IDamageDealer damage)
		{
			damage.damageReceiver.applyDamage(this.damage);
			Destroy(gameObject);
		}

		public void applyDamage(IDamageDealer damage)
		{
			// No health is subtracted; a hit only removes the bullet.
			Destroy(gameObject);
		}

		public int frameCooldown
		{
			get {return 0;}
			set {}
		}

		public int startCooldown
		{
			get {return 0;}
			set {}
		}

		public bool invulnerable
		{
			get {return false;}
			set {}
		}
	}
}
