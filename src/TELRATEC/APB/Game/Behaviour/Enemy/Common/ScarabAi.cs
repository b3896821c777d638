/*
 * Runs an enemy through entrance, prepare, chase and attack, with speed rising at each step while
 * it heads for the object found by TargetObjectTag. StateChange sets the motor speed, animator
 * trigger and timer for the new state and stores in updater the check that leads out of it;
 * FixedUpdate calls that check once per tick. Each check is named for the state it leads to.
 * Entrance moves down or diagonally until the target is within closeEnoughDistance; prepare and
 * chase re-aim every tick and each last 60 ticks. Attack sets timer to -1, which leaves the
 * installed check doing nothing, so the final heading and speed persist.
 */
using UnityEngine;
using TELRATEC.APB.Game;

namespace TELRATEC.APB.Game.Behaviour.Enemy.Common
{
    /// <summary>
    /// scarab ai logic.
    /// </summary>
    public class ScarabAi : BasicBehaviour
    {
        EntityCore env;
        private Animator anim;
        public enemyStates enemyState = enemyStates.entrance;
        /// <summary>
        /// Picks the entrance heading; down is the default as the zero value.
        /// </summary>
        public startDirections startDirection;
        /// <summary>
        /// States.
        /// </summary>
        public enum enemyStates
        {
            entrance = 0,
            prepare = 1,
            chase = 2,
            attack = 3

        }

        public enum startDirections
        {
            down = 0,
            left = 1,
            right = 2
        }

        /// <summary>
        /// Signature shared by the per-tick checks stored in updater.
        /// </summary>
        private delegate void EnemyUpdater();

        /// <summary>
        /// FixedUpdate skips the call while this is null.
        /// </summary>
        private EnemyUpdater updater;

        public float moveSpeed = 50;

        public string TargetObjectTag = "Player";
        GameObject targetObject
        {
            get
            {
                return GameObject.FindGameObjectWithTag(TargetObjectTag);
            }
        }

        /// <summary>
        /// Distance below which entrance gives way to prepare.
        /// </summary>
        public float closeEnoughDistance = 150f;

        /// <summary>
        /// Shared tick counter: prepare and chase reset it to 0, UpdateChase and UpdateAttack add
        /// one per tick, and attack sets it to -1.
        /// </summary>
        private float timer = -1f;

        // Use this for initialization
        void Start()
        {
            env = GetComponent<EntityCore>();
            anim = GetComponent<Animator>();
            StateChange(enemyStates.entrance);
        }

        private void StateChange(enemyStates eState)
        {
            switch (eState)
            {
                case enemyStates.entrance:
                    enemyState = enemyStates.entrance;
                    if (startDirection == startDirections.down)
                    {
                        motor.direction = new Vector2(0, -50);
                    }
                    // Left and right add a horizontal part of 45 with opposite signs to the same
                    // downward part.
                    if (startDirection == startDirections.left)
                    {
                        motor.direction = new Vector2(-45, -50);
                    }
                    if (startDirection == startDirections.right)
                    {
                        motor.direction = new Vector2(45, -50);
                    }
                    
                    motor.speed = moveSpeed;
                    // Installs the check that leads into prepare, not a routine that runs during
                    // prepare.
                    updater = new EnemyUpdater(UpdatePrepare);
                    break;
                case enemyStates.prepare:
                    enemyState = enemyStates.prepare;
                    // Resetting here lets UpdateChase count this state's 60 ticks from zero.
                    timer = 0;
                    // Half speed, 25 with the default moveSpeed of 50, while UpdateChase steers
                    // toward the target.
                    motor.speed = moveSpeed / 2;
                    anim.SetTrigger("Prepare");
                    updater = new EnemyUpdater(UpdateChase);
                    break;
                case enemyStates.chase:
                    enemyState = enemyStates.chase;
                    timer = 0;
                    // Holds only until the first UpdateAttack tick replaces it with 4 * timer.
                    motor.speed = 2 * moveSpeed;
                    anim.SetTrigger("Chase");
                    updater = new EnemyUpdater(UpdateAttack);
                    break;
                case enemyStates.attack:
                    enemyState = enemyStates.attack;
                    motor.speed = 15 * moveSpeed;
                    // UpdateAttack stays installed but with timer at -1 it neither counts, re-aims
                    // nor changes speed.
                    timer = -1;
                    anim.SetTrigger("Attack");
                    break;
            }
        }

        // FixedUpdate is called once per tick
        void FixedUpdate()
        {
            if (updater != null)
            {
                updater();
            }
        }

        private bool enemyIsCloseEnoughToPlayer()
        {
            Vector3 enemyPosition = transform.position;
            Vector3 playerPosition = targetObject.transform.position;
            Vector3 diff = playerPosition - enemyPosition;
            float curDistance = diff.magnitude;
            // Strict comparison: at exactly closeEnoughDistance the enemy is not yet close enough.
            return curDistance < closeEnoughDistance;
        }

        private void UpdatePrepare()
        {
            
            // Once true, prepare installs a different check, so this fires once.
            if (enemyIsCloseEnoughToPlayer())
            {
                StateChange(enemyStates.prepare);
            }
        }


        private void UpdateChase()
        {
            timer ++;
            // Re-aiming from current positions every tick lets the enemy follow a moving target.
            motor.direction = targetObject.transform.position - transform.position;
            // Timer starts at 0 and is incremented before the test, so chase begins on the 60th
            // tick.
            if (timer >= 60)
            {
                StateChange(enemyStates.chase);
            }
            
        }

        private void UpdateAttack()
        {
            if (timer >= 0)
            {
                timer++;
                motor.direction = targetObject.transform.position - transform.position;
                // Overrides the speed set on entering chase: 4 on the first tick, 240 on tick 60,
                // when attack jumps to 15 * moveSpeed, 750 with the default 50.
                motor.speed = 4 * timer;
            }
            if (timer >= 60)
            {
                StateChange(enemyStates.attack);
            }
        }


        /// <summary>
        /// Draws a line between enemy and player for debugging 
        /// </summary>
        private void OnDrawGizmosSelected()
        {
            // Restoring the previous color keeps later gizmo drawing untinted.
            Color originalColor = Gizmos.color;
            Gizmos.color = Color.red;
            Vector3 start = transform.position;
            Vector3 end = targetObject.transform.position;
            Gizmos.DrawLine(start, end);
            Gizmos.color = originalColor;
        }
    }
}
