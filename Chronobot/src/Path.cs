using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace Chronobot {
	/// <summary>
	/// A partial A* route: visited tiles, accumulated cost and a heuristic used to order paths in
	/// the search.
	/// </summary>
	public class Path {
		private List<MapTile> tiles; //The list of map tiles the path is currently going through

		private Vector2 initHeading; //The heading the agent has when the path is started

		private MapTile lastTile; //The last tile the path was on.
		private Vector2 lastDir; //The direction of the last tile the path came from.

		internal float Cost { get; set; } //The actual cost of the path
		internal float HueristicCost { get; set; } //A lower bound for the cost of a path. The smaller this is,
													//the better the A* changes are.
		internal float EndTime { get; set; } //The time the path finishes at.


		public List<MapTile> Tiles {
			get {
				return tiles;
			}
		}

		public MapTile LastTile {
			get {
				return lastTile;
			}
		}

		public Vector2 LastDir {
			get {
				return lastDir;
			}
		}

		 // initializes a path given the initial tile and the time.
		public Path(MapTile initTile, Vector2 initDir, float time) {
			tiles = new List<MapTile>();
			tiles.Add(initTile);
			Cost = 0;
			initHeading = initDir;
			lastTile = initTile;
			lastDir = initDir;
			this.EndTime = time;
		}

		// Adds a maptile to the path.
		public void Add(MapTile t) {
			// Direction is the board index difference, so a step from (2,3) to (3,3) gives (1,0).
			lastDir = t.boardIndex - lastTile.boardIndex;
			lastTile = t;
			tiles.Add(t);
		}

		/* Creates a deep copy of the path and add a tile onto the new tile. 
		 * Use this instead of Clone. Using Clone is bad because Duplicates will 
		 * reference the original tile list.
		 */
		public Path CopyAndAdd(MapTile t) {
			// Builds a new tile list so the copy can be extended without changing this path's
			// list; the tiles themselves are shared.
			Path p = new Path(this.tiles[0], this.initHeading, this.EndTime);
			if (this.tiles.Count > 1) p.tiles.AddRange(this.tiles.GetRange(1, tiles.Count - 1));
			p.lastDir = t.boardIndex - lastTile.boardIndex;
			p.tiles.Add(t);
			p.lastTile = t;
			// HueristicCost is not copied and starts at zero, so the caller must set it again
			// before sorting.
			p.Cost = this.Cost;
			p.EndTime = this.EndTime;
			return p;
		}

		// Retrieves a lower bound for the cost of the path.
		public float FullCostLowerBound() {
			return Cost + HueristicCost;
		}

		/* <summary>
		 * Returns a comparison based on the Full cost. This is used by the AI 
		 * in a sorted list (which is like a priority queue). As the heuristic function 
		 * improves, the the value returned reduces the cost of the AI significantly.
		 * </summary>
		 */
		public static int HeuristicComparison(Path p1, Path p2) {
			if (p1 == p2) return 0;
			// Sign keeps fractional differences from being cut to zero by an int cast; a gap of
			// 0.3 still yields 1.
			return Math.Sign(p1.FullCostLowerBound() - p2.FullCostLowerBound());
		}

		// Compares path cost.
		public static int Comparison(Path p1, Path p2) {
			// Identical references compare equal right away, without comparing costs.
			if (p1 == p2) return 0;
			return Math.Sign(p1.Cost - p2.Cost);
		}
	}
}
