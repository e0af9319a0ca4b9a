/*
 * Round-trips levels and progress lists through LevelSerializer using temporary files. One test
 * saves a fully set-up level and checks each value after loading it back. The others check that
 * saving over a longer file gives the same bytes as a fresh save, that cut-off files either throw
 * on load or are read partially, and that the file is released afterwards. OpenAlone checks that
 * release by asking for exclusive access.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Chronobot;
using Xunit;

public class SerializationTests
{
    [Fact]
    public void LevelKeepsItsValuesThroughSaveAndLoad()
    {
        MapPath mp = new MapPath(
            new List<MapPoint> { new MapPoint(2, 5), new MapPoint(3, 5), new MapPoint(4, 5) },
            new List<MapPoint> { new MapPoint(2, 5) },
            new List<MapPoint> { new MapPoint(4, 5) });
        // Enemy types ScoutEnemy and Boss and bomb types CountdownBomb and MagneticBomb, which
        // come back as the Has… and …Enabled flags checked below.
        Level level = new Level(mp, 20, new List<Victory>(), new List<Loss>(),
            new List<Type> { typeof(ScoutEnemy), typeof(Boss) },
            new List<Type> { typeof(CountdownBomb), typeof(MagneticBomb) }, "Hold the line.");
        level.VicSetList.Add(new AndVicCondSet(new List<Victory> { new KillWin(12), new TimeWin(90) }));
        level.VicSetList.Add(new AndVicCondSet(new List<Victory> { new BossWin(2), new PlaceWin() }));
        level.LossSetList.Add(new AndLossCondSet(new List<Loss> { new DefaultLoss() }));
        EnemyWave wave = new EnemyWave();
        wave.SpawnTimes = 30;
        wave.WaveSize = 4;
        wave.TroopType = typeof(Boss);
        wave.Immunities.Add(typeof(MagneticBomb));
        wave.CanDisableTypes.Add(typeof(CountdownBomb));
        level.Waves.Add(wave);

        // GetTempFileName creates an empty file, so Save writes over an existing file here.
        string file = System.IO.Path.GetTempFileName();
        LevelSerializer.Save(level, file);
        Level back = LevelSerializer.Load(file);
        File.Delete(file);

        Assert.Equal(new[] { 2, 3, 4 }, back.mp.path.Select(p => p.X));
        Assert.Equal(5, back.mp.spawnPoints[0].Y);
        Assert.Equal(4, back.mp.baseLocations[0].X);
        Assert.Equal(20, back.NumTilesX);
        Assert.Equal("Hold the line.", back.Message);
        // Only the listed types come back set: ShootingEnemy and the proximity bomb stay false.
        Assert.True(back.HasScoutEnemy && back.HasBosses && !back.HasShootingEnemy);
        Assert.True(back.EMEnabled && !back.ProximityEnabled);

        List<Victory> first = back.VicSetList[0].VicConds;
        List<Victory> second = back.VicSetList[1].VicConds;
        Assert.Equal(12, ((KillWin)first[0]).Req);
        Assert.Equal(90, ((TimeWin)first[1]).GetTimeReq());
        Assert.Equal(2, ((BossWin)second[0]).NumBossesToDestroy);
        Assert.IsType<PlaceWin>(second[1]);
        Assert.IsType<DefaultLoss>(Assert.Single(Assert.Single(back.LossSetList).LossConds));

        EnemyWave w = Assert.Single(back.Waves);
        Assert.Equal(30, w.SpawnTimes);
        Assert.Equal(4, w.WaveSize);
        Assert.Equal(typeof(Boss), w.TroopType);
        Assert.Equal(typeof(MagneticBomb), Assert.Single(w.Immunities));
        Assert.Equal(typeof(CountdownBomb), Assert.Single(w.CanDisableTypes));
    }

    static Level Straight(string message)
    {
        MapPath mp = new MapPath(new List<MapPoint> { new MapPoint(2, 5), new MapPoint(3, 5) },
            new List<MapPoint> { new MapPoint(2, 5) }, new List<MapPoint> { new MapPoint(3, 5) });
        return new Level(mp, 20, new List<Victory>(), new List<Loss>(), new List<Type>(), new List<Type>(), message);
    }

    /// <summary>
    /// Fails while another stream still holds the file open.
    /// </summary>
    static void OpenAlone(string file)
    {
        // FileShare.None makes the open throw an IOException while any other handle to the file is
        // open.
        new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
    }

    [Fact]
    public void SavingOverALongerLevelLeavesNoOldBytes()
    {
        string file = System.IO.Path.GetTempFileName();
        string fresh = System.IO.Path.GetTempFileName();
        // A 500-character message first, then "short" over it; any tail of the longer save left
        // behind would make the two files differ.
        LevelSerializer.Save(Straight(new string('x', 500)), file);
        LevelSerializer.Save(Straight("short"), file);
        LevelSerializer.Save(Straight("short"), fresh);

        Assert.Equal(File.ReadAllBytes(fresh), File.ReadAllBytes(file));
        File.Delete(file);
        File.Delete(fresh);
    }

    [Fact]
    public void ATruncatedLevelFailsToLoadAndIsClosed()
    {
        string file = System.IO.Path.GetTempFileName();
        LevelSerializer.Save(Straight("Hold the line."), file);
        byte[] bytes = File.ReadAllBytes(file);
        // Drops the last 4 bytes so the load runs out of data.
        File.WriteAllBytes(file, bytes.Take(bytes.Length - 4).ToArray());

        // Any exception type passes, as long as Load throws.
        Assert.ThrowsAny<Exception>(() => LevelSerializer.Load(file));
        OpenAlone(file);
        File.Delete(file);
    }

    [Fact]
    public void ProgressListReadsBackAndMissingFileIsEmpty()
    {
        string file = System.IO.Path.GetTempFileName();
        List<string> progress = new List<string> { "Content/Levels/level1.level", "Content/Levels/level2.level" };

        LevelSerializer.SaveProgress(progress, file);
        Assert.Equal(progress, LevelSerializer.LoadString(file));

        // A broken file reads as far as it goes and is closed.
        File.WriteAllBytes(file, File.ReadAllBytes(file).Take(20).ToArray());
        LevelSerializer.LoadString(file);
        OpenAlone(file);

        File.Delete(file);
        // Once the file is deleted, LoadString returns an empty list.
        Assert.Empty(LevelSerializer.LoadString(file));
    }
}
