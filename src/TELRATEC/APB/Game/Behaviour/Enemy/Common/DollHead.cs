/*
 * Moves a spawned head toward the point where the tagged target stood when the head spawned, then
 * back the other way, and then destroys the head. Start goes straight to attack, which records the
 * start point and destination once. FixedUpdate runs the current updater each physics step, and
 * each updater counts 90 steps before the next change.
 */
using UnityEngine;

namespace TELRATEC.APB.Game.Behaviour.Enemy.Common
{
    public class DollHead : BasicBehaviour
    {
        public enum enemyStates
         {attack,
         recall,}
       delegate void EnemyUpdater();
        private GameObject targetObject { get { return GameObject.FindGameObjectWithTag(TargetObjectTag); } }
       private BasicWeapon weapon;
       private EntityCore env;
       public enemyStates enemyState;
       private EnemyUpdater updater;
       private Animator anim;
       private CircleCollider2D circleCollider;
       public float moveSpeed = 300.0f;
       /// <summary>
       /// Both points are fixed when attack begins; a target that moves afterward is not followed.
       /// </summary>
       private Vector3 moveStartPoint;
       private Vector3 moveDestination;
       public string TargetObjectTag = "Player";
       private float timer;

       private void Start()
        {
                //setup all your variables;
          weapon = GetComponent<BasicWeapon>();
          env = GetComponent<EntityCore>();
          anim = GetComponent<Animator>();
          circleCollider = GetComponent<CircleCollider2D>();

            //Change to beginning enemyState.
          StateChange(enemyStates.attack);
        }

        private void StateChange(enemyStates eState)
        {
            switch(eState)
            {

                case enemyStates.attack:
                enemyState = enemyStates.attack;
                timer = 0.0f;
                moveStartPoint = transform.position;
                moveDestination = targetObject.transform.position;
                // The aim is set once from the stored points, so the outward leg is a straight
                // line.
                motor.direction = moveDestination - moveStartPoint;
                motor.speed = moveSpeed;
                updater = UpdateAttack;
                break;
                case enemyStates.recall:
                enemyState = enemyStates.recall;
                timer = 0.0f;
                // The exact reverse of the launch direction, at the same speed and for the same 90
                // steps, so the return leg mirrors the outward one.
                motor.direction = moveStartPoint - moveDestination;
                motor.speed = moveSpeed;
                updater = UpdateReturn;
                break;
            }
        }

        void FixedUpdate()
        {
           if (updater != null)
               updater();
        }
        void UpdateAttack()
        {
            timer++;
            // 90 fixed steps, which is 1.8 s at a 0.02 s step.
            if (timer >= 90f)
            {
                StateChange(enemyStates.recall);
            }
        }

        void UpdateReturn()
        {
            timer++;
            if (timer >= 90f)
            {
                timer = 0;
                Destroy(gameObject);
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
