/*
 * Groups loss conditions that must all hold together: HaveLost reports a loss only when every Loss
 * in the list says the level is lost, and the list itself is written and read through the
 * ISaveable writer and reader.
 */
using System.Collections.Generic;

namespace Chronobot
{
    public class AndLossCondSet : ISaveable
    {
        private List<Loss> lossConditionList;
        public List<Loss> LossConds
        {
            get { return lossConditionList; }
            set { lossConditionList = value; }
        }

        public AndLossCondSet()
        {
            LossConds = new List<Loss>();
        }

        public AndLossCondSet(List<Loss> conds)
            : this()
        {
            foreach (Loss s in conds)
                LossConds.Add(s);
        }

        #region ISaveable Members

        public void LoadState(Reader r)
        {
            r.ReadList<Loss>(LossConds);
        }

        public void SaveState(Writer w)
        {
            w.WriteList<Loss>(LossConds);
        }

        /// <summary>
        /// Stops at the first condition that is not met; an empty list has nothing to fail and
        /// returns true.
        /// </summary>
        public bool HaveLost(Level l)
        {
            foreach (Loss loss in LossConds)
            {
                bool lost = loss.checkLoss(l);
                if (!lost)
                    return false;
            }
            return true;

        }
        #endregion
    }
}
