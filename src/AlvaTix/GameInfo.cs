/*
 * Declares GameInfo, which holds no state and has an empty constructor.
 */
using UnityEngine;


namespace AlvaTix
{
    public class GameInfo
    {
        public GameInfo()
        {
        }
    }
}
