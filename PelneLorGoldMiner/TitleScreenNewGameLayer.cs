/*
 * Difficulty menu shown over the title screen: four pooled buttons, each starting a new game at
 * its difficulty, with some blocked in trial mode or until expert mode is enabled. Choosing a
 * difficulty resets the saved level to 1, stores the difficulty and sets the parent TitleScreen to
 * Closing. The Back button instead returns the parent to Playing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PelneLor.Library;
using Microsoft.Xna.Framework.Input;

namespace PelneLor.GoldMiner
{
    public class TitleScreenNewGameLayer : GameScreenLayer
    {
        public TitleScreenNewGameLayer(GameScreen screen)
            : base(screen)
        {
            DrawOrder = 60;
        }
        public override void Initialize()
        {
            GameObjectPool.RecycleAll();
            #region Menu
            DefaultButton defaultButton = null;

            defaultButton = GameObjectPool.Get<DefaultButton>();
            defaultButton.Text = "EASY";
            defaultButton.SetSize(GameContents.TextureButton1.Width, GameContents.TextureButton1.Height);
            defaultButton.SoundEffect = GameContents.SoundGold1;
            // The buttons are 96 units apart: EASY at y 384, NORMAL at 288, HARD at 192 and EXPERT
            // at 96.
            defaultButton.Position = new Vector2(400, 320 + 16 * 2 + 8 * 2 + 16);
            defaultButton.Texture = GameContents.TextureButton1;
            // Trial mode blocks EASY and HARD; NORMAL is never blocked.
            defaultButton.IsBlocked = GameContents.IsTrialMode;
            defaultButton.PressedAction = () => { StartNewGame(Difficulty.Easy); };

            defaultButton = GameObjectPool.Get<DefaultButton>();
            defaultButton.Text = "NORMAL";
            defaultButton.SetSize(GameContents.TextureButton1.Width, GameContents.TextureButton1.Height);
            defaultButton.SoundEffect = GameContents.SoundGold1;
            defaultButton.Position = new Vector2(400, 320 + 16 * 2 + 8 * 2 + 16 - 96);
            defaultButton.Texture = GameContents.TextureButton1;
            defaultButton.PressedAction = () => { StartNewGame(Difficulty.Normal); };

            defaultButton = GameObjectPool.Get<DefaultButton>();
            defaultButton.Text = "HARD";
            defaultButton.SetSize(GameContents.TextureButton1.Width, GameContents.TextureButton1.Height);
            defaultButton.SoundEffect = GameContents.SoundGold1;
            defaultButton.Position = new Vector2(400, 320 + 16 * 2 + 8 * 2 + 16 - 96 * 2);
            defaultButton.Texture = GameContents.TextureButton1;
            defaultButton.IsBlocked = GameContents.IsTrialMode;
            defaultButton.PressedAction = () => { StartNewGame(Difficulty.Hard); };

            defaultButton = GameObjectPool.Get<DefaultButton>();
            defaultButton.Text = "EXPERT";
            defaultButton.SetSize(GameContents.TextureButton1.Width, GameContents.TextureButton1.Height);
            defaultButton.SoundEffect = GameContents.SoundGold1;
            defaultButton.Position = new Vector2(400, 320 + 16 * 2 + 8 * 2 + 16 - 96 * 3);
            defaultButton.Texture = GameContents.TextureButton1;
            // EXPERT stays blocked unless expert mode is enabled in the game data and the game is
            // not in trial mode.
            defaultButton.IsBlocked = !GameContents.GameData.ExpertModeEnabled || GameContents.IsTrialMode;
            defaultButton.PressedAction = () => { StartNewGame(Difficulty.Expert); };
            #endregion
        }
        public override void Update()
        {
            // Back returns the title screen to its Playing state without changing any game data.
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
            {
                var parent = (TitleScreen)Parent;
                Disable();
                parent.Resume();
                parent.State = TitleScreenState.Playing;
            }
            base.Update();
        }
        private void StartNewGame(Difficulty difficulty)
        {
            // Level and difficulty are written to the shared game data before the title screen is
            // told to close.
            GameContents.GameData.CurrentLevel = 1;
            GameContents.GameData.Difficulty = difficulty;

            var titleScreen = (TitleScreen)Parent;
            // The layer is disabled before the parent's state is set to Closing and the parent is
            // resumed.
            Disable();
            titleScreen.State = TitleScreenState.Closing;
            titleScreen.Resume();
        }
    }
}
