using UnityEngine;
using TELRATEC.APB.Game;

[AddComponentMenu("APB/Test Scripts/Fire Event")]
public class FireEvent : EntityMonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // GetButtonDown is true only on the frame of the press, so holding the button fires once.
        if (Input.GetButtonDown("Fire1"))
        {
            Debug.Log("Firing");
            weaponManager.FireActive();
        }
	}
}
