/*
 * Brings an enemy in on a diagonal, then alternates between hovering while aiming at the player
 * and diving at it, a set number of times. FixedUpdate counts ticks in timer while dives is below
 * numberDives and calls StateChange: flip at exactly delayTimer, dive at delayTimer + 45. Each
 * dive rewinds timer to delayTimer - 45, so after entrance every dive lasts 45 ticks before the
 * next flip and every flip 45 ticks before the next dive. Once dives reaches numberDives, counting
 * stops and the last dive keeps its heading and speed.
 */
using UnityEngine;
using TELRATEC.APB.Game;

/// <summary>
/// Vulture character AI behavior. (Wing-flap, dive at the player.)
/// </summary>
public class VultureAi : BasicBehaviour
{
    EntityCore env;
    private Animator anim;
    public enemyStates enemyState = enemyStates.entrance;
    public startDirections startDirection;
    public bool autoAim = false;
    /// <summary>
    /// Incremented on each dive; FixedUpdate compares it with numberDives.
    /// </summary>
    private float dives;
    public float moveSpeed = 100;
    public float diveSpeed = 500;
    /// <summary>
    /// Ticks of entrance before the first flip.
    /// </summary>
    public float delayTimer = 100;
    private float timer = -1;
    /// <summary>
    /// Compared as a float: 3 allows three dives, and 2.5 also allows three.
    /// </summary>
    public float numberDives = 3;

    /// <summary>
    /// Vulture states.
    /// </summary>
    public enum enemyStates
    {
        wait = 0,
        entrance = 1,
        flip = 2,
        dive = 3

    }

    /// <summary>
    /// Which direction it starts at.
    /// </summary>
    public enum startDirections
    {
        left = 0,
        right = 1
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
                motor.speed = moveSpeed;
                motor.direction = new Vector2(0, 0);
                break;
            case enemyStates.entrance:
                enemyState = enemyStates.entrance;
                if(startDirection == startDirections.left)
                {
                    motor.direction = new Vector2(-30, -50);
                }
                if (startDirection == startDirections.right)
                {
                    motor.direction = new Vector2(30, -50);
                }
                // Twice moveSpeed, 200 with the default 100.
                motor.speed = moveSpeed * 2;
                timer = 0;
                break;
            case enemyStates.flip:
                enemyState = enemyStates.flip;
                // Aiming while speed is 0 holds the enemy still; dive re-aims from the position it
                // has then.
                motor.direction = GameCore.Player.transform.position - this.transform.position;
                motor.speed = 0;
                // Clearing the other trigger keeps a leftover one from firing after the state has
                // moved on.
                anim.ResetTrigger("Dive");
                anim.SetTrigger("PrepDive");
                break;
            case enemyStates.dive:
                enemyState = enemyStates.dive;
                motor.direction = GameCore.Player.transform.position - this.transform.position;
                motor.speed = diveSpeed;
                dives++;
                // With delayTimer 100 the timer becomes 55, so the next flip comes 45 ticks later
                // and the next dive 45 after that.
                timer = delayTimer - 45;
                anim.ResetTrigger("PrepDive");
                anim.SetTrigger("Dive");
                break;
        }
    }

    // FixedUpdate is called once per tick
    void FixedUpdate()
    {
    if (dives < numberDives)
    {
        if (timer >= 0)
        {
            timer++;
        }
        // timer steps by one from 0, so with a whole delayTimer this equality holds on one tick
        // per cycle.
        if (timer == delayTimer)
        {
            StateChange(enemyStates.flip);
        }
        // With the default 100, the first dive comes on tick 145.
        if (timer >= delayTimer + 45)
        {
            StateChange(enemyStates.dive);
        }
    }
    }

    /// <summary>
    /// Draws a line between enemy and player for debugging 
    /// </summary>
    void OnDrawGizmosSelected()
    {
        // Restoring the previous color keeps later gizmo drawing untinted.
        Color originalColor = Gizmos.color;
        Gizmos.color = Color.red;
        Vector3 start = this.transform.position;
        Vector3 end = GameCore.Player.transform.position;
        Gizmos.DrawLine(start, end);
        Gizmos.color = originalColor;
    }
}
