/*
 * Runs one round of the gold-mining game. StartCurrentLevel takes the miner, hook, buttons and
 * gold pieces from the object pool, loads the target scores and enters a one-second Starting
 * countdown. Update then moves through the Starting, Playing, TimeUp and Closing states. The level
 * number picks the themed update and draw: levels 1–10, 11–20 and 21–30 count down, while level -1
 * is endless mode, where the timer counts up and gold drifts in on the lava. Touch presses launch
 * an idle hook or spend a bomb on a caught one. Initialize disables every layer, so if it ran
 * after StartCurrentLevel it would switch off the start and volcano layers that StartCurrentLevel
 * enables.
 */
using System;
using PelneLor.Library;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using System.Linq;
using System.Collections.Generic;

namespace PelneLor.GoldMiner
{
    public class PlayScreen : GameScreen
    {
        /// <summary>
        /// Level length in seconds. Initialize uses it, and so does the Starting countdown for any
        /// difficulty other than Normal.
        /// </summary>
        public int LevelTime = 60;

        /// <summary>
        /// Runs down from 1 second during the start countdown and then down from the level length,
        /// but counts up from zero in endless mode.
        /// </summary>
        public TimeSpan Timer = TimeSpan.Zero;
        /// <summary>
        /// Runs once when the Closing fade reaches black, and is then cleared.
        /// </summary>
        public Action CloseAction;
        /// <summary>
        /// Together with PreviousTargetScore, sets the two ends of the progress gauge that DrawUI
        /// fills.
        /// </summary>
        public int CurrentTargetScore;
        public int PreviousTargetScore;
        public PlayScreenState State;
        /// <summary>
        /// The score on screen. Each Playing update moves it up to 10 points toward
        /// GameData.CurrentScore.
        /// </summary>
        public int DisplayScore;
        public Miner Miner;

        /// <summary>
        /// Zero means no cloud has spawned yet, so the first Australia update spawns one at once.
        /// </summary>
        private TimeSpan lastCloudRespawn = TimeSpan.Zero;

        /// <summary>
        /// Time-up, the bomb button and the lava drift use only Hooks[0]; UpdateInput walks the
        /// whole list.
        /// </summary>
        public List<Hook> Hooks = new List<Hook>();

        private List<Gold> golds = new List<Gold>();

        /// <summary>
        /// Screen-pixel anchors for the HUD. The timer position is the centre of its backdrop,
        /// because DrawUI draws it with a half-size origin.
        /// </summary>
        private Vector2 scoreScreenPosition = new Vector2(120, 10);
        private Vector2 targetScorePosition = new Vector2(200, 20);
        private Vector2 timerScreenPosition = new Vector2(750, 40);
        private Vector2 levelPosition = new Vector2(700, 40);
        private Vector2 pauseButtonPosition = new Vector2(50, 440);
        private Vector2 bombButtonScreenPosition = new Vector2(600, 10);

        private DefaultButton buttonPause;
        private DefaultButton buttonBomb;
        /// <summary>
        /// Horizontal scroll of the lava strip in pixels, kept in 0..800. It advances lavaSpeed
        /// pixels per second.
        /// </summary>
        private float lavaOffset = 0;
        private float lavaSpeed = 80;

        private TimeSpan endlessLastRespawn = TimeSpan.Zero;
        /// <summary>
        /// Spawn pool for endless mode. Only the first (seconds/5) entries can be drawn, so later
        /// entries, rocks, mines and bags included, appear only as play goes on. The 43 entries are
        /// all eligible once 215 seconds have passed.
        /// </summary>
        private GoldType[] endlessRespawnTypes = new GoldType[] 
        {
            GoldType.Special1, 
            GoldType.Gold1, GoldType.Gold2, GoldType.Gold3, GoldType.Gold2, GoldType.Gold3, GoldType.Gold2, GoldType.Rock3, GoldType.Gold2, 
            GoldType.Gold1, GoldType.Gold2, GoldType.Rock3, GoldType.Gold2, GoldType.Rock3, GoldType.Gold2, GoldType.Rock2, GoldType.Gold2, 
            GoldType.Mine1, GoldType.Gold2, GoldType.Mine1, GoldType.Gold2, GoldType.Bag1, GoldType.Gold2, GoldType.Rock3, GoldType.Gold2, 
            GoldType.Rock1, GoldType.Gold2, GoldType.Rock3, GoldType.Gold2, GoldType.Special1, GoldType.Gold2, GoldType.Rock3, GoldType.Gold2, 
            GoldType.Special1, GoldType.Gold2, GoldType.Gold2, GoldType.Gold2, GoldType.Gold2, GoldType.Gold2, GoldType.Gold2, GoldType.Gold2, 
            GoldType.Gold2, GoldType.Gold2
        };

