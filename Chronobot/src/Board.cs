using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Text;

namespace Chronobot {
	public class Board {
		public class Statistics {
			public int enemiesKilled = 0;
			public int killedByCountdown = 0;
			public int killedByProx = 0;
			public int killedAfterEM = 0;
			public int uniqueEnemiesEM = 0;
			public int enemiesTeleported = 0;
			
			public int numBossesKilled = 0;

			public int bombsPlaced = 0;
			public int bombsDestroyedByChain = 0;

            public int decoysUsed = 0;

			public float secondsPassed = 0;

			public List<Vector2> targetPointsReached = new List<Vector2>();
			public List<Vector2> targetBombPlaced = new List<Vector2>();

			public override string ToString() {
				StringBuilder sb = new StringBuilder();
				
				// LINE_BREAK is a text token, so the output is not split into lines by this method
				// alone.
				sb.Append("Enemies_Killed: LINE_BREAK ");
				sb.Append(enemiesKilled);
				if (killedByCountdown > 0) {
					sb.AppendLine(" LINE_BREAK ...by_Countdown: LINE_BREAK ");
					sb.Append(killedByCountdown);
				}


				if (killedByProx > 0) {
					sb.AppendLine(" LINE_BREAK ...by_Proximity: LINE_BREAK ");
					sb.Append(killedByProx);
				}
				if (killedAfterEM > 0) {
					sb.AppendLine(" LINE_BREAK ...after_EM: LINE_BREAK ");
					sb.Append(killedAfterEM);
				}

				if (enemiesTeleported > 0) {
					sb.AppendLine(" LINE_BREAK Enemies_Teleported: LINE_BREAK ");
					sb.Append(enemiesTeleported);
				}
				
				sb.Append(" LINE_BREAK LINE_BREAK Decoys_Used: LINE_BREAK ");
				sb.Append(decoysUsed);

				sb.Append(" LINE_BREAK LINE_BREAK Bombs_Placed: LINE_BREAK ");
				sb.Append(bombsPlaced);
				sb.Append(" LINE_BREAK Bombs_Chained: LINE_BREAK ");
				sb.Append(bombsDestroyedByChain);

				sb.Append(" LINE_BREAK LINE_BREAK Time_Taken: LINE_BREAK ");
				// The "##" format prints no digits for a value that rounds to zero, so 0.3 seconds
				// prints as " seconds".
				sb.Append(string.Format("{0:##} seconds", secondsPassed));

				return sb.ToString();
			}
			
		}

		public Statistics statPack = new Statistics();

		private const int OLD_DEFAULT_NUMTILESX = 20;
		private static Color HIGHLIGHT_COLOR = new Color(Color.White, 0.75f);
		internal ParticleFX particleEngine = new ParticleFX();

		MapTile[,] tiles;
		internal List<MapPoint> spawnPoints;
		internal Robot bot;
		internal List<Bomb> bombs;
		internal List<Enemy> enemies;
		internal List<Bullet> bullets;
		internal List<Base> bases;
		internal List<Decoy> decoys = new List<Decoy>();

		private int tileWidth;
		private int tileHeight;

		private int numTileX;
		private int numTileY;

		private Rectangle bounds;
		private Screens.InGameMenu menu;

		public int TileWidth { get { return tileWidth; } }
		public int TileHeight { get { return tileHeight; } }

		public int NumTileX { get { return numTileX; } }
		public int NumTileY { get { return numTileY; } }

		internal int EnemyKilled { get { return statPack.enemiesKilled; } }
		public float SecondsPassed { get { return statPack.secondsPassed; } }

		private float scaleFactor;
		public float ScaleFactor {
			get { 
				return scaleFactor;
			}
			private set {
				scaleFactor = value;
			}
		}

