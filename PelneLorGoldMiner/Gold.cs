/*
 * Gold is one collectible or hazard on the play screen, and its behaviour depends on its GoldType.
 * Initialize resets a pooled object to a textureless Gold1, so nothing is drawn until SetType
 * swaps in a body, texture, sound, base score and hook speed factor for the chosen type. Update
 * runs the per-type effects each tick, bounces the animal between screen edges and detonates the
 * timed mine. Draw adds animation, pulsing and shaking. When the item is caught, ApplyAward turns
 * the type into a stat gain through ApplyItem or into points through ApplyScore, which scales by
 * difficulty and adds to CurrentScore.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using FarseerPhysics.Dynamics;
using System.Threading;
using PelneLor.Library;

namespace PelneLor.GoldMiner
{
    public class Gold : GameObject
    {
        public GoldType Type;
        /// <summary>
        /// Base points set by SetType. ApplyAward may scale them by player stats before ApplyScore
        /// applies the difficulty factor.
        /// </summary>
        int score;
        /// <summary>
        /// Accumulates elapsed milliseconds in Update and is zeroed again by Initialize.
        /// </summary>
        double frame = 0;
        protected Texture2D Texture; // world texture
        protected SoundEffect SoundEffect;
        /// <summary>
        /// Set per type in SetType, from 2 for light items such as bags and books down to 0.2 for
        /// Rock3.
        /// </summary>
        public float HookSpeedModifier;

        public Gold(PelneLor.Library.GameScreen screen)
            : base(screen)
        {
        }

        /// <summary>
        /// Restores a neutral state for reuse, including DrawOrder 10. SetType lowers DrawOrder by
        /// one for the animal, and without this reset a reused animal would keep sinking a step
        /// each time.
        /// </summary>
        public override void Initialize()
        {
            this.Type = GoldType.Gold1;
            frame = 0;
            DrawOrder = 10;
            Texture = null;
            SoundEffect = null;
            base.Initialize();
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch.Begin();
            // The gold held by the first hook is skipped here. The public overload below lets it
            // be drawn inside a batch some other caller has already begun.
            if (((PlayScreen)Screen).Hooks[0].Gold != this)
            {
                Draw(SpriteBatch);
            }
            SpriteBatch.End();
            base.Draw(gameTime);
        }

        /// <summary>
        /// Draws into an already begun batch. p is a copy of Position, so the shake offsets below
        /// change only where the sprite appears, never the body.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            if (Texture != null)
            {
                PlayScreen playScreen = (PlayScreen)Screen;
                Vector2 p = Position;
                switch (Type)
                {
                    case GoldType.Animal1:
                        // The frame index is elapsed milliseconds divided by horizontal speed,
                        // modulo 4. At speed 80 the frame advances every 80 ms through the four
                        // Animal1Offsets rectangles. The sprite is mirrored while moving right.
                        spriteBatch.Draw(Texture, Screen.ConvertWorldToScreen(p), GameContents.Animal1Offsets[(int)(this.TotalActualGameTime.TotalMilliseconds / Math.Abs(LinearVelocity.X)) % 4], Screen.Tint, Body.Rotation, LocalCenter, 1.0f, LinearVelocity.X < 0 ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0.0f);
                        break;
                    case GoldType.Bag1:
                        // The scale pulses once a second. At 0 ms it is 0.96 + 500/5000 = 1.06, at
                        // 500 ms it is 0.96, and near 999 ms it is back to about 1.06.
                        spriteBatch.Draw(Texture, Screen.ConvertWorldToScreen(p), null, Screen.Tint, Body.Rotation, LocalCenter, 0.96f + Math.Abs(TotalActualGameTime.Milliseconds - 500f) / 5000.0f, SpriteEffects.None, 0.0f);
                        break;
                    case GoldType.Mine2:
                        // Draw order 11 puts this mine above other gold, which uses 10, or 9 for
                        // the animal.
                        this.DrawOrder = 11;
                        if (playScreen.State == PlayScreenState.Playing || playScreen.State == PlayScreenState.Paused)
                        {
                            // The countdown is Timer minus 30, truncated. Timer 35.7 shows 5 and
                            // reaches 0 at 30, the value below which Update detonates the mine.
                            string text = string.Format("{0}", (int)(playScreen.Timer.TotalSeconds - 30));
                            // The text sits 16 units below the sprite's lower edge. Its scale
                            // shrinks from 1.5 at 0 ms toward 1.0 by 500 ms, then holds at 1.0 for
                            // the rest of each second.
                            Utility.DrawTextureString(SpriteBatch, GameContents.TextureTimeFont2, GameContents.TimeFont2Offsets, text, Screen.ConvertWorldToScreen(Position + new Vector2(0, 0.5f * Height + 16)), TextureStringAlignment.Center, 0.001f * (TotalActualGameTime.Milliseconds < 500 ? 1500 - TotalActualGameTime.Milliseconds : 1000), 0.0f, 0.0f, Tint, SpriteEffects.None, 0.0f);

                            // The shake grows as Timer nears 30. Next(0,6) yields 0 to 5, so the
                            // offset is -2 to 3. Next(0,4) gives -1 to 2, and Next(0,2) gives only
                            // 0 or 1.
                            if (playScreen.Timer.TotalSeconds <= 32)
                            {
                                p.X += 3 - GameObject.Random.Next(0, 6);
                                p.Y += 3 - GameObject.Random.Next(0, 6);
                            }
                            else if (playScreen.Timer.TotalSeconds <= 34)
                            {
                                p.X += 2 - GameObject.Random.Next(0, 4);
                                p.Y += 2 - GameObject.Random.Next(0, 4);
                            }
                            else if (playScreen.Timer.TotalSeconds <= 36)
                            {
                                p.X += 1 - GameObject.Random.Next(0, 2);
                                p.Y += 1 - GameObject.Random.Next(0, 2);
                            }
                        }
                        spriteBatch.Draw(Texture, Screen.ConvertWorldToScreen(p), null, Screen.Tint, Body.Rotation, LocalCenter, 0.96f + Math.Abs(TotalActualGameTime.Milliseconds - 500f) / 5000.0f, SpriteEffects.None, 0.0f);
                        break;
                    default:
                        // Other types shake only on real levels while playing, and never while
                        // held by the first hook.
                        if (GameContents.GameData.CurrentLevel > 0 && playScreen.State == PlayScreenState.Playing && playScreen.Hooks[0].Gold != this)
                        {
                            // The same three shake steps apply as for the mine, keyed to Timer at
                            // or below 3, 6 and 9 seconds.
                            if (playScreen.Timer.TotalSeconds <= 3)
                            {
                                p.X += 3 - GameObject.Random.Next(0, 6);
                                p.Y += 3 - GameObject.Random.Next(0, 6);
                            }
                            else if (playScreen.Timer.TotalSeconds <= 6)
                            {
                                p.X += 2 - GameObject.Random.Next(0, 4);
                                p.Y += 2 - GameObject.Random.Next(0, 4);
                            }
                            else if (playScreen.Timer.TotalSeconds <= 9)
                            {
                                p.X += 1 - GameObject.Random.Next(0, 2);
                                p.Y += 1 - GameObject.Random.Next(0, 2);
                            }
                        }
                        spriteBatch.Draw(Texture, Screen.ConvertWorldToScreen(p), null, Screen.Tint, Body.Rotation, LocalCenter, 1.0f, SpriteEffects.None, 0.0f);
                        break;
                }

            }
        }

        public override void Update()
        {
            PlayScreen playScreen = (PlayScreen)Screen;
            switch (Type)
            {
                case GoldType.Gold1:
                    // Next(0,99) returns 0 to 98, so each update has a 1 in 99 chance to sparkle.
                    // The offset places the effect on the sprite.
                    if (GameObject.Random.Next(0, 99) == 0) GameContents.GameEffects["star1"].Trigger(Screen.ConvertWorldToScreen(Position + new Vector2(9, 4)));
                    break;
                case GoldType.Gold2:
                    if (GameObject.Random.Next(0, 99) == 0) GameContents.GameEffects["star2"].Trigger(Screen.ConvertWorldToScreen(Position + new Vector2(13, 8)));
                    break;
                case GoldType.Gold3:
                    if (GameObject.Random.Next(0, 99) == 0) GameContents.GameEffects["star3"].Trigger(Screen.ConvertWorldToScreen(Position + new Vector2(31, 3)));
                    break;
                case GoldType.Animal1:
                    // The velocity is reversed only when still heading outward, so an animal past
                    // x 0 or 800 turns once instead of flipping every tick while it is outside.
                    if (this.Position.X < 0f && this.LinearVelocity.X < 0)
                        this.LinearVelocity = new Vector2(-LinearVelocity.X, LinearVelocity.Y);
                    else if (this.Position.X > 800f && this.LinearVelocity.X > 0)
                        this.LinearVelocity = new Vector2(-LinearVelocity.X, LinearVelocity.Y);
                    break;
                case GoldType.Mine1:
                    // Mine1 emits a spark effect on every update.
                    GameContents.GameEffects["spark1"].Trigger(Screen.ConvertWorldToScreen(Position + new Vector2(-7, 22)));
                    break;
                case GoldType.Mine2:
                    // Detonation happens on the first playing tick with Timer under 30, matching
                    // the countdown in Draw reaching 0.
                    if (playScreen.State == PlayScreenState.Playing && playScreen.Timer.TotalSeconds < 30)
                    {
                        GameContents.GameEffects["mine1"].Trigger(Screen.ConvertWorldToScreen(Position));
                        GameContents.SoundBomb1.Play();
                        // Every active Gold within 100 units is removed, including this mine at
                        // distance 0. The list is materialized first so recycling cannot alter the
                        // sequence while it is being walked.
                        var breakTargets = Screen.GameObjectPool.ActiveObjects[typeof(Gold)].Where(x => Vector2.Distance(x.Position, Position) < 100).ToArray();
                        foreach (var o in breakTargets)
                        {
                            Screen.GameObjectPool.Recycle(o);
                        }
                        Screen.GameObjectPool.Recycle(this);
                    }
                    break;
            }
            this.frame += this.ElapsedActualGameTime.TotalMilliseconds;
            base.Update();
        }

        public void SetType(GoldType type)
        {
            this.Type = type;

            // Each type gets a body sized to its own texture, so any body from a previous type is
            // removed from the world before a new one is made.
            if (Body != null)
            {
                this.Screen.World.RemoveBody(this.Body);
                this.Body = null;
            }

            switch (this.Type)
            {
                case GoldType.Animal1:
                    // A relative decrement, which relies on Initialize having set DrawOrder back
                    // to 10.
                    DrawOrder -= 1;
                    HookSpeedModifier = 1f;
                    score = 20;
                    Texture = GameContents.TextureAnimal1Animation;
                    break;
                case GoldType.Bag1:
                    HookSpeedModifier = 2f;
                    score = 0;
                    Texture = GameContents.TextureBag1;
                    break;
                case GoldType.Bomb1:
                    HookSpeedModifier = 2f;
                    score = 0;
                    Texture = GameContents.TextureBomb1;
                    break;
                case GoldType.Book1:
                    HookSpeedModifier = 2f;
                    score = 0;
                    Texture = GameContents.TextureBook1;
                    break;
                case GoldType.Diamond1:
                    HookSpeedModifier = 2f;
                    score = 600;
                    Texture = GameContents.TextureDiamond1;
                    break;
                case GoldType.Flower1:
                    HookSpeedModifier = 2f;
                    score = 0;
                    Texture = GameContents.TextureFlower1;
                    break;
                case GoldType.Food1:
                    HookSpeedModifier = 2f;
                    score = 0;
                    Texture = GameContents.TextureFood1;
                    break;
                case GoldType.Gold1:
                    HookSpeedModifier = 2f;
                    score = 100;
                    this.SoundEffect = GameContents.SoundGold1;
                    Texture = GameContents.TextureGold1[0];
                    break;
                case GoldType.Gold2:
                    HookSpeedModifier = 0.7f;
                    score = 200;
                    this.SoundEffect = GameContents.SoundGold1;
                    Texture = GameContents.TextureGold2;
                    break;
                case GoldType.Gold3:
                    HookSpeedModifier = 0.3f;
                    score = 500;
                    this.SoundEffect = GameContents.SoundGold2;
                    Texture = GameContents.TextureGold3;
                    break;
                case GoldType.Mine1:
                    HookSpeedModifier = 1f;
                    score = 0;
                    Texture = GameContents.TextureMine1;
                    break;
                case GoldType.Mine2:
                    HookSpeedModifier = 1f;
                    score = 0;
                    Texture = GameContents.TextureMine2;
                    break;
                case GoldType.Rock1:
                    HookSpeedModifier = 1.5f;
                    score = 10;
                    this.SoundEffect = GameContents.SoundRock1;
                    Texture = GameContents.TextureRock1;
                    break;
                case GoldType.Rock2:
                    HookSpeedModifier = 0.6f;
                    score = 20;
                    this.SoundEffect = GameContents.SoundRock1;
                    Texture = GameContents.TextureRock2;
                    break;
                case GoldType.Rock3:
                    HookSpeedModifier = 0.2f;
                    score = 40;
                    this.SoundEffect = GameContents.SoundRock1;
                    Texture = GameContents.TextureRock3;
                    break;
                case GoldType.Special1:
                    HookSpeedModifier = 0.5f;
                    score = 50;
                    Texture = GameContents.TextureSpecial1;
                    break;
                case GoldType.Trash1:
                    HookSpeedModifier = 1f;
                    score = 10;
                    Texture = GameContents.TextureTrash1;
                    break;
                default:
                    // Any GoldType not listed here aborts SetType before a body is created.
                    throw new NotSupportedException();
            }

            if (Texture != null)
            {
                // The animal texture is a sprite sheet, so its body uses the first frame rectangle
                // instead of the whole sheet.
                if (this.Type == GoldType.Animal1)
                {
                    base.CreateBodyFromRect(GameContents.Animal1Offsets[0].Width, GameContents.Animal1Offsets[0].Height);
                }
                else
                {
                    base.CreateBodyFromRect(Texture.Width, Texture.Height);
                }
                Body.BodyType = BodyType.Kinematic;
                if (this.Type == GoldType.Animal1)
                {
                    // Starts the animal walking right at 80. Update later bounces it between the
                    // screen edges.
                    this.LinearVelocity = new Vector2(80, 0);
                }
            }
        }

        /// <summary>
        /// Items raise a stat and show its name, while valuables award points. Knowledge scales
        /// rocks, diamonds and the special item, and Luck shapes the bag roll. Mines give nothing.
        /// </summary>
        public void ApplyAward()
        {
            switch (this.Type)
            {
                case GoldType.Bomb1:
                    GameContents.GameData.Bomb += 1;
                    ApplyItem("Bomb");
                    break;
                case GoldType.Book1:
                    GameContents.GameData.Knowledge += 1;
                    ApplyItem("Book of Geo");
                    break;
                case GoldType.Rock1:
                case GoldType.Rock2:
                case GoldType.Rock3:
                    // Each Knowledge point adds twice the base. Rock2 with Knowledge 1 gives 20 ×
                    // 3 = 60.
                    ApplyScore(score * (1 + 2 * GameContents.GameData.Knowledge));
                    break;
                case GoldType.Diamond1:
                    // Each Knowledge point adds 20 percent. A diamond with Knowledge 2 gives 600 ×
                    // 1.4 = 840.
                    ApplyScore((int)(score * (1 + 0.2f * GameContents.GameData.Knowledge)));
                    break;
                case GoldType.Bag1:
                    // The roll is 0 to 49 + 10 × Luck, clamped to 50, then times 10. With Luck 0
                    // the bag gives 0 to 490. With Luck 5 the roll is 0 to 99, so about half the
                    // bags give the 500 cap.
                    ApplyScore(10 * (int)MathHelper.Clamp(GameObject.Random.Next(50 + 10 * GameContents.GameData.Luck), 0, 50));
                    break;
                case GoldType.Flower1:
                    GameContents.GameData.Luck += 1;
                    ApplyItem("Luck");
                    break;
                case GoldType.Food1:
                    GameContents.GameData.Strength += 1;
                    ApplyItem("Strength");
                    break;
                case GoldType.Special1:
                    // Each Knowledge point adds ten times the base. Knowledge 1 gives 50 × 11 =
                    // 550.
                    ApplyScore((int)(score * (1 + 10 * GameContents.GameData.Knowledge)));
                    break;
                case GoldType.Mine1:
                case GoldType.Mine2:
                    break;
                default:
                    ApplyScore(this.score);
                    break;
            }
        }

        /// <summary>
        /// Plays a sound, fires the item effect and spawns a floating ScoreText showing the item
        /// name at this position.
        /// </summary>
        void ApplyItem(string itemText)
        {
            GameContents.SoundGold1.Play();
            GameContents.GameEffects["score4"].Trigger(Screen.ConvertWorldToScreen(Position));
            var text = Screen.GameObjectPool.Get<ScoreText>();
            text.Text = itemText;
            text.Position = Position;
        }
        /// <summary>
        /// The sound and effect tier is chosen from the unscaled score, so an award reduced by
        /// difficulty keeps its original tier.
        /// </summary>
        void ApplyScore(int score)
        {
            string effectKey = string.Empty;
            // A score of 0 matches no tier, so it plays no sound and leaves effectKey empty.
            if (score >= 500)
            {
                GameContents.SoundGold2.Play();
                effectKey = "score3";
            }
            else if (score >= 100)
            {
                GameContents.SoundDiamond1.Play();
                effectKey = "score2";

            }
            else if (score > 0)
            {
                GameContents.SoundGold1.Play();
                effectKey = "score1";
            }

            int finalScore;
            switch (GameContents.GameData.Difficulty)
            {
                case Difficulty.Easy:
                    // Easy gives 10 percent more and harder levels less, truncated: 100 on Expert
                    // gives 75.
                    finalScore = (int)(score * 1.1);
                    break;
                case Difficulty.Normal:
                    finalScore = score;
                    break;
                case Difficulty.Hard:
                    finalScore = (int)(score * .9);
                    break;
                case Difficulty.Expert:
                    finalScore = (int)(score * .75);
                    break;
                default:
                    finalScore = score;
                    break;
            }

            // Zero awards skip the effect but still spawn a "0" text and add nothing to the score.
            if (effectKey != string.Empty)
            {
                GameContents.GameEffects[effectKey].Trigger(Screen.ConvertWorldToScreen(Position));
            }
            var text = Screen.GameObjectPool.Get<ScoreText>();
            text.Text = finalScore.ToString();
            text.Position = Position;
            GameContents.GameData.CurrentScore += finalScore;
        }
    }
}