        /// <summary>
        /// Holds the play backdrop for the current level range. Initialize refills it, and level -1
        /// adds nothing.
        /// </summary>
        List<object> preloadObjects = new List<object>();

        public PlayScreen(Microsoft.Xna.Framework.Game game) : 
            base(game)
        {
            // UpdateInput, StartCurrentLevel, ShowMenu and OnTimeUp look these overlays up by key,
            // so a renamed key makes those lookups throw.
            Layers.Add("menu", new PlayScreenMenuLayer(this));
            Layers.Add("timeup", new PlayScreenTimeUpLayer(this));
            Layers.Add("start", new PlayScreenStartLayer(this));
            Layers.Add("volcano", new PlayScreenVolcanoLayer(this));
        }

        public override void Initialize()
        {
            preloadObjects.Clear();
            if (GameContents.GameData.CurrentLevel >= 1 && GameContents.GameData.CurrentLevel <= 10)
            {
                preloadObjects.Add(GameContents.TexturePlay1);
            }
            if (GameContents.GameData.CurrentLevel >= 11 && GameContents.GameData.CurrentLevel <= 20)
            {
                preloadObjects.Add(GameContents.TexturePlay2);
            }
            if (GameContents.GameData.CurrentLevel >= 21 && GameContents.GameData.CurrentLevel <= 30)
            {
                preloadObjects.Add(GameContents.TexturePlay3);
            }
            // StartCurrentLevel overwrites this with the one-second start countdown.
            Timer = TimeSpan.FromSeconds(LevelTime);
            lastCloudRespawn = TimeSpan.Zero;
            endlessLastRespawn = TimeSpan.Zero;
            foreach (var layer in Layers.Values)
            {
                layer.Disable();
            }
            State = PlayScreenState.Initialized;
            lavaOffset = 0;
            GameContents.SoundTitle1.Play();
            base.Initialize();
        }

        public override void Update() 
        {
            switch (State)
            {
                case PlayScreenState.Starting:
                    // Once the start countdown runs out, the real clock is loaded. The subtraction
                    // below still runs on that same frame, so play starts one frame short of the
                    // full time.
                    if (Timer.TotalMilliseconds <= 0)
                    {
                        if (GameContents.GameData.CurrentLevel > 0)
                        {
                            // Normal difficulty gets 70 seconds and any other difficulty
                            // LevelTime, 60. Endless mode starts from 0 because UpdateEndlessLevel
                            // counts the timer upward.
                            Timer = GameContents.GameData.Difficulty == Difficulty.Normal ? TimeSpan.FromSeconds(70) : TimeSpan.FromSeconds(LevelTime);
                        }
                        else
                        {
                            Timer = TimeSpan.FromSeconds(0);
                        }
                        Layers["start"].Disable();
                       
                        State = PlayScreenState.Playing;
                    }
                    Timer -= ElapsedActualGameTime;
                    break;
                case PlayScreenState.Closing:
                    // Darkens the grey tint by 50 per update. When it is black, CloseAction runs
                    // once. The early return skips base.Update while closing.
                    Tint.R = (byte)MathHelper.Clamp(Tint.R - 50, 0, 255);
                    Tint.G = Tint.B = Tint.R;
                    if (Tint.R == 0 && CloseAction != null)
                    {
                        CloseAction();
                        CloseAction = null;
                        Tint = Color.White;
                    }
                    return;
                case PlayScreenState.TimeUp:
                    // Keeps the hook still while the time-up overlay shows.
                    if (Hooks[0].LinearVelocity != Vector2.Zero)
                    {
                        Hooks[0].LinearVelocity = Vector2.Zero;
                    }
                    break;
                case PlayScreenState.Playing:
                    if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                    {
                        ShowMenu();
                    }
                    
                    if (DisplayScore < GameContents.GameData.CurrentScore)
                    {
                        // Moves up by at most 10 points. For example, DisplayScore 95 and
                        // CurrentScore 100 gives 100. The effect fires only on the update where
                        // the shown score first crosses the target.
                        int newScore = DisplayScore + 10 > GameContents.GameData.CurrentScore ? GameContents.GameData.CurrentScore : DisplayScore + 10;
                        if (DisplayScore < CurrentTargetScore && newScore >= CurrentTargetScore)
                        {
                            GameContents.GameEffects["score3"].Trigger(scoreScreenPosition + new Vector2(24, 22));
                        }
                        DisplayScore = newScore;
                    }
                    if (GameContents.GameData.CurrentLevel == -1)
                    {
                        UpdateEndlessLevel();
                    }
                    else if (GameContents.GameData.CurrentLevel <= 10)
                    {
                        UpdateAustraliaLevel();
                    }
                    else if (GameContents.GameData.CurrentLevel <= 20)
                    { 
                        UpdateNepalLevel();
                    }
                    else if (GameContents.GameData.CurrentLevel <= 30)
                    {
                        UpdateVolcanoLevel();
                    }
                    break;
                case PlayScreenState.Finishing:
                    break;
            }
            base.Update();
        }

