/*
 * Victory condition met when the board statistics show at least one decoy used and more than five
 * enemies killed, so six kills are needed; it holds no state, so saving and loading do nothing.
 */
namespace Chronobot
{
    class DecoyWin : Victory
    {
        public string MESSAGE = "Use decoys to trick the Aotheons into thinking they are advancing toward their targets. Note that the holograms last only as long as the Aotheons don't reach them.";

        public override string ObjectiveMessage() { return MESSAGE; }
        
        public override bool checkWin(Level l)
        {
            Board.Statistics stats = l.board.statPack;
            return stats.decoysUsed > 0 && stats.enemiesKilled > 5;
           
        }

        public override void SaveState(Writer w)
        {
          
        }

        public override void LoadState(Reader r)
        {
       
        }
    }
}
