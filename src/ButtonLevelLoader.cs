/*
 * Button-facing wrappers that hand level loading to the GameCore singleton, either for a given
 * scene name or for the active scene's name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TELRATEC.APB.Game;

public class ButtonLevelLoader : MonoBehaviour
{
    #region Public Methods
    public void LoadLevel (string name)
    {
	    Singleton<GameCore>.Instance.LoadLevel(name);
    }

    public void ReloadLevel ()
    {
        // Reloads the current scene by its name.
        Singleton<GameCore>.Instance.LoadLevel(SceneManager.GetActiveScene().name);
    }
    #endregion
}
