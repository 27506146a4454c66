/*
 * These tests drive the screens around play with taps at screen pixel positions through the shared
 * GameFixture. Each test checks which screen becomes active, which layers open and what
 * GameContents.GameData holds. Saves written just before the title opens decide what New Game and
 * Continue find. Trial mode and the added BackButton are restored in finally blocks so later tests
 * see the fixture's usual setup. Private fields of screens and of the platform are read by
 * reflection where no public member shows the state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using PelneLor.GoldMiner;
using PelneLor.Library;
using Stubs.Back;
using Xunit;

namespace GoldMiner.Tests
{
    /// <summary>
    /// The screens around play: start, title, story, level card, shop, credits and the store.
    /// Touch positions are screen pixels.
    /// </summary>
    [Collection("game")]
    public class ScreenFlowTests
    {
        private readonly GameFixture game;

        public ScreenFlowTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// Switches the fixture to the title and returns it typed, so each test starts its taps
        /// from the title menu.
        /// </summary>
        private TitleScreen OpenTitle()
        {
            game.Go("title");
            return game.Screen<TitleScreen>("title");
        }

        [Fact]
        public void Start_LoadingScreenLoadsContentThenOpensTitle()
        {
            // After start-up the loading screen has handed over to the title, sound and texture
            // content is loaded, and 17 effects are registered.
            Assert.Equal(typeof(LoadingScreen), game.FirstScreenType);
            Assert.IsType<TitleScreen>(game.Screens.ActiveScreen);
            Assert.NotNull(GameContents.TextureSmoke1);
            Assert.NotNull(GameContents.SoundWin1);
            Assert.Equal(17, GameContents.GameEffects.Effects.Count);
        }

        [Fact]
        public void NewGame_NormalStartsLevelOneWithTheStory()
        {
            // A saved game at level 7 on Hard checks that New Game ignores saved progress.
            game.Game.SaveGameData(new GameData { CurrentLevel = 7, Difficulty = Difficulty.Hard });
            TitleScreen title = OpenTitle();

            // The first tap opens the "new" layer and pauses the title; the tap at y 192 then
            // picks Normal.
            game.Tap(165, 155);
            Assert.True(title.Layers["new"].IsActive);
            Assert.Equal(TitleScreenState.Paused, title.State);

            game.Tap(400, 192);
            Assert.True(game.FramesUntil(() => game.Screens.ActiveScreen is StoryScreen, 30));
            // New Game restarts at level 1 on Normal whatever the save held.
            Assert.Equal(1, GameContents.GameData.CurrentLevel);
            Assert.Equal(Difficulty.Normal, GameContents.GameData.Difficulty);
        }

        [Fact]
        public void NewGame_TrialBlocksEasyHardAndExpert_FullGameBlocksExpertUntilUnlocked()
        {
            game.Game.SaveGameData(new GameData { CurrentLevel = 1 });
            TitleScreen title = OpenTitle();
            game.Tap(165, 155);
            // In trial, the taps at y 96, 288 and 384 start nothing: the layer stays open and the
            // title stays paused.
            game.Tap(400, 96);
            game.Tap(400, 288);
            game.Tap(400, 384);
            game.Frames(20);
            Assert.True(title.Layers["new"].IsActive);
            Assert.Equal(TitleScreenState.Paused, title.State);

            game.SetTrial(false);
            try
            {
                OpenTitle();
                game.Tap(165, 155);
                // In the full game, Expert at y 384 is still blocked with default data, while Hard
                // at y 288 opens the story.
                game.Tap(400, 384);
                game.Frames(20);
                Assert.True(title.Layers["new"].IsActive);

                game.Tap(400, 288);
                Assert.True(game.FramesUntil(() => game.Screens.ActiveScreen is StoryScreen, 30));
                Assert.Equal(Difficulty.Hard, GameContents.GameData.Difficulty);

                // A save with ExpertModeEnabled makes the same Expert tap start the game.
                game.Game.SaveGameData(new GameData { CurrentLevel = 1, ExpertModeEnabled = true });
                OpenTitle();
                game.Tap(165, 155);
                game.Tap(400, 384);
                Assert.True(game.FramesUntil(() => game.Screens.ActiveScreen is StoryScreen, 30));
                Assert.Equal(Difficulty.Expert, GameContents.GameData.Difficulty);
            }
            finally
            {
                game.SetTrial(true);
            }
        }

        [Theory]
        [InlineData(5, typeof(LevelStartScreen))]
        [InlineData(11, typeof(StoryScreen))]
        public void Continue_ResumesTheSavedLevel(int level, System.Type firstScreen)
        {
            game.Game.SaveGameData(new GameData { CurrentLevel = level, CurrentScore = 1234, Difficulty = Difficulty.Hard });
            OpenTitle();

            game.Tap(167, 230);
            Assert.True(game.FramesUntil(() => game.Screens.ActiveScreen.GetType() == firstScreen, 30));
            Assert.Equal(level, GameContents.GameData.CurrentLevel);
            Assert.Equal(1234, GameContents.GameData.CurrentScore);
            Assert.Equal(Difficulty.Hard, GameContents.GameData.Difficulty);
        }

        [Fact]
        public void Story_TapShowsTheLineThenSkipsIt_ThenTheLevelCardOpens()
        {
            GameContents.GameData = new GameData { CurrentLevel = 1 };
            game.Go("story");
            StoryScreen story = game.Screen<StoryScreen>("story");

            game.Tap(400, 240);
            Assert.Equal(0, (int)game.Field(story, "line"));
            Assert.True((float)game.Field(story, "position") >= ((string[])game.Field(story, "activeStory"))[0].Length);

            game.Tap(400, 240);
            Assert.Equal(1, (int)game.Field(story, "line"));
            Assert.Equal(StoryScreenState.Playing, story.State);

            game.Tap(400, 240);
            game.Tap(400, 240);
            // Two more taps put the story into Closing, and the level card opens within 60 frames.
            Assert.Equal(StoryScreenState.Closing, story.State);
            Assert.True(game.FramesUntil(() => game.Screens.ActiveScreen is LevelStartScreen, 60));
        }

        [Fact]
        public void LevelCard_ShowsTheGoal_TapOpensPlayAtLevelOneAndTheShopLater()
        {
            GameContents.GameData = new GameData { CurrentLevel = 1 };
            game.Go("level");
            LevelStartScreen card = game.Screen<LevelStartScreen>("level");
            Assert.Equal("Goal: $650", game.Field(card, "target"));

            game.Tap(400, 240);
            Assert.True(game.FramesUntil(() => game.Screens.ActiveScreen is PlayScreen, 60));
            // At level 1 the tap opens play with the 650 goal shown on the card.
            Assert.Equal(650, game.Screen<PlayScreen>("play").CurrentTargetScore);

            GameContents.GameData = new GameData { CurrentLevel = 2 };
            game.Go("level");
            Assert.Equal("Goal: $1000", game.Field(card, "target"));
            game.Tap(400, 240);
            // At level 2 the same tap opens the shop instead of play.
            Assert.True(game.FramesUntil(() => game.Screens.ActiveScreen is ShopScreen, 60));
        }

        [Fact]
        public void Shop_StocksTheLevel_SelectsThenBuysWhenAffordable_NextStartsTheLevel()
        {
            // Bomb starts at 3 but reads 0 once the shop opens.
            GameContents.GameData = new GameData { CurrentLevel = 2, CurrentScore = 100, Bomb = 3 };
            game.Go("shop");
            ShopScreen shop = game.Screen<ShopScreen>("shop");
            ShopItemButton[] items = shop.GameObjectPool.ActiveObjects[typeof(ShopItemButton)].Cast<ShopItemButton>().ToArray();
            // Each item's name is the first line of its help text, in stock order.
            Assert.Equal(new[] { "Dynamite", "Book of GEO", "Clover", "Hotdog" },
                         items.Select(item => item.HelpMessage.Split('\n')[0].Trim()));
            Assert.Equal(0, GameContents.GameData.Bomb);

            // The first tap only selects the item; the second buys it for 25 (100 → 75), adds one
            // bomb and hides the button.
            game.Tap(171, 215);
            Assert.Same(items[0], shop.Selection);
            Assert.Equal(100, GameContents.GameData.CurrentScore);
            game.Tap(171, 215);
            Assert.Equal(75, GameContents.GameData.CurrentScore);
            Assert.Equal(1, GameContents.GameData.Bomb);
            Assert.False(items[0].IsActive);

            // Two taps on the second item buy nothing with 75 left: score and Knowledge are
            // unchanged and the button stays active.
            game.Tap(320, 215);
            game.Tap(320, 215);
            Assert.Equal(75, GameContents.GameData.CurrentScore);
            Assert.Equal(0, GameContents.GameData.Knowledge);
            Assert.True(items[1].IsActive);

            // Next opens play in Starting and keeps the bought bomb.
            game.Tap(768, 448);
            Assert.True(game.FramesUntil(() => game.Screens.ActiveScreen is PlayScreen, 30));
            Assert.Equal(PlayScreenState.Starting, game.Screen<PlayScreen>("play").State);
            Assert.Equal(1, GameContents.GameData.Bomb);

            game.Go("shop");
            // The bottom-left button leaves the shop for the title.
            game.Tap(32, 448);
            Assert.True(game.FramesUntil(() => game.Screens.ActiveScreen is TitleScreen, 30));
        }

        [Fact]
        public void Credits_Scroll_FirstTapJumpsToTheEnd_SecondCloses()
        {
            TitleScreen title = OpenTitle();
            game.Tap(318, 377);
            GameScreenLayer credits = title.Layers["credit"];
            Assert.True(credits.IsActive);
            game.Frames(5);
            int offset = (int)game.Field(credits, "baseOffSet");
            // After five frames the credits have scrolled to an offset strictly between 0 and 480.
            Assert.InRange(offset, 1, 479);

            // The first tap jumps the offset to 0 and keeps the credits open; the second closes
            // them and resumes the title.
            game.Tap(400, 240);
            Assert.Equal(0, (int)game.Field(credits, "baseOffSet"));
            Assert.True(credits.IsActive);

            game.Tap(400, 240);
            Assert.False(credits.IsActive);
            Assert.Equal(TitleScreenState.Playing, title.State);
        }

        [Fact]
        public void Back_EscapeLeavesTheStoryForTheTitle_PausesPlayAndResumesIt()
        {
            // The fixture runs no platform loop, so each frame here first runs the platform's SDL
            // event pass, which opens the virtual controller and shows its Back button to GamePad.
            object platform = typeof(Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game.Game);
            MethodInfo eventPass = platform.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance);
            List<Keys> keys = (List<Keys>)game.Field(platform, "_keys");
            // Escape is down for one frame; SDL shows the Back press at the next event pass.
            Action pressEscape = () =>
            {
                keys.Add(Keys.Escape);
                // The key is removed after the first pass, so the later passes see it released.
                for (int i = 0; i < 3; i++)
                {
                    eventPass.Invoke(platform, null);
                    game.Frame();
                    keys.Remove(Keys.Escape);
                }
            };
            // The BackButton is added only for this test and removed in finally, so Escape
            // handling can't affect other tests.
            BackButton back = new BackButton(game.Game);
            game.Game.Components.Add(back);
            try
            {
                GameContents.GameData = new GameData { CurrentLevel = 1 };
                game.Go("story");
                // Escape in the story returns to the title.
                pressEscape();
                Assert.IsType<TitleScreen>(game.Screens.ActiveScreen);

                PlayScreen play = game.StartLevel(1);
                // In play, one Escape pauses and opens the menu, and a second resumes and closes
                // it.
                pressEscape();
                Assert.Equal(PlayScreenState.Paused, play.State);
                Assert.True(play.Layers["menu"].IsActive);
                pressEscape();
                Assert.Equal(PlayScreenState.Playing, play.State);
                Assert.False(play.Layers["menu"].IsActive);
            }
            finally
            {
                game.Game.Components.Remove(back);
            }
        }

        [Fact]
        public void Buy_TitleBuyButtonAsksTheMarketplaceInTrial()
        {
            OpenTitle();
            // Captures console output while the title's buy button is tapped in trial, and expects
            // it to mention the marketplace.
            string output = game.Console(() => game.Tap(768, 448));
            Assert.Contains("marketplace", output);
        }
    }
}
