namespace Chronobot {
    /// <summary>
    /// Victory once a bomb has stood on every spawn point.
    /// </summary>
    class PlaceWin : Victory {

        public string MESSAGE = "Place a mine on each of the points the enemy tanks come from.";

        public override string ObjectiveMessage() {
            return MESSAGE;
        }

        /// <summary>
        /// Records the spawn points that bombs now stand on; points are keyed by tile center, so a
        /// point counts once however many bombs it gets.
        /// </summary>
        public override bool checkWin(Level l) {
            Board.Statistics stats = l.board.statPack;
            foreach (Bomb bomb in l.board.bombs) {
                MapTile t = l.board.TileAtPosition(bomb.Position);
                if (t.IsSpawnPoint && !stats.targetBombPlaced.Contains(t.Center))
                    stats.targetBombPlaced.Add(t.Center);
            }

            return (stats.targetBombPlaced.Count >= l.board.spawnPoints.Count);
        }

        /// <summary>
        /// Nothing saved; the points with bombs live in the board's statPack.
        /// </summary>
        public override void SaveState(Writer w) {
        }

        public override void LoadState(Reader r) {
        }
    }
}
