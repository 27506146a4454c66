/*
 * Collects coloured vertices in screen pixels and draws them in one call. End works out how many
 * primitives the vertex count makes for the type chosen in Begin, points a BasicEffect's
 * projection at the device's current viewport, applies its first pass and draws. Each batch needs
 * Begin before AddVertex, and End empties the list whether or not it drew.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PelneLor.Library
{
    /// <summary>
    /// Draws coloured points, given in screen pixels, as lines or triangles. Vertices added
    /// between Begin and End are drawn by End as the primitive type given to Begin.
    /// </summary>
    public class PrimitiveBatch
    {
        private GraphicsDevice device;
        private BasicEffect effect;
        private List<VertexPositionColor> vertices = new List<VertexPositionColor>();
        private PrimitiveType primitiveType;

        public PrimitiveBatch(GraphicsDevice graphicsDevice)
        {
            this.device = graphicsDevice;
            this.effect = new BasicEffect(graphicsDevice);
            // Without this the effect ignores each vertex's own colour.
            this.effect.VertexColorEnabled = true;
        }

        public void Begin(PrimitiveType primitiveType)
        {
            this.primitiveType = primitiveType;
            // Drops vertices left over from a batch that was never ended.
            this.vertices.Clear();
        }

        public void AddVertex(Vector2 screenPosition, Color color)
        {
            this.vertices.Add(new VertexPositionColor(new Vector3(screenPosition, 0), color));
        }

        public void End()
        {
            int primitiveCount;
            // Vertices that do not complete a primitive go undrawn: five vertices make two lines
            // as a LineList, four as a LineStrip, one triangle as a TriangleList and three under
            // the default, which TriangleStrip takes.
            switch (primitiveType)
            {
                case PrimitiveType.LineList:
                    primitiveCount = vertices.Count / 2;
                    break;
                case PrimitiveType.LineStrip:
                    primitiveCount = vertices.Count - 1;
                    break;
                case PrimitiveType.TriangleList:
                    primitiveCount = vertices.Count / 3;
                    break;
                default:
                    primitiveCount = vertices.Count - 2;
                    break;
            }
            // With too few vertices the count is zero or below, such as -1 for an empty LineStrip,
            // so the draw is skipped.
            if (primitiveCount > 0)
            {
                // Pixel (0, 0) is the top-left corner of the viewport, as for SpriteBatch.
                Viewport viewport = device.Viewport;
                effect.Projection = Matrix.CreateOrthographicOffCenter(0, viewport.Width, viewport.Height, 0, 0, 1);
                effect.CurrentTechnique.Passes[0].Apply();
                device.DrawUserPrimitives(primitiveType, vertices.ToArray(), 0, primitiveCount);
            }
            vertices.Clear();
        }

        public void Dispose()
        {
            effect.Dispose();
        }
    }
}
