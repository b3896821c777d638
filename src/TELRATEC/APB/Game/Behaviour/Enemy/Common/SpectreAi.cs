/*
 * Cycles an enemy between showing itself to aim at the player and fading out to glide to a random
 * screen point, until its hearts reach zero. StageChange sets up each stage and stores its
 * per-tick routine in updater, which FixedUpdate calls; stageTimer is the shared countdown in
 * seconds that each routine lowers by the fixed time step. Entrance waits entranceTime, then move
 * fades the sprite, disables the collider and sends the motor toward a random point for as long as
 * the trip takes. When that runs out, attack shows the sprite for lookTime plus shootTime with one
 * Attacking trigger, then returns to move, or death destroys the object if no hearts are left.
 */
using UnityEngine;
using TELRATEC.APB.Game;
using DG.Tweening;

namespace TELRATEC.APB.Game.Behaviour.Enemy.Common
{
    /// <summary>
    /// spectre ai.
    /// </summary>
    public class SpectreAi : BasicBehaviour
    {
        private Animator anim;
        private BasicWeapon weapon;
        private SpriteRenderer sprite;
        private CircleCollider2D coll;

        public enemyStages enemyStage = enemyStages.entrance;

        public float delayTimer;

        /// <summary>
        /// Each routine subtracts Time.fixedDeltaTime and acts once this drops below zero.
        /// </summary>
        private float stageTimer;

        /// <summary>
        /// Target colors for the half-second sprite tweens in TurnInvisible.
        /// </summary>
        [SerializeField] private Color invisible;

        [SerializeField] private Color visible;

        public float movementSpeed = 100;

        /// <summary>
        /// Seconds of attack before the Attacking trigger; shootTime is what remains after it.
        /// </summary>
        [SerializeField] private float lookTime = 0.2f;

        [SerializeField] private float shootTime = 0.5f;

        /// <summary>
        /// Private, so the entrance wait is fixed at one second.
        /// </summary>
        private float entranceTime = 1f;

        private string collidedObject;

        private float dropChance;

        public enum enemyStages
        {
            entrance = 0,
            attack = 1,
            move = 2,
            death = 3
        }

        private Vector3 StartPoint;

        private Vector3 EndPoint;

        private Vector2 targetPoint;

        private delegate void EnemyUpdater();

        private EnemyUpdater updater;

        // Use this for initialization
        void Start()
        {
            anim = GetComponent<Animator>();
            sprite = GetComponent<SpriteRenderer>();
            weapon = GetComponent<BasicWeapon>();
            coll = GetComponent<CircleCollider2D>();
            StageChange(enemyStages.entrance);
        }

        private void StageChange(enemyStages eStage)
        {
            switch (eStage)
            {
                case enemyStages.entrance:
                    // Entrance sets no motor values; it only waits entranceTime seconds.
                    stageTimer = entranceTime;
                    updater = new EnemyUpdater(UpdateEntrance);
                    break;
                case enemyStages.attack:
                    // The collider is on during attack and off during move.
                    TurnInvisible(false);
                    stageTimer = lookTime + shootTime;
                    
                    updater = new EnemyUpdater(UpdateAttack);
                    break;
                case enemyStages.move:
                    TurnInvisible(true);
                    // MoveToRandomPoint also sets stageTimer to the trip time that UpdateMove
                    // counts down.
                    MoveToRandomPoint();
                    updater = new EnemyUpdater(UpdateMove);
                    break;
                case enemyStages.death:
                    // Death installs a routine, so the destroy happens on the next FixedUpdate.
                    updater = new EnemyUpdater(UpdateDeath);
                    break;

            }
        }

        private void MoveToRandomPoint()
        {

            // Integer Random.Range excludes its upper bound, so the point lies inside the main
            // camera's pixel rectangle.
            targetPoint = Camera.main.ScreenToWorldPoint(new Vector3(Random.Range(0, Camera.main.pixelWidth), Random.Range(0, Camera.main.pixelHeight)));

            StartPoint = this.transform.position;
            EndPoint = new Vector3(targetPoint.x, targetPoint.y, 0);
            motor.speed = movementSpeed;
            Vector3 result = EndPoint - StartPoint;
            motor.direction = result;

            // A 300-unit trip at movementSpeed 100 gives stageTimer 3.
            stageTimer = result.magnitude / motor.speed;



        }

        private void UpdateEntrance()
        {
            stageTimer -= Time.fixedDeltaTime;
            if (stageTimer < 0)
            {
                iTween.ColorTo(this.gameObject, iTween.Hash("color", visible, "time", 0.5f));
                StageChange(enemyStages.move);
            }
        }

        private void UpdateMove()
        {
            stageTimer -= Time.fixedDeltaTime;
            if (stageTimer < 0)
            {

                motor.speed = 0;
                // Hearts are read only at the end of each move, so reaching zero at any other time
                // takes effect after the next trip.
                if (health.Hearts != 0)
                {
                    StageChange(enemyStages.attack);
                }
                else
                {
                    StageChange(enemyStages.death);
                }

            }
        }

        private void UpdateAttack()
        {
            stageTimer -= Time.fixedDeltaTime;
            weapon.Direction = GameCore.Player.transform.localPosition;
            if (stageTimer < 0)
            {

                StageChange(enemyStages.move);

            }
            else if (stageTimer < shootTime && stageTimer > shootTime - Time.fixedDeltaTime)
            {
                // Reached on the single tick the countdown passes shootTime: with defaults the
                // stage lasts 0.7 s and this fires about 0.2 s in.
                anim.SetTrigger("Attacking");
            }
            else
            {
                // Set on every other tick of the stage, including those before Attacking.
                anim.SetTrigger("Idling");
            }

        }

        private void UpdateDeath()
        {
            Destroy(gameObject);
        }

        // FixedUpdate is called once per tick
        void FixedUpdate()
        {
            if (updater != null)
            {
                updater();
            }
        }

        private void TurnInvisible(bool isInvisible)
        {
            if (isInvisible == true)
            {
                // The collider switches at once while the color takes 0.5 s, so the sprite stays
                // visible briefly after collisions stop.
                coll.enabled = false;
                sprite.DOColor(invisible, 0.5f);
            }
            else
            {
                    coll.enabled = true;
                    sprite.DOColor(visible, 0.5f);
            }
        }

            
        void OnCollisionEnter2D(Collision2D collision)
        {
            // Only the latest collision's tag is kept.
            collidedObject = collision.gameObject.tag;
        }
        
    }
}
