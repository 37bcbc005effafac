namespace AlvaTix
{
    /// <summary>
    /// Values for Fight.setHide / BuildCs.setHide: 0 invisible, 1 shown, 2 half transparent.
    /// Constants rather than an enum, because setHide takes an int.
    /// </summary>
    public static class Hide_Type
    {
        // Shown: a flag carrier leaves stealth.
        public const int DUFF = 1;
    }

    /// <summary>
    /// Kind of a one-shot attack effect (Fight.addEffectOnce, which has no caller).
    /// </summary>
    public enum EffectOnce_Sort
    {
        NULL
    }

    /// <summary>
    /// Kill sorts that have no "kill_by_" icon of their own; the kill streak banner
    /// (MainGameManager.doShowLiansha) shows icon 0 for them. Kill sorts are otherwise building
    /// ids (1..77) or 0, so these values stay clear of them.
    /// </summary>
    public enum Fight_Action_Two
    {
        ACTION_TOWER = 100,
        ACTION_BOMB = 101,
        ACTION_MOGUFIGHT = 102
    }
}
