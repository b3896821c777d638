/*
 * Drives a hive's damage animation from its share of hearts left and spawns every listed object
 * when it dies. Start registers HiveDeath for EntityDeath on the entity core. On each fixed step
 * HealthStateChanger turns the heart ratio into a state, and StateChange fires that state's
 * trigger.
 */
using System.Collections.Generic;
using UnityEngine;

using TELRATEC.APB.Game;

public class BeehiveAi : BasicBehaviour
{
    EntityCore env;
    Animator anim;

    public List<GameObject> items;

    void Start()
    {
        anim = GetComponent<Animator>();
        env = gameObject.GetEntityCore();
        env.Register(GameEvent.T.EntityDeath, HiveDeath);
    }

    public enum enemyStates
    {
        healthy, damaged, critical
    };

    void StateChange(enemyStates eState)
    {
        switch (eState)
        {
            case enemyStates.healthy:
                break;
            case enemyStates.damaged:
                // Triggers are set again on every fixed step for as long as the ratio stays in
                // this band.
                anim.SetTrigger("Damaged");
                break;
            case enemyStates.critical:
                anim.SetTrigger("Critical");
                break;
            default:
                break;
        }
    }

    void FixedUpdate()
    {
        HealthStateChanger();
    }

    void HealthStateChanger()
    {
        // The cast makes the division floating-point. For example, 3 of 5 hearts gives 0.6, which
        // is above 0.4 but not above 0.75, so the state is damaged.
        float hpPercentage = (float)health.Hearts / health.HeartsMax;
        if (hpPercentage <= 0.4f)
        {
            StateChange(enemyStates.critical);
        } else if (hpPercentage <= 0.75f) {
            StateChange(enemyStates.damaged);
        } else {
            StateChange(enemyStates.healthy);
        }
    }

    void HiveDeath(object source, GameEvent message)
    {
        foreach (GameObject a in items)
        {
            // Instantiate with only an original clones it at that original's own stored position,
            // not at the hive.
            Instantiate(a);
        }       
    }
}
