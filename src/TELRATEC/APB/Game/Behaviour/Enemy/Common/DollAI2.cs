/*
 * Runs a timed cycle for a doll enemy. It enters moving along motor.direction (0, -50). After a
 * random number of fixed steps it halts, spawns a DollHead above itself, waits 180 steps, and then
 * moves again. StateChange sets the state field, timer, motor speed and updater delegate, and
 * FixedUpdate calls that delegate each physics step. The length of each move phase is drawn afresh
 * every time move begins.
 */
using System;
using UnityEngine;
using TELRATEC.APB.Game;

namespace TELRATEC.APB.Game.Behaviour.Enemy.Common
{
    public class DollAi2 : BasicBehaviour
    {
        public enum enemyStates
         {entrance,
         move,
         attack,}
       delegate void EnemyUpdater();
        private GameObject targetObject { get { return GameObject.FindGameObjectWithTag(TargetObjectTag); } }
       private BasicWeapon weapon;
       private EntityCore env;
       public enemyStates enemyState;
       /// <summary>
       /// The number of fixed steps the move state lasts. It is overwritten with a random value
       /// each time move begins, so any Inspector value is replaced.
       /// </summary>
       public float stepSize;
       private EnemyUpdater updater;
       private Animator anim;
       private BoxCollider2D boxCollider;
       public GameObject DollHead;
       public float moveSpeed = 50.0f;
       public string TargetObjectTag = "Player";
       private float timer;

       private void Start()
        {
                //setup all your variables;
          weapon = GetComponent<BasicWeapon>();
          boxCollider = GetComponent<BoxCollider2D>();
          env = GetComponent<EntityCore>();
          anim = GetComponent<Animator>();

            //Change to beginning enemyState.
          StateChange(enemyStates.entrance);
        }

        private void StateChange(enemyStates eState)
        {
            switch(eState)
            {
                case enemyStates.entrance:
                enemyState = enemyStates.entrance;
                // The move state sets no direction, so this downward direction stays in effect for
                // every later move phase.
                motor.direction = new Vector2( 0.0f, -50f );
                motor.speed = moveSpeed;
                updater = UpdateStep;
                break;
                case enemyStates.move:
                enemyState = enemyStates.move;
                timer = 0.0f;
                // Float Random.Range includes both ends. Because timer rises by whole steps, a
                // stepSize of 75.3 ends the move on step 76.
                stepSize = UnityEngine.Random.Range(60.0f, 120.0f);
                motor.speed = moveSpeed;
                updater = UpdateAttack;
                break;
                case enemyStates.attack:
                enemyState = enemyStates.attack;
                motor.speed = 0;
                timer = 0.0f;
                // The head spawns straight above the doll, offset by half of
                // transform.localScale.y, with z at 0.
                Vector3 pos = new Vector3(transform.position.x, transform.position.y + transform.localScale.y / 2);
                Instantiate(DollHead, pos, Quaternion.identity);
                anim.SetTrigger("Attack");
                updater = UpdateReset;
                break;
            }
        }

        void FixedUpdate()
        {
           if (updater != null)
               updater();
        }

        void UpdateStep()
        {
           // Counts fixed steps, not seconds: 60 steps last 1.2 s at a 0.02 s fixed step.
           timer++;
           if (timer >= 60f)
           {
              StateChange(enemyStates.move);
           }
        }

        void UpdateAttack()
        {
           timer++;
           if (timer >= stepSize)
           {
               StateChange(enemyStates.attack);
           }
        }

        void UpdateReset()
        {
            timer++;
            // After 180 steps the doll goes back to move, which zeroes the timer and draws a new
            // stepSize.
            if(timer >= 180f)
            {
                StateChange(enemyStates.move);
            }
        }
          void OnDrawGizmosSelected()
       {
            Color originalColor = Gizmos.color;
            Gizmos.color = Color.red;

            Vector3 pos = transform.position;
            Vector3 targetPos = targetObject.transform.position;
            Gizmos.DrawLine(pos, targetPos);

            Gizmos.color = originalColor;
       }
    }
}
