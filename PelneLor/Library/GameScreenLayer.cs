/*
 * A screen shown over a parent screen, with its own world and pool; it starts disabled and outside
 * the game's components until something enables it.
 */
using Microsoft.Xna.Framework;

namespace PelneLor.Library
{
    public class GameScreenLayer : GameScreen
    {

        private GameScreen parent;

        public GameScreen Parent
        {
            get { return parent; }
        }

        public GameScreenLayer(GameScreen parentScreen) : base(parentScreen.Game)
        {
            this.parent = parentScreen;
            this.Disable();
        }
    }
}
