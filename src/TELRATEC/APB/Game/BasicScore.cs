/*
 * Holds an unclamped integer score: addScore adds to it, and reportScore posts the current total
 * as text to the global game core in a UIScoreUpdate event.
 */
using UnityEngine;




namespace TELRATEC.APB.Game
{
    [AddComponentMenu("APB/Score/Basic Score")]
    public class BasicScore : EntityMonoBehaviour, IScore
    {


        [SerializeField]
        private int _Score;

        public int Score
        {
            get
            {
                return _Score;
            }
            set
            {
                _Score = value;
            }
        }
        
        public void addScore(int value)
        {
            Score += value;
        }
        public void reportScore()
        {
            GameCore.Instance.OnEvent(this, new GameEvent(GameEvent.T.UIScoreUpdate, Score.ToString()));
        }
    }
}
