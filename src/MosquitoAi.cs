/*
 * Drives an enemy through entrance, prepare and charge states by writing direction and speed into
 * the inherited motor. Start fetches the Animator and enters entrance, which sends the motor
 * downward and starts a tick counter. FixedUpdate advances that counter and switches to prepare
 * when it equals delayTimer; prepare stops the motor and fires the PrepCharge animator trigger.
 * The charge state either aims at the object found by TargetObjectTag or uses the fixed direction,
 * optionally adding acceleration and an Alignment animator value. The timer field is shared by
 * StateChange and FixedUpdate, with -1 meaning not counting.
 */
using UnityEngine;
using TELRATEC.APB.Game;
using DG.Tweening;

/// <summary>
/// mosquito ai logic.
/// </summary>
public class MosquitoAi : BasicBehaviour
{
    EntityCore env;
    private Animator anim;
    public enemyStates enemyState = enemyStates.wait;

    public bool autoAim = false;

    public bool isBanking = false;

    public Vector2 direction;

    public Vector2 acceleration = new Vector2(400, 0);

    public float chargeSpeed;

    /// <summary>
    /// Measured in fixed ticks, not seconds: with 50, entrance sets timer to 0 and prepare begins
    /// on the 50th FixedUpdate after it.
    /// </summary>
    public float delayTimer;

    /// <summary>
    /// Stays -1, so FixedUpdate does not count, until entrance sets it to 0.
    /// </summary>
    private float timer = -1;

    public float alignment;

    public string TargetObjectTag;
    /// <summary>
    /// Runs a tag search on every read, so each use can return a different object, or null when
    /// nothing carries the tag.
    /// </summary>
    GameObject targetObject
    {
        get
        {
            return GameObject.FindGameObjectWithTag(TargetObjectTag);
        }
    }

    /// <summary>
    /// enemy states.
    /// </summary>
    public enum enemyStates
    {
        wait = 0,
        entrance = 1,
        prepare = 2,
        charge = 3

    }

    // Use this for initialization
    void Start()
    {
        env = GetComponent<EntityCore>();
        anim = GetComponent<Animator>();
        StateChange(enemyStates.entrance);
    }

    private void StateChange(enemyStates eState)
    {
        switch (eState)
        {
            case enemyStates.wait:
                enemyState = enemyStates.wait;
                motor.speed = 0.0f;
                motor.direction = new Vector2(0, 0);
                break;
            case enemyStates.entrance:
                enemyState = enemyStates.entrance;
                motor.direction = new Vector2(0, -50);
                motor.speed = 100;
                // Starting the counter here is what lets FixedUpdate count toward delayTimer.
                timer = 0;
                break;
            case enemyStates.prepare:
                enemyState = enemyStates.prepare;
                motor.direction = new Vector2(0, 0);
                motor.speed = 0;
                // Zero speed and direction keep the enemy in place while the PrepCharge trigger
                // plays.
                anim.SetTrigger("PrepCharge");
                break;
            case enemyStates.charge:
                if(autoAim)
                {
                    enemyState = enemyStates.charge;
                    // The direction is the raw offset to the target, so the motor must normalise
                    // it or speed will scale with distance. With no target it keeps its direction.
                    var target = targetObject;
                    if (target != null)
                        motor.direction = target.transform.position - transform.position;
                    motor.speed = chargeSpeed;
                }
                else
                {
                    enemyState = enemyStates.charge;
                    motor.direction = direction;
                    motor.speed = chargeSpeed;
                    // Only the fixed-direction charge banks: CheckAlignment feeds the animator
                    // first, then the motor gets the acceleration vector before Play is called.
                    if (isBanking == true)
                    {
                        CheckAlignment();
                        motor.acceleration = acceleration;
                        motor.Play();
                    }
                }
                
                break;
        }
    }

    // FixedUpdate is called once per tick
    void FixedUpdate()
    {
        // The comparison runs after the increment, and timer keeps rising past delayTimer, so the
        // equality holds on one tick and prepare is entered once per entrance.
        if (timer >= 0)
        {
            timer++;
        }
        if (timer == delayTimer)
        {
            StateChange(enemyStates.prepare);
        }
    }

    private void FindTargetObject()
    {
        motor.direction = targetObject.transform.localPosition - transform.localPosition;
    }

    private void CheckAlignment()
    {
        // Exact float comparisons: a value such as 0.79 matches neither branch and leaves the
        // Alignment parameter as it was.
        if(alignment == 0.8f)
        {
            anim.SetFloat("Alignment", 0.8f);
        }
        else if(alignment == -0.8f)
        {
            anim.SetFloat("Alignment", -0.8f);
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        // Nothing is drawn without autoAim, and the end point is the target's position shifted by
        // the direction field.
        if (autoAim == true)
        {
            Gizmos.DrawLine(transform.position, targetObject.transform.position + (Vector3)direction);
        }

    }
}
