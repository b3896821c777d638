using UnityEngine;
[AddComponentMenu("APB/Legacy/Bee Hive")]
public class beehive : MonoBehaviour {
	// Use this for initialization
	float lifeStart;
	Animator anim;
	void Start () {
		life l = this.gameObject.GetComponent<life> ();
		anim = gameObject.GetComponent<Animator>();
		if (l != null) {
			// Health at Start is the denominator: 3 of 12 gives HealthPercent 0.25.
			lifeStart = l.health;
			l.onHitNotifyMe(this.gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnDestroy(){
		for (int i = transform.childCount - 1; i >= 0; i--) {
			Transform child = transform.GetChild(i);
			// Each child is told hiveDestroyed (a receiver is optional) and unparented, so it
			// survives the hive; walked from the last, as unparenting shifts the later ones.
			child.gameObject.SendMessage ("hiveDestroyed", SendMessageOptions.DontRequireReceiver);
			child.parent = null;
		}
	}
	public void ChildDied(){
		if (transform.childCount == 0) {
			Destroy(gameObject);
		}
	}
	public void OnHitNotify(int health){
		float h = health;
		anim.SetFloat("HealthPercent",h/lifeStart);
	}
}
