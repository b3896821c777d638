/*
 * Keeps its object tethered to the player. Each physics step it moves toward a point tetherLength
 * from the player, set by the player's horizontal velocity, and turns to face away. Its own Motor
 * is zeroed and the position is written directly. It is destroyed when the player dies.
 */
using UnityEngine;
using TELRATEC.APB.Game;


public class TetheredMotorController : EntityMonoBehaviour
{
    public bool invertTether;
    public float tetherLength = 30f;
    public float fauxSpeed = 100f;

    private GameObject target;
    private Rigidbody2D targetBody;
    private Motor ownMotor;

    public void Start()
    {
        target = GameCore.Player;
        targetBody = target.GetComponent<Rigidbody2D>();
        ownMotor = GetComponent<Motor>();
        // A zero direction and speed give the Motor a zero movement vector, so it adds no velocity
        // of its own.
        ownMotor.direction = Vector2.zero;
        ownMotor.speed = 0;
        target.GetComponent<EntityCore>().Register(GameEvent.T.EntityDeath, targetDeathListener);
        Core.Register(GameEvent.T.EntityDeath, deathListener);
    }

    public void FixedUpdate()
    {
        UpdateMotionVector();
    }

    public void UpdateMotionVector()
    {
        var targetMotionXY = targetBody.velocity;
        // fauxSpeed is the fixed y part of the tether direction. A player x velocity of 0 with
        // fauxSpeed 100 gives (0,1), placing the end 30 units below the player; an x velocity of
        // 100 gives about (0.71,0.71).
        var faux = new Vector2(targetMotionXY.x, fauxSpeed).normalized;
        var end = targetBody.position + (invertTether ? 1 : -1 ) * tetherLength * faux; //invert if needed

        // The object moves at most 10 units per physics step toward the end point.
        ownMotor.transform.position = Vector2.MoveTowards(ownMotor.transform.position, end, 10);

        var direction = (Vector2)ownMotor.transform.position - targetBody.position;
        // Subtracting 90 degrees points the object's up axis along the vector from the player to
        // it.
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90f;
        Quaternion angleAxis = Quaternion.AngleAxis(angle, Vector3.forward);
        ownMotor.transform.rotation = angleAxis;
    }
    
    /// <summary>
    /// Handle the death of the player
    /// </summary>
    /// <param name="source"></param>
    /// <param name="message"></param>
    public void targetDeathListener (object source, GameEvent message)
    {   
        target.GetComponent<EntityCore>().Unregister(GameEvent.T.EntityDeath, targetDeathListener);
        Core.Unregister(GameEvent.T.EntityDeath, deathListener);
        // Both registrations are dropped before this entity posts its own EntityDeath and is
        // destroyed, so no listener stays on the player's core.
        Core.OnEvent(this, new GameEvent(GameEvent.T.EntityDeath));
        Destroy(gameObject);
    }

    /// <summary>
    /// Handle the death of the fauxplayer
    /// </summary>
    /// <param name="source"></param>
    /// <param name="message"></param>
    public void deathListener (object source, GameEvent message)
    {
        target.GetComponent<EntityCore>().Unregister(GameEvent.T.EntityDeath, targetDeathListener);
        Core.Unregister(GameEvent.T.EntityDeath, deathListener);
    }
    
}