        private void UpdateAustraliaLevel()
        {
            // Spawns a cloud every 2.5 seconds. For x = 200 and a roll of 12, drift = 0.12 × 200 =
            // 24, so clouds that spawn right of centre drift further right. Scale is 1–5
            // twentieths, that is 0.05–0.25.
            if (lastCloudRespawn == TimeSpan.Zero || TotalActualGameTime > lastCloudRespawn.Add(TimeSpan.FromSeconds(2.5)))
            {
                lastCloudRespawn = TotalActualGameTime;
                var cloud = GameObjectPool.Get<Cloud>();
                float x = Random.Next(-300, 300);
                float drift = Random.Next(10, 15) / 100f * x;
                var power = 15;
                cloud.LinearVelocity = new Vector2(drift, power);
                cloud.Position = new Vector2(400 + x, 380);
                cloud.Mode = CloudMode.GrowOverTime;
                cloud.Scale = Random.Next(1, 6) / 20f;
            }
            UpdateRegularMode();
        }

        private void UpdateNepalLevel()
        {
            UpdateRegularMode();
        }

        private void UpdateVolcanoLevel()
        {
            // The modulo keeps one step under a screen width, so a single subtraction of 800 is
            // enough to wrap lavaOffset.
            var sinceLastFrame = (float)(ElapsedActualGameTime.TotalSeconds*lavaSpeed) % 800;
            lavaOffset += sinceLastFrame;
            lavaOffset = lavaOffset > 800 ? lavaOffset - 800 : lavaOffset;
            // Gold in the lava band, world Y below the lava texture height, rides the lava. The
            // piece on the hook is left out, so a carried piece isn't dragged sideways.
            var lavaObjects = GameObjectPool.ActiveObjects[typeof(Gold)].Where(x => x.Position.Y < GameContents.TextureLava1.Height && Hooks[0].Gold != x).ToList();
            foreach (var lavaObject in lavaObjects)
            {
                float newX = lavaObject.Position.X + sinceLastFrame;
                // Wraps pieces that leave the right edge. For example, 860 becomes -40 and
                // re-enters from the left.
                newX = newX > 850 ? newX - 900 : newX;
                lavaObject.Position = new Vector2(newX, lavaObject.Position.Y);
            }
            UpdateRegularMode();
        }

        private void UpdateRegularMode()
        {
            // The clock value for the next frame, used to detect a change in the whole-second
            // part. For example, 5.02 s minus 0.033 s gives 4.987 s, whose Seconds differs, so the
            // tick plays.
            var lastTimer = Timer - ElapsedActualGameTime;
            if (Timer.TotalSeconds <= 0)
            {
                Hooks[0].LinearVelocity = Vector2.Zero;
                Hooks[0].Pause(); 
                // OnTimeUp acts only from Playing and switches the state away from it, so this
                // branch fires once per round.
                OnTimeUp();
            }
            else if (Timer.TotalSeconds < 10 && lastTimer.Seconds != Timer.Seconds)
            {
                GameContents.SoundTime1.Play();
            }
            Timer -= ElapsedActualGameTime;
        }

