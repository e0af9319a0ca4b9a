/*
 * Runs one playable level: it builds a Board from a MapPath, spawns enemies, decides win or loss
 * from sets of conditions, draws objective hints, and saves or loads its setup. Each Update call
 * first checks for a click on the continue button once the level has ended. Otherwise it advances
 * the board, checks loss sets and then victory sets, updates bases, queues the troops of a due
 * wave, and spawns either one queued enemy or an occasional random one. Boss entries in the spawn
 * queue are paired, in order, with the ImmunityList and CanDisableList entries. A Level made with
 * the parameterless constructor has no board until LoadState runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
namespace Chronobot
{
    /// <summary>
    /// Exposes MoveOn and Back so the caller can leave the level after a win or a loss. SaveState
    /// and LoadState write and read the same fields in the same order.
    /// </summary>
    public class Level : ISaveable
    {
        public const float DEFAULT_ENEMY_SPEED = 1f;
        public const float ENEMY_SPEED = 1f;
        /// <summary>
        /// Chance per Update call of a random spawn while nothing is queued, about once every 240
        /// calls on average.
        /// </summary>
        public const float SPAWN_PROB = 1f / 240f;
        /// <summary>
        /// After a queued spawn the cooldown is set to 20 and drops by one on each later Update
        /// call while the queue is non-empty. The next queued enemy therefore appears 21 calls
        /// later: 20 decrements bring it to 0, then the following call spawns.
        /// </summary>
        private const int SPAWN_COOLDOWN = 20;
        internal Board board;
        private Rectangle bounds;
        private Random rand;
        internal MapPath mp;
        /// <summary>
        /// Board tiles at mp.spawnPoints, filled by AddSpawnTiles. Update picks one with
        /// rand.Next(Length), so it needs at least one tile.
        /// </summary>
        private MapTile[] spawnTiles;
        /// <summary>
        /// Once victory or lost is set, Update stops advancing the board and only watches for the
        /// continue click.
        /// </summary>
        private bool victory;
        private bool lost;
        /// <summary>
        /// Set by a click on the continue button after a win; back is set by the same click after a
        /// loss.
        /// </summary>
        private bool moveOn;
        private bool back;
        private List<Type> enemyTypes;
        private List<Type> bombTypes;
        private List<Victory> victoryConditions;
        private List<Loss> lossConditions;
        /// <summary>
        /// The first condition of the set that ended the level; Draw calls its draw to show the
        /// result screen.
        /// </summary>
        private Victory vConWonOn;
        private Loss lConLostOn;
        public int NumTilesX { get; private set; }
        private MouseState lastState;
        private String message;

        /// <summary>
        /// True only after the continue click and once the left button is up again, so the caller
        /// sees it when the press has ended.
        /// </summary>
        public bool MoveOn
        {
            get
            {
                return moveOn && MouseMapped.GetState().LeftButton == ButtonState.Released;
            }
        }

        public bool Back
        {
            get
            {
                return back && MouseMapped.GetState().LeftButton == ButtonState.Released;
            }
        }

        /// <summary>
        /// Each wave fires once, on the first Update whose whole seconds passed equal its
        /// SpawnTimes, and is then removed.
        /// </summary>
        private List<EnemyWave> waves;
        /// <summary>
        /// FIFO of enemy types waiting to spawn one at a time under the cooldown.
        /// </summary>
        private Queue<Type> toSpawn;
        // Entries at the same index in these two lists belong to the same queued boss.
        private List<List<Type>> ImmunityList;
        /// <summary>
        /// An entry is added for each Boss enqueued and removed for each Boss dequeued, so index 0
        /// always matches the next Boss in toSpawn.
        /// </summary>
        private List<List<Type>> CanDisableList;
        /// <summary>
        /// Saved and loaded with the level, but Update takes boss immunities and disable types from
        /// each wave instead.
        /// </summary>
        public List<Type> BossImmunities { get; set; }
        public List<Type> BossCanDisableTypes { get; set; }

        /// <summary>
        /// Each set is met only when all of its conditions hold. Any one met set ends the level,
        /// and loss sets are checked before victory sets.
        /// </summary>
        public List<AndLossCondSet> LossSetList { get; set; }
        public List<AndVicCondSet> VicSetList { get; set; }
        public Board GetBoard
        {
            get
            {
                return board;
            }
        }

        public String Message
        {
            get
            {
                return message;
            }
        }

        public List<EnemyWave> Waves
        {
            get
            {
                return waves;
            }
            set
            {
                waves = value;
            }
        }

        private int spawnCoolDown;

        /// <summary>
        /// Leaves board and spawnTiles unset. This form is meant to be followed by LoadState,
        /// because Update and Draw use board.
        /// </summary>
        public Level()
        {
            ImmunityList = new List<List<Type>>();
            CanDisableList = new List<List<Type>>();
            lastState = MouseMapped.GetState();
            mp = new MapPath();
            bounds = new Rectangle(0, 0, GameEngine.GAME_SCREEN_WIDTH, GameEngine.GAME_SCREEN_HEIGHT);
            board = null;
            rand = new Random();
            victory = false;
            lost = false;
            moveOn = false;
            back = false;
            victoryConditions = new List<Victory>();
            lossConditions = new List<Loss>();
            enemyTypes = new List<Type>();
            bombTypes = new List<Type>();
            BossImmunities = new List<Type>();
            BossCanDisableTypes = new List<Type>();
            // DefaultLoss is the starting loss condition. The six-argument constructor replaces
            // the list, and LoadState clears it.
            lossConditions.Add(new DefaultLoss());
            message = "";
            toSpawn = new Queue<Type>();
            waves = new List<EnemyWave>();
            spawnCoolDown = 0;
            LossSetList = new List<AndLossCondSet>();
            VicSetList = new List<AndVicCondSet>();
        }

        /// <summary>
        /// Order matters: the board must exist and have the map path applied before AddSpawnTiles
        /// indexes its tiles.
        /// </summary>
        public Level(MapPath mp, int numTilesX) : this()
        {
            this.NumTilesX = numTilesX;
            board = new Board(numTilesX, bounds);
            this.mp = mp;
            board.SetProperties(mp);
            AddSpawnTiles();
        }

        /// <summary>
        /// Keeps references to the caller's lists rather than copies, so later changes to them show
        /// up in this level.
        /// </summary>
        public Level(MapPath mp, int numTilesX, List<Victory> victoryConditions, List<Loss> lossConditions, List<Type> enemyTypes, List<Type> bombTypes) : this(mp, numTilesX)
        {
            this.victoryConditions = victoryConditions;
            this.lossConditions = lossConditions;
            this.enemyTypes = enemyTypes;
            this.bombTypes = bombTypes;
        }


        public Level(MapPath mp, int numTilesX, List<Victory> victoryConditions, List<Loss> lossConditions, List<Type> enemyTypes, List<Type> bombTypes, String m) : this(mp, numTilesX, victoryConditions, lossConditions, enemyTypes, bombTypes)
        {
            message = m;
        }

        /// <summary>
        /// Looks up the board tile for each map spawn point, so it must run after the board is
        /// built.
        /// </summary>
        private void AddSpawnTiles()
        {
            List<MapTile> list = new List<MapTile>();
            foreach (MapPoint mpoint in mp.spawnPoints)
            {
                list.Add(board[mpoint.X, mpoint.Y]);
            }
            spawnTiles = list.ToArray();
        }

        /// <summary>
        /// Draws the board, then a text overlay of objective hints in a batch scaled by
        /// GameEngine.ScaleMatrix, then any result screen. Only the first TimeWin and first KillWin
        /// found across all sets get countdown text. If both come from the same set, "AND" is
        /// shown; if they come from different sets, "OR" is shown. After that, no further TimeWin
        /// or KillWin text is drawn. Example: set A holds TimeWin and set B holds KillWin. A shows
        /// the timer; in B containsTimeWin is reset but showRemWayPtVic is true, so isOr is set and
        /// the kill text is still drawn.
        /// </summary>
        public void Draw(SpriteBatch sb)
        {
            board.Draw(sb);
            bool showRemWayPtVic = false;
            bool showRemBossVic = false;
            bool isAnd = false;
            bool isOr = false;
            sb.Begin(SpriteBlendMode.AlphaBlend,
                     SpriteSortMode.Deferred,
                     SaveStateMode.None,
                     GameEngine.ScaleMatrix);
            foreach (AndVicCondSet andVicCondSet in VicSetList)
            {
                // These are reset for each set, which lets the code tell a same-set pair (AND)
                // from a cross-set pair (OR).
                bool containsTimeWin = false;
                bool containsKillWin = false;
                foreach (Victory vic in andVicCondSet.VicConds)
                {

                    if (!isAnd && !isOr)
                    {
                        if (!showRemWayPtVic && vic is TimeWin)
                        {
            
                            if (containsKillWin)
                            {
                                isAnd = true;
                            }
                            else if (showRemBossVic)
                            {
                                isOr = true;
                            }
                            showRemWayPtVic = true;
                            containsTimeWin = true;
            
                            if (((TimeWin)vic).GetTimeReq() > 0)
                            {
                                // Whole seconds only. Example: requirement 150 and 30.7 seconds
                                // passed gives 150 - 30 = 120, shown as "02:00". Nothing is drawn
                                // once it reaches 0.
                                int timeRem = ((TimeWin)vic).GetTimeReq() - (int)board.SecondsPassed;
                                if (timeRem > 0)
                                {
                                    sb.DrawString(GameEngine.font, "Survive for " + String.Format("{0:00}:{1:00}", timeRem / 60, timeRem % 60), new Vector2(250f, 5), Color.White, 0, GameEngine.FONT_ORIGIN, GameEngine.FONT_SCALE, SpriteEffects.None, 0);
                                }
                            }
                        }
                        else if (!showRemBossVic && vic is KillWin)
                        {
            
                            if (containsTimeWin)
                            {
                                isAnd = true;
                            }
                            else if (showRemWayPtVic)
                            {
                                isOr = true;
                            }
                            showRemBossVic = true;
                            containsKillWin = true;
                            if (((KillWin)vic).getKillReq() > 0)
                            {
                                // Despite the name, this holds the kills still needed. Example:
                                // requirement 10 with 4 killed gives "Kill 6".
                                int numKilled = ((KillWin)vic).getKillReq() - board.EnemyKilled;
                                if (numKilled > 0)
                                {
                                    sb.DrawString(GameEngine.font, "Kill " + numKilled + " Aotheons to win ", new Vector2(500f, 5), Color.White, 0, GameEngine.FONT_ORIGIN, GameEngine.FONT_SCALE, SpriteEffects.None, 0);
                                }
                            }
                        }
                    }
            
                    if (vic is ChainWin)
                    {
                        sb.DrawString(GameEngine.font, "Do a chain reaction to win!", new Vector2(500f, 5), Color.White, 0, GameEngine.FONT_ORIGIN, GameEngine.FONT_SCALE, SpriteEffects.None, 0);
                    }
                    if (vic is DecoyWin)
                    {
                        sb.DrawString(GameEngine.font, "Use a decoy and kill some enemies!", new Vector2(GameEngine.GAME_SCREEN_WIDTH / 2f, 5), Color.White, 0, GameEngine.FONT_ORIGIN, GameEngine.FONT_SCALE, SpriteEffects.None, 0);
                    }
                    if (vic is EMWin)
                    {
                        sb.DrawString(GameEngine.font, "Use an EM bomb and kill some enemies!", new Vector2(GameEngine.GAME_SCREEN_WIDTH / 2f, 5), Color.White, 0, GameEngine.FONT_ORIGIN, GameEngine.FONT_SCALE, SpriteEffects.None, 0);
                    }
                    if (vic is MoveWin)
                    {
                        // Remaining targets are the board's spawn points minus those reached. The
                        // text is still drawn when the count hits 0 and is hidden only when it
                        // goes negative.
                        int locationsRemaining = board.spawnPoints.Count;
                        locationsRemaining -= board.statPack.targetPointsReached.Count;
                        if (locationsRemaining >= 0)
                        {
                            sb.DrawString(GameEngine.font, locationsRemaining + " locations remaining to go to!", new Vector2(500f, 5), Color.White, 0, GameEngine.FONT_ORIGIN, GameEngine.FONT_SCALE, SpriteEffects.None, 0);
                        }
                    }
                    if (vic is PlaceWin)
                    {
                        int locationsRemaining = board.spawnPoints.Count;
                        locationsRemaining -= board.statPack.targetBombPlaced.Count;
                        if (locationsRemaining >= 0)
                        {
                            sb.DrawString(GameEngine.font, locationsRemaining + " locations to place mines!", new Vector2(500f, 5), Color.White, 0, GameEngine.FONT_ORIGIN, GameEngine.FONT_SCALE, SpriteEffects.None, 0);
                        }
                    }
                    if (vic is ProxWin)
                    {
                        sb.DrawString(GameEngine.font, "Use proximity mines to kill some enemies!", new Vector2(GameEngine.GAME_SCREEN_WIDTH / 2f, 5), Color.White, 0, GameEngine.FONT_ORIGIN, GameEngine.FONT_SCALE, SpriteEffects.None, 0);
                    }
                    if (vic is TeleWin)
                    {
                        sb.DrawString(GameEngine.font, "Use a teleport mine on some enemies!", new Vector2(500f, 5), Color.White, 0, GameEngine.FONT_ORIGIN, GameEngine.FONT_SCALE, SpriteEffects.None, 0);
                    }
                    if (vic is WayPtWin)
                    {
                        // The text switches once the condition reports that the minimum number of
                        // waypoints is met.
                        if (((WayPtWin)vic).hasMinNumWayPt)
                        {
                            sb.DrawString(GameEngine.font, "Waiting for Chronobot to stop...", new Vector2(GameEngine.GAME_SCREEN_WIDTH / 2f, 5), Color.White, 0, GameEngine.FONT_ORIGIN, GameEngine.FONT_SCALE, SpriteEffects.None, 0);
                        }
                        else
                        {
                            sb.DrawString(GameEngine.font, "Use waypoints to manuever your Chronobot!", new Vector2(GameEngine.GAME_SCREEN_WIDTH / 2f, 5), Color.White, 0, GameEngine.FONT_ORIGIN, GameEngine.FONT_SCALE, SpriteEffects.None, 0);
                        }
                    }
                    if (vic is BossWin)
                    {
                        // Bosses still to kill. The line is hidden once the count reaches 0 or
                        // below.
                        int numRemaining = ((BossWin)vic).NumBossesToDestroy - board.statPack.numBossesKilled;
                        if (numRemaining > 0)
                        {
                            sb.DrawString(GameEngine.font, "Kill " + numRemaining + " commander tanks", new Vector2(GameEngine.GAME_SCREEN_WIDTH / 2f, 15), Color.White, 0, GameEngine.FONT_ORIGIN, GameEngine.FONT_SCALE, SpriteEffects.None, 0);
                        }
                    }
                }
            }
            // Drawn at the top centre, between the timer hint at x = 250 and the kill hint at x =
            // 500.
            if (isAnd)
            {
                sb.DrawString(GameEngine.font, "AND", new Vector2(GameEngine.GAME_SCREEN_WIDTH / 2f, 5), Color.White, 0, GameEngine.FONT_ORIGIN, GameEngine.FONT_SCALE, SpriteEffects.None, 0);
            }
            else if (isOr)
            {
                sb.DrawString(GameEngine.font, "OR", new Vector2(GameEngine.GAME_SCREEN_WIDTH / 2f, 5), Color.White, 0, GameEngine.FONT_ORIGIN, GameEngine.FONT_SCALE, SpriteEffects.None, 0);
            }
            sb.End();

            // Runs after the batch is closed. lConLostOn or vConWonOn is set in Update at the same
            // time as the matching flag, so it is not null here.
            if ((lost || victory))
            {
                if (lost)
                    lConLostOn.draw(sb);
                else if (victory)
                    vConWonOn.draw(sb);
            }

        }

        /// <summary>
        /// Once the level has ended, only mouse input is checked. Otherwise each call advances the
        /// board, checks conditions, updates bases and handles spawning. A loss or victory returns
        /// early, so nothing spawns on that call.
        /// </summary>
        public void Update(GameTime t, SoundBank sb)
        {
            MouseState mouseState = MouseMapped.GetState();

            if (victory)
            {
                // The continue button is a fixed region at (325, 350), sized like
                // Victory.continuens. The loss branch below tests the same region.
                if (mouseState.LeftButton == ButtonState.Pressed
                && mouseState.X >= 325
                && mouseState.X <= 325 + Victory.continuens.Width
                && mouseState.Y >= 350
                && mouseState.Y <= 350 + Victory.continuens.Height)
                {
                    moveOn = true;
                }
            }
            else
            {
                if (lost)
                {
                    if (mouseState.LeftButton == ButtonState.Pressed
                    && mouseState.X >= 325
                    && mouseState.X <= 325 + Victory.continuens.Width
                    && mouseState.Y >= 350
                    && mouseState.Y <= 350 + Victory.continuens.Height)
                    {
                        back = true;
                    }
                }
                else
                {
                    // The board is advanced before the conditions are checked, so they see this
                    // call's state.
                    board.Update(t, sb);
                    // Evaluate lose conditions
                    foreach (AndLossCondSet andLossSet in LossSetList)
                    {
                        if (andLossSet.HaveLost(this))
                        {
                            // ElementAt(0) throws if the set has no conditions, so every loss set
                            // needs at least one.
                            lConLostOn = andLossSet.LossConds.ElementAt(0);
                            lost = true;
                            try
                            {
                                // Any exception from playing the cue is caught.
                                sb.PlayCue("loss");
                            }
                            catch (Exception)
                            {
                                // A missing sound cue is not fatal.
                            }
                            // Returning here skips the victory check, so a loss wins when both
                            // hold on the same call.
                            return;
                        }
                    }

                    foreach (AndVicCondSet andVicSet in VicSetList)
                    {
                        if (andVicSet.HaveWon(this))
                        {
                            // As with loss sets, a victory set needs at least one condition for
                            // ElementAt(0).
                            vConWonOn = andVicSet.VicConds.ElementAt(0);
                            victory = true;
                            try
                            {
                                sb.PlayCue("victory");
                            }
                            catch (Exception)
                            {
                                // A missing sound cue is not fatal.
                            }
                            return;
                        }
                    }

                    // Update
                    foreach (Base b in board.bases)
                    {
                        b.Update(t, board, sb);
                    }
                    // The break stops after one due wave. It also ends the loop before it could
                    // continue over the list just changed by Remove. A second wave with the same
                    // SpawnTimes is handled on a later call in that same second.
                    foreach (EnemyWave wave in waves)
                    {
                        if (wave.SpawnTimes == (int)board.SecondsPassed)
                        {
                            for (int i = 0; i < wave.WaveSize; ++i)
                            {
                                // Each Boss copy queues a reference to the wave's own lists.
                                // Example: a Boss wave of size 3 adds three entries to toSpawn and
                                // three to each side list.
                                if (wave.TroopType == typeof(Boss))
                                {
                                    ImmunityList.Add(wave.Immunities);
                                    CanDisableList.Add(wave.CanDisableTypes);
                                }
                                toSpawn.Enqueue(wave.TroopType);
                            }
                            waves.Remove(wave);
                            break;
                        }
                    }
                    // Queued wave troops take priority: random spawns happen only while the queue
                    // is empty.
                    if (toSpawn.Count > 0)
                    {
                        if (spawnCoolDown <= 0)
                        {

                            spawnCoolDown = SPAWN_COOLDOWN;
                            int index = rand.Next(spawnTiles.Length);
                            MapTile tile = spawnTiles[index];
                            Vector2 position = tile.Center;
                            Type enemyType = toSpawn.Dequeue();
                            // A Boss gets the six-argument constructor with its paired lists;
                            // other types get the four-argument one. Both start moving along
                            // Vector2.UnitY.
                            if (enemyType == typeof(Boss))
                            {
                                // Ensure 1:1 correspondence
                                List<Type> immunities = ImmunityList.ElementAt(0);
                                List<Type> canDisable = CanDisableList.ElementAt(0);
                                ImmunityList.RemoveAt(0);
                                CanDisableList.RemoveAt(0);
                                object[] dataBoss = { position, Vector2.UnitY, bounds, board, immunities, canDisable };
                                Type[] typesBoss = { typeof(Vector2), typeof(Vector2), typeof(Rectangle), typeof(Board), typeof(List<Type>), typeof(List<Type>) };
                                // The Boss type must declare a public constructor with exactly
                                // these parameter types; GetConstructor returns null otherwise.
                                ConstructorInfo boss = enemyType.GetConstructor(typesBoss);
                                Enemy bossEnemy = (Enemy)boss.Invoke(dataBoss);
                                board.enemies.Add(bossEnemy);
                            }
                            else
                            {
                                object[] data = { position, Vector2.UnitY, bounds, board };
                                Type[] types = { typeof(Vector2), typeof(Vector2), typeof(Rectangle), typeof(Board) };
                                ConstructorInfo info = enemyType.GetConstructor(types);
                                Enemy enemy = (Enemy)info.Invoke(data);
                                board.enemies.Add(enemy);
                            }
                        }
                        else
                        {
                            spawnCoolDown--;
                        }
                    }
                    else
                    {
                        // With no enemies on the board, this spawns on every call the queue is
                        // empty, so the board is refilled at once.
                        if (rand.NextDouble() < SPAWN_PROB || board.enemies.Count == 0)
                        {
                            int index = rand.Next(spawnTiles.Length);
                            MapTile tile = spawnTiles[index];
                            Vector2 position = tile.Center;
                            List<Type> allowedEnemyTypes = new List<Type>();
                            // Bosses are left out here, so they appear only through waves.
                            foreach (Type t1 in enemyTypes)
                            {
                                if (t1 != typeof(Boss))
                                    allowedEnemyTypes.Add(t1);
                            }
                            // Any failure here, such as no non-boss enemy types (Next(0) gives 0
                            // and ElementAt throws), silently skips this spawn.
                            try
                            {
                                Type[] types = { typeof(Vector2), typeof(Vector2), typeof(Rectangle), typeof(Board) };
                                ConstructorInfo info = allowedEnemyTypes.ElementAt(rand.Next(allowedEnemyTypes.Count)).GetConstructor(types);
                                List<Vector2> neighbors = new List<Vector2>();
                                // Collects unit directions toward passable orthogonal neighbours
                                // of the spawn tile. The enemy starts along a random one, and no
                                // enemy spawns if none is passable.
                                if (board.TilePassable(tile.X + 1, tile.Y))
                                    neighbors.Add(Vector2.UnitX);
                                if (board.TilePassable(tile.X - 1, tile.Y))
                                    neighbors.Add(-Vector2.UnitX);
                                if (board.TilePassable(tile.X, tile.Y + 1))
                                    neighbors.Add(Vector2.UnitY);
                                if (board.TilePassable(tile.X, tile.Y - 1))
                                    neighbors.Add(-Vector2.UnitY);

                                if (neighbors.Count > 0)
                                {
                                    Object[] data = { position, neighbors[rand.Next(neighbors.Count)], bounds, board };
                                    Enemy newEnemy = (Enemy)info.Invoke(data);
                                    board.enemies.Add(newEnemy);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The write order must match LoadState exactly, since the reader relies on position, not
        /// names.
        /// </summary>
        public void SaveState(Writer w)
        {
            mp.SaveState(w);
            w.WriteList(victoryConditions);
            w.WriteList(lossConditions);
            w.WriteTypeList(enemyTypes);
            w.WriteTypeList(bombTypes);
            w.WriteTypeList(BossCanDisableTypes);
            w.WriteTypeList(BossImmunities);
            w.Write(NumTilesX);
            w.Write(message);
            w.WriteList<EnemyWave>(waves);
            w.WriteList(VicSetList);
            w.WriteList(LossSetList);
        }

        /// <summary>
        /// Reads fields in the order SaveState wrote them. It logs and rethrows on failure. It then
        /// builds a new board, because board size and layout depend on the loaded NumTilesX and map
        /// path.
        /// </summary>
        public void LoadState(Reader r)
        {
            try
            {
                mp.LoadState(r);

                r.ReadList(victoryConditions);
                r.ReadList(lossConditions);
                // The condition lists are read and then emptied. Only VicSetList and LossSetList
                // carry conditions after a load, but the reads are still needed to move the reader
                // past that data.
                victoryConditions.Clear();
                lossConditions.Clear();
                r.ReadTypeList(enemyTypes);
                r.ReadTypeList(bombTypes);
                r.ReadTypeList(BossCanDisableTypes);
                r.ReadTypeList(BossImmunities);
                NumTilesX = r.ReadInt32();
                message = r.ReadString();
                r.ReadList(waves);
                r.ReadList(VicSetList);
                r.ReadList(LossSetList);
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Error loading level! Message is : " + e.Message);
                throw;
            }

            // Uses the same full-screen rectangle as the bounds field and repeats the
            // constructor's order: board, then map properties, then spawn tiles.
            board = new Board(NumTilesX, new Rectangle(0, 0, GameEngine.GAME_SCREEN_WIDTH, GameEngine.GAME_SCREEN_HEIGHT));
            board.SetProperties(mp);
            AddSpawnTiles();
        }

        public void PrintMapPath()
        {
            System.Console.WriteLine(mp);
        }

        public List<Victory> VictoryConditions
        {
            get { return victoryConditions; }
        }

        public List<Loss> LossConditions
        {
            get { return lossConditions; }
        }

        /// <summary>
        /// Compares exact types, so subclasses of Enemy such as ScoutEnemy do not make this true.
        /// </summary>
        public bool HasDumbEnemy
        {
            get { return enemyTypes.Contains(typeof(Enemy)); }
        }

        public bool HasScoutEnemy
        {
            get { return enemyTypes.Contains(typeof(ScoutEnemy));}
        }

        public bool HasShootingEnemy
        {
            get { return enemyTypes.Contains(typeof(ShootingEnemy)); }
        }

        /// <summary>
        /// True when Boss is among the enemy types. Even so, random spawns skip bosses; they come
        /// only from waves.
        /// </summary>
        public bool HasBosses
        {
            get { return enemyTypes.Contains(typeof(Boss)); }
        }

        /// <summary>
        /// True when MagneticBomb is among the allowed bomb types. The other bomb flags below test
        /// their own types in the same way.
        /// </summary>
        public bool EMEnabled
        {
            get { return bombTypes.Contains(typeof(MagneticBomb)); }
        }

        public bool ProximityEnabled
        {
            get {return bombTypes.Contains(typeof(MotionDetectBomb)); }
        }

        public bool TeleportEnabled
        {
            get { return bombTypes.Contains(typeof(TeleportingBomb)); }
        }

        public bool DecoyEnabled
        {
            get { return bombTypes.Contains(typeof(Decoy)); }
        }
    }
}
