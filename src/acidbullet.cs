using UnityEngine;

[AddComponentMenu("APB/Legacy/Acid Bullet")]
public class acidbullet : MonoBehaviour {
	public string targetName = "Zenith";
	public float speed = 4.0f;
	Vector2 dir = new Vector2(0,0);
	Quaternion rot = new Quaternion(0,0,0,0);
	// Use this for initialization
	void Start () {
		// Aims once at spawn; FixedUpdate then reapplies that fixed velocity.
		fire ();
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		GetComponent<Rigidbody2D>().velocity = dir;
	}
	Vector2 aim(){
		GameObject target = GameObject.Find (targetName);
		Vector2 v = dir;
		if (target != null) {
			Transform targetTransform = target.GetComponent<Transform>();
			Vector3 targetLoc = targetTransform.position;
			Transform transform = gameObject.GetComponent<Transform> ();
			Vector3 ourLoc = transform.position;
			v = targetLoc - ourLoc;
			v.Normalize ();
			v.Scale (new Vector2 (speed, speed));
		} else {
			// With no target, the bullet flies straight up at speed.
			v = new Vector2(0,speed);
		}
		return v;
	}
	void fire(){
		GameObject parent = GameObject.Find("Train");
		transform.parent = parent.transform;
		dir = aim ();
		//probably a much better way to do this but this code didn't do enough for me
		float angle =  Mathf.Atan(dir.y/dir.x)*57.29f+90;
		if (dir.x < 0)angle+=180.0f;
		rot = Quaternion.AngleAxis(angle, Vector3.forward);
		transform.rotation = rot;
	}
}
