/*
 * Defines a victory condition that reports a fixed objective text. It is met when the level
 * board's statistics show more proximity-bomb kills than a threshold, and it keeps no saved state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;


namespace Chronobot {
    /// <summary>
    /// Victory once more than two enemies are killed by proximity bombs, so three kills are needed.
    /// </summary>
    class ProxWin : Victory {
        public override string ObjectiveMessage() {
            return MESSAGE;
        }
        private const int NUM_ENEMY_KILLED_BY_PROX = 2;
        public string MESSAGE = "Press and hold down the right mouse button anywhere on the screen. Once the controls for the deployment arms appear, hover over the proximity bomb type and let go. Use proximity bombs to destroy the enemy tanks.";
        public ProxWin() { }

        public override bool checkWin(Level l) {
            Board.Statistics stats = l.board.statPack;
            return stats.killedByProx > NUM_ENEMY_KILLED_BY_PROX;
        }

        /// <summary>
        /// Save and load do nothing because the condition is recomputed from board statistics on
        /// every check.
        /// </summary>
        public override void SaveState(Writer w) { }
        public override void LoadState(Reader r) { }
    }
}
