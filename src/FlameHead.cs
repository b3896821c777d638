/*
 * Spawns copies of every prefab in flameBullets at the head's position and rotation while
 * spraying, with a frame-count cooldown between volleys. It also passes player hits and misses to
 * the FlameTrain found two levels up its hierarchy.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("APB/Legacy/Flame Head")]
public class FlameHead : MonoBehaviour
{
	public int flameSprayCooldown = 5;
	public List<GameObject> flameBullets = new List<GameObject>();

	private FlameTrain train;


	private delegate void UpdateDel();
	private UpdateDel updateDel;

	private int counter;

	// Use this for initialization
	void Start()
	{
		// The head must sit two levels below the object that holds FlameTrain.
		train = transform.parent.parent.gameObject.GetComponent<FlameTrain>();
		updateDel = new UpdateDel(silenceFunc);
	}

	// Update is called once per frame
	void Update()
	{
		updateDel();
	}

	public void startFlameSpray()
	{
		updateDel = new UpdateDel(flameSpray);
		// Resetting here makes the first volley wait a full cooldown, instead of firing at once
		// from an old counter value.
		counterReset();
	}

	public void stopFlameSpray()
	{
		updateDel = new UpdateDel(silenceFunc);
	}

	void silenceFunc()
	{

	}

	void flameSpray()
	{
		if (flameSprayCounter())
		{
			foreach (GameObject gObj in flameBullets)
			{
				GameObject.Instantiate(gObj, transform.position, transform.rotation);
			}
			counterReset();
		}
	}

	bool flameSprayCounter()
	{
		// With a cooldown of 5 and counter at frame 100, volleys fire at frames 105, 110, and so
		// on.
		return (Time.frameCount - counter) >= flameSprayCooldown;
	}

	void counterReset()
	{
		counter = Time.frameCount;
	}

	public void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.tag == "Player")
		{
			train.onPlayerHit();
		}
	}

	public void onPlayerMiss()
	{
		train.onPlayerMiss();
	}
}
