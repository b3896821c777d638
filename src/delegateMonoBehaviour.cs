/*
 * Lets subclasses hook extra methods into Update and FixedUpdate through four multicast delegate
 * lists, each called in registration order. A register method adds a method only if an equal
 * delegate is not already in its list, and the remove methods take it out again. Each frame the
 * before list runs and then the after list, with nothing between them in this class.
 */
using UnityEngine;
using System.Linq;
using TELRATEC.APB.Game;

[AddComponentMenu("APB/Misc Scripts/DO NOT USE delegateMonoBehaviour")]

public class delegateMonoBehaviour : MonoBehaviour {
    /// <summary>
    /// Separate delegate types keep a method meant for one list from being passed to another list's
    /// register method.
    /// </summary>
    protected delegate void beforeUpdate();
    protected delegate void beforeFixedUpdate();
    protected delegate void afterUpdate();
    protected delegate void afterFixedUpdate();

    private beforeUpdate beforeUpdateFunctions;
    private beforeFixedUpdate beforeFixedUpdateFunctions;
    private afterUpdate afterUpdateFunctions;
    private afterFixedUpdate afterFixedUpdateFunctions;
    // Use this for initialization
    void Start () {
	
	}
	
    // FixedUpdate is called at a steady repeated interval and checks limists as specified in Physics2D before trying to update.
	void FixedUpdate () {
        callBeforeFixedUpdate();
        callAfterFixedUpdate();
    }
    // Update is called once per frame
    void Update () {
        callBeforeUpdate();
        callAfterUpdate();

    }
    /// <summary>
    /// A multicast delegate with no methods is null, so each call is guarded.
    /// </summary>
    protected void callBeforeFixedUpdate() {
        if (beforeFixedUpdateFunctions != null)
            beforeFixedUpdateFunctions();
    }
    protected void callAfterFixedUpdate() {
        if (afterFixedUpdateFunctions != null)
            afterFixedUpdateFunctions();
    }
    protected void callBeforeUpdate() {
        if (beforeUpdateFunctions != null)
        beforeUpdateFunctions();
    }
    protected void callAfterUpdate() {
        if (afterUpdateFunctions != null)
            afterUpdateFunctions();
    }

    protected void beforeUpdateRegister(beforeUpdate updateFunc)
    {
        // Contains compares delegates by target and method, so registering the same method of the
        // same object twice adds it only once.
        if (beforeUpdateFunctions == null || !beforeUpdateFunctions.GetInvocationList().Contains(updateFunc))
        {
            beforeUpdateFunctions += updateFunc;
        }
    }
    protected void afterUpdateRegister(afterUpdate updateFunc)
    {
        if (afterUpdateFunctions == null || !afterUpdateFunctions.GetInvocationList().Contains(updateFunc))
        {
            afterUpdateFunctions += updateFunc;
        }
    }

    protected void beforeFixedUpdateRegister(beforeFixedUpdate updateFunc)
    {
        if (beforeFixedUpdateFunctions == null || !beforeFixedUpdateFunctions.GetInvocationList().Contains(updateFunc))
        {
            beforeFixedUpdateFunctions += updateFunc;
        }
    }
    protected void afterFixedUpdateRegister(afterFixedUpdate updateFunc)
    {
        if (afterFixedUpdateFunctions == null || !afterFixedUpdateFunctions.GetInvocationList().Contains(updateFunc))
        {
            afterFixedUpdateFunctions += updateFunc;
        }
    }
    /// <summary>
    /// Removing the last method leaves the field null, which the call methods handle; removing a
    /// method that is not in the list leaves the list unchanged.
    /// </summary>
    protected void beforeUpdateRemove(beforeUpdate updateFunc)
    {
        if (beforeUpdateFunctions != null)
        {
            beforeUpdateFunctions -= updateFunc;
        }
    }
    protected void afterUpdateRemove(afterUpdate updateFunc)
    {
        if (afterUpdateFunctions != null)
        {
            afterUpdateFunctions -= updateFunc;
        }
    }

    protected void beforeFixedUpdateRemove(beforeFixedUpdate updateFunc)
    {
        if (beforeFixedUpdateFunctions != null)
        {
            beforeFixedUpdateFunctions -= updateFunc;
        }
    }
    protected void afterFixedUpdateRemove(afterFixedUpdate updateFunc)
    {
        if (afterFixedUpdateFunctions != null)
        {
            afterFixedUpdateFunctions -= updateFunc;
        }
    }
}
