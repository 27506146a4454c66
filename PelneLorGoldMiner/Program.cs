/*
 * Runs the game after adding components that turn the left mouse button into touches and Escape
 * into Back presses.
 */
namespace PelneLor.GoldMiner
{
    public static class Program
    {
        static void Main()
        {
            using (var game = new GoldMinerGame())
            {
                game.Components.Add(new Stubs.Touch.TouchScreen(game));
                game.Components.Add(new Stubs.Back.BackButton(game));
                game.Run();
            }
        }
    }
}
