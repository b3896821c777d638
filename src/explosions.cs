/*
 * Every cooldown frames, spawns a burst of particle prefabs around this object. Density 1 gives
 * one at the centre, and density 2 or more gives a density×density grid of randomly jittered cells
 * spanning size units.
 */
using UnityEngine;

[AddComponentMenu("APB/Legacy/Explosions")]
public class explosions : MonoBehaviour {
    public GameObject particle; 

    public int density = 4;
    public float size = 2.0f;
    public int cooldown = 30;

    /// <summary>
    /// Frame count at the last burst, or at Start.
    /// </summary>
    int timer;

	// Use this for initialization
	void Start () {
        updateTimer();
	}
	
	// Update is called once per frame
	void Update () {
        if (checkExplode())
        {
            basicGeneration();
        }
	}

    public bool checkExplode()
    {
        // With cooldown 30, a burst fires once 30 frames have passed, the first one 30 frames
        // after Start.
        if (cooldown <= Time.frameCount - timer)
        {
            updateTimer();
            return true;
        }
        else
        {
            return false;
        }
    }

    public void basicGeneration()
    {
        float offset = size / 2;
        if (density == 1)
        {
            spawnObject(0, 0);
        }

        if (density >= 2)
        {
            float startX = -offset;
            float startY = -offset;
            // Example: size 2 and density 4 give offset 1 and cells 0.5 wide, so cell i=1, j=3
            // spawns with x between -0.5 and 0 and y between 0.5 and 1. A density of 0 or below
            // spawns nothing.
            float squareSize = size / density;

            for (int i = 0; i < density; i++)
            {
                for (int j = 0; j < density; j++)
                {
                    spawnObject(startX + squareSize * i + Random.Range(0, squareSize),
                        startY + squareSize * j + Random.Range(0, squareSize));
                }
            }
        }
    }

	public void spawnObject(float xLoc, float yLoc)
	{
        Instantiate(particle, transform.position + new Vector3(xLoc, yLoc), transform.rotation);
	}

    public void updateTimer()
    {
        timer = Time.frameCount;
    }
}
