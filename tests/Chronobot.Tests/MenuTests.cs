using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Chronobot;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

// The mouse (MouseMapped) is static and also read by the robot in the other classes' tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The sound banks GameEngine opens (needs ALSOFT_DRIVERS=null without a sound card), and the
/// little content the screens measure: a font for the briefing, the 0x0 continue button.
/// </summary>
public class MenuFixture : IDisposable
{
    public readonly AudioEngine Engine;
    public readonly WaveBank Waves;
    public readonly SoundBank Sounds;

    public MenuFixture()
    {
        Directory.SetCurrentDirectory(AppContext.BaseDirectory); // the game's relative paths
        Engine = new AudioEngine("Content/Audio/Chronobot.xgs");
        Waves = new WaveBank(Engine, "Content/Audio/WaveBank.xwb");
        Sounds = new SoundBank(Engine, "Content/Audio/SoundBank.xsb");
        Texture2D none = (Texture2D)RuntimeHelpers.GetUninitializedObject(typeof(Texture2D));
        GC.SuppressFinalize(none);
        Victory.continuens = none;
        MessageScreen.messageFont = new SpriteFont(none, new List<Rectangle> { Rectangle.Empty },
            new List<Rectangle> { Rectangle.Empty }, new List<char> { ' ' }, 10, 0,
            new List<Vector3> { Vector3.Zero }, ' ');
    }

    public void Dispose()
    {
        Sounds.Dispose();
        Waves.Dispose();
        Engine.Dispose();
    }
}

/// <summary>
/// The menus as the game runs them: MainMenu.Update each frame, with the mouse GameEngine would
/// have read, and the progress file in the working directory.
/// </summary>
public class MenuTests : IClassFixture<MenuFixture>, IDisposable
{
    const string LEVEL1 = "Content/Levels/Level01.level";
    const string LEVEL2 = "Content/Levels/Level02.level";
    readonly SoundBank sb;

    public MenuTests(MenuFixture fixture)
    {
        sb = fixture.Sounds;
        File.Delete(MainMenu.PROGRESS_PATH);
        SetMouse(0, 0, false);
    }

    public void Dispose()
    {
        SetMouse(0, 0, false);
    }

    static void SetMouse(int x, int y, bool down)
    {
        ButtonState left = down ? ButtonState.Pressed : ButtonState.Released;
        typeof(MouseMapped).GetField("lastState", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null,
            new MouseState(x, y, 0, left, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
    }

    static T Get<T>(object o, string field)
    {
        return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }

    /// <summary>
    /// A press and a release at (x, y), one frame each.
    /// </summary>
    void Click(MainMenu menu, int x, int y)
    {
        SetMouse(x, y, true);
        menu.Update(new GameTime(), sb);
        SetMouse(x, y, false);
        menu.Update(new GameTime(), sb);
    }

    void ClickButton(MainMenu menu, string bounds)
    {
        Point p = Get<Rectangle>(menu, bounds).Center;
        Click(menu, p.X, p.Y);
    }

    static List<string> Progress()
    {
        return LevelSerializer.LoadString(MainMenu.PROGRESS_PATH);
    }

    static string Playing(LevelView view)
    {
        return Get<List<string>>(view, "levels")[Get<int>(view, "currLevel")];
    }

    [Fact]
    public void StartPlaysTheMainLevelsInOrderWithTheBonusAndRecordsEachInTheProgressFile()
    {
        MainMenu menu = new MainMenu();
        ClickButton(menu, "startBounds");
        LevelView view = Assert.IsType<LevelView>(Get<object>(menu, "childScreen"));
        Assert.Equal(LEVEL1, Playing(view));
        Assert.Equal(new[] { LEVEL1 }, Progress());

        Click(menu, 400, 300); // closes the briefing
        Level level = Get<Level>(view, "l");
        level.board.bot.Money.Amount = 12000;
        KillWin kills = level.VicSetList.SelectMany(s => s.VicConds).OfType<KillWin>().Single();
        for (int i = 0; i < kills.Req; i++)
            level.board.NotifyEnemyKilled(new Enemy(Vector2.Zero, Vector2.UnitX, new Rectangle(0, 0, 800, 600), level.board), null);
        menu.Update(new GameTime(), sb);
        Assert.True(Get<bool>(level, "victory")); // the win panel is drawn

        Click(menu, 325, 350); // its continue button
        Assert.Equal(LEVEL2, Playing(view));
        Assert.Equal(new[] { LEVEL1, LEVEL2 }, Progress());
        // Raised to the 30000 floor, then the 10000 bonus.
        Assert.Equal(40000, Get<Level>(view, "l").board.bot.Money.Amount);
    }

    [Fact]
    public void HoldingRRestartsTheLevelOnce()
    {
        MethodInfo setKeys = typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static);
        MainMenu menu = new MainMenu();
        ClickButton(menu, "startBounds");
        LevelView view = Assert.IsType<LevelView>(Get<object>(menu, "childScreen"));
        Level first = Get<Level>(view, "l");
        try
        {
            setKeys.Invoke(null, new object[] { new List<Keys> { Keys.R } });
            menu.Update(new GameTime(), sb);
            Level restarted = Get<Level>(view, "l");
            Assert.NotSame(first, restarted);
            menu.Update(new GameTime(), sb);
            Assert.Same(restarted, Get<Level>(view, "l"));
        }
        finally
        {
            setKeys.Invoke(null, new object[] { new List<Keys>() });
        }
    }

    [Fact]
    public void LoadStartsOnlyTheLevelsInTheProgressFile()
    {
        ClickButton(new MainMenu(), "startBounds"); // enters Level01
        MainMenu menu = new MainMenu(); // the next run of the game
        ClickButton(menu, "loadBounds");
        LoadGame load = Assert.IsType<LoadGame>(Get<object>(menu, "childScreen"));

        // Rows of 30 from y 80: Tutorials/Tutorial01, Level01, Level02, Back.
        Click(menu, 200, 155);
        Assert.Null(Get<object>(load, "childScreen"));
        Click(menu, 200, 125);
        LevelView view = Assert.IsType<LevelView>(Get<object>(load, "childScreen"));
        Assert.Equal(LEVEL1, Playing(view));
        // It goes on through the main levels alone, as Start does.
        Assert.Equal(new[] { LEVEL1, LEVEL2 }, Get<List<string>>(view, "levels"));
    }

    [Fact]
    public void TutorialPlaysTheTutorialLevel()
    {
        MainMenu menu = new MainMenu();
        ClickButton(menu, "tutorialBounds");
        LevelView view = Assert.IsType<LevelView>(Get<object>(menu, "childScreen"));
        Assert.True(Get<bool>(view, "tutMode"));
        Assert.Equal("Content/Levels/Tutorials/Tutorial01.level", Playing(view));
    }

    [Fact]
    public void ExitButtonEndsTheMenu()
    {
        MainMenu menu = new MainMenu();
        menu.Update(new GameTime(), sb);
        Assert.False(menu.Exited());
        ClickButton(menu, "exitBounds");
        Assert.True(menu.Exited());
    }
}
