using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input.Touch;
using PelneLor.GoldMiner;
using PelneLor.Library;
using Xunit;

namespace GoldMiner.Tests
{
    [CollectionDefinition("game", DisableParallelization = true)]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }

    /// <summary>
    /// The game itself, with its Update and Draw open to the tests so that frames can be stepped
    /// with a chosen GameTime instead of the wall clock.
    /// </summary>
    public class TestGame : GoldMinerGame
    {
        public void Step(GameTime gameTime)
        {
            Update(gameTime);
            Draw(gameTime);
        }
    }

    /// <summary>
    /// One game for all tests: started once, its content loaded once by its own loading screen.
    /// Saves go to a temporary folder. Touches reach the game through MonoGame's TouchPanel, which
    /// MainGame.Update reads and routes.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public const int FrameMilliseconds = 33;

        public readonly TestGame Game;
        public readonly Type FirstScreenType;
        public readonly string DataHome;

        private static readonly MethodInfo addTouchEvent = typeof(TouchPanel).GetMethod("AddEvent",
            BindingFlags.NonPublic | BindingFlags.Static, null,
            new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2) }, null);

        // What the platform's run loop does each pass: run the graphics work that other threads,
        // such as the loading screen's, queued for this one.
        private static readonly MethodInfo runQueuedGraphicsWork = typeof(Game).Assembly
            .GetType("Microsoft.Xna.Framework.Threading").GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Static);

        private TimeSpan total = TimeSpan.Zero;

        public GameFixture()
        {
            DataHome = Path.Combine(Path.GetTempPath(), "goldminer-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataHome);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataHome);

            Game = new TestGame();
            Game.RunOneFrame();
            FirstScreenType = Game.ScreenManager.ActiveScreen.GetType();
            Stopwatch clock = Stopwatch.StartNew();
            while (!(Game.ScreenManager.ActiveScreen is TitleScreen) && clock.Elapsed < TimeSpan.FromSeconds(60))
            {
                Frame();
                Thread.Sleep(1);
            }
        }

        public ScreenManager Screens { get { return Game.ScreenManager; } }

        public T Screen<T>(string id) where T : GameScreen
        {
            return (T)Game.ScreenManager[id];
        }

        public void Frame(int milliseconds = FrameMilliseconds)
        {
            TimeSpan elapsed = TimeSpan.FromMilliseconds(milliseconds);
            total += elapsed;
            runQueuedGraphicsWork.Invoke(null, null);
            Game.Step(new GameTime(total, elapsed));
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Frame();
        }

        /// <summary>
        /// Steps frames until the condition holds, at most the given number of frames.
        /// </summary>
        public bool FramesUntil(Func<bool> condition, int maxFrames = 600)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
                Frame();
            return condition();
        }

        /// <summary>
        /// A finger pressed at a screen pixel for one frame, then lifted.
        /// </summary>
        public void Tap(float x, float y)
        {
            addTouchEvent.Invoke(null, new object[] { 1, TouchLocationState.Pressed, new Vector2(x, y) });
            Frame();
            addTouchEvent.Invoke(null, new object[] { 1, TouchLocationState.Released, new Vector2(x, y) });
            Frame();
        }

        public void Go(string id)
        {
            Game.ScreenManager.SetActiveScreen(id);
            Frame();
        }

        /// <summary>
        /// The full game instead of the trial, as the store would report it, for one test.
        /// </summary>
        public void SetTrial(bool isTrial)
        {
            Guide.IsTrialMode = isTrial;
            GameContents.IsTrialMode = Guide.IsTrialMode;
        }

        /// <summary>
        /// Starts a level the way the level card does, and steps through the GO countdown.
        /// </summary>
        public PlayScreen StartLevel(int level, Difficulty difficulty = Difficulty.Normal)
        {
            GameContents.GameData = new GameData { CurrentLevel = level, Difficulty = difficulty };
            Game.ScreenManager.SetActiveScreen("play");
            PlayScreen play = Screen<PlayScreen>("play");
            play.StartCurrentLevel();
            FramesUntil(() => play.State == PlayScreenState.Playing);
            return play;
        }

        public Gold Place(PlayScreen play, GoldType type, float x, float y)
        {
            Gold gold = play.GameObjectPool.Get<Gold>();
            gold.SetType(type);
            gold.Position = new Vector2(x, y);
            return gold;
        }

        /// <summary>
        /// Stops the claw's swing pointing at a world point, then taps the play field to launch it.
        /// </summary>
        public Hook Launch(PlayScreen play, float x, float y)
        {
            Hook hook = play.Hooks[0];
            Vector2 direction = new Vector2(x, y) - hook.Miner.Position;
            // The swing runs from a little past PI / 2 to a little short of 3 PI / 2.
            hook.angle = Math.Atan2(direction.X, direction.Y);
            if (hook.angle < 0)
                hook.angle += 2 * Math.PI;
            hook.step = 0;
            Frame();
            Tap(400, 240);
            return hook;
        }

        public string Console(Action action)
        {
            StringWriter output = new StringWriter();
            TextWriter original = System.Console.Out;
            System.Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                System.Console.SetOut(original);
            }
            return output.ToString();
        }

        public object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        public void Dispose()
        {
            SetTrial(true);
            Game.Dispose();
            Directory.Delete(DataHome, true);
        }
    }
}
