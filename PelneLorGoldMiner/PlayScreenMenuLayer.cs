/*
 * Pause overlay for the play screen: a PAUSED caption and three pooled buttons that resume play,
 * leave for the title screen, or reload the game. Initialize recycles the layer's pool before
 * taking the buttons. ResumeGame is shared by the RESUME button and the Back button. The resume
 * and menu paths also set the parent PlayScreen's state so that it matches what is shown.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PelneLor.Library;
using Microsoft.Xna.Framework.Input;

namespace PelneLor.GoldMiner
{
    public class PlayScreenMenuLayer : GameScreenLayer
    {
        private SpriteFont descriptionFont;

        /// <summary>
        /// Loaded on first use from spritefont/TimeUpDescription
        /// </summary>
        public SpriteFont DescriptionFont
        {
            get
            {
                if (descriptionFont == null)
                {
                    descriptionFont = Game.Content.Load<SpriteFont>("spritefont/TimeUpDescription");
                }
                return descriptionFont;
            }
        }

        public PlayScreenMenuLayer(GameScreen screen)
            : base(screen)
        {
            DrawOrder = 40;
        }
        public override void Initialize()
        {
             GameObjectPool.RecycleAll();

            #region MenuButtons
            // Parent must be a PlayScreen, or the cast throws; the MENU lambda captures this
            // reference.
            var parent = (PlayScreen)Parent;

            DefaultButton defaultButton = null;

            defaultButton = GameObjectPool.Get<DefaultButton>();
            defaultButton.Text = "RESUME";
            defaultButton.SetSize(GameContents.TextureButton1.Width, GameContents.TextureButton1.Height);
            // Button positions are world coordinates, converted when DefaultButton draws: RESUME
            // at y 250, MENU at 170 and RETRY at 90, all at x 400.
            defaultButton.Position = new Vector2(400 - 0, 130 + 120);
            defaultButton.Texture = GameContents.TextureButton1;
            defaultButton.PressedAction = () => { ResumeGame(); };

            defaultButton = GameObjectPool.Get<DefaultButton>();
            defaultButton.Text = "MENU";
            defaultButton.SetSize(GameContents.TextureButton1.Width, GameContents.TextureButton1.Height);
            defaultButton.Position = new Vector2(400 - 0, 130 + 40);
            defaultButton.Texture = GameContents.TextureButton1;
            // Switches the active screen to the one registered as title, then marks this play
            // screen Closed.
            defaultButton.PressedAction = () => { MainGame.ScreenManager.SetActiveScreen("title"); parent.State = PlayScreenState.Closed; };

            defaultButton = GameObjectPool.Get<DefaultButton>();
            defaultButton.Text = "RETRY";
            defaultButton.SetSize(GameContents.TextureButton1.Width, GameContents.TextureButton1.Height);
            defaultButton.Position = new Vector2(400 - 0, 130 + -40);
            defaultButton.Texture = GameContents.TextureButton1;
            // MainGame must be a GoldMinerGame for this cast to succeed.
            defaultButton.PressedAction = () => { ((GoldMinerGame)MainGame).LoadGame(); };
            #endregion

            base.Initialize();
        }
        public override void Update()
        {
            // Back is polled on every update, so the overlay closes on any update where the button
            // reads as pressed.
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
            {
                ResumeGame();
            }
            base.Update();
        }
        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.BlendState = BlendState.AlphaBlend;
            SpriteBatch.Begin();
            // The caption is drawn at a raw screen position, not through ConvertWorldToScreen, at
            // twice the font size.
            Utility.DrawTextureString(SpriteBatch, GameContents.TextureDefaultFont1, GameContents.DefaultFontOffsets, "PAUSED",
                new Vector2(400, 130), TextureStringAlignment.Center, 2, 0, 0, Color.White, SpriteEffects.None, 0);
            SpriteBatch.End();

            base.Draw(gameTime);
        }
        private void ResumeGame()
        {
            // Disables this overlay first, then resumes the parent and sets it to Playing.
            Disable();
            ((PlayScreen)Parent).Resume();
            ((PlayScreen)Parent).State = PlayScreenState.Playing;
        }
    }
}
