/*
 * Helper holds static helpers for level loading and the marketplace. LoadLevelDefinition builds an
 * empty definition for level 0 and otherwise loads the level from content. ShowMarketplace opens
 * the platform marketplace for player one.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using PelneLor.Library;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Audio;

namespace PelneLor.GoldMiner
{
    public class Helper
    {
        public static LevelDefinition LoadLevelDefinition(Game game, int level)
        {
            LevelDefinition definition;
            // Level 0 gets an empty definition with no gold, no stats and a target score of 0, so
            // it needs no content asset.
            if (level == 0)
            {
                definition = new LevelDefinition()
                {
                    Bomb = 0,
                    GoldDefinitions = new List<GoldDefinition>(),
                    Knowledge = 0,
                    Luck = 0,
                    Strength = 0,
                    TargetScore = 0
                };
            }
            else
            {
                // The level number is padded to three digits, so level 7 loads "level/level007".
                definition = game.Content.Load<LevelDefinition>(string.Format("level/level{0:D3}", level));
            }
            return definition;
        }
        public static void PreLoadTexture(params Texture2D[] textures)
        {
        }
        public static void ShowMarketplace()
        {
            Guide.ShowMarketplace(PlayerIndex.One);
        }

    }
}
