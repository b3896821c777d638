/*
 * Switches the scene's lights when an object named TriggerName enters this trigger. The animator's
 * dimLights flag, the player's child lights and the player's weapon all follow the single
 * dimDirectionalLight setting.
 */
using UnityEngine;

[AddComponentMenu("APB/Legacy/Light Trigger")]
public class LightTriggerScript : MonoBehaviour {

    public Animator lightController;
    public GameObject TriggerObject;
    public bool dimDirectionalLight;
    public string TriggerName;

	void OnTriggerEnter2D(Collider2D coll){
        // Only an entering object named TriggerName sets the lights.
        if (coll.gameObject.name == TriggerName)
        {
            dimLights(dimDirectionalLight);
        }
	}
    bool LayerCheck(GameObject obj)
    {
        int layer = obj.layer;
        if (layer == 8)
        {

            return true;
        }
        return false;
    }

    void dimLights(bool dim)
    {
        lightController.SetBool("dimLights", dim);
        GameObject player = GameObject.FindWithTag("Player");
        // A Player-tagged object must exist. Only its direct children named Light are toggled, and
        // they are switched on when dim is true.
        foreach (Transform child in player.transform)
        {
            if (child.gameObject.name == "Light")
                child.gameObject.SetActive(dim);
        }

        // With the default options, some component on the player is expected to handle weaponSwap.
        player.SendMessage("weaponSwap", dim);
    }




}
