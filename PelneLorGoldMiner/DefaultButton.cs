/*
 * Textured, optionally labelled button drawn in the screen tint, which plays a click sound when
 * pressed and can be blocked so that it looks faded and ignores presses. Callers take it from the
 * pool and then set Texture, Text, SoundEffect and IsBlocked, so Initialize only supplies defaults
 * that those assignments override. Each Draw opens and closes its own sprite batch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PelneLor.Library;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Audio;

namespace PelneLor.GoldMiner
{
    public class DefaultButton : GameButton
    {
        public Texture2D Texture;
        public Rectangle? SourceRect = Rectangle.Empty;
        public SoundEffect SoundEffect;
        public bool IsBlocked;

        public DefaultButton(GameScreen screen)
            : base(screen)
        {
        }
        public override void Initialize()
        {
            IsBlocked = false;

            DrawOrder = 50;
            #region Default properties values
            // A null Texture means only the text is drawn; a null SourceRect makes SpriteBatch
            // draw the whole texture.
            Texture = null;
            SourceRect = null;
            SoundEffect = GameContents.SoundClick1;
            #endregion

            base.Initialize();
        }
        public override void Draw(GameTime gameTime)
        {
            var color = Screen.Tint;
            // Blocked buttons are drawn additively at alpha 128, so they appear faded against what
            // lies behind them.
            if (IsBlocked)
            {
                SpriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
                color.A = 128;
            }
            else
            {
                SpriteBatch.Begin();
            }
            // Only the four listed states draw anything; any other state leaves the button
            // invisible for that frame.
            switch (State)
            {
                case GameButtonState.Initialized:
                case GameButtonState.Pressed:
                case GameButtonState.Released:
                case GameButtonState.Idle:
                    //============ Draw the background ============
                    if (Texture != null)
                    {
                        SpriteBatch.Draw(Texture, Screen.ConvertWorldToScreen(Position), SourceRect, color,
                            0, LocalCenter, 1, SpriteEffects.None, 0);
                    }
                    //============ Draw the text ============
                    if (Text != null)
                    {
                        // The text is centred on the same converted screen point as the background
                        // texture, at scale 1.
                        Utility.DrawTextureString(SpriteBatch, GameContents.TextureDefaultFont1, GameContents.DefaultFontOffsets, Text, Screen.ConvertWorldToScreen(Position),
                            TextureStringAlignment.Center, 1, 0, 0, color, SpriteEffects.None, 0);
                    }
                    break;
                default:
                    break;
            }
            SpriteBatch.End();
            base.Draw(gameTime);
        }

        public override void Update()
        {
            base.Update();
        }
        public override void OnPressed(GameObjectTouchArg arg)
        {
            // A blocked button returns before the sound and before GameButton's press handling, so
            // the press has no effect here.
            if (IsBlocked)
            {
                return;
            }
            if (SoundEffect != null)
            {
                SoundEffect.Play();
            }
            base.OnPressed(arg);
        }
        public override bool UpdateInput(TouchLocation touchLocation)
        {
            return base.UpdateInput(touchLocation);
        }
    }
}
