using UnityEngine;

[AddComponentMenu("APB/Legacy/Flame Train Other")]
public class flameTrainOther : MonoBehaviour {
    FlameTrain ftObj;

	// Use this for initialization
	void Start () {
        // Requires a parent carrying FlameTrain; missed-player events are forwarded to it.
        ftObj = transform.parent.gameObject.GetComponent<FlameTrain>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void onPlayerMiss()
    {
        ftObj.onPlayerMiss();
    }
}
