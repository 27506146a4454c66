/*
 * These tests check the game's core rules through one shared GameFixture: prize values, the claw,
 * the object pool, screen switching, save slots and texture-string drawing. Score checks measure
 * the change in the static GameContents.GameData.CurrentScore rather than its total, so points
 * left over from earlier tests don't matter. Tests that set Knowledge, Luck or Difficulty on that
 * shared data do so right before the award they check. Drawing is checked by rendering into a
 * small off-screen target and reading single pixels back.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PelneLor.GoldMiner;
using PelneLor.Library;
using Xunit;

namespace GoldMiner.Tests
{
    /// <summary>
    /// The rules that the jobs rest on: scoring, the claw, the object pool, screen switching,
    /// saves and the texture font.
    /// </summary>
    [Collection("game")]
    public class RuleTests
    {
        /// <summary>
        /// xUnit injects this fixture through the constructor and shares it across the "game"
        /// collection, and tests in one collection never run in parallel, so the static game state
        /// is never touched by two tests at once.
        /// </summary>
        private readonly GameFixture game;

        public RuleTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// Notes the score, places a prize of the given type at (400, 200), applies its award and
        /// returns the difference, so 0 means the prize paid no money.
        /// </summary>
        private int Award(PlayScreen play, GoldType type)
        {
            int before = GameContents.GameData.CurrentScore;
            game.Place(play, type, 400, 200).ApplyAward();
            return GameContents.GameData.CurrentScore - before;
        }

        [Fact]
        public void Gold_ScoreGrowsWithKnowledgeAndFallsWithDifficulty()
        {
            PlayScreen play = game.StartLevel(1);
            // At the starting stats, Gold2 pays 200 and Animal1 pays 20.
            Assert.Equal(200, Award(play, GoldType.Gold2));
            Assert.Equal(20, Award(play, GoldType.Animal1));

            GameContents.GameData.Knowledge = 2;
            // With Knowledge at 2, Rock3 pays 200.
            Assert.Equal(200, Award(play, GoldType.Rock3));
            GameContents.GameData.Knowledge = 1;
            Assert.Equal(720, Award(play, GoldType.Diamond1));
            Assert.Equal(550, Award(play, GoldType.Special1));
            // At Knowledge 1, Gold1 pays 100, which gives the base for the difficulty cases below.
            Assert.Equal(100, Award(play, GoldType.Gold1));

            GameContents.GameData.Difficulty = Difficulty.Easy;
            // Against that 100, Easy pays 110, Hard 90 and Expert 75, a factor of 1.1, 0.9 and
            // 0.75 on the same prize.
            Assert.Equal(110, Award(play, GoldType.Gold1));
            GameContents.GameData.Difficulty = Difficulty.Hard;
            Assert.Equal(90, Award(play, GoldType.Gold1));
            GameContents.GameData.Difficulty = Difficulty.Expert;
            Assert.Equal(75, Award(play, GoldType.Gold1));
            game.Frame();
        }

        [Fact]
        public void Gold_ItemsRaiseTheirStat_BagsPayUpTo500InTens()
        {
            PlayScreen play = game.StartLevel(1);
            // Items and mines pay nothing; after these six pickups, Bomb, Knowledge, Luck and
            // Strength each read 1.
            Assert.Equal(0, Award(play, GoldType.Bomb1));
            Assert.Equal(0, Award(play, GoldType.Book1));
            Assert.Equal(0, Award(play, GoldType.Flower1));
            Assert.Equal(0, Award(play, GoldType.Food1));
            Assert.Equal(0, Award(play, GoldType.Mine1));
            Assert.Equal(0, Award(play, GoldType.Mine2));
            Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { GameContents.GameData.Bomb, GameContents.GameData.Knowledge,
                                                       GameContents.GameData.Luck, GameContents.GameData.Strength });
            game.Frame();

            // With a high Luck, twenty bag pickups are sampled; each one must lie in 0..500 and be
            // a whole multiple of 10, so 250 passes and 505 fails.
            GameContents.GameData.Luck = 200;
            for (int i = 0; i < 20; i++)
            {
                int bag = Award(play, GoldType.Bag1);
                Assert.InRange(bag, 0, 500);
                Assert.Equal(0, bag % 10);
            }
        }

        [Fact]
        public void Hook_SwingTurnsAtItsEnds_EmptyClawTurnsAtTheEdgeAndComesBackIdle()
        {
            PlayScreen play = game.StartLevel(1);
            // Recycling every Gold empties the field, so the claw can't catch anything in this
            // test.
            play.GameObjectPool.RecycleType(typeof(Gold));
            Hook hook = play.Hooks[0];
            // The angle starts 0.11 short of 3π/2 with a step of 0.07, so within three frames it
            // passes the bound 3π/2 − 0.1. The assertions need the step to have turned negative
            // and the angle to be back inside the range.
            hook.angle = 3 * Math.PI / 2 - 0.11;
            hook.step = 0.07;
            game.Frames(3);
            Assert.True(hook.step < 0);
            Assert.InRange(hook.angle, Math.PI / 2 + 0.1, 3 * Math.PI / 2 - 0.1);

            // Aimed at (800, 380), the claw first reverses its X velocity between x 800 and 820,
            // then returns to Idle without scoring.
            game.Launch(play, 800, 380);
            Assert.Equal(HookState.Moving, hook.State);
            Assert.True(game.FramesUntil(() => hook.LinearVelocity.X < 0, 150));
            Assert.InRange(hook.Position.X, 800, 820);
            Assert.True(game.FramesUntil(() => hook.State == HookState.Idle, 150));
            Assert.Equal(0, GameContents.GameData.CurrentScore);
        }

        [Fact]
        public void Hook_CaughtMineExplodesItemsWithin100_AndTheClawReelsBackEmpty()
        {
            PlayScreen play = game.StartLevel(1);
            play.GameObjectPool.RecycleType(typeof(Gold));
            // The near prize is 70 px from the mine and the far one is 110 px away, on either side
            // of the 100 px blast radius.
            Gold mine = game.Place(play, GoldType.Mine1, 400, 200);
            Gold near = game.Place(play, GoldType.Gold3, 470, 200);
            Gold far = game.Place(play, GoldType.Gold3, 400, 90);

            Hook hook = game.Launch(play, 400, 200);
            Assert.True(game.FramesUntil(() => !mine.IsActive, 90));
            Assert.False(near.IsActive);
            Assert.True(far.IsActive);
            // After the blast the claw is still moving with no gold attached, reels back empty,
            // and the level stays in Playing.
            Assert.Equal(HookState.Moving, hook.State);
            Assert.Null(hook.Gold);
            Assert.True(game.FramesUntil(() => hook.State == HookState.Idle, 150));
            Assert.Equal(0, GameContents.GameData.CurrentScore);
            Assert.Equal(PlayScreenState.Playing, play.State);
        }

        [Fact]
        public void Pool_RecycledObjectsAreReused_InactiveOnesAreIgnored()
        {
            PlayScreen play = game.StartLevel(1);
            GameObjectPool pool = play.GameObjectPool;
            // Get marks the object active and lists it under its type in ActiveObjects.
            Cloud cloud = pool.Get<Cloud>();
            Assert.True(cloud.IsActive);
            Assert.Contains(cloud, pool.ActiveObjects[typeof(Cloud)]);

            pool.Recycle(cloud);
            Assert.False(cloud.IsActive);
            Assert.DoesNotContain(cloud, pool.ActiveObjects[typeof(Cloud)]);
            // Recycling the same object twice still leaves exactly one entry for it in the idle
            // list.
            pool.Recycle(cloud);
            Assert.Single(pool.IdleObjects[typeof(Cloud)], cloud);

            // Get reuses the idle object first; once the idle list is empty, the next Get returns
            // a different instance.
            Assert.Same(cloud, pool.Get<Cloud>());
            Assert.True(cloud.IsActive);
            Assert.NotSame(cloud, pool.Get<Cloud>());

            pool.RecycleType(typeof(Gold));
            Assert.Empty(pool.ActiveObjects[typeof(Gold)]);
        }

        [Fact]
        public void ScreenManager_SwitchingDisablesTheOldScreenAndEnablesTheNew()
        {
            game.Go("title");
            GameScreen title = game.Screens["title"];
            // Opening the level screen needs GameData with a current level.
            GameContents.GameData = new GameData { CurrentLevel = 1 };
            game.Screens.SetActiveScreen("level");
            GameScreen level = game.Screens["level"];
            Assert.Same(level, game.Screens.ActiveScreen);
            Assert.False(title.Enabled);
            Assert.DoesNotContain(title, game.Game.Components);
            Assert.True(level.IsActive);
            Assert.Contains(level, game.Game.Components);

            // Even a name that matches no screen disables the current one and removes it from
            // Components.
            game.Screens.SetActiveScreen("nowhere");
            Assert.False(level.Enabled);
            Assert.DoesNotContain(level, game.Game.Components);
            // Returns to the title so later tests start from a known screen.
            game.Go("title");
        }

        [Fact]
        public void Saves_RoundTripPerSlot_AMissingSlotLoadsNull()
        {
            GameData data = new GameData { CurrentLevel = 12, CurrentScore = 4321, Difficulty = Difficulty.Expert, Luck = 2, EndlessModeEnabled = true };
            // Without a slot name the data goes to the default slot; "other" is stored separately
            // and must not overwrite it.
            game.Game.SaveGameData(data);
            game.Game.SaveGameData("other", new GameData { CurrentLevel = 3 });
            Assert.Equal(data, game.Game.LoadGameData<GameData>());
            Assert.Equal(3, ((GameData)game.Game.LoadGameData<GameData>("other")).CurrentLevel);
            // A slot that was never written loads as null.
            Assert.Null(game.Game.LoadGameData<GameData>("never-saved"));
            // The default slot is written under DataHome as SaveGameData_Default.xml.
            Assert.NotEmpty(System.IO.Directory.GetFiles(game.DataHome, "SaveGameData_Default.xml", System.IO.SearchOption.AllDirectories));
        }

        [Fact]
        public void DrawTextureString_AlignsOnThePosition_AdvancesByScaledWidthAndSpacing()
        {
            GraphicsDevice device = game.Game.GraphicsDevice;
            // The 4x2 atlas has red in its left two columns and lime in its right two, so glyph
            // 'a' draws red and 'b' draws lime.
            Texture2D atlas = new Texture2D(device, 4, 2);
            atlas.SetData(new[] { Color.Red, Color.Red, Color.Lime, Color.Lime, Color.Red, Color.Red, Color.Lime, Color.Lime });
            var glyphs = new System.Collections.Generic.Dictionary<char, Rectangle>
            {
                { 'a', new Rectangle(0, 0, 2, 2) },
                { 'b', new Rectangle(2, 0, 2, 2) },
            };

            Color[] pixels = Render(device, batch => batch.DrawTextureString(atlas, glyphs, "ab", new Vector2(10, 10),
                                                                             TextureStringAlignment.Center, 1, 0, 1, Color.White));
            // Centred: the 4x2 run's middle on (10, 10); b starts 2 + 1 spacing after a.
            Assert.Equal(Color.Red, pixels[9 * 32 + 8]);
            Assert.Equal(Color.Transparent, pixels[9 * 32 + 10]);
            Assert.Equal(Color.Lime, pixels[9 * 32 + 11]);

            pixels = Render(device, batch => batch.DrawTextureString(atlas, glyphs, "ab", new Vector2(10, 10),
                                                                     TextureStringAlignment.CenterRight, 2, 0, 0, Color.White));
            // CenterRight at scale 2: the 8x4 run ends at x 10 and is centred on y 10.
            Assert.Equal(Color.Red, pixels[8 * 32 + 2]);
            Assert.Equal(Color.Red, pixels[11 * 32 + 5]);
            Assert.Equal(Color.Lime, pixels[8 * 32 + 9]);
            Assert.Equal(Color.Transparent, pixels[8 * 32 + 10]);
            Assert.Equal(Color.Transparent, pixels[12 * 32 + 2]);

            pixels = Render(device, batch => batch.DrawTextureString(atlas, glyphs, "ab", new Vector2(10, 10),
                                                                     TextureStringAlignment.TopLeft, 1, 0, 0, Color.White));
            // TopLeft: the run starts at the position.
            Assert.Equal(Color.Red, pixels[10 * 32 + 10]);
            Assert.Equal(Color.Lime, pixels[11 * 32 + 13]);
            Assert.Equal(Color.Transparent, pixels[9 * 32 + 10]);
        }

        /// <summary>
        /// Draws into a 32x32 target cleared to transparent and returns its pixels in row-major
        /// order, so pixel (x, y) is at index y*32+x.
        /// </summary>
        private static Color[] Render(GraphicsDevice device, Action<SpriteBatch> draw)
        {
            using (RenderTarget2D target = new RenderTarget2D(device, 32, 32))
            using (SpriteBatch batch = new SpriteBatch(device))
            {
                device.SetRenderTarget(target);
                device.Clear(Color.Transparent);
                // Opaque blending and point sampling copy the atlas texels unchanged, so exact
                // colour comparisons hold at glyph edges.
                batch.Begin(SpriteSortMode.Deferred, BlendState.Opaque, SamplerState.PointClamp);
                draw(batch);
                batch.End();
                // Unbinds the target before reading it back.
                device.SetRenderTarget(null);
                Color[] pixels = new Color[32 * 32];
                target.GetData(pixels);
                return pixels;
            }
        }
    }
}