		/// <summary>
		/// Builds a board of numTileX columns over bounds, deriving the row count and tile size
		/// from the width. For example, bounds of 800x600 with 20 columns give 40-pixel tiles, 15
		/// rows and a ScaleFactor of 1.
		/// </summary>
		public Board(int numTileX, Rectangle bounds) {
			this.bounds = bounds;

			// Sprites are sized for a 20-column board, so 40 columns give a ScaleFactor of 0.5 and
			// 10 columns give 2.
			this.ScaleFactor = OLD_DEFAULT_NUMTILESX / ((float)numTileX);

			this.numTileX = numTileX;
			// Rows are the height divided by the tile width, truncated. With 800x600 and 30
			// columns, the tile width is about 26.67, which gives 22 rows.
			this.numTileY = (int)(bounds.Height / ((float)bounds.Width / numTileX));

			this.tileWidth = bounds.Width / numTileX;
			this.tileHeight = bounds.Height / numTileY;


			tiles = new MapTile[this.numTileX, this.numTileY];
			for (int i = 0; i < this.numTileX; i++) {
				for (int j = 0; j < this.numTileY; j++) {
					tiles[i, j] = new MapTile(this, i, j);
				}
			}
			bot = new Robot(bounds.Width / 2, bounds.Height / 2, 0f, this);
			bot.MyBoard = this;
			bot.Controller = new RobotController(bounds, this, bot);

			bombs = new List<Bomb>();
			enemies = new List<Enemy>();
			bullets = new List<Bullet>();
			this.bases = new List<Base>();

			this.menu = new Screens.InGameMenu(this);

		}

		/// <summary>
		/// Builds a board from fixed tile sizes. Any leftover pixels past the last whole tile
		/// belong to no tile, and the scale stays 1.
		/// </summary>
		public Board(Rectangle bounds, int tileWidth, int tileHeight) {
			int w = bounds.Width;
			int h = bounds.Height;

			numTileX = w / tileWidth;
			numTileY = h / tileHeight;
			this.tileWidth = tileWidth;
			this.tileHeight = tileHeight;
			this.bounds = bounds;
			this.ScaleFactor = 1f;

			tiles = new MapTile[numTileX, numTileY];
			for (int i = 0; i < numTileX; i++) {
				for (int j = 0; j < numTileY; j++) {
					tiles[i, j] = new MapTile(this, i, j);
				}
			}
			bot = new Robot(w / 2, h / 2, 0f, this);
			bot.MyBoard = this;
			bot.Controller = new RobotController(bounds, this, bot);

			bombs = new List<Bomb>();
			enemies = new List<Enemy>();
			bullets = new List<Bullet>();
			bases = new List<Base>();

			this.menu = new Screens.InGameMenu(this);
		}

		#region Map-Input
		/// <summary>
		/// Order matters: SetBase and SetSpawnPoint accept only passable tiles, so the path must be
		/// marked before bases and spawn points are placed on it.
		/// </summary>
		public void SetProperties(MapPath mp) {
			foreach (MapPoint m in mp.path) {
				SetPassable(m.X, m.Y);
			}
			foreach (MapPoint m in mp.baseLocations) {
				SetBase(m.X, m.Y);
			}
			foreach (MapPoint m in mp.spawnPoints) {
				SetSpawnPoint(m.X, m.Y);
			}
			spawnPoints = mp.spawnPoints;

			SetUpPathTextures();
		}
		#endregion

