using UnityEngine;

[AddComponentMenu("APB/Legacy/TTL")]
public class TTL : MonoBehaviour {
	//time to live script
	//destroys parent object on timer completion
	//dependecy
	//parent object

	public bool sendOnDeath = false;
	int time=0;
	public int timer = 15;
	void Start () {
		
	}

	void FixedUpdate () {
		// Equality test: timer 15 destroys on the 16th step, timer 0 on the first, and a negative
		// timer never.
		if (timer == time) {
			if(sendOnDeath){
				deathAnim a = this.gameObject.GetComponent<deathAnim>();
				if(a!=null)
				a.onCallback();
			}
			Destroy (this.gameObject);
		}
		time++;
	}
}
