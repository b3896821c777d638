/*
 * Opens a short hit window for a BoxCollider2D. After explode, the fifth physics step finds timer
 * at 4 and disables the collider. onDealDamage makes the next step disable it instead.
 */
using UnityEngine;
[AddComponentMenu("APB/Legacy/Bomb")]
public class bomb : MonoBehaviour {
	delegate void BombDisable();
	BombDisable bombDisable;
	int timer;
	// Use this for initialization
	void Start () {
		bombDisable = new BombDisable(doNothing);
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		bombDisable.Invoke ();
	}
	void doNothing(){
	}
	void attemptHits(){
		if (timer == 4) {
			disable();		
		}
		timer=timer+1;
	}
	void disable(){
		gameObject.GetComponent<BoxCollider2D>().enabled = false;
		bombDisable = new BombDisable (doNothing);
	}
	public void explode(){
		gameObject.GetComponent<BoxCollider2D>().enabled = true;
		bombDisable = new BombDisable (attemptHits);
		timer = 0;
	}
	public void onDealDamage(){
		// The next FixedUpdate disables the collider, cutting the window short after a hit lands.
		bombDisable = new BombDisable (disable);
	}
}
