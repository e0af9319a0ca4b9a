/*
 * Checks the thresholds of three victory conditions by setting the board's statPack counters or
 * bomb list directly on a small level and calling checkWin, with no frames run.
 */
using System;
using System.Collections.Generic;
using Chronobot;
using Xunit;

public class ConditionTests
{
    /// <summary>
    /// A row of path tiles from (2, 5) to (8, 5), spawn points at both ends, a base in the middle.
    /// </summary>
    static Level MakeLevel()
    {
        List<MapPoint> path = new List<MapPoint>();
        for (int x = 2; x <= 8; x++)
            path.Add(new MapPoint(x, 5));
        MapPath mp = new MapPath(path,
            new List<MapPoint> { new MapPoint(2, 5), new MapPoint(8, 5) },
            new List<MapPoint> { new MapPoint(5, 5) });
        // The two-argument Level constructor, 20 tiles across.
        return new Level(mp, 20);
    }

    [Fact]
    public void TimeWinIsWonOnceItsSecondsHavePassed()
    {
        Level l = MakeLevel();
        TimeWin win = new TimeWin(60);

        // 59.9 seconds fails and 60 wins, so the time bound is inclusive.
        l.board.statPack.secondsPassed = 59.9f;
        Assert.False(win.checkWin(l));
        l.board.statPack.secondsPassed = 60f;
        Assert.True(win.checkWin(l));
    }

    [Fact]
    public void EMWinIsWonOnTheThirdKillAfterEM()
    {
        Level l = MakeLevel();
        EMWin win = new EMWin();

        // Two kills after EM are not enough; the third wins.
        l.board.statPack.killedAfterEM = 2;
        Assert.False(win.checkWin(l));
        l.board.statPack.killedAfterEM = 3;
        Assert.True(win.checkWin(l));
    }

    [Fact]
    public void PlaceWinIsWonOnceEverySpawnPointHasHadABomb()
    {
        Level l = MakeLevel();
        PlaceWin win = new PlaceWin();
        CountdownBomb onSpawn = new CountdownBomb(l.board[2, 5].Center, l.board);

        // (4, 5) is not a spawn point, so only the bomb on (2, 5) counts.
        l.board.bombs.Add(new CountdownBomb(l.board[4, 5].Center, l.board));
        l.board.bombs.Add(onSpawn);
        Assert.False(win.checkWin(l));
        // checkWin itself records the spawn point (2, 5) in targetBombPlaced, since no update has
        // run.
        Assert.Single(l.board.statPack.targetBombPlaced);

        // The first point still counts after its bomb is gone.
        l.board.bombs.Remove(onSpawn);
        l.board.bombs.Add(new CountdownBomb(l.board[8, 5].Center, l.board));
        // (2, 5) stays recorded, so a bomb on (8, 5) completes both spawn points.
        Assert.True(win.checkWin(l));
    }
}
