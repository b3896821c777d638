using UnityEngine;
using TELRATEC.APB.Game;

public class Spawn : MonoBehaviour {
	public bool popping = false;
	public GameObject spawnMe;
	public float setTime;//Set this to the interval of your choice in seconds.
	public float elapsedTime;
	/// <summary>
	/// Start resets elapsedTime to 0, replacing the value set here.
	/// </summary>
	public Spawn(float setTime, GameObject spawnMe){
		this.setTime = setTime;
		this.spawnMe = spawnMe;
		this.elapsedTime = Time.time;
	}
	// Use this for initialization
	void Start () {
		elapsedTime = 0f;
	}
	
	// Update is called once per frame
	void Update () {
		// Advancing by setTime keeps ticks on a fixed grid. With setTime 2, ticks fall due after
		// 2, 4 and 6 seconds even when frames arrive late. The grid keeps advancing while popping
		// is false.
		if (Time.time - elapsedTime > setTime) {
			if(popping){
					pop ();
			}
			elapsedTime += setTime;//I like this better than setting the timer to zero.
		}

	}
	public void toggle(){
		popping = !popping;
	}
	private void pop(){
		Instantiate (spawnMe, transform.position, transform.rotation);
		Singleton<GameCore>.Instance.OnEvent (this, new GameEvent (GameEvent.T.EntitySpawn));
	}
}
