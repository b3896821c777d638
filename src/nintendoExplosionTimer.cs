/*
 * Fires the animator's explode trigger after a random delay of 0 to 29 frames from Start, then
 * destroys this component so the trigger fires only once.
 */
using UnityEngine;

public class nintendoExplosionTimer : MonoBehaviour {
	private Animator anim;
	private int count;
	private int timer;
	public int range = 30;
	// Use this for initialization
	void Start () {
		anim = gameObject.GetComponent<Animator> ();
		timer = Random.Range (0, 30);
		count = Time.frameCount;
	}
	
	// Update is called once per frame
	void Update () {
		if (explodeCheck ()) {
			anim.SetTrigger ("explode");
			Destroy (this);
		}
	}

	bool explodeCheck() {
		if (Time.frameCount - count >= timer) {
			return true;
		} else {
			return false;
		}
	}
}
