namespace Chronobot {
    /// <summary>
    /// Victory once the level has run for the required number of seconds.
    /// </summary>
    public class TimeWin : Victory {
        private int timeReq;

        public override string ObjectiveMessage() {
            return "Survive for " + timeReq + " seconds!";
        }

        /// <summary>
        /// Leaves the time at zero, which wins at once until LoadState sets it.
        /// </summary>
        public TimeWin() { }

        public TimeWin(int seconds) {
            timeReq = seconds;
        }

        /// <summary>
        /// Seconds to survive; Level.Draw counts down from it.
        /// </summary>
        public int GetTimeReq() {
            return timeReq;
        }

        public override bool checkWin(Level thisLevel) {
            return thisLevel.board.SecondsPassed >= timeReq;
        }

        public override void LoadState(Reader r) {
            timeReq = r.ReadInt32();
        }

        public override void SaveState(Writer w) {
            w.Write(timeReq);
        }
    }
}
