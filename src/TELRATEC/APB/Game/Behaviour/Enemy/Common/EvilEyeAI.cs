/*
 * Moves a flying eye across the top of the playing field along a list of move vectors and fires a
 * downward laser raycast that damages the player on a hit. Start works out the edges, places the
 * eye outside one edge, fills the phase dictionary from the Inspector array and builds the six-leg
 * sweep. FixedUpdate calls MyUpdate through the updater delegate. MyUpdate counts down three
 * timers, for the next move, the next shot and the laser, using -1 as "not running". Expired
 * timers lead to ProceedToNextMovement and PhaseChange, which pick the next vector and set the
 * motor through MoveAlongCurrPhasePath.
 */
using System;
using System.Collections;
using UnityEngine;

namespace TELRATEC.APB.Game.Behaviour.Enemy.Common
{

    public class EvilEyeAi : BasicBehaviour
    {

        public enum EnemyStages
        {
            movePattern,
            death
        }

        [Serializable]
        public struct EnemyStagePlusPhaseInfoPair
        {
            public EvilEyeAi.EnemyStages enemyStage;
            public EnemyPhaseInfo phaseInfo;
        }

        delegate void BossUpdater();

        private const float timeBetweenAnimationAndActualAttack = 0.6f;
        
        private BasicWeapon weapon;
        private LineRenderer laserRenderer;
        private Animator anim;
        private SpriteRenderer sprite;
        private int currentMoveIndex = -1;
        private EvilEyeAi.EnemyStages currPhase;
        private EvilEyeAi.EnemyStages nextPhase;
        /// <summary>
        /// These three timers are seconds counted down by Time.fixedDeltaTime; the value -1 marks a
        /// timer as not running.
        /// </summary>
        private float timeToNextMove = -1f;
        private float timeToNextAttack = -1f;
        private float timeLaserIsFired = -1f;

        private RaycastHit2D laserHit;
        public Vector2 playingFieldDimensions;
        public int verticalOffset;
        public int horizontalOffset;
        public bool startFromLeft;
        private Vector2 leftEdge;
        private Vector2 rightEdge;
        private Color spriteColor = Color.white;

        public EvilEyeAi.EnemyStagePlusPhaseInfoPair[] phasesVersionForInspector;
        private System.Collections.Generic.Dictionary<EvilEyeAi.EnemyStages, EnemyPhaseInfo> phases = new System.Collections.Generic.Dictionary<EvilEyeAi.EnemyStages, EnemyPhaseInfo>();
        private EvilEyeAi.BossUpdater updater;

        private bool playerHasBeenHit = false;

        private void Start()
        {
            weapon = GetComponent<BasicWeapon>();
            laserRenderer = GetComponentInChildren<LineRenderer>();
            anim = GetComponent<Animator>();
            // The edges sit at half the field width on each side, lowered from the top by
            // verticalOffset.
            leftEdge = new Vector2(playingFieldDimensions.x / -2, playingFieldDimensions.y / 2 - verticalOffset);
            rightEdge = new Vector2(playingFieldDimensions.x / 2, playingFieldDimensions.y / 2 - verticalOffset);
            Debug.Log("playingFieldDimensions = " + playingFieldDimensions);
            Debug.Log("leftEdge = " + leftEdge);
            Debug.Log("rightEdge = " + rightEdge);
            if (startFromLeft)
            {
                // The eye starts horizontalOffset beyond the chosen edge; both branches use the
                // same y.
                transform.localPosition = new Vector2(leftEdge.x - horizontalOffset, leftEdge.y);
            }
            else
            {
                transform.localPosition = new Vector2(rightEdge.x + horizontalOffset, leftEdge.y);
            }

            laserRenderer.enabled = false;
            // The laser end point is in the renderer's local space and is drawn a full field
            // height below the eye's local y.
            laserRenderer.SetPosition(1, new Vector3(0, (transform.localPosition.y - playingFieldDimensions.y)));

            foreach (EnemyStagePlusPhaseInfoPair enemyStagePhasePair in phasesVersionForInspector)
            {
                // Dictionary.Add throws on a repeated stage, so each stage may appear only once in
                // phasesVersionForInspector. A movePattern entry is required by the next line, and
                // a death entry is looked up when the path ends.
                phases.Add(enemyStagePhasePair.enemyStage, enemyStagePhasePair.phaseInfo);
            }
            EnemyPhaseInfo movePatternInfo = phases[EvilEyeAi.EnemyStages.movePattern];
            movePatternInfo.moveVectors = new Vector2[6];
            movePatternInfo.moveVectors[0] = new Vector2(playingFieldDimensions.x, 0f);


            // Worked sweep from the left with width 800 and horizontalOffset 50: start x -450,
            // then +800 to 350, then -700 to -350, +700 to 350, -700 to -350, +700 to 350, and
            // finally -850 to -500.
            float shortenedLength = playingFieldDimensions.x - 2 * horizontalOffset;
            movePatternInfo.moveVectors[1] = new Vector2(-shortenedLength, 0f);
            movePatternInfo.moveVectors[2] = new Vector2(shortenedLength, 0f);
            movePatternInfo.moveVectors[3] = new Vector2(-shortenedLength, 0f);
            movePatternInfo.moveVectors[4] = new Vector2(shortenedLength, 0f);

            movePatternInfo.moveVectors[5] = new Vector2(-playingFieldDimensions.x - horizontalOffset, 0f);
            phases[EvilEyeAi.EnemyStages.movePattern] = movePatternInfo;

            if (!startFromLeft)
            {
                //Basically moves them all to the right.
                for (int i = 0; i < movePatternInfo.moveVectors.Length; i++)
                {
                    // The array stored in phases is the same one being negated, so mirroring after
                    // the assignment above still changes the stored path.
                    movePatternInfo.moveVectors[i] = movePatternInfo.moveVectors[i] * -1f;
                }
            }

            this.PhaseChange();
            this.updater = new BossUpdater(MyUpdate);
        }



