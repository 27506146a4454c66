/*
 * Run, pause and shutdown states for the title screen.
 */
namespace PelneLor.GoldMiner
{
    public enum TitleScreenState
    {
        Playing,
        Paused,
        Closing,
        Closed
    }
}
