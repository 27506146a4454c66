/*
 * Loads the game's shared sounds, fonts and textures into static fields, and defines pixel regions
 * and per-character glyph tables for the bitmap digit and letter sheets. LoadContents must run
 * once, before any of these fields is read. It stores the Game so the lazy texture getters can
 * reach its ContentManager later, takes a copy of the trial flag, and creates the shared GameData
 * and GameEffectManager. It then loads the eager assets, fills the glyph dictionaries and
 * registers the named effects with their draw orders. Other code reads the fields directly, and
 * nothing here unloads or resets them.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using PelneLor;
using PelneLor.Library;

namespace PelneLor.GoldMiner
{
    /// <summary>
    /// 游戏数据
    /// </summary>
    public class GameContents 
    {
        /// <summary>
        /// The Game whose ContentManager the lazy texture getters use. It stays null until
        /// LoadContents assigns it, so reading TexturePlay1, TextureShop1 or the button textures
        /// before that throws NullReferenceException.
        /// </summary>
        static Game Game;

        #region 公共数据

        /// <summary>
        /// 是否Trial
        /// </summary>
        public static bool IsTrialMode = false;

        /// <summary>
        /// 图像特效
        /// </summary>
        public static GameEffectManager GameEffects;

        public static GameData GameData;

        #region RectSource

        /// <summary>
        /// The Rect fields are pixel regions given as (x, y, width, height). For example, RectPause
        /// covers x 8 to 69 and y 72 to 133, a 62 by 62 square.
        /// </summary>
        public static Rectangle RectPause = new Rectangle(8, 72, 62, 62);

        /// <summary>
        /// RectTime has the same 62 by 62 size as RectPause, one pixel lower at y 73.
        /// </summary>
        public static Rectangle RectTime = new Rectangle(156, 73, 62, 62);

        public static Rectangle RectGold1 = new Rectangle(9,33,53,21);

        public static Rectangle RectScore = new Rectangle(262, 419, 217, 78);

        public static Rectangle RectButton1 = new Rectangle(268, 333, 234, 69);

        /// <summary>
        /// Four equal 105 by 134 regions side by side, each starting where the previous one ends: x
        /// 0, 105, 210 and 315. Region i therefore starts at x = 105 * i.
        /// </summary>
        public static Rectangle[] MinerOffsets = new Rectangle[]
        {
            new Rectangle(0,0,105,134),
            new Rectangle(105,0,105,134),
            new Rectangle(210,0,105,134),
            new Rectangle(315,0,105,134),
        };

        /// <summary>
        /// Four 70 by 31 regions on row y 13, spaced 93 pixels apart (x 15, 108, 201, 294). Each
        /// leaves a 23 pixel gap before the next, since 15 + 70 = 85 and 108 - 85 = 23, so region i
        /// starts at x = 15 + 93 * i.
        /// </summary>
        public static Rectangle[] Animal1Offsets = new Rectangle[]
        {
            new Rectangle(15,13,70,31),
            new Rectangle(108,13,70,31),
            new Rectangle(201,13,70,31),
            new Rectangle(294,13,70,31),
        };

        /// <summary>
        /// Maps a character to its region in the money digit sheet. It starts empty, and
        /// LoadContents fills it with the digits 0 to 9 and '.'.
        /// </summary>
        public static Dictionary<char, Rectangle> MoneyFontOffsets = new Dictionary<char, Rectangle>();


        /// <summary>
        /// TimeFont1Offsets and TimeFont2Offsets hold the same x positions and widths and differ
        /// only in their row, y 18 versus y 66.
        /// </summary>
        public static Dictionary<char, Rectangle> TimeFont1Offsets = new Dictionary<char, Rectangle>();
        public static Dictionary<char, Rectangle> TimeFont2Offsets = new Dictionary<char, Rectangle>();


        /// <summary>
        /// Letter table for the bitmap default font: lowercase and uppercase letters, a set of
        /// punctuation marks and the space. It has no digits, so looking up a digit through the
        /// indexer throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<char, Rectangle> DefaultFontOffsets = new Dictionary<char, Rectangle>();

        /// <summary>
        /// Shop digit table. Unlike the money table, it also has '$' and '!' entries.
        /// </summary>
        public static Dictionary<char, Rectangle> ShopFontOffsets = new Dictionary<char, Rectangle>();

        #endregion
        #endregion

        #region 字库

        /// <summary>
        /// 默认(Medium)字库
        /// </summary>
        public static SpriteFont DefaultFont;

        /// <summary>
        /// 动物1声音
        /// </summary>
        public static SoundEffect SoundAnimal1;
        /// <summary>
        /// 炸弹声音
        /// </summary>
        public static SoundEffect SoundBomb1;
        /// <summary>
        /// 按钮声音
        /// </summary>
        public static SoundEffect SoundButton1;
        /// <summary>
        /// 购买声音
        /// </summary>
        public static SoundEffect SoundBuy1;
        /// <summary>
        /// 提取物品声音
        /// </summary>
        public static SoundEffect SoundCatch1;

        public static SoundEffect SoundClick1;
        /// <summary>
        /// 钻石声音
        /// </summary>
        public static SoundEffect SoundDiamond1;
        /// <summary>
        /// 游戏结束声音
        /// </summary>
        public static SoundEffect SoundGameOver1;
        /// <summary>
        /// 黄金声音
        /// </summary>
        public static SoundEffect SoundGold1;
        public static SoundEffect SoundGold2;
        /// <summary>
        /// 失败声音
        /// </summary>
        public static SoundEffect SoundLose1;
        /// <summary>
        /// 金钱声音
        /// </summary>
        public static SoundEffect SoundMoney1;
        /// <summary>
        /// 无法购买声音
        /// </summary>
        public static SoundEffect SoundNoMoney1;
        /// <summary>
        /// 目标记录声音
        /// </summary>
        public static SoundEffect SoundRecord1;
        public static SoundEffect SoundRock1;
        public static SoundEffect SoundRope1;
        public static SoundEffect SoundRope2;
        public static SoundEffect SoundRope3;
        public static SoundEffect SoundSelect1;
        public static SoundEffect SoundTime1;
        public static SoundEffect SoundTitle1;
        public static SoundEffect SoundWin1;

        

        /// <summary>
        /// 大(Big)字库
        /// </summary>
        public static SpriteFont FontMedium;
        public static SpriteFont FontBig;
        public static SpriteFont FontSpeech;

        #endregion

        #region 贴图

        /// <summary>
        /// 动物1动画图
        /// </summary>
        public static Texture2D TextureAnimal1Animation;

        public static Texture2D TextureBag1;
        public static Texture2D TextureBomb1;
        public static Texture2D TextureBomb2;
        public static Texture2D TextureBombBack1;
        public static Texture2D TextureBook1;
        public static Texture2D TextureButton1;
        public static Texture2D TextureButton2;
        public static Texture2D TextureCloud1;
        public static Texture2D TextureDiamond1;

        /// <summary>
        /// 字库
        /// </summary>
        public static Texture2D TextureDefaultFont1;
        public static Texture2D TextureEndless1;
        public static Texture2D TextureEndless2;
        public static Texture2D TextureFlower1;
        public static Texture2D TextureFood1;
        public static Texture2D TextureGO;
        public static Texture2D[] TextureGold1;
        public static Texture2D TextureGold2;
        public static Texture2D TextureGold3;
        public static Texture2D TextureGoldRock;
        public static Texture2D TextureHook1;
        public static Texture2D TextureLava1;
        public static Texture2D TextureMenu1;
        public static Texture2D TextureMine1;
        public static Texture2D TextureMine2;
        public static Texture2D TextureMiner1;
        public static Texture2D TextureMoneyBack1;
        public static Texture2D TextureMoneyFont;
        public static Texture2D TextureMoneyProgress1;
        public static Texture2D TextureMoneyProgress2;
        public static Texture2D TextureNews1;
        public static Texture2D TexturePause1;

        /// <summary>
        /// Backing field for a lazily loaded texture, null until the getter's first read.
        /// </summary>
        static Texture2D texturePlay1 = null;
        /// <summary>
        /// Loads texture/play1 on the first read and returns the stored field afterwards. The load
        /// cost therefore falls on the first frame that uses it, not on LoadContents.
        /// </summary>
        public static Texture2D TexturePlay1 {
            get
            {
                // The null test doubles as the loaded flag. If Load throws, the field stays null
                // and the next read tries again.
                if (texturePlay1 == null)
                    texturePlay1 = Game.Content.Load<Texture2D>("texture/play1");
                return texturePlay1;
            }
        }
        /// <summary>
        /// TexturePlay2 and TexturePlay3 repeat the same pattern for texture/play2 and
        /// texture/play3. Each has its own backing field, so each loads on its own first read.
        /// </summary>
        static Texture2D texturePlay2 = null;
        public static Texture2D TexturePlay2
        {
            get
            {
                if (texturePlay2 == null)
                    texturePlay2 = Game.Content.Load<Texture2D>("texture/play2");
                return texturePlay2;
            }
        }
        static Texture2D texturePlay3 = null;
        public static Texture2D TexturePlay3
        {
            get
            {
                if (texturePlay3 == null)
                    texturePlay3 = Game.Content.Load<Texture2D>("texture/play3");
                return texturePlay3;
            }
        }
        public static Texture2D TextureRock1;
        public static Texture2D TextureRock2;
        public static Texture2D TextureRock3;
        public static Texture2D TextureRope1;

        /// <summary>
        /// TextureShop1 loads texture/shop1 lazily in the same way, so that asset is not read
        /// during LoadContents.
        /// </summary>
        static Texture2D textureShop1 = null;
        public static Texture2D TextureShop1
        {
            get
            {
                if (textureShop1 == null)
                    textureShop1 = Game.Content.Load<Texture2D>("texture/shop1");
                return textureShop1;
            }
        }
        /// <summary>
        /// Unlike TextureShop1, the shop font sheet is loaded eagerly in LoadContents.
        /// </summary>
        public static Texture2D TextureShopFont;
        public static Texture2D TextureSky1;
        public static Texture2D TextureSky2;
        public static Texture2D TextureSmoke1;
        public static Texture2D TextureSpecial1;
        
        /// <summary>
        /// TextureButtonBuy, TextureButtonNext and TextureButtonMenu follow the same lazy pattern,
        /// each loading its own asset once and keeping it in its own field.
        /// </summary>
        static Texture2D textureButtonBuy = null;
        public static Texture2D TextureButtonBuy
        {
            get
            {
                if (textureButtonBuy == null)
                    textureButtonBuy = Game.Content.Load<Texture2D>("texture/buttonBuy");
                return textureButtonBuy;
            }
        }

        static Texture2D textureButtonNext = null;
        public static Texture2D TextureButtonNext
        {
            get
            {
                if (textureButtonNext == null)
                    textureButtonNext = Game.Content.Load<Texture2D>("texture/buttonNext");
                return textureButtonNext;
            }
        }

        static Texture2D textureButtonMenu = null;
        public static Texture2D TextureButtonMenu
        {
            get
            {
                if (textureButtonMenu == null)
                    textureButtonMenu = Game.Content.Load<Texture2D>("texture/buttonMenu");
                return textureButtonMenu;
            }
        }
        public static Texture2D TextureTitle1;
        public static Texture2D TextureTimeBack1;
        public static Texture2D TextureTimeFont1;
        public static Texture2D TextureTimeFont2;

        public static Texture2D TextureTrash1;

        public static Texture2D TextureVolcano1;

        #endregion
        
        #region 加载方法

        /// <summary>
        /// Call once at startup, before anything reads an asset field. A missing asset makes
        /// Content.Load throw ContentLoadException, which stops the method and leaves later fields
        /// at their previous values, null on a first run. The glyph dictionaries are static and
        /// never cleared, and Dictionary.Add throws ArgumentException on a key already present, so
        /// a second call stops at the first money glyph.
        /// </summary>
        public static void LoadContents(Game game, string contentGroup)
        {
            // Stored first so the lazy getters can load through game.Content at any later time.
            Game = game;

            // Takes a copy of the flag. IsTrialMode keeps this value until something assigns it
            // again, so it does not follow later changes to Guide.IsTrialMode by itself.
            IsTrialMode = Guide.IsTrialMode;

            // A new GameData on every call, replacing any earlier instance held in the static
            // field.
            GameData = new GameData();

            // Created here because the effect registrations at the end of this method add to it.
            GameEffects = new GameEffectManager(game);

            // Asset names are paths relative to the ContentManager's root directory, written
            // without file extensions.
            SoundAnimal1 = game.Content.Load<SoundEffect>("SoundEffect/animal1");
            SoundBomb1 = game.Content.Load<SoundEffect>("SoundEffect/bomb1");
            SoundButton1 = game.Content.Load<SoundEffect>("SoundEffect/button1");
            SoundBuy1 = game.Content.Load<SoundEffect>("SoundEffect/buy1");
            SoundCatch1 = game.Content.Load<SoundEffect>("SoundEffect/catch1");
            SoundClick1 = game.Content.Load<SoundEffect>("SoundEffect/click1");
            SoundDiamond1 = game.Content.Load<SoundEffect>("SoundEffect/diamond1");
            SoundGameOver1 = game.Content.Load<SoundEffect>("SoundEffect/gameover1");
            SoundGold1 = game.Content.Load<SoundEffect>("SoundEffect/gold1");
            SoundGold2 = game.Content.Load<SoundEffect>("SoundEffect/gold2");
            SoundLose1 = game.Content.Load<SoundEffect>("SoundEffect/lose1");
            SoundMoney1 = game.Content.Load<SoundEffect>("SoundEffect/money1");
            SoundNoMoney1 = game.Content.Load<SoundEffect>("SoundEffect/nomoney1");
            SoundRock1 = game.Content.Load<SoundEffect>("SoundEffect/rock1");
            SoundRope1 = game.Content.Load<SoundEffect>("SoundEffect/rope1");
            SoundRope2 = game.Content.Load<SoundEffect>("SoundEffect/rope2");
            SoundRope3 = game.Content.Load<SoundEffect>("SoundEffect/rope3");
            SoundSelect1 = game.Content.Load<SoundEffect>("SoundEffect/select1");
            SoundTime1 = game.Content.Load<SoundEffect>("SoundEffect/time1");
            SoundTitle1 = game.Content.Load<SoundEffect>("SoundEffect/title1");
            SoundWin1 = game.Content.Load<SoundEffect>("SoundEffect/win1");
            
            #region 加载字库

            FontBig = game.Content.Load<SpriteFont>("SpriteFont/big");
            FontMedium = game.Content.Load<SpriteFont>("SpriteFont/Medium");
            // Same asset name as FontMedium. ContentManager returns its cached instance for a
            // repeated name, so FontMedium and FontSpeech hold the same SpriteFont object.
            FontSpeech = game.Content.Load<SpriteFont>("SpriteFont/Medium");

            // DefaultFont is a SpriteFont asset, separate from the bitmap letter table in
            // DefaultFontOffsets.
            DefaultFont = game.Content.Load<SpriteFont>("SpriteFont/Default");
            #endregion

            // Each texture load is independent of the others, so their order here does not matter.
            // Only the lazily loaded properties are left out of this method.
            TextureBag1 = game.Content.Load<Texture2D>("texture/bag1");

            TextureBomb1 = game.Content.Load<Texture2D>("texture/bomb1");
            TextureBomb2 = game.Content.Load<Texture2D>("texture/bomb2");
            TextureBombBack1 = game.Content.Load<Texture2D>("texture/bombBack1");
            TextureBook1 = game.Content.Load<Texture2D>("texture/book1");

            TextureButton1 = game.Content.Load<Texture2D>("texture/button1");
            TextureButton2 = game.Content.Load<Texture2D>("texture/button2");
            TextureDefaultFont1 = game.Content.Load<Texture2D>("texture/defaultFont");
            TextureEndless1 = game.Content.Load<Texture2D>("texture/endless1");
            TextureEndless2 = game.Content.Load<Texture2D>("texture/endless2");
            TextureFlower1 = game.Content.Load<Texture2D>("texture/flower1");
            
            TextureFood1 = game.Content.Load<Texture2D>("texture/food1");
            TextureGO = game.Content.Load<Texture2D>("texture/go");
            // A one-element array built from texture/gold10, so index 0 is its only valid slot.
            TextureGold1 = new Texture2D[]
            {
                game.Content.Load<Texture2D>("texture/gold10"),
            };
            TextureGold2 = game.Content.Load<Texture2D>("texture/gold2");
            TextureGold3 = game.Content.Load<Texture2D>("texture/gold3");
            TextureGoldRock = game.Content.Load<Texture2D>("texture/goldrock");
            TextureLava1 = game.Content.Load<Texture2D>("texture/lava1");

            TextureMenu1 = game.Content.Load<Texture2D>("texture/menu1");
            TextureMine1 = game.Content.Load<Texture2D>("texture/mine1");
            TextureMine2 = game.Content.Load<Texture2D>("texture/mine2");
            TextureMiner1 = game.Content.Load<Texture2D>("texture/miner1");
            TextureMoneyBack1 = game.Content.Load<Texture2D>("texture/moneyBack1");
            TextureMoneyFont = game.Content.Load<Texture2D>("texture/money");
            TextureMoneyProgress1 = game.Content.Load<Texture2D>("texture/moneyProgress1");
            TextureMoneyProgress2 = game.Content.Load<Texture2D>("texture/moneyProgress2");

            TextureNews1 = game.Content.Load<Texture2D>("texture/news1");
            TexturePause1 = game.Content.Load<Texture2D>("texture/pause1");

            
            TextureRock1 = game.Content.Load<Texture2D>("texture/rock1");
            TextureRock2 = game.Content.Load<Texture2D>("texture/rock2");
            TextureRock3 = game.Content.Load<Texture2D>("texture/rock3");

            
            TextureShopFont = game.Content.Load<Texture2D>("texture/shopfont");
            

            TextureDiamond1 = game.Content.Load<Texture2D>("texture/diamond1");

            TextureAnimal1Animation = game.Content.Load<Texture2D>("texture/animal1Animation");
            TextureTrash1 = game.Content.Load<Texture2D>("texture/trash1");
            TextureHook1 = game.Content.Load<Texture2D>("texture/hook1");
            TextureRope1 = game.Content.Load<Texture2D>("texture/rope1");

            TextureSpecial1 = game.Content.Load<Texture2D>("texture/special1");

            TextureTitle1 = game.Content.Load<Texture2D>("texture/title1");
            TextureTimeBack1 = game.Content.Load<Texture2D>("texture/timeBack1");

            TextureTimeFont1 = game.Content.Load<Texture2D>("texture/timeFont");
            // Assigned the same object as TextureTimeFont1 instead of loading a second texture.
            TextureTimeFont2 = TextureTimeFont1;

            TextureSky1 = game.Content.Load<Texture2D>("texture/sky1");
            TextureSky2 = game.Content.Load<Texture2D>("texture/sky2");

            

            TextureCloud1 = game.Content.Load<Texture2D>("texture/cloud1");
            TextureVolcano1 = game.Content.Load<Texture2D>("texture/volcano1");

            TextureSmoke1 = game.Content.Load<Texture2D>("texture/smoke1");


            ////加载货币字体偏移
            MoneyFontOffsets.Add('0', new Rectangle(3, 4, 17, 27));
            // Money glyphs share row y 4 and height 27 and run left to right, with widths from 10
            // to 19. For example, '0' spans x 3 to 19 and '1' starts at x 21.
            MoneyFontOffsets.Add('1', new Rectangle(21, 4, 15, 27));
            MoneyFontOffsets.Add('2', new Rectangle(38, 4, 17, 27));
            MoneyFontOffsets.Add('3', new Rectangle(57, 4, 17, 27));
            MoneyFontOffsets.Add('4', new Rectangle(75, 4, 19, 27));
            MoneyFontOffsets.Add('5', new Rectangle(95, 4, 17, 27));
            MoneyFontOffsets.Add('6', new Rectangle(115, 4, 18, 27));
            MoneyFontOffsets.Add('7', new Rectangle(133, 4, 16, 27));
            MoneyFontOffsets.Add('8', new Rectangle(150, 4, 17, 27));
            MoneyFontOffsets.Add('9', new Rectangle(169, 4, 18, 27));
            MoneyFontOffsets.Add('.', new Rectangle(188, 4, 10, 27));

            ///货币商店
            ShopFontOffsets.Add('0', new Rectangle(6, 4, 23, 30));
            // Shop glyphs share row y 4 and height 30, taller than the money glyphs. '$' (x 286,
            // width 24) and '!' (x 313, width 15) follow '.', which ends at x 282.
            ShopFontOffsets.Add('1', new Rectangle(33, 4, 19, 30));
            ShopFontOffsets.Add('2', new Rectangle(58, 4, 23, 30));
            ShopFontOffsets.Add('3', new Rectangle(84, 4, 24, 30));
            ShopFontOffsets.Add('4', new Rectangle(110, 4, 25, 30));
            ShopFontOffsets.Add('5', new Rectangle(137, 4, 24, 30));
            ShopFontOffsets.Add('6', new Rectangle(163, 4, 24, 30));
            ShopFontOffsets.Add('7', new Rectangle(190, 4, 23, 30));
            ShopFontOffsets.Add('8', new Rectangle(216, 4, 23, 30));
            ShopFontOffsets.Add('9', new Rectangle(242, 4, 24, 30));
            ShopFontOffsets.Add('.', new Rectangle(269, 4, 14, 30));
            ShopFontOffsets.Add('$', new Rectangle(286, 4, 24, 30));
            ShopFontOffsets.Add('!', new Rectangle(313, 4, 15, 30));
            
            ////加载时间字体
            TimeFont1Offsets.Add('0', new Rectangle(11, 18, 19, 25));
            // Time glyphs sit on row y 18 with height 25, packed almost edge to edge. For example,
            // '0' spans x 11 to 29 and '1' begins at x 30.
            TimeFont1Offsets.Add('1', new Rectangle(30, 18, 15, 25));
            TimeFont1Offsets.Add('2', new Rectangle(47, 18, 19, 25));
            TimeFont1Offsets.Add('3', new Rectangle(66, 18, 17, 25));
            TimeFont1Offsets.Add('4', new Rectangle(84, 18, 18, 25));
            TimeFont1Offsets.Add('5', new Rectangle(102, 18, 18, 25));
            TimeFont1Offsets.Add('6', new Rectangle(121, 18, 18, 25));
            TimeFont1Offsets.Add('7', new Rectangle(139, 18, 18, 25));
            TimeFont1Offsets.Add('8', new Rectangle(157, 18, 18, 25));
            TimeFont1Offsets.Add('9', new Rectangle(175, 18, 18, 25));
            TimeFont1Offsets.Add('.', new Rectangle(194, 18, 10, 25));
            
            // Same x positions, widths and height as TimeFont1Offsets, moved down 48 pixels to row
            // y 66, so text laid out from either table has identical spacing.
            TimeFont2Offsets.Add('0', new Rectangle(11, 66, 19, 25));
            TimeFont2Offsets.Add('1', new Rectangle(30, 66, 15, 25));
            TimeFont2Offsets.Add('2', new Rectangle(47, 66, 19, 25));
            TimeFont2Offsets.Add('3', new Rectangle(66, 66, 17, 25));
            TimeFont2Offsets.Add('4', new Rectangle(84, 66, 18, 25));
            TimeFont2Offsets.Add('5', new Rectangle(102, 66, 18, 25));
            TimeFont2Offsets.Add('6', new Rectangle(121, 66, 18, 25));
            TimeFont2Offsets.Add('7', new Rectangle(139, 66, 18, 25));
            TimeFont2Offsets.Add('8', new Rectangle(157, 66, 18, 25));
            TimeFont2Offsets.Add('9', new Rectangle(175, 66, 18, 25));
            TimeFont2Offsets.Add('.', new Rectangle(194, 66, 10, 25));

            // Lowercase a to m sit on row y 21 and n to z on row y 69, 48 pixels lower. Every
            // default glyph is 38 high, and widths vary from 9 for 'i' to 30 for 'm'.
            DefaultFontOffsets.Add('a', new Rectangle(17, 21, 23, 38));
            DefaultFontOffsets.Add('b', new Rectangle(50, 21, 21, 38));
            DefaultFontOffsets.Add('c', new Rectangle(80, 21, 22, 38));
            DefaultFontOffsets.Add('d', new Rectangle(110, 21, 22, 38));
            DefaultFontOffsets.Add('e', new Rectangle(142, 21, 22, 38));
            DefaultFontOffsets.Add('f', new Rectangle(172, 21, 17, 38));
            DefaultFontOffsets.Add('g', new Rectangle(195, 21, 22, 38));
            DefaultFontOffsets.Add('h', new Rectangle(228, 21, 21, 38));
            DefaultFontOffsets.Add('i', new Rectangle(260, 21, 9, 38));
            DefaultFontOffsets.Add('j', new Rectangle(276, 21, 14, 38));
            DefaultFontOffsets.Add('k', new Rectangle(301, 21, 21, 38));
            DefaultFontOffsets.Add('l', new Rectangle(330, 21, 10, 38));
            DefaultFontOffsets.Add('m', new Rectangle(351, 21, 30, 38));
            DefaultFontOffsets.Add('n', new Rectangle(18, 69, 21, 38));
            DefaultFontOffsets.Add('o', new Rectangle(49, 69, 23, 38));
            DefaultFontOffsets.Add('p', new Rectangle(81, 69, 22, 38));
            DefaultFontOffsets.Add('q', new Rectangle(112, 69, 22, 38));
            DefaultFontOffsets.Add('r', new Rectangle(144, 69, 17, 38));
            DefaultFontOffsets.Add('s', new Rectangle(167, 69, 22, 38));
            DefaultFontOffsets.Add('t', new Rectangle(197, 69, 15, 38));
            DefaultFontOffsets.Add('u', new Rectangle(221, 69, 20, 38));
            DefaultFontOffsets.Add('v', new Rectangle(250, 69, 23, 38));
            DefaultFontOffsets.Add('w', new Rectangle(280, 69, 29, 38));
            DefaultFontOffsets.Add('x', new Rectangle(317, 69, 23, 38));
            DefaultFontOffsets.Add('y', new Rectangle(348, 69, 22, 38));
            DefaultFontOffsets.Add('z', new Rectangle(377, 69, 22, 38));
            
            DefaultFontOffsets.Add('A', new Rectangle(16, 141, 29, 38));
            DefaultFontOffsets.Add('B', new Rectangle(54, 141, 24, 38));
            DefaultFontOffsets.Add('C', new Rectangle(88, 141, 28, 38));
            DefaultFontOffsets.Add('D', new Rectangle(126, 141, 26, 38));
            DefaultFontOffsets.Add('E', new Rectangle(163, 141, 25, 38));
            DefaultFontOffsets.Add('F', new Rectangle(198, 141, 23, 38));
            DefaultFontOffsets.Add('G', new Rectangle(231, 141, 29, 38));
            DefaultFontOffsets.Add('H', new Rectangle(271, 141, 25, 38));
            DefaultFontOffsets.Add('I', new Rectangle(309, 141, 10, 38));
            DefaultFontOffsets.Add('J', new Rectangle(17, 189, 20, 38));
            DefaultFontOffsets.Add('K', new Rectangle(48, 189, 27, 38));
            DefaultFontOffsets.Add('L', new Rectangle(83, 189, 22, 38));
            DefaultFontOffsets.Add('M', new Rectangle(115, 189, 29, 38));
            DefaultFontOffsets.Add('N', new Rectangle(156, 189, 25, 38));
            DefaultFontOffsets.Add('O', new Rectangle(192, 189, 29, 38));
            DefaultFontOffsets.Add('P', new Rectangle(232, 189, 25, 38));
            DefaultFontOffsets.Add('Q', new Rectangle(266, 189, 30, 38));
            DefaultFontOffsets.Add('R', new Rectangle(306, 189, 27, 38));
            DefaultFontOffsets.Add('S', new Rectangle(342, 189, 25, 38));
            DefaultFontOffsets.Add('T', new Rectangle(376, 189, 26, 38));
            DefaultFontOffsets.Add('U', new Rectangle(19, 237, 25, 38));
            DefaultFontOffsets.Add('V', new Rectangle(53, 237, 29, 38));
            DefaultFontOffsets.Add('W', new Rectangle(89, 237, 37, 38));
            DefaultFontOffsets.Add('X', new Rectangle(133, 237, 28, 38));
            DefaultFontOffsets.Add('Y', new Rectangle(168, 237, 28, 38));
            DefaultFontOffsets.Add('Z', new Rectangle(204, 237, 25, 38));

            // Punctuation uses row y 285, 48 below the last uppercase row. Its x positions are
            // spread wider than the glyph widths; for example, '(' ends at x 78 and ')' starts at
            // x 111.
            DefaultFontOffsets.Add('!', new Rectangle(19, 285, 10, 38));
            DefaultFontOffsets.Add('\"', new Rectangle(40, 285, 15, 38));
            DefaultFontOffsets.Add('(', new Rectangle(64, 285, 15, 38));
            DefaultFontOffsets.Add(')', new Rectangle(111, 285, 15, 38));
            DefaultFontOffsets.Add(',', new Rectangle(158, 285, 11, 38));
            DefaultFontOffsets.Add('.', new Rectangle(203, 285, 11, 38));
            DefaultFontOffsets.Add('^', new Rectangle(246, 285, 21, 38));
            DefaultFontOffsets.Add('&', new Rectangle(298, 285, 26, 38));
            DefaultFontOffsets.Add('*', new Rectangle(355, 285, 17, 38));
            DefaultFontOffsets.Add('?', new Rectangle(381, 285, 24, 38));
            // The space is stored like a glyph, 15 pixels wide, so a lookup for ' ' succeeds like
            // any letter.
            DefaultFontOffsets.Add(' ', new Rectangle(410, 285, 15, 38));

            // Each effect is registered under a key and then given a draw order. XNA draws lower
            // DrawOrder values first. trail1 (9) is drawn under the effects at 20 (buy1, bomb1,
            // spark1, star1 to star4, hook1). Those in turn are drawn under the effects at 100
            // (mine1, trail2, trail3, select1, score1 to score4).
            GameEffects.Add("buy1", "buy1");
            // Each DrawOrder assignment reads back, through the manager's string indexer, the
            // entry added on the line before, so it depends on that Add having run.
            GameEffects["buy1"].DrawOrder = 20;
            GameEffects.Add("bomb1", "bomb1");
            GameEffects["bomb1"].DrawOrder = 20;
            GameEffects.Add("mine1", "mine1");
            GameEffects["mine1"].DrawOrder = 100;
            GameEffects.Add("spark1", "spark1");
            GameEffects["spark1"].DrawOrder = 20;
            GameEffects.Add("star1", "star1");
            GameEffects["star1"].DrawOrder = 20;
            GameEffects.Add("star2", "star2");
            GameEffects["star2"].DrawOrder = 20;
            GameEffects.Add("star3", "star3");
            GameEffects["star3"].DrawOrder = 20;
            GameEffects.Add("star4", "star4");
            GameEffects["star4"].DrawOrder = 20;
            GameEffects.Add("hook1", "hook1");
            GameEffects["hook1"].DrawOrder = 20;
            GameEffects.Add("trail1", "trail1");
            // An effect that must appear beneath trail1 needs a DrawOrder below 9.
            GameEffects["trail1"].DrawOrder = 9;
            GameEffects.Add("trail2", "trail2");
            GameEffects["trail2"].DrawOrder = 100;
            GameEffects.Add("trail3", "trail3");
            GameEffects["trail3"].DrawOrder = 100;
            GameEffects.Add("select1", "select1");
            GameEffects["select1"].DrawOrder = 100;
            GameEffects.Add("score1", "score1");
            // Effects with equal DrawOrder, such as the four score effects at 100, get no order
            // among themselves from these assignments.
            GameEffects["score1"].DrawOrder = 100;
            GameEffects.Add("score2", "score2");
            GameEffects["score2"].DrawOrder = 100;
            GameEffects.Add("score3", "score3");
            GameEffects["score3"].DrawOrder = 100;
            GameEffects.Add("score4", "score4");
            GameEffects["score4"].DrawOrder = 100;
        }
        #endregion
    }
}
