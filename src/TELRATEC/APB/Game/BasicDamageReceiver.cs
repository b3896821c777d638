/*
 * Takes collision damage for an entity, subtracting the dealer's strength from health unless the
 * invulnerable flag or a frame cooldown blocks it, in which case it raises an EntityGlance event
 * instead. Start arms the start cooldown and registers OnHit and CleanUp with the entity core, and
 * CleanUp unregisters both when the entity is destroyed.
 */
using UnityEngine;
using TELRATEC.APB.Game;


namespace TELRATEC.APB.Game
{
	[AddComponentMenu("APB/Damage Receiver/Basic Damage Receiver")]
	[RequireComponent(typeof (Rigidbody2D))]
	public class BasicDamageReceiver : EntityMonoBehaviour, IDamageReceiver
	{
		[SerializeField]
		private int _frameCooldown;
		[SerializeField]
		private int _startCooldown;
		[SerializeField]
		private bool _invulnerable;

		private int _frameReady = 0;

		public int frameCooldown
		{
			get {return _frameCooldown;}
			set {_frameCooldown = value;}
		}

		public int startCooldown
		{
			get {return _startCooldown;}
			set {_startCooldown = value;}
		}

		public bool invulnerable
		{
			get {return _invulnerable;}
			set {_invulnerable = value;}
		}
		/// <summary>
		/// After a hit on frame 100 with frameCooldown 10, _frameReady is 110, so frames 100 to 109
		/// are immune.
		/// </summary>
		private bool invuln { get { return _invulnerable || Time.frameCount < _frameReady; } }

		private void Start ()
		{	
			_frameReady = Time.frameCount + _startCooldown;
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
            // The collide event must carry the Collision2D as its sender, or this cast throws.
            var collision = (Collision2D)sender;
            var damage = collision.gameObject.GetComponent<IDamageDealer>();
            if (damage != null)
            {
                // The other side's receiver takes its own part of the collision, so this side
                // takes only the damage dealt to it.
                applyDamage(damage);
            }
			
        }

		public void applyHandshake(IDamageDealer damage)
		{
			dealDamage(damage);
			// Both sides take damage: this receiver first, then the dealer's receiver with this
			// entity's own damage member.
			damage.damageReceiver.applyDamage(this.damage);
		}

		public void applyDamage(IDamageDealer damage)
		{
			dealDamage(damage);
		}

		private void dealDamage(IDamageDealer damage)
		{

			if(!invuln)
            {
			    health.addHearts(-damage.strength);
                _frameReady = Time.frameCount + _frameCooldown;
            }

			else
			{
				gameObject.GetEntityCore().OnEvent(this,
					new GameEvent(GameEvent.T.EntityGlance, "Invulnerability Prevented damage"));
			}
		}
    }
}
