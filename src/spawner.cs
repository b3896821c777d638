using UnityEngine;

/// <summary>
/// Has no behaviour beyond its component menu entry.
/// </summary>
[AddComponentMenu("APB/Legacy/Spawner")]
public class spawner : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
