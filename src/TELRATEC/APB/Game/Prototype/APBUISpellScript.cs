/*
 * Shows the player's secondary ammo count as text; it reads the count once in Start and again
 * whenever UpdateSpellInfo is called, as the HUD hub does on a spell count update.
 */
using UnityEngine;
using UnityEngine.UI;
using TELRATEC.APB.Game;
using DG.Tweening;

namespace TELRATEC.APB.Game.Prototype {
    public class APBUISpellScript : BasicBehaviour {

        #region Public Fields
        public int spellCount;
        public Text spellText;


        #endregion
        #region Game Events
        void Start()
        {
            UpdateSpellInfo();
        }

        #endregion

        #region Public Methods
        public void UpdateSpellInfo()
        {
            spellCount = GameCore.Player.GetComponent<PlayerController>().SecondAmmo.ammoCount;
            spellText.text = spellCount.ToString();
            
        }

        #endregion
    }
}
