/*
 * Drives the miner's claw through a cycle of states. While Idle it swings on an arc at
 * InitialLength from the Miner. StartMove launches it outward along the current angle, and it
 * returns to Idle once it is back within InitialLength of the Miner. While moving outward it tests
 * active Gold items and passes a hit to Catch, which sets the reel-in velocity and may switch to
 * Caught. ThrowBomb launches a Bomb that, once past the hook, destroys the carried item and sends
 * the hook back at double speed. Miner must be set before the first Update, and Draw tiles the
 * rope from the hook back to the Miner.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using PelneLor.Library;
using PelneLor.GoldMiner;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace PelneLor.GoldMiner
{
    public class Hook : GameObject
    {
        /// <summary>
        /// Radius of the idle swing, and the distance from the Miner at which a returning hook
        /// counts as reeled in.
        /// </summary>
        public const float InitialLength = 50;
        /// <summary>
        /// Not read anywhere; the reel-in length is set by the screen bounds check and by hitting
        /// an item.
        /// </summary>
        public const float MaxLength = 500;
        
        private Vector2 hookImageCenter = new Vector2(21f, 26f);

        private PrimitiveBatch primitiveBatch;
        public Miner Miner;

        public HookState State;

        public Bomb Bomb;

        /// <summary>
        /// Swing direction in radians, fed to Sin for X and Cos for Y. PI gives an offset of (0,
        /// -InitialLength) from the Miner, and Idle keeps the angle between PI/2 + 0.1 and 3PI/2 -
        /// 0.1.
        /// </summary>
        public double angle;
        /// <summary>
        /// Signed base change in angle per Idle update; its sign flips at each end of the swing.
        /// </summary>
        public double step;

        public Gold Gold;

        private Vector2 previousVelocity;

        /// <summary>
        /// Looping rope sounds: the first plays while the hook moves outward (negative Y velocity),
        /// the second while it moves back.
        /// </summary>
        private SoundEffectInstance movingSound1;
        private SoundEffectInstance movingSound2;

        public Hook(GameScreen screen)
            : base(screen)
        {
            DrawOrder = 9;

            CreateBodyFromRect(GameContents.TextureHook1.Width, GameContents.TextureHook1.Height);
            // Kinematic, so the body moves by the velocity this class sets and is not pushed by
            // forces or collisions.
            Body.BodyType = FarseerPhysics.Dynamics.BodyType.Kinematic;
        }

        public override void Initialize()
        {
            Gold = null;

            // New looping instances are created on every Initialize, so each reuse of the hook
            // gets its own pair.
            movingSound1 = GameContents.SoundRope1.CreateInstance();
            movingSound1.IsLooped = true;
            movingSound2 = GameContents.SoundRope2.CreateInstance();
            movingSound2.IsLooped = true;

            State = HookState.Idle;

            LinearVelocity = Vector2.Zero;
            // Starts at PI/2, below the swing minimum, so the first Idle update clamps it to the
            // minimum and reverses step.
            angle = Math.PI / 2;

            step = 0.07f;

            base.Initialize();
        }

        protected override void LoadContent()
        {
            primitiveBatch = new PrimitiveBatch(GraphicsDevice);

            base.LoadContent();
        }

        public void StartMove()
        {
            LinearVelocity = InitialVelocity;
            State = HookState.Moving;
        }

        /// <summary>
        /// Only instances that are actually playing get paused, so Resume restarts exactly those
        /// and leaves stopped loops silent.
        /// </summary>
        public override void Pause()
        {
            if (movingSound1.State == SoundState.Playing)
            {
                movingSound1.Pause();
            }
            if (movingSound2.State == SoundState.Playing)
            {
                movingSound2.Pause();
            }

            base.Pause();
        }

        public override void Resume()
        {
            if (movingSound1.State == SoundState.Paused)
            {
                movingSound1.Resume();
            }
            if (movingSound2.State == SoundState.Paused)
            {
                movingSound2.Resume();
            }            
            
            base.Resume();
        }

        public override void Update()
        {
            // Every state positions the hook relative to Miner, so Miner must be set before the
            // first update.
            if (Miner == null)
            {
                throw new ArgumentException("Miner is null");
            }

            if (State != HookState.Idle)
            {
                // A rope sound starts only when it is stopped and the direction matches, so a loop
                // that is already playing is not restarted every frame.
                if (LinearVelocity.Y > 0f && movingSound2.State == SoundState.Stopped)
                {
                    if (Gold == null)
                    {
                        movingSound2.Pitch = 0f;
                    }
                    else
                    {
                        // Pitch follows the carried item's speed modifier. A modifier of 0.5 gives
                        // (0.5 - 1) / 2 = -0.25, and the result is clamped to -1..1.
                        movingSound2.Pitch = MathHelper.Clamp((Gold.HookSpeedModifier - 1f)/2f, -1f, 1f);
                    }
                    movingSound1.Stop();
                    movingSound2.Play();
                }
                else if (LinearVelocity.Y < 0f && movingSound1.State == SoundState.Stopped)
                {
                    movingSound1.Play();
                    movingSound2.Stop();
                }
            }
            else {
                // In Idle both loops are silenced.
                if (movingSound1.State != SoundState.Stopped)
                {
                    movingSound1.Stop();
                }
                if (movingSound2.State != SoundState.Stopped)
                {
                    movingSound2.Stop();
                }
            }


            // Measured before the switch, from the position left by the previous update. Moving
            // and Caught compare it with InitialLength to detect the return.
            float distance = Vector2.Distance(Position, Miner.Position);
            switch (State)
            {
                case HookState.Idle:
                    // Position uses the angle from the previous update; the clamping and stepping
                    // below take effect on the next frame.
                    Position = Miner.Position + new Vector2((float)(InitialLength * Math.Sin(this.angle)), (float)(InitialLength * Math.Cos(this.angle)));

                    const double requiredMinimumAngle = Math.PI / 2 + 0.1;
                    const double requiredMaximumAngle = 3 * Math.PI / 2 - 0.1;

                    // At either limit the angle is pinned to that limit, step is negated and a
                    // tick sound plays.
                    if (angle < requiredMinimumAngle)
                    {
                        step *= -1.0;
                        angle = requiredMinimumAngle;
                        GameContents.SoundRope3.Play(0.6f, 0.0f, 0.0f);
                    }
                    if (angle > requiredMaximumAngle)
                    {
                        step *= -1.0;
                        angle = requiredMaximumAngle;
                        GameContents.SoundRope3.Play(0.6f, 0.0f, 0.0f);
                    }
                    // The step is scaled by 1.75 - |angle - PI|, so the swing is fastest at the
                    // arc's center. At PI the change is 1.75 * 0.07 = 0.1225 rad; near a limit it
                    // is about 0.279 * 0.07 = 0.0195 rad.
                    angle += step * (1.75 - Math.Abs(angle - Math.PI));
                break;

                case HookState.Moving:
                    // The catch test and the bounds check run only while the hook moves outward,
                    // and only when the pool holds a Gold entry.
                    if (LinearVelocity.Y < 0
                        && Screen.GameObjectPool.ActiveObjects.Keys.Contains(typeof(Gold))) 
                    {
                        Vector2 pos = Position;    
                        // A hit is the first active Gold whose first fixture contains the hook
                        // point or whose center is within 20 units. pos is a local copy because
                        // TestPoint takes it by ref.
                        var g = (Gold)Screen.GameObjectPool.ActiveObjects[typeof(Gold)].Where(
                            o => o.Body.FixtureList[0].TestPoint(ref pos) || Vector2.Distance(pos, o.Position) < 20f).FirstOrDefault();
                        if (g != null)
                        {
                            Catch(g);
                        }
                        else if (Position.X < 0 || Position.X > 800 || Position.Y < 0)
                        {
                            // Leaving X 0..800 or going below Y 0 reverses the velocity, so the
                            // empty hook reels back.
                            LinearVelocity *= -1;
                        }
                    }
                    // Once within InitialLength of the Miner the hook is back; Idle then snaps it
                    // onto the swing arc.
                    if (distance < InitialLength)
                    {
                        State = HookState.Idle;
                    }

                    // With Strength above zero, an effect fires on each outward update at a point
                    // half a rope tile behind the hook along the angle.
                    if (GameContents.GameData.Strength > 0 && LinearVelocity.Y < 0)
                    {
                        var o = 0.5f * GameContents.TextureRope1.Height;
                        GameContents.GameEffects["hook1"].Trigger(Screen.ConvertWorldToScreen(Position - new Vector2(o * (float)Math.Sin(angle), o * (float)Math.Cos(angle))));
                    }                    

                    break;

                case HookState.Caught:
                    // The item hangs ahead of the hook along the angle, its center half its height
                    // minus 10 units away, turned to match the hook.
                    float length = 0.5f * Gold.Height - 10.0f;
                    Gold.Position = new Vector2((Position.X + (float)Math.Sin(angle) * length), (Position.Y + (float)Math.Cos(angle) * length));
                    Gold.Body.Rotation = (float)(angle - Math.PI);


                    // On return the item pays out and goes back to the pool before the hook
                    // becomes Idle, so Gold is cleared in the same update.
                    if (distance < InitialLength)
                    {
                        Gold.ApplyAward();
                        Screen.GameObjectPool.Recycle(Gold);

                        Gold = null;

                        State = HookState.Idle;
                    }
                    break;
                case HookState.ThrowBomb:
                    // Waits until the bomb's Y drops below the hook's, which means it has passed
                    // the hook in the outward direction, since outward motion lowers Y.
                    if (Bomb.Position.Y < Position.Y)
                    {
                        Screen.GameObjectPool.Recycle(Bomb);
                        Bomb = null;

                        Screen.GameObjectPool.Recycle(Gold);
                        Gold = null;

                        GameContents.SoundBomb1.Play();
                        GameContents.GameEffects["bomb1"].Trigger(Screen.ConvertWorldToScreen(Position));

                        // Reels back at twice InitialVelocity in the inward direction; for
                        // example, with BaseVelocity 150 the speed becomes 300.
                        LinearVelocity = -2 * InitialVelocity;

                        State = HookState.Moving;
                    }
                    break;
            }

            base.Update();
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch.Begin();

            double theta = angle;

            float ropeWidth = GameContents.TextureRope1.Width;
            float ropeHeight = GameContents.TextureRope1.Height;

            // One rope tile length split along the angle; the rope is built by stepping back by
            // this vector.
            float xDiff = (float)Math.Sin(theta) * ropeHeight;
            float yDiff = (float)Math.Cos(theta) * ropeHeight;

            // The rope runs from 0.2 of a tile behind the Miner to 0.8 of a tile behind the hook.
            // The first tile's center sits half a tile further back.
            Vector2 minerHoldPoint = Miner.Position - new Vector2(xDiff, yDiff) * 0.2f;
            Vector2 position = Position - new Vector2(xDiff, yDiff) * 0.8f;
            Vector2 originPoint = new Vector2(0.5f * ropeWidth, 0.5f * ropeHeight);
            Vector2 ropePosition = position - new Vector2(0.5f * xDiff, 0.5f * yDiff);

            float distanceDrawn = 0f;
            float distanceToDraw = Vector2.Distance(position, minerHoldPoint);
            distanceToDraw -= 10.0f; // Offset by 10 to hide seam.

            Rectangle sourceRectangle = new Rectangle(0, 0, (int)ropeWidth, (int)ropeHeight);
            int i = 0;
            // Each pass draws one tile rotated to the angle and moves one tile toward the Miner,
            // until the measured span is covered.
            while (distanceDrawn < distanceToDraw)
            {
                i++;
                // The last tile's source height is cut to the remaining distance. For example, a
                // 30-unit remainder with a 40-unit tile draws only the first 30 rows of the
                // texture.
                if (ropeHeight > (distanceToDraw - distanceDrawn))
                {
                    sourceRectangle.Height = (int)(distanceToDraw - distanceDrawn);
                }
                SpriteBatch.Draw(GameContents.TextureRope1, Screen.ConvertWorldToScreen(ropePosition), sourceRectangle, Screen.Tint, (float)theta, originPoint, 1f, SpriteEffects.None, 0.0f);

                ropePosition.X = ropePosition.X - xDiff;
                ropePosition.Y = ropePosition.Y - yDiff;

                distanceDrawn += ropeHeight;
            }

            // The hook sprite is drawn as two 24-pixel halves: the right half first, then the
            // carried item, then the left half, so the item is layered between them.
            SpriteBatch.Draw(GameContents.TextureHook1, Screen.ConvertWorldToScreen(Position), new Rectangle(24, 0, 24, 52), Screen.Tint, (float)(theta - Math.PI), new Vector2(0.0f, GameContents.TextureHook1.Height * 0.5f), 1f, SpriteEffects.None, 0.0f);
            if (Gold != null)
            {
                Gold.Draw(SpriteBatch);
            }
            SpriteBatch.Draw(GameContents.TextureHook1, Screen.ConvertWorldToScreen(Position), new Rectangle(0, 0, 24, 52), Screen.Tint, (float)(theta - Math.PI), new Vector2(GameContents.TextureHook1.Width * 0.5f, GameContents.TextureHook1.Height * 0.5f), 1f, SpriteEffects.None, 0.0f);

            SpriteBatch.End();
            base.Draw(gameTime);
        }

        public void Catch(Gold g)
        {
            Gold = g;
            State = HookState.Caught;

            // A mine blast consumes the mine, recycles every active Gold whose center is within
            // 100 units of it, and leaves the hook empty and Moving.
            if (g.Type == GoldType.Mine1 || g.Type == GoldType.Mine2)
            {
                GameContents.SoundBomb1.Play();
                GameContents.GameEffects["mine1"].Trigger(Screen.ConvertWorldToScreen(Position));                
                Screen.GameObjectPool.Recycle(g);
                var gold = Screen.GameObjectPool.ActiveObjects[typeof(Gold)].Where(x => Vector2.Distance(x.Position, g.Position) < 100);

                // ToArray takes a snapshot of the matches first, so recycling does not alter the
                // sequence being enumerated.
                foreach (var o in gold.ToArray())
                {
                    Screen.GameObjectPool.Recycle(o);
                }

                // Level -1 ends the round through the play screen's time-up handler, so Screen
                // must be a PlayScreen here.
                if (GameContents.GameData.CurrentLevel == -1)
                {
                    ((PlayScreen)Screen).OnTimeUp();
                }
                                
                Gold = null;

                State = HookState.Moving;
            }
            else if (g.Type == GoldType.Animal1)
            {
                GameContents.SoundAnimal1.Play();
            }
            else
            {
                GameContents.SoundCatch1.Play(0.5f, 0.0f, 0.0f);
            }

            // For every item type, mines included, outward velocity is turned inward and then
            // scaled by the item's HookSpeedModifier.
            if (LinearVelocity.Y < 0)
            {
                LinearVelocity *= -1;
            }

            LinearVelocity *= g.HookSpeedModifier;
        }

        public float BaseVelocity
        {
            // Grows by 20% per Strength point: Strength 2 gives 150 * 1.4 = 210.
            get { return 150f * (1f + GameContents.GameData.Strength * 0.2f); }
        }

        private Vector2 InitialVelocity
        {
            // BaseVelocity along the current angle, the same direction as the Idle offset, so a
            // launch follows the rope's line.
            get { return new Vector2((float)Math.Sin(angle) * this.BaseVelocity, (float)Math.Cos(angle) * this.BaseVelocity); }
        }

        public void ThrowBomb()
        {
            Bomb = Screen.GameObjectPool.Get<Bomb>();
            Bomb.Position = Miner.Position;
            // The bomb leaves the Miner at four times the launch velocity, while the hook stops
            // and waits in ThrowBomb.
            Bomb.LinearVelocity = InitialVelocity * 4;

            previousVelocity = LinearVelocity;
            LinearVelocity = Vector2.Zero;

            State = HookState.ThrowBomb;
        }
    }
}
