/*
 * Marks the player. Awake parents it under the object tagged Train and renames it Zenith, the name
 * heartsUI looks up, and Start picks out a child named Light.
 */
using UnityEngine;

[AddComponentMenu("APB/Legacy/Player")]
public class player : MonoBehaviour {

    //movement related variables
    Animator anim;
    private GameObject zenithLight;
    int timer = 0;

	// Use this for initialization
	void Awake () {
        // Awake runs before other components' Start, so the Zenith name exists before those Starts
        // run.
        boardTrain();
    }
	
    void Start () {
        anim = GetComponent<Animator>();
        foreach (Transform child in transform) {
            // If several children are named Light, the last one found wins.
            if (child.gameObject.name == "Light") {
                zenithLight = child.gameObject;
            }  
        }

        
        registerLife();
	}

    void FixedUpdate () {
        timer++;
    }

    void registerLife() {
    }

	public void boardTrain(){
		GameObject train = GameObject.FindGameObjectWithTag ("Train");
		transform.parent = train.transform;
		gameObject.name = "Zenith";
	}
}
