/*
 * Keeps screens in a dictionary by id and tracks which one is active. SetActiveScreen disables the
 * current screen, which removes it from the game's components, and then enables the requested one.
 * This way only the screen last chosen through it stays switched on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace PelneLor.Library
{
    public class ScreenManager : GameComponent
    {

        private Dictionary<string, GameScreen> gameScreens; // Holds gameplay screens
        private string currentActiveScreen;

        public ScreenManager(Game game) : base(game)
        {
            this.gameScreens = new Dictionary<string, GameScreen>();
            this.currentActiveScreen = null;         
        }

        public GameScreen this[string id]
        {
            get
            {
                // Throws KeyNotFoundException for an unregistered id.
                return this.gameScreens[id];
            }
        }

        public GameScreen ActiveScreen
        {
            get
            {
                // Null until SetActiveScreen succeeds, and again after it is given an unknown id.
                if (this.currentActiveScreen == null)
                    return null;
                return this.gameScreens[this.currentActiveScreen];
            }
        }

        public void AddScreen(string id, GameScreen screen)
        {
            // Registering does not enable the screen; a duplicate id throws from Dictionary.Add.
            this.gameScreens.Add(id, screen);
        }

        public void RemoveScreen(string id)
        {
        }

        public void SetActiveScreen(string id)
        {
            // Because the current screen is disabled first, switching to the same id disables and
            // re-enables it, which restarts its clock.
            if (this.currentActiveScreen != null)
                this.gameScreens[this.currentActiveScreen].Disable();
            // The new screen is enabled and recorded only when its id is registered. Otherwise no
            // screen is active.
            if (this.gameScreens.Keys.Contains(id))
            {
                this.gameScreens[id].Enable();
                this.currentActiveScreen = id;
            }
            else
            {
                this.currentActiveScreen = null;
            }
        }

    }
}
