/*
 * Phases of the play screen, from initialization through the level result to closed.
 */
namespace PelneLor.GoldMiner
{
    public enum PlayScreenState
    {
        Initialized,
        Paused,
        Starting,
        Playing,
        Finishing,
        TimeUp,
        LevelPassed,
        LevelFailed,
        GameOver,
        Closing,
        Closed
    }
}
