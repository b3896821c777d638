using UnityEngine;

[AddComponentMenu("APB/Legacy/Swarm")]
public class swarm : MonoBehaviour {
    public string targetName = "Player";
    public float speed = 1;
    public int wait = 15;
    int counter;

	// Use this for initialization
	void Start () {
        counter = Time.frameCount;
	}
	
	// Update is called once per frame
	void Update () {
        // Waits wait frames after each enable, then re-aims the velocity every frame.
        if (timerCount() >= wait)
        {
			// Reparents only when it is not already under an object named Train.
			if(transform.parent == null || transform.parent.name != "Train"){
				boardTrain();
			}
            GetComponent<Rigidbody2D>().velocity = track();
        }
          
	}

    int timerCount()
    {
        return Time.frameCount - counter;
    }

    void OnEnable()
    {
        counter = Time.frameCount;
    }

    /// <summary>
    /// Aims straight at targetName at speed units per second; e.g. a target 3 right and 4 up at
    /// speed 1 gives (0.6, 0.8). Equal positions, or no object named targetName, give zero.
    /// </summary>
    Vector3 track(){
        GameObject player = GameObject.Find(targetName);
        if (player == null) return Vector3.zero;
        Transform positionPlayer = (Transform)player.GetComponent("Transform");
        Vector3 playerLocation = positionPlayer.position;

        Transform positionObject = (Transform)gameObject.GetComponent("Transform");
        Vector3 objectLocation = positionObject.position;


        Vector3 velocity = playerLocation - objectLocation;

        velocity.Normalize();
        velocity.Scale(new Vector3(speed, speed));
        

        return velocity;

    }

	public void ChildDied()
	{
		if (transform.childCount == 0) {
			Debug.Log(transform.childCount);
			Destroy (gameObject);
		}
	}

	public void boardTrain(){
		// Requires an object named Train.
		GameObject train = GameObject.Find ("Train");
		transform.parent = train.transform;
	}

	public void hiveDestroyed(){
		// Each call doubles the speed, so repeated calls compound.
		speed = speed * 2;
	}
}
