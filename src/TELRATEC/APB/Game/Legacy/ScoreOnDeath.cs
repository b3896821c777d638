/*
 * Adds this object's score when Core reports an entity death, unless the event message is
 * BulletScope. The handler then unsubscribes, so later deaths do not run it again.
 */
using UnityEngine;
using TELRATEC.APB.Game;

namespace TELRATEC.APB.Game.Legacy
{
    [AddComponentMenu("APB/Score/ScoreOnDeath")]
    [RequireComponent(typeof(Score))]
    public class ScoreOnDeath : EntityMonoBehaviour
    {
        private Score scoreValue;

        public void Start()
        {
            scoreValue = gameObject.GetComponentInChildren<Score>();
            Core.Register(GameEvent.T.EntityDeath, OnEntityDeath);
        }

        public void OnEntityDeath(object source, GameEvent message)
        {
            if (message.Message != "BulletScope")
            {
                scoreValue.AddScore();
            }

            // The handler is removed even when a BulletScope death skipped the score.
            Core.EntityDeath -= OnEntityDeath;
        }
    }
}
