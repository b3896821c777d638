/*
 * Shows the lives left on the Respawn component of the GameObject named "Train" as the text of
 * this object's Text component. Start reads the count once, then every EntitySpawn event from
 * GameCore reads it again. CleanUp detaches both handlers when this entity is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using TELRATEC.APB.Game;

public class APBUILivesCounter : MonoBehaviour {

    private int livesCounter;

    Respawn respawn;
    private Text livesText;

	// Use this for initialization
	void Start () {
        respawn = GameObject.Find("Train").GetComponent<Respawn>();

        livesText = gameObject.GetComponent<Text>();

        livesCounter = respawn.lives;
        livesText.text = livesCounter.ToString();


        Singleton<GameCore>.Instance.EntitySpawn += this.UpdateLives;
        gameObject.GetEntityCore().EntityDestroy += this.CleanUp;
    }

    private void CleanUp(object sender, GameEvent e)
    {
        Singleton<GameCore>.Instance.EntitySpawn -= this.UpdateLives;
        gameObject.GetEntityCore().EntityDestroy -= this.CleanUp;
    }

    // Update is called once per frame
    void Update () {

	}

    private void UpdateLives(object source, GameEvent message)
    {
        livesCounter = respawn.lives;
        livesText.text = livesCounter.ToString();
    }


}
