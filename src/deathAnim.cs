/*
 * Spawns each Obituaries prefab at this object's position and rotation when the life component on
 * the same object dies, through a callback registered in Start.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("APB/Legacy/Death Anim")]
public class deathAnim : MonoBehaviour {
	public List<GameObject> Obituaries;

	// Use this for initialization
	void Start () {
		life component = gameObject.GetComponent<life> ();
		// Without a life component nothing registers, and only a direct call to onCallback spawns
		// the prefabs.
		if (component != null) {
			component.onDeathCallbackRegister (onDeathCallback);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void onCallback(){
		foreach (GameObject ob in Obituaries) { 
			Instantiate (ob, gameObject.transform.position, gameObject.transform.rotation);
		}
	}

	public void onDeathCallback(life lifeObj){
		foreach (GameObject ob in Obituaries) { 
			Instantiate (ob, gameObject.transform.position, gameObject.transform.rotation);
		}
	}
}
