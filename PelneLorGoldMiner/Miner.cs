/*
 * Static character sprite whose walk-cycle frame advances only while the first hook is moving or
 * has caught something. Draw reads Hooks[0], so at least one hook must be added before the first
 * draw. The sign of the hook's vertical velocity decides which way the frame counter steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using PelneLor.Library;

namespace PelneLor.GoldMiner
{
    public class Miner : GameObject
    {
        private byte frame = 0;
        private TimeSpan lastFrameTime = TimeSpan.Zero;
        private Vector2 characterOffset = new Vector2(79, 18);

        public List<Hook> Hooks = new List<Hook>();

        public Miner(GameScreen screen)
            : base(screen)
        {
            CreateBodyFromRect(50, 50);
            Body.BodyType = FarseerPhysics.Dynamics.BodyType.Static;
        }
        public override void Initialize()
        {
            lastFrameTime = TimeSpan.Zero;
            Position = new Vector2(800 / 2, 480 / 2);

            base.Initialize();
        }
        public override void Update()
        {
            base.Update();
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch.Begin();

            var hook = Hooks[0];
            switch (hook.State)
            {
                case HookState.Idle:
                    break;
                case HookState.Moving:
                case HookState.Caught:
                    // The frame interval in milliseconds shrinks with Strength and with the caught
                    // gold's speed modifier. For example, Strength 0 with nothing caught gives 100
                    // ms, and Strength 5 gives 100 / 2 = 50 ms.
                    float frameSwitchTime = 100 / ((1 + 0.2f * GameContents.GameData.Strength) * (Hooks[0].Gold == null ? 1 : Hooks[0].Gold.HookSpeedModifier));
                    if (TotalActualGameTime - lastFrameTime > TimeSpan.FromMilliseconds(frameSwitchTime))
                    {
                        lastFrameTime = TotalActualGameTime;
                        // frame is a byte, so stepping below 0 wraps to 255.
                        if (hook.LinearVelocity.Y < 0) { frame++; } else { frame--; }
                    }
                    break;
            }

            // The modulo keeps any byte value inside the offsets table. The sprite is drawn
            // centred on its source rectangle at Position plus the fixed character offset.
            var offsetRect = GameContents.MinerOffsets[frame % GameContents.MinerOffsets.Count()];
            SpriteBatch.Draw(GameContents.TextureMiner1, Screen.ConvertWorldToScreen(Position + characterOffset), offsetRect, Screen.Tint, 0,
                new Vector2(0.5f * offsetRect.Width, 0.5f * offsetRect.Height), 1, SpriteEffects.None, 0);
            SpriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
