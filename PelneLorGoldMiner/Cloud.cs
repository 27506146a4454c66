/*
 * Drifting cloud object with a kinematic body sized to the first cloud texture. Each initialize
 * resets it to constant size at half scale, it can optionally grow every update, and it hands
 * itself back to the screen's object pool once its position leaves a fixed rectangle.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PelneLor.Library;

namespace PelneLor.GoldMiner
{
    public class Cloud : GameObject
    {
        public CloudMode Mode;
        public float Scale;

        /// <summary>
        /// Covers x from -200 up to but not including 1000, and y from -100 up to but not including
        /// 580, because Rectangle.Contains excludes the right and bottom edges.
        /// </summary>
        private Rectangle validRange = new Rectangle(-200, -100, 800 + 400, 480 + 200);

        public Cloud(GameScreen screen)
            : base(screen)
        {
            CreateBodyFromRect(GameContents.TextureCloud1.Width, GameContents.TextureCloud1.Height);
            Body.BodyType = FarseerPhysics.Dynamics.BodyType.Kinematic;
        }
        public override void Initialize()
        {
            Mode = CloudMode.ConstantSize;
            Scale = 0.5f;
            base.Initialize();
        }
        public override void Update()
        {
            // Position is truncated to int before the test, so x = 999.9 still counts as inside.
            if (!validRange.Contains((int)Position.X, (int)Position.Y))
            {
                Screen.GameObjectPool.Recycle(this);
            }
            switch (Mode)
            {
                case CloudMode.ConstantSize:
                    break;
                case CloudMode.GrowOverTime:
                    // Growth is per update, not per second: starting from 0.5, 100 updates reach
                    // 0.8.
                    Scale += 0.003f;
                    break;
                default:
                    break;
            }
            

            base.Update();
        }
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }
    }
}
