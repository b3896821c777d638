using UnityEngine;

public class ButtonLevelLoader : MonoBehaviour
{
    #region Public Methods
    public void LoadLevel (string name)
    {
	    // Takes a scene name, which must be one included in the build.
	    Application.LoadLevel(name);
    }

    public void ReloadLevel ()
    {
        // Reloads the current scene by its build index.
        Application.LoadLevel(Application.loadedLevel);
    }
    #endregion
}
