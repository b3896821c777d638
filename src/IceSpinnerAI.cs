using System;
using TELRATEC.APB.Game;

using UnityEngine;

/// <summary>
/// Idles until the player object enters its outer trigger, turns alert, and fires bursts every
/// frame while the player is inside the inner trigger.
/// </summary>
public class IceSpinnerAI : BasicBehaviour
{
    public enum IceSpinnerPhase {
        Idle, Pre_attack, Attack
    }

    private CircleCollider2D innerCircleCollider;
    private CircleCollider2D outerCircleCollider;
    private BurstCircularWeapon burstWeapon;

    private IceSpinnerPhase currPhase = IceSpinnerPhase.Idle;

    // Use this for initialization
    void Start()
    {
        var circleColliders = this.GetComponentsInChildren<CircleCollider2D>();
        // Relies on GetComponentsInChildren order: the first circle collider found is the inner
        // one and the second the outer.
        this.innerCircleCollider = circleColliders[0];
        this.outerCircleCollider = circleColliders[1];

        burstWeapon = GetComponent<BurstCircularWeapon>();
    }

    private IceSpinnerPhase EnterPhase(IceSpinnerPhase enemyPhase)
    {
        if (enemyPhase == IceSpinnerPhase.Idle)
        {
            gameObject.GetComponent<Animator>().SetBool("isAlerted", false);
        } else if (enemyPhase == IceSpinnerPhase.Pre_attack)
        {
            gameObject.GetComponent<Animator>().SetBool("isAlerted", true);
        }

        currPhase = enemyPhase;
        return enemyPhase;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Matches by object name, so only an object named exactly "PlayerZenith" triggers phases.
        if (!other.name.Equals("PlayerZenith"))
        {
            return;
        }

        if (innerCircleCollider.IsTouching(other))
        {
            EnterPhase(IceSpinnerPhase.Attack);
        }
        else
        {
            EnterPhase(IceSpinnerPhase.Pre_attack);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // Exiting the inner circle while still in the outer one leaves the phase unchanged, so
        // attack continues until the outer is left. Only PlayerZenith leaving counts, as on enter.
        if (other.name.Equals("PlayerZenith") && !outerCircleCollider.IsTouching(other))
        {
            EnterPhase(IceSpinnerPhase.Idle);
        }
    }

    // Update is called once per frame
    public override void Update()
    {
        if (currPhase == IceSpinnerPhase.Attack)
        {
            // Called every frame; the weapon's own cooldown, if any, decides the burst rate.
            this.burstWeapon.Fire();   
        }
    }
}
