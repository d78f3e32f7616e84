using System;
using System.Windows.Forms;

using Melbelor.ZAF.Base.Service.DataClasses;

namespace Melbelor.ZAF.Morphology.UI
{
    /// <summary>
    /// The start of the Experiment Manager.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Open a new experiment in the main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // These two settings must come before any window is created; Run returns only when the
            // main form closes.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new NZCMrphUIMainForm(new NZCBaseSExperiment1()));
        }
    }
}
