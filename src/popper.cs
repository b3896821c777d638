using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("APB/Legacy/Popper")]
public class popper : MonoBehaviour {
	Queue<GameObject> items;
	public List<GameObject> magazine = new List<GameObject>();
	public bool unlimitedAmmo;
	public bool fireEverything;

	//counter
	public int cooldown;
	int counter;
	delegate void Fire();
	Fire fire;


    public bool broadcastDeath = false;

	// Use this for initialization
	void Start () {
		// A copy of magazine, so firing never changes the inspector list.
		items = new Queue<GameObject>(magazine);
		counter = Time.frameCount;

		// The fire mode is fixed at Start. Limited dequeues one per shot, fireItAll empties at
		// once, fireNonStop cycles, and gurrenLagannFire spawns the whole magazine each shot.
		fire = limitedFire;
		if (unlimitedAmmo && fireEverything) //Gurren Lagann!
		{
			fire = gurrenLagannFire;
		} else if (unlimitedAmmo && !fireEverything) {
			fire = fireNonStop;
		} else if (!unlimitedAmmo && fireEverything) {
			fire = fireItAll;
		}

		// An empty magazine removes the popper at once. With broadcastDeath the parent is told, so
		// a parent is required then. Disabled, it takes no fixed step before the destroy lands.
		if (items.Count == 0)
		{
			if(broadcastDeath){
                transform.parent.gameObject.SendMessage("PopperDeath", SendMessageOptions.DontRequireReceiver);
				Debug.Log("BroadCast!");
			}
			Destroy(gameObject);
			enabled = false;
		}
	}

	void FixedUpdate(){
		// Counted in frames; fires once more than cooldown frames have passed.
		if(timeSinceLast() > cooldown){
			fire();
			counter = Time.frameCount;
		}

		// The unlimited modes never empty the queue. Disabled, it takes no more fixed steps
		// before the destroy lands, so the parent is told once.
		if (items.Count == 0)
		{
			if(broadcastDeath){
                transform.parent.gameObject.SendMessage("PopperDeath", SendMessageOptions.DontRequireReceiver);
				Debug.Log("BroadCast!");
			}
			Destroy(gameObject);
			enabled = false;
		}
	}

	void limitedFire ()
	{
		Instantiate(items.Dequeue(), transform.position, transform.rotation);
	}

	void fireItAll ()
	{
		while (items.Count > 0)
		{
			Instantiate(items.Dequeue(), transform.position, transform.rotation);
		}
	}

	//infinite ammo
	void fireNonStop ()
	{
		GameObject item = items.Dequeue();
		Instantiate(item, transform.position, transform.rotation);
		// Re-queued at the back, so the items cycle in magazine order.
		items.Enqueue(item);
	}

	void gurrenLagannFire()
	{
		foreach(GameObject item in items){
			Instantiate(item, transform.position, transform.rotation);
		}
	}

	int timeSinceLast(){
		return Time.frameCount - counter; 
	}
}
