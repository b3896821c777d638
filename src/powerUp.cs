using UnityEngine;
// Logic for a power-up pickup. Applies an effect on overlap with another
// collider, then yeets itself from existence.
//
// Used by: Health, Bomb, Magic prefabs.

[AddComponentMenu("APB/Legacy/PowerUp")]
public class powerUp : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		// Any other tag grants nothing, but the item is still removed.
		switch (gameObject.tag)
		{
		case "Health":
			// SendMessage requires a receiver, so a toucher without HealthUp raises an error.
			coll.gameObject.SendMessage("HealthUp");
			break;
		case "Bomb":
			coll.gameObject.SendMessage("BombUp");
			break;
		case "Magic":
			coll.gameObject.SendMessage("magicUpMessage");
			break;
		}

		// The vanishing effect is optional; items without a deathAnim component still get
		// destroyed.
		deathAnim deathAnimation = gameObject.GetComponent<deathAnim>();
		if (deathAnimation != null)
		{
			deathAnimation.onCallback();
		}

		Destroy(gameObject);
	}
}
