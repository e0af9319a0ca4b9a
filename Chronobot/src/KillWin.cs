/*
 * Win condition met once the board's enemy kill count reaches the required number; that number
 * appears in the objective text and is saved and loaded as a single int.
 */
namespace Chronobot {
    public class KillWin : Victory {
        private int enemyReq;

        public override string ObjectiveMessage()
        {
            return "Kill " + enemyReq + " Aotheons!!";
        }

        public int Req { get { return enemyReq; } }
        

        public KillWin() {
            anim=ORIG_ANIM;
        }

        public KillWin(int t) { enemyReq = t; }

        /// <summary>
        /// The test uses &gt;=, so a requirement of 0 is met at once, and kills past the
        /// requirement still count as a win.
        /// </summary>
        public override bool checkWin(Level thisLevel) {
            return thisLevel.board.EnemyKilled >= enemyReq;
        }

        public int getKillReq() {
            return enemyReq;
        }

        public override void LoadState(Reader r) {
            enemyReq = r.ReadInt32();
        }

        public override void SaveState(Writer w) {
            w.Write(enemyReq);
        }
    }
}
