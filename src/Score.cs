/*
 * Posts scoreValue as text to the global game core in a UIScoreUpdate event whenever AddScore is
 * called.
 */
using UnityEngine;
using TELRATEC.APB.Game;

[AddComponentMenu("APB/Score/ScoreValue")]
public class Score : MonoBehaviour
{
    public int scoreValue = 0;

    public void AddScore()
    {
        GameCore.Instance.OnEvent(this, new GameEvent(GameEvent.T.UIScoreUpdate, scoreValue.ToString()));
    }

}
