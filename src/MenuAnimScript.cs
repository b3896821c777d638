/*
 * Exposes spawn, accept and back as UnityEvents wired in the inspector; the spawn event fires once
 * from Start, and the other two fire when their public methods are called.
 */
using UnityEngine;
using UnityEngine.Events;

public class MenuAnimScript : MonoBehaviour {
    
    public UnityEvent AcceptEvent = new UnityEvent();
    public UnityEvent BackEvent = new UnityEvent();
    public UnityEvent SpawnAnimEvent = new UnityEvent();
    // Use this for initialization
    void Start () {
        SpawnAnim();
    }
	
    public void SpawnAnim()
    {
        SpawnAnimEvent.Invoke();
    }
    public void AcceptAnim()
    {
        AcceptEvent.Invoke();
    }
    public void BackAnim()
    {
        BackEvent.Invoke();
    }

}
