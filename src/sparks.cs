using UnityEngine;

[AddComponentMenu("APB/Legacy/Sparks")]
public class sparks : MonoBehaviour {
    int time;
    public int timer = 15;

	// Use this for initialization
	void Start () {        
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// Destroyed on the fixed step where time reaches timer. A negative timer never matches.
		if (timer == time)
        {
            Destroy(gameObject);
        }
        time++;
	}
}
