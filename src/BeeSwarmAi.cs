using TELRATEC.APB.Game;
using UnityEngine;

/**
 * Allows the controlling of the swarm from the core, determining when the bullet is destroyed and how many bees
 * are instantiated each level.
 */
public class BeeSwarmAi : BasicBehaviour
{
    private EntityCore core;
    /// <summary>
    /// Has to match the number of bee children; the swarm is destroyed once this reaches zero.
    /// </summary>
    private int beeCount = 6;

    // Use this for initialization
    void Start()
    {
        core = GetComponent<EntityCore>();
        core.EntityDeath += UpdateBeeList; // updates the amount of bees after an entity dies
        // Fires an EntityFire event with message "entrance" when the swarm spawns.
        core.OnEvent(this, new GameEvent(GameEvent.T.EntityFire, "entrance")); //fire on entrance  
    }

    void MoveToTarget(GameObject target) //direction to the player
    {
        if (GameCore.Player != null)
        {
            // Steers straight at the player each physics step; the target parameter is not used.
            motor.direction = GameCore.Player.transform.localPosition - transform.localPosition;
        }
    }

    void FixedUpdate()
    {
        MoveToTarget(GameCore.Player);
    }

    private void UpdateBeeList(object sender, GameEvent args) // if a bee is killed, the bee count drops
    {
        // Death events that arrive while the component is disabled are ignored and do not lower
        // the count.
        if (enabled)
        {
            if (args.Message == "Bee")
            {
                beeCount--;
            }

            if (beeCount <= 0)
            {
                Destroy(gameObject);
            }
        }
    }

    public void OnDestroy() //the swarm gameObject in the level setup will be destroyed once all the bees are killed.
    {
    }
}
