/*
 * Shows health as a row of heart objects. It subscribes to the player's life component, which
 * answers through HealthNotify.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("APB/Legacy/heartsUI")]
public class heartsUI : MonoBehaviour {
	private int heartCount;
	public List<GameObject> heartAmmo;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void RegisterLifeTrack()
	{
		// Player.boardTrain renames the player to Zenith, and life renames a dying object, after
		// which this lookup finds nothing.
		GameObject Zenith = GameObject.Find ("Zenith");
		life component = Zenith.GetComponent<life>();
		// notifyMe sends HealthNotify at once, so the hearts show current health without waiting
		// for damage.
		component.notifyMe (gameObject);
	}
	
	public void UpdateHearts(int count){
		heartCount = count;
		updateHeartUI ();
	}
	//deprecated
	public void HealthNotify(int heartCount){
		UpdateHearts (heartCount);
	}	
	
	public void updateHeartUI(){
		int i;
		// With heartCount 3 and five hearts, hearts 0 to 2 are shown and 3 to 4 hidden. A count
		// above the list length shows them all.
		for (i = 0; i < heartCount && i<heartAmmo.Count; i++)
		{
			heartAmmo[i].SetActive(true);
		}
		for (; i<heartAmmo.Count; i++)
		{
			heartAmmo[i].SetActive(false);
		}
	}
}
