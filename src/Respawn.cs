using UnityEngine;
using TELRATEC.APB.Game;

public class Respawn : MonoBehaviour {

	GameObject watchedObject;
	public GameObject respawnObject;
	public int lives = 5;
	// Use this for initialization
	void Start () {
		// GameCore.Player must exist by Start, because its entity core is registered immediately.
		watchedObject = GameCore.Player;
		watchedObject.GetEntityCore().Register(GameEvent.T.EntityDeath, this.DeathWatch);
	}

	//Watching
	//Called when listening to the watched object's Entity Events
	//source - currently not used but allows to interpret which object's calling
	//message - the message that gets relayed from the object
	public void DeathWatch(object source, GameEvent message) {
		Lifecheck();

	}

	//LifeChecking
	//Description	:	Checks to see if lives are still present, if so it respawns specified prefab, if not switches gamestate to game over and invokes CameraFade
	//				:	to load the title scene
	//Param			:	none
	//Return		:	none
	public void Lifecheck(){
		// Unhook from the dead player first and hook the new one at the end, so only the current
		// player's death is watched.
		watchedObject.GetEntityCore().Unregister(GameEvent.T.EntityDeath, this.DeathWatch);
		// lives counts respawns left. With 5, the player is replaced five times and the sixth
		// death ends the game.
		if (lives > 0) {
			watchedObject = Instantiate(respawnObject, transform.position, transform.rotation); 
			watchedObject.transform.parent = transform;
			watchedObject.name = "Player";
			// Decremented before EntitySpawn is raised, so APBUILivesCounter reads the new value.
			lives -= 1;
			Singleton<GameCore>.Instance.OnEvent (this, new GameEvent(GameEvent.T.EntitySpawn, "RespawnPlayer"));
			Singleton<GameCore>.Instance.OnEvent (this, new GameEvent(GameEvent.T.EntityShotChange, "Normal"));

			watchedObject.GetEntityCore().Register(GameEvent.T.EntityDeath, this.DeathWatch);
		} else if (lives <= 0) {
			GameOver();
		}
	}
	//GameOver
	//Description	:	Calls the Camerafade effect, signals the end of the scene and loads the title scene
	//Param			:	none
	//Return		:	none
	public void GameOver() {
		// Fades to black over 1 second after a 2 second delay, then ends the scene and loads
		// TitleScene.
		CameraFade.StartAlphaFade (Color.black, false, 1, 2, () => {
            Singleton<GameCore>.Instance.OnSceneEnd(this, new GameEvent());
            Application.LoadLevel("TitleScene");
        });
	}
}
