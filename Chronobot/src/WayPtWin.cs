/*
 * Wins a level once the bot's controller has held at least three queued way-points and then
 * emptied its queue, and supplies a fixed objective message telling the player how to queue and
 * undo them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Chronobot {
    class WayPtWin : Victory
    {
        private const int MIN_NUM_WAYPT_TO_WIN = 3;

        public string MESSAGE = "Queue up at least 3 commands by clicking on or dragging across tiles in quick succession.\r\n"+
                                "You may tap the space bar to undo the last way-point.";

        public bool hasMinNumWayPt { get; private set; }

        public WayPtWin() {
            hasMinNumWayPt = false;
        }

        public override bool checkWin(Level l)
        {
            // Two phases: the call that first sees three or more way-points only latches the flag
            // and returns false; later calls win when the queue is empty. For example, counts 1,
            // 2, 3 set the flag, then 2, 1, 0 wins at 0.
            if (!hasMinNumWayPt) {
                hasMinNumWayPt = l.board.bot.Controller.WayPoints.Count >= MIN_NUM_WAYPT_TO_WIN;
                return false;
            }

            return (l.board.bot.Controller.WayPoints.Count <= 0);
        }

        public override void LoadState(Reader r)
        {
        }

        public override void SaveState(Writer w)
        {
        }



        public override string ObjectiveMessage()
        {
            return MESSAGE;
        }
    }
}
