/*
 * Entry point that shows Form1 and runs its message loop.
 */
using System;
using System.Windows.Forms;

namespace Shopping_Cart
{
    static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment for COM-based features.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Blocks until Form1 closes, then Main returns and the process exits.
            Application.Run(new Form1());
        }
    }
}
