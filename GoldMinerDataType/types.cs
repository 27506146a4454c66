/*
 * Holds the Difficulty, GoldType and ShopItemType enums and GameData, a struct of difficulty, mode
 * flags, progress and the four stats LevelDefinition also has.
 */
namespace PelneLor.GoldMiner
{
    public enum Difficulty
    {
        Easy,
        Normal,
        Hard,
        Expert,
        Endless
    }

    /// <summary>
    /// Value type: assignment copies every field, leaving the source unchanged.
    /// </summary>
    public struct GameData
    {
        public Difficulty Difficulty;

        public bool EndlessModeEnabled;
        public bool ExpertModeEnabled;

        public int Bomb;
        public int CurrentLevel;
        public int CurrentScore;
        public int CurrentWorld;
        public int Knowledge;
        public int Luck;
        public int Strength;
    }

    /// <summary>
    /// Implicitly numbered from 0, so reordering members changes their integer values.
    /// </summary>
    public enum GoldType
    {
        Animal1,
        Diamond1,
        Bag1,
        Bomb1,
        Book1,
        Flower1,
        Food1,
        Gold1,
        Gold2,
        Gold3,
        Mine1,
        Mine2,
        Rock1,
        Rock2,
        Rock3,
        Special1,
        Trash1
    }

    public enum ShopItemType
    {
        Bomb,
        Knowledge,
        Luck,
        Strength
    }
}
