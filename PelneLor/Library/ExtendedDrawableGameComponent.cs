/*
 * Adds pausing and a running clock to a drawable component. Enable and Disable switch Enabled,
 * Visible and the pause flag together, and add the component to or remove it from the game's
 * component list. Pause and Resume only flip the flag. While unpaused, the framework Update
 * records elapsed and total time and then calls the parameterless Update hook that subclasses
 * override.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace PelneLor.Library
{
    public class ExtendedDrawableGameComponent : DrawableGameComponent
    {

        public bool IsPaused;
        public TimeSpan TotalActualGameTime = TimeSpan.Zero;
        public TimeSpan ElapsedActualGameTime = TimeSpan.Zero;


        public ExtendedDrawableGameComponent(Game game) : base(game)
        {

        }


        public bool IsActive
        {
            get { return this.Enabled && this.Visible; }
        }


        public virtual void Enable()
        {
            this.Enabled = true;
            this.Visible = true;
            this.IsPaused = false;
            // Enabling restarts the clock, so TotalActualGameTime counts only unpaused time since
            // the latest Enable.
            this.TotalActualGameTime = TimeSpan.Zero;
            this.ElapsedActualGameTime = TimeSpan.Zero;

            if (!this.Game.Components.Contains(this))
            {
                this.Game.Components.Add(this);
            }

        }

        public virtual void Disable()
        {
            this.Enabled = false;
            this.Visible = false;
            this.IsPaused = true;

            if (this.Game.Components.Contains(this))
            {
                this.Game.Components.Remove(this);
            }

        }

        public virtual void Pause()
        {
            this.IsPaused = true;
        }



        public virtual void Resume()
        {
            this.IsPaused = false;
        }


        public override void Update(GameTime gameTime)
        {
            // Paused frames add nothing to either time and skip the hook, but base.Update still
            // runs.
            if (!this.IsPaused)
            {
                this.ElapsedActualGameTime = gameTime.ElapsedGameTime;
                this.TotalActualGameTime = this.TotalActualGameTime.Add(gameTime.ElapsedGameTime);
                
                this.Update();
            }

            base.Update(gameTime);
        }

        public virtual void Update()
        {
        }

    }
}
