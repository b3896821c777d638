/*
 * Shows one bomb icon per bomb held: the first bombCount entries of bombAmmo are turned on and the
 * rest are turned off.
 */
using UnityEngine;
using System.Collections.Generic;


[AddComponentMenu("APB/Legacy/Bombs UI")]
public class bombsUI : MonoBehaviour {

	int bombCount;
	public List<GameObject> bombAmmo;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void UpdateBombs(int count){
		bombCount = count;
		updateBombUI ();
	}

	public void updateBombUI(){
		int i = 0;
		// With count 2 and three icons, entries 0 and 1 are turned on and the second loop turns
		// entry 2 off.
		for (; i < bombCount && i<bombAmmo.Count; i++) {
			bombAmmo[i].SetActive(true);
		}
		for(;i<gameObject.transform.childCount;i++){
			bombAmmo[i].SetActive(false);
		}
	}

}
