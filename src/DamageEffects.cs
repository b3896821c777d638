/*
 * Gives a sprite visual feedback when a bullet collides with it: a brief color flash and, if
 * enabled, a rotation shake through iTween. Objects tagged Boss also get a new flash color when
 * their inherited health's hearts reach set fractions of the maximum.
 */
using UnityEngine;
using TELRATEC.APB.Game;

public class DamageEffects : BasicBehaviour
{
    private SpriteRenderer sprite;
    private bool isBoss = false;
    public bool damageShake = false;
    private Color damageFlashColor;

    public Vector3 shakeVector = new Vector3(4f, 4f); 

	// Use this for initialization
	void Start () 
    {
        sprite = GetComponent<SpriteRenderer>();
        // The tag is read only once, in Start, so retagging the object later changes neither the
        // flash color nor the boss checks.
        if (gameObject.tag == "Boss")
        {
            isBoss = true;
            damageFlashColor = Color.yellow; 
        }
        else
        {
            damageFlashColor = Color.red; 
        }
	}

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Bullet")
        {
            ApplyDamageEffect();
            if (isBoss)
            {
                HealthStatecheck();
            }
        }
    }

    private void ApplyDamageEffect()
    {
        // ColorFrom starts at the flash color and returns to the current color over 0.02 seconds.
        iTween.ColorFrom(gameObject, damageFlashColor, 0.02f);
        if (damageShake)
        {
            iTween.ShakeRotation(gameObject, shakeVector, 0.2f); 
        }
    }

    private void HealthStateChange(EnemyHealthState healthState)
    {
        switch (healthState)
        {
            case EnemyHealthState.seventyFivePercent:
                damageFlashColor = Color.yellow; 
                break;

            case EnemyHealthState.fiftyPercent:
                damageFlashColor = new Color32(255, 131, 36, 255);
                break;

            case EnemyHealthState.twentyfivePercent:
                damageFlashColor = Color.red;
                break;
        }
    }

    //This tracks the transition of health states used in Boss Battles
    private void HealthStatecheck()
    {
        // These exact comparisons only match when a hit leaves hearts right on a fraction: with
        // HeartsMax 8, the matches are at 2, 4 and 6 hearts.
        if (health.Hearts == health.HeartsMax * 0.25f)
        {
            HealthStateChange(EnemyHealthState.seventyFivePercent);
        }

        else if (health.Hearts == health.HeartsMax / 2f)
        {
            HealthStateChange(EnemyHealthState.fiftyPercent);
        }

        else if (health.Hearts == health.HeartsMax * 0.75f)
        {
            HealthStateChange(EnemyHealthState.twentyfivePercent);
        }
    }

    public enum EnemyHealthState
    {
        seventyFivePercent,
        fiftyPercent,
        twentyfivePercent
    }
}
