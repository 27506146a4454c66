/*
 * Bomb is a game object drawn with the second bomb texture at its world position converted to
 * screen space. Its physics body is a rectangle sized from the first bomb texture. It sits at draw
 * order 11.
 */
using PelneLor.Library;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace PelneLor.GoldMiner
{
    public class Bomb : GameObject
    {
        public Vector2 Target;

        public Bomb(GameScreen screen)
            : base(screen)
        {
            CreateBodyFromRect(GameContents.TextureBomb1.Width, GameContents.TextureBomb1.Height);
            // A kinematic body is moved only by its velocity, so physics forces and collisions do
            // not push it.
            Body.BodyType = BodyType.Kinematic;
            DrawOrder = 11;
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch.Begin();
            SpriteBatch.Draw(GameContents.TextureBomb2, Screen.ConvertWorldToScreen(Position), null, Tint, 0, LocalCenter, 1.0f, SpriteEffects.None, 0.0f);
            SpriteBatch.End();

            base.Draw(gameTime);
        }
        public override void Update()
        {
            base.Update();
        }
    }
}
