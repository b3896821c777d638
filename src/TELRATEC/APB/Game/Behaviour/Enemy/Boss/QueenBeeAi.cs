/*
 * Drives the queen bee boss as a stage machine whose per-stage paths, speeds and firing come from
 * inspector pairs, copied into the Stages dictionary at Start. StageChange picks the stage and
 * starts a DOTween move. MyUpdate runs each fixed step through the updater delegate; it counts
 * down matching timers for the move and the next attack, and it calls ProceedToNextMovement when a
 * move ends. Pattern stages hand over to wait, and Update ends each wait after waitTimer seconds
 * and picks the next stage: in order at higher health, at random at half health or below. Attacks
 * fire acid, or spawn swarmObject while waiting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace TELRATEC.APB.Game.Behaviour.Enemy.Boss
{
    public class QueenBeeAi : BasicBehaviour
    {
        /// <summary>
        /// Delay in seconds between starting the Attack animation and firing.
        /// </summary>
        private const float timeBetweenAnimationAndActualAttack = 0.6f;
        public enum EnemyHealthStage
        {
            seventyFivePercent, fiftyPercent, twentyfivePercent
        }

        public enum EnemyStages
        {
            entrance, movePattern1, movePattern2, movePattern3, wait, death
        }

        [Serializable]
        public struct EnemyStagePlusStageInfoPair 
        {
            public EnemyStages enemyStage;
            public EnemyPhaseInfo StageInfo;
        }

        #region private variables
        BasicWeapon weapon;
        Animator anim;
        SpriteRenderer sprite;
        Array enemyStageValues = Enum.GetValues(typeof(EnemyStages));
        /// <summary>
        /// Filled from StagesVersionForInspector; every stage the boss can reach needs an entry,
        /// because looking up a missing key throws KeyNotFoundException.
        /// </summary>
        Dictionary<EnemyStages, EnemyPhaseInfo> Stages = new Dictionary<EnemyStages, EnemyPhaseInfo>();
        Camera camera;
        Vector3 screenEnd
        {
            get
            {
                return Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f));
            }
        }
        EnemyStages randomStage
        {
            get
            {
                // The int overload excludes 3, so this yields 1 or 2, that is movePattern1 or
                // movePattern2, never movePattern3.
                return (EnemyStages) UnityEngine.Random.Range(1, 3);
            }
        }
        EnemyStages currStage, nextStage;
        float loopCycles;
        /// <summary>
        /// Index into the current stage's moveVectors; -1 means no offset move of the stage has run
        /// yet.
        /// </summary>
        int currentMoveIndex = -1;
        /// <summary>
        /// Seconds left in the current move; -1 keeps MyUpdate from counting it.
        /// </summary>
        float timeToNextMove = -1f;
        float waitTimeElapsed;
        /// <summary>
        /// Seconds until the next attack; -1 means no attack is pending.
        /// </summary>
        float timeToNextAttack = -1f;
        Color spriteColor = Color.white;
        /// <summary>
        /// Position in enemyStageValues of the next in-order stage; it begins at 0, which is
        /// entrance.
        /// </summary>
        int esvIndex;
        private delegate void BossUpdater();
        private BossUpdater updater;
        #endregion

        #region unity inspector
        Vector2 centerScreen;

        public float waitTimer;

        public EnemyStagePlusStageInfoPair[] StagesVersionForInspector;

        public bool waitstage;
        float _loopcycles;

        public GameObject swarmObject;
        #endregion

        void Start()
        {
            weapon = GetComponent<BasicWeapon>();
            anim = GetComponent<Animator>();
            camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
            // Dictionary.Add throws ArgumentException if two inspector entries share a stage.
            foreach (EnemyStagePlusStageInfoPair i in StagesVersionForInspector)
            {
                Stages.Add(i.enemyStage, i.StageInfo);
            }
            nextStage = EnemyStages.entrance; //Start at entrance stage
            // currStage still holds its default, entrance, so StageChange takes the
            // currentMoveIndex -1 case and starts the entrance move.
            StageChange();
            centerScreen = new Vector2(camera.pixelWidth/2, camera.pixelHeight/2);
            // MyUpdate only runs from here on, because FixedUpdate skips while updater is null.
            updater = MyUpdate;
        }



        void StageChange()
        {
            bool newMoveToMake = false;
            // A new move starts when the stage changes or when entrance begins, and then
            // the boss heads to the stage's starting point.
            if(currStage != nextStage || (nextStage == EnemyStages.entrance && currentMoveIndex == -1))
            {
                newMoveToMake = true;
                if(Stages[nextStage].fireMethod == EnemyPhaseInfo.fireType.fireContinuously)
                {
                    // Continuous fire restarts its interval on each stage change; for example,
                    // timeBetweenContinuousShots 2 first fires two seconds into the stage.
                    timeToNextAttack = Stages[nextStage].timeBetweenContinuousShots;
                }
            }
            else if (currentMoveIndex == -1) //the same stage with no move left (the wait) holds until Update ends it
            {
                timeToNextMove = -1;
                return;
            }
            HealthStagecheck();
            currStage = nextStage; //before we can set next stage, we store what our current stage is
            // loopCycles is only reloaded when a stage starts, so repeats of a stage through
            // ProceedToNextMovement keep counting it down.
            if (newMoveToMake) loopCycles = Stages[currStage].loopCycles; //how many we have to loop till we end
            // Entrance and every pattern stage set wait as the next stage for when their moves run
            // out; wait sets no next stage, so it holds until Update assigns one.
            switch (currStage)
            {
                case EnemyStages.entrance:
                    nextStage = EnemyStages.wait;
                    //That is the stage we always start at so we don't have to do anything special
                    break;
                case EnemyStages.movePattern1:
                    nextStage = EnemyStages.wait;
                    break;
                case EnemyStages.movePattern2:
                    nextStage = EnemyStages.wait;
                    break;
                case EnemyStages.movePattern3:
                    nextStage = EnemyStages.wait;
                    break; 
                case EnemyStages.wait:
                    // WaitStage raises waitstage so that Update starts the wait timer, and it
                    // tweens to the wait stage's starting point.
                    WaitStage();
                    break;
                case EnemyStages.death:
                    break;
            };
            // On a new stage the boss goes to the stage's starting point; otherwise it follows
            // moveVectors[currentMoveIndex].
            MoveAlongCurrStagePath(newMoveToMake);
        }

        void WaitStage()
        {
            waitstage = true;
            transform.DOLocalMove(Stages[currStage].startingPoint, 1f);
        } 

        /// <summary>
        /// Sets the motor speed to 1.5, 2 or 3 times the current stage's moveSpeed.
        /// </summary>
        void HealthStageChange(EnemyHealthStage healthStage) //tweenspeed or bullet changes go here
        {
            switch (healthStage)
            {
                case EnemyHealthStage.seventyFivePercent:
                    motor.speed = Stages[currStage].moveSpeed * 1.5f;
                    break;
                case EnemyHealthStage.fiftyPercent:
                    motor.speed = Stages[currStage].moveSpeed * 2f;
                    break;
                case EnemyHealthStage.twentyfivePercent:
                    motor.speed = Stages[currStage].moveSpeed * 3f;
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

        void Update()
        {
            if (waitstage)
            {
                // Counted per rendered frame, and from zero again for each wait.
                waitTimeElapsed += Time.deltaTime;
                if (waitTimeElapsed >= waitTimer)
                {
                    waitTimeElapsed = 0;
                    currentMoveIndex = -1; //the next stage begins at its first move
                    // At half the hearts or fewer a random stage is picked, e.g. at 5 of 10 or 4 of 9.
                    if(health.Hearts <= health.HeartsMax / 2f)
                    {
                        waitstage = false;
                        nextStage = randomStage;
                        StageChange();
                    }
                    else {
                        waitstage = false;
                        // esvIndex runs 0, 1, 2, 3 and then wraps to 1, so the in-order stages go
                        // entrance, movePattern1, movePattern2, movePattern3, movePattern1 and so
                        // on; entrance is picked only on the first wait.
                        nextStage = (EnemyStages) enemyStageValues.GetValue(esvIndex);
                        if(esvIndex == 3)
                        {
                            esvIndex = 1;
                        }
                        else
                        {
                            esvIndex++;
                        }
                        StageChange();
                    }
                    
                }
            }
        }

        void HealthStagecheck()
        {
            // Compares hearts for exact equality with a quarter, a half and three quarters of
            // HeartsMax, so it acts only when the count lands on one of them. With HeartsMax 8
            // that is 2, 4 and 6 hearts, giving 1.5, 2 and 3 times moveSpeed; at other counts,
            // such as 3, nothing changes.
            if (health.Hearts == health.HeartsMax * .25f) //This are the three key points where we need to jump between our health stages
            {
                HealthStageChange(EnemyHealthStage.seventyFivePercent);
            }
            else if (health.Hearts == health.HeartsMax / 2f)
            {
                HealthStageChange(EnemyHealthStage.fiftyPercent);
            }
            else if (health.Hearts == health.HeartsMax * .75f)
            {
                HealthStageChange(EnemyHealthStage.twentyfivePercent);
            }

        }

        void MoveAlongCurrStagePath(bool moveToStartingPosition)
        {
            anim.SetTrigger("Idle");
            Vector3 currPosition = transform.position;
            Vector3 targetPos;
            if (moveToStartingPosition) //if we just switch states we want to jump to the starting positing
            {
                targetPos = Stages[currStage].startingPoint;
            }
            else //else we want to go to the next point in line
            {
                // Offsets in moveVectors are relative to where the boss is now, so each move
                // starts from the end of the last one.
                targetPos = currPosition + new Vector3(Stages[currStage].moveVectors[currentMoveIndex].x, Stages[currStage].moveVectors[currentMoveIndex].y, 0);
            }
            Vector3 direction = targetPos - currPosition;

            motor.speed = Stages[currStage].moveSpeed;

            // Tween time is distance over moveSpeed, and MyUpdate counts the same span down; for
            // example, 300 units at moveSpeed 100 take 3 seconds.
            timeToNextMove = direction.magnitude / Stages[currStage].moveSpeed;

            transform.DOMove(targetPos, timeToNextMove).SetEase(Stages[currStage].easeType);
        }

        #region CoRoutine
        IEnumerator Pause()
        {
            yield return new WaitForSeconds(3);
        }

        IEnumerator PauseThenFire()
        {
            // Aim is taken when the coroutine starts, so the shot 0.6 seconds later goes where the
            // player was at that moment.
            weapon.Direction = GameCore.Player.transform.position;
            anim.SetTrigger("Attack");
            yield return new WaitForSeconds(timeBetweenAnimationAndActualAttack);
            // While waiting, the boss spawns a swarm at its position instead of firing acid.
            if (currStage == EnemyStages.wait)
            {
                Instantiate(swarmObject, transform.position, transform.rotation);
            }
            else
            {
                weaponManager.FireTagged("acid");
            }
            anim.SetTrigger("Idle");
        }
        #endregion
        void MyUpdate()
        {
            // Set when this step fires, so a fireOnce stage whose move ends in the same step moves
            // on instead of firing again.
            bool wasShoot = false;
            if (timeToNextAttack != -1)
            {
                timeToNextAttack -= Time.fixedDeltaTime;
                if(timeToNextAttack < 0)
                {
                    StartCoroutine(PauseThenFire());
                    if (Stages[currStage].fireMethod == EnemyPhaseInfo.fireType.fireContinuously)
                    {
                        timeToNextAttack = Stages[currStage].timeBetweenContinuousShots;
                    }
                    else
                    {
                        timeToNextAttack = -1;
                    }
                    wasShoot = true;
                }
            }

            if (timeToNextMove != -1)
            {
                timeToNextMove -= Time.fixedDeltaTime;
                if (timeToNextMove < 0)
                {
                    // At the end of each move a fireOnce stage stops and sets the attack timer to
                    // 0, so it fires on the next step; on that step wasShoot is true and the boss
                    // moves on, so it fires once per move.
                    if (Stages[currStage].fireMethod == EnemyPhaseInfo.fireType.fireOnce && !wasShoot)
                    {
                        motor.speed = 0;
                        timeToNextAttack = 0;
                    }
                    else
                    {
                        ProceedToNextMovement();
                    }
                }
            }
        }
        private void ProceedToNextMovement()
        {
            if (Stages[currStage].moveVectors.Length == 0) //This means it doesnt move and we switch states
            {
                StageChange();
            }
            // Case 1: last move
            else if (Stages[currStage].moveVectors.Length - 1 == currentMoveIndex)
            {
                _loopcycles = Stages[currStage].loopCycles;
                // loopCycles is loaded when the stage starts and counts its repeats down here.
                if (Stages[currStage].infiniteLooping || loopCycles-- > 0) //if infinite we can just reset the index to 0
                {
                    // Restarts at index 0, not -1, so a loop does not return to the starting point
                    // but applies the first offset from where the boss is.
                    currentMoveIndex = 0;
                    nextStage = currStage;
                    StageChange();
                }
                else
                {
                    // Both branches end the stage with index -1; only the second also stops the
                    // motor. Index -1, with nextStage left at wait by the last StageChange, makes
                    // StageChange enter wait.
                    if(_loopcycles == 0)
                    {
                        currentMoveIndex = -1;
                        StageChange();
                    
                    }
                    else
                    {
                        motor.speed = 0;
                        currentMoveIndex = -1;
                        StageChange();
                    }
                }
            } else
                {
                // From -1 this moves to index 0, the first offset after the starting point.
                currentMoveIndex++;
                nextStage = currStage; //another move within this state
                StageChange();
            }
            --_loopcycles;
    }
    }
}
