using UnityEngine;

namespace AlvaTix
{
    /// <summary>
    /// A short lobby notice for the result screens' add-friend replies. It goes through the lobby's
    /// notice (TopPanelManager.addRemindDialog), which hides itself after a second.
    /// </summary>
    public static class InfoBar
    {
        /// <param name="sInfo">The notice text.</param>
        /// <param name="parent">Unused by the callers (null); the lobby's top panel shows it.</param>
        /// <param name="fTime">Seconds the caller asks for; the lobby notice keeps its own 1 s.</param>
        public static void Set(string sInfo, Transform parent, float fTime)
        {
            AppDelegate.sharedApplication().homeManager.manager.addRemindDialog(sInfo);
        }
    }
}
