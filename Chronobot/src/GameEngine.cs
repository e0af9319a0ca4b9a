/*
 * Sets up the game window at the 800x600 design size, derives the scale from the back buffer to
 * that design space, and opens the XACT audio engine with its wave and sound banks. LoadContent
 * then fills every class's static textures and the shared font and background before building the
 * main menu. Each frame refreshes the mapped mouse, advances the audio engine and updates the
 * menu, which gets the sound bank for playing cues; the game exits once the menu reports it has
 * exited. Drawing clears to black and hands the sprite batch to the menu. The static scale, font
 * and background fields are shared with the other screens.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronobot
{
    /// <summary>
    /// The game: opens the window, loads every class's content and the XACT sound banks, and runs
    /// the main menu, which owns every other screen.
    /// </summary>
    public class GameEngine : Game
    {
        /// <summary>
        /// Every screen is laid out for an 800x600 design space; ScaleMatrix maps it to the window.
        /// </summary>
        public const int GAME_SCREEN_WIDTH = 800;
        public const int GAME_SCREEN_HEIGHT = 600;

        public static Matrix ScaleMatrix = Matrix.Identity;
        public static float ScaleX = 1f;
        public static float ScaleY = 1f;

        public static SpriteFont font;
        public static Vector2 FONT_ORIGIN = Vector2.Zero;
        public static float FONT_SCALE = 1f;
        public static Texture2D blackBackgroud;

        private GraphicsDeviceManager graphics;
        private SpriteBatch spriteBatch;
        private AudioEngine audioEngine;
        private WaveBank waveBank;
        private SoundBank soundBank;
        private MainMenu mainMenu;

        public GameEngine()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = GAME_SCREEN_WIDTH;
            graphics.PreferredBackBufferHeight = GAME_SCREEN_HEIGHT;
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            // The ratio of back buffer to design width, for example 1600 / 800 = 2. With the
            // preferred sizes set in the constructor it is 1, so ScaleMatrix is the identity.
            ScaleX = graphics.PreferredBackBufferWidth / (float)GAME_SCREEN_WIDTH;
            ScaleY = graphics.PreferredBackBufferHeight / (float)GAME_SCREEN_HEIGHT;
            ScaleMatrix = Matrix.CreateScale(ScaleX, ScaleY, 1f);
            // The audio banks are opened before base.Initialize, which runs LoadContent, so the
            // sound bank exists before the menu that Update hands it to.
            audioEngine = new AudioEngine("Content/Audio/Chronobot.xgs");
            waveBank = new WaveBank(audioEngine, "Content/Audio/WaveBank.xwb");
            soundBank = new SoundBank(audioEngine, "Content/Audio/SoundBank.xsb");
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            font = Content.Load<SpriteFont>("GameFont");
            blackBackgroud = Content.Load<Texture2D>("images\\blackBackground");

            MapTile.LoadContent(Content);
            Robot.LoadContent(Content);
            GameObject.LoadContent(Content);
            Enemy.LoadContent(Content);
            ScoutEnemy.LoadContent(Content);
            ShootingEnemy.LoadContent(Content);
            Boss.LoadContent(Content);
            CountdownBomb.LoadContent(Content);
            MotionDetectBomb.LoadContent(Content);
            MagneticBomb.LoadContent(Content);
            TeleportingBomb.LoadContent(Content);
            Decoy.LoadContent(Content);
            Bullet.LoadContent(Content);
            Victory.LoadContent(Content);
            Loss.LoadContent(Content);
            MainMenu.LoadContent(Content);
            LevelView.LoadContent(Content);

            // The menu is built only after every class's content has been loaded.
            mainMenu = new MainMenu();
        }

        protected override void Update(GameTime gameTime)
        {
            MouseMapped.Update();
            audioEngine.Update();
            mainMenu.Update(gameTime, soundBank);
            if (mainMenu.Exited())
                Exit();
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            mainMenu.Draw(spriteBatch);
            base.Draw(gameTime);
        }
    }
}