		#region Update/Reset
		public void Update(GameTime t, SoundBank soundBank) {
			// Time advances by a fixed 1/60 second per call, whatever GameTime reports, so
			// SecondsPassed assumes one call per 60 Hz frame.
			statPack.secondsPassed += (1f / GameObject.FRAMES_PER_SECOND);
			bot.Update(t,this,soundBank);

			// Destroyed objects are gathered first and removed afterwards, because removing from a
			// list inside its own foreach throws.
			List<Enemy> toRemove = new List<Enemy>();
			foreach (Enemy e in enemies) {
				if(!e.Destroyed) e.Update(t, this, soundBank);
				if (e.Destroyed) toRemove.Add(e);
			}
			foreach (Enemy e in toRemove) {
				enemies.Remove(e);
				// The tile is looked up by the object's current position, so the object must still
				// be registered on the tile it stands on.
				TileAtPosition(e.Position).RemoveObj(e);
			}

			AI.Update();
			
			List<Bomb> bombsToRemove = new List<Bomb>();
			foreach (Bomb bomb in bombs) {
				if (!bomb.Destroyed) bomb.Update(t, this, soundBank);
				if (bomb.Destroyed) bombsToRemove.Add(bomb);
			}
			foreach (Bomb bomb in bombsToRemove) {
				bombs.Remove(bomb);
				TileAtPosition(bomb.Position).RemoveObj(bomb);
			}

			List<Decoy> toDestroy = new List<Decoy>();
			foreach (Decoy decoy in decoys) {
				// Decoys are updated even after they are destroyed, unlike enemies and bombs.
				decoy.Update(t, this, soundBank); //Always update decoys
				if (decoy.Destroyed) toDestroy.Add(decoy);
			}
			foreach (Decoy decoy in toDestroy) {
				decoys.Remove(decoy);
				TileAtPosition(decoy.Position).RemoveObj(decoy);
			}
		
			List<Bullet> deadBullets = new List<Bullet>();
			foreach (Bullet b in bullets) {
				if (!b.Destroyed) {
					b.Update(t, this, soundBank);
				} else {
					deadBullets.Add(b);
				}
			}
			foreach (Bullet b in deadBullets) {
				bullets.Remove(b);
				MapTile theTile = TileAtPosition(b.Position);
				if (theTile != null) theTile.RemoveObj(b);
			}

			List<Base> destroyedBases = new List<Base>();
			foreach (Base b in bases)
			{
				if (b.Destroyed)
					destroyedBases.Add(b);
			}
			foreach (Base b in destroyedBases)
			{
				bases.Remove(b);
			}
			menu.Update(t, soundBank);

			//Update the partical engine
			particleEngine.Update();



            //------ Update the tiles to make sure they are highlighting correctly -----//
            foreach (MapTile tile in tiles)
            {
                tile.Update();
            }


		}

		public void Reset() {
			bombs.Clear();
			enemies.Clear();
			bases.Clear();
			bullets.Clear();
			decoys.Clear();
			foreach (MapTile tile in tiles) {
				tile.Reset();
			}
		}
		#endregion

		#region Accessors
		/// <summary>
		/// Use of board[x, y] rather than board.tiles[x, y] is encouraged.
		/// </summary>
		public MapTile this[int x, int y] {
			get { return TileAtIndex(x, y); }
		}

		/// <summary>
		/// Returns the tile for the given index, or null if not a valid tile.
		/// </summary>
		public MapTile TileAtIndex(int x, int y) {
			if (x < 0 || y < 0 || x >= numTileX || y >= numTileY)
				return null;
			return tiles[x, y];
		}

		/// <summary>
		/// Returns the MapTile which contains the given pixel. Coordinates are in terms of pixel-position,
		/// so coordinates (0, 0) through (10, 10) would both be in the tile at (0, 0) on the board, with
		/// coordinates (10, 0) through (20, 10) being in the tile at (1, 0) on the board.
		/// 
		/// Clamps at the edges of the board so that, for coordinates with negative x or y, x and y will be
		/// removed until they are >= 0; for coordinates with x or y too big, x and y will be decreased
		/// until they are less than the number of tiles in their respective dimensions.
		/// 
		/// When in doubt, use the vector-based override of this method, which simply calls this method
		/// without having to worry about this whole coordinates business... but only if you are using a
		/// vector, natch.
		/// </summary>
		/// <param name="x">Requested x-coordinate (in terms of pixel-position)</param>
		/// <param name="y">Requested y-coordinate (in terms of pixel-position)</param>
		/// <returns>The appropriate tile for these coordinates.</returns>
		public MapTile TileAtPosition(Vector2 pos) {
			return TileAtPosition(pos.X, pos.Y);
		}

