/*
 * Level data: four integer stats, a target score and a list of GoldDefinition placements.
 */
using System.Collections.Generic;

namespace PelneLor.GoldMiner
{
    public class LevelDefinition
    {
        public int Bomb;
        public int Knowledge;
        public int Luck;
        public int Strength;

        public int TargetScore;

        /// <summary>
        /// Defaults to null; nothing here creates the list.
        /// </summary>
        public List<GoldDefinition> GoldDefinitions;
    }
}
