// Stand-in for Farseer Physics (FarseerPhysics.Collision and its Shapes): the box and circle
// shapes that the game's bodies and debug view use, and the manifold its contact callback names.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Collision
{
    public struct Manifold
    {
    }
}

namespace FarseerPhysics.Collision.Shapes
{
    public enum ShapeType
    {
        Circle,
        Polygon,
    }

    public abstract class Shape
    {
        public abstract ShapeType ShapeType { get; }

        /// <summary>
        /// Whether a point in the body's own frame lies inside the shape.
        /// </summary>
        internal abstract bool TestLocalPoint(Vector2 point);
    }

    /// <summary>
    /// A convex polygon whose vertices run counter-clockwise.
    /// </summary>
    public class PolygonShape : Shape
    {
        public List<Vector2> Vertices = new List<Vector2>();

        public override ShapeType ShapeType { get { return ShapeType.Polygon; } }

        public void SetAsBox(float halfWidth, float halfHeight)
        {
            Vertices.Clear();
            Vertices.Add(new Vector2(-halfWidth, -halfHeight));
            Vertices.Add(new Vector2(halfWidth, -halfHeight));
            Vertices.Add(new Vector2(halfWidth, halfHeight));
            Vertices.Add(new Vector2(-halfWidth, halfHeight));
        }

        internal override bool TestLocalPoint(Vector2 point)
        {
            for (int i = 0; i < Vertices.Count; i++)
            {
                Vector2 a = Vertices[i];
                Vector2 edge = Vertices[(i + 1) % Vertices.Count] - a;
                Vector2 toPoint = point - a;
                // The point is outside once it lies to the right of any edge.
                if (edge.X * toPoint.Y - edge.Y * toPoint.X < 0)
                    return false;
            }
            return true;
        }
    }

    public class CircleShape : Shape
    {
        public float Radius;

        public override ShapeType ShapeType { get { return ShapeType.Circle; } }

        internal override bool TestLocalPoint(Vector2 point)
        {
            return point.LengthSquared() <= Radius * Radius;
        }
    }
}
