/*
 * Runs the title menu. Initialize loads saved game data, or starts a new record at level 1, then
 * builds the menu buttons from the object pool. State ties the parts together: Playing draws at
 * full brightness, Paused dims the screen while the new-game or credit layer is enabled, and
 * Closing makes Update fade to black before asking the game to load and marking the screen Closed.
 * While not closing, Update spawns drifting clouds and restarts the background sound.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PelneLor.Library;
using Color = Microsoft.Xna.Framework.Color;

namespace PelneLor.GoldMiner
{
	public class TitleScreen : GameScreen
	{
		/// <summary>
		/// Screen-space top-left of the menu texture; button centres are offsets from it, converted
		/// to world coordinates.
		/// </summary>
		private Vector2 menuScreenTopLeft = new Vector2( 53, 91 );
		private Vector2 nameScreenTopLeft = new Vector2( 210, 17 );

		#region State Variables

		public TitleScreenState State;
		/// <summary>
		/// Zero means no cloud has spawned yet, so the next update spawns one at once.
		/// </summary>
		private TimeSpan lastCloudRespawn = TimeSpan.Zero;

		#endregion

		private SoundEffectInstance backgroundSound;

		#region Button Actions

		private DefaultButton buttonBuy;

		#endregion

		public TitleScreen( Game game )
			: base( game )
		{
			// Initialize Layers
			Layers.Add( "new", new TitleScreenNewGameLayer( this ) );
			Layers.Add( "credit", new TitleScreenCreditLayer( this ) );
		}

		public override void Initialize()
		{
			// Clears pooled buttons and clouds left from the previous visit before new ones are
			// fetched.
			GameObjectPool.RecycleAll();

			// Hide all layers
			foreach( GameScreenLayer layer in Layers.Values )
			{
				layer.Disable();
			}

			// Load the game data.
			var data = MainGame.LoadGameData<GameData>();
			if( data == null )
			{
				data = new GameData { CurrentLevel = 1 };
			}
			GameContents.GameData = (GameData)data;

			State = TitleScreenState.Playing;
			lastCloudRespawn = TimeSpan.Zero;

			buttonBuy = null;

			// Initialize buttons
			{
				#region New game

				DefaultButton button = GameObjectPool.Get<DefaultButton>();
				button.SetSize( 224, 74 );
				// The offset is the box position plus half the button size: (53,91) + (112,64) =
				// (165,155), the centre of a 224x74 box whose top-left is (53,118).
				button.Position = ConvertScreenToWorld( menuScreenTopLeft + new Vector2( 112, 64 ) );
				button.PressedAction = () =>
				{
					backgroundSound.Stop();
					// Pausing together with the Paused state dims everything behind the enabled
					// layer.
					Pause();
					State = TitleScreenState.Paused;
					Layers["new"].Enable();
				};

				#endregion

				#region Start Action

				button = GameObjectPool.Get<DefaultButton>();
				button.SetSize( 228, 74 );
				button.SoundEffect = GameContents.SoundGold1;
				button.Position = ConvertScreenToWorld( menuScreenTopLeft + new Vector2( 114, 139 ) );
				button.PressedAction = () =>
				{
					// Closing starts the fade in Update, which then calls LoadGame.
					State = TitleScreenState.Closing;
					backgroundSound.Stop();
				};

				#endregion

				#region Endless

				button = GameObjectPool.Get<DefaultButton>();
				// The texture is chosen once, from EndlessModeEnabled at Initialize time.
				button.Texture = GameContents.GameData.EndlessModeEnabled ? GameContents.TextureEndless1 : GameContents.TextureEndless2;
				button.SetSize( GameContents.TextureEndless1.Width, GameContents.TextureEndless1.Height );
				button.SoundEffect = GameContents.SoundGold1;
				button.Position = ConvertScreenToWorld( menuScreenTopLeft + new Vector2( 139, 212 ) );
				button.PressedAction = () =>
				{
					// When endless mode is not enabled, the press does nothing.
					if( GameContents.GameData.EndlessModeEnabled )
					{
						GameContents.GameData.CurrentLevel = -1;
						GameContents.GameData.Difficulty = Difficulty.Normal;
						State = TitleScreenState.Closing;
						backgroundSound.Stop();
					}
				};

				#endregion

				#region Credit

				button = GameObjectPool.Get<DefaultButton>();
				button.SetSize( 224, 74 );
				button.SoundEffect = GameContents.SoundGold1;
				button.Position = ConvertScreenToWorld( menuScreenTopLeft + new Vector2( 265, 286 ) );
				button.PressedAction = () =>
				{
					Pause();
					State = TitleScreenState.Paused;
					Layers["credit"].Enable();
				};

				#endregion

				#region Buy Screen

				if( GameContents.IsTrialMode )
				{
					buttonBuy = (DefaultButton)GameObjectPool.Get<DefaultButton>();
					buttonBuy.SetSize( GameContents.TextureButtonBuy.Width, GameContents.TextureButtonBuy.Height );
					buttonBuy.SoundEffect = GameContents.SoundGold1;
					// Half the texture size is subtracted so the button sits in the top-right
					// corner of the 800-pixel-wide screen.
					buttonBuy.Position = new Vector2(
						800 - GameContents.TextureButtonBuy.Width * 0.5f,
						GameContents.TextureButtonBuy.Height * 0.5f );
					buttonBuy.Texture = GameContents.TextureButtonBuy;
					buttonBuy.PressedAction = () => { Guide.ShowMarketplace( PlayerIndex.One ); };
				}

				
				// One instance serves every return to the title.
				if( backgroundSound == null )
				{
					backgroundSound = GameContents.SoundGameOver1.CreateInstance();
				}
				#endregion
			}

			base.Initialize();
		}

		public override void Draw( GameTime gameTime )
		{
			// Update the tint color
			switch( State )
			{
				case TitleScreenState.Playing:
					Tint = Color.White;
					break;
				case TitleScreenState.Paused:
					Tint = new Color( 16, 16, 16 );
					break;
				// Closing leaves Tint alone so the fade applied in Update shows through.
				case TitleScreenState.Closing:
					break;
			}
			GraphicsDevice.Clear( Color.Black );
			SpriteBatch.Begin();
			// Draw background
			SpriteBatch.Draw( GameContents.TextureSky2, Vector2.Zero, Tint );
			// Draw cloud
			if( GameObjectPool.ActiveObjects.Keys.Contains( typeof( Cloud ) ) )
			{
				// SpriteBatch draws in call order here, so clouds appear over the sky and under
				// the title cover.
				foreach( Cloud cloud in GameObjectPool.ActiveObjects[typeof( Cloud )] )
				{
					SpriteBatch.Draw( GameContents.TextureCloud1, ConvertWorldToScreen( cloud.Position ), null, Tint, 0, cloud.LocalCenter, cloud.Scale, SpriteEffects.None, 0 );
				}
			}
			// Draw title cover
			SpriteBatch.Draw( GameContents.TextureTitle1, Vector2.Zero, Tint );
			// Draw menu screen
			SpriteBatch.Draw( GameContents.TextureMenu1, menuScreenTopLeft, Tint );

			// Draw name screen
			SpriteBatch.Draw( GameContents.TextureGoldRock, nameScreenTopLeft, Tint );

			SpriteBatch.End();
			base.Draw( gameTime );
		}

		public override void Update()
		{
			// Check back button
			if( GamePad.GetState( PlayerIndex.One ).Buttons.Back == ButtonState.Pressed )
			{
				Game.Exit();
			}

			// Hide buy button if not trial mode
			if( !GameContents.IsTrialMode && buttonBuy != null )
			{
				buttonBuy.Disable();
			}

			if( State == TitleScreenState.Closing )
			{
				// Red drops by 20 per update and green and blue copy it, giving a grey fade that
				// reaches black after 13 updates from White.
				Tint.R = (byte)MathHelper.Clamp( Tint.R - 20, 0, 255 );
				Tint.G = Tint.B = Tint.R;

				if( Tint.R == 0 )
				{
					State = TitleScreenState.Closed;
					((GoldMinerGame)MainGame).LoadGame();
					Tint = Color.White;
				}
			}
			else
			{
				// Spawns one cloud every three seconds of game time.
				if( lastCloudRespawn == TimeSpan.Zero ||
					TotalActualGameTime > lastCloudRespawn.Add( TimeSpan.FromSeconds( 3 ) ) )
				{
					lastCloudRespawn = TotalActualGameTime;

					var cloud = GameObjectPool.Get<Cloud>();
					cloud.Position = new Vector2( -50, Random.Next( 180, 480 ) );
					// Lower clouds move faster and are bigger: at y = 280 the speed is 20 + 100/20
					// = 25 and the scale is 200/400 = 0.5.
					cloud.LinearVelocity = new Vector2( 20 + (cloud.Position.Y - 180) / 20, 0 );
					cloud.Mode = CloudMode.ConstantSize;
					cloud.Scale = (cloud.Position.Y - 80) / 400;
				}
				// Seconds is the 0-59 part of the elapsed time, so a stopped sound restarts only
				// during seconds 0, 10, 20 and so on of each minute.
				if( TotalActualGameTime.Seconds % 10 == 0 &&
					backgroundSound.State == SoundState.Stopped)
				{
					backgroundSound.Play();
				}
			}
			base.Update();
		}
	}
}