        private void UpdateEndlessLevel()
        {
            // Counts the timer up and never calls UpdateRegularMode, so endless mode has no
            // time-up from this path.
            Timer += ElapsedActualGameTime;
            if (TotalActualGameTime > endlessLastRespawn.Add(TimeSpan.FromSeconds(1)))
            {
                endlessLastRespawn = TotalActualGameTime;
                var gold = GameObjectPool.Get<Gold>();
                // The upper bound is exclusive and is capped at the pool size. During the first 5
                // seconds maxCount is 0, so Random.Next(0, 0) returns index 0 (Special1).
                int maxCount = (int)TotalActualGameTime.TotalSeconds/5 > endlessRespawnTypes.Count() ? endlessRespawnTypes.Count() : (int)TotalActualGameTime.TotalSeconds/5;
                gold.SetType(endlessRespawnTypes[Random.Next(0, maxCount)]);
                // Spawns off-screen to the left at a random height inside the lava band, so the
                // lava drift below carries the piece in.
                gold.Position = new Vector2(-100, Random.Next(10, GameContents.TextureLava1.Height));
                golds.Add(gold);
            }

            var sinceLastFrame = (float)(ElapsedActualGameTime.TotalSeconds*lavaSpeed) % 800;
            lavaOffset += sinceLastFrame;
            lavaOffset = lavaOffset > 800 ? lavaOffset - 800 : lavaOffset;

            if (GameObjectPool.ActiveObjects.Keys.Contains(typeof(Gold)))
            {
                // ToList takes a copy, so recycling pieces inside the loop doesn't change the
                // sequence being enumerated.
                var lavaObjects = GameObjectPool.ActiveObjects[typeof(Gold)].Where(x => x.Position.Y < GameContents.TextureLava1.Height && Hooks[0].Gold != x).ToList();
                foreach (var lavaObject in lavaObjects)
                {
                    // Pieces that have drifted past the right edge go back to the pool instead of
                    // wrapping round as they do in volcano levels. As there, the held piece stays
                    // with the hook.
                    if (lavaObject.Position.X > 800)
                    {
                        GameObjectPool.Recycle(lavaObject);
                    }
                    else
                    {
                        lavaObject.Position = new Vector2(lavaObject.Position.X + sinceLastFrame, lavaObject.Position.Y);
                    }
                }
            }
        }

        public override void Draw(GameTime gameTime) 
        {
            // Starting leaves the tint as it is. Paused, Closing, TimeUp and any other state draw
            // the scene in grey.
            switch (State)
            {
                case PlayScreenState.Playing:
                    Tint = Color.White;
                    break;
                case PlayScreenState.Starting:
                    break;
                case PlayScreenState.Paused:
                case PlayScreenState.Closing:
                default:
                    Tint = new Color(96, 96, 96);
                    break;
            }

            SpriteBatch.Begin();
            GraphicsDevice.Clear(Color.Black);
            if (GameContents.GameData.CurrentLevel == -1)
            {
                // Endless mode reuses the volcano backdrop and lava.
                DrawVolcanoLevel();
            }
            else if (GameContents.GameData.CurrentLevel <= 10)
            {
                DrawAustraliaLevel();
            }
            else if (GameContents.GameData.CurrentLevel <= 20)
            {
                DrawNepalLevel();
            }
            else if (GameContents.GameData.CurrentLevel <= 30)
            {
                DrawVolcanoLevel();
            }
            DrawUI();
            SpriteBatch.End();
            base.Draw(gameTime);
        }

        private void DrawAustraliaLevel()
        {
            SpriteBatch.Draw(GameContents.TextureSky1, Vector2.Zero, Tint);

            if (GameObjectPool.ActiveObjects.Keys.Contains(typeof(Cloud)))
            {
                foreach (Cloud cloud in GameObjectPool.ActiveObjects[typeof(Cloud)])
                {
                    SpriteBatch.Draw(GameContents.TextureCloud1, ConvertWorldToScreen(cloud.Position), null, Tint, 0, cloud.LocalCenter, cloud.Scale, SpriteEffects.None, 0);
                }
            }
            SpriteBatch.Draw(GameContents.TexturePlay1, Vector2.Zero, Tint);
        }

        private void DrawNepalLevel()
        {
            SpriteBatch.Draw(GameContents.TexturePlay2, Vector2.Zero, Tint);
        }

        private void DrawVolcanoLevel()
        {
            SpriteBatch.Draw(GameContents.TexturePlay3, Vector2.Zero, Tint);
            // Two lava copies 800 pixels apart tile the strip. At offset 300 they sit at 300 and
            // -500, which together cover the screen width.
            SpriteBatch.Draw(GameContents.TextureLava1, new Vector2(lavaOffset, 480 - GameContents.TextureLava1.Height), Tint);
            SpriteBatch.Draw(GameContents.TextureLava1, new Vector2(lavaOffset - 800, 480 - GameContents.TextureLava1.Height), Tint);
        }

