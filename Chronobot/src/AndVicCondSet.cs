/*
 * Groups victory conditions that must all hold at once, saving and loading them as one list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Chronobot {
	public class AndVicCondSet : ISaveable {

		public List<Victory> VicConds;

		public AndVicCondSet() {
			VicConds = new List<Victory>();
		}

		// constructs from a list
		public AndVicCondSet(List<Victory> conds) : this() {
			foreach (Victory v in conds) {
				VicConds.Add(v);
			}
		}

		public void LoadState(Reader r) {
			r.ReadList(VicConds);
		}

		public void SaveState(Writer w) {
			w.WriteList(VicConds);
		}

		public bool HaveWon(Level l) {
			// With no conditions the loop never runs, so an empty set counts as won.
			foreach (Victory v in VicConds) {
				if (!v.checkWin(l)) {
					return false;
				}
			}
			return true;
		}
	}
}
