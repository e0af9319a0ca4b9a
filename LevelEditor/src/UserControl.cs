/*
 * Groups a type with a checkbox and up to two numeric spinners, and exposes their values as plain
 * int and bool properties. N1 and N2 return -1 when their spinner is null and ignore writes in
 * that case, while Checked always reads and writes the checkbox.
 */
using System;
using System.Windows.Forms;

namespace LevelEditor
{
    class UserControl
    {
        public System.Type MyType
        {
            get
            {
                return myType;
            }
        }

        public int N1
        {
            get
            {
                if (n1 != null)
                {
                    // Casting the decimal value drops any fraction, so 2.7 becomes 2.
                    return (int)n1.Value;
                }
                return -1; 
            }
            set 
            {
                if (n1 != null)
                {
                    // NumericUpDown throws ArgumentOutOfRangeException when the value lies outside
                    // its Minimum to Maximum range.
                    n1.Value = value;
                }
            }
        }

        public int N2
        {
            get
            {
                if (n2 != null)
                {
                    return (int)n2.Value;
                }
                return -1; 
            }
            set
            {
                if (n2 != null)
                {
                    n2.Value = value;
                }
            }
        }

        public bool Checked
        {
            get
            {
                return box.Checked;
            }
            set
            {
                box.Checked = value;
            }
        }

        private NumericUpDown n1;
        private NumericUpDown n2;
        private System.Type myType;
        private CheckBox box;

        public UserControl(System.Type myType, CheckBox box, NumericUpDown n1, NumericUpDown n2)
        {
            this.box = box;
            this.myType = myType;
            this.n1 = n1;
            this.n2 = n2;
        }
    }
}