		/// <summary>
		/// Returns the MapTile which contains the given pixel. Coordinates are in terms of pixel-position,
		/// so coordinates (0, 0) through (10, 10) would both be in the tile at (0, 0) on the board, with
		/// coordinates (10, 0) through (20, 10) being in the tile at (1, 0) on the board.
		/// 
		/// Clamps at the edges of the board so that, for coordinates with negative x or y, x and y will be
		/// removed until they are >= 0; for coordinates with x or y too big, x and y will be decreased
		/// until they are less than the number of tiles in their respective dimensions.
		/// 
		/// When in doubt, use the vector-based override of this method, which simply calls this method
		/// without having to worry about this whole coordinates business... but only if you are using a
		/// vector, natch.
		/// </summary>
		/// <param name="x">Requested x-coordinate (in terms of pixel-position)</param>
		/// <param name="y">Requested y-coordinate (in terms of pixel-position)</param>
		/// <returns>The appropriate tile for these coordinates.</returns>
		public MapTile TileAtPosition(float x, float y) {
			// The integer division truncates toward zero, so a coordinate from -39 to 39 with
			// 40-pixel tiles maps to column 0. Out-of-range values are clamped, so with 20 columns
			// x = 850 gives 21, clamped to 19. This overload never returns null.
			x = MathHelper.Clamp((int)x / tileWidth, 0f, numTileX - 1);
			y = MathHelper.Clamp((int)y / tileHeight, 0f, numTileY - 1);
			return tiles[(int)x, (int)y];
		}

		/// <summary>
		/// Returns false when making tile (i, j) passable would complete a 2x2 block of passable
		/// tiles with any of its four diagonal neighbours. This keeps paths one tile wide.
		/// </summary>
		public bool IsLegalPassable(int i, int j) {
			int boardWidth = (NumTileX);
			int boardHeight = (NumTileY);


			if ((i - 1 >= 0 && j - 1 >= 0 && tiles[i - 1, j - 1].IsPassable && tiles[i - 1, j].IsPassable && tiles[i, j - 1].IsPassable) ||
				  (i + 1 < boardWidth && j - 1 >= 0 && tiles[i, j - 1].IsPassable && tiles[i + 1, j - 1].IsPassable && tiles[i + 1, j].IsPassable) ||
				  (i - 1 >= 0 && j + 1 < boardHeight && tiles[i - 1, j].IsPassable && tiles[i - 1, j + 1].IsPassable && tiles[i, j + 1].IsPassable) ||
				  (i + 1 < boardWidth && j + 1 < boardHeight && tiles[i + 1, j].IsPassable && tiles[i, j + 1].IsPassable && tiles[i + 1, j + 1].IsPassable))
				return false;

			else
				return true;
		}
		#endregion

