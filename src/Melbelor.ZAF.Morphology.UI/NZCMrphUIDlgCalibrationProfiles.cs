/*
 * Shows the experiment's calibration profiles in an editable grid, one row per profile, and on OK
 * replaces the experiment's list with the rows as they then stand. Each existing profile rides in
 * its row's Tag, so an edited row updates that same object, a new row creates a profile and a
 * deleted row is left out of the list handed back. Every row is checked first, and no profile is
 * changed if any row fails.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Melbelor.ZAF.Base.UI;
using Melbelor.ZAF.Morphology.Service.DataClasses;
using Melbelor.ZAF.Text;

namespace Melbelor.ZAF.Morphology.UI
{
    /// <summary>
    /// Dialog to define the calibration profiles of the experiment: a row per profile, its name and scale.
    /// </summary>
    class NZCMrphUIDlgCalibrationProfiles : Form
    {
        #region Private Fields

        private readonly NZIBaseUIMainInterface m_mainInterface;
        private readonly DataGridView m_grid = new DataGridView { Name = "dgvProfiles", Dock = DockStyle.Fill, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };

        #endregion

        #region Constructors

        public NZCMrphUIDlgCalibrationProfiles(NZIBaseUIMainInterface mainInterface)
        {
            m_mainInterface = mainInterface;
            Text = NZCTxtStrings.CalibrationProfiles;
            Size = new Size(450, 300);
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;

            m_grid.Columns.Add("NameColumn", NZCTxtStrings.Name);
            m_grid.Columns.Add("ScaleColumn", NZCTxtStrings.Scale);
            foreach (NZCMrphSMorphologyCalibrationProfile1 profile in mainInterface.Experiment.MorphologyCalibrationProfiles)
            {
                // Scale is shown with the current culture, the same culture double.TryParse reads
                // it back with on OK.
                m_grid.Rows[m_grid.Rows.Add(profile.Name, profile.Scale.ToString())].Tag = profile;
            }

            Button btnOk = new Button { Name = "btnOk", Text = NZCTxtStrings.Ok };
            Button btnCancel = new Button { Text = NZCTxtStrings.Cancel, DialogResult = DialogResult.Cancel };
            btnOk.Click += btnOk_Click;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { btnCancel, btnOk });
            Controls.Add(m_grid);
            Controls.Add(buttons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        #endregion

        #region Event Handlers

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Commits a cell still being edited so its typed value is read below.
            m_grid.EndEdit();
            // The blank row for adding entries is skipped. It is the grid's last row, so each
            // remaining row's Index is also its position in rows, names and scales.
            List<DataGridViewRow> rows = m_grid.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow).ToList();
            List<string> names = rows.Select(row => Convert.ToString(row.Cells[0].Value)?.Trim()).ToList();
            List<double> scales = new List<double>();

            foreach (DataGridViewRow row in rows)
            {
                string strName = names[row.Index];
                // Names are trimmed and compared exactly, so " Lab " and "Lab" clash while "lab"
                // and "Lab" do not. An empty name or any duplicate stops the whole save.
                if (string.IsNullOrEmpty(strName) || names.Count(name => name == strName) > 1)
                {
                    MessageBox.Show(this, NZCTxtMessages.CalibrationProfileNameInvalid, NZCTxtStrings.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Zero, a negative number or text that does not parse stops the save; the profiles
                // themselves are only touched after every row has passed.
                if (!double.TryParse(Convert.ToString(row.Cells[1].Value), out double dScale) || dScale <= 0)
                {
                    MessageBox.Show(this, NZCTxtMessages.CalibrationProfileScaleInvalid, NZCTxtStrings.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                scales.Add(dScale);
            }

            List<NZCMrphSMorphologyCalibrationProfile1> profiles = new List<NZCMrphSMorphologyCalibrationProfile1>();
            foreach (DataGridViewRow row in rows)
            {
                // Reusing the tagged object keeps other references to an existing profile pointing
                // at the edited values.
                NZCMrphSMorphologyCalibrationProfile1 profile = row.Tag as NZCMrphSMorphologyCalibrationProfile1 ?? new NZCMrphSMorphologyCalibrationProfile1();
                profile.Name = names[row.Index];
                profile.Scale = scales[row.Index];
                profiles.Add(profile);
            }

            m_mainInterface.Experiment.SetMorphologyCalibrationProfiles(profiles);
            DialogResult = DialogResult.OK;
        }

        #endregion
    }
}
