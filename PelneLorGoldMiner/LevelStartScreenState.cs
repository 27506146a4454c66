/*
 * States of the level intro card; Playing counts down, Closing fades.
 */
namespace PelneLor.GoldMiner
{
    public enum LevelStartScreenState
    {
        Undefined,
        Playing, /* Default */
        Closing,
        Closed
    }
}
