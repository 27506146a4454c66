/*
 * Credits overlay for the title screen that scrolls its content upward and then holds it in place.
 * baseOffSet starts at 480 and drops by 2 each update until it is clamped at 0. Every item is
 * drawn at its own offset added to baseOffSet, so the block slides as a whole. A tap during the
 * scroll jumps straight to the final layout; a tap after that, or the Back button, disables the
 * layer and returns the parent TitleScreen to Playing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PelneLor.Library;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace PelneLor.GoldMiner
{
    public class TitleScreenCreditLayer : GameScreenLayer
    {
        private int baseOffSet;

        public TitleScreenCreditLayer(GameScreen screen)
            : base(screen)
        {
            DrawOrder = 50;
        }
        public override void Initialize()
        {
            // At 480, every item starts 480 pixels below its resting place; reaching 0 takes 240
            // updates.
            baseOffSet = 200 + 280;
            GameObjectPool.RecycleAll();
        }
        public override void Update()
        {
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
            {
                var parent = (TitleScreen)Parent;
                Disable();
                parent.Resume();
                parent.State = TitleScreenState.Playing;
            }

            int creditMoveSpeed = 2;
            baseOffSet -= creditMoveSpeed;
            // The clamp keeps the offset from going negative, so once it reaches 0 the content
            // stays put.
            baseOffSet = baseOffSet <= 0 ? 0 : baseOffSet;

            base.Update();
        }
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch.Begin();
            // The image's centre is moved down by half its height, so its top edge sits at
            // baseOffSet.
            SpriteBatch.Draw(GameContents.TextureGoldRock, new Vector2(400, baseOffSet + (int)(GameContents.TextureGoldRock.Height * 0.5)), null, Tint, 0,
                new Vector2(GameContents.TextureGoldRock.Width * 0.5f, GameContents.TextureGoldRock.Height * 0.5f), 1, SpriteEffects.None, 0);
            // The version digits use the shop font through DrawTextureNumber. The other lines use
            // the default font, in columns at x 200, 400 and 600.
            DrawTextureNumber("1.0.0.0", 400, 90, 0.7f);
            DrawTextureString("By DALLATRA (www.dallatra.example)", 400, 110, 0.6f);

            DrawTextureString("Project Manager", 200, 180, 0.6f);
            DrawTextureString("Pat Lee", 200, 210, 0.9f);

            DrawTextureString("Art Designer", 600, 180, 0.6f);
            DrawTextureString("Alex Stone", 600, 210, 0.9f);

            DrawTextureString("Sound Designer", 200, 270, 0.6f);
            DrawTextureString("Sam Reed", 200, 300, 0.9f);

            DrawTextureString("Developer", 600, 270, 0.6f);
            DrawTextureString("Jordan (Nightowl)", 600, 300, 0.9f);

            DrawTextureString("Special Thanks", 400, 370, 0.6f);
            DrawTextureString("Ann, Ben, Cal", 400, 400, 0.9f);
            DrawTextureString("and YOU ALL!", 400, 440, 0.9f);
            SpriteBatch.End();

            base.Draw(gameTime);
        }
        private void DrawTextureString(string text, int x, int offset, float scale)
        {
            Utility.DrawTextureString(SpriteBatch, GameContents.TextureDefaultFont1, GameContents.DefaultFontOffsets, text,
                new Vector2(x, baseOffSet + offset), TextureStringAlignment.Center, scale, 0, 0, Tint, SpriteEffects.None, 0);
        }
        /// <summary>
        /// Same as DrawTextureString, but with the shop font and its glyph table.
        /// </summary>
        private void DrawTextureNumber(string text, int x, int offset, float scale)
        {
            Utility.DrawTextureString(SpriteBatch, GameContents.TextureShopFont, GameContents.ShopFontOffsets, text,
                new Vector2(x, baseOffSet + offset), TextureStringAlignment.Center, scale, 0, 0, Tint, SpriteEffects.None, 0);
        }
        public override bool UpdateInput(TouchCollection touchCollection)
        {
            // Every pressed touch is handled in turn, so two presses in one collection can both
            // skip the scroll and close the layer.
            foreach (var touchLocation in touchCollection)
            {
                if (touchLocation.State == TouchLocationState.Pressed)
                {
                    if (baseOffSet != 0)
                    {
                        baseOffSet = 0;
                    }
                    else
                    {
                        var parent = (TitleScreen)Parent;
                        Disable();
                        parent.Resume();
                        parent.State = TitleScreenState.Playing;
                    }
                }
            }
            return base.UpdateInput(touchCollection);
        }
    }
}
