// Singleton.cs
using UnityEngine;

/// <summary>
/// Gives lazy access to the single T in the scene. If none exists, it creates a new GameObject
/// holding T and keeps it across scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	//Singleton Pattern
	//Description	: Ensures that only one class of this type exists in a scene
	//In my original attempt I wanted a FORCED singleton instance that would OVERRIDE another one that may have existed, however ran into issues since some singleton's should exist in the scene. (GameCore)
	private static T _Instance;
	private static object _Lock = new object();
	/// <summary>
	/// Statics are separate for each closed type, so each T has its own flag. Once the application
	/// quits, Instance returns null for that T, so objects destroyed after it make no new T.
	/// </summary>
	private static bool applicationIsQuitting = false;

	public static T Instance
	{
		get {
			if (applicationIsQuitting) {
				Debug.LogWarning("Application is being exited, '" +
				                 typeof(T) + "' has been destroyed.");
				return null;
			}
			
			lock(_Lock) {
				if (_Instance == null) {
					// Search for existing instance.
					if (FindObjectsOfType(typeof(T)).Length > 1) {
						Debug.LogError("Somehow we have more than one singleton of type '" + typeof(T) + "'. Returning the first one.");
						return (T)FindObjectOfType(typeof(T));
					}

					_Instance = (T)FindObjectOfType(typeof(T));
		
					// Create new instance if one doesn't already exist.
					if (_Instance == null) {
						// Need to create a new GameObject to attach the singleton to.
						var singletonObject = new GameObject();
						_Instance = singletonObject.AddComponent<T>();
						DontDestroyOnLoad(singletonObject);
					}
				}
				return _Instance;
			}
		}
	}
	
	public void OnDestroy () {
		// A T placed in a scene goes with it on an ordinary load; the next Instance finds or makes another.
	}

	void OnApplicationQuit () {
		applicationIsQuitting = true;
	}
}
