/*
 * Win condition met once the board's count of killed bosses reaches a required number. Only that
 * number is saved and restored, through the same reader and writer used for other level state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio; 
using Microsoft.Xna.Framework.Graphics;

namespace Chronobot
{
    public class BossWin : Victory
    {

        public Boss target;
        public string MESSAGE = "Destroy the commander tanks!";

        public override string ObjectiveMessage()
        {
            return MESSAGE;
        }

        public int NumBossesToDestroy
        {
            get;
            private set;
        }

        public BossWin() { }
        public BossWin(int n)
		{
			NumBossesToDestroy = n;
			anim = ORIG_ANIM;
		} 
          
        public void setTarget(Boss b)
        {
            target = b;
        }
        
        public override bool checkWin(Level thisLevel)
        {
            // The comparison is >=, so a required count of 0 is met at once, and kills beyond the
            // requirement still count as a win.
            return thisLevel.board.statPack.numBossesKilled >= NumBossesToDestroy; 
        }

        public override void LoadState(Reader r)
        {
            // Reads exactly the one integer that SaveState writes, so the two must stay in step.
            NumBossesToDestroy = r.ReadInt32();
        }

        public override void SaveState(Writer w)
        {
            w.Write(NumBossesToDestroy);
        } 
    }
}