		#region Search Algorithms
		/// <summary>
		/// This method uses a beam-seach algorithm for pathfinding, in place of more common algs.
		/// It is stop-anywhere, which means the termination criteria is that t is seconds passed.
		/// The number of returned paths is limited to n, and is ordered by the CostEvaluator's measure.
		/// I have tested that this algorithm stops between 0.5ms and 8ms in every case I have calculated,
		/// in addition, the number of branches in the search is 100 * numPaths, and there is an early
		/// termination case if we cannot possibly find better options.
		/// </summary>
		/// <param name="eval">The object that determines how to choose paths</param>
		/// <param name="t"></param>
		/// <param name="targets"></param>
		/// <param name="nextTile"></param>
		/// <param name="lastDir"></param>
		/// <param name="numPaths"></param>
		/// <returns></returns>
		public List<Path> GetBestPaths(CostEvaluator eval, GameTime t, GameObject obj, List<MapTile> targets, int numPaths) {
			// With no targets, nothing can be terminal, so an empty list is returned.
			if (targets.Count == 0) 
				return new List<Path>();

			float startTime = 0;
			float terminalTime = startTime + eval.ForesightSeconds();

			// The velocity is snapped to a grid direction. After normalising and dividing by sqrt
			// 2, a component rounds to plus or minus 1 only when its magnitude exceeds 0.5, so (1,
			// 0) becomes (1, 0).
			Vector2 startDir = new Vector2(obj.Velocity.X, obj.Velocity.Y);
			startDir.Normalize();
			startDir /= (float)Math.Sqrt(2);
			startDir.X = (float) Math.Round(startDir.X);
			startDir.Y = (float) Math.Round(startDir.Y);

			List<Path> knownPaths = new List<Path>();
			knownPaths.Add(new Path(TileAtPosition(obj.Position), startDir, startTime));
			
			if (targets.Contains(TileAtPosition(obj.Position)))
				return knownPaths;
			// We are already at a target, del nada.

			List<Path> workingPaths = new List<Path>();
			List<Path> terminalPaths = new List<Path>();
			// This check only fails if ForesightSeconds is negative.
			if (terminalTime < startTime)
				throw new ArgumentException("invalid foresight time in cost evaluator " + eval);
			
			// The search stops when no path is still under the time horizon, or when the total
			// number of open paths reaches 100 per requested path.
			while (knownPaths.Count > 0 &&
			                        knownPaths.Count + workingPaths.Count < 100 * numPaths) {
				List<Path> newWorkingPaths = new List<Path>();
				for (int i = 0; i < knownPaths.Count; i++) {
					// get ALL the paths from this path.
					Path p = knownPaths[i];
					p.LastDir.Normalize();
					var nextTiles = obj.WalkableTilesFrom(p.LastTile, p.LastDir);

					var augmented = AugmentedPaths(p, obj, eval,
					                               nextTiles);

					foreach (Path aug in augmented) {
						if (targets.Contains(aug.LastTile)) {
							terminalPaths.Add(aug);
						} else {
							// Paths that have not yet reached the foresight time keep expanding
							// next round. Paths past it are parked for the heuristic phase.
							if (aug.EndTime < terminalTime)
								newWorkingPaths.Add(aug);
							else
								workingPaths.Add(aug);
						}
					}
				}

				knownPaths = newWorkingPaths;
			}

			foreach (Path p in knownPaths) {
				workingPaths.Add(p);
			}

			// The heuristic for each path is the smallest straight travel time from its last tile
			// to any target.
			foreach (Path p in workingPaths) {
				p.HueristicCost = float.PositiveInfinity;
				foreach (MapTile target in targets) {
					p.HueristicCost = Math.Min(p.HueristicCost, obj.TravelTime((target.boardIndex - p.LastTile.boardIndex), tileWidth, tileHeight));	
				}
			}
			workingPaths.Sort(Path.HeuristicComparison);
			terminalPaths.Sort(Path.Comparison);

			foreach (Path path in workingPaths) {

				// There is an early exit once more than numPaths paths are finished and the worst
				// finished cost is below this path's lower bound. Since workingPaths is sorted by
				// heuristic, later paths are not expected to do better.
				if(terminalPaths.Count > numPaths && 
				   terminalPaths[terminalPaths.Count - 1].Cost < path.FullCostLowerBound()) {
					 return terminalPaths;   
				}

				MapTile bestTarget = SimplePathFind(path.LastTile, path.LastDir, 
				                                    targets, obj);

				if (bestTarget != null) {
					// costToPoint is read from tile state written by SimplePathFind. It stays
					// valid only until the next ResetPathfinding.
					path.Cost += bestTarget.costToPoint;
					terminalPaths.Add(path);
					// The list is re-sorted after each add, so the last element is always the
					// worst cost the early exit compares against.
					terminalPaths.Sort(Path.Comparison);
				}
			}

			return terminalPaths;
		}

