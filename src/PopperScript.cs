/*
 * Spawns copies of the prefabs listed in enemies, paced by a frame cooldown, in one of four modes
 * picked once at start from unlimitedEnemies and fireEverything. The chosen method is stored in
 * the fire delegate and called from FixedUpdate, and counter records the frame of the last firing.
 * Each spawn raises an EntitySpawn event on GameCore. When the queue of prefabs runs out, the
 * popper raises EntityDeath and destroys itself.
 */
using UnityEngine;
using System.Collections;
using TELRATEC.APB.Game;
using System.Collections.Generic;

public class PopperScript : MonoBehaviour
{

    /// <summary>
    /// Working copy of enemies; the limited modes dequeue from it, so the public list keeps its
    /// contents.
    /// </summary>
    private Queue<GameObject> items;
    public bool unlimitedEnemies;
    public bool fireEverything;
    public List<GameObject> enemies = new List<GameObject>();
    public Vector2 spread;

    [SerializeField]
    private Vector2 randomSpot;
    public int cooldown;
    int counter;
    delegate void Fire();

    private Fire fire;

    /// <summary>
    /// Frames since the last firing; counter starts at 0, so the first firing waits until
    /// Time.frameCount passes cooldown.
    /// </summary>
    private int timeSinceLast()
    {
        return Time.frameCount - counter;
    }

    // Use this for initialization
    void Start()
    {
        InitializePopper();

    }

    void InitializePopper()
    {
        items = new Queue<GameObject>(enemies);
        // Unlimited with everything fires every prefab each time, and unlimited alone cycles one
        // prefab per firing. Everything alone empties the queue in one firing, and neither spawns
        // one prefab per firing until none are left.
        if (unlimitedEnemies && fireEverything)
        {
            fire = unlimitedBurstFire;
        }
        else if (unlimitedEnemies && !fireEverything)
        {
            fire = fireNonStop;
        }
        else if (!unlimitedEnemies && fireEverything)
        {
            fire = fireItAll;
        }
        else
        {
            fire = limitedFire; //defaut condition 
        }

        // An empty enemies list destroys the popper before any firing.
        if (items.Count == 0)
        {
            Destroy();
        }
    }

    // Update is called once per frame
    void FixedUpdate()
    {

        // Example: cooldown 30 and a last firing at frame 100 give the next firing at frame 131,
        // since 131 - 100 = 31 > 30.
        if (timeSinceLast() > cooldown)
        {
            fire();
            counter = Time.frameCount;
        }

        //Check for destroy after call makes more sense than seeing it after you still fired!
        if (items.Count == 0)
        {
            // The unlimited modes keep the queue length fixed, so this only ends a popper in a
            // limited mode.
            Destroy();
        }

    }

    void limitedFire()
    {


        // Picks a new random point within plus or minus spread on each axis; an axis whose spread
        // is not positive keeps transform.position instead.
        randomSpot = new Vector2(transform.localPosition.x + Random.Range(-spread.x, spread.x), transform.localPosition.y + Random.Range(-spread.y, spread.y));
        if (spread.x > 0 && spread.y > 0)
        {
            Instantiate<GameObject>(items.Dequeue(), new Vector2(randomSpot.x, randomSpot.y), transform.rotation);
        }
        else if (spread.x > 0)
        {
            Instantiate<GameObject>(items.Dequeue(), new Vector2(randomSpot.x, transform.position.y), transform.rotation);
        }
        else if (spread.y > 0) {
            Instantiate<GameObject>(items.Dequeue(), new Vector2(transform.position.x, randomSpot.y), transform.rotation);
        }
        else {
            Instantiate<GameObject>(items.Dequeue(), transform.position, transform.rotation);
        }
        
        Singleton<GameCore>.Instance.OnEvent(this, new GameEvent(GameEvent.T.EntitySpawn));
    }

    /// <summary>
    /// Uses randomSpot as stored instead of drawing a new point, so every item of the burst on a
    /// spread axis gets the same offset.
    /// </summary>
    void fireItAll()
    {
        while (items.Count > 0)
        {
            if (spread.x > 0 && spread.y > 0)
            {
                Instantiate<GameObject>(items.Dequeue(), new Vector2(randomSpot.x, randomSpot.y), transform.rotation);
            }
            else if (spread.x > 0)
            {
                Instantiate<GameObject>(items.Dequeue(), new Vector2(randomSpot.x, transform.position.y), transform.rotation);
            }
            else if (spread.y > 0)
            {
                Instantiate<GameObject>(items.Dequeue(), new Vector2(transform.position.x, transform.position.y + randomSpot.y), transform.rotation);
            }
            else {
                Instantiate<GameObject>(items.Dequeue(), transform.position, transform.rotation);
            }
            
            Singleton<GameCore>.Instance.OnEvent(this, new GameEvent(GameEvent.T.EntitySpawn));
        }


    }

    void fireNonStop()
    {
        // Dequeue followed by enqueue moves the prefab to the back, so prefabs spawn in
        // round-robin order.
        GameObject spitter = items.Dequeue();
        Instantiate<GameObject>(spitter, transform.position, transform.rotation);
        items.Enqueue(spitter);
        Singleton<GameCore>.Instance.OnEvent(this, new GameEvent(GameEvent.T.EntitySpawn));
    }

    void unlimitedBurstFire()
    {
        // Iterates without removing, so every prefab is spawned on each firing and the queue never
        // shrinks.
        foreach (GameObject spitter in items)
        {
            Instantiate<GameObject>(spitter, transform.position, transform.rotation);
            Singleton<GameCore>.Instance.OnEvent(this, new GameEvent(GameEvent.T.EntitySpawn));
        }
    }



    /// <summary>
    /// Announces the popper's end with the PopperDeath message before its GameObject is destroyed.
    /// </summary>
    void Destroy()
    {
        Singleton<GameCore>.Instance.OnEvent(this, new GameEvent(GameEvent.T.EntityDeath, "PopperDeath"));
        Destroy(gameObject);
    }
}
