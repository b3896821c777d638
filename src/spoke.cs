using UnityEngine;

[AddComponentMenu("APB/Legacy/Spoke")]
public class spoke : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Any dying descendant with a life removes the whole spoke.
	/// </summary>
	public void ChildDied()
	{
		Destroy(gameObject);
	}
}
