using UnityEngine;

[AddComponentMenu("APB/Legacy/Hive")]
public class hive : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Zeroed every frame so the hive stays in place whatever hits it.
		GetComponent<Rigidbody2D>().velocity = new Vector2 (0, 0);
	}

	void OnEnable(){
		foreach (Transform child in gameObject.transform) {
			// Children without boardTrain are skipped.
			child.gameObject.SendMessage("boardTrain", SendMessageOptions.DontRequireReceiver);
		}

	}
}
