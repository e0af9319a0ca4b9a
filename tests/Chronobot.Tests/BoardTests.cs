/*
 * Drives a Level frame by frame through Level.Update and checks how enemies, bombs, decoys, bosses
 * and the robot act on one another. Each test builds a map with Corridor or its own MapPath, parks
 * the robot by clearing its controller, and puts enemies and bombs straight into the board's
 * lists. It then steps frames with Run for a fixed count, or with RunUntil for a condition capped
 * at a frame limit. The assertions read the board afterwards: positions mapped back to tiles,
 * Destroyed and Exploded flags, the statPack counters, and the robot's health, lives and money.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Chronobot;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

/// <summary>
/// What lives on the board, played through Level.Update as the game calls it: no content and no
/// sound bank (every cue is played inside a try), on a 20-column board of 40-pixel tiles.
/// </summary>
public class BoardTests
{
    /// <summary>
    /// Every enemy built here gets these bounds; 800 wide covers the 20 columns of 40-pixel tiles
    /// (20 × 40 = 800).
    /// </summary>
    static readonly Rectangle BOUNDS = new Rectangle(0, 0, 800, 600);

    /// <summary>
    /// A corridor along row 3 from (1, 3) to (15, 3), the spawn point at (1, 3) and, if asked, the
    /// base at (15, 3). The robot is frozen at (400, 300), away from the corridor, unless a test
    /// gives it back its controller.
    /// </summary>
    static Level Corridor(bool withBase, List<Type> enemyTypes)
    {
        List<MapPoint> path = new List<MapPoint>();
        // Fifteen path tiles, x = 1 to 15 inclusive, so the spawn point and the optional base sit
        // at the two ends.
        for (int x = 1; x <= 15; x++)
            path.Add(new MapPoint(x, 3));
        List<MapPoint> bases = new List<MapPoint>();
        if (withBase)
            bases.Add(new MapPoint(15, 3));
        // enemyTypes is handed to the Level as the caller's own list; the first test clears that
        // list after construction to stop further spawns.
        return Freeze(new Level(new MapPath(path, new List<MapPoint> { new MapPoint(1, 3) }, bases), 20,
            new List<Victory>(), new List<Loss>(), enemyTypes, new List<Type>()));
    }

    /// <summary>
    /// Returns the same level so it can wrap a constructor call inline.
    /// </summary>
    static Level Freeze(Level level)
    {
        level.board.bot.Controller = null;
        return level;
    }

    static Enemy AddEnemy(Level level, int x, int y)
    {
        // The enemy starts at the tile's center heading along +X and is added to board.enemies,
        // the list the tests later watch for its removal.
        Enemy e = new Enemy(level.board[x, y].Center, Vector2.UnitX, BOUNDS, level.board);
        level.board.enemies.Add(e);
        return e;
    }

    static T AddBomb<T>(Level level, T bomb) where T : Bomb
    {
        // Generic so the caller keeps its concrete bomb type and can read fields such as Exploded
        // or TIMER_FRAMES-bound state afterwards.
        level.board.bombs.Add(bomb);
        return bomb;
    }

    static void Run(Level level, int frames)
    {
        // Each frame gets a new GameTime and a null sound bank; frames = 0 runs nothing.
        for (int i = 0; i < frames; i++)
            level.Update(new GameTime(), null);
    }

    /// <summary>
    /// Updates until done() holds, failing after max frames.
    /// </summary>
    static void RunUntil(Level level, Func<bool> done, int max)
    {
        // done() is checked before every update, so a condition already true costs no frames; with
        // max = 400 up to 400 updates run, and the assertion fails on the 401st check. done() may
        // itself assert, which then runs once per frame.
        for (int i = 0; !done(); i++)
        {
            Assert.True(i < max, "not done after " + max + " frames");
            level.Update(new GameTime(), null);
        }
    }

    [Fact]
    public void EnemiesComeFromTheSpawnPointAndDriveThePathToTheBase()
    {
        // Kept in a local so the same list held by the level can be emptied after the first spawn.
        List<Type> types = new List<Type> { typeof(Enemy) };
        Level level = Corridor(true, types);
        Board board = level.board;

        // A single frame is enough for one enemy to appear, placed on the center of the spawn tile
        // (1, 3).
        Run(level, 1);
        Enemy e = Assert.Single(board.enemies);
        Assert.Equal(board[1, 3].Center, e.Position);

        types.Clear(); // no more spawns
        // On the path every frame, until the base takes it in.
        RunUntil(level, () =>
        {
            // Because this runs inside done(), the passability check also covers the last frame
            // before the base removes the enemy.
            Assert.True(board.TileAtPosition(e.Position).IsPassable);
            return board.enemies.Count == 0;
        }, 2000);
        // e keeps its last position after it leaves board.enemies, so this confirms it was taken
        // in on the base tile (15, 3).
        Assert.Equal(board[15, 3], board.TileAtPosition(e.Position));
    }

    [Fact]
    public void ASpawnPointOnTheBoardsEdgeSpawnsEnemies()
    {
        // Three tiles whose first, (0, 3), lies in column 0, the board's left edge, and is the
        // spawn point.
        List<MapPoint> path = new List<MapPoint> { new MapPoint(0, 3), new MapPoint(1, 3), new MapPoint(2, 3) };
        Level level = Freeze(new Level(new MapPath(path, new List<MapPoint> { new MapPoint(0, 3) },
            new List<MapPoint> { new MapPoint(2, 3) }), 20,
            new List<Victory>(), new List<Loss>(), new List<Type> { typeof(Enemy) }, new List<Type>()));

        Run(level, 1);
        Assert.Single(level.board.enemies);
    }

    [Fact]
    public void EnemiesSteerAroundLiveBombs()
    {
        // From a junction at (5, 7) two equal branches, along rows 4 and 10, join again at (12, 7)
        // before the base at (14, 7). A proximity bomb (which only goes off when a tank touches it)
        // guards the upper branch.
        List<MapPoint> path = new List<MapPoint>();
        // Row 7 holds only x = 3 to 5 and 12 to 14; the stretch x = 6 to 11 on row 7 is left out
        // so the two branches are the only way across.
        for (int x = 3; x <= 14; x++)
            if (x <= 5 || x >= 12)
                path.Add(new MapPoint(x, 7));
        // Columns 5 and 12 run from row 4 to row 10, skipping row 7, which the first loop already
        // added.
        for (int y = 4; y <= 10; y++)
            if (y != 7)
            {
                path.Add(new MapPoint(5, y));
                path.Add(new MapPoint(12, y));
            }
        // Rows 4 and 10 close each branch; each side is 3 tiles up or down plus 6 across plus 3
        // back, 12 tiles either way.
        for (int x = 6; x <= 11; x++)
        {
            path.Add(new MapPoint(x, 4));
            path.Add(new MapPoint(x, 10));
        }
        Level level = Freeze(new Level(new MapPath(path, new List<MapPoint> { new MapPoint(3, 7) },
            new List<MapPoint> { new MapPoint(14, 7) }), 20,
            new List<Victory>(), new List<Loss>(), new List<Type>(), new List<Type>()));
        // (5, 5) is on the upper branch's first leg, just above the junction at (5, 7).
        AddBomb(level, new MotionDetectBomb(level.board[5, 5].Center, level.board));
        // Starting at (4, 7), one tile before the junction, so the choice of branch happens within
        // the run.
        Enemy e = AddEnemy(level, 4, 7);

        Run(level, 150);
        // After 150 frames the enemy's row must be below 7, that is still on the lower branch
        // (rows 8 to 10) and not yet back on row 7.
        Assert.True(level.board.TileAtPosition(e.Position).Y > 7, "took the guarded branch");
    }

    [Fact]
    public void CountdownBombKillsTheEnemiesInItsRadiusWhenTimeIsUp()
    {
        // No base and no spawns; the enemy at (5, 3) is one tile, 40 pixels, from the bomb at (6,
        // 3).
        Level level = Corridor(false, new List<Type>());
        Enemy e = AddEnemy(level, 5, 3);
        AddBomb(level, new CountdownBomb(level.board[6, 3].Center, level.board));

        // TIMER_FRAMES - 1 updates leave the enemy alive and the next one kills it, so the blast
        // lands on update TIMER_FRAMES exactly.
        Run(level, CountdownBomb.TIMER_FRAMES - 1);
        Assert.False(e.Destroyed);
        Run(level, 1);
        Assert.True(e.Destroyed);
        Assert.Equal(1, level.board.statPack.killedByCountdown);
        // The kill is credited to the countdown counter and pays the robot 250 over START_MONEY.
        Assert.Equal(Robot.START_MONEY + 250, level.board.bot.Money.Amount);
    }

    [Fact]
    public void ProximityBombGoesOffWhenAnEnemyComesOntoItWithTheRobotAway()
    {
        // With the base at (15, 3) the enemy at (3, 3) drives through the bomb's tile (6, 3); the
        // frozen robot at (400, 300) is far below row 3.
        Level level = Corridor(true, new List<Type>());
        MotionDetectBomb bomb = AddBomb(level, new MotionDetectBomb(level.board[6, 3].Center, level.board));
        Enemy e = AddEnemy(level, 3, 3);

        RunUntil(level, () => bomb.Exploded, 400);
        Assert.True(e.Destroyed);
        Assert.Equal(1, level.board.statPack.killedByProx);
    }

    [Fact]
    public void AProximityBombSetOffByAnothersBlastBlastsToo()
    {
        Level level = Corridor(true, new List<Type>());
        AddBomb(level, new MotionDetectBomb(level.board[6, 3].Center, level.board));
        MotionDetectBomb chained = AddBomb(level, new MotionDetectBomb(level.board[7, 3].Center, level.board));
        Enemy onFirst = AddEnemy(level, 6, 3);
        // In the chained bomb's blast radius, but neither on it nor in the first one's radius.
        Enemy nearSecond = new Enemy(chained.Position + new Vector2(30, 0), Vector2.UnitX, BOUNDS, level.board);
        level.board.enemies.Add(nearSecond);

        // Two updates are allowed: the first bomb goes off under onFirst, then the chained bomb at
        // (7, 3) reaches nearSecond.
        Run(level, 2);
        Assert.True(onFirst.Destroyed);
        Assert.True(nearSecond.Destroyed);
        // Both deaths count as proximity kills, the chained one included.
        Assert.Equal(2, level.board.statPack.killedByProx);
    }

    [Fact]
    public void ATankThatDisarmsAProximityBombSetsItOffHarmlessly()
    {
        Level level = Corridor(true, new List<Type>());
        MotionDetectBomb bomb = AddBomb(level, new MotionDetectBomb(level.board[6, 3].Center, level.board));
        // The boss's second type list names MotionDetectBomb, making it the tank in the test name;
        // its first list, immunities, is empty.
        level.board.enemies.Add(new Boss(level.board[3, 3].Center, Vector2.UnitX, BOUNDS, level.board,
            new List<Type>(), new List<Type> { typeof(MotionDetectBomb) }));
        // 20 pixels behind the boss on the same row, close enough that a harmful blast would be
        // expected to reach it.
        Enemy beside = new Enemy(level.board[3, 3].Center - new Vector2(20, 0), Vector2.UnitX, BOUNDS, level.board);
        level.board.enemies.Add(beside);

        RunUntil(level, () => bomb.Exploded, 400);
        // The bomb is marked Exploded, yet the neighbour survives and no proximity kill is
        // counted.
        Assert.False(beside.Destroyed);
        Assert.Equal(0, level.board.statPack.killedByProx);
    }

    [Fact]
    public void EMBombHoldsEnemiesUntilItsTimerRunsOut()
    {
        Level level = Corridor(true, new List<Type>());
        Enemy e = AddEnemy(level, 3, 3);
        AddBomb(level, new MagneticBomb(level.board[6, 3].Center, level.board));

        // 200 frames bring the enemy from (3, 3) into the EM bomb's hold before it reaches (6, 3).
        Run(level, 200);
        Vector2 held = e.Position;
        Assert.True(e.StoppedByEM);
        // 200 + (TIMER_FRAMES - 201) = TIMER_FRAMES - 1 updates in all, so the enemy must not have
        // moved right up to the last frame of the timer.
        Run(level, MagneticBomb.TIMER_FRAMES - 200 - 1);
        Assert.Equal(held, e.Position);
        // Within 60 more frames the hold has ended and the enemy has moved on right, while
        // EverStoppedByEM stays set.
        Run(level, 60);
        Assert.False(e.StoppedByEM);
        Assert.True(e.Position.X > held.X);
        Assert.True(e.EverStoppedByEM);
    }

    [Fact]
    public void EMBombSetOffByABlastReleasesItsEnemies()
    {
        Level level = Corridor(true, new List<Type>());
        Enemy e = AddEnemy(level, 3, 3);
        MagneticBomb em = AddBomb(level, new MagneticBomb(level.board[6, 3].Center, level.board));
        Run(level, 200);
        Assert.True(e.StoppedByEM);

        // Within the countdown bomb's blast, while the enemy is not.
        AddBomb(level, new CountdownBomb(level.board[7, 3].Center, level.board));
        // The cap of TIMER_FRAMES + 2 leaves two frames beyond the countdown for the blast to
        // destroy the EM bomb.
        RunUntil(level, () => em.Destroyed, CountdownBomb.TIMER_FRAMES + 2);
        Assert.False(e.Destroyed);
        Assert.False(e.StoppedByEM);
    }

    [Fact]
    public void ANewBombOnRubbleIsALiveBomb()
    {
        Level level = Corridor(true, new List<Type>());
        AddBomb(level, new CountdownBomb(level.board[8, 3].Center, level.board));
        // TIMER_FRAMES updates fire the countdown bomb, after which its tile reports no live bomb.
        Run(level, CountdownBomb.TIMER_FRAMES);
        Assert.False(level.board[8, 3].HasLiveBomb());

        // Checked before any update: adding a bomb to a tile that held an exploded one makes the
        // tile report a live bomb at once.
        AddBomb(level, new MotionDetectBomb(level.board[8, 3].Center, level.board));
        Assert.True(level.board[8, 3].HasLiveBomb());
    }

    [Fact]
    public void TeleportingBombSendsEnemiesOnItBackToASpawnPoint()
    {
        Level level = Corridor(true, new List<Type>());
        Enemy e = AddEnemy(level, 4, 3);
        TeleportingBomb bomb = AddBomb(level, new TeleportingBomb(level.board[8, 3].Center, level.board));

        // The teleport counter rising is the signal; the enemy walks from (4, 3) onto the bomb at
        // (8, 3) to trigger it.
        RunUntil(level, () => level.board.statPack.enemiesTeleported > 0, 400);
        // It lands on the center of the only spawn point, (1, 3), is listed in that tile's Objs,
        // and survives.
        Assert.Equal(level.board[1, 3].Center, e.Position);
        Assert.Contains(e, level.board[1, 3].Objs);
        Assert.True(bomb.Exploded);
        Assert.False(e.Destroyed);
    }

    [Fact]
    public void DecoyDrawsTheEnemyAndLastsUntilItArrives()
    {
        Level level = Corridor(true, new List<Type>());
        Enemy e = AddEnemy(level, 3, 3);
        Decoy decoy = new Decoy(level.board[6, 3].Center, level.board);
        level.board.decoys.Add(decoy);

        // Waits for the decoy at (6, 3) to be destroyed by the enemy coming from (3, 3).
        RunUntil(level, () => decoy.Destroyed, 400);
        // Its hits begin as the enemy comes onto the decoy's tile.
        Assert.Equal(level.board.TileAtPosition(decoy.Position), level.board.TileAtPosition(e.Position));
        // A destroyed decoy is dropped from board.decoys and leaves its tile without a live bomb.
        Assert.Empty(level.board.decoys);
        Assert.False(level.board[6, 3].HasLiveBomb());
        // The enemy then heads on for the base.
        Run(level, 60);
        // Sixty frames later the enemy is to the right of the decoy's position, heading on along
        // the corridor.
        Assert.True(e.Position.X > decoy.Position.X);
    }

    [Fact]
    public void ShootingEnemiesAndBossesHitTheRobot()
    {
        // ShootingEnemy spawns its bullets a turret's length out; an unloaded texture is 0 wide.
        Texture2D noTexture = (Texture2D)RuntimeHelpers.GetUninitializedObject(typeof(Texture2D));
        // The object never ran a constructor, so its finalizer is suppressed rather than run on it
        // by the GC.
        GC.SuppressFinalize(noTexture);
        // Sets the private static turret field by reflection, since no content is loaded to fill
        // it.
        typeof(ShootingEnemy).GetField("turret", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, noTexture);

        // No base, so both stand within range of the robot at (400, 300).
        Level level = Corridor(false, new List<Type>());
        Board board = level.board;
        board.enemies.Add(new ShootingEnemy(board[9, 3].Center, Vector2.UnitX, BOUNDS, board));
        board.enemies.Add(new Boss(board[11, 3].Center, Vector2.UnitX, BOUNDS, board, new List<Type>(), new List<Type>()));

        Run(level, 100);
        // After 100 frames the robot must be down exactly 25 health, as MAX_HEALTH - 5 - 20, from
        // the two shooters together.
        Assert.Equal(Robot.MAX_HEALTH - 5 - 20, board.bot.MyHealth.CurrentHealth);
    }

    [Fact]
    public void EnemyReachingABaseCostsTheRobotItsDamageAndIsNoKill()
    {
        Level level = Corridor(true, new List<Type>());
        // (13, 3) is two tiles short of the base at (15, 3).
        Enemy e = AddEnemy(level, 13, 3);

        RunUntil(level, () => level.board.enemies.Count == 0, 300);
        // Reaching the base costs the robot that enemy's own GetDamage() and adds nothing to
        // enemiesKilled.
        Assert.Equal(Robot.MAX_HEALTH - e.GetDamage(), level.board.bot.MyHealth.CurrentHealth);
        Assert.Equal(0, level.board.statPack.enemiesKilled);
    }

    [Fact]
    public void RobotRespawnsAtABaseAndWithNoLivesLeftTheLevelIsLost()
    {
        // A one-slot array, as HudTests also sets, since no content is loaded for the robot's
        // death.
        Robot.chronoTextures = new Texture2D[1];
        Level level = Corridor(true, new List<Type>());
        // The robot keeps its controller: its invincibility after a respawn wears off in its Update.
        level.board.bot.Controller = new RobotController(BOUNDS, level.board, level.board.bot);
        // DefaultLoss in a loss set is what lets the level be lost once the lives run out.
        level.LossSetList.Add(new AndLossCondSet(new List<Loss> { new DefaultLoss() }));
        Robot bot = level.board.bot;
        bot.MyHealth.Lives = 2;
        // With 5 health the first enemy's arrival costs a life, as the assertions after it
        // require.
        bot.MyHealth.CurrentHealth = 5;
        // (14, 3) is one tile from the base, so the first arrival comes early; (7, 3) arrives much
        // later.
        Enemy first = AddEnemy(level, 14, 3);
        Enemy second = AddEnemy(level, 7, 3); // arrives after the invincibility

        RunUntil(level, () => first.Destroyed, 100);
        // The robot is moved to the first base's position, lives go from 2 to 1 and health is
        // refilled to MAX_HEALTH.
        Assert.Equal(level.board.bases[0].Position, bot.Position);
        Assert.Equal(1, bot.MyHealth.Lives);
        Assert.Equal(Robot.MAX_HEALTH, bot.MyHealth.CurrentHealth);

        // Health is set low again so the second arrival takes the last life.
        bot.MyHealth.CurrentHealth = 5;
        RunUntil(level, () => second.Destroyed, 600);
        Run(level, 1);
        // The private lost flag is read by reflection one update after the second enemy is gone.
        Assert.True((bool)typeof(Level).GetField("lost", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(level));
    }

    [Fact]
    public void BossFearsOnlyTheBombsItIsNotImmuneTo()
    {
        Level level = Corridor(true, new List<Type>());
        AddBomb(level, new CountdownBomb(level.board[8, 3].Center, level.board));
        MapTile nearBomb = level.board[7, 3];
        Boss immune = new Boss(level.board[2, 3].Center, Vector2.UnitX, BOUNDS, level.board,
            new List<Type> { typeof(CountdownBomb) }, new List<Type>());
        Boss fearful = new Boss(level.board[2, 3].Center, Vector2.UnitX, BOUNDS, level.board,
            new List<Type>(), new List<Type>());

        // Eval(tile, 0) on (7, 3), beside the countdown bomb at (8, 3): the plain evaluator and
        // the fearful boss give it a positive cost, the immune boss exactly 0.
        Assert.True(new CostEvaluator().Eval(nearBomb, 0) > 0);
        Assert.True(new BossEvaluator(fearful).Eval(nearBomb, 0) > 0);
        Assert.Equal(0, new BossEvaluator(immune).Eval(nearBomb, 0));
    }
}
