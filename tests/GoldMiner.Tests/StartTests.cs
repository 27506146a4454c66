using PelneLor.GoldMiner;
using Xunit;

namespace GoldMiner.Tests
{
    [Collection("game")]
    public class StartTests
    {
        private readonly GameFixture game;

        public StartTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void LoadingScreenLoadsContentThenOpensTitle()
        {
            Assert.Equal(typeof(LoadingScreen), game.FirstScreenType);
            Assert.IsType<TitleScreen>(game.Screens.ActiveScreen);
            Assert.NotNull(GameContents.TextureSmoke1);
            Assert.NotNull(GameContents.SoundWin1);
            Assert.Equal(17, GameContents.GameEffects.Effects.Count);
        }
    }
}
