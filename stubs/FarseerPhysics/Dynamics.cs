// Stand-in for Farseer Physics (FarseerPhysics.Dynamics): a small working replacement holding
// only what the game calls. Bodies move by their velocity; static and kinematic bodies, the
// only kinds the game makes, never collide, so contacts are never solved.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics.Contacts;

namespace FarseerPhysics.Dynamics
{
    public enum BodyType
    {
        Static,
        Kinematic,
        Dynamic,
    }

    public delegate void PreSolveDelegate(Contact contact, ref Manifold oldManifold);

    public delegate void PostSolveDelegate(Contact contact, ref ContactImpulse impulse);

    public struct ContactImpulse
    {
    }

    /// <summary>
    /// Holds the contact callbacks; with no colliding bodies they are never called.
    /// </summary>
    public class ContactManager
    {
        public PreSolveDelegate PreSolve;
        public PostSolveDelegate PostSolve;
    }

    public class World
    {
        public Vector2 Gravity;
        public List<Body> BodyList = new List<Body>();
        public ContactManager ContactManager = new ContactManager();

        public World(Vector2 gravity)
        {
            Gravity = gravity;
        }

        public Body CreateBody()
        {
            Body body = new Body();
            BodyList.Add(body);
            return body;
        }

        public void RemoveBody(Body body)
        {
            BodyList.Remove(body);
        }

        /// <summary>
        /// Moves every active, non-static body by its velocity; a dynamic body that does not
        /// ignore gravity first gains gravity for the step.
        /// </summary>
        public void Step(float seconds)
        {
            foreach (Body body in BodyList)
            {
                if (!body.Active || body.BodyType == BodyType.Static)
                    continue;
                if (body.BodyType == BodyType.Dynamic && !body.IgnoreGravity)
                    body.LinearVelocity += Gravity * seconds;
                body.Position += body.LinearVelocity * seconds;
            }
        }

        /// <summary>
        /// No forces are ever applied to these bodies, so there is nothing to clear.
        /// </summary>
        public void ClearForces()
        {
        }
    }

    public class Body
    {
        public object UserData;
        public Vector2 Position;
        public Vector2 LinearVelocity;
        public float Rotation;
        public BodyType BodyType = BodyType.Static;
        public float Mass;
        public bool IgnoreGravity;
        public bool Active = true;
        public List<Fixture> FixtureList = new List<Fixture>();

        public Fixture CreateFixture(Shape shape)
        {
            Fixture fixture = new Fixture(this, shape);
            FixtureList.Add(fixture);
            return fixture;
        }

        public void GetTransform(out Transform transform)
        {
            transform = new Transform(Position, Rotation);
        }
    }

    public class Fixture
    {
        private Body body;
        public Shape Shape;

        internal Fixture(Body body, Shape shape)
        {
            this.body = body;
            Shape = shape;
        }

        public ShapeType ShapeType { get { return Shape.ShapeType; } }

        /// <summary>
        /// Whether a world point lies inside the shape placed at the body's position and rotation.
        /// </summary>
        public bool TestPoint(ref Vector2 point)
        {
            Transform transform;
            body.GetTransform(out transform);
            return Shape.TestLocalPoint(MathUtils.MultiplyTranspose(ref transform, point));
        }
    }
}
