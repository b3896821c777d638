/*
 * Spawns effect prefabs at this object: onStartList once in Start and onHitList on each
 * OnHitNotify. Start subscribes by sending onHitNotifyMe to its own object, which life handles by
 * adding the object to its hit list.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("APB/Legacy/Particle Trigger")]
public class particleTrigger : MonoBehaviour {
    public List<GameObject> onHitList = new List<GameObject>();
    public List<GameObject> onStartList = new List<GameObject>();

    // Use this for initialization
    void Start () {
        // Without DontRequireReceiver, a component on this object must handle onHitNotifyMe.
        gameObject.SendMessage("onHitNotifyMe", gameObject);
        foreach (GameObject obj in onStartList) {
            Instantiate(obj, transform.position, transform.rotation);
        }
    }
    
    // Update is called once per frame
    void Update () {
    
    }

    public void OnHitNotify(int health){
        foreach (GameObject obj in onHitList) {
            Instantiate(obj, transform.position, transform.rotation);
        }
    }
}
