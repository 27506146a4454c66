/*
 * Provides a screen with its own physics world, object pool, named layers, sprite and primitive
 * batches, and a view mapping between world units and pixels. Its Update hook steps the world,
 * with the step capped at a thirtieth of a second. Disable, pause and resume pass to pooled
 * objects and layers before the base component state changes, while enable passes only to pooled
 * objects. Touches are offered to the game objects of world bodies, and Draw can overlay physics
 * outlines and diagnostic text. The accelerometer is started in the constructor and stopped in
 * Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics;

namespace PelneLor.Library
{
    public class GameScreen : ExtendedDrawableGameComponent, IDisposable
    {
        /// <summary>
        /// When set, Draw adds the debug overlay of body outlines, touches and view figures.
        /// </summary>
        public bool DebugEnabled;

        /// <summary>
        /// Overwritten axis by axis on each sensor reading; it stays zero until the first reading
        /// arrives.
        /// </summary>
        public Vector3 AccelerometerReading = new Vector3();

        /// <summary>
        /// The game's physics world
        /// </summary>
        public World World;

        /// <summary>
        /// Backing field for the SpriteBatch property; it stays null until that property is first
        /// read.
        /// </summary>
        private SpriteBatch spriteBatch;

        /// <summary>
        /// A wrapper for the XNA 2D rendering pipeline for rendering
        /// primitive (including shapes like lines, boxes, circles, etc.)
        /// in the game world. This becomes useful when debugging the
        /// physics simulation. For example, it can be used to draw 
        /// line representations of all Farseer Physics objects.
        /// </summary>
        public PrimitiveBatch PrimitiveBatch;

        /// <summary>
        /// A pool of reusable game objects. This is where you create all game objects.
        /// </summary>
        public GameObjectPool GameObjectPool;

        // Contains the game screen's layers
        public Dictionary<string, GameScreenLayer> Layers;

        /// <summary>
        /// Gets the 2D sprite batch object used for drawing. Before
        /// using any methods on the object, be sure to call
        /// SpriteBatch.Begin(). After you're done, be sure to call
        /// SpriteBatch.End().
        /// </summary>
        public SpriteBatch SpriteBatch
        {
            // Created on first access and reused afterwards; Dispose frees it only if it was
            // created.
            get
            {
                if (spriteBatch == null)
                {
                    spriteBatch = new SpriteBatch(Game.GraphicsDevice);
                }
                return spriteBatch;
            }
        }

        /// <summary>
        /// Pixels per world unit. Every conversion and view bound multiplies or divides by it, so
        /// zero would make them infinite or NaN.
        /// </summary>
        protected float WorldToScreenRatio;
        

        /// <summary>
        /// Zero doubles as unset: the ViewCenterInWorld getter then fills in the viewport's pixel
        /// centre, so a view centred exactly on the origin cannot be stored.
        /// </summary>
        private Vector2 viewCenterInWorld = Vector2.Zero;

        private Microsoft.Devices.Sensors.Accelerometer Accelerometer;

        private SpriteFont DefaultFont;

        public Color Tint = Color.White;

        public GameScreen(Game game)
         : base(game)
        {


            this.DebugEnabled = false;

            // Zero gravity, so bodies move only from forces, impulses or velocities given to them.
            this.World = new World(new Vector2(0, 0));
            this.WorldToScreenRatio = 1.0f;
            // The screen steps its world before its objects update, whatever order MonoGame keeps
            // for components of equal UpdateOrder, so objects see this frame's positions.
            this.UpdateOrder = -1;

            // The sensor runs from here until Dispose, including while the screen is disabled or
            // paused.
            Accelerometer = new Microsoft.Devices.Sensors.Accelerometer();
            Accelerometer.Start();

            this.GameObjectPool = new GameObjectPool(this);
            this.Layers = new Dictionary<string, GameScreenLayer>();

            Accelerometer.ReadingChanged += new EventHandler<Microsoft.Devices.Sensors.AccelerometerReadingEventArgs>(AccelerometerReadingChanged);

            // Routes the world's contact callbacks to the virtual PreSolve and PostSolve, which do
            // nothing until a subclass overrides them.
            World.ContactManager.PreSolve = PreSolve;
            World.ContactManager.PostSolve = PostSolve;

        }

        /// <summary>
        /// Edges of the visible world region. World Y grows upward, so Top is the larger Y and
        /// Bottom the smaller.
        /// </summary>
        public float Left { get { return ViewCenterInWorld.X - Game.GraphicsDevice.Viewport.Width / 2 / WorldToScreenRatio; } }
        public float Right { get { return ViewCenterInWorld.X + Game.GraphicsDevice.Viewport.Width / 2 / WorldToScreenRatio; } }
        public float Top { get { return ViewCenterInWorld.Y + Game.GraphicsDevice.Viewport.Height / 2 / WorldToScreenRatio; } }
        public float Bottom { get { return ViewCenterInWorld.Y - Game.GraphicsDevice.Viewport.Height / 2 / WorldToScreenRatio; } }

        /// <summary>
        /// Size of the visible region in world units, for example 800 pixels at a ratio of 2 gives
        /// 400.
        /// </summary>
        public float Width { get { return Game.GraphicsDevice.Viewport.Width / WorldToScreenRatio; } }
        public float Height { get { return Game.GraphicsDevice.Viewport.Height / WorldToScreenRatio; } }

        protected Vector2 ViewCenterInWorld
        {
            get
            {
                if (viewCenterInWorld == Vector2.Zero)
                {
                    // For an 800x480 viewport this gives (400, 240), so at ratio 1 the view spans
                    // world X 0 to 800 and Y 0 to 480.
                    viewCenterInWorld = new Vector2(Game.GraphicsDevice.Viewport.Width / 2, Game.GraphicsDevice.Viewport.Height / 2);

                }
                return viewCenterInWorld;
            }
        }

        /// <summary>
        /// The cast throws if the hosting game is not a MainGame.
        /// </summary>
        public MainGame MainGame { get { return (MainGame)Game; } }
        public ScreenManager ScreenManager { get { return MainGame.ScreenManager; } }


        public override void Enable()
        {

            // Objects are enabled before the screen itself is added back to the game's components.
            this.GameObjectPool.EnableAllActiveObjects();

            foreach (GameScreenLayer layer in Layers.Values)
            {
            }

            base.Enable();
        }
        public override void Disable()
        {

            // Objects and layers are switched off before the screen leaves the game's components.
            this.GameObjectPool.DisableAllActiveObjects();

            foreach (GameScreenLayer layer in Layers.Values)
            {
                layer.Disable();
            }

            base.Disable();
        }

        public override void Pause()
        {
            // Pausing leaves the screen in the component list; only its Update hook stops, which
            // halts world stepping.
            this.GameObjectPool.PauseAllActiveObjects();

            foreach (GameScreenLayer layer in Layers.Values)
            {
                layer.Pause();
            }

            base.Pause();
        }

        public override void Resume()
        {
            this.GameObjectPool.ResumeAllActiveObjects();

            foreach (GameScreenLayer layer in Layers.Values)
            {
                layer.Resume();
            }

            base.Resume();
        }



        protected virtual void PreSolve(FarseerPhysics.Dynamics.Contacts.Contact contact, ref FarseerPhysics.Collision.Manifold oldManifold)
        {
        }

        protected virtual void PostSolve(FarseerPhysics.Dynamics.Contacts.Contact contact, ref FarseerPhysics.Dynamics.ContactImpulse impulse)
        {
        }


        protected override void LoadContent()
        {

            this.PrimitiveBatch = new PrimitiveBatch(GraphicsDevice);

            // The debug overlay draws its text with this font, so the asset must exist even when
            // debugging is off.
            DefaultFont = Game.Content.Load<SpriteFont>("SpriteFont/Default");

            base.LoadContent();
        }


        /// <summary>
        /// Shared by every screen, since it is static.
        /// </summary>
        public static Random Random = new Random();


        public Vector2 ConvertScreenToWorld(Vector2 v)
        {
            return ConvertScreenToWorld(v.X, v.Y);
        }
        public Vector2 ConvertScreenToWorld(float x, float y)
        {
            // Screen Y grows downward and world Y upward, hence the subtraction from Top. With an
            // 800x480 viewport, ratio 1 and the default centre, pixel (100, 80) maps to world
            // (100, 400).
            return new Vector2(Left + x / WorldToScreenRatio, Top - y / WorldToScreenRatio);
        }


        public Vector2 ConvertWorldToScreen(Vector2 worldPoint)
        {
            return ConvertWorldToScreen(worldPoint.X, worldPoint.Y);
        }

        /// <summary>
        /// The offset from the view centre is scaled and added to the viewport's pixel centre, with
        /// Y flipped. At ratio 1 with centre (400, 240) on an 800x480 viewport, world (100, 400)
        /// gives (400 - 300, 240 - 160) = (100, 80).
        /// </summary>
        public Vector2 ConvertWorldToScreen(float x, float y)
        {

            Vector2 screenPoint = new Vector2();

            float width, height;

            width = GraphicsDevice.Viewport.Width;
            height = Game.GraphicsDevice.Viewport.Height;

            screenPoint.X = width / 2 + (x - ViewCenterInWorld.X) * WorldToScreenRatio;
            screenPoint.Y = height / 2 - (y - ViewCenterInWorld.Y) * WorldToScreenRatio;

            return screenPoint;
        }

        public bool TestPoint(Vector2 point)
        {
            // Inclusive on all four edges of the visible region.
            return ((point.X >= Left && point.X <= Left + Width) && (point.Y <= Top && point.Y >= Top - Height));
        }


        /// <summary>
        /// Sealed, so subclasses put per-frame logic in the parameterless Update, which runs only
        /// while unpaused.
        /// </summary>
        public sealed override void Update(GameTime gameTime)
        {

            base.Update(gameTime);
        }

        public override void Update()
        {
            // Converts the elapsed time to seconds and caps it at 1/30 s. A 200 ms frame therefore
            // advances physics only about 33 ms, and the lost time is not made up later.
            this.World.Step(Math.Min((float)this.ElapsedActualGameTime.TotalMilliseconds * 0.001f, 1f / 30f));
            // Forces applied this frame are discarded after the step, so a continuous force has to
            // be applied again every frame.
            this.World.ClearForces();

        }


        /// <summary>
        /// The base screen claims no touches. When a layer returns true, later layers and the
        /// screen are not asked.
        /// </summary>
        public virtual bool UpdateInput(TouchCollection touchCollection)
        {
            return false;
        }


        /// <summary>
        /// Each touch is offered to game objects in world body order. The first active, unpaused
        /// object that accepts it ends the search for that touch, but the remaining touches are
        /// still offered.
        /// </summary>
        public bool UpdateGameObjectInput(TouchCollection touchCollection)
        {
            bool handled = false;

            foreach (TouchLocation location in touchCollection)
            {
                foreach (Body body in this.World.BodyList)
                {
                    // Every body's UserData must be a GameObject; otherwise go is null and the
                    // next line throws.
                    GameObject go = body.UserData as GameObject;
                    if (go.IsActive && !go.IsPaused && go.UpdateInput(location))
                    {
                        handled = true;
                        break;
                    }
                }
            }


            // True if at least one touch was handled.
            return handled;

        }

        public override void Draw(GameTime gameTime)
        {
            if (DebugEnabled)
                DrawDebugView(gameTime);

            base.Draw(gameTime);
        }


        /// <summary>
        /// Draws simple debug information.
        /// </summary>
        /// <param name="gameTime">The timing values for the current
        /// update.</param>
        private void DrawDebugView(GameTime gameTime)
        {



            SpriteBatch.Begin();

            // Iterate the bodies in the Physics World and create
            // shapes that represent them.
            for (int bodyIndex = 0; bodyIndex < this.World.BodyList.Count; bodyIndex++)
            {

                Body body = World.BodyList[bodyIndex];
                FarseerPhysics.Common.Transform xf;

                // Hard cast: a body without GameObject UserData throws here. Bodies of hidden
                // objects are skipped.
                GameObject gameObject = (GameObject)body.UserData;
                if (!gameObject.Visible)
                    continue;

                // Get the physics body position and angle
                body.GetTransform(out xf);

                // Iterate the body's fixtures and create collision
                // shapes that represent the fixtures
                foreach (var fixture in body.FixtureList)
                {

                    // Each fixture gets its own LineList batch. It starts with a cross of two
                    // 10-unit lines at the body's origin, red vertical and blue horizontal.
                    PrimitiveBatch.Begin(PrimitiveType.LineList);
                    PrimitiveBatch.AddVertex(ConvertWorldToScreen(body.Position.X, body.Position.Y - 5), Color.Red);
                    PrimitiveBatch.AddVertex(ConvertWorldToScreen(body.Position.X, body.Position.Y + 5), Color.Red);
                    PrimitiveBatch.AddVertex(ConvertWorldToScreen(body.Position.X - 5, body.Position.Y), Color.Blue);
                    PrimitiveBatch.AddVertex(ConvertWorldToScreen(body.Position.X + 5, body.Position.Y), Color.Blue);

                    switch (fixture.ShapeType)
                    {
                        case ShapeType.Polygon:

                            Vector2[] vertices = ((PolygonShape)fixture.Shape).Vertices.ToArray();

                            for (int index = 0; index < vertices.Count(); index++)
                            {
                                // Each edge goes in as a pair of transformed vertices, and index2
                                // wraps the last vertex back to the first to close the outline; a
                                // triangle gives pairs 0-1, 1-2 and 2-0.
                                int index2 = (index == (vertices.Count() - 1)) ? 0 : index + 1;
                                PrimitiveBatch.AddVertex(ConvertWorldToScreen(FarseerPhysics.Common.MathUtils.Multiply(ref xf, vertices[index])), Color.Red);
                                PrimitiveBatch.AddVertex(ConvertWorldToScreen(FarseerPhysics.Common.MathUtils.Multiply(ref xf, vertices[index2])), Color.Red);
                            }

                            break;
                        case ShapeType.Circle:

                            CircleShape circle = (CircleShape)fixture.Shape;

                            // Only a radius line is added, from the body position to a point
                            // Radius along the body's local Y axis, so its direction follows the
                            // body's rotation.
                            PrimitiveBatch.AddVertex(ConvertWorldToScreen(body.Position), Color.Red);

                            Vector2 radVertex = new Vector2(0, circle.Radius);
                            PrimitiveBatch.AddVertex(ConvertWorldToScreen(FarseerPhysics.Common.MathUtils.Multiply(ref xf, radVertex)), Color.Red);

                            break;

                    }

                    PrimitiveBatch.End();

                }
            }


            TouchCollection tc = TouchPanel.GetState();
            // Touch lines start at y 400 and move down 20 pixels per touch, below the fixed lines
            // at 300 to 380.
            for (int index = 0; index < tc.Count(); index++)
            {
                TouchLocation tl = tc[index];
                SpriteBatch.DrawString(DefaultFont, String.Format("TOUCH {0}: State: {1} Pos: {2}, {3}", tl.Id, tl.State, tl.Position.X, tl.Position.Y), new Vector2(0, 400 + (20 * index)), Color.White);
            }


            SpriteBatch.DrawString(DefaultFont, String.Format("ViewCenterInWorld: {0}, {1}", ViewCenterInWorld.X, ViewCenterInWorld.Y), new Vector2(0, 300), Color.White);
            SpriteBatch.DrawString(DefaultFont, String.Format("GRAVITY: {0}, {1}", (int)World.Gravity.X, (int)World.Gravity.Y), new Vector2(0, 320), Color.White);
            SpriteBatch.DrawString(DefaultFont, String.Format("# of Bodies: {0}", World.BodyList.Count), new Vector2(0, 340), Color.White);
            SpriteBatch.DrawString(DefaultFont, String.Format("Screen: Lft={0}, Top={1}, Rgt={2}, Bot={3}", Left, Top, Right, Bottom), new Vector2(0, 360), Color.White);
            SpriteBatch.DrawString(DefaultFont, String.Format("TitleSafe X={0}, Y={1}, Width={2}, Height={3} ", GraphicsDevice.DisplayMode.TitleSafeArea.X, GraphicsDevice.DisplayMode.TitleSafeArea.Y, GraphicsDevice.DisplayMode.TitleSafeArea.Width, GraphicsDevice.DisplayMode.TitleSafeArea.Height), new Vector2(0, 380), Color.White);

            SpriteBatch.End();
        }

        public void AccelerometerReadingChanged(object sender, Microsoft.Devices.Sensors.AccelerometerReadingEventArgs e)
        {
            // Each axis arrives as a double and is narrowed to float.
            this.AccelerometerReading.X = (float)e.X;
            this.AccelerometerReading.Y = (float)e.Y;
            this.AccelerometerReading.Z = (float)e.Z;
        }

        /// <summary>
        /// An explicit interface implementation, so it can only be called through an IDisposable
        /// reference.
        /// </summary>
        void IDisposable.Dispose()
        {
            // Stops the sensor started at construction and frees the batches.
            Accelerometer.Stop();
            // Detaching the handler stops further readings from being written into this screen.
            Accelerometer.ReadingChanged -= AccelerometerReadingChanged;
            if (spriteBatch != null)
            {
                spriteBatch.Dispose();
            }
            if (PrimitiveBatch != null)
            {
                PrimitiveBatch.Dispose();
            }
        }

    }
}
