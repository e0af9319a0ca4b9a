/*
 * Declares a victory condition that is met once the level board's statistics count enough
 * teleported enemies. It shows a fixed objective text and has no state to save or load.
 */
namespace Chronobot {
    class TeleWin : Victory {
        public string MESSAGE = "Teleport away the enemy tanks approaching your base.";
        public override string ObjectiveMessage()
        {
            return MESSAGE;
        }
        public TeleWin() { }

        public override bool checkWin(Level l) {
            Board.Statistics stats = l.board.statPack;
            // Wins after more than two teleported enemies, so three are required.
            return stats.enemiesTeleported > 2;
        }

        public override void SaveState(Writer w) { }
        public override void LoadState(Reader r) { }
    }
}
