using System;
using System.Windows.Forms;
namespace DCON_Utility
{
    static class Program
    {
        /// <summary>
        /// Opens frmMain, or frmAutoConfig when started with an argument such as /autoconfig.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                Application.Run(new frmAutoConfig());
            }
            else
            {
                Application.Run(new frmMain());
            }
        }
    }
}
