/*
 * Shop item tile that takes two taps: the first selects it and shows its help text, and the second
 * buys it if the current score covers the cost. SetType must run before the tile is drawn or
 * bought, because it supplies the texture, cost, help text and purchase action. OnPressed picks
 * the sound for the outcome before calling DefaultButton.OnPressed, which plays it. The selected
 * tile is enlarged and drawn above its neighbours.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PelneLor.Library;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Audio;

namespace PelneLor.GoldMiner
{
    public class ShopItemButton : DefaultButton
    {
        public string HelpMessage;

        public int Cost;
        public ShopItemType Type;
        public bool IsHighlighted;

        /// <summary>
        /// Set only by SetType, which must run before any purchase.
        /// </summary>
        private Action BuyAction;

        /// <summary>
        /// Null when the button sits on any other screen type; every member here that reads it
        /// assumes a ShopScreen.
        /// </summary>
        public ShopScreen ShopScreen { get { return Screen as ShopScreen; } }

        public ShopItemButton(GameScreen screen)
            : base(screen)
        {
            DrawOrder = 10;
        }
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch.Begin();
            // The selected tile is drawn at scale 1.5. The price sits 40 units above the centre
            // times that scale, so 60 when selected, in the shop font at 0.7 times the scale.
            float scale = ShopScreen.Selection == this ? 1.5f : 1f;
            SpriteBatch.Draw(Texture, Screen.ConvertWorldToScreen(Position), null, ShopScreen.Tint, 0,
                LocalCenter, scale, SpriteEffects.None, 0);
            Utility.DrawTextureString(SpriteBatch, GameContents.TextureShopFont, GameContents.ShopFontOffsets,
                string.Format("${0}", Cost.ToString()), Screen.ConvertWorldToScreen(Position + scale * new Vector2(0, -40)), TextureStringAlignment.Center, 0.7f * scale, 0, 0, ShopScreen.Tint, SpriteEffects.None, 0);
            SpriteBatch.End();
        }
        public override void Update()
        {
            // Raising the selected tile to 11 keeps it drawn above the others at 10.
            DrawOrder = ShopScreen.Selection == this ? 11 : 10;
            if (IsHighlighted)
            {
                // Fires the hook1 effect at the tile on every update while it is highlighted.
                GameContents.GameEffects["hook1"].Trigger(Screen.ConvertWorldToScreen(Position));
            }
            base.Update();
        }
        public override bool UpdateInput(TouchLocation touchLocation)
        {
            return base.UpdateInput(touchLocation);
        }
        public override void OnPressed(GameObjectTouchArg arg)
        {
            // This shop logic runs before DefaultButton's IsBlocked check, which only affects the
            // sound and the base press handling.
            if (ShopScreen.Selection == this)
            {
                if (GameContents.GameData.CurrentScore >= Cost)
                {
                    SoundEffect = GameContents.SoundBuy1;
                    ShopScreen.StartSpeech("Thank you!");

                    // Example: a score of 30 buying a 25 item leaves 5, and the tile then disables
                    // itself.
                    GameContents.GameData.CurrentScore -= Cost;
                    GameContents.GameEffects["buy1"].Trigger(ShopScreen.ConvertWorldToScreen(Position));
                    BuyAction();

                    Disable();
                }
                else
                {
                    SoundEffect = GameContents.SoundNoMoney1;
                    ShopScreen.StartSpeech("Sorry, you don't have enough money");
                }
            }
            else
            {
                SoundEffect = GameContents.SoundSelect1;
                // A first tap only moves the selection and shows the help text, so nothing is
                // spent.
                ShopScreen.Selection = this;
                ShopScreen.StartSpeech(HelpMessage);
            }

            base.OnPressed(arg);
        }
        public override void OnReleased(GameObjectTouchArg arg)
        {
            base.OnReleased(arg);
        }
        public void SetType(ShopItemType type)
        {
            var builder = new StringBuilder();
            switch (type)
            {
                case ShopItemType.Bomb:
                    BuyAction = () => GameContents.GameData.Bomb++;
                    Cost = 25;
                    Texture = GameContents.TextureBomb1;
                    builder.AppendLine("Dynamite");
                    builder.AppendLine("Help to blast whatever you");
                    builder.AppendLine("grab.");
                    break;
                case ShopItemType.Knowledge:
                    BuyAction = () => GameContents.GameData.Knowledge++;
                    Cost = 80;
                    Texture = GameContents.TextureBook1;
                    builder.AppendLine("Book of GEO");
                    builder.AppendLine("Makes rocks, diamonds and");
                    builder.AppendLine("fossils more valuable");
                    break;
                case ShopItemType.Luck:
                    BuyAction = () => GameContents.GameData.Luck++;
                    Cost = 25;
                    Texture = GameContents.TextureFlower1;
                    builder.AppendLine("Clover");
                    builder.AppendLine("Increase the chance to get");
                    builder.AppendLine("more money from Grab Bags!");
                    break;
                case ShopItemType.Strength:
                    BuyAction = () => GameContents.GameData.Strength++;
                    Cost = 100;
                    Texture = GameContents.TextureFood1;
                    builder.AppendLine("Hotdog");
                    builder.AppendLine("Buy one for Zack and makes");
                    builder.AppendLine("him stronger!!");
                    break;
                default:
                    // Any other item type throws before any field is changed.
                    throw new NotSupportedException(type.ToString());
            }
            HelpMessage = builder.ToString();
            // The hit size follows the chosen texture, and SourceRect is cleared so that the whole
            // texture is used.
            SetSize(Texture.Width, Texture.Height);
            SourceRect = null;
        }
    }
}
