using UnityEngine;

namespace TELRATEC.APB.Game
{
    public enum APBButtons
    {
        /// <summary>
        /// Numbering starts at zero so values can serve as indexes.
        /// </summary>
        P1Fire1 = 0,
        P1Fire2,
        P1Fire3,
        P1Fire4,
        P1Start,
        P1Select
    }

    public enum APBButtonState
    {
        // ONESHOT CHANGES THE STATE BUT REVERTS AFTER A FRAME
        PRESSED_ONESHOT,
        RELEASED_ONESHOT,
        // DOWN MEANS HELD DOWN
        DOWN
    }

}
