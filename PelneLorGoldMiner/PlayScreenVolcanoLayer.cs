/*
 * Background layer that draws the volcano image at a fixed screen position in the parent's tint.
 * It takes a new Smoke object from the pool every four seconds of layer time.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PelneLor.Library;

namespace PelneLor.GoldMiner
{
    public class PlayScreenVolcanoLayer : GameScreenLayer
    {
        Vector2 volcanoScreenPosition = new Vector2(0, 90);
        TimeSpan lastSmoke = TimeSpan.Zero;

        public PlayScreenVolcanoLayer(GameScreen screen)
            : base(screen)
        {
            DrawOrder = 30;
        }

        public override void Initialize()
        {
            lastSmoke = TimeSpan.Zero;
            base.Initialize();
        }
        public override void Update()
        {
            // lastSmoke starts at zero, so the first smoke appears just after four seconds, and
            // each later one four seconds after the one before.
            if (TotalActualGameTime > lastSmoke + TimeSpan.FromSeconds(4))
            {
                lastSmoke = TotalActualGameTime;
                GameObjectPool.Get<Smoke>();
            }
            base.Update();
        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.BlendState = BlendState.AlphaBlend;
            SpriteBatch.Begin();
            SpriteBatch.Draw(GameContents.TextureVolcano1, volcanoScreenPosition, Parent.Tint);
            SpriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
