/*
 * Shows the news-style intro for levels 1, 11 and 21. Each caption is typed out over the news
 * backdrop, held for two seconds, and then the next one starts. After the last caption the screen
 * fades to black and switches to the "level" screen. A touch completes the line being typed or
 * skips the pause, and Back returns to "title". Initialize picks a story only for those three
 * levels; for any other level activeStory keeps whatever it held before.
 */
using System;
using PelneLor.Library;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Input;
using System.Linq;

namespace PelneLor.GoldMiner
{
    public class StoryScreen : GameScreen
    {
        public SpriteFont FontCaption
        {
            get
            {
                // The font loads on first access and is reused afterwards.
                if (fontCaption == null)
                {
                    fontCaption = Game.Content.Load<SpriteFont>("spritefont/caption");
                }
                return fontCaption;
            }
        }
        public StoryScreenState State;
        public TimeSpan Timer = TimeSpan.Zero;

        /// <summary>
        /// The index of the shown caption in activeStory.
        /// </summary>
        private int line = 0;
        /// <summary>
        /// Characters revealed so far. It grows fractionally and may run past the line length
        /// during the pause after a line.
        /// </summary>
        private float position = 0;
        private Vector2 storyScreenPosition = new Vector2(400, 424);

        private SpriteFont fontCaption;

        private string[] activeStory;

        private string[] australiaStory = new string[]
        {
            "[NEWS] High-grade gold mines found in Bendigo,\n  a southeastern coastal city in Australia.", 
            "Hurry, get your slice of it,\n before it is too late..."
        };

        private string[] nepalStory = new string[]
        {
            "[NEWS] A kind of rare fossil, hidden in the\n   trashy heavy rocks, is found in Nepal",
            "[NEWS] Then with the book of GEO it's easy\n   to get valuable fossils out in seconds.",
            "Don't miss the chance! You MUST go!!!"
        };

        private string[] volcanoStory = new string[]
        {
            "[NEWS] The most valuable things are always\n     in the most dangerous place!",
            "Another gold mine is found in the volcano\n        at Big Island, Hawaii.",
            "[NEWS] The quicker you leave the more you gain!",
            "Don't hesitate, grab the fortunes now!!"
        };

        public StoryScreen(Microsoft.Xna.Framework.Game game) : 
            base(game)
        {
        }

        public override void Initialize()
        {
            Timer = TimeSpan.Zero;
            line = 0;
            position = 0;
            Tint = Color.White;
            State = StoryScreenState.Playing;
            switch (GameContents.GameData.CurrentLevel)
            {
                case 1:
                    activeStory = australiaStory;
                    break;
                case 11:
                    activeStory = nepalStory;
                    break;
                case 21:
                    activeStory = volcanoStory;
                    break;
            }

            base.Initialize();
        }

        public override void Update() 
        {
            // Back switches to the title screen and marks this screen Closed. Closed has no case
            // below, so no further story logic runs.
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
            {
                MainGame.ScreenManager.SetActiveScreen("title");
                State = StoryScreenState.Closed;
                Tint = Color.White;
            }

            Timer += ElapsedActualGameTime;
            switch(State)
            {
                case StoryScreenState.Closing:
                    // Lowers the tint by about 10 per update. Red reaches 0 after roughly 26
                    // updates from white, and then the level screen opens.
                    float direction = -10;
                    Tint.R = (byte)MathHelper.Clamp(Tint.R + direction, 0, 255);
                    Tint.G = (byte)MathHelper.Clamp(Tint.R + direction, 0, 255);
                    Tint.B = (byte)MathHelper.Clamp(Tint.R + direction, 0, 255);
                    if (Tint.R == 0)
                    {
                        MainGame.ScreenManager.SetActiveScreen("level");
                        State = StoryScreenState.Closed;
                        Tint = Color.White;
                    }
                    break;
                case StoryScreenState.Playing:
                    float speed = 40;
                    // One character per 40 ms, that is 25 per second. A line advances 2000/40 = 50
                    // units, or two seconds, after it is fully typed. For example, a 47-character
                    // line types in 1.88 s and then holds for 2 s.
                    position += (float)ElapsedActualGameTime.TotalMilliseconds / speed;
                    if (position - activeStory[line].Length > 2000 / speed)
                    {
                        if (line == activeStory.Count() - 1)
                        {
                            State = StoryScreenState.Closing;
                        }
                        else
                        {
                            line ++;
                            position = 0;
                        }
                    }
                    break;
            }
            base.Update(); 
        }

        public override bool UpdateInput(TouchCollection touchCollection)
        {
            foreach (var touch in touchCollection)
            {
                if (touch.State == TouchLocationState.Pressed)
                {
                    if (position < activeStory[line].Length)
                    {
                        // The first press reveals the whole line. The next press jumps 1000 past
                        // the end, which exceeds the 50-unit hold, so the next Update advances the
                        // line.
                        position = activeStory[line].Length;
                    }
                    else
                    {
                        position = activeStory[line].Length + 1000;
                    }
                }
            }
            return base.UpdateInput(touchCollection);
        }

        public override void Draw(GameTime gameTime) 
        {
            SpriteBatch.Begin();
            SpriteBatch.Draw(GameContents.TextureNews1, new Vector2(0, 0), null, Tint, 0, Vector2.Zero, 1f, SpriteEffects.None, 0);
            // Centring uses the full line's size, so the partly typed text stays put instead of
            // shifting as it grows. The clamp lets a position past the end draw the full line.
            Vector2 size = FontCaption.MeasureString(activeStory[line]);
            SpriteBatch.DrawString(FontCaption, activeStory[line].Substring(0, (int)MathHelper.Clamp(position, 0, activeStory[line].Length)),
                                   storyScreenPosition, Tint, 0, size * 0.5f, 1f, SpriteEffects.None, 0);
            SpriteBatch.End();
            base.Draw(gameTime); 
        }
    }
}
