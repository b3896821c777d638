/*
 * Makes a collectible pickup. At start the chosen powerup type is copied into the object's tag,
 * and on any 2D collision that tag decides which game event is sent before the pickup destroys
 * itself. Health and bomb events go to the colliding object's entity core, while the three shot
 * types go to the GameCore singleton.
 */
using UnityEngine;
using TELRATEC.APB.Game;

public class PowerUpScript : EntityMonoBehaviour
{
    [Tooltip("This changes the type of powerup that will be activated when the item is collected. Can only be done in edit mode and cannot be changed at runtime.")]
    public PowerupType powerUpType;

    public enum PowerupType
    {
        Health,
        Bomb,
        RepeaterShot,
        SpreadShot,
        ChargeShot
    }

    void Start()
    {
        // Each of these tag strings must exist in the project's tag list, since Unity throws when
        // an undefined tag is assigned.
        switch (powerUpType)
        {
            case PowerupType.Health:
                this.gameObject.tag = "Health";
                break;
            case PowerupType.Bomb:
                this.gameObject.tag = "Bomb";
                break;
            case PowerupType.RepeaterShot:
                this.gameObject.tag = "RepeaterShot";
                break;
            case PowerupType.SpreadShot:
                this.gameObject.tag = "SpreadShot";
                break;
            case PowerupType.ChargeShot:
                this.gameObject.tag = "ChargeShot";
                break;
            default: break;


        }

    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        // The switch reads the tag, not powerUpType, so the tag set in Start drives the effect. An
        // object with any other tag sends nothing but is still destroyed.
        switch (this.gameObject.tag)
        {
            case "Health":
                // Health and bomb events go to the object that touched the pickup.
                coll.gameObject.GetEntityCore().OnEvent(this, new GameEvent(GameEvent.T.EntityHealthChange, "HealthUp"));
                break;
            case "Bomb":
                coll.gameObject.GetEntityCore().OnEvent(this, new GameEvent(GameEvent.T.EntityPowerUp, "BombUp"));
                break;
            case "RepeaterShot":
                // Shot changes go to the global GameCore rather than the collider, so the change
                // applies whichever object touched the pickup.
                Singleton<GameCore>.Instance.OnEvent(this, new GameEvent(GameEvent.T.EntityShotChange, "Repeater"));
                break;
            case "SpreadShot":
                Singleton<GameCore>.Instance.OnEvent(this, new GameEvent(GameEvent.T.EntityShotChange, "Spread"));
                break;
            case "ChargeShot":
                Singleton<GameCore>.Instance.OnEvent(this, new GameEvent(GameEvent.T.EntityShotChange, "Charge"));
                break;
            default: break;


        }
        // This runs after every collision, matched or not, so a pickup is consumed on first
        // contact.
        Destroy(this.gameObject);
    }



}
