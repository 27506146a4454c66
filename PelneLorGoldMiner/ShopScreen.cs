/*
 * Runs the shop shown between levels. Initialize clears the shop stats, recycles pooled objects,
 * places item buttons from the current level's definition into five fixed slots and starts the
 * greeting. Update types out the speech and counts the displayed score down. The next and menu
 * buttons never switch screens themselves: they store a CloseAction, and Update fades the tint to
 * black before running it once and clearing it.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using PelneLor.Library;

namespace PelneLor.GoldMiner
{
	public class ShopScreen : GameScreen
	{
		#region Buttons

		private DefaultButton nextButton;
		private DefaultButton exitButton;
		public DefaultButton Selection;
		/// <summary>
		/// When non-null, Update darkens the screen each frame and invokes this once the fade ends.
		/// </summary>
		public System.Action CloseAction;

		#endregion

		private readonly Vector2 speechScreenPosition = new Vector2( 90, 20 );

		private readonly Vector2 currentScoreScreenPosition = new Vector2( 300, 425 );
		private readonly Vector2 scoreScreenPosition = new Vector2( 280, 425 );
		/// <summary>
		/// Only five slots exist, so any shop items beyond the fifth are not placed.
		/// </summary>
		private readonly Vector2[] slots = new Vector2[]
		{
			new Vector2(171, 265), new Vector2(320, 265), new Vector2(470, 265),
			new Vector2(241, 195), new Vector2(435, 195), 
		};

		/// <summary>
		/// Score as shown on screen, stepped down by 10 per update until it equals CurrentScore.
		/// </summary>
		private int displayScore;

		private string speech;
		/// <summary>
		/// Count of speech characters revealed; it is fractional because it grows with elapsed
		/// time.
		/// </summary>
		private double speechOffset;

		public ShopScreen( Game game )
			: base( game )
		{

		}

		public override void Initialize()
		{
			// Recycling first removes the previous visit's pooled buttons and items, so only the
			// objects fetched below are active.
			GameObjectPool.RecycleAll();
			Selection = null;

			// Clear shop stats
			GameContents.GameData.Bomb = 0;
			GameContents.GameData.Knowledge = 0;
			GameContents.GameData.Luck = 0;
			GameContents.GameData.Strength = 0;

			displayScore = GameContents.GameData.CurrentScore;

			// Initialize buttons
			{
				nextButton = GameObjectPool.Get<DefaultButton>();
				nextButton.SetSize( GameContents.TextureButtonNext.Width, GameContents.TextureButtonNext.Height );
				nextButton.Position = new Vector2(
					800 - 0.5f * GameContents.TextureButtonNext.Width,
					0.5f * GameContents.TextureButtonNext.Height );
				nextButton.Texture = GameContents.TextureButtonNext;
				nextButton.PressedAction = () =>
				{
					// Pressing only arms the transition; the level starts after the fade in
					// Update.
					CloseAction = () =>
					{
						ScreenManager.SetActiveScreen( "play" );
						((PlayScreen)ScreenManager["play"]).StartCurrentLevel();
					};
				};

				exitButton = GameObjectPool.Get<DefaultButton>();
				exitButton.SetSize( GameContents.TextureButtonMenu.Width, GameContents.TextureButtonMenu.Height );
				exitButton.Position = new Vector2(
					0.5f * GameContents.TextureButtonMenu.Width,
					0.5f * GameContents.TextureButtonMenu.Height );
				exitButton.Texture = GameContents.TextureButtonMenu;
				exitButton.PressedAction = () =>
				{
					CloseAction = () =>
					{
						ScreenManager.SetActiveScreen( "title" );
					};
				};
			}

			// Place shop items
			LevelDefinition currentLevelDefinition = Game.Content.Load<LevelDefinition>(
				string.Format( "level/level{0:D3}", GameContents.GameData.CurrentLevel ) );
			// One offset is shared by all four loops, so items fill slots in the order Bomb,
			// Knowledge, Luck, Strength. With 3 bombs and 4 luck, bombs take slots 0-2, luck takes
			// 3-4 and two luck items are dropped.
			int slotOffset = 0;
			for( int i = 0; i < currentLevelDefinition.Bomb; i++ )
			{
				if( slotOffset == slots.Count() ) break;
				ShopItemButton button = GameObjectPool.Get<ShopItemButton>();
				button.SetType( ShopItemType.Bomb );
				button.Position = slots[slotOffset];
				slotOffset++;
			}
			for( int i = 0; i < currentLevelDefinition.Knowledge; i++ )
			{
				if( slotOffset == slots.Count() ) break;
				ShopItemButton button = GameObjectPool.Get<ShopItemButton>();
				button.SetType( ShopItemType.Knowledge );
				button.Position = slots[slotOffset];
				slotOffset++;
			}
			for( int i = 0; i < currentLevelDefinition.Luck; i++ )
			{
				if( slotOffset == slots.Count() ) break;
				ShopItemButton button = GameObjectPool.Get<ShopItemButton>();
				button.SetType( ShopItemType.Luck );
				button.Position = slots[slotOffset];
				slotOffset++;
			}
			for( int i = 0; i < currentLevelDefinition.Strength; i++ )
			{
				if( slotOffset == slots.Count() ) break;
				ShopItemButton button = GameObjectPool.Get<ShopItemButton>();
				button.SetType( ShopItemType.Strength );
				button.Position = slots[slotOffset];
				slotOffset++;
			}

			// Update reads speech.Length, so speech must be set before the first update.
			StartSpeech( "Hi,\nWelcome to the Mandy's\ngadget store!" );

			base.Initialize();
		}

		public override void Update()
		{
			// Check back button
			if( GamePad.GetState( PlayerIndex.One ).Buttons.Back == ButtonState.Pressed )
			{
				MainGame.ScreenManager.SetActiveScreen( "title" );
			}

			// Process close action
			if( CloseAction != null )
			{
				// Each update lowers red by 20, clamped at 0; starting from White, red reaches 0
				// after 13 updates.
				Tint.R = (byte)MathHelper.Clamp( Tint.R - 20, 0, 255 );
				Tint.G = (byte)MathHelper.Clamp( Tint.R - 20, 0, 255 );
				Tint.B = (byte)MathHelper.Clamp( Tint.R - 20, 0, 255 );

				if( Tint.R == 0 )
				{
					// The action runs before it is cleared and the tint is reset, so the screen is
					// bright the next time it is shown.
					CloseAction();
					CloseAction = null;
					Tint = Color.White;
				}
			}

			if( speechOffset <= speech.Length )
			{
				// Reveals 30 characters per second; Draw clamps the substring length, so an offset
				// past the end still shows the whole text.
				speechOffset += ElapsedActualGameTime.TotalSeconds * 30;
			}

			if( displayScore > GameContents.GameData.CurrentScore )
			{
				// Steps down by 10 without going below the target: showing 125 with a score of 100
				// gives 115, 105, 100.
				displayScore = displayScore - 10 < GameContents.GameData.CurrentScore
								   ? GameContents.GameData.CurrentScore
								   : displayScore - 10;
			}

			base.Update();
		}

		public override void Draw( GameTime gameTime )
		{
			SpriteBatch.Begin();

			// Draw background
			SpriteBatch.Draw( GameContents.TextureShop1, Vector2.Zero, Tint );

			// Draw money panel
			SpriteBatch.Draw( GameContents.TextureMoneyProgress2, scoreScreenPosition + new Vector2( 14, 37 ),
				new Rectangle(0, 0, 25, 30), Tint, 0, new Vector2(0, 30), 1, SpriteEffects.None, 0 );
			SpriteBatch.Draw( GameContents.TextureMoneyBack1, scoreScreenPosition, null, Tint, 0, Vector2.Zero, 1,
				SpriteEffects.None, 0 );
			// Draw score
			Utility.DrawTextureString( SpriteBatch, GameContents.TextureMoneyFont, GameContents.MoneyFontOffsets,
				displayScore.ToString(),
				scoreScreenPosition + new Vector2( 83, 21 ), TextureStringAlignment.Center, 0.9f,
				0, 0, Tint );

			// Draw speech
			SpriteBatch.DrawString( GameContents.FontMedium, speech.Substring( 0, Math.Min( (int)speechOffset, speech.Length ) ),
				speechScreenPosition, Color.Black );

			SpriteBatch.End();
			base.Draw( gameTime );
		}

		public override bool UpdateInput( TouchCollection touchCollection )
		{
			foreach( TouchLocation touch in touchCollection )
			{
			}

			return base.UpdateInput( touchCollection );
		}

		private void AddShopItem( ShopItemType type )
		{

		}

		public void StartSpeech(string text)
		{
			// Resetting the offset makes the new text type out from its first character.
			speech = text;
			speechOffset = 0;
		}
	}
}
