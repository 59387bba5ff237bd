/*
 * Runs the Windows Forms message loop with Form1main as its main window.
 */
using System;
using System.Windows.Forms;

namespace Report
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new Form1main());
        }
    }
}
