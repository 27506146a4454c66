// Stand-in for the Mercury particle engine (ProjectMercury): a plain stand-in that holds no
// particles and draws nothing. The content build makes each effect asset from XML of this type.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ProjectMercury
{
    public class ParticleEffect
    {
        public void Initialise()
        {
        }

        public void LoadContent(ContentManager content)
        {
        }

        public void Update(float seconds)
        {
        }

        public void Trigger(Vector2 position)
        {
        }
    }
}
