using UnityEngine;

[AddComponentMenu("APB/Legacy/General Death")]
public class GeneralDeath : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
