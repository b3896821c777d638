/*
 * Briefly tints the object's sprite when a health change is raised. Start subscribes FlashStart to
 * that event, FlashStart sets the tint and an end time, and Update calls FlashEnd once the end
 * time passes to restore the base colour.
 */
using UnityEngine;
using UnityEngine.UI;
using TELRATEC.APB.Game;

public class FlashTimer : EntityMonoBehaviour {
	
	[Header("Hit Flash Settings:")]

	public Color flashColor = Color.red;
	public float duration = 0.12f;
	/// <summary>
	/// FlashEnd always restores this white, not whatever colour the sprite had before.
	/// </summary>
	Color baseColor = Color.white;

	/// <summary>
	/// Time flash should end.
	/// </summary>
	private float endTime = -1f;

	void Start(){
	
        Core.EntityHealthChange += FlashStart;

    }

      
    private void PowerUpEffect()
    {
        this.flashColor = Color.green;
        this.FlashStart(this, new GameEvent("flashStart"));
    }
    
    /// <summary>
    /// Check if the flash should end yet.
    /// </summary>
	void Update () {
		
		if (endTime > 0 && Time.time > endTime)
			FlashEnd(this, new GameEvent("Timer end"));
		
	}

	public void FlashStart(System.Object source, GameEvent e)
    {
		// A new hit restarts the window: a hit at 5.00 s with the default 0.12 s ends after 5.12
		// s; -1 marks no pending flash.
		endTime = Time.time + duration;
        SpriteRenderer rnd = this.gameObject.GetComponent<SpriteRenderer>();
        // Only a source whose exact type is GameObject picks a colour by tag; any other source or
        // tag keeps the last flash colour.
        if (source.GetType() == typeof(GameObject))
        {
            GameObject s = (GameObject)source;
            switch (s.tag)
            {
                case "Enemy":
                    this.flashColor = Color.red;
                    break;

                case "Health":
                    this.flashColor = Color.green;
                    break;
                case "Bomb":
                    this.flashColor = Color.green;
                    break;

                default:
                    break;
            }
        }
        
        rnd.color = flashColor;
    }

    public void FlashEnd(System.Object source, GameEvent e)
    {
        this.endTime = -1f;
        SpriteRenderer sm = this.gameObject.GetComponent<SpriteRenderer>();
        sm.color = this.baseColor;
    }
}
