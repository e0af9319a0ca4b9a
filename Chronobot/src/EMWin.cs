namespace Chronobot {
    /// <summary>
    /// Victory once more than two enemies are killed after an EM bomb stopped them, so three kills
    /// are needed.
    /// </summary>
    class EMWin : Victory {
        private const int NUM_ENEMY_KILLED_AFTER_EM = 2;
        public string MESSAGE = "Use electromagnetic bombs to stop the enemy tanks, then destroy them while they cannot move.";

        public override string ObjectiveMessage() {
            return MESSAGE;
        }
        public EMWin() { }

        public override bool checkWin(Level l) {
            Board.Statistics stats = l.board.statPack;
            return stats.killedAfterEM > NUM_ENEMY_KILLED_AFTER_EM;
        }

        public override void SaveState(Writer w) { }
        public override void LoadState(Reader r) { }
    }
}
