// Stand-in for the Mercury particle engine's renderers (ProjectMercury.Renderers): a plain
// stand-in that draws nothing.
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectMercury.Renderers
{
    public abstract class Renderer
    {
        public IGraphicsDeviceService GraphicsDeviceService;

        public virtual void LoadContent(ContentManager content)
        {
        }

        public abstract void RenderEffect(ParticleEffect effect);
    }

    public class SpriteBatchRenderer : Renderer
    {
        public override void RenderEffect(ParticleEffect effect)
        {
        }
    }
}
