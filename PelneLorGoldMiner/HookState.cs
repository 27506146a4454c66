namespace PelneLor.GoldMiner
{
    /// <summary>
    /// Hook cycle: Idle swings, Moving extends or returns, Caught reels in an item.
    /// </summary>
    public enum HookState
    {
        Idle,
        Moving,
        Caught,

        /// <summary>
        /// State only for enhance mode
        /// </summary>
        ThrowBomb
    }
}
