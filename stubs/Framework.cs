// A stand-in for XNA 3.1, for the level editor's build under Mono: Game and GameTime, the
// ContentManager (blank placeholder textures and a fixed-width font, one object per asset name),
// audio that plays nothing, input that reads nothing, and the namespaces the game's files import.
// Only the members that the editor, ContentHolder and the game's src/ call are here.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// The time of one update; the game's code reads nothing from it.
    /// </summary>
    public class GameTime
    {
    }

    /// <summary>
    /// A game with no window and no loop: nothing calls its overridable steps.
    /// </summary>
    public class Game
    {
        private readonly ContentManager content = new ContentManager(null, "");

        public ContentManager Content
        {
            get { return content; }
        }

        public GraphicsDevice GraphicsDevice { get; private set; }

        protected virtual void Initialize()
        {
        }

        protected virtual void LoadContent()
        {
        }

        protected virtual void Update(GameTime gameTime)
        {
        }

        protected virtual void Draw(GameTime gameTime)
        {
        }

        public void Exit()
        {
        }
    }

    /// <summary>
    /// Holds a game's preferred back-buffer size.
    /// </summary>
    public class GraphicsDeviceManager
    {
        public GraphicsDeviceManager(Game game)
        {
        }

        public int PreferredBackBufferWidth { get; set; }
        public int PreferredBackBufferHeight { get; set; }
    }
}

namespace Microsoft.Xna.Framework.Content
{
    /// <summary>
    /// Hands out a blank 64x64 Texture2D or a fixed-width SpriteFont for any asset name, the same
    /// object each time the same name is loaded.
    /// </summary>
    public class ContentManager
    {
        private const int PLACEHOLDER_SIZE = 64;

        private readonly Dictionary<string, object> loaded = new Dictionary<string, object>();

        public ContentManager(IServiceProvider serviceProvider, string rootDirectory)
        {
            RootDirectory = rootDirectory;
        }

        public string RootDirectory { get; set; }

        public T Load<T>(string assetName)
        {
            object asset;
            if (!loaded.TryGetValue(assetName, out asset))
            {
                if (typeof(T) == typeof(SpriteFont))
                    asset = new SpriteFont();
                else if (typeof(T) == typeof(Texture2D))
                    asset = new Texture2D(PLACEHOLDER_SIZE, PLACEHOLDER_SIZE);
                else
                    throw new NotSupportedException("The XNA stand-in loads no " + typeof(T).Name);
                loaded.Add(assetName, asset);
            }
            return (T)asset;
        }
    }
}

namespace Microsoft.Xna.Framework.Audio
{
    /// <summary>
    /// An XACT engine that reads no settings file.
    /// </summary>
    public class AudioEngine
    {
        public AudioEngine(string settingsFile)
        {
        }

        public void Update()
        {
        }
    }

    /// <summary>
    /// A wave bank that reads no file.
    /// </summary>
    public class WaveBank
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
        }
    }

    /// <summary>
    /// A sound bank whose cues play nothing.
    /// </summary>
    public class SoundBank
    {
        public SoundBank(AudioEngine audioEngine, string filename)
        {
        }

        public Cue GetCue(string name)
        {
            return new Cue();
        }

        public void PlayCue(string name)
        {
        }
    }

    /// <summary>
    /// A silent cue that only remembers whether it was played.
    /// </summary>
    public class Cue : IDisposable
    {
        internal Cue()
        {
        }

        public bool IsPlaying { get; private set; }

        public void Play()
        {
            IsPlaying = true;
        }

        public void Dispose()
        {
        }
    }
}

namespace Microsoft.Xna.Framework.Input
{
    public enum ButtonState
    {
        Released,
        Pressed
    }

    /// <summary>
    /// A mouse position, wheel and buttons; Mouse.GetState gives the default: (0, 0), all released.
    /// </summary>
    public struct MouseState
    {
        public MouseState(int x, int y, int scrollWheel, ButtonState leftButton, ButtonState middleButton,
                          ButtonState rightButton, ButtonState xButton1, ButtonState xButton2) : this()
        {
            X = x;
            Y = y;
            ScrollWheelValue = scrollWheel;
            LeftButton = leftButton;
            MiddleButton = middleButton;
            RightButton = rightButton;
            XButton1 = xButton1;
            XButton2 = xButton2;
        }

        public int X { get; private set; }
        public int Y { get; private set; }
        public int ScrollWheelValue { get; private set; }
        public ButtonState LeftButton { get; private set; }
        public ButtonState MiddleButton { get; private set; }
        public ButtonState RightButton { get; private set; }
        public ButtonState XButton1 { get; private set; }
        public ButtonState XButton2 { get; private set; }
    }

    /// <summary>
    /// A mouse that reads nothing.
    /// </summary>
    public static class Mouse
    {
        public static MouseState GetState()
        {
            return new MouseState();
        }

        public static void SetPosition(int x, int y)
        {
        }
    }

    /// <summary>
    /// XNA's key codes (the Windows virtual-key values).
    /// </summary>
    public enum Keys
    {
        Tab = 9,
        Escape = 27,
        Space = 32,
        D1 = 49, D2, D3, D4, D5,
        M = 77, N, O,
        R = 82,
        U = 85,
        Y = 89,
        F2 = 113,
        LeftShift = 160
    }

    /// <summary>
    /// The keyboard as last read: no key is down.
    /// </summary>
    public struct KeyboardState
    {
        public bool IsKeyDown(Keys key)
        {
            return false;
        }

        public bool IsKeyUp(Keys key)
        {
            return true;
        }

        public Keys[] GetPressedKeys()
        {
            return new Keys[0];
        }
    }

    /// <summary>
    /// A keyboard that reads nothing.
    /// </summary>
    public static class Keyboard
    {
        public static KeyboardState GetState()
        {
            return new KeyboardState();
        }
    }
}

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// XNA 3.1's GamerServices namespace, which the game's files import but use nothing from.
    /// </summary>
    internal static class GamerServicesNamespace
    {
    }
}

namespace Microsoft.Xna.Framework.Media
{
    /// <summary>
    /// XNA 3.1's Media namespace, which the game's files import but use nothing from.
    /// </summary>
    internal static class MediaNamespace
    {
    }
}
