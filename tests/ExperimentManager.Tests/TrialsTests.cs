/*
 * Tests how trials, one per image, appear in the module's trials grid and image control. It covers
 * listing and stepping through images, removing the active one, detecting and relinking a moved
 * image file, and the acquisition status computed from subjects and measurements. ShownImageWidth
 * tells which image is displayed, because each test gives its images distinct widths.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Melbelor.ZAF.Base.Service;
using Melbelor.ZAF.Base.UI;
using Melbelor.ZAF.Morphology.Service.DataClasses;
using Melbelor.ZAF.VariableList.Service.DataClasses;
using Xunit;

namespace Melbelor.ZAF.Tests
{
    public class TrialsTests : ProgramFixture
    {
        private DataGridView TrialsGrid => Find<DataGridView>(Module, "dgvTrials");

        private int ShownImageWidth => Find<NZCBaseUICtrlImageShapeDefinition>(Module, "ctrlImageShapeDefinition").GetImageClone().Width;

        [Fact]
        public void AddedImagesAreListedAndTheActiveOneIsShown()
        {
            NZCMrphSMorphologyTrial1 trial1 = Experiment.AddMorphologyTrial(MakeImage("a.png", 40, 30, Color.Red));
            Experiment.AddMorphologyTrial(MakeImage("b.png", 60, 30, Color.Blue));
            Experiment.SelectActiveMorphologyTrial(trial1);

            // Row 0 shows the file name, zero subjects, the text used when no profiles exist at
            // all, and a tick for the active trial.
            Assert.Equal(2, TrialsGrid.Rows.Count);
            Assert.Equal("a.png", TrialsGrid.Rows[0].Cells["ImageFileColumn"].Value);
            Assert.Equal("0", TrialsGrid.Rows[0].Cells["SubjectsColumn"].Value);
            Assert.Equal("no calibration profiles defined", TrialsGrid.Rows[0].Cells["CalibrationProfileColumn"].Value);
            Assert.Equal(true, TrialsGrid.Rows[0].Cells["SelectionColumn"].Value);
            Assert.Equal(40, ShownImageWidth);

            // Next activates row 1's trial, and at the last trial the button is disabled.
            Find<Button>(Module, "btnNextTrial").PerformClick();
            Assert.Equal(true, TrialsGrid.Rows[1].Cells["SelectionColumn"].Value);
            Assert.Equal(false, TrialsGrid.Rows[0].Cells["SelectionColumn"].Value);
            Assert.Equal(60, ShownImageWidth);
            Assert.False(Find<Button>(Module, "btnNextTrial").Enabled);

            // A description typed in the grid reaches the trial and stays in row 0 after adding a
            // trial changes the grid.
            TrialsGrid.Rows[0].Cells["DescriptionColumn"].Value = "first fish";
            Experiment.AddMorphologyTrial(MakeImage("c.png", 20, 20, Color.Green));
            Assert.Equal("first fish", trial1.Description);
            Assert.Equal("first fish", TrialsGrid.Rows[0].Cells["DescriptionColumn"].Value);
        }

        [Fact]
        public void RemovingTheActiveImageShowsAnotherAndTheLastLeavesNone()
        {
            NZCMrphSMorphologyTrial1 trial1 = Experiment.AddMorphologyTrial(MakeImage("a.png", 40, 30, Color.Red));
            NZCMrphSMorphologyTrial1 trial2 = Experiment.AddMorphologyTrial(MakeImage("b.png", 60, 30, Color.Blue));
            Experiment.SelectActiveMorphologyTrial(trial1);

            // The current cell's row picks the trial to remove, and the confirmation is answered
            // Yes.
            TrialsGrid.CurrentCell = TrialsGrid.Rows[0].Cells["ImageFileColumn"];
            AnswerNextDialog(null, DialogResult.Yes);
            Find<Button>(Module, "btnRemoveImages").PerformClick();

            Assert.Equal(new[] { trial2 }, Experiment.MorphologyTrials);
            // Removing the active trial makes the remaining one active.
            Assert.Same(trial2, Experiment.ActiveMorphologyTrial);
            Assert.Single(TrialsGrid.Rows);
            Assert.Equal(60, ShownImageWidth);

            // Removing the last trial through the experiment leaves no active trial and an empty
            // grid.
            Experiment.RemoveMorphologyTrials(new List<NZCMrphSMorphologyTrial1> { trial2 });
            Assert.False(Experiment.HasActiveMorphologyTrial);
            Assert.Empty(TrialsGrid.Rows);
        }

        [Fact]
        public void AMovedImageIsReportedAndRelinkedFromItsNewFolder()
        {
            string strImage = MakeImage("a.png", 40, 30, Color.Red);
            Experiment.SelectActiveMorphologyTrial(Experiment.AddMorphologyTrial(strImage));
            string strNewFolder = Directory.CreateDirectory(Path.Combine(m_strFolder, "moved")).FullName;
            // Moving the file after it was added makes its stored path stale.
            File.Move(strImage, Path.Combine(strNewFolder, "a.png"));

            bool bWarned = false;
            // The first item of the first main menu leads to a modal report of the missing file,
            // answered OK. bWarned records that the report appeared.
            AnswerNextDialog(form => bWarned = true, DialogResult.OK);
            ((ToolStripMenuItem)MainForm.MainMenuStrip.Items[0]).DropDownItems[0].PerformClick();

            Assert.True(bWarned);
            Assert.False(Experiment.ActiveMorphologyTrial.MediaFilePresent);
            Assert.True(Find<Button>(Module, "btnUpdateImageLocation").Visible);

            // Relinking keeps the file name and swaps the folder, which clears the missing state
            // and hides the update button.
            Experiment.UpdateMediaLocationForMeasurementType(MeasurementType.NZEMeasurementTypeMorphology, strNewFolder);

            Assert.Equal(Path.Combine(strNewFolder, "a.png"), Experiment.ActiveMorphologyTrial.ImageFilePath);
            Assert.False(Experiment.AreThereMediaFilesMissingForMeasurementType(MeasurementType.NZEMeasurementTypeMorphology));
            Assert.False(Find<Button>(Module, "btnUpdateImageLocation").Visible);
        }

        [Fact]
        public void AcquisitionStatusFollowsTheSubjectsMeasurements()
        {
            NZCMrphSMorphologyTrial1 trial = Experiment.AddMorphologyTrial(MakeImage("a.png", 40, 30, Color.Red));
            NZCVlstSVariable1 length = Experiment.GetVariable(2);
            NZCVlstSVariable1 width = Experiment.GetVariable(3);
            List<NZCVlstSVariable1> variables = new List<NZCVlstSVariable1> { length, width };

            // The statuses asserted here: an empty variable list gives Unknown, no subjects gives
            // NoSubject, and subjects without measurements give NoMeasurement.
            Assert.Equal(AcquisitionStatus.Unknown, trial.GetAcquisitionStatus(new List<NZCVlstSVariable1>()));
            Assert.Equal(AcquisitionStatus.NoSubject, trial.GetAcquisitionStatus(variables));

            List<NZCMrphSMorphologySubject1> subjects = trial.AddSubjects(2, new List<Tuple<long, string>> { Tuple.Create(1L, "A") });
            Assert.Equal(AcquisitionStatus.NoMeasurement, trial.GetAcquisitionStatus(variables));

            Point[] line = { new Point(0, 0), new Point(10, 0) };
            foreach (NZCMrphSMorphologySubject1 subject in subjects)
            {
                // Each measurement gets its own point list, copied from the array.
                subject.AddMeasurement(length, ShapeType.NZEShapeTypeLine, new List<Point>(line), Rectangle.Empty, null);
            }
            // Only subject 1 has width, so subject 2 lacks one variable and the status is
            // MissingSubject. Once every subject has every variable, it is Acquired.
            subjects[0].AddMeasurement(width, ShapeType.NZEShapeTypeLine, new List<Point>(line), Rectangle.Empty, null);
            Assert.Equal(AcquisitionStatus.MissingSubject, trial.GetAcquisitionStatus(variables));

            subjects[1].AddMeasurement(width, ShapeType.NZEShapeTypeLine, new List<Point>(line), Rectangle.Empty, null);
            Assert.Equal(AcquisitionStatus.Acquired, trial.GetAcquisitionStatus(variables));

            trial.AddSubjects(1, new List<Tuple<long, string>> { Tuple.Create(1L, "B") });
            // Variable 1's values are joined with commas, with A listed once although two subjects
            // hold it.
            Assert.Equal("A, B", trial.GetIVValuesString(1));
        }
    }
}
