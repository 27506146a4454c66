/*
 * Ties a drawable game component to a Farseer physics body created in its screen's World:
 * position, velocity, enabling and hit tests all go through that body, and the body's UserData
 * points back at the object. UpdateInput takes touch input one TouchLocation at a time and tests
 * it against the body's fixtures. It keeps the start point of each touch in trackedLocations and
 * reports Pressed, Moving, Released or Canceled through OnTouchChanged to an optional
 * TouchHandler. Destroy only raises a flag; the next Update disables the object and removes its
 * body from the World.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework.Input.Touch;
using FarseerPhysics.Collision.Shapes;

namespace PelneLor.Library
{
    public class GameObject : ExtendedDrawableGameComponent, IDisposable
    {
        /// <summary>
        /// Maps a touch Id to the screen position where that touch was pressed on this object; only
        /// Ids present here produce Moving, Released or Canceled reports.
        /// </summary>
        private Dictionary<int, Vector2> trackedLocations;

        public static Random Random = new Random(DateTime.Now.Minute);
        public GameObjectTouchHandler TouchHandler;

        public bool IsDestroyed;
        public Func<GameTime, bool> AutoDestroyOnGameTime;
        public Func<bool> AutoDestroy;

        public float Height { get { return height; } }
        public float Width { get { return width; } }

        private int height;
        private int width;

        public Body Body
        {
            get { return body; }
            set
            {
                body = value;
                if (body != null)
                {
                    // Lets code that reaches this body through the World find the owning
                    // GameObject.
                    body.UserData = this;
                }
            }
        }



        /// <summary>
        /// Reads and writes go straight to Body, so a body must exist first, as CreateBodyFromRect
        /// or the two-argument constructor provides.
        /// </summary>
        public Vector2 Position
        {
            get 
            {
                return Body.Position;
            }
            set
            {
                Body.Position = value;
            }
        }

        public Vector2 LinearVelocity
        {
            get
            {
                return Body.LinearVelocity;
            }
            set
            {
                Body.LinearVelocity = value;
            }
        }

        private Body body;

        public GameScreen Screen;

        public GameObject(GameScreen screen) : this(screen, null){}

        public Vector2 LocalCenter = Vector2.Zero;

        public Color Tint = Color.White;
        public SpriteBatch SpriteBatch{get{return Screen.SpriteBatch;}}
        public World World { get { return Screen.World; } }

        public GameObject(GameScreen screen, Body body) : base(screen.Game)
        {
            this.Screen = screen;
            this.Body = body;
            trackedLocations = new Dictionary<int, Vector2>();
        }

        public override void Initialize()
        {
            ElapsedActualGameTime = TimeSpan.Zero;
            TotalActualGameTime = TimeSpan.Zero;
            base.Initialize();
        }

        public override void Enable()
        {
            // Activating the body puts it back into the physics simulation; an object without a
            // body is still enabled as a component.
            if (Body != null)
            {
                Body.Active = true;
            }
            base.Enable();
        }

        public override void Disable()
        {
            if (Body != null)
            {
                Body.Active = false;
            }
            base.Disable();
        }

        /// <summary>
        /// Only marks the object; its body is taken out of the World later, in Update.
        /// </summary>
        public void Destroy()
        {
            this.Enabled = true;
            IsDestroyed = true;
        }

         //High cost = used sparsely
        public bool TestPoint(Vector2 position)
        {
            foreach (FarseerPhysics.Dynamics.Fixture fixture in this.body.FixtureList)
            {
                if (fixture.TestPoint(ref position))
                {
                    return true;
                }
            }
            return false;
        }

        public void CreateBodyFromRect(int width, int height)
        {
            if (this.Body != null)
            {
                this.World.RemoveBody(this.Body);
            }

            // The box is centered on the body origin, so half extents are passed: width 100 and
            // height 40 give half extents 50 and 20 and a LocalCenter of (50, 20).
            this.Body = this.World.CreateBody();
            FarseerPhysics.Collision.Shapes.PolygonShape shape = new PolygonShape();
            shape.SetAsBox(width / 2, height / 2);
            LocalCenter = new Vector2(width / 2, height / 2);
            this.body.CreateFixture(shape);
            this.width = width;
            this.height = height;
        }

        public sealed override void Update(GameTime gameTime)
        {
            // A destroyed object is taken out of the simulation before the base update runs.
            if (IsDestroyed)
            {
                Disable();
                World.RemoveBody(this.Body);
            }
            base.Update(gameTime);
        }

        //yield update, return true indicating "I already handled the touch, you should stop propagrate tiohs touch event to your subordinator"
        public virtual bool UpdateInput(TouchLocation touchLocation)
        {
            // Hidden, disabled or paused objects report nothing and let the touch pass on to
            // others.
            if (!Enabled || !Visible || IsPaused) return false;
            int id = touchLocation.Id;
            GameObjectTouchArg arg = new GameObjectTouchArg();
            arg.Id = id;
            arg.State = GameObjectTouchState.Canceled;
            bool isTouchingThis = false;
            bool handled = false;
            foreach (Fixture fixture in Body.FixtureList)
            {
                // The touch is converted to world coordinates before each fixture test, and a hit
                // on any fixture counts as touching the object.
                Vector2 pos = Screen.ConvertScreenToWorld(touchLocation.Position);
                if(fixture.TestPoint(ref pos))
                {
                    isTouchingThis = true;
                }
            }
            if(isTouchingThis)
            {
                switch(touchLocation.State)
                {
                    case TouchLocationState.Moved:
                        // A move counts only if the same touch was pressed on this object, so a
                        // finger sliding in from outside produces no Moving report.
                        if(!trackedLocations.Keys.Contains(id))break;
                        arg.State = GameObjectTouchState.Moving;
                        arg.StartX = trackedLocations[id].X;
                        arg.StartY = trackedLocations[id].Y;
                        arg.Position = Screen.ConvertScreenToWorld(touchLocation.Position.X, touchLocation.Position.Y);
                        handled = OnTouchChanged(arg);
                        break;
                    case TouchLocationState.Pressed:
                        arg.State = GameObjectTouchState.Pressed;
                        // StartX and StartY keep the raw screen position, while Position is
                        // converted to world space.
                        trackedLocations.Add(id, touchLocation.Position);
                        arg.StartX = trackedLocations[id].X;
                        arg.StartY = trackedLocations[id].Y;
                        arg.Position = Screen.ConvertScreenToWorld(touchLocation.Position.X, touchLocation.Position.Y);
                        handled = OnTouchChanged(arg);
                        break;
                    // Any other state, such as Released, ends the touch: a Released report is sent
                    // and the Id stops being tracked.
                    default:
                        if(!trackedLocations.Keys.Contains(id))break;
                        arg.State = GameObjectTouchState.Released;
                        arg.StartX = trackedLocations[id].X;
                        arg.StartY = trackedLocations[id].Y;
                        arg.Position = Screen.ConvertScreenToWorld(touchLocation.Position.X, touchLocation.Position.Y);
                        handled = OnTouchChanged(arg);
                        trackedLocations.Remove(id);
                        break;
                }
            }
            else
            {
                // A touch that began here but is now outside still reports Moving while dragged;
                // when it ends off the object it reports Canceled with no start coordinates, and
                // tracking stops.
                if (this.trackedLocations.Keys.Contains(touchLocation.Id))
                {
                    switch (touchLocation.State)
                    {
                        case TouchLocationState.Moved:
                            {
                                if (!trackedLocations.Keys.Contains(id)) break;
                                arg.State = GameObjectTouchState.Moving;
                                arg.StartX = trackedLocations[id].X;
                                arg.StartY = trackedLocations[id].Y;
                                arg.Position = Screen.ConvertScreenToWorld(touchLocation.Position.X, touchLocation.Position.Y);
                                handled = OnTouchChanged(arg);
                                break;
                            }
                        default:
                            {
                                arg.State = GameObjectTouchState.Canceled;
                                arg.Position = Screen.ConvertScreenToWorld(touchLocation.Position.X, touchLocation.Position.Y);
                                handled = OnTouchChanged(arg);
                                this.trackedLocations.Remove(touchLocation.Id);
                                break;
                            }
                    }
                }
            }
            // False when no report was made or the handler did not claim the touch.
            return handled;
    }

        /// <summary>
        /// Returns true only when a TouchHandler is set and has been invoked; overrides such as
        /// GameButton's may claim the touch anyway.
        /// </summary>
        public virtual bool OnTouchChanged(GameObjectTouchArg arg)
        {
            if (TouchHandler != null)
            {
                TouchHandler.Invoke(arg);
                return true;
            }
            return false;
        }

        void IDisposable.Dispose()
        {
        }

    }

}
