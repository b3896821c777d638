/*
 * Toggles a pause each time the Start button is released. Pausing shows the label, sets
 * Time.timeScale to 0, pauses the music and plays the pause sound, and unpausing reverses those
 * steps.
 */
using UnityEngine;

[AddComponentMenu("APB/Legacy/Pause Script")]
public class PauseScript : MonoBehaviour
{
    public GameObject pauseLabel;
    public AudioSource BGM;
    public AudioSource pauseSound;


    public bool isPaused;

    void Update()
    {
        PausedState();
    }

    void PausedState()
    {
        // Update still runs when timeScale is 0, so the same button release can unpause.
        if (Input.GetButtonUp("Start"))
        {

            if (isPaused == false)
            {
                isPaused = true;
                pauseLabel.SetActive(true);
                Time.timeScale = 0f;
                BGM.GetComponent<AudioSource>().Pause();
                pauseSound.GetComponent<AudioSource>().Play();

            }
            else if (isPaused == true)
            {
                isPaused = false;
                pauseLabel.SetActive(false);
                Time.timeScale = 1f;
                BGM.GetComponent<AudioSource>().Play();
                pauseSound.GetComponent<AudioSource>().Play();
                //play pause out sound
            }
        }
        if (isPaused == true)
        {
            // While paused, holding Fire1, Fire2 and Select together only writes a log line.
            if (Input.GetButton("Fire1") && Input.GetButton("Fire2") && Input.GetButton("Select"))
            {
                Debug.Log("BACK TO TITLE");
            }
        }
    }


}
