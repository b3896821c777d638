/*
 * On destruction, tells the game core singleton that this entity powered up, with a Magic event.
 */
using UnityEngine;

namespace TELRATEC.APB.Game
{
    public class ItemEvent : EntityMonoBehaviour
    {

        private void Start()
        {
        }

        private void OnDestroy()
        {
            Singleton<GameCore>.Instance.OnEntityPowerUp(this, new GameEvent("Magic"));
        }
    }
}
