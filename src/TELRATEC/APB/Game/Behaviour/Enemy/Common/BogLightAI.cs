/*
 * Drives an enemy that walks toward the object found by TargetObjectTag and stops to attack once
 * it is within closeEnoughDistance. Start enters the move state. StateChange sets the motor speed,
 * which of the two colliders is on, the animator triggers and the updater delegate. FixedUpdate
 * runs that delegate once per physics step, and the move and attack updaters measure the distance
 * each step to switch between the two states.
 */
using UnityEngine;

namespace TELRATEC.APB.Game.Behaviour.Enemy.Common
{
    public class BogLightAi : BasicBehaviour
    {
        private enum EnemyStates
        {
            entrance,
            move,
            attack,
            death
        }

        delegate void EnemyUpdater();


        private BasicWeapon weapon;
        private Animator anim;
        private BoxCollider2D boxCollider;
        private CircleCollider2D circleCollider;
        /// <summary>
        /// Runs FindGameObjectWithTag again on every access, so the gizmo, the distance check and
        /// the steering each look the target up anew; with no tagged object the result is null.
        /// </summary>
        private GameObject targetObject { get { return GameObject.FindGameObjectWithTag(TargetObjectTag); } }
        private EnemyUpdater updater;
        private float stageTimer;
        /// <summary>
        /// Seconds, counted down by Time.fixedDeltaTime in UpdateAttack, so the range is checked
        /// again about every half second of physics time.
        /// </summary>
        private float attackTime = 0.5f;
        public float moveSpeed = 100.0f;
        public string TargetObjectTag;
        public float closeEnoughDistance;

        private void OnDrawGizmosSelected()
        {
            var originalColor = Gizmos.color;
            Gizmos.color = Color.red;

            Vector3 pos = transform.position;
            Vector3 targetPos = targetObject.transform.position;
            Gizmos.DrawLine(pos, targetPos);

            Gizmos.color = originalColor;
        }

        // Use this for initialization
        private void Start()
        {
            anim = GetComponent<Animator>();
            weapon = GetComponent<BasicWeapon>();
            boxCollider = GetComponent<BoxCollider2D>();
            circleCollider = GetComponent<CircleCollider2D>();

            // The box collider is on only while moving and the circle collider only while
            // attacking; StateChange repeats this for each state.
            boxCollider.enabled = true;
            circleCollider.enabled = false;
            StateChange(EnemyStates.move);
        }
        private void StateChange(EnemyStates eState)
        {
            switch (eState)
            {
                case EnemyStates.move:

                    motor.speed = moveSpeed;
                    boxCollider.enabled = true;
                    circleCollider.enabled = false;
                    anim.ResetTrigger("Attack");
                    anim.SetTrigger("Move");

                    updater = UpdateMove;

                    break;

                case EnemyStates.attack:

                    // Each attack round reloads this timer; the motor stops, and resetting the
                    // Move trigger keeps a pending Move from firing after Attack.
                    stageTimer = attackTime;
                    motor.speed = 0f;
                    boxCollider.enabled = false;
                    circleCollider.enabled = true;
                    anim.ResetTrigger("Move");
                    anim.SetTrigger("Attack");

                    updater = UpdateAttack;
                    break;

                case EnemyStates.death:

                    updater = UpdateDeath;
                    break;
            }
        }


        void FixedUpdate()
        {
            if (updater != null)
                updater();
        }

        /// <summary>
        /// Strict comparison: at exactly closeEnoughDistance the enemy keeps moving. With
        /// closeEnoughDistance 40, a target 30 units away returns true and one 40 away returns
        /// false.
        /// </summary>
        bool enemyIsCloseEnoughToPlayer()
        {
            Vector3 pos = transform.position;
            Vector3 targetPos = targetObject.transform.position;

            return (targetPos - pos).magnitude < closeEnoughDistance;
        }

        void UpdateMove()
        {
            if (enemyIsCloseEnoughToPlayer())
            {
                StateChange(EnemyStates.attack);
            }
            else
            {
                // The direction is refreshed from the raw offset every step, so the enemy follows
                // a target that moves.
                motor.direction = targetObject.transform.position - transform.position;
            }
        }

        void UpdateAttack()
        {
            stageTimer -= Time.fixedDeltaTime;
            // When the timer runs out, the attack ends only if the target has left the range;
            // otherwise the timer is reloaded and the state stays, with no triggers set again.
            if (stageTimer < 0.0f)
            {
                if (!enemyIsCloseEnoughToPlayer())
                {
                    StateChange(EnemyStates.move);
                }
                else
                {
                    stageTimer = attackTime;
                }
            }
        }

        void UpdateDeath()
        {
            // Removes the whole game object on the first fixed step after the death updater is
            // set.
            stageTimer -= Time.fixedDeltaTime;
            Destroy(gameObject);
        }
    }
}
