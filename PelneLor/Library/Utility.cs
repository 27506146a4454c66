/*
 * Holds texture helpers. ConvertTextureToGrayScale rewrites a texture's pixels to gray in place.
 * DrawTextureString draws text glyph by glyph from a sprite sheet whose character rectangles come
 * from a dictionary; it measures the whole run first to pick one shared origin for the chosen
 * alignment.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PelneLor.Library
{
    public static class Utility
    {
        public static void ConvertTextureToGrayScale(Texture2D texture)
        {
            Color[] colors = new Color[texture.Width * texture.Height];
            texture.GetData<Color>(colors);
            for (int i = 0; i < texture.Width * texture.Height; i++)
            {
                // Takes a weighted sum whose weights add to one; the cast truncates, so pure red
                // (255, 0, 0) gives 76.5 and becomes 76, and alpha keeps its old value.
                byte gray = (byte)(colors[i].R * 0.3F + colors[i].G * 0.59F + colors[i].B * 0.11F);
                colors[i].R = colors[i].G = colors[i].B = gray;
            }
            texture.SetData<Color>(colors);
        }

        public static void ConvertTextureToOuterStroke(ref Texture2D texture)
        {
        }

        /// <summary>
        /// Wraps the single scale into a uniform Vector2 and calls the full overload.
        /// </summary>
        public static void DrawTextureString(this SpriteBatch spriteBatch, Texture2D texture, Dictionary<char, Rectangle> characterMapping, string text, Vector2 position, TextureStringAlignment alignment, float scale, float rotation, float spacing, Color color, SpriteEffects effects = SpriteEffects.None, float layerDepth = 0)
        {
            DrawTextureString(spriteBatch, texture, characterMapping, text, position, alignment, new Vector2(scale, scale), rotation, spacing, color, effects, layerDepth);
        }

        public static void DrawTextureString(this SpriteBatch spriteBatch, Texture2D texture, Dictionary<char, Rectangle> characterMapping, string text, Vector2 position, TextureStringAlignment alignment, Vector2 scale, float rotation, float spacing, Color color, SpriteEffects effects, float layerDepth)
        {
            float totalWidth = 0;
            float totalHeight = 0;
            // Measures in unscaled sheet pixels: the width is the sum of glyph widths without
            // spacing and the height is the tallest glyph. Every character of text must be a key
            // in characterMapping.
            for (int i = 0; i < text.Length; i++)
            {
                totalWidth += characterMapping[text[i]].Width;
                totalHeight = (totalHeight > characterMapping[text[i]].Height) ? totalHeight : characterMapping[text[i]].Height;
            }

            Vector2 origin = new Vector2();

            // The origin is in sheet pixels and shared by every glyph, so SpriteBatch moves each
            // glyph back by origin times scale. With widths 10 and 20 and heights 12 and 16,
            // Center gives an origin of (15, 8); at scale 2 and no rotation, the run moves 30 left
            // and 16 up.
            switch (alignment)
            {
                case TextureStringAlignment.TopLeft:
                    break;
                case TextureStringAlignment.TopCenter:
                    origin = new Vector2(0.5f * totalWidth, 0);
                    break;
                case TextureStringAlignment.TopRight:
                    origin = new Vector2(totalWidth, 0);
                    break;
                case TextureStringAlignment.CenterLeft:
                    origin = new Vector2(0, 0.5f * totalHeight);
                    break;
                case TextureStringAlignment.Center:

                    origin = new Vector2(0.5f * totalWidth, 0.5f * totalHeight);
                    break;
                case TextureStringAlignment.CenterRight:
                    origin = new Vector2(totalWidth, 0.5f * totalHeight);
                    break;
                case TextureStringAlignment.BottomLeft:
                    origin = new Vector2(0, totalHeight);
                    break;
                case TextureStringAlignment.BottomCenter:
                    origin = new Vector2(0.5f * totalWidth, totalHeight);
                    break;
                case TextureStringAlignment.BottomRight:
                    origin = new Vector2(totalWidth, totalHeight);
                    break;
                default:
                    break;
            }
            float offsetWidth = 0;

            for (int i = 0; i < text.Length; i++)
            {
                // The advance turns with the glyphs, so the run is rotated about the position.
                spriteBatch.Draw(texture, position + Vector2.Transform(new Vector2(offsetWidth, 0), Matrix.CreateRotationZ(rotation)), characterMapping[text[i]], color, rotation, origin, scale, effects, layerDepth);
                // Advances by the scaled glyph width plus scaled spacing, using only scale.X: at
                // scale 2, a glyph 10 wide with spacing 1 moves the next glyph 22 along.
                offsetWidth += (characterMapping[text[i]].Width + spacing) * scale.X;
            }
        }

    }

}
