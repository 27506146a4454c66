/*
 * Outcome kinds for the play screen's time-up layer: regular, trial or endless.
 */
namespace PelneLor.GoldMiner
{
    public enum PlayScreenTimeUpLayerMode
    {
        RegularPass,
        RegularFail,
        RegularEnd,
        TrialEnd,
        EndlessEnd,
    }
}
