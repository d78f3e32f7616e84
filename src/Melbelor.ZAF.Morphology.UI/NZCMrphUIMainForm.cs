/*
 * Builds the main window with a menu and one docked morphology module, and serves as the host
 * interface the module works through. Menu commands are forwarded to whichever module is current.
 * The module is opened once the window is shown and closed as the window closes, and the View item
 * replaces it with a fresh one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Melbelor.ZAF.Base.Service.DataClasses;
using Melbelor.ZAF.Base.UI;
using Melbelor.ZAF.Text;

namespace Melbelor.ZAF.Morphology.UI
{
    /// <summary>
    /// The main window: hosts the morphology module and offers its calls in the menu.
    /// </summary>
    public class NZCMrphUIMainForm : Form, NZIBaseUIMainInterface
    {
        #region Private Fields

        private readonly ToolStripMenuItem m_mnuEditVariableValues;
        private NZCMrphUIModuleMorphologyMeasurements m_module;

        #endregion

        #region Constructors

        /// <summary>
        /// Create the main window for an experiment.
        /// </summary>
        public NZCMrphUIMainForm(NZCBaseSExperiment1 experiment)
        {
            Experiment = experiment;
            Text = NZCTxtStrings.ApplicationName;
            Size = new Size(1024, 768);
            StartPosition = FormStartPosition.CenterScreen;

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem mnuView = new ToolStripMenuItem("&View");
            mnuView.DropDownItems.Add(NZCTxtStrings.ModuleMorphology, null, (s, e) => ReopenModule());
            ToolStripMenuItem mnuEdit = new ToolStripMenuItem("&Edit");
            // The lambdas read m_module when clicked, so after ReopenModule they reach the new
            // module.
            mnuEdit.DropDownItems.Add("&Delete", null, (s, e) => m_module.DeleteSelection());
            ToolStripMenuItem mnuSubject = new ToolStripMenuItem("&Subject");
            mnuSubject.DropDownItems.Add("Delete Selected &Measurements", null, (s, e) => m_module.DeleteSelectedMeasurements());
            mnuSubject.DropDownItems.Add("Delete Selected &Subjects", null, (s, e) => m_module.DeleteSelectedSubjects());
            m_mnuEditVariableValues = (ToolStripMenuItem)mnuSubject.DropDownItems.Add("&Edit Independent Variable Values...", null,
                (s, e) => m_module.EditVariableValuesForSelectedSubjects());
            // Re-evaluated each time the Subject menu opens, so the item follows the current
            // selection.
            mnuSubject.DropDownOpening += (s, e) => m_mnuEditVariableValues.Enabled = m_module.GetShowEditVariableValuesForSelectedSubjects();
            menu.Items.AddRange(new ToolStripItem[] { mnuView, mnuEdit, mnuSubject });
            MainMenuStrip = menu;
            Controls.Add(menu);

            // Only creates the module; it is opened later, in OnShown.
            ShowModule();
        }

        #endregion

        #region Properties

        public Form MainForm => this;

        /// <summary>
        /// This program has no acquisition.
        /// </summary>
        public bool IsAcquisitionStarted => false;

        public NZCBaseSExperiment1 Experiment { get; }

        #endregion

        #region Protected Methods

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            m_module.OnModuleOpen();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The module is closed before the base raises FormClosing to other handlers.
            m_module.OnModuleClose();
            base.OnFormClosing(e);
        }

        #endregion

        #region Private Methods

        private void ShowModule()
        {
            m_module = new NZCMrphUIModuleMorphologyMeasurements(this) { Dock = DockStyle.Fill };
            Controls.Add(m_module);
            // Bringing the fill-docked module to the front makes it dock last, so it takes the
            // space below the menu instead of lying under it.
            m_module.BringToFront();
        }

        /// <summary>
        /// Close the module and open a fresh one.
        /// </summary>
        private void ReopenModule()
        {
            // Closing, removing and disposing the old module before the new one is shown and
            // opened keeps only one module live at a time.
            m_module.OnModuleClose();
            Controls.Remove(m_module);
            m_module.Dispose();
            ShowModule();
            m_module.OnModuleOpen();
        }

        #endregion
    }
}
