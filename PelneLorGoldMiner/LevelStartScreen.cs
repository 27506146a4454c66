/*
 * Shows the intro card before a level: region name, difficulty, day, goal and a tip, all built in
 * Initialize from the current level number. Update counts down five seconds, or UpdateInput cuts
 * the countdown short on any new touch. It then dims the tint to black and hands off to the play
 * screen for levels up to 1, or to the shop otherwise. Draw types the tip out one character at a
 * time while the countdown runs, and shows it whole once closing starts.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using PelneLor.Library;

namespace PelneLor.GoldMiner
{
    public class LevelStartScreen : GameScreen
    {
        /// <summary>
        /// Playing while the countdown runs, Closing while the fade to black runs.
        /// </summary>
        public LevelStartScreenState State;

        TimeSpan timer = TimeSpan.Zero;

        private Vector2 nameScreenPosition = new Vector2(400, 60);
        private Vector2 levelScreenPosition = new Vector2(400, 170);
        private Vector2 targetScreenPosition = new Vector2(400, 280);
        private Vector2 tipScreenPosition = new Vector2(400, 430);
        
        private SpriteFont fontLevel;
        public SpriteFont FontLevel
        {
            get
            {
                // Fonts are loaded through the content manager on first use and cached in the
                // field.
                if (fontLevel == null)
                {
                    fontLevel = Game.Content.Load<SpriteFont>(@"spritefont/level");
                }
                return fontLevel;
            }
        }

        private SpriteFont fontTip;
        public SpriteFont FontTip
        {
            get
            {
                if (fontTip == null)
                {
                    fontTip = Game.Content.Load<SpriteFont>(@"spritefont/tip");
                }
                return fontTip;
            }
        }

        private SpriteFont fontTarget;
        public SpriteFont FontTarget
        {
            get
            {
                if (fontTarget == null)
                {
                    fontTarget = Game.Content.Load<SpriteFont>(@"spritefont/target");
                }
                return fontTarget;
            }
        }

        /// <summary>
        /// Display strings filled by Initialize and kept between showings.
        /// </summary>
        string name = string.Empty;
        string level = string.Empty;
        string target = string.Empty;
        string tip = string.Empty;

        /// <summary>
        /// Pool for the random tip on levels other than 1 and 4; line breaks and leading spaces in
        /// these strings are drawn as they are.
        /// </summary>
        string[] tips = { "Rocks worth more if you have\n        Book of GEO",
                          "Book of GEO can also increase\n    the value of diamonds",
			              "Buy Book of GEO to extrct rare-fossils\n       out of trashy rocks.",
                          "TNT has 30 seconds countdown before\n           blowing up!",
                          "All gadgets are only available within\n           current level!",
                          "Sometimes item cost more than it helps",
                          "Grab Bags contain random amount of money\n       and wish you good luck!!",
                          "         Caught any trash?\nTap screen again to throw dynamite to blast.",
                          "Clear the Hard mode to unlock Expert mode.\n  Clear any mode to unlock Endless mode",
                          "Check the $ sign to see how far\n   you are from your target",
                          "When you reach the target,\nthe $ sign will turn gold",
                          "The bigger the gold is, the more it worth!\n     Diamonds are worth even more!",
                          "Do you know all gadgets are stackable?"
        };

        public LevelStartScreen(Microsoft.Xna.Framework.Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            // Reset on every Initialize, so each showing gets the full five seconds.
            timer = TimeSpan.FromMilliseconds(5000);
            State = LevelStartScreenState.Playing;

            switch (GameContents.GameData.CurrentLevel)
            {
                case 1:
                    tip = "Tap anywhere on screen to throw the claw";
                    break;

                case 4:
                    tip = "Tap screen after you caught anything\nto throw the dynamite";
                    break;

                default:
                    // Random.Next(count) returns 0 to count - 1, so any entry can be picked.
                    tip = this.tips[Random.Next(this.tips.Count())];
                    break;
            }

            int targetCoin = 0;

            // Zero and below is endless mode, which loads no level file and shows no coin goal.
            if (GameContents.GameData.CurrentLevel <= 0) // Volcano
            {
                name = "Volcano";
                level = "Endless Mode";
                target = "Don't hit the bombs!";
            }
            else
            {
                // Level asset names are zero-padded to three digits: level 7 loads level/level007.
                LevelDefinition levelDefinition = Game.Content.Load<LevelDefinition>(string.Format(@"level/level{0:D3}", GameContents.GameData.CurrentLevel));
                targetCoin = levelDefinition.TargetScore;

                // Levels 1-10, 11-20 and 21-30 pick the region. A level above 30 matches no branch
                // and keeps the strings from a previous Initialize.
                if (GameContents.GameData.CurrentLevel <= 10) // Australia
                {
                    name = "Australia";
                    level = string.Format("Day {0}", GameContents.GameData.CurrentLevel);
                    target = string.Format("Goal: ${0}", targetCoin);
                }
                else if (GameContents.GameData.CurrentLevel <= 20) // Nepal
                {
                    name = "Nepal";
                    level = string.Format("Day {0}", GameContents.GameData.CurrentLevel);
                    target = string.Format("Goal: ${0}", targetCoin);
                }
                else if (GameContents.GameData.CurrentLevel <= 30) // Volcano
                {
                    name = "Volcano";
                    level = string.Format("Day {0}", GameContents.GameData.CurrentLevel);
                    target = string.Format("Goal: ${0}", targetCoin);
                }
            }
            
            base.Initialize();
        }

        public override void Update()
        {
            // Back leaves for the title screen at any point, without waiting for the fade.
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
            {
                MainGame.ScreenManager.SetActiveScreen("title");
            }

            switch (State) 
            {
                case LevelStartScreenState.Playing:
                    // Real elapsed time counts down; when it reaches zero the fade starts.
                    timer -= this.ElapsedActualGameTime;
                    if (timer.TotalMilliseconds <= 0)
                    {
                        State = LevelStartScreenState.Closing;
                    }
                    break;
                case LevelStartScreenState.Closing:
                    {
                        // Each update subtracts 10 from each color channel, clamped at 0. From
                        // 255, the red channel reaches 0 on the 26th update (255 - 250 = 5, then
                        // clamped).
                        float dim = -10f;
                        Tint.R = (byte)MathHelper.Clamp(Tint.R + dim, 0f, 255f);
                        Tint.G = (byte)MathHelper.Clamp(Tint.G + dim, 0f, 255f);
                        Tint.B = (byte)MathHelper.Clamp(Tint.B + dim, 0f, 255f);

                        // The hand-off is keyed to red alone; all three channels drop by the same
                        // step.
                        if (Tint.R == 0)
                        {
                            // Levels up to 1, which covers the first level and endless mode, go
                            // straight to play; later levels go through the shop first.
                            if (GameContents.GameData.CurrentLevel <= 1)
                            {
                                ScreenManager.SetActiveScreen("play");
                                ((PlayScreen)ScreenManager["play"]).StartCurrentLevel();
                            }
                            else
                            {
                                MainGame.ScreenManager.SetActiveScreen("shop");
                            }

                            State = LevelStartScreenState.Closing;
                            // Restoring white leaves the tint bright for the next time this screen
                            // is shown.
                            Tint = Color.White;
                        }
                    }
                    break;
            }
            base.Update();
        }

        public override bool UpdateInput(TouchCollection touchCollection)
        {
            foreach (TouchLocation location in touchCollection)
            {
                // Any newly pressed touch skips the rest of the countdown and starts the fade.
                if (location.State == TouchLocationState.Pressed)
                {
                    State = LevelStartScreenState.Closing;
                }
            }

            return base.UpdateInput(touchCollection);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch.Begin();

            GraphicsDevice.Clear(Color.Black);

            // Each string is centered on its position by using half its measured size as the
            // origin.
            Vector2 stringSize = this.FontLevel.MeasureString(name);
            SpriteBatch.DrawString(this.FontLevel, name, nameScreenPosition, Tint, 0, stringSize * 0.5f, 1f, SpriteEffects.None, 0f);

            string difficulty = string.Format("({0})", GameContents.GameData.Difficulty);
            stringSize = this.FontTip.MeasureString(difficulty);
            // The difficulty line sits 28 pixels below the region name.
            SpriteBatch.DrawString(this.FontTip, difficulty, nameScreenPosition + new Vector2(0, 28), Tint, 0, stringSize * 0.5f, 1f, SpriteEffects.None, 0f);

            stringSize = this.FontTarget.MeasureString(level);
            SpriteBatch.DrawString(this.FontTarget, level, levelScreenPosition, Tint, 0, stringSize * 0.5f, 1f, SpriteEffects.None, 0f);

            stringSize = this.FontTarget.MeasureString(target);
            SpriteBatch.DrawString(this.FontTarget, target, targetScreenPosition, Tint, 0, stringSize * 0.5f, 1f, SpriteEffects.None, 0f);

            stringSize = this.FontTip.MeasureString(tip);
            // While Playing, one character appears per 50 ms of TotalActualGameTime, capped at the
            // tip's length; for example, 1000 ms shows 20 characters. The origin comes from the
            // full tip's size, so the partial text grows from a fixed left edge instead of
            // recentering.
            SpriteBatch.DrawString(this.FontTip, (State == LevelStartScreenState.Playing) ? tip.Substring(0, ((int)MathHelper.Clamp((float)TotalActualGameTime.TotalMilliseconds / 50f, 0f, (float)tip.Length))) : tip,
                tipScreenPosition, Tint, 0, stringSize * 0.5f, 1f, SpriteEffects.None, 0f);

            SpriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
