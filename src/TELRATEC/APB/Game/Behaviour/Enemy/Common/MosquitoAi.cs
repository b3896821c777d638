using UnityEngine;
using TELRATEC.APB.Game;
using DG.Tweening;

namespace TELRATEC.APB.Game.Behaviour.Enemy.Common
{
    /// <summary>
    /// mosquito ai and charge.
    /// </summary>
    public class MosquitoAi : BasicBehaviour
    {
        private Animator anim;

        public enemyStates enemyState = enemyStates.wait;

        /// <summary>
        /// Toggles Auto Target if it is supposed to be aggressive towards an object
        /// </summary>
        public bool autoAim = false;

        public bool isBanking = false;

        /// <summary>
        /// Which direction it would be after it enters the map
        /// </summary>
        public Vector2 direction;

        /// <summary>
        /// What acceleration the enemy will do
        /// </summary>
        public Vector2 acceleration = new Vector2(400, 0);

        /// <summary>
        /// How fast after charging
        /// </summary>
        public float chargeSpeed;

        /// <summary>
        /// How long before charging
        /// </summary>
        public float delayTimer;

        private float timer = -1;

        /// <summary>
        /// Which direction it would be from Charging
        /// </summary>
        public float alignment;

        /// <summary>
        /// Drop Rate
        /// </summary>
        [SerializeField] private float dropRate = 40f;

        /// <summary>
        /// enemy states.
        /// </summary>
        public enum enemyStates
        {
            wait = 0,
            entrance = 1,
            prepare = 2,
            charge = 3

        }

        /// <summary>
        /// Random.Range with ints excludes the upper bound, so Chance is 1 to 99; a dropRate of 40
        /// gives true for 40 to 99, which is 60 of 99.
        /// </summary>
        private bool dropItem()
        {
            float Chance = Random.Range(1, 100);
            if (Chance >= dropRate)
            {
                return true;
            }
            return false;
        }

        // Use this for initialization
        void Start()
        {
            anim = GetComponent<Animator>();
            StageChange(enemyStates.entrance);
        }

        /// <summary>
        /// Basic Controller for the behavior based upon states
        /// </summary>
        private void StageChange(enemyStates eState)
        {
            // The entity core is looked up on every transition, and each state except wait sends
            // an EntityFire event tagged with its state name.
            EntityCore owner = gameObject.GetEntityCore();
            switch (eState)
            {
                case enemyStates.wait:
                    enemyState = enemyStates.wait;
                    motor.speed = 0.0f;
                    motor.direction = new Vector2(0, 0);
                    break;
                case enemyStates.entrance:
                    // This event is sent before the state fields change, so a listener still sees
                    // the old enemyState.
                    owner.OnEvent(this, new GameEvent(GameEvent.T.EntityFire, "entrance"));
                    enemyState = enemyStates.entrance;
                    motor.direction = new Vector2(0, -50);
                    motor.speed = 100;
                    // Starting the timer here lets FixedUpdate count ticks toward delayTimer;
                    // while it is -1 nothing counts.
                    timer = 0;
                    break;
                case enemyStates.prepare:
                    owner.OnEvent(this, new GameEvent(GameEvent.T.EntityFire, "prepare"));
                    enemyState = enemyStates.prepare;
                    motor.direction = new Vector2(0, 0);
                    motor.speed = 0;
                    anim.SetTrigger("PrepCharge");
                    break;
                case enemyStates.charge:
                    owner.OnEvent(this, new GameEvent(GameEvent.T.EntityFire, "charge"));
                    // With auto aim it always targets the player.
                    if (autoAim)
                    {
                        enemyState = enemyStates.charge;
                        // The direction is the raw offset to the player, taken once at the moment
                        // the charge starts.
                        motor.direction = GameCore.Player.transform.position - transform.position;
                        motor.speed = chargeSpeed;
                    }
                    // Without auto aim it charges in the set direction.
                    else
                    {
                        enemyState = enemyStates.charge;
                        motor.direction = direction;
                        motor.speed = chargeSpeed;
                        // This means it should have an alignment during its charge.
                        if (isBanking == true)
                        {
                            CheckAlignment();
                            motor.acceleration = acceleration;
                            motor.Play();
                        }
                    }
                    break;
            }
        }
        void OnDestroy()
        {
            EntityCore owner = gameObject.GetEntityCore();
            // The death event is sent while the object is being destroyed, so listeners such as
            // SpokeTracker can drop this entity.
            owner.OnEvent(this, new GameEvent(GameEvent.T.EntityDeath, "die"));
        }

        // FixedUpdate is called once per tick
        void FixedUpdate()
        {
            if (timer >= 0)
            {
                timer++;
            }
            // The timer counts whole ticks and is compared exactly, so delayTimer must be a whole
            // number, or prepare never comes.
            if (timer == delayTimer)
            {
                StageChange(enemyStates.prepare);
            }
        }

        /// <summary>
        /// Points the motor at the player's local position.
        /// </summary>
        private void FindTargetObject()
        {
            // This uses the player's local position alone, not the offset from this enemy.
            motor.direction = GameCore.Player.transform.localPosition;
        }

        /// <summary>
        /// A Function to determine whether or not to transition into a 45 degree charge animation state.
        /// </summary>
        private void CheckAlignment()
        {
            // Alignment is compared exactly, so only 0.8 and -0.8 change the animator float.
            if (alignment == 0.8f)
            {
                anim.SetFloat("Alignment", 0.8f);
            }
            else if (alignment == -0.8f)
            {
                anim.SetFloat("Alignment", -0.8f);
            }
        }

        /// <summary>
        /// A Function used to show you where the Charge will go if aiming towards the target.
        /// </summary>
        void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            if (autoAim == true)
            {
                // The gizmo draws the line to the player offset by direction, not to the point the
                // charge aims at.
                Gizmos.DrawLine(transform.position, GameCore.Player.transform.position + (Vector3)direction);
            }

        }
    }
}
