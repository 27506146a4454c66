/*
 * Turns touches on a fixed physics body into button presses. A Pressed touch sets State to Pressed
 * and runs PressedAction, a Released touch sets State to Released and runs ReleasedAction, and any
 * other touch state leaves State unchanged. The inherited hit test reads Body's fixtures, so a
 * body, such as SetSize creates, must exist before touches arrive.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;


namespace PelneLor.Library
{
    public enum GameButtonState
    {
        Initialized,
        Idle,
        Pressed,
        Released,
    }

    public class GameButton : GameObject
    {
        public Action PressedAction;
        public Action ReleasedAction;
        public GameButtonState State;
        public string Text;
        public SpriteFont Font;

        public GameButton(GameScreen screen) : base(screen) { }
        public override void Initialize()
        {
            this.State = GameButtonState.Idle;
            base.Initialize();
        }

        public void SetSize(int width, int height)
        {
            // Replaces any earlier body; the static type, zero mass and ignored gravity keep the
            // button where Position puts it.
            CreateBodyFromRect(width, height);
            this.Body.BodyType = BodyType.Static;
            this.Body.Mass = 0;
            this.Body.IgnoreGravity = true;
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

        public override bool OnTouchChanged(GameObjectTouchArg arg)
        {
            switch (arg.State)
            {
                case GameObjectTouchState.Pressed:
                    this.State = GameButtonState.Pressed;
                    OnPressed(arg);
                    break;
                case GameObjectTouchState.Released:
                    this.State = GameButtonState.Released;
                    OnReleased(arg);
                    break;
            }
            // The same argument still goes to any TouchHandler, but true is returned in every
            // case, so a touch that reaches the button stops propagating even with no handler or
            // action set.
            base.OnTouchChanged(arg);
            return true;
        }

        public virtual void OnPressed(GameObjectTouchArg arg)
        {
            if (PressedAction != null)
            {
                PressedAction();
            }
        }

        public virtual void OnReleased(GameObjectTouchArg arg)
        {
            if (ReleasedAction != null)
            {
                ReleasedAction();
            }
        }
    }
}