        private void DrawUI()
        {
            // Maps progress between the previous and current targets onto source rows 3–33. For
            // example, with previous 500, current 1000 and shown 750, the row is 3 + 30 × 250/500
            // = 18.
            float percentageScore = MathHelper.Clamp(3f + 30f * ((float)DisplayScore - PreviousTargetScore) / ((float)CurrentTargetScore - PreviousTargetScore), 3, 33);
            
            // The gauge switches to the second texture once the shown score reaches the target.
            // The origin (0, 30) anchors the 30-pixel slice by its bottom edge.
            SpriteBatch.Draw(DisplayScore < CurrentTargetScore ? GameContents.TextureMoneyProgress1 : GameContents.TextureMoneyProgress2, scoreScreenPosition + new Vector2(14, 37), 
                             new Rectangle(0, (int)percentageScore, 25, 30), Tint, 0, new Vector2(0, 30), 1f, SpriteEffects.None, 0);

            SpriteBatch.Draw(GameContents.TextureMoneyBack1, scoreScreenPosition, null, Tint, 0, Vector2.Zero, 1f, SpriteEffects.None, 0);
            
            SpriteBatch.DrawTextureString(GameContents.TextureMoneyFont, GameContents.MoneyFontOffsets, DisplayScore.ToString(), scoreScreenPosition + new Vector2(83, 21), 
                                          TextureStringAlignment.CenterRight, 0.9f, 0, 0, Tint);

            SpriteBatch.Draw(GameContents.TextureBombBack1, bombButtonScreenPosition, null, Tint, 0, Vector2.Zero, 1f, SpriteEffects.None, 0);
            SpriteBatch.DrawTextureString(GameContents.TextureTimeFont2, GameContents.TimeFont2Offsets, GameContents.GameData.Bomb.ToString(), bombButtonScreenPosition + new Vector2(65, 21), 
                                          TextureStringAlignment.CenterRight, 0.8f, 0, 0, Tint);
            SpriteBatch.Draw(GameContents.TextureTimeBack1, timerScreenPosition, null, Tint, 0, new Vector2(0.5f * GameContents.TextureTimeBack1.Width, 0.5f * GameContents.TextureTimeBack1.Height), 1f, SpriteEffects.None, 0);
            
            if (State == PlayScreenState.Playing || State == PlayScreenState.Closing)
            {
                string time = string.Format("{0}", (int)Timer.TotalSeconds);
                // The second font shows the last 10 seconds, in numbered levels only. The scale
                // pulses from 1.4 down to 0.9 over the first half of each second and stays at 0.9
                // for the rest. For example, at 100 ms the scale is 1.3.
                SpriteBatch.DrawTextureString(Timer.TotalSeconds < 10 && GameContents.GameData.CurrentLevel > 0 ? GameContents.TextureTimeFont2 : GameContents.TextureTimeFont1, 
                                              Timer.TotalSeconds < 10 && GameContents.GameData.CurrentLevel > 0 ? GameContents.TimeFont2Offsets : GameContents.TimeFont1Offsets, 
                                              time, timerScreenPosition + new Vector2(2, -2), TextureStringAlignment.CenterRight, 
                                              0.001f*(TotalActualGameTime.Milliseconds < 500 ? 1400 - TotalActualGameTime.Milliseconds : 900), 0, 0, Tint);
            }
        }

        public override bool UpdateInput(TouchCollection touchCollection)
        {
            foreach (var touch in touchCollection)
            {
                if (touch.State == TouchLocationState.Pressed)
                {
                    // Each new press acts on the first hook that is Idle (launch) or Caught (throw
                    // a bomb if any are left), then stops the search.
                    foreach (var hook in Hooks)
                    {
                        if (hook.State == HookState.Idle)
                        {
                            hook.StartMove();
                            break;
                        }
                        if (hook.State == HookState.Caught)
                        {
                            if (GameContents.GameData.Bomb > 0)
                            {
                                hook.ThrowBomb();
                                GameContents.GameData.Bomb--;
                            }
                            break;
                        }                       
                    }
                }
            }
            base.UpdateInput(touchCollection);
            return true;
        }

