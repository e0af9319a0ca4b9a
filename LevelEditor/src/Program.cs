using System;
using System.Windows.Forms;

namespace LevelEditor
{
    static class Program
    {
        /// <summary>
        /// The editor's entry point: runs the Editor form until it closes.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new Editor());
        }
    }
}
