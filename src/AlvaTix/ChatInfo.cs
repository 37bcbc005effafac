/*
 * Plain data pairing a chat message with an integer count.
 */
using UnityEngine;

namespace AlvaTix
{
    public class ChatInfo
    {
        public string sInfo;
        public int sTimes;
    }
}
