/*
 * Keeps its children inactive until a collider whose tag equals triggerName enters its trigger,
 * then activates all of them. Children report through ChildDied, and once none remain and
 * DeathOnEmpty is set, this object destroys itself. In the editor it draws the CircleCollider2D
 * radius as a red sphere, or yellow while selected.
 */
using UnityEngine;
[AddComponentMenu("APB/Legacy/Activator")]
public class activator : MonoBehaviour {
	
	public string triggerName = "FrontTrigger"; 
	public bool DeathOnEmpty = true;

	void Start () {
		DeActivateChildren ();
	}
	void Update(){
	}
	void OnDrawGizmos(){
		CircleCollider2D trigger = gameObject.GetComponent<CircleCollider2D>();

		if(trigger)
		{
			Color gizmoscolor = Gizmos.color;
			Gizmos.color = Color.red;
			// The sphere uses the collider's radius at the transform's position, leaving out
			// collider offset and scale.
			Gizmos.DrawSphere(this.transform.position, trigger.radius);
			Gizmos.color = gizmoscolor;
		}
	}
	
	void OnDrawGizmosSelected(){
		CircleCollider2D trigger = gameObject.GetComponent<CircleCollider2D>();
		
		if(trigger)
		{
			Color gizmoscolor = Gizmos.color;
			Gizmos.color = Color.yellow;
			Gizmos.DrawSphere(this.transform.position, trigger.radius);
			Gizmos.color = gizmoscolor;
		}
	}

	public void OnTriggerEnter2D(Collider2D coll){
		// Compared against the entering collider's tag, not its name.
		if (coll.tag == triggerName) {
			
			foreach (Transform s in gameObject.transform) {
				s.gameObject.SetActive (true);
			}
		}
	}
	void ActivateChildren(){
		foreach (Transform s in gameObject.transform) {
			s.gameObject.SetActive (true);
			s.parent = null;
		}
	}
	void DeActivateChildren(){
		foreach (Transform s in gameObject.transform) {
			s.gameObject.SetActive (false);
		}
	}
	public void ChildDied(){
		// Counts only children still parented under this object.
		if (transform.childCount == 0 && DeathOnEmpty) {
			Debug.Log(transform.childCount);
			Destroy(gameObject);
		}
	}
}
