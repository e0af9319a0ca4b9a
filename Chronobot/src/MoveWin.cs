/*
 * Win condition that requires the bot to reach every spawn-point tile on the board.
 */
using System;
using System.Linq;

namespace Chronobot {
    class MoveWin : Victory {

        public string MESSAGE = "Proceed to each of the glowing points on the " +
            "map by moving your cursor over them.";

        public override string ObjectiveMessage() {
            return MESSAGE;
        }

        /// <summary>
        /// Records the current tile's center when it is a spawn point not yet reached. It wins once
        /// the count of distinct reached centers meets spawnPoints.Count; with 3 spawn points, 2
        /// visits gives 2 &gt;= 3, which is false.
        /// </summary>
        public override bool checkWin(Level l) {
            Board.Statistics stats = l.board.statPack;
            MapTile t = l.board.TileAtPosition(l.board.bot.Position);
            if (t.IsSpawnPoint && !stats.targetPointsReached.Contains(t.Center))
                stats.targetPointsReached.Add(t.Center);

            return (stats.targetPointsReached.Count >= l.board.spawnPoints.Count);
        }

        /// <summary>
        /// Nothing is written, because progress is kept in the board's statistics.
        /// </summary>
        public override void SaveState(Writer w) {
        }

        public override void LoadState(Reader r) {
        }
    }
}
