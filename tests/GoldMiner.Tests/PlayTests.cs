/*
 * Each test starts a level through the shared fixture, which installs fresh GameData and steps
 * past the countdown, then places items from the level's object pool and steps frames until a
 * condition holds or a frame limit runs out. Because every test in the collection shares one
 * running game, a test that turns the full game on restores trial mode in a finally block. Tests
 * that aim the claw first recycle the level's own Gold, so only the items they place lie in its
 * path. Private fields are read through the fixture's reflection helper.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using PelneLor.GoldMiner;
using PelneLor.Library;
using Xunit;

namespace GoldMiner.Tests
{
    /// <summary>
    /// The play screen: the claw, the bomb, time up, the pause menu, endless and volcano levels,
    /// and the TNT. World points have y up; touches are screen pixels.
    /// </summary>
    [Collection("game")]
    public class PlayTests
    {
        private readonly GameFixture game;

        /// <summary>
        /// xUnit hands in the one game shared by the whole collection, so screens, saves and
        /// GameData carry over from test to test.
        /// </summary>
        public PlayTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// Runs the level's clock out with the given score and waits for the overlay to slide in.
        /// </summary>
        private PlayScreenTimeUpLayer TimeUp(PlayScreen play, int score)
        {
            // The score is set before the clock runs out, because it decides which mode the
            // overlay opens in.
            GameContents.GameData.CurrentScore = score;
            // Fifty milliseconds is less than two 33 ms frames, so time-up arrives well inside the
            // ten frames allowed.
            play.Timer = TimeSpan.FromMilliseconds(50);
            Assert.True(game.FramesUntil(() => play.State == PlayScreenState.TimeUp, 10));
            GameScreenLayer layer = play.Layers["timeup"];
            Assert.True(layer.IsActive);
            // The overlay has finished sliding in once its private offset reaches 0.
            Assert.True(game.FramesUntil(() => (int)game.Field(layer, "baseOffSet") == 0, 60));
            game.Frame();
            return (PlayScreenTimeUpLayer)layer;
        }

        [Fact]
        public void Play_ClawCatchesTheItemInItsPath_ScoreRisesByItsValue_BombDestroysTheHeldItem()
        {
            PlayScreen play = game.StartLevel(1);
            // Clears the generated Gold so that the claw can only meet the piece placed next.
            play.GameObjectPool.RecycleType(typeof(Gold));
            Gold gold = game.Place(play, GoldType.Gold2, 400, 200);

            Hook hook = game.Launch(play, 400, 200);
            // At 33 ms a frame, 90 frames give the claw about three seconds to reach the piece.
            Assert.True(game.FramesUntil(() => hook.State == HookState.Caught, 90));
            Assert.Same(gold, hook.Gold);
            Assert.True(game.FramesUntil(() => hook.State == HookState.Idle, 150));
            // The level began with fresh GameData, so 200 is the Gold2 piece's value alone.
            Assert.Equal(200, GameContents.GameData.CurrentScore);
            Assert.False(gold.IsActive);

            Gold rock = game.Place(play, GoldType.Rock3, 400, 200);
            GameContents.GameData.Bomb = 1;
            game.Launch(play, 400, 200);
            Assert.True(game.FramesUntil(() => hook.State == HookState.Caught, 90));
            // A tap on the play field while the claw holds something spends the one bomb given
            // above.
            game.Tap(400, 240);
            Assert.Equal(0, GameContents.GameData.Bomb);
            Assert.True(game.FramesUntil(() => hook.State == HookState.Idle, 150));
            Assert.False(rock.IsActive);
            // The destroyed rock adds nothing, so the score stays at the 200 from the first catch.
            Assert.Equal(200, GameContents.GameData.CurrentScore);
        }

        [Fact]
        public void TimeUp_PassedLevelShowsYouWinAndNextLevelSaves()
        {
            PlayScreenTimeUpLayer layer = TimeUp(game.StartLevel(1), 700);
            Assert.Equal(PlayScreenTimeUpLayerMode.RegularPass, layer.Mode);
            Assert.Equal("YOU WIN", game.Field(layer, "title"));

            // In every time-up test, the tap at (550, 330) is what moves the game on from the
            // overlay.
            game.Tap(550, 330);
            Assert.IsType<LevelStartScreen>(game.Screens.ActiveScreen);
            // Reads the save back from the fixture's temporary folder: the level has advanced and
            // the score is kept.
            GameData saved = (GameData)game.Game.LoadGameData<GameData>();
            Assert.Equal(2, saved.CurrentLevel);
            Assert.Equal(700, saved.CurrentScore);
        }

        [Fact]
        public void TimeUp_FailedLevelShowsYouLoseAndRetries()
        {
            // A score of 100 is too low to pass level 1; the retry sends play to the story screen
            // with the score reset.
            PlayScreenTimeUpLayer layer = TimeUp(game.StartLevel(1), 100);
            Assert.Equal(PlayScreenTimeUpLayerMode.RegularFail, layer.Mode);
            Assert.Equal("YOU LOSE", game.Field(layer, "title"));

            game.Tap(550, 330);
            Assert.IsType<StoryScreen>(game.Screens.ActiveScreen);
            Assert.Equal(0, GameContents.GameData.CurrentScore);
        }

        [Fact]
        public void TimeUp_TrialEndsAtLevelThreeWithTheBuyPrompt()
        {
            PlayScreenTimeUpLayer layer = null;
            // Trial mode is on, so passing level 3 ends the trial; the purchase prompt is written
            // to the console, which is captured here.
            string output = game.Console(() => layer = TimeUp(game.StartLevel(3), 5000));
            Assert.Equal(PlayScreenTimeUpLayerMode.TrialEnd, layer.Mode);
            Assert.Contains("Buy Full Game", output);

            output = game.Console(() => game.Tap(550, 330));
            Assert.Contains("marketplace", output);
            Assert.IsType<TitleScreen>(game.Screens.ActiveScreen);
        }

        [Fact]
        public void TimeUp_FullGameLevelThirtyOnHardUnlocksAndSavesEndlessAndExpert()
        {
            // The try/finally puts trial mode back even when an assertion fails, since later tests
            // expect it.
            game.SetTrial(false);
            try
            {
                PlayScreenTimeUpLayer layer = TimeUp(game.StartLevel(30, Difficulty.Hard), 30000);
                Assert.Equal(PlayScreenTimeUpLayerMode.RegularEnd, layer.Mode);
                GameData saved = (GameData)game.Game.LoadGameData<GameData>();
                Assert.True(saved.EndlessModeEnabled);
                Assert.True(saved.ExpertModeEnabled);
                // A saved level of -1 is the value the endless test below starts from.
                Assert.Equal(-1, saved.CurrentLevel);

                game.Tap(550, 330);
                Assert.IsType<LevelStartScreen>(game.Screens.ActiveScreen);
                Assert.Equal(Difficulty.Endless, GameContents.GameData.Difficulty);
            }
            finally
            {
                game.SetTrial(true);
            }
        }

        [Fact]
        public void Pause_TakesTouchesBeforeThePlayField_ResumeMenuAndRetry()
        {
            PlayScreen play = game.StartLevel(1);
            Hook hook = play.Hooks[0];
            // The tap at the top-left opens the pause menu; the claw staying Idle shows the touch
            // never reached the play field.
            game.Tap(50, 40);
            Assert.Equal(PlayScreenState.Paused, play.State);
            Assert.True(play.Layers["menu"].IsActive);
            Assert.Equal(HookState.Idle, hook.State);

            // The RESUME touch closes the menu without launching the claw; only the next tap
            // launches it.
            game.Tap(400, 230);
            Assert.Equal(PlayScreenState.Playing, play.State);
            Assert.False(play.Layers["menu"].IsActive);
            Assert.False(play.IsPaused);
            Assert.Equal(HookState.Idle, hook.State);
            game.Tap(400, 240);
            Assert.Equal(HookState.Moving, hook.State);

            game.Tap(50, 40);
            // From the pause menu, (400, 310) quits to the title screen and (400, 390) below
            // retries via the story screen.
            game.Tap(400, 310);
            Assert.IsType<TitleScreen>(game.Screens.ActiveScreen);
            Assert.Equal(PlayScreenState.Closed, play.State);

            play = game.StartLevel(1);
            game.Tap(50, 40);
            game.Tap(400, 390);
            Assert.IsType<StoryScreen>(game.Screens.ActiveScreen);

            // The lava layer, active after the menu, does not pass RESUME's touch on to the claw.
            play = game.StartLevel(21);
            game.Tap(50, 40);
            game.Tap(400, 230);
            Assert.Equal(PlayScreenState.Playing, play.State);
            Assert.Equal(HookState.Idle, play.Hooks[0].State);
        }

        [Fact]
        public void Endless_ItemsRideTheLava_CatchingABombEndsTheRunWithTheAmountEarned()
        {
            // Level -1 is endless play, which runs on the volcano layer.
            PlayScreen play = game.StartLevel(-1);
            Assert.True(play.Layers["volcano"].IsActive);
            // 75 frames, about 2.5 seconds, are enough for at least two pieces to appear, all in
            // the lava band at y 0 to 64.
            game.Frames(75);
            Gold[] spawned = play.GameObjectPool.ActiveObjects[typeof(Gold)].Cast<Gold>().ToArray();
            Assert.True(spawned.Length >= 2);
            Assert.All(spawned, gold => Assert.InRange(gold.Position.Y, 0, 64));
            float x = spawned[0].Position.X;
            game.Frame();
            Assert.True(spawned[0].Position.X > x);

            // A piece caught in the lava near the right edge is held there, not recycled.
            play.GameObjectPool.RecycleType(typeof(Gold));
            // The claw is aimed along the lava band and left to run until it is within 15 units of
            // the right edge at 800.
            Hook hook = game.Launch(play, 800, 20);
            Assert.True(game.FramesUntil(() => hook.Position.X > 785, 150));
            Gold held = game.Place(play, GoldType.Gold2, hook.Position.X, hook.Position.Y);
            Assert.True(game.FramesUntil(() => hook.State == HookState.Idle || !held.IsActive, 300));
            Assert.Equal(HookState.Idle, hook.State);

            // Catching the Mine1 piece ends the run, and the overlay reports the 300 set here.
            GameContents.GameData.CurrentScore = 300;
            game.Place(play, GoldType.Mine1, 400, 200);
            game.Launch(play, 400, 200);
            Assert.True(game.FramesUntil(() => play.State == PlayScreenState.TimeUp, 90));
            PlayScreenTimeUpLayer layer = (PlayScreenTimeUpLayer)play.Layers["timeup"];
            Assert.Equal(PlayScreenTimeUpLayerMode.EndlessEnd, layer.Mode);
            Assert.Equal("GAME OVER", game.Field(layer, "title"));
            Assert.Equal("You earned $300", game.Field(layer, "description"));
        }

        [Fact]
        public void Volcano_LavaCarriesItemsInItsBand_SmokeRises()
        {
            PlayScreen play = game.StartLevel(21);
            Gold[] golds = play.GameObjectPool.ActiveObjects[typeof(Gold)].Cast<Gold>().ToArray();
            // The band below y 64 is lava; Animal1 pieces are left out of the ground set, whose
            // positions must stay fixed.
            Gold[] onLava = golds.Where(gold => gold.Position.Y < 64).ToArray();
            Gold[] onGround = golds.Except(onLava).Where(gold => gold.Type != GoldType.Animal1).ToArray();
            Assert.NotEmpty(onLava);
            float[] lavaX = onLava.Select(gold => gold.Position.X).ToArray();
            Vector2[] groundPositions = onGround.Select(gold => gold.Position).ToArray();
            game.Frames(3);
            // A drop of more than 700 is accepted as a piece carried past the right edge and
            // brought back on the left.
            Assert.All(onLava.Select((gold, i) => gold.Position.X - lavaX[i]), moved => Assert.True(moved > 0 || moved < -700));
            Assert.Equal(groundPositions, onGround.Select(gold => gold.Position));

            GameScreenLayer volcano = play.Layers["volcano"];
            Assert.True(game.FramesUntil(() => volcano.GameObjectPool.ActiveObjects.ContainsKey(typeof(Smoke)), 150));
            GameObject smoke = volcano.GameObjectPool.ActiveObjects[typeof(Smoke)][0];
            float y = smoke.Position.Y;
            game.Frames(3);
            // World y points up, so a rising puff has a growing Y.
            Assert.True(smoke.Position.Y > y);
        }

        [Fact]
        public void Tnt_ExplodesWithThirtySecondsLeft_RemovingItemsWithin100()
        {
            PlayScreen play = game.StartLevel(5);
            play.GameObjectPool.RecycleType(typeof(Gold));
            Gold tnt = game.Place(play, GoldType.Mine2, 200, 200);
            // The near piece is 60 units from the TNT; the far one is about 412 units away, (400,
            // 100) as a vector.
            Gold near = game.Place(play, GoldType.Gold1, 260, 200);
            Gold far = game.Place(play, GoldType.Gold1, 600, 300);

            // After two 33 ms frames about 30.03 s remain and the TNT waits; three more take the
            // clock to about 29.94 s, past the 30 s mark.
            play.Timer = TimeSpan.FromSeconds(30.1);
            game.Frames(2);
            Assert.True(tnt.IsActive);
            game.Frames(3);
            Assert.False(tnt.IsActive);
            Assert.False(near.IsActive);
            Assert.True(far.IsActive);
        }
    }
}
