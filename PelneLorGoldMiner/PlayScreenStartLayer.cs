/*
 * Draws the TextureGO sprite centred on the play screen, fading it in and shrinking it as the
 * parent PlayScreen's Timer runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PelneLor.Library;

namespace PelneLor.GoldMiner
{
	public class PlayScreenStartLayer : GameScreenLayer
	{
		public PlayScreenStartLayer(GameScreen screen) 
			: base(screen)
		{
			DrawOrder = 40;
		}

		public override void Initialize()
		{
			base.Initialize();
		}

		public override void Update()
		{
			base.Update();
		}

		public override void Draw(GameTime gameTime)
		{
			SpriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.Additive);

			PlayScreen parent = (PlayScreen) Parent;
			Color color = Tint;
			// Alpha is the Timer's milliseconds divided by 3, clamped to 0..255, so the sprite is
			// fully opaque from 765 ms on.
			color.A = (byte) MathHelper.Clamp(
				(float) (parent.Timer.TotalMilliseconds/3), 
				0, 
				255);
			// Scale is (1000 - ms) / 200 around the texture centre: 5 at 0 ms, 1 at 800 ms and 0
			// at 1000 ms.
			SpriteBatch.Draw(GameContents.TextureGO, new Vector2(400, 240), null, color,
				0, new Vector2(0.5f * GameContents.TextureGO.Width, 0.5f * GameContents.TextureGO.Height),
				(1000 - (float)parent.Timer.TotalMilliseconds) / 200, SpriteEffects.None, 0);

			SpriteBatch.End();
			base.Draw(gameTime);
		}
	}
}
