/*
 * Shows the end-of-round panel over the play screen when time runs out. Initialize reads the
 * current level, score and trial state to pick a Mode, then sets the title and description, adds
 * one button for that mode on the right, and adds a MENU button on the left in every case.
 * Everything starts 480 units from its resting place. Each Update moves baseOffSet toward zero and
 * shifts the buttons by the same step, while Draw recomputes the title and description positions
 * from it. Once the slide stops, the parent play screen is paused; Update also collects the answer
 * from any system message box opened in Initialize.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using PelneLor.Library;

namespace PelneLor.GoldMiner
{
    public class PlayScreenTimeUpLayer : GameScreenLayer
    {
        /// <summary>
        /// Set by Initialize. A level value that matches none of its branches leaves whatever Mode
        /// held before.
        /// </summary>
        public PlayScreenTimeUpLayerMode Mode;

        /// <summary>
        /// Handle of the message box opened for RegularEnd or TrialEnd; it is null when no box was
        /// opened or after Update has ended it.
        /// </summary>
        private IAsyncResult asyncResult;
        /// <summary>
        /// Slide offset: it starts at -480, and Update raises it to 0, which is the resting layout.
        /// </summary>
        private int baseOffSet;
        private bool isPassed = false;
        private string title;
        private Color titleColor;
        private string description;
        private Color descriptionColor;
        private SpriteFont descriptionFont;
        /// <summary>
        /// With baseOffSet at -480 the title sits at world y 830, and it comes to rest at 350.
        /// </summary>
        public Vector2 TitleScreenCenter { get { return ConvertWorldToScreen(new Vector2(400, 350 - baseOffSet)); } }
        /// <summary>
        /// Loaded from content on first access and cached in descriptionFont for later frames.
        /// </summary>
        public SpriteFont DescriptionFont { get { if (descriptionFont == null) { descriptionFont = Game.Content.Load<SpriteFont>("spritefont/TimeUpDescription"); } return descriptionFont; } }
        /// <summary>
        /// Uses the same shift as the title: 730 at the start and 250 at rest.
        /// </summary>
        public Vector2 DescriptionScreenCenter { get { return ConvertWorldToScreen(new Vector2(400, 250 - baseOffSet)); } }
        /// <summary>
        /// Button centers are already in screen space and are read only when a button is created;
        /// after that, Update moves the buttons itself. At the start offset the left button is
        /// created at (250, -330).
        /// </summary>
        public Vector2 LeftButtonScreenCenter { get { return new Vector2(250, 150 + baseOffSet); } }
        public Vector2 RightButtonScreenCenter { get { return new Vector2(550, 150 + baseOffSet); } }

        public PlayScreenTimeUpLayer(GameScreen screen)
            : base(screen)
        {
            this.DrawOrder = 50;
        }


        public override void Initialize()
        {
            // Update shifts every active DefaultButton, so earlier pooled objects are recycled
            // first and only the buttons made below take part in the slide.
            GameObjectPool.RecycleAll();

            // Reset each time the layer is initialized, so the panel slides in again from the
            // start.
            baseOffSet = -480;
            title = string.Empty;
            description = string.Empty;

            PlayScreen screen = (PlayScreen)Parent;

            isPassed = (GameContents.GameData.CurrentLevel) > 0 && (!(GameContents.GameData.CurrentScore < screen.CurrentTargetScore));


            // The trial check comes first, so in trial mode any level of 3 or more ends here
            // whatever the score.
            if (GameContents.IsTrialMode && GameContents.GameData.CurrentLevel >= 3)
            {
                Mode = PlayScreenTimeUpLayerMode.TrialEnd;
            }
            else if (GameContents.GameData.CurrentLevel > 0 && GameContents.GameData.CurrentLevel < 30)
            {
                // For levels 1 to 29, meeting the target exactly counts as a pass: a score of 650
                // against a target of 650 gives RegularPass.
                Mode = GameContents.GameData.CurrentScore >= screen.CurrentTargetScore ? PlayScreenTimeUpLayerMode.RegularPass : PlayScreenTimeUpLayerMode.RegularFail;
            }
            else if (GameContents.GameData.CurrentLevel == -1)
            {
                // Level -1 is the endless run, which has no pass or fail outcome here.
                Mode = PlayScreenTimeUpLayerMode.EndlessEnd;
            }
            else if (GameContents.GameData.CurrentLevel == 30)
            {
                // On the final level, 30, meeting the target leads to RegularEnd; otherwise the
                // same fail panel as other levels is shown.
                Mode = GameContents.GameData.CurrentScore >= screen.CurrentTargetScore ? PlayScreenTimeUpLayerMode.RegularEnd : PlayScreenTimeUpLayerMode.RegularFail;
            }


            // Only used to set up each button right after it is taken from the pool.
            DefaultButton b = null;

            switch (Mode)
            {
                #region EndlessEnd

                case PlayScreenTimeUpLayerMode.EndlessEnd:
                    title = "GAME OVER";
                    titleColor = Color.Gold;
                    description = string.Format("You earned ${0}", GameContents.GameData.CurrentScore);
                    descriptionColor = Color.Gold;


                    b = GameObjectPool.Get<DefaultButton>();
                    b.Text = "RETRY";
                    b.SetSize(GameContents.TextureButton1.Width, GameContents.TextureButton1.Height);
                    b.Position = RightButtonScreenCenter;
                    b.Texture = GameContents.TextureButton1; 
                    b.PressedAction = () =>
                        {
                            // An endless retry starts again at level -1 on the level screen.
                            GameContents.GameData.CurrentLevel = -1;
                            MainGame.ScreenManager.SetActiveScreen("level");
                        };
                    break;

                #endregion

                #region RegularEnd

                case PlayScreenTimeUpLayerMode.RegularEnd:
                    title = "CONGRATULATIONS";
                    titleColor = new Color(243, 210, 0);
                    description = "You have completed all levels!";
                    descriptionColor = new Color(243, 210, 0);

                    // The unlock flags are set before the save below, so they are stored together
                    // with the level reset.
                    StringBuilder unlockMessage = new StringBuilder();

                    if (GameContents.GameData.EndlessModeEnabled == false)
                    {
                        unlockMessage.AppendLine("- You unlocked Endless mode");
                        GameContents.GameData.EndlessModeEnabled = true;
                    }

                    if (GameContents.GameData.Difficulty == Difficulty.Hard && GameContents.GameData.ExpertModeEnabled == false)
                    {
                        unlockMessage.AppendLine("- You unlocked Expert mode");
                        GameContents.GameData.ExpertModeEnabled = true;
                    }

                    if (unlockMessage.Length > 0)
                    {
                        List<string> buttons = new List<string>() { "OK" };
                        // Only an OK button is offered, so this box can never take the marketplace
                        // branch in Update, which needs index 1.
                        asyncResult = Guide.BeginShowMessageBox("Congratulations!", unlockMessage.ToString(), buttons, 0, MessageBoxIcon.Alert, null, null);
                    }

                    // Stored as -1, the same endless marker that the EndlessEnd branch checks for.
                    GameContents.GameData.CurrentLevel = -1;
                    MainGame.SaveGameData<GameData>(GameContents.GameData);

                    b = GameObjectPool.Get<DefaultButton>();
                    b.Text = "ENDLESS";
                    b.SetSize(GameContents.TextureButton1.Width, GameContents.TextureButton1.Height);
                    b.Position = RightButtonScreenCenter;
                    b.Texture = GameContents.TextureButton1; 
                    b.PressedAction = () =>
                    {
                        // Only the difficulty changes here, because CurrentLevel was already set
                        // to -1 and saved above.
                        GameContents.GameData.Difficulty = Difficulty.Endless;
                        MainGame.ScreenManager.SetActiveScreen("level");
                    };
                    break;
                #endregion

                #region RegularFail

                case PlayScreenTimeUpLayerMode.RegularFail:
                    title = "YOU LOSE";
                    titleColor = Color.Red;
                    StringBuilder failMessage = new StringBuilder();
                    failMessage.AppendFormat("You did not earn enough money to proceed.\n");
                    // The shortfall is positive because a fail means the score is below the
                    // target: a target of 1000 and a score of 740 reads "You need $260 more."
                    failMessage.AppendFormat("         You need ${0} more.              ", screen.CurrentTargetScore - GameContents.GameData.CurrentScore);

                    description = failMessage.ToString();
                    descriptionColor = Color.White;

                    b = GameObjectPool.Get<DefaultButton>();
                    b.Text = "Retry";
                    b.SetSize(GameContents.TextureButton1.Width, GameContents.TextureButton1.Height);
                    b.Position = RightButtonScreenCenter;
                    b.Texture = GameContents.TextureButton1; 
                    // Retry leaves CurrentLevel unchanged and hands off to LoadGame on the game
                    // object.
                    b.PressedAction = () => { ((GoldMinerGame)MainGame).LoadGame(); };
                    break;
                #endregion

                #region RegularPass

                case PlayScreenTimeUpLayerMode.RegularPass:
                    title = "YOU WIN";
                    titleColor = Color.LightGreen;
                    StringBuilder passMessage = new StringBuilder();
                    passMessage.AppendFormat("You achieved the goal!\n");

                    description = passMessage.ToString();
                    descriptionColor = Color.White;

                    b = GameObjectPool.Get<DefaultButton>();
                    b.Text = "Next Level";
                    b.SetSize(GameContents.TextureButton1.Width, GameContents.TextureButton1.Height);
                    b.Position = RightButtonScreenCenter;
                    b.Texture = GameContents.TextureButton1; 
                    b.PressedAction = () =>
                    {
                        // The level is incremented and saved before the screen changes, so the new
                        // level is stored whichever screen comes next.
                        GameContents.GameData.CurrentLevel++;
                        MainGame.SaveGameData<GameData>(GameContents.GameData);

                        // Finishing level 10 or 20 lands on 11 or 21, which go to the story screen
                        // instead of the level screen.
                        switch (GameContents.GameData.CurrentLevel)
                        {
                            case 1:
                            case 11:
                            case 21:
                                 MainGame.ScreenManager.SetActiveScreen("story"); break;
                            default:
                                MainGame.ScreenManager.SetActiveScreen("level"); break;
                        }
                    };
                    break;
                #endregion

                #region  TrialEnd

                case PlayScreenTimeUpLayerMode.TrialEnd:
                    title = "Trial Game End";
                    titleColor = Color.LightGreen;
                    description = "Thanks for playing!";
                    descriptionColor = Color.White;

                    List<string> b1 = new List<string>();
                    b1.Add("Later");
                    b1.Add("Buy Now");

                    StringBuilder s3 = new StringBuilder();
                    s3.AppendLine("With full game, you will enjoy:");
                    s3.AppendLine("- 30 levels with 3 different scenes");
                    s3.AppendLine("- 4 different challenging modes");
                    s3.AppendLine("- unlock endless mode after you complete any mode");
                    s3.AppendLine("- and more interesting levels in future updates");

                    // Focus index 1 highlights Buy Now, and Update opens the marketplace if that
                    // same index is chosen.
                    asyncResult = Guide.BeginShowMessageBox("Buy Full Game", s3.ToString(), b1, 1, MessageBoxIcon.Alert, null, null); 

                    b = GameObjectPool.Get<DefaultButton>();
                    b.Text = "Buy Full Game";
                    b.SetSize(GameContents.TextureButton1.Width, GameContents.TextureButton1.Height);
                    b.Position = RightButtonScreenCenter;
                    b.Texture = GameContents.TextureButton1; 
                    b.PressedAction = () =>
                    {
                        // The marketplace is opened and the game returns to the title screen in
                        // the same press.
                        Guide.ShowMarketplace(PlayerIndex.One);
                        MainGame.ScreenManager.SetActiveScreen("title");
                    };
                    break;
                #endregion
            }

            // Added for every mode, on the left, opposite the mode's own button.
            b = GameObjectPool.Get<DefaultButton>();
            b.Text = "MENU";
            b.SetSize(GameContents.TextureButton1.Width, GameContents.TextureButton1.Height);
            b.Position = LeftButtonScreenCenter;
            b.Texture = GameContents.TextureButton1; 
            b.PressedAction = () =>
                {
                    MainGame.ScreenManager.SetActiveScreen("title");
                };
        }

        public override void Update()
        {
            // Back returns to the title screen on any frame it is held, even mid-slide or while a
            // message box answer is pending.
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
            {
                MainGame.ScreenManager.SetActiveScreen("title");
            }

            // The box is ended only when its result is complete and the guide is no longer shown.
            if (asyncResult != null && asyncResult.IsCompleted && !Guide.IsVisible)
            {
                int? returnValue = Guide.EndShowMessageBox(asyncResult);

                // A box is ended once, after it has closed, so later frames leave it alone.
                asyncResult = null;

                // Index 1 is Buy Now in the trial box; a null result, or any other index, does
                // nothing.
                if (returnValue == 1)
                {
                    Guide.ShowMarketplace(PlayerIndex.One);
                }
            }

            // Each step adds half the elapsed milliseconds to the offset, truncated toward zero by
            // the int cast. The test uses the full elapsed time, so the offset snaps to 0 once it
            // is within one elapsed span of zero. With 16 ms per frame, -480 becomes -472; at -10,
            // -10 + 16 is above 0, so it becomes 0.
            int newOffSet = (int)((baseOffSet + ElapsedActualGameTime.TotalMilliseconds > 0 ? 0 : baseOffSet + ElapsedActualGameTime.TotalMilliseconds * 0.5));

            // The distance moved this frame; for example, 8 when the offset goes from -480 to
            // -472.
            int diff = newOffSet - baseOffSet;

            if (diff != 0)
            {
                baseOffSet = newOffSet;

                // Buttons keep absolute positions, so each one is shifted by diff; over the whole
                // slide they move 480 and end at the y of 150 given by the button center
                // properties.
                foreach (GameObject go in GameObjectPool.ActiveObjects[typeof(DefaultButton)])
                {
                    go.Position += new Vector2(0, diff);
                }
            }
            else if (Parent.IsPaused == false)
            {
                // Reached once the offset stops changing. The IsPaused check means the parent is
                // paused only once, and this layer's Resume follows right after.
                Parent.Pause();
                this.Resume();
            }

            base.Update();
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch.Begin();

            // The title is drawn with the texture font, centered on TitleScreenCenter, which
            // follows baseOffSet every frame.
            Utility.DrawTextureString(SpriteBatch,
                                      GameContents.TextureDefaultFont1,
                                      GameContents.DefaultFontOffsets,
                                      title,
                                      TitleScreenCenter,
                                      TextureStringAlignment.Center,
                                      2,
                                      0f, 0f,
                                      titleColor,
                                      SpriteEffects.None,
                                      0f);

            // Measured every frame so that an origin of half the size centers the text on
            // DescriptionScreenCenter; the two-line fail message is centered as one block.
            Vector2 size = DescriptionFont.MeasureString(description);

            SpriteBatch.DrawString(DescriptionFont, description,
                                    DescriptionScreenCenter, descriptionColor, 0,
                                    new Vector2(size.X * 0.5f, size.Y * 0.5f), 1, SpriteEffects.None, 0f);

            SpriteBatch.End();


            base.Draw(gameTime);
        }
    }
}
