using UnityEngine;

[AddComponentMenu("APB/Legacy/Fly Track")]
public class flytrack : MonoBehaviour {
	Animator anim;
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void fireTrigger () {
		// Only the first child is paused. It later reports back through fireDone.
		transform.GetChild (0).SendMessage ("Pause");
	}

	public void fireDone () {
		anim.SetTrigger("fireDone");
	}

	public void ChildDied()
	{
		Destroy (gameObject);
	}
}
