// Stand-in for Farseer Physics (FarseerPhysics.Common): a body's placement and the turn of a
// local vertex into world coordinates.
using System;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Common
{
    public struct Transform
    {
        public Vector2 Position;
        public float Cos;
        public float Sin;

        public Transform(Vector2 position, float angle)
        {
            Position = position;
            Cos = (float)Math.Cos(angle);
            Sin = (float)Math.Sin(angle);
        }
    }

    public static class MathUtils
    {
        /// <summary>
        /// Turns a local vertex by the rotation, then moves it by the position.
        /// </summary>
        public static Vector2 Multiply(ref Transform transform, Vector2 vector)
        {
            return transform.Position + new Vector2(transform.Cos * vector.X - transform.Sin * vector.Y,
                                                    transform.Sin * vector.X + transform.Cos * vector.Y);
        }

        /// <summary>
        /// The inverse of Multiply: a world point in the transform's own frame.
        /// </summary>
        internal static Vector2 MultiplyTranspose(ref Transform transform, Vector2 vector)
        {
            Vector2 d = vector - transform.Position;
            return new Vector2(transform.Cos * d.X + transform.Sin * d.Y, -transform.Sin * d.X + transform.Cos * d.Y);
        }
    }
}
