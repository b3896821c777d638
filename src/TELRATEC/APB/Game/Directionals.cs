/*
 * Two matching enums of four compass directions, one for failure and one for success.
 */
using UnityEngine;

namespace TELRATEC.APB.Game
{
    public enum failureDirection
    {
        North,
        South,
        East,
        West
    }

    public enum successDirection
    {
        North,
        South,
        East,
        West
    }
}