        private void PhaseChange()
        {
            // On the first call both currPhase and nextPhase hold their default, movePattern, so a
            // continuous-fire phase starts its shot timer at once.
            if (currPhase != this.nextPhase || nextPhase == EvilEyeAi.EnemyStages.movePattern)
            {
                if (phases[nextPhase].fireMethod == EnemyPhaseInfo.fireType.fireContinuously)
                {
                    timeToNextAttack = phases[nextPhase].timeBetweenContinuousShots;
                }
            }

            currPhase = nextPhase;
            switch (currPhase)
            {

                case EvilEyeAi.EnemyStages.movePattern:
                    // After any movePattern entry, nextPhase is set to death.
                    // ProceedToNextMovement overwrites it with currPhase before every call except
                    // the last non-looping one, so only the end of the path reaches death.
                    nextPhase = EvilEyeAi.EnemyStages.death;
                    break;

                case EvilEyeAi.EnemyStages.death:
                    Destroy(this);
                    break;
            }
            MoveAlongCurrPhasePath(false);
        }
        private void FixedUpdate()
        {
            if (updater != null)
                updater();
        }

        private void MoveAlongCurrPhasePath(bool moveToStartingPosition)
        {

            Vector3 currentPosition = this.transform.position;
            Vector3 destination;

            if (moveToStartingPosition)
            {
                destination = phases[currPhase].startingPoint;
            }
            else if (currentMoveIndex == -1)
            {
                // With no move selected (index -1) the destination is the current position, so
                // timeToNextMove becomes 0 and the next step moves straight on to vector 0.
                destination = currentPosition;
            }
            else
            {
                destination = currentPosition + (new Vector3(phases[currPhase].moveVectors[currentMoveIndex].x, phases[currPhase].moveVectors[currentMoveIndex].y, 0));
            }

            Vector3 dirToMove = destination - currentPosition;
            motor.speed = phases[currPhase].moveSpeed;

            // The time to travel the leg at the phase speed. An 800-unit leg at speed 200 gives 4
            // s before the next move is due.
            timeToNextMove = dirToMove.magnitude / phases[currPhase].moveSpeed;


            motor.direction = dirToMove;
            updateAnimation(dirToMove);
        }

        private void updateAnimation(Vector3 dirToMove)
        {
            if (dirToMove.x < 0)
            {
                anim.SetBool("MovingLeft", true);
                anim.SetBool("MovingRight", false);
            }
            else if (dirToMove.x > 0)
            {
                anim.SetBool("MovingLeft", false);
                anim.SetBool("MovingRight", true);
            }
            else
            {
                anim.SetBool("MovingLeft", false);
                anim.SetBool("MovingRight", false);
            }
        }

        private IEnumerator Pause()
        {
            yield return new WaitForSeconds(3f);
        }

        void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(laserRenderer.transform.position, new Vector3(laserRenderer.transform.position.x, -(1000), 0));
        }

