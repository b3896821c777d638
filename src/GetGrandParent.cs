/*
 * Extension methods on GameObject that search up the transform hierarchy, starting at the parent
 * and ending at the root, so the object itself is never checked. All three methods walk parent
 * links with the same loop and differ only in what they return.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class GetGrandParent
{
    /// <summary>
    /// Returns T from the nearest ancestor that has one, or null if no ancestor does.
    /// </summary>
    public static T GetComponentInGrandParent<T>(this GameObject gameObject) 
        where T:Component
    {
        var parentTransform = gameObject.transform;
		while(parentTransform.parent != null)
        {
            var component = parentTransform.parent.GetComponent<T>();
            if (component != null)
            {
                return component;
            }
            parentTransform = parentTransform.parent;
        }
        return default;
    }
    /// <summary>
    /// Collects at most one T per ancestor, ordered nearest first, and returns an empty array if
    /// none match.
    /// </summary>
    public static T[] GetComponentsInGrandParent<T>(this GameObject gameObject)
    where T : Component 
    {
        List<T> combinedEntities = new List<T>();
        var parentTransform = gameObject.transform;
        while(parentTransform.parent != null)
        {
            var component = parentTransform.parent.GetComponent<T>();
            if(component != null)
            {
                combinedEntities.Add(component);
            }
            parentTransform = parentTransform.parent;
        }
        return combinedEntities.ToArray();
    }

    /// <summary>
    /// The loop returns on its first pass whenever a parent exists, so the result is the direct
    /// parent, or null for a root object.
    /// </summary>
    public static GameObject GetGrandParentObject(this GameObject gameObject)
    {
        var parentTransform = gameObject.transform;
        while (parentTransform.parent != null)
        {
            var parentObject = parentTransform.parent.gameObject;
            if (parentObject != null)
            {
                return parentObject;
            }
            parentTransform = parentTransform.parent;
        }
        return null;
    }
}
