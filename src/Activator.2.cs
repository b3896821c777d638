using UnityEngine;
using System.Collections.Generic;
using TELRATEC.APB.Game.UI;
/*
 * The purpose of this script is to activate all game objects that are child of gameobject this script is attached to on collider enter of the specified game object
 * this was utilized for an interesting serie of set pieces, this is a rather fire and forget script just add a collider to the root element of the game object and attach this script. 
*/
public class Activator : MonoBehaviour {

    /// <summary>
    /// Entries set in the inspector are kept, and Start appends every direct child after them.
    /// </summary>
    [SerializeField]
    private List<GameObject> children;

    [SerializeField]
    private string triggerName = "FrontTrigger";

    [SerializeField]
    private bool deathOnEmpty = true;

    // Use this for initialization


	void Start () {
        //collect all the children
        foreach (Transform child in transform)
        {
            // Only direct children are gathered, not deeper descendants.
            children.Add( child.gameObject );
        }
        //Deactivate them
		DeActivateChildren();
	}

    //Deactivates all children
	void DeActivateChildren()

    {
        foreach (GameObject child in children)
        {
            child.SetActive(false);
        }
	}

    //Reactivates all children
	void ActivateChildren()

    {
        foreach (GameObject child in children)
        {	
            // Destroyed children compare equal to null in Unity, so they are skipped and not
            // touched.
            if (child != null)
            {
			    child.SetActive(true);
            }
        }
	}

    //If the tag of the trigger matches the tag inputted in the inspector, then the children reactivate
	void OnTriggerEnter2D( Collider2D coll )

    {	
        // This compares the tag, not the name, of the entering object against triggerName.
        if ( coll.gameObject.tag == triggerName)
        {
            ActivateChildren();
        }
    }

	void DestroyOnEmpty()

    {
        // The object is destroyed only when the list is empty and deathOnEmpty is set.
        if (children.Count == 0 && deathOnEmpty)
        {
            Destroy( this.gameObject );
        }
    }
}
