/*
 * LoadingScreen shows a centred logo while a background thread loads all game content. Each update
 * checks whether the thread has finished. Once it has, the logo fades to black on a timer and the
 * screen switches to the title. Back exits the game at any point.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PelneLor.Library;
using System.Threading;

namespace PelneLor.GoldMiner
{
    public class LoadingScreen : PelneLor.Library.GameScreen
    {
        bool isLoaded;
        Thread loadingThread;
        SpriteFont font;
        Vector2 logoCenter;
        Vector2 logoPosition;
        string logo = "DALLATRA";

        public LoadingScreen(Game game)
            : base(game)
        {
            this.font = Game.Content.Load<SpriteFont>("SpriteFont/Load");
            logoCenter = font.MeasureString(logo) * 0.5f;
            logoPosition = new Vector2(400, 240);
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            base.LoadContent();
        }
        public override void Update()
        {
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
            {
                Game.Exit();
            }
            if (isLoaded)
            {
                // Alpha is 512 minus 100 per second, clamped to 255. It stays at full brightness
                // until about 2.6 s, reads 112 at 4 s and hits 0 at 5.12 s, which triggers the
                // switch.
                byte alpha = (byte)MathHelper.Clamp(256f * 2 - (float)TotalActualGameTime.TotalSeconds * 100f, 0f, 255f);
                if (alpha == 0)
                {
                    ScreenManager.SetActiveScreen("title");
                }

                Tint.R = alpha;
                Tint.G = alpha;
                Tint.B = alpha;
            }
            

            // The thread is started only once, because it is created only while the field is null.
            // isLoaded becomes true on the first update after the thread is no longer alive, so
            // the fade begins on the following update.
            if (!isLoaded)
            {
                if (loadingThread == null)
                {
                    this.loadingThread = new Thread(this.LoadAll);
                    this.loadingThread.Start();
                }

                isLoaded = !loadingThread.IsAlive;
            }

            base.Update();
        }


        public override void Draw(GameTime gameTime)
        {
            SpriteBatch.Begin();
            Game.GraphicsDevice.Clear(Color.Black);

            SpriteBatch.DrawString(font, logo, logoPosition, Tint, 0f, logoCenter, 1f, SpriteEffects.None, 0f);
            SpriteBatch.End();

            base.Draw(gameTime);
        }

        private void LoadAll()
        {
            GameContents.LoadContents(Game, null);
        }
    }
}
