/*
 * LevelStartMessage is a game object whose horizontal speed is set each tick from its distance to
 * x 400. Its draw opens and closes an empty batch.
 */
using System;
using Microsoft.Xna.Framework;
using PelneLor.Library;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;

namespace PelneLor.GoldMiner
{
    public class LevelStartMessage : GameObject
    {
        public LevelStartMessage(GameScreen screen)
            : base(screen)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update()
        {
            // Speed is never negative. At x 0 it is 400 and at x 300 it is 100, so from the left
            // the object slows as it approaches 400.
            this.LinearVelocity = new Vector2(MathHelper.Clamp(Math.Abs(400 - this.Position.X), 0, 400), 0);
            base.Update();
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch.Begin();

            SpriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