		/// <summary>
		/// This simple path-finding method is only really meant for internal use. The search return null
		/// if no target is found.
		/// 
		/// In implementation, this is a wrapper function for obtaining a MapTile after the path-find.
		/// It performs a BFS, returning the first path that leads to a target.
		/// </summary>
		/// <param name="start"></param>
		/// <param name="targets"></param>
		/// <param name="obj"></param>
		/// <returns>The closest tile containing a value in targets from start, or null if no solution exists.</returns>
		private MapTile SimplePathFind(MapTile start, Vector2 startDir, List<MapTile> targets, GameObject obj) {
			
			ResetPathfinding();

			// set up start
			start.visited = true;
			start.previous = null;
			start.costToPoint = 0;

			List<MapTile> startWalkTiles = obj.WalkableTilesFrom(start,startDir);
			Queue<MapTile> q = new Queue<MapTile>();

			foreach (MapTile mt in startWalkTiles) {
				mt.previous = start;
				mt.visited = true;
				mt.costToPoint = obj.TravelTime(mt.boardIndex - start.boardIndex, tileWidth, tileHeight);

				// Targets are tested when a tile is enqueued, not when it is dequeued. The tile
				// returned is the first target reached in BFS order.
				if (targets.Contains(mt)) {
					return mt; // early termination
				} else
					q.Enqueue(mt);
			}

			while (q.Count > 0) {
				MapTile thisTile = q.Dequeue();
				List<MapTile> nextTiles 
					= obj.WalkableTilesFrom(thisTile, 
					                        thisTile.boardIndex - thisTile.previous.boardIndex);
 
				foreach (MapTile mt in nextTiles) {
					if (!mt.visited) {
						mt.previous = thisTile;
						mt.visited = true;
						mt.costToPoint = 
							thisTile.costToPoint + obj.TravelTime(mt.boardIndex - thisTile.boardIndex,
							                                         tileWidth,tileHeight);

						if (targets.Contains(mt)) {
							return mt; // early termination
						} else {
							q.Enqueue(mt);
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// private helper-function for GetBestPaths. Allows for augmentation of one path for each
		/// walkable tile around the end of this path. Handles the case where there is only one
		/// option.
		/// </summary>
		/// <param name="start"></param>
		/// <param name="obj"></param>
		/// <param name="eval"></param>
		private List<Path> AugmentedPaths(Path p, GameObject obj, CostEvaluator eval,
		                                                             List<MapTile> nextTiles) {
			List<Path> augmentedPaths = new List<Path>();

			// With a single option the path is extended in place rather than copied, so the
			// caller's Path object is changed.
			if (nextTiles.Count == 1) {
				p.Add(nextTiles[0]);
				float travelTime = obj.TravelTime(p.LastDir,tileWidth,tileHeight);
				p.EndTime += travelTime;
				p.Cost += eval.Eval(nextTiles[0], p.EndTime) + travelTime;
				augmentedPaths.Add(p);
			} else {
				foreach (MapTile dst in nextTiles ) {
					Path curr = p.CopyAndAdd(dst);

					float travelTime = obj.TravelTime(curr.LastDir,tileWidth,tileHeight);
					curr.EndTime += travelTime;
					curr.Cost += eval.Eval(dst, curr.EndTime) + travelTime;
					augmentedPaths.Add(curr);
				}
			}

			return augmentedPaths;
		}

		private void ResetPathfinding() {
			foreach (MapTile mt in tiles) {
				mt.ClearPathfinding();

			}
		}
		#endregion

		#region Drawing
		public void Draw(SpriteBatch sb) {
			
			sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred,
			         SaveStateMode.None, GameEngine.ScaleMatrix);

			// Draw the base and walls
			foreach (MapTile tile in tiles) {
				tile.Draw(sb);
			}
			sb.End();

			sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred,
			         SaveStateMode.None, GameEngine.ScaleMatrix);
			MapTile highlight = bot.Controller.activeTile;
			if(highlight != null) {
				// This reflectively calls a static, parameterless iconicTexture on the selected
				// bomb type. That type must define such a method.
				Texture2D model = (Texture2D) bot.CurrentBomb.
					GetMethod("iconicTexture").Invoke(null,null);

				sb.Draw(model, highlight.Center, null, HIGHLIGHT_COLOR, 0,
				        .5f*new Vector2(model.Width, model.Height),
				        MapTile.scale * ScaleFactor, SpriteEffects.None, 0);
			}

			menu.Draw(sb);

			//Draw Bases
			foreach (Base b in bases)
			{
				b.Draw(sb);
			}


            // -----------------------DECOYS!---------------------- // 
            foreach (Decoy decoy in decoys)
            {
                decoy.Draw(sb);
            }
			sb.End();


			//Draw Bombs
			foreach (Bomb bomb in bombs)
			{
				bomb.Draw(sb);
			}
			//Can't have Bombs overlap enemies
			sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred,
			         SaveStateMode.None, GameEngine.ScaleMatrix);
			foreach (Enemy enemy in enemies)
			{
				enemy.Draw(sb);
			}

			//Draw Bullets
			foreach (Bullet bullet in bullets)
			{
				bullet.Draw(sb);
			}

			sb.End();



			particleEngine.Draw(sb);

			bot.Draw(sb);
		}

		#endregion

		#region Board-Population
		/// <summary>
		/// Sets the tile at the given index True to mark it as part of the set of walkable Tiles
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		public void SetPassable(int x, int y) {
			if (x < 0 || y < 0 || x >= numTileX || y >= numTileY) return;
			if (IsLegalPassable(x, y)) {
				tiles[x, y].IsPassable = true;
			}
		}

		public void SetSpawnPoint(int x, int y) {
			// A spawn point must lie on a passable tile, and a tile can't be both a spawn point
			// and a base. Repeated calls on the same tile do nothing.
			if(TilePassable(x,y) && !tiles[x,y].IsBase && !tiles[x,y].IsSpawnPoint) {
				tiles[x, y].IsSpawnPoint = true;
			}
		}

		public void SetBase(int x, int y) {
			// Setting a base also creates its Base object. The IsBase check stops duplicates from
			// being created.
			if (TilePassable(x, y) && !tiles[x, y].IsSpawnPoint && !tiles[x, y].IsBase) {
				tiles[x, y].IsBase = true;
				bases.Add(new Base(tiles[x, y], this));
			}
		}
		#endregion

		

		public void NotifyEnemyKilled(Enemy e, Bomb b) {
			statPack.enemiesKilled++;

			if (e is Boss)
				statPack.numBossesKilled++;
			if (e.EverStoppedByEM)
				statPack.killedAfterEM++;

			if (b is CountdownBomb)
				statPack.killedByCountdown++;
			else if (b is MotionDetectBomb)
				statPack.killedByProx++;

			// Every kill pays 250, whichever bomb caused it, and even when b is null.
			bot.Money.Amount += 250;
		}

		#region Pretty Map Things
		
		/// <summary>
		/// Set up textures for the board
		/// </summary>
		public void SetUpPathTextures() {
			if (MapTile.textures != null) {
				for (int i = 0; i < numTileX; ++i) {
					for (int j = 0; j < numTileY; ++j) {
						int index = GetTextureIndex(i, j);
						UpdateTile(i, j, index);
					}
				}
			}
		}

		/*
		 * Texture index meanings
		 * 
		 * 0) |__
		 * 1) __|
		 * 2) --
		 * 
		 * 3) _|_
		 * 
		 * 4) T
		 * 5) |-
		 * 
		 * 6) __
		 *   |
		 * 
		 * 7)  __
		 * 	  | (r)
		 * 
		 * 8) |  (r)
		 * 	  -
		 * 
		 * 9) |
		 *   _
		 *   
		 * 10) +
		 * 
		 * 11)  T
		 * 	  
		 * 
		 * 12)  |
		 *     -
		 * 13) |
		 *     -
		 * 14) |
		 *     -
		 * 15)  -
		 * 	   -
		 */

		public bool TilePassable(int x, int y) {
			return (x >= 0 && y >= 0 && x < NumTileX && y < NumTileY && tiles[x, y].IsPassable);
		}

		/// <summary>
		/// see MapTile class for index meanings
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		private int GetTextureIndex(int x, int y) {
			bool above = TilePassable(x, y - 1);
			bool below = TilePassable(x, y + 1);
			bool left = TilePassable(x - 1, y);
			bool right = TilePassable(x + 1, y);

			if (above && below && left && right) return 10;

			if (above && right && below && !left) return 3;

			if (above && right && !below && left) return 0;
			if (above && right && !below && !left) return 1;
			if (above && !right && below && left) return 5;
			if (above && !right && below && !left) return 4;
			if (above && !right && !below && left) return 2;

			if (!above && right && below && left) return 6;
			if (!above && right && below && !left) return 8;
			if (!above && right && !below && left) return 7;


			if (below && left && !right) return 9;
			if (below && !above && !left) return 11;
			if (!below && left && !right) return 12;
			if (!below && !left && right) return 13;
			if (!below && !left && !right && above) return 14;

			return 15;
		}

		/// <summary>
		/// Call this in your loadContent to draw the path
		/// </summary>
		public void Draw(SpriteBatch sb, Texture2D[] textures, Texture2D entryLight, Texture2D baseSprite)
		{
			sb.Begin();
			foreach (var tile in tiles)
			{
				if (tile.IsPassable)
				{
					int textureIndex = GetTextureIndex(tile.X, tile.Y);
					Texture2D t = textures[textureIndex];
					Vector2 origin = new Vector2(t.Width/2, t.Height/2);
					// Path textures are drawn at two thirds of their size, times the board scale.
					sb.Draw(t, tile.Center, null, Color.White, 0f, origin, MapTile.scale * ScaleFactor, SpriteEffects.None, 0f);
					if (tile.IsBase)
					{
						// The base sprite is scaled to 30 pixels wide before the board scale is
						// applied, whatever the texture's own size.
						sb.Draw(baseSprite, tile.Center, null, Color.White, 0f, new Vector2(baseSprite.Width / 2, baseSprite.Height / 2), ScaleFactor * 30f / baseSprite.Width, SpriteEffects.None, 0f);
					}
					else if (tile.IsSpawnPoint)
					{
						sb.Draw(entryLight, tile.Center, null, Color.White, 0f, new Vector2(entryLight.Width / 2, entryLight.Height / 2), ScaleFactor * 0.5f, SpriteEffects.None, 0f);
					}
				}
			}
			sb.End();
		}


		/// <summary>
		/// Take the path from the board and draw it with textures
		/// </summary>
		private void UpdateTile(int x, int y, int index) {
			tiles[x, y].SetTexture(index);
		}
		#endregion

		#region PowerUpUtil
		/// <summary>
		/// Returns true iff the given Vector2 position corresponds to a x,y coordinates
		/// which are in bounds of the board, where the top left-hand corner of the board
		/// corresponds to (0, 0).
		/// </summary>
		/// <param name="pos">Vector2 pixel-position of a hypothetical game object.</param>
		/// <returns>True iff pos corresponds to a position within bounds of the board.</returns>
		public bool InBounds(Vector2 pos) {
			return this.InBounds(pos.X, pos.Y);
		}

		/// <summary>
		/// Returns true iff the given coordinates correspond to a x,y coordinates
		/// which are in bounds of the board, where the top left-hand corner of the board
		/// corresponds to (0, 0).
		/// </summary>
		/// <param name="x">Hypothetical x-coordinate.</param>
		/// <param name="y">Hypothetical y-coordinate.</param>
		/// <returns>True iff coordinates correspond to a position within bounds of the board.</returns>
		public bool InBounds(float x, float y) {
			return x >= 0 && y >= 0 && x < this.bounds.Width && y < this.bounds.Height;
		}
		#endregion

		#region Inspector

		public bool isBotDead() {
			// The bot counts as dead only when it is destroyed with no lives left.
			return bot.Destroyed && bot.MyHealth.Lives <= 0;
		}

		/// <summary>
		/// Returns the MapPath corresponding to this Board.
		/// </summary>
		/// <returns></returns>
		public MapPath GetPath() {
			List<MapPoint> path = new List<MapPoint>();
			List<MapPoint> spawns = new List<MapPoint>();
			// Bases are collected from the Base list rather than the tiles' IsBase flags.
			List<MapPoint> bases = new List<MapPoint>();

			foreach (MapTile mt in tiles) {
				if (mt.IsPassable) path.Add(new MapPoint(mt.X, mt.Y));
				if (mt.IsSpawnPoint) spawns.Add(new MapPoint(mt.X, mt.Y));
			}
			foreach (Base b in this.bases) {
				bases.Add(new MapPoint(b.MyTile.X, b.MyTile.Y));
			}

			return new MapPath(path, spawns, bases);
		}
		#endregion

		#region Tile Removal
		/// <summary>
		/// Each call removes one layer: a spawn point first, then a base, and only then the path
		/// itself. It takes two calls to clear a base tile completely.
		/// </summary>
		public void TryRemoveAt(int x, int y) {
			if(x >= 0 && y >= 0 && x < numTileX && y < numTileY) {
				if (tiles[x, y].IsSpawnPoint) {
					tiles[x, y].IsSpawnPoint = false;
				} else if (tiles[x, y].IsBase) {
					tiles[x, y].IsBase = false;
					List<Base> newBases = new List<Base>();
					foreach (Base b in bases) {
						if (b.MyTile != tiles[x, y]) newBases.Add(b);
					}
					bases = newBases;
				} else if(tiles[x, y].IsPassable) {
					tiles[x, y].IsPassable = false;
				}
			}
		}
		#endregion
	}
}