        private void MyUpdate()
        {
            bool performingAnAttackAnimation = false;
            // An expired shot timer stops the eye and starts a laser that lasts up to 1 s. Firing
            // methods other than the two listed only clear the timer.
            if (timeToNextAttack != -1f)
            {
                this.timeToNextAttack -= Time.fixedDeltaTime;
                if (timeToNextAttack < 0)
                {
                    EnemyPhaseInfo currPhaseInfo = phases[currPhase];
                    if (currPhaseInfo.fireMethod == EnemyPhaseInfo.fireType.fireContinuously || currPhaseInfo.fireMethod == EnemyPhaseInfo.fireType.fireEachMove)
                    {
                        timeToNextAttack = -1;
                        timeLaserIsFired = 1;
                        anim.SetBool("MovingLeft", false);
                        anim.SetBool("MovingRight", false);
                        motor.speed = 0;
                    }
                    else
                    {
                        timeToNextAttack = -1;
                    }

                    performingAnAttackAnimation = true;
                }
            }
            if (timeLaserIsFired != -1f)
            {
                timeLaserIsFired -= Time.fixedDeltaTime;
                playerHasBeenHit = false;

                // Casts straight down from the laser origin with unlimited range against the
                // "Player Character" layer only. The assignment is tested through RaycastHit2D's
                // conversion to bool, which is true when a collider was hit.
                if (this.laserHit = Physics2D.Raycast(new Vector2(laserRenderer.transform.position.x, laserRenderer.transform.position.y), new Vector2(0, -1000), Mathf.Infinity, 1 << (LayerMask.NameToLayer("Player Character"))))
                {
                    // The beam is cut to 20 units above the hit point, converted into the eye's
                    // local space.
                    laserRenderer.SetPosition(1, transform.InverseTransformPoint(new Vector2(laserHit.point.x, laserHit.point.y + 20)));
                    playerHasBeenHit = true;
                }
                else
                {
                    laserRenderer.SetPosition(1, new Vector3(0, -(1000), 0));
                }
                laserRenderer.enabled = true;
                if (playerHasBeenHit)
                {
                    var player = GameObject.FindGameObjectWithTag("Player");

                    var playerBehaviour = player.GetComponent<IDamageReceiver>();
                    var laserDealer = this.GetComponentInChildren<IDamageDealer>();

                    playerBehaviour.applyHandshake(laserDealer);
                }

                // The laser ends at once on a hit, or after its 1 s runs out. Motion and facing
                // then resume, and the next shot or move is scheduled.
                if (playerHasBeenHit || timeLaserIsFired < 0)
                {
                    updateAnimation(motor.direction);
                    laserRenderer.enabled = false;
                    timeLaserIsFired = -1;
                    motor.speed = phases[currPhase].moveSpeed;
                    if (phases[currPhase].fireMethod == EnemyPhaseInfo.fireType.fireEachMove)
                    {
                        // A per-move shot ends the stop at the end of a move: on to the next move.
                        this.ProceedToNextMovement();
                    }
                    else
                    {
                        timeToNextAttack = phases[currPhase].timeBetweenContinuousShots;
                    }
                }
            }
            else
            {
                // Move timing is counted only while no laser is active, so a stop to fire does not
                // eat into the leg's travel time.
                if (timeToNextMove != -1f)
                {
                    timeToNextMove -= Time.fixedDeltaTime;
                    if (timeToNextMove < 0f)
                    {
                        // For per-move firing, the eye stops and sets a zero attack timer, so its
                        // laser fires on the next step; the next move begins when the laser ends.
                        if (phases[currPhase].fireMethod == EnemyPhaseInfo.fireType.fireEachMove && !performingAnAttackAnimation)
                        {
                            motor.speed = 0f;

                            timeToNextAttack = .00f;
                            return;
                        }
                        else
                        {
                            this.ProceedToNextMovement();
                            return;
                        }
                    }
                }
            }
        }
        private void ProceedToNextMovement()
        {
            // A phase with no vectors changes phase at once. After the last vector, a looping
            // phase restarts at vector 0; otherwise it resets to -1 and PhaseChange moves on to
            // the stored nextPhase.
            if (phases[currPhase].moveVectors.Length == 0)
            {
                PhaseChange();
            }
            else if (phases[currPhase].moveVectors.Length - 1 == currentMoveIndex)
            {
                if (phases[currPhase].infiniteLooping)
                {
                    currentMoveIndex = 0;
                    nextPhase = currPhase;
                    PhaseChange();
                }
                else
                {
                    motor.speed = 0;
                    currentMoveIndex = -1;
                    PhaseChange();
                }

            }
            else
            {
                currentMoveIndex++;
                this.nextPhase = currPhase;
                PhaseChange();
            }
        }
    }
}
