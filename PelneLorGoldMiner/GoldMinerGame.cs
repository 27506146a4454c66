#region Using Statements
using System;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using PelneLor.Library;
#endregion

namespace PelneLor.GoldMiner
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class GoldMinerGame : PelneLor.Library.MainGame
    {
        SpriteBatch spriteBatch;

        /// <summary>
        /// Constructor
        /// </summary>
        public GoldMinerGame()
        {
            GraphicsDeviceManager = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";       

            // 333333 ticks is about 33.3 ms, a fixed step of 30 frames per second.
            TargetElapsedTime = TimeSpan.FromTicks(333333);

            // Matches the 800 by 480 field that Gold bounds and LevelStartMessage positions
            // assume.
            GraphicsDeviceManager.PreferredBackBufferWidth = 800;
            GraphicsDeviceManager.PreferredBackBufferHeight = 480;
            GraphicsDeviceManager.IsFullScreen = true;
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // All screens are registered by name before base initialization so SetActiveScreen can
            // find them.
            ScreenManager.AddScreen("level", new LevelStartScreen(this));
            ScreenManager.AddScreen("loading", new LoadingScreen(this));
            ScreenManager.AddScreen("play", new PlayScreen(this));
            ScreenManager.AddScreen("title", new TitleScreen(this));
            ScreenManager.AddScreen("shop", new ShopScreen(this));
            ScreenManager.AddScreen("story", new StoryScreen(this));
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Starts on the loading screen, which loads content on a background thread.
            ScreenManager.SetActiveScreen("loading");
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);
            base.Draw(gameTime);
        }

        /// <summary>
        /// Restores saved progress past level 1, otherwise starts a fresh run with zeroed score and
        /// stats.
        /// </summary>
        public void LoadGame()
        {
            if (GameContents.GameData.CurrentLevel > 1)
            {
                object loaded = LoadGameData<GameData>();
                if (loaded == null)
                {
                    // A missing save falls back to world 1, level 1 rather than failing.
                    loaded = new GameData()
                    {
                        CurrentLevel = 1,
                        CurrentWorld = 1
                    };
                }
                GameContents.GameData = (GameData)loaded;
            }
            else
            {
                GameContents.GameData.CurrentScore = 0;
                GameContents.GameData.Knowledge = 0;
                GameContents.GameData.Luck = 0;
                GameContents.GameData.Bomb = 0;
                GameContents.GameData.Strength = 0;
            }

            switch (GameContents.GameData.CurrentLevel)
            {
                // Levels 1, 11 and 21 open with a story screen; every other level goes straight to
                // the level start screen.
                case 1:
                case 11:
                case 21:
                    ScreenManager.SetActiveScreen("story");
                    break;
                default:
                    ScreenManager.SetActiveScreen("level");
                    break;
            }
        }
    }
}
