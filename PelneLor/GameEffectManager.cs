/*
 * Owns one sprite-batch particle renderer shared by all the effects it creates, plus a dictionary
 * of those effects by id.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PelneLor
{
    public class GameEffectManager
    {
        public Game Game;

        public Dictionary<string, GameEffect> Effects;

        public ProjectMercury.Renderers.Renderer Renderer;

        public GameEffectManager(Game game)
        {
            Game = game;

            // The cast means the game must be a MainGame, or construction throws.
            Renderer = new ProjectMercury.Renderers.SpriteBatchRenderer
            {
                GraphicsDeviceService = ((PelneLor.Library.MainGame)game).GraphicsDeviceManager,
            };

            Renderer.LoadContent(game.Content);

            Effects = new Dictionary<string, GameEffect>();
        }


        public void Add(string id, string asset)
        {
            GameEffect effect = new GameEffect(this);
            effect.Load(asset);
            // A duplicate id throws here, after Load has already added the effect to the game's
            // components.
            Effects.Add(id, effect);
        }


        public GameEffect this[string id]
        {
            get
            {
                return this.Effects[id];
            }
        }


    }
}
