/*
 * Floating score popup: a kinematic body launched with a fixed velocity that grows, fades and
 * returns itself to the pool. Numeric text is laid out glyph by glyph from the money font, and any
 * other text goes through the default font helper. Both paths use the age-based scale and the
 * alpha that Update lowers.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PelneLor.Library;

namespace PelneLor.GoldMiner
{
    public class ScoreText : GameObject
    {
        public string Text = string.Empty;

        public ScoreText(GameScreen screen)
            : base(screen)
        {
            CreateBodyFromRect(10, 10);
            Body.BodyType = FarseerPhysics.Dynamics.BodyType.Kinematic;
        }
        public override void Initialize()
        {
            Tint.A = 255;
            // Velocity is reset on every initialize, because recycled popups are reused.
            LinearVelocity = new Vector2(0, 100);
            base.Initialize();
        }
        public override void Draw(GameTime gameTime)
        {
            // TotalActualGameTime is the popup's own age: the pool's Get enables it, which restarts
            // its clock.
            float scale = 1 + 0.001f * (float)TotalActualGameTime.TotalMilliseconds;

            SpriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
            int num;
            // TryParse fails on empty text, so the numeric branch always has at least one
            // character for Text[0]. Every character must have an entry in MoneyFontOffsets.
            if (int.TryParse(Text, out num))
            {
                float width = 0;

                for (int i = 0; i < Text.Length; i++)
                {
                    // Each glyph advances by its width plus a one-pixel gap, all scaled. The total
                    // width is used to centre the string on Position.
                    width += (GameContents.MoneyFontOffsets[Text[i]].Width + 1) * scale;
                }

                var height = GameContents.MoneyFontOffsets[Text[0]].Height * scale;

                // For example, at scale 1.5 the start point moves back by half the scaled width on
                // x and by half the first glyph's scaled height on y.
                var originalDrawPosition = Position - new Vector2(width * 0.5f, height * 0.5f);
                float offset = 0;
                for (int i = 0; i < Text.Length; i++)
                {
                    SpriteBatch.Draw(GameContents.TextureMoneyFont, Screen.ConvertWorldToScreen(originalDrawPosition + new Vector2(offset, 0)),
                        GameContents.MoneyFontOffsets[Text[i]], Tint, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
                    offset += (GameContents.MoneyFontOffsets[Text[i]].Width + 1) * scale;
                }
            }
            else
            {
                Utility.DrawTextureString(SpriteBatch, GameContents.TextureDefaultFont1, GameContents.DefaultFontOffsets, Text,
                    Screen.ConvertWorldToScreen(Position), TextureStringAlignment.Center, scale, 0, 0, Tint, SpriteEffects.None, 0);
            }
            SpriteBatch.End();
            base.Draw(gameTime);
        }
        public override void Update()
        {
            // Each update takes 0.02 per millisecond of the popup's age off the alpha, so the fade
            // speeds up and ends after about 0.9 seconds.
            Tint.A = (byte)MathHelper.Clamp(Tint.A - 0.02f * (float)TotalActualGameTime.TotalMilliseconds, 0, 255);
            if (Tint.A == 0)
            {
                Screen.GameObjectPool.Recycle(this);
                // Alpha is restored after recycling so that a reused popup starts opaque.
                Tint.A = 255;
            }
            base.Update();
        }
    }
}
