/*
 * Flies along a chain of relative offsets, stopping between legs to aim at a tagged target and
 * shoot, and destroys itself after the last leg. StateChange sets up each stage and swaps the
 * updater delegate that FixedUpdate calls. Each updater counts down stageTimer and picks the next
 * stage. Legs are used in order through currentAttackPointIndex, which starts at -1 so that the
 * first move uses index 0. The shot itself comes from the animation, through FireWithSound.
 */
using UnityEngine;
using TELRATEC.APB.Game;

/// <summary>
/// Needs 'velocity in local space' modifier in 'Particiles System --> Emission' for weapon 
/// </summary>
public class BlueBottleFlyAI : BasicBehaviour
{
    EntityCore env;
    Animator anim;
    BasicWeapon weapon;

    // move, attack, death
    private enum EnemyStates
    {
        move, attack, death
    };
    private delegate void EnemyUpdater();

    public Vector2[] DirectionToMovePoints;
    public float MoveSpeed = 100;

    float LookTime = 2.4f;
    float ShootTime = 1.1f;

    EnemyUpdater updater;
    Vector3 moveStartPoint;
    Vector3 moveEndPoint;
    float stageTimer;

    int currentAttackPointIndex = -1;

    public string TargetObjectTag;
    /// <summary>
    /// Searches the scene by tag on every read, and yields null when no object carries the tag.
    /// </summary>
    GameObject targetObject
    {
        get
        {
            return GameObject.FindGameObjectWithTag(TargetObjectTag);
        }
    }

    void OnDrawGizmosSelected()
    {
        // Editor preview of the path, drawn only when there are at least two offsets. Spheres mark
        // the end of every leg except the last.
        if (DirectionToMovePoints.Length > 1)
        {
            var originalColor = Gizmos.color;
            Gizmos.color = Color.red;
            var currPoint = transform.position;
            for (int i = 0; i < DirectionToMovePoints.Length-1; i++)
            {
                var nextPoint = currPoint + new Vector3(DirectionToMovePoints[i].x, DirectionToMovePoints[i].y);
                Gizmos.DrawLine(currPoint, nextPoint);
                Gizmos.DrawSphere(nextPoint, 35);
                currPoint = nextPoint;
            }
            Gizmos.DrawLine(currPoint, currPoint + new Vector3(DirectionToMovePoints[DirectionToMovePoints.Length-1].x, DirectionToMovePoints[DirectionToMovePoints.Length-1].y));
            Gizmos.color = originalColor;
        }
    }

    void Start()
    {
        env = GetComponent<EntityCore>();
        anim = GetComponent<Animator>();
        weapon = GetComponent<BasicWeapon>();
        StateChange(EnemyStates.move);
    }

    void StateChange(EnemyStates eState)
    {
        switch (eState)
        {
            case EnemyStates.move:
                currentAttackPointIndex++;
                moveStartPoint = transform.position;
                moveEndPoint = moveStartPoint + new Vector3(DirectionToMovePoints[currentAttackPointIndex].x, DirectionToMovePoints[currentAttackPointIndex].y);
                var movementVec = moveEndPoint - moveStartPoint;
                // A leg's duration is distance over speed. An offset of (300, 400) at MoveSpeed
                // 100 gives 500 / 100 = 5 seconds.
                stageTimer = movementVec.magnitude / MoveSpeed;
                motor.speed = MoveSpeed;
                motor.direction = movementVec;
                // Faces right only when the leg moves toward positive x, so a purely vertical leg
                // counts as facing left.
                anim.SetBool("faceRight", (movementVec.x > 0));
                updater = UpdateMove;
                break;
            case EnemyStates.attack:
                // The attack stage lasts 2.4 + 1.1 = 3.5 seconds: looking around first, then the
                // shooting window.
                stageTimer = LookTime + ShootTime;
                motor.speed = 0;
                anim.SetTrigger("lookAround");
                updater = UpdateAttack;
                break;
            case EnemyStates.death:
                updater = UpdateDeath;
                break;
            default:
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
            // Once the leg for the last offset is done, the fly goes to death instead of attacking
            // again.
            if ((DirectionToMovePoints.Length - 1) == currentAttackPointIndex)
                StateChange(EnemyStates.death);
            else
                StateChange(EnemyStates.attack);
        }
    }

    void UpdateAttack()
    {
        stageTimer -= Time.fixedDeltaTime;
        FindTargetObject();

        if (stageTimer < 0)
        {
            StateChange(EnemyStates.move);
        } else if ((stageTimer < ShootTime) && (stageTimer > (ShootTime - Time.fixedDeltaTime)))
        {
            // The else-if window is one fixed step wide, so shoot is set only on the step where
            // the timer first drops below ShootTime, 2.4 seconds into the attack.
            anim.SetBool("shoot", true);
        }
    }

    void UpdateDeath()
    {
        stageTimer -= Time.fixedDeltaTime;
        // The object is destroyed on the first death step.
        Destroy(gameObject);
    }
    
    void FindTargetObject()
    {
        // Aims with local positions, which matches world direction only if both objects share the
        // same parent space. With no object carrying the tag, the last aim is kept.
        var target = targetObject;
        if (target != null)
            weapon.Direction = target.transform.localPosition - transform.localPosition;
    }

    /// <summary>
    /// Called by the shooting animation.
    /// </summary>
    void FireWithSound()
    {
        // The fire event is raised before the weapon fires.
        Core.OnEvent(this, new GameEvent(GameEvent.T.EntityFire, "fire"));
        weapon.Fire();
    }
}
