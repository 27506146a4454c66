/*
 * Plain data record pairing one GoldType with a floating-point X and Y position.
 */
namespace PelneLor.GoldMiner
{
    public class GoldDefinition
    {
        public GoldType Type;
        public float X;
        public float Y;
    }
}
