using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FarseerPhysics.Dynamics;
using PelneLor.Library;

namespace PelneLor.GoldMiner
{
    /// <summary>
    /// Additive smoke puff that rises from a fixed point, growing and fading in, and returns to the
    /// pool once it rises past Y 900.
    /// </summary>
    public class Smoke : GameObject
    {
        private byte alpha;
        private float scale;

        public Smoke(GameScreen screen)
            : base(screen)
        {
            CreateBodyFromRect(GameContents.TextureSmoke1.Width, GameContents.TextureSmoke1.Height);
            Body.BodyType = BodyType.Kinematic;
        }

        public override void Initialize()
        {
            alpha = 0;
            scale = 0.6f;

            this.LinearVelocity = new Vector2(0f, 10f);
            this.Position = new Vector2(45f, 400f);

            base.Initialize();
        }
        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        public override void Update()
        {
            scale += 0.002f;
            // Alpha rises by 20 per frame until it passes 200, then stops; 200 + 20 = 220 never
            // overflows the byte.
            alpha = alpha > 200 ? alpha : (byte)(alpha + 20);

            // The smoke recycles itself once it has drifted well past the top of the screen, since
            // world Y grows upward.
            if (Position.Y > 900)
            {
                Screen.GameObjectPool.Recycle(this);
            }

            base.Update();
        }

        /// <summary>
        /// Allows the game component to draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Draw(GameTime gameTime)
        {

            SpriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
            
            Color color = Screen.Tint;
            color.A = alpha;

            SpriteBatch.Draw(GameContents.TextureSmoke1, Screen.ConvertWorldToScreen(Position), null, color, 0, LocalCenter, scale, SpriteEffects.None, 0.0f);

            SpriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
