using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using TELRATEC.APB.Game;

//Level Switcher
//Switches levels for you, based on pre-set variables. Call it and it handles the rest.
//Load screen functionality has been added, though it needs to be fleshed out.

//
//HOW TO USE:
//
//Attach the Script to an Empty Game Object
//-Place it in the Scene
//-Edit the variables you see fit
//-Call the script when you want to load a new scene
//-For Levels: 
//	-Call CameraFadeLoad(LEVELNAME HERE)
//	-This will Fade away to Black then load the next scene, be sure to fill out all necessary parameters

public class LevelLoadingScript : EntityMonoBehaviour {


	//Stuff For Loading Screen
	public GameObject loadingScreenObject;  // Loading Screen Stuff

	//Stuff For Determining TriggerEnter
	public bool attachedtoTrigger; // When set to true, allows for object to be loaded with a TriggerZone
	public bool noLoadScreen; //does not disable anything before load different from normal loadscreen for the option of a seamless scene transition.

	//Stuff for Scene Swap
	public string levelName; // Name of Scene to be loaded

	//Make sure you only Ever Call This Once :) 
	bool fired = false;  // Bool to determine if CameraFade is called

	//Stuff for Camera Fade
	public bool isFadeIn;
	public float fadeDuration;
	public float fadeDelay;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {


	}

	//CameraFadeLoad
	//Description	:	This defines the Fade for one Camera's View, which at the end calls LoadLevel, which loads the LevelToLoad
	//				
	//Param			:	string referring to Scene that will be loaded next
	//Return		:	none
	public void CameraFadeLoad(string levelToLoad){
		//CameraFade.StartAlphaFade (Color.Black(using whatever Color you want), isFadeIn(starts as black or not), duration of Fade (float), time before Fade Occurs, Enumerator ()=>{})

		if (noLoadScreen) {
			// This branch loads through GameCore and raises no SceneEnd here. The loading screen
			// is never shown.
			CameraFade.StartAlphaFade (Color.black, isFadeIn, fadeDuration, fadeDelay, () => {
					Singleton<GameCore>.Instance.LoadLevel(levelToLoad);
				});
		} else {
			CameraFade.StartAlphaFade (Color.black, isFadeIn, fadeDuration, fadeDelay, () => { 

					// SceneEnd is raised before loading starts, so listeners such as TrainPath can
					// unregister from GameCore first.
					Singleton<GameCore>.Instance.OnEvent(this, new GameEvent(GameEvent.T.SceneEnd));
					StartCoroutine(LoadLevel(levelToLoad)); 
				});
			}
	}

	//EnableLoadScreen
	//Desctiption	:	This just turns the loadScreen on via turning the loadScreenObject up
	//Param			:	none
	//Return		:	none
	void EnableLoadScreen(){
		// loadingScreenObject must be assigned whenever noLoadScreen is false.
		loadingScreenObject.SetActive (true);
	}

	/// <summary>
	/// Only started from the load-screen branch, so noLoadScreen is normally false by the time this
	/// runs.
	/// </summary>
	IEnumerator LoadLevel(string levelNameToLoad){
		
		if (noLoadScreen) {
			SceneManager.LoadSceneAsync (levelNameToLoad); //load scene, but don't wait for a dog
		} 
		else {
			// The loading screen stays up for a fixed 3 seconds before the asynchronous load
			// begins.
			EnableLoadScreen();
			
			// LoadScreenWait
			yield return new WaitForSeconds (3); //wait a few seconds then go here
			
			SceneManager.LoadSceneAsync (levelNameToLoad); //load scene, but don't wait for a dog
			yield return null;
	
		}
	}

	//OnTriggerEnter2D
	//Description	:	Calls its respective level's CameraFadeLoad method with the proper level when Trigger is reached
	//Param			:	none
	//Return		:	none
	void OnTriggerEnter2D(Collider2D coll) {
		Debug.Log("Hit~!");
		//Checks for completion of Line (if true it is completed) and only calls once
		if (fired == false && attachedtoTrigger == true && coll.tag == "Player") {
			// fired is set before the fade starts, so further player contacts during the fade
			// start no second load.
			fired = true;
			CameraFadeLoad (levelName);
		}
	}
}
