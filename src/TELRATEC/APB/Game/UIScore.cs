/*
 * On-screen score counter that parses each UIScoreUpdate message from the global core as an
 * integer and adds it to the total. It then writes the total into the first Text on this object or
 * its children. Both subscriptions end when the entity core raises EntityDestroy.
 */
using UnityEngine;
using UnityEngine.UI;



namespace TELRATEC.APB.Game
{
    [AddComponentMenu("APB/Score/UI Score")]
    public class UIScore : EntityMonoBehaviour, IScore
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
                // Negative totals clamp to zero, so 5 plus -8 gives 0.
                if(_Score < 0)
                {
                    _Score = 0;
                }
            }
        }

        private void Start()
        {
            GameCore.Instance.UIScoreUpdate += updateScore;
            Core.EntityDestroy += cleanup;
        }

        public void addScore(int value)
        {
            Score += value;
            reportScore();
        }
        
        public void reportScore()
        {
            // The total is zero-padded to twelve digits, so 345 shows as 000000000345.
            gameObject.GetComponentInChildren<Text>().text = Score.ToString().PadLeft(12, '0');
        }
        private void updateScore(object source, GameEvent message)
        {
            addScore(int.Parse(message.Message));
        }
        private void cleanup(object source, GameEvent message)
        {
            GameCore.Instance.UIScoreUpdate -= updateScore;
            Core.EntityDestroy -= cleanup;
        }

    }
}
