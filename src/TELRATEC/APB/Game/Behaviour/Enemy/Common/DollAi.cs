/*
 * Runs a fixed timed loop for a doll enemy: 60 fixed steps of entrance along motor.direction (0,
 * -50), 120 steps of moving, then an attack that spawns a DollHead above the doll and waits 180
 * steps before moving again. StateChange sets the state field, timer, motor speed and updater
 * delegate, and FixedUpdate calls the delegate once per physics step. At a 0.02 s step, one
 * move-and-attack round lasts 300 steps, or 6 s.
 */
using UnityEngine;

namespace TELRATEC.APB.Game.Behaviour.Enemy.Common
{
    public class DollAi : BasicBehaviour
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
                // Move sets no direction of its own, so this downward heading is kept through
                // every later move phase.
                motor.direction = new Vector2( 0.0f, -50f );
                motor.speed = moveSpeed;
                updater = UpdateStep;
                break;
                case enemyStates.move:
                enemyState = enemyStates.move;
                // Zeroing the timer here lets each updater count its own phase from 0.
                timer = 0.0f;
                motor.speed = moveSpeed;
                updater = UpdateAttack;
                break;
                case enemyStates.attack:
                enemyState = enemyStates.attack;
                motor.speed = 0;
                timer = 0.0f;
                // The head spawns above the doll by half of transform.localScale.y, with z at 0.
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
           // timer rises by one per fixed step, so these thresholds are step counts and scale with
           // the fixed timestep.
           timer++;
           if (timer >= 60f)
           {
              StateChange(enemyStates.move);
           }
        }

        void UpdateAttack()
        {
           timer++;
           if (timer >= 120f)
           {
               StateChange(enemyStates.attack);
           }
        }

        void UpdateReset()
        {
            timer++;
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
