/*
 * Feeds the Motor's horizontal speed on this object into its Animator's SpeedHorizontal float on
 * every physics step, and skips the update while either component is missing.
 */
using UnityEngine;
using TELRATEC.APB.Game;

public class MotorAnimator : MonoBehaviour
{
    Animator anim;
    Motor motor;

	// Use this for initialization
	void Start ()
    {
        anim = GetComponent<Animator>();
        motor = GetComponent<Motor>();

        if (anim == null) { Debug.LogError("Could not find an Animator to animate"); }
        if (motor == null) { Debug.LogError("Could not find a Motor to query"); }
	}

    private void FixedUpdate()
    {
        UpdateAnimation();
    }

    /// <summary>
    /// Updates the animation(s) with the current speed value.
    /// </summary>
    private void UpdateAnimation()
    {
        if (anim != null && motor != null)
        {
            // When direction is set through Motor's setters it is unit length, so a direction of
            // (0.6,0.8) at speed 10 sends 6.
            anim.SetFloat("SpeedHorizontal", motor.direction.x * motor.speed);
        }
    }
}
