/*
 * Keeps a running score, starts it at 0 in Start, and shows it in a Text found among this object's
 * children after each change.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Canvas))]

public class APBUIScore : MonoBehaviour
{

    // Public Fields
    public int currentScore;
    public Text scoreText;

    //Game Events
    public void Start ()
    {
        currentScore = 0;
        scoreText = gameObject.GetComponentInChildren<Text>();
        Display();
    }

    //Public Methods
    public void AddScore (int addedScore)
    {
        currentScore += addedScore;

        Display();
    }

    public void Display ()
    {
        // Pads with leading zeros to 12 characters, so 350 shows as 000000000350; longer values
        // are not cut.
        scoreText.text = currentScore.ToString().PadLeft(12,'0');
    }
}
