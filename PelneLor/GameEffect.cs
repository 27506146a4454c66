/*
 * Wraps one particle effect as a drawable game component. Load reads the asset, initialises it,
 * loads its content and adds this component to the game. After that, the framework's per-frame
 * Update advances the effect by elapsed seconds, and Draw passes it to the manager's shared
 * renderer. Trigger forwards a position to the effect.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury;

namespace PelneLor
{
    public class GameEffect : DrawableGameComponent
    {

        private GameEffectManager manager;
        private ParticleEffect effect;

        public GameEffect(GameEffectManager manager) : base(manager.Game)
        {
            // A draw order of 100 puts effects after components with lower draw orders.
            this.DrawOrder = 100;
            this.manager = manager;
        }

        public void Load(string asset)
        {
            this.effect = this.Game.Content.Load<ProjectMercury.ParticleEffect>(asset);
            effect.Initialise();
            effect.LoadContent(Game.Content);
            this.manager.Game.Components.Add(this);
        }


        public override void Update(GameTime gameTime)
        {
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            effect.Update(elapsedTime);
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            manager.Renderer.RenderEffect(effect);
            base.Draw(gameTime);
        }


        public void Trigger(Vector2 position)
        {
            effect.Trigger(position);
        }


    }
}
