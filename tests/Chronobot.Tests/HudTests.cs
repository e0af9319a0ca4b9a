using Chronobot;
using Chronobot.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using System.Reflection;
using Xunit;

public class HudTests
{
    [Fact]
    public void HudFollowsTheRobotsHealthLivesAndMoney()
    {
        MapPath mp = new MapPath(
            new List<MapPoint> { new MapPoint(2, 5), new MapPoint(3, 5), new MapPoint(4, 5) },
            new List<MapPoint> { new MapPoint(2, 5) },
            new List<MapPoint> { new MapPoint(4, 5) });
        Board board = new Level(mp, 20).board;
        Robot bot = board.bot;
        InGameMenu hud = new InGameMenu(board);
        // No content is loaded in tests; Kill bursts these parts into particles.
        Robot.chronoTextures = new Texture2D[1];

        bot.UpdateHealth(-50, null);
        hud.Update(null, null);
        Assert.Equal("Health: 150   Lives: 3   Money: $40000", hud.Text);

        bot.UpdateHealth(-150, null);
        hud.Update(null, null);
        Assert.Equal("Health: 200   Lives: 2   Money: $40000", hud.Text);

        // A waypoint under the robot on a path tile makes it drop the selected countdown bomb.
        bot.Position = board[3, 5].Center;
        bot.Controller.WayPoints.Add(bot.Position);
        bot.Update(new GameTime(), board, null);
        hud.Update(null, null);
        Assert.Equal("Health: 200   Lives: 2   Money: $" + (Robot.START_MONEY - CountdownBomb.Cost()), hud.Text);

        // A drop the robot cannot pay for leaves no bomb on its tile.
        bot.Money.Amount = 0;
        bot.Position = board[2, 5].Center;
        for (int i = 0; i < 60; i++)
        {
            bot.Controller.WayPoints.Add(bot.Position);
            bot.Update(new GameTime(), board, null);
        }
        Assert.Empty(board[2, 5].Objs);
    }

    [Fact]
    public void NumberKeysSelectTheBombButtonsInOrder()
    {
        BombSelector selector = new BombSelector(true, true, true, true, true);
        FieldInfo lastKeys = typeof(BombSelector).GetField("lastState", BindingFlags.NonPublic | BindingFlags.Instance);

        // A key acts on release: down in the last frame, up in this one.
        lastKeys.SetValue(selector, new KeyboardState(Keys.D2));
        selector.Update(new GameTime(), null);
        Assert.Equal(1, selector.ActiveIndex);
        lastKeys.SetValue(selector, new KeyboardState(Keys.D3));
        selector.Update(new GameTime(), null);
        Assert.Equal(2, selector.ActiveIndex);
    }
}
