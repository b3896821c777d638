/*
 * Moves a fly enemy through inspector offsets, pausing between moves to look around and shoot at
 * the player, and removes it after the last move. StateChange sets up each state and points the
 * updater delegate at that state's handler, which FixedUpdate calls each physics step. Each
 * handler counts stageTimer down and calls StateChange when it runs out.
 */
using DG.Tweening;
using UnityEngine;
namespace TELRATEC.APB.Game.Behaviour.Enemy.Common
{
    public class BlueBottleFlyAI : BasicBehaviour
    {
        private Animator anim;
        private BasicWeapon weapon;

        #region private variables
        private delegate void EnemyUpdater();
        private EnemyUpdater updater;

        private enum EnemyStates
        {
            move, attack, death
        }

        public Ease easeType;
        /// <summary>
        /// Offsets are relative to each move's start; at least one entry is needed, because the
        /// first move reads index 0.
        /// </summary>
        public Vector2[] DirectionToMovePoints; //tells the ai where to move 

        Vector3 moveStartPoint;
        Vector3 moveEndPoint;

        public float MoveSpeed = 100;

        float LookTime = 2.4f;
        float ShootTime = 1.1f;

        int currentAttackPointIndex = -1;
        float stageTimer;
        #endregion

        #region in-editor stuff
        /// <summary>
        /// Draws the path as chained offsets from the current position, with a sphere at each
        /// joint; it draws only with two or more offsets.
        /// </summary>
        private void OnDrawGizmosSelected()
        {
            if (DirectionToMovePoints.Length > 1)
            {
                Color oldC = Gizmos.color;
                Gizmos.color = Color.red;
                Vector3 startingPoint = transform.position;
                for (int i = 0; i < DirectionToMovePoints.Length - 1; i++)
                {
                    Vector3 endingPoint = startingPoint + new Vector3(DirectionToMovePoints[i].x, DirectionToMovePoints[i].y, 0);
                    Gizmos.DrawLine(startingPoint, endingPoint);
                    Gizmos.DrawSphere(endingPoint, 35f);
                    startingPoint = endingPoint;
                }
                Gizmos.DrawLine(startingPoint, startingPoint + new Vector3(DirectionToMovePoints[DirectionToMovePoints.Length - 1].x, DirectionToMovePoints[DirectionToMovePoints.Length - 1].y, 0));
                Gizmos.color = oldC;
            }
        }
        #endregion

        void Start()
        {
            anim = GetComponent<Animator>();
            weapon = GetComponent<BasicWeapon>();
            StateChange(EnemyStates.move);
        }

        void StateChange(EnemyStates eState)
        {
            switch (eState)
            {
                case EnemyStates.move:
                    Core.OnEvent(this, new GameEvent(GameEvent.T.EntityFire, "move")); //for the movement sound 
                    // Incremented first, so the index starts at -1 and the first move uses index
                    // 0.
                    currentAttackPointIndex++;
                    moveStartPoint = transform.position;
                    moveEndPoint = moveStartPoint + new Vector3(DirectionToMovePoints[currentAttackPointIndex].x, DirectionToMovePoints[currentAttackPointIndex].y, 0);
                    Vector3 direction = moveEndPoint - moveStartPoint;
                    // Move time is distance over speed; for example, offset (300, 400) at
                    // MoveSpeed 100 is 500 units, so 5 seconds.
                    stageTimer = direction.magnitude / MoveSpeed;
                    motor.speed = MoveSpeed;
                    motor.direction = direction;
                    anim.SetBool("faceRight", (direction.x > 0)); //direction the Ai is facing
                    updater = UpdateMove;
                    break;
                case EnemyStates.attack:
                    // The attack lasts 3.5 seconds in all: 2.4 looking around, then 1.1 for the
                    // shot.
                    stageTimer = LookTime + ShootTime;
                    motor.speed = 0;
                    anim.SetTrigger("lookAround");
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
            {
                updater();
            }
        }

        void UpdateMove()
        {
            stageTimer -= Time.fixedDeltaTime;
            if (stageTimer < 0)
            {
                // No attack follows the last offset; with three offsets the fly moves, attacks,
                // moves, attacks, moves and is then destroyed.
                if (DirectionToMovePoints.Length - 1 == currentAttackPointIndex)
                {
                    StateChange(EnemyStates.death);         //on last attack mode, it will change to death
                }
                else
                {
                    StateChange(EnemyStates.attack);
                }
            }
        }
        void UpdateAttack() //all the attacking player code is here          
        {
            stageTimer -= Time.fixedDeltaTime;
            FindTargetObject();
            if (stageTimer < 0)
            {
                StateChange(EnemyStates.move);            //sets the movemnet when the attack is over
            }
            else if (stageTimer < ShootTime && stageTimer > ShootTime - Time.fixedDeltaTime) //fires the shot
            {
                anim.SetBool("shoot", true);
            }
        }

        private void UpdateDeath()
        {
            stageTimer -= Time.fixedDeltaTime;
            Destroy(gameObject);
        }

        void FindTargetObject()
        {
            // Re-aimed on every attack step, so the shot follows the player's latest position.
            weapon.Direction = GameCore.Player.transform.localPosition - transform.localPosition; //the player position in relation to the ai
        }

        void FireWithSound()
        {
            Core.OnEvent(this, new GameEvent(GameEvent.T.EntityFire, "fire"));
            weapon.Fire(); //used to fire the ink
        }

        void ChargeSound()
        {
            Core.OnEvent(this, new GameEvent(GameEvent.T.EntityFire, "charge"));
        }
    }

}
