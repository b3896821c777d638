/*
 * Drives a boss as a stage machine. StageChange acts on currStage, starting either the entrance
 * tween or one of three looping movement coroutines. Each coroutine sets the next stage to wait
 * and calls StageChange again when its tween completes. FixedUpdate ticks the attack timer and the
 * wait countdown. When the wait runs out, the next stage is picked in order, or at random at half
 * health or less, and a move tween calls StageChange on arrival. Death comes from the health event
 * or from zero hearts, and it hides the boss UI.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using TELRATEC.APB.Game;
using TELRATEC.APB.Game.Effects;
using UnityEngine;

namespace TELRATEC.APB.Game.Behaviour.Enemy.Boss
{
    public class QueenBeeAiNew : BasicBehaviour
    {
        BasicWeapon weapon;
        Animator anim;

        #region public values
        /// <summary>
        /// Delay in seconds between triggering the attack animation and the shot or swarm spawn in
        /// PauseThenFire.
        /// </summary>
        float timeBetweenAnimationAndActualAttack = 0.6f;

        /// <summary>
        /// Length in seconds of each single move tween: every stage leg, the entrance's last leg
        /// and the wait moves.
        /// </summary>
        public float duration;

        //EaseType's
        public Ease horizontalEaseType;
        /// <summary>
        /// Only stage one's vertical legs use this. Stages two and three use the horizontal ease
        /// for every leg.
        /// </summary>
        public Ease verticalEaseType;

        //Boss Code
        public GameObject swarmObject;

        //Transition between Movement Stages

        public float waitStageTime;

        //Used to Manage How Many Times The Boss Repeats The Cycles 
        public List<int> loopCycleList;

        /// <summary>
        /// Seconds between attacks. The countdown only starts once stage one begins.
        /// </summary>
        public float fireTimer;
        #endregion

        /// <summary>
        /// Declared order matters: indices 1 to 3 are the three attack stages that randomStage and
        /// esvIndex index into.
        /// </summary>
        private enum EnemyStages
        {
            entrance,
            stg1,
            stg2,
            stg3,
            wait,
            death
        };

        private Array enemyStageValues = Enum.GetValues(typeof(EnemyStages));

        /// <summary>
        /// True while the boss is in the wait stage. It enables the wait countdown and makes
        /// attacks spawn the swarm instead of firing.
        /// </summary>
        private bool waitstage = false;
        private EnemyStages currStage;
        /// <summary>
        /// Seconds left in the current wait. It is reset to waitStageTime each time a stage starts.
        /// </summary>
        private float waitTimer;

        private EnemyStages randomStage
        {
            // Random.Range with ints excludes the upper bound, so this yields index 1 or 2 (stg1
            // or stg2), never stg3.
            get { return (EnemyStages)enemyStageValues.GetValue(UnityEngine.Random.Range(1, 3)); }
        }

        /// <summary>
        /// Index of the next stage in the fixed rotation. It starts at 2 because stage one runs
        /// right after the entrance, and it cycles 2, 3, 1.
        /// </summary>
        private int esvIndex = 2;
        /// <summary>
        /// A value of -1 marks the attack timer as not started, and weaponFire skips it until
        /// StageOne sets it.
        /// </summary>
        private float timeToNextAttack = -1.0F;

        private bool alreadyAttackedThisUpdate;


        #region Unity Functions
        void Start()
        {
            weapon = GetComponent<BasicWeapon>();
            anim = GetComponent<Animator>();
            // The death event routes through StageChange so the boss UI is hidden.
            health.EntityDeath += (sender, e) => { currStage = EnemyStages.death; StageChange(); };
            // currStage defaults to entrance, the first enum value, so this first call starts the
            // entrance.
            StageChange();

        }

        private void StageChange()
        {
            switch (currStage)
            {
                case EnemyStages.entrance:
                    EntranceStage();
                    currStage = EnemyStages.stg1;
                    waitTimer = waitStageTime;
                    // Shows the boss UI with its name as the fight begins.
                    Singleton<GameCore>.Instance.OnUIDisplay(this, new GameEvent("Queen Bee"));
                    break;
                case EnemyStages.stg1:
                    // The coroutine runs on its own while currStage is set to wait right away, so
                    // the coroutine's final StageChange call enters the wait transition.
                    StartCoroutine(StageOne());
                    currStage = EnemyStages.wait;
                    waitTimer = waitStageTime;
                    break;
                case EnemyStages.stg2:
                    StartCoroutine(StageTwo());
                    currStage = EnemyStages.wait;
                    waitTimer = waitStageTime;
                    break;
                case EnemyStages.stg3:
                    StartCoroutine(StageThree());
                    currStage = EnemyStages.wait;
                    waitTimer = waitStageTime;
                    break;
                case EnemyStages.wait:
                    WaitStageTransition();
                    break;
                case EnemyStages.death:
                    Singleton<GameCore>.Instance.OnUIHide(this, new GameEvent());
                    break;
                default: break;
            }
        }

        /// <summary>
        /// The sequence runs 3 + 2 + 3 + duration seconds. Its completion calls StageChange with
        /// currStage already set to stg1.
        /// </summary>
        private void EntranceStage()
        {
            // Disable damage as enemy is entering
            damageable.invulnerable = true;
            Sequence entranceSequence = DOTween.Sequence();
            entranceSequence
                .Append(transform.DOLocalMoveY(100f, 3f).SetEase(Ease.InOutQuad))
                .AppendInterval(2f)
                .Append(transform.DOShakePosition(3, 10, 10, 50)) // Duration, Strength, Vibrato, Randomness
                .Append(transform.DOLocalMove(new Vector3(278f, 129f), duration).SetEase(Ease.InOutQuad))
                .OnComplete(StageChange);
            entranceSequence.Play();
        }

        private IEnumerator StageOne()
        {
            // Enable damage So that the queen bee can be hurt
            damageable.invulnerable = false;
            // Starts the attack countdown; before this, weaponFire does nothing.
            timeToNextAttack = fireTimer;

            // loopCycleList needs at least three entries, one per stage, and index 0 is stage
            // one's loop count.
            int _loopcycle = loopCycleList[0];
            Sequence stageOneSeq = DOTween.Sequence();
            // The legs trace a rectangle between x ±278 and y 30 to 129, starting and ending at
            // (278, 129) where the entrance left the boss, so Restart loops join without a jump.
            stageOneSeq
                .Append(transform.DOLocalMove(new Vector3(-278f, 129f), duration).SetEase(horizontalEaseType))
                .Append(transform.DOLocalMove(new Vector3(-278f, 30f), duration).SetEase(verticalEaseType))
                .Append(transform.DOLocalMove(new Vector3(278f, 30f), duration).SetEase(horizontalEaseType))
                .Append(transform.DOLocalMove(new Vector3(278, 129f), duration).SetEase(verticalEaseType))
                .SetLoops(_loopcycle, LoopType.Restart);
            stageOneSeq.Play();
            // Each loop takes 4 × duration. With 3 loops and a duration of 2, StageChange is
            // reached after 24 seconds.
            yield return stageOneSeq.WaitForCompletion();
            StageChange();
        }

        private IEnumerator StageTwo()
        {
            int _loopcycle = loopCycleList[1];
            Sequence stageTwoSeq = DOTween.Sequence();
            // Yoyo loops play the four legs forward and then backward. An odd loop count ends at
            // (-278, 12), and an even count returns to the starting point.
            stageTwoSeq
                .Append(transform.DOLocalMove(new Vector3(186f, 94f), duration).SetEase(horizontalEaseType))
                .Append(transform.DOLocalMove(new Vector3(10f, 12f), duration).SetEase(horizontalEaseType))
                .Append(transform.DOLocalMove(new Vector3(-186f, 94f), duration).SetEase(horizontalEaseType))
                .Append(transform.DOLocalMove(new Vector3(-278f, 12f), duration).SetEase(horizontalEaseType))
                .SetLoops(_loopcycle, LoopType.Yoyo);
            stageTwoSeq.Play();
            yield return stageTwoSeq.WaitForCompletion();
            StageChange();
        }

        private IEnumerator StageThree()
        {
            int _loopcycle = loopCycleList[2];
            Sequence stageThreeSeq = DOTween.Sequence();
            // Eight legs zigzag between x ±278 across y 129, 90 and 15, ending at (278, 129).
            stageThreeSeq
                .Append(transform.DOLocalMove(new Vector3(-278f, 129f), duration).SetEase(horizontalEaseType))
                .Append(transform.DOLocalMove(new Vector3(-278f, 90f), duration).SetEase(horizontalEaseType))
                .Append(transform.DOLocalMove(new Vector3(278f, 90f), duration).SetEase(horizontalEaseType))
                .Append(transform.DOLocalMove(new Vector3(278f, 15f), duration).SetEase(horizontalEaseType))
                .Append(transform.DOLocalMove(new Vector3(-278f, 15f), duration).SetEase(horizontalEaseType))
                .Append(transform.DOLocalMove(new Vector3(278f, 90f), duration).SetEase(horizontalEaseType))
                .Append(transform.DOLocalMove(new Vector3(-278f, 90f), duration).SetEase(horizontalEaseType))
                .Append(transform.DOLocalMove(new Vector3(278f, 129f), duration).SetEase(horizontalEaseType))
                .SetLoops(_loopcycle, LoopType.Restart);
            stageThreeSeq.Play();
            yield return stageThreeSeq.WaitForCompletion();
            StageChange();
        }

        private void WaitStageTransition()
        {
            // The flag is set without waiting for the tween, so the countdown starts while the
            // boss is still moving to (0, 80).
            transform.DOLocalMove(new Vector3(0, 80f), duration);
            waitstage = true;
        }

        private void WaitStage()
        {
            if (waitstage)
            {
                // Uses fixedDeltaTime because this runs from FixedUpdate.
                waitTimer -= Time.fixedDeltaTime;

                if (waitTimer <= 0)
                {
                    //half of their hp, enemies go crazy and can repeat stages
                    if (health.Hearts <= health.HeartsMax / 2f)
                    {
                        // This branch leaves esvIndex unchanged, so the move tween below follows
                        // the current esvIndex rather than the random stage.
                        currStage = randomStage;
                    }
                    else
                    {
                        //attack pattern, can't repeat stages
                        currStage = (EnemyStages)enemyStageValues.GetValue(esvIndex);
                        // Wraps 3 back to 1, so the ordered cycle runs stg2, stg3, stg1, stg2 and
                        // so on.
                        if (esvIndex == 3)
                        {
                            esvIndex = 1;
                        }
                        else
                        {
                            esvIndex++;
                        }
                    }

                    // The destination is chosen by esvIndex after it has advanced, and each
                    // arrival calls StageChange to start currStage. Clearing waitstage stops the
                    // countdown.
                    if (esvIndex == 1)
                    {
                        transform.DOLocalMove(new Vector3(278f, 129f), duration).SetEase(Ease.InOutQuad).OnComplete(StageChange);
                        waitstage = false;
                    }
                    else if (esvIndex == 2)
                    {
                        transform.DOLocalMove(new Vector3(300f, 12f), duration).SetEase(Ease.InOutQuad).OnComplete(StageChange);
                        waitstage = false;
                    }
                    else if (esvIndex == 3)
                    {
                        transform.DOLocalMove(new Vector3(278, 129f), duration).SetEase(Ease.InOutQuad).OnComplete(StageChange);
                        waitstage = false;
                    }
                }
            }
        }

        /// <summary>
        /// Aims and triggers the attack animation, then waits. After the delay it either fires or
        /// spawns the swarm, depending on waitstage at that moment.
        /// </summary>
        private IEnumerator PauseThenFire()
        {
            // Aim at the player so we won't miss
            weapon.Direction = GameCore.Player.transform.localPosition;
            anim.SetTrigger("Attack");
            // Wait until the Animation is supposed to "Hit"
            yield return new WaitForSeconds(timeBetweenAnimationAndActualAttack);

            //on transition period when boss is offscreen
            if (waitstage)
            {
                // Spawns the swarm at the boss's position instead of firing.
                Instantiate(swarmObject, transform.position, transform.rotation);
            }
            else
            {
                //Continue normal weapon fire
                weaponManager.FireTagged("acid");
            }
            // Change Animation to the "idle fly" Animation
            anim.SetTrigger("Idle");
        }

        /// <summary>
        /// Counts down by fixedDeltaTime. When the timer drops below zero it starts an attack and
        /// resets to fireTimer, so a fireTimer of 1.5 gives roughly one attack every 1.5 seconds.
        /// </summary>
        private void weaponFire()
        {
            if (timeToNextAttack != -1f)
            {
                timeToNextAttack -= Time.fixedDeltaTime;

                if (timeToNextAttack < 0f)
                {

                    StartCoroutine(PauseThenFire());

                    alreadyAttackedThisUpdate = true;

                    timeToNextAttack = fireTimer;

                }

            }
        }

        private void FixedUpdate()
        {
            weaponFire();
            WaitStage();

            // This is a second route to death besides the EntityDeath event, and it runs on each
            // fixed step while hearts stay at zero.
            if (health.Hearts == 0)
            {
                currStage = EnemyStages.death;
                StageChange();
            }
        }

        #endregion
    }
}
