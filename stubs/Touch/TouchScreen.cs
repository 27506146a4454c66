// Stand-in for the phone's touch screen: MonoGame's desktop build never feeds TouchPanel, so this
// component turns the left mouse button into one touch at the mouse's window position, handing
// it to MonoGame's internal TouchPanel.AddEvent. A press must last at least one frame.
using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Stubs.Touch
{
    public class TouchScreen : GameComponent
    {
        private const int TouchId = 1;

        private static readonly MethodInfo addEvent = typeof(TouchPanel).GetMethod("AddEvent",
            BindingFlags.NonPublic | BindingFlags.Static, null,
            new Type[] { typeof(int), typeof(TouchLocationState), typeof(Vector2) }, null);

        private bool wasPressed;

        public TouchScreen(Game game) : base(game)
        {
        }

        public override void Update(GameTime gameTime)
        {
            MouseState mouse = Mouse.GetState();
            bool isPressed = mouse.LeftButton == ButtonState.Pressed;
            if (isPressed || wasPressed)
            {
                TouchLocationState state = !isPressed ? TouchLocationState.Released
                    : wasPressed ? TouchLocationState.Moved : TouchLocationState.Pressed;
                addEvent.Invoke(null, new object[] { TouchId, state, new Vector2(mouse.X, mouse.Y) });
            }
            wasPressed = isPressed;
            base.Update(gameTime);
        }
    }
}
