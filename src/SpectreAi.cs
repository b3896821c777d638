/*
 * Declares an enemy with entrance, attack and move states, where attack fires the weapon and move
 * calls TurnInvisible with true and then with false. Update reacts to the Space key by sending the
 * motor toward a point derived from a random screen position.
 */
using UnityEngine;
using TELRATEC.APB.Game;

/// <summary>
/// spectre ai.
/// </summary>
public class SpectreAi : EnemyBasicBehaviour
{
    EntityCore env;
    private Animator anim;
    private BasicWeapon weapon;
    public enemyStates enemyState = enemyStates.entrance;
    public float delayTimer;
    private Vector3 StartPoint;
    private Vector3 EndPoint;
    public float alignment;
    private Vector2 targetPoint;
    public string TargetObjectTag;
    private float moveTimer;
    private float timer = -1;

    GameObject targetObject
    {
        get
        {
            return GameObject.FindGameObjectWithTag(TargetObjectTag);
        }
    }

    public enum enemyStates
    {
        entrance = 0,
        attack = 1,
        move = 2
    }

    // Use this for initialization
    void Start()
    {
    }

    private void StateChange(enemyStates eState)
    {
        switch (eState)
        {
            case enemyStates.entrance:
                break;
            case enemyStates.attack:
                weapon.Fire();
                break;
            case enemyStates.move:
                TurnInvisible(true);
                TurnInvisible(false);
                break;
        }
    }

    private void MoveToRandomPoint()
    {
        // A random pixel position on the screen is converted to a world point through the main
        // camera.
        targetPoint = Camera.main.ScreenToWorldPoint(new Vector3(Random.Range(0, Screen.width), Random.Range(0, Screen.height)));

        StartPoint = this.transform.position;
        // The world point is added to the current position, so the motor direction below equals
        // that world point.
        EndPoint = StartPoint + new Vector3(targetPoint.x, targetPoint.y, 0);
        motor.speed = 200;
        Vector3 result = EndPoint - StartPoint;
        motor.direction = result;

        // Distance over speed: an offset of length 400 at speed 200 gives 2.
        moveTimer = result.magnitude / motor.speed;
    }

    // Update is called once per frame
    void Update()
    {
        // GetKeyUp is true only on the frame the key is released, so one press picks one new
        // point.
        if (Input.GetKeyUp(KeyCode.Space))
        {
            MoveToRandomPoint();
        }
    }

    private void FindTargetObject()
    {
    }

    private void TurnInvisible(bool isInvisible)
    {
    }
}
