/*
 * Holds three lists of map points (path tiles, spawn points and base locations) and persists them
 * through Writer and Reader in one fixed order. SaveState writes path, then spawn points, then
 * bases, and LoadState passes the existing lists to the reader in that same order, so the lists
 * must already exist before loading. The counts and the text dump read the lists directly.
 */
using System.Collections.Generic;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;


namespace Chronobot {
    /// <summary>
    /// Map layout of path tiles, spawn points and base locations, saved as three lists.
    /// </summary>
    public class MapPath: ISaveable {

        internal List<MapPoint> path;
        internal List<MapPoint> spawnPoints;
        internal List<MapPoint> baseLocations;
        public MapPath() {
            path = new List<MapPoint>();
            spawnPoints = new List<MapPoint>();
            baseLocations = new List<MapPoint>();
        }

        /// <summary>
        /// The caller's list objects are stored as they are, not copied, so later changes made by
        /// the caller show up here, and a null argument leaves that list null.
        /// </summary>
        public MapPath(List<MapPoint> path, List<MapPoint> spawnPoints, List<MapPoint> baseLocations) : this() {
            this.path = path;
            this.spawnPoints = spawnPoints;
            this.baseLocations = baseLocations;
        }
        /// <summary>
        /// LoadState reads the lists in this same order, so the two must change together.
        /// </summary>
        public void SaveState(Writer w) {
            w.WriteList(path);
            w.WriteList(spawnPoints);
            w.WriteList(baseLocations);
        }
        public void LoadState(Reader r) {
            r.ReadList(path);

            r.ReadList(spawnPoints);

            r.ReadList(baseLocations);
        }
        public int NumSpawnPoints() {
            return spawnPoints.Count;
        }
        public int NumBases() {
            return baseLocations.Count;
        }
        /// <summary>
        /// Builds one "(X,Y)" line per point under a heading for each list, so an empty list shows
        /// only its heading.
        /// </summary>
        public override string ToString() {
            string str = "MapTiles:\n";
            foreach (MapPoint m in this.path) {
                str += "(" + m.X + "," + m.Y + ")\n";
            }
            str += "SpawnPoints:\n";
            foreach (MapPoint m in this.spawnPoints) {
                str += "(" + m.X + "," + m.Y + ")\n";
            }
            str += "Base Locations:\n";
            foreach (MapPoint m in this.baseLocations) {
                str += "(" + m.X + "," + m.Y + ")\n";
            }
            return str;

        }
    }
}
