/*
 * Shows the player's current shot type in a text field, updating it on each EntityShotChange event
 * from the game core.
 */
using UnityEngine;
using UnityEngine.UI;
using TELRATEC.APB.Game.UI;

namespace TELRATEC.APB.Game.UI
{
	public class APBUIShotType : MonoBehaviour
	{
		public Text shotText;

		void Start()
		{
			Singleton<GameCore>.Instance.Register( GameEvent.T.EntityShotChange, EvaluateMessage );
		}

		void OnDestroy()
		{
			Singleton<GameCore>.Instance.Unregister( GameEvent.T.EntityShotChange, EvaluateMessage );
		}

		private void EvaluateMessage( object sender, GameEvent e)
		{
			switch( e.Message )
			{
			    case "Repeater":
					shotText.text = "Auto";
					break;
				case "Spread":
					shotText.text = "Spread";
					break;
				case "Charge":
					shotText.text = "Charge";
					break;
				// Any other message, null included, shows Normal; Repeater is the only shot shown
				// under a different label, Auto.
				default:
				    shotText.text = "Normal";
					break;
			}
		}
	}
}
