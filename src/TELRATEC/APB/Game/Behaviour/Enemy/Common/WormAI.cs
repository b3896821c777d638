/*
 * Moves an enemy downward until it is roughly above the player, then loops between a short stop
 * and a leap at leapSpeed. StateChange sets the motor and animator for the new state and stores in
 * updater the per-tick check that leads out of it, which FixedUpdate calls; each check is named
 * for the state it leads into. Prepare stops the motor and UpdateLeap counts 30 ticks before
 * leaping; the leap keeps the direction set at entrance, and UpdateReset counts 15 ticks before
 * returning to prepare. The timer field is the shared tick counter, reset to 0 on entering prepare
 * and leap.
 */
using UnityEngine;
using TELRATEC.APB.Game;

namespace TELRATEC.APB.Game.Behaviour.Enemy.Common
{
    /// <summary>
    /// worm ai logic.
    /// </summary>
    public class WormAi : BasicBehaviour
    {
        EntityCore env;
        private Animator anim;
        public enemyStates enemyState = enemyStates.entrance;

        public enum enemyStates
        {
            entrance = 0,
            prepare = 1,
            leap = 2

        }

        private delegate void EnemyUpdater();

        private EnemyUpdater updater;

        public float moveSpeed = 50;

        public float leapSpeed = 500;

        /// <summary>
        /// -1 until prepare; UpdateLeap and UpdateReset count ticks in it.
        /// </summary>
        private float timer = -1;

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
                    motor.direction = new Vector2(0, -50);
                    motor.speed = moveSpeed;
                    updater = new EnemyUpdater(UpdatePrepare);
                    break;
                case enemyStates.prepare:
                    enemyState = enemyStates.prepare;
                    timer = 0;
                    // Speed drops to zero but the entrance direction stays, so the leap moves the
                    // same way.
                    motor.speed = 0;
                    anim.SetTrigger("Prepare");
                    updater = new EnemyUpdater(UpdateLeap);
                    break;
                case enemyStates.leap:
                    enemyState = enemyStates.leap;
                    motor.speed = leapSpeed;
                    timer = 0;
                    anim.SetTrigger("Attack");
                    updater = new EnemyUpdater(UpdateReset);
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

        private void UpdatePrepare()
        {
            // Player at x 100, y 0: a worm at x 125, y 40 passes, while one at x 131, or at y 0,
            // does not.
            if((transform.position.x >= (GameCore.Player.transform.position.x - 30)) & (transform.position.x <= (GameCore.Player.transform.position.x + 30))& (transform.position.y > GameCore.Player.transform.position.y))
            {
                StateChange(enemyStates.prepare);
            }
        }


        private void UpdateLeap()
        {
            // Starts at 0 and is incremented before the test, so the leap begins on the 30th tick.
            timer++;
            if (timer >= 30)
            {
                StateChange(enemyStates.leap);
            }
        }

        private void UpdateReset()
        {
            if (timer >= 0)
            {
                timer++;
            }
            // After 15 ticks of leap the worm stops again in prepare, and the cycle repeats.
            if (timer >= 15)
            {
                StateChange(enemyStates.prepare);
            }
        }


        /// <summary>
        /// Draws a line between enemy and player for debugging 
        /// </summary>
        private void OnDrawGizmosSelected()
        {
            Color originalColor = Gizmos.color;
            Gizmos.color = Color.red;
            Vector3 start = this.transform.position;
            // Uses GameCore.Player directly rather than a tag lookup.
            Vector3 end = GameCore.Player.transform.position;
            Gizmos.DrawLine(start, end);
            Gizmos.color = originalColor;
        }
    }
}
