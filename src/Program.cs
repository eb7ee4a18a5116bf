using System;
using System.Windows.Forms;

namespace Dead_Island_Helper
{
    /// <summary>
    /// Start of the program
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Shows the main window
        /// </summary>
        /// <param name="args">Optional game folder and settings folder</param>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm(args));
        }
    }
}
