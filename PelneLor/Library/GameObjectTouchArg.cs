/*
 * Declares the data that GameObject.UpdateInput passes to touch handlers, and the nine anchor
 * points used when drawing texture strings.
 */
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using Microsoft.Devices.Sensors;

namespace PelneLor.Library
{
    public delegate void GameObjectTouchHandler(GameObjectTouchArg args);

    public enum GameObjectTouchState
    {
        Default,
        Pressed,
        Moving,
        Released,
        Canceled,
    }

    /// <summary>
    /// StartX and StartY hold the screen position where the touch was pressed, while Position is in
    /// world coordinates.
    /// </summary>
    public struct GameObjectTouchArg
    {
        public GameObjectTouchState State;
        public int Id;
        public float StartX;
        public float StartY;
        public Vector2 Position;
        public GameObject GameObject;
    }

    public enum TextureStringAlignment
    {
        TopLeft = 0,
        TopCenter = 1,
        TopRight = 2,
        CenterLeft = 3,
        Center = 4,
        CenterRight = 5,
        BottomLeft = 6,
        BottomCenter = 7,
        BottomRight = 8,
    }
}
