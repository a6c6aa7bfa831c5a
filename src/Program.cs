using System;
using System.Windows.Forms;

namespace Ixsalix
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            // This must run before any window is created, or it throws. False selects GDI text
            // rendering for controls.
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            System.Windows.Forms.Application.Run(new IxsalixMainForm());
        }
    }
}
