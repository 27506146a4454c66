/*
 * Hosts the screen manager and routes each frame's touches before the base game updates its
 * components. Touches go first to the active screen's game objects, then to each enabled layer's
 * objects and handler, and finally to the screen's UpdateInput if none of these claimed them. It
 * also saves and loads any XML-serializable value in isolated storage, with one file per id.
 */
using System;
using System.IO.IsolatedStorage;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace PelneLor.Library
{
    public class MainGame : Game
    {

        /// <summary>
        /// Gets and sets the screen manager that controls the game screens.
        /// </summary>
        public ScreenManager ScreenManager;

        /// <summary>
        /// Not assigned in this class; GameEffectManager passes it to its particle renderer as the
        /// graphics device service.
        /// </summary>
        public GraphicsDeviceManager GraphicsDeviceManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainGame"/> class.
        /// </summary>
        public MainGame()
            : base()
        {
            ScreenManager = new ScreenManager(this);
        }

        public void SaveGameData<T>(T data)
        {
            SaveGameData<T>(null, data);
        }

        public void SaveGameData<T>(string id, T data)
        {

            IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication();
            IsolatedStorageFileStream isoStream = null;

            string file = GetGameSaveFileName(id);

            // Create the file (will wipe out any existing file in the process)
            isoStream = isoStore.OpenFile(file, FileMode.Create);

            if (isoStream != null)
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    serializer.Serialize(isoStream, data);
                }
                finally
                {
                    // Runs even when serialization throws, so the stream is always closed.
                    isoStream.Close();
                }
            }

        }

        /// <summary>
        /// Returns object, so callers cast the result to T. It returns null when no file exists for
        /// the id.
        /// </summary>
        public Object LoadGameData<T>()
        {
            return LoadGameData<T>(null);
        }

        public Object LoadGameData<T>(string id)
        {

            Object data = null;

            IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication();
            IsolatedStorageFileStream isoStream = null;

            string file = GetGameSaveFileName(id);

            if (isoStore.FileExists(file))
            {
                try
                {
                    isoStream = isoStore.OpenFile(file, FileMode.Open);
                }
                catch (IsolatedStorageException)
                {
                    // The catch only rethrows, so open failures reach the caller unchanged.
                    throw;
                }
                

                if (isoStream != null)
                {
                    try
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(T));
                        // A deserialization error propagates after the finally block closes the
                        // stream.
                        data = serializer.Deserialize(isoStream);
                    }
                    finally
                    {
                        isoStream.Close();
                    }
                }

            }

            return data;
        }

        private string GetGameSaveFileName(string id)
        {
            // A null id maps to SaveGameData_Default.xml; an id of "level2" gives
            // SaveGameData_level2.xml.
            return string.Format("SaveGameData_{0}.xml", id ?? "Default");
        }


        /// <summary>
        /// Updates the game.
        /// </summary>
        /// <param name="gameTime">The game time.</param>
        protected override void Update(GameTime gameTime)
        {

            // Touch state is read once per frame, and every handler receives that same collection.
            TouchCollection tc = TouchPanel.GetState();

            GameScreen screen = ScreenManager.ActiveScreen;

            if (screen != null)
            {
                bool handled = false;
                handled = screen.UpdateGameObjectInput(tc);
                if (!handled)
                {
                    // Check if any game screen layers are active
                    foreach (GameScreenLayer gameScreenLayer in screen.Layers.Values)
                    {
                        // Only layers that are both enabled and visible are offered input, in
                        // dictionary enumeration order.
                        if (gameScreenLayer.IsActive)
                        {
                            handled = gameScreenLayer.UpdateGameObjectInput(tc);
                            if (!handled)
                            {
                                handled = gameScreenLayer.UpdateInput(tc);
                            }
                            // The layer loop stops at the first layer whose objects or own
                            // UpdateInput report the touch handled.
                            if (handled)
                            {
                                break;
                            }
                        }
                    }
                    if (!handled)
                    {
                        // The screen's return value is ignored, since no handler comes after it.
                        screen.UpdateInput(tc);
                    }

                }
            }
            // Input dispatch runs before components update, so screens see this frame's touches in
            // their Update.
            base.Update(gameTime);
        }
    }
}
