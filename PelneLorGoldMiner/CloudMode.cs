/*
 * Whether clouds keep a fixed size or grow over time.
 */
namespace PelneLor.GoldMiner
{
    public enum CloudMode
    {
        ConstantSize,
        GrowOverTime
    }
}
