/*
 * Shows the program's single window and runs its message loop until closed.
 */
using System;
using System.Windows.Forms;

namespace 베리즈다운
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new Form1());
        }
    }
}
