/*
 * Tests the Calibration Profiles dialog through the main window. Profiles added in the dialog
 * become choices in the trials grid, and a chosen profile turns pixel lengths into millimetres and
 * is given to the next new trial. Renaming and removing in the dialog carry through to trials, and
 * invalid rows are refused. EditProfiles drives the modal dialog with timers set by
 * AnswerNextDialog, so each call returns only after the dialog closes.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Melbelor.ZAF.Base.Service;
using Melbelor.ZAF.Morphology.Service.DataClasses;
using Xunit;

namespace Melbelor.ZAF.Tests
{
    public class CalibrationTests : ProgramFixture
    {
        private DataGridView TrialsGrid => Find<DataGridView>(Module, "dgvTrials");

        /// <summary>
        /// Open the Calibration Profiles dialog, let the edit change its rows, press OK; a refusal's message is answered and the dialog cancelled.
        /// </summary>
        private bool EditProfiles(System.Action<DataGridView> edit)
        {
            // Set by the inner timer's answer, which fires only if a message box appears after OK
            // is pressed.
            bool bRefused = false;
            AnswerNextDialog(form =>
            {
                edit(Find<DataGridView>(form, "dgvProfiles"));
                // A second timer answers the message box that pressing OK may raise. In these
                // tests only a refusal raises one. Disposing the timer afterwards stops it from
                // answering some later dialog.
                using (AnswerNextDialog(message => bRefused = true, DialogResult.OK))
                {
                    Find<Button>(form, "btnOk").PerformClick();
                }
                // A refused dialog stays open after OK, and with DialogResult.None nothing else
                // would close it, so it is cancelled here to let the modal loop return.
                if (form.Visible)
                {
                    form.DialogResult = DialogResult.Cancel;
                }
            }, DialogResult.None);
            // Opening the dialog blocks in its modal loop, and the outer timer's tick runs the
            // edit inside that loop.
            Find<Button>(Module, "btnCalibrationProfiles").PerformClick();
            return bRefused;
        }

        private void ChooseProfile(int iRow, string strName)
        {
            // Making the combo cell current before writing the name routes the value through the
            // grid's current cell, which is how the trial receives the profile.
            TrialsGrid.CurrentCell = TrialsGrid.Rows[iRow].Cells["CalibrationProfileColumn"];
            TrialsGrid.CurrentCell.Value = strName;
        }

        [Fact]
        public void DefinedProfilesCanBeAssignedRenamedAndRemoved()
        {
            NZCMrphSMorphologyTrial1 trial1 = Experiment.AddMorphologyTrial(MakeImage("a.png", 400, 300, Color.White));
            NZCMrphSMorphologyTrial1 trial2 = Experiment.AddMorphologyTrial(MakeImage("b.png", 400, 300, Color.White));
            Experiment.SelectActiveMorphologyTrial(trial1);
            trial1.AddSubjects(1, new System.Collections.Generic.List<System.Tuple<long, string>>())[0]
                .AddMeasurement(Experiment.GetVariable(2), ShapeType.NZEShapeTypeLine, new[] { new Point(0, 0), new Point(100, 0) }.ToList(), Rectangle.Empty, null);

            Assert.False(EditProfiles(grid =>
            {
                grid.Rows.Add("Ruler", "0.5");
                grid.Rows.Add("Scope", "0.01");
            }));

            // The choices are the defined names in order, followed by the entry for no profile.
            Assert.Equal(new object[] { "Ruler", "Scope", "no calibration profile specified" },
                ((DataGridViewComboBoxColumn)TrialsGrid.Columns["CalibrationProfileColumn"]).Items.Cast<object>());
            ChooseProfile(0, "Ruler");
            ChooseProfile(1, "Scope");
            Assert.Equal("Ruler", trial1.CalibrationProfile.Name);
            // Ruler's scale of 0.5 turns the 100 px line into 100 × 0.5 = 50 mm.
            Assert.Equal("50 mm", Find<DataGridView>(Module, "dgvMeasurements").Rows[0].Cells["LengthColumn"].Value);
            // A new trial takes the profile assigned last, here Scope from row 1.
            Assert.Equal("Scope", Experiment.AddMorphologyTrial(MakeImage("c.png", 40, 30, Color.White)).CalibrationProfile.Name);

            Assert.False(EditProfiles(grid =>
            {
                grid.Rows[0].Cells[0].Value = "Ruler 2";
                grid.Rows.RemoveAt(1);
            }));

            // The rename carries into trial1's cell. Removing Scope clears it from trial2 and from
            // the last-assigned profile.
            Assert.Equal("Ruler 2", TrialsGrid.Rows[0].Cells["CalibrationProfileColumn"].Value);
            Assert.Null(trial2.CalibrationProfile);
            Assert.Null(Experiment.LastAssignedCalibrationProfile);
        }

        [Fact]
        public void AProfileWithoutANameOrAPositiveScaleIsRefused()
        {
            // The edits are refused in turn: an empty name, a negative scale, then two rows both
            // named Ruler. None of them is saved.
            Assert.True(EditProfiles(grid => grid.Rows.Add("", "0.5")));
            Assert.True(EditProfiles(grid => grid.Rows.Add("Ruler", "-1")));
            Assert.True(EditProfiles(grid =>
            {
                grid.Rows.Add("Ruler", "0.5");
                grid.Rows.Add("Ruler", "0.2");
            }));
            Assert.Empty(Experiment.MorphologyCalibrationProfiles);
        }
    }
}
