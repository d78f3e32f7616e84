using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Melbelor.ZAF.Base.Service.DataClasses;
using Melbelor.ZAF.Morphology.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Melbelor.ZAF.Tests
{
    /// <summary>
    /// The program as its start joins it: a new experiment in the shown main window, and a folder for image files.
    /// </summary>
    public abstract class ProgramFixture : IDisposable
    {
        /// <summary>
        /// Every test gets its own folder, so image names can repeat across tests.
        /// </summary>
        protected readonly string m_strFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        protected ProgramFixture()
        {
            Directory.CreateDirectory(m_strFolder);
            MainForm = new NZCMrphUIMainForm(Experiment);
            MainForm.Show();
            // Runs pending window messages so the shown form is laid out before tests look up its
            // controls.
            Application.DoEvents();
        }

        protected NZCBaseSExperiment1 Experiment { get; } = new NZCBaseSExperiment1();

        protected NZCMrphUIMainForm MainForm { get; }

        protected NZCMrphUIModuleMorphologyMeasurements Module => MainForm.Controls.OfType<NZCMrphUIModuleMorphologyMeasurements>().Single();

        protected static T Find<T>(Control parent, string strName) where T : Control
        {
            // Single throws when no control or several controls have the name.
            return (T)parent.Controls.Find(strName, true).Single();
        }

        /// <summary>
        /// Save a PNG of one colour in the test folder.
        /// </summary>
        protected string MakeImage(string strName, int iWidth, int iHeight, Color color)
        {
            string strPath = Path.Combine(m_strFolder, strName);
            using (Bitmap bitmap = new Bitmap(iWidth, iHeight))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(color);
                bitmap.Save(strPath, ImageFormat.Png);
            }
            return strPath;
        }

        /// <summary>
        /// Answer the next modal window of this thread: fill it, then close it with the result (None: the fill closes it).
        /// </summary>
        protected static IDisposable AnswerNextDialog(Action<Form> fill, DialogResult result)
        {
            // A Windows Forms timer ticks on this thread's message loop, which a modal dialog
            // keeps running, so it can answer that dialog.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The last modal form in the list is the newest dialog.
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (form != null)
                {
                    // Stopped before the fill so that it answers only one dialog, even while the
                    // fill runs nested modal loops.
                    timer.Dispose();
                    fill?.Invoke(form);
                    if (result != DialogResult.None)
                    {
                        form.DialogResult = result;
                    }
                }
            };
            timer.Start();
            return timer;
        }

        public void Dispose()
        {
            // The module is closed before its form.
            Module.OnModuleClose();
            MainForm.Close();
            MainForm.Dispose();
            Directory.Delete(m_strFolder, true);
        }
    }
}
