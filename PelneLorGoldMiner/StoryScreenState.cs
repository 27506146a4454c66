/*
 * Lifecycle states for the story screen, including a skipped state.
 */
namespace PelneLor.GoldMiner
{
    public enum StoryScreenState
    {
        Initialized,
        Skipped,
        Playing,
        Closing,
        Closed
    }
}
