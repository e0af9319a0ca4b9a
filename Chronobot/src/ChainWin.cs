/*
 * Victory condition met once the board statistics count at least one bomb destroyed by a chain
 * explosion; it holds no state, so saving and loading write and read nothing.
 */
namespace Chronobot
{
    class ChainWin : Victory
    {
        public string MESSAGE = "Create a chain explosion by deploying two bombs in adjacent tiles. Don't forget to steer clear of the blast.";

        public override string ObjectiveMessage() { return MESSAGE; }
        
        public override bool checkWin(Level l)
        {
            Board.Statistics stats = l.board.statPack;
            return stats.bombsDestroyedByChain > 0;
           
        }

        public override void SaveState(Writer w)
        {
          
        }

        public override void LoadState(Reader r)
        {
       
        }
    }
}
