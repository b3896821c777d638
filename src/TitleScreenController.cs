/*
 * Waits on the title screen for any of the four action buttons and then loads the level-select
 * scene. Awake fetches the input singleton, so input is set before Start binds the handlers.
 */
using TELRATEC.APB.Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TitleScreenController : MonoBehaviour {

	IInputController input;
	public string LevelSelectScene;

	// Use this for initialization
	void Start ()
	{
		// Plain assignment replaces whatever handler each action held, rather than adding to it.
		input.Pressed[InputCodes.ActionPrimary] = LoadNext;
		input.Pressed[InputCodes.ActionSecondary] = LoadNext;
		input.Pressed[InputCodes.ActionTertiary] = LoadNext;
		input.Pressed[InputCodes.ActionQuaternary] = LoadNext;
	}

	void Awake()
	{
		input = Singleton<InputController>.Instance;
	}

	// Update is called once per frame
	void Update () {
		
	}

	private void LoadNext(InputCodes code)
	{
		// Each of the four actions is unbound before the load, so none of them keeps calling this
		// handler.
		input.Pressed [InputCodes.ActionPrimary] -= LoadNext;
		input.Pressed [InputCodes.ActionSecondary] -= LoadNext;
		input.Pressed [InputCodes.ActionTertiary] -= LoadNext;
		input.Pressed [InputCodes.ActionQuaternary] -= LoadNext;
		SceneManager.LoadScene (LevelSelectScene);
	}
}
