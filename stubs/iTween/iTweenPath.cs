// Small working replacement of iTween's iTweenPath: a named list of nodes registered in a static dictionary while
// enabled, only the members the project's scripts use (APBITweenPath in Train.cs derives from it).
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public Color pathColor = Color.cyan;
    public List<Vector3> nodes = new List<Vector3>() { Vector3.zero, Vector3.zero };
    public bool pathVisible = true;

    /// <summary>Enabled paths by lower-cased name.</summary>
    public static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

    // Protected so the engine finds them on subclasses too (APBITweenPath declares neither).
    protected virtual void OnEnable()
    {
        paths[Key(pathName)] = this;
    }

    protected virtual void OnDisable()
    {
        iTweenPath registered;
        string key = Key(pathName);
        if (paths.TryGetValue(key, out registered) && (object)registered == this) paths.Remove(key);
    }

    /// <summary>The nodes of the named path (name is not case sensitive), or null when there is no such path.</summary>
    public static Vector3[] GetPath(string requestedName)
    {
        iTweenPath path;
        if (requestedName != null && paths.TryGetValue(requestedName.ToLower(), out path)) return path.nodes.ToArray();
        Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
        return null;
    }

    static string Key(string name) { return (name ?? "").ToLower(); }
}
