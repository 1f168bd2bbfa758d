/*
 * Starts the application on an STA thread, running FormABCof3DGL.
 */
using System;
using System.Windows.Forms;

namespace ABCof3DGL
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new FormABCof3DGL());
        }
    }
}