        public void StartCurrentLevel()
        {
            // Returns every pooled object first, so nothing from the previous round stays active.
            GameObjectPool.RecycleAll();
            DisplayScore = GameContents.GameData.CurrentScore;
            Miner = GameObjectPool.Get<Miner>();
            Miner.Position = new Vector2(403, 405);
            Hooks.Clear();
            Hooks.Add(GameObjectPool.Get<Hook>());
            foreach (var hook in Hooks)
            {
                hook.Miner = Miner;
            }
            Miner.Hooks = Hooks;
            buttonPause = GameObjectPool.Get<DefaultButton>();
            buttonPause.SetSize(GameContents.RectPause.Width, GameContents.RectPause.Height);
            buttonPause.Position = pauseButtonPosition;
            buttonPause.Texture = GameContents.TexturePause1;
            buttonPause.SourceRect = null;
            // The pause button opens the menu only while playing.
            buttonPause.PressedAction = () => { if (State == PlayScreenState.Playing) { ShowMenu(); } };
            buttonBomb = GameObjectPool.Get<DefaultButton>();
            buttonBomb.SetSize(GameContents.TextureBomb2.Width, GameContents.TextureBomb2.Height);
            // Places the bomb button at the centre of its backdrop, converted to world
            // coordinates.
            buttonBomb.Position = ConvertScreenToWorld(bombButtonScreenPosition + new Vector2(29,25));
            buttonBomb.Texture = GameContents.TextureBomb2;
            buttonBomb.SourceRect = null;
            // Unlike the touch path, this spends a bomb without checking the hook's state.
            buttonBomb.PressedAction = () =>
            {
                if(GameContents.GameData.Bomb > 0)
                {
                    GameContents.GameData.Bomb--;
                    Hooks[0].ThrowBomb();
                }
            };
            if (GameContents.GameData.CurrentLevel > 0)
            {
                // The previous level's target is the gauge's lower end. Level 1 therefore loads
                // definition 0.
                LevelDefinition lastLevelDefinition = Helper.LoadLevelDefinition(Game, GameContents.GameData.CurrentLevel - 1);
                LevelDefinition levelDefinition = Helper.LoadLevelDefinition(Game, GameContents.GameData.CurrentLevel);
                CurrentTargetScore = levelDefinition.TargetScore;
                PreviousTargetScore = lastLevelDefinition.TargetScore;
                foreach (var goldDefinition in levelDefinition.GoldDefinitions)
                {
                    var gold = GameObjectPool.Get<Gold>();
                    gold.SetType(goldDefinition.Type);
                    gold.Position = new Vector2(goldDefinition.X, goldDefinition.Y);
                    golds.Add(gold);
                }
            }
            else if(GameContents.GameData.CurrentLevel == -1)
            {
                GameContents.GameData.CurrentScore = 0;
                CurrentTargetScore = 0;
            }
            // Levels above 20 and endless mode show the volcano overlay.
            if (GameContents.GameData.CurrentLevel > 20 || GameContents.GameData.CurrentLevel == -1)
            {
                Layers["volcano"].Enable();
            }
            Tint = Color.White;
            // A one-second start countdown; Update turns it into the real clock when it expires.
            Timer = TimeSpan.FromSeconds(1);
            Layers["start"].Enable();
            State = PlayScreenState.Starting;
        }

        public void ShowMenu()
        {
            State = PlayScreenState.Paused;
            // Pauses through the base screen before showing the menu overlay.
            Pause();
            Layers["menu"].Enable();
        }

        public void OnTimeUp()
        {
            if (State == PlayScreenState.Playing)
            {
                State = PlayScreenState.TimeUp;

                if (GameObjectPool.ActiveObjects.Keys.Contains(typeof(Gold)))
                {
                    foreach (var gold in GameObjectPool.ActiveObjects[typeof(Gold)])
                    {
                        // The angle k is in [0, about 6.283) radians. The velocity traces an
                        // ellipse, 1000 wide and 500 tall, so k = 1.571 sends a piece right at
                        // about (1000, 0).
                        float k = Random.Next((int)(2000 * Math.PI)) / 1000f;
                        gold.LinearVelocity = new Vector2(1000 * (float)Math.Sin(k), 500 * (float)Math.Cos(k));
                    }
                }
                if (GameContents.GameData.CurrentScore >= CurrentTargetScore)
                {
                    GameContents.SoundWin1.Play();
                }
                else
                {
                    GameContents.SoundLose1.Play();
                }
                Layers["timeup"].Enable();
            }
        }
    }
}
