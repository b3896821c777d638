/*
 * Chases a tagged target and, once it is within closeEnoughDistance, stops and attacks in repeated
 * 0.5 second rounds until the target is out of range. As with the fly, StateChange sets up a stage
 * and sets the updater that FixedUpdate runs. Here it also swaps which collider is active: the box
 * while moving, the circle while attacking.
 */
using UnityEngine;

using TELRATEC.APB.Game;

public class BogLightAi : BasicBehaviour
{
    EntityCore env;
    BasicWeapon weapon;
    Animator anim;
    BoxCollider2D boxCollider;
    CircleCollider2D circleCollider;

    // move, attack, death
    private enum EnemyStates
    {
        move, attack, death
    };
    private delegate void EnemyUpdater();

    public string TargetObjectTag;
    public float closeEnoughDistance;
    public float moveSpeed = 100;
    float attackTime = 0.5f;
    float stageTimer;

    EnemyUpdater updater;

    GameObject targetObject
    {
        get
        {
            // Searches the scene by tag on every read. The gizmo, the range check and the steering
            // each call it again.
            return GameObject.FindGameObjectWithTag(TargetObjectTag);
        }
    }

    void OnDrawGizmosSelected()
    {
        var originalColor = Gizmos.color;
        Gizmos.color = Color.red;
        var currPoint = transform.position;
        var endPoint = targetObject.transform.position;
        Gizmos.DrawLine(currPoint, endPoint);
        Gizmos.color = originalColor;
    }

    void Start()
    {
        env = GetComponent<EntityCore>();
        anim = GetComponent<Animator>();
        weapon = GetComponent<BasicWeapon>();
        boxCollider = GetComponent<BoxCollider2D>();
        circleCollider = GetComponent<CircleCollider2D>();
        boxCollider.enabled = true;
        circleCollider.enabled = false;
        StateChange(EnemyStates.move);
    }

    void StateChange(EnemyStates eState)
    {
        switch (eState)
        {
            case EnemyStates.move:
                motor.speed = moveSpeed;
                boxCollider.enabled = true;
                circleCollider.enabled = false;
                // Clearing the other stage's trigger stops a pending one from playing the wrong
                // animation after a quick switch.
                anim.ResetTrigger("Attack");
                anim.SetTrigger("Move");
                updater = UpdateMove;
                break;
            case EnemyStates.attack:
                stageTimer = attackTime;
                motor.speed = 0;
                boxCollider.enabled = false;
                circleCollider.enabled = true;
                anim.ResetTrigger("Move");
                anim.SetTrigger("Attack");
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

    bool enemyIsCloseEnoughToPlayer() {
        var currPoint = transform.position;
        var endPoint = targetObject.transform.position;
        // Uses full 3D distance, and the target must be strictly closer than closeEnoughDistance.
        return ((endPoint - currPoint).magnitude < closeEnoughDistance);
    }

    void UpdateMove()
    {
        // While out of range, the direction is re-aimed at the target's current position on every
        // fixed step.
        if (enemyIsCloseEnoughToPlayer())
            StateChange(EnemyStates.attack);
        else
            motor.direction = targetObject.transform.position - transform.position;
    }

    void UpdateAttack()
    {
        stageTimer -= Time.fixedDeltaTime;
        if (stageTimer < 0)
        {
            // Range is checked only when a round ends, so a target that leaves mid-round still
            // sees the round run out first.
            if (!enemyIsCloseEnoughToPlayer())
                StateChange(EnemyStates.move);
            else
                stageTimer = attackTime;
        }
    }

    void UpdateDeath()
    {
        stageTimer -= Time.fixedDeltaTime;
        // The object is destroyed on the first death step.
        Destroy(gameObject);
    }
}
