/*
 * Moves straight up at speed every physics step and counts TTL down. When it reaches zero, it runs
 * any deathAnim callback and destroys itself.
 */
using UnityEngine;
[AddComponentMenu("APB/Legacy/Bullet")]
public class bullet : MonoBehaviour {
	public int TTL;
	public float speed = 2.0f;
	Vector2 moveVector = new Vector2 (0, 0);
	// Use this for initialization
	void Start () {
		moveVector = new Vector2(0,speed);
	}
	void FixedUpdate () {
		GetComponent<Rigidbody2D>().velocity = moveVector;
		TTL--;
		// Only an exact hit on zero ends the bullet: a starting TTL of 3 ends on the third step.
		if (TTL == 0) {
			deathAnim a = this.gameObject.GetComponent<deathAnim>();
			if(a!=null)
			a.onCallback();
			Destroy (this.gameObject);
		}
	}
	
}
