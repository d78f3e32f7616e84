/*
 * Tests the morphology module's measurements grid and its deleting and editing commands. The
 * constructor runs before each test and builds one trial with two subjects: the first has group
 * value A and three measurements, the second has no values and a single circle. SelectCells sets
 * the grid selection that the module's commands then act on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Melbelor.ZAF.Base.Service;
using Melbelor.ZAF.Morphology.Service.DataClasses;
using Xunit;

namespace Melbelor.ZAF.Tests
{
    public class MeasurementsTests : ProgramFixture
    {
        private readonly NZCMrphSMorphologyTrial1 m_trial;
        private readonly NZCMrphSMorphologySubject1 m_subjectWithValue;
        private readonly NZCMrphSMorphologySubject1 m_subjectWithoutValue;

        public MeasurementsTests()
        {
            m_trial = Experiment.AddMorphologyTrial(MakeImage("a.png", 400, 300, Color.White));
            Experiment.SelectActiveMorphologyTrial(m_trial);
            m_subjectWithValue = m_trial.AddSubjects(1, new List<Tuple<long, string>> { Tuple.Create(1L, "A") })[0];
            m_subjectWithoutValue = m_trial.AddSubjects(1, new List<Tuple<long, string>>())[0];
            Measure(m_subjectWithValue, 2, ShapeType.NZEShapeTypeLine, new Point(0, 0), new Point(300, 0));
            Measure(m_subjectWithValue, 3, ShapeType.NZEShapeTypeLine, new Point(300, 0), new Point(300, 400));
            // The polygon's points trace a 300-400-500 right triangle, so its perimeter is 1200
            // px.
            Measure(m_subjectWithValue, 4, ShapeType.NZEShapeTypeMultiPointPolygon, new Point(0, 0), new Point(300, 0), new Point(300, 400));
            // A 50 px radius, from the 30-40-50 drag, gives the 100 px diameter shown in the Width
            // column.
            Measure(m_subjectWithoutValue, 3, ShapeType.NZEShapeTypeCircle, new Point(100, 100), new Point(130, 140));
        }

        private DataGridView Grid => Find<DataGridView>(Module, "dgvMeasurements");

        /// <summary>
        /// Variable ids 2, 3 and 4 fill the Length, Width and Outline columns, as the grid test
        /// shows.
        /// </summary>
        private void Measure(NZCMrphSMorphologySubject1 subject, long lVariableId, ShapeType shapeType, params Point[] points)
        {
            subject.AddMeasurement(Experiment.GetVariable(lVariableId), shapeType, points.ToList(), Rectangle.Empty, null);
        }

        private void SelectCells(params Tuple<int, string>[] cells)
        {
            // Clearing first makes the given cells the whole selection.
            Grid.ClearSelection();
            foreach (Tuple<int, string> cell in cells)
            {
                Grid.Rows[cell.Item1].Cells[cell.Item2].Selected = true;
            }

            // Mono raises SelectionChanged for a user's click, not for a cell selected in code
            typeof(DataGridView).GetMethod("OnSelectionChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Grid, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void TheGridShowsEachSubjectsValuesInPixelsOrMillimetres()
        {
            string[][] rows = Grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells.Cast<DataGridViewCell>().Select(cell => (string)cell.Value).ToArray()).ToArray();
            // Row 1 shows empty strings wherever subject 2 has no value or measurement.
            Assert.Equal(new[] { "Subject 1", "A", "300 px", "400 px", "1200 px (3 points)" }, rows[0]);
            Assert.Equal(new[] { "Subject 2", "", "", "100 px", "" }, rows[1]);

            // A scale of 0.5 turns 300 px into 150 mm.
            m_trial.CalibrationProfile = new NZCMrphSMorphologyCalibrationProfile1 { Name = "Ruler", Scale = 0.5 };
            Assert.Equal("150 mm", Grid.Rows[0].Cells["LengthColumn"].Value);
        }

        [Fact]
        public void DeletingSelectedMeasurementsKeepsASubjectOnlyWhileItHasAValueOrAMeasurement()
        {
            string strMessage = null;
            // With nothing selected, no confirmation is asked and the delete removes none of the
            // four measurements.
            Assert.False(Module.AskForDeleteSelectionConfirmation(ref strMessage));
            Module.DeleteSelection();
            Assert.Equal(4, m_trial.Subjects.Sum(subject => subject.Measurements.Count));

            // Selecting subject 2's circle cell also selects its shape on the image. After
            // confirming, the subject is left with no value or measurement and is removed.
            SelectCells(Tuple.Create(1, "WidthColumn"));
            Assert.True(Module.IsShapeSelected(NZCBaseSUtils.GenerateShapeFromMeasurement(m_subjectWithoutValue.Measurements[0])));
            AnswerNextDialog(null, DialogResult.Yes);
            Module.DeleteSelection();
            Assert.Equal(new[] { m_subjectWithValue }, m_trial.Subjects);

            // Subject 1 loses all three measurements but stays, because it still has group value
            // A.
            SelectCells(Tuple.Create(0, "LengthColumn"), Tuple.Create(0, "WidthColumn"), Tuple.Create(0, "OutlineColumn"));
            AnswerNextDialog(null, DialogResult.Yes);
            Module.DeleteSelection();
            Assert.Empty(m_subjectWithValue.Measurements);
            Assert.Equal(new[] { m_subjectWithValue }, m_trial.Subjects);
        }

        [Fact]
        public void SelectedSubjectsCanBeDeletedOrGivenNewValues()
        {
            // A subject cell in row 0 and a measurement cell in row 1 select both subjects. The
            // dialog offers A, the first subject's value, and the new value B goes to both.
            SelectCells(Tuple.Create(0, "SubjectColumn"), Tuple.Create(1, "WidthColumn"));
            string strOffered = null;
            AnswerNextDialog(form =>
            {
                strOffered = Find<TextBox>(form, "Group").Text;
                Find<TextBox>(form, "Group").Text = "B";
            }, DialogResult.OK);
            Module.EditVariableValuesForSelectedSubjects();

            Assert.Equal("A", strOffered);
            Assert.Equal(new[] { "B", "B" }, Grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells["GroupColumn"].Value));

            // DeleteSelectedSubjects removes subject 2 even though it has a measurement.
            SelectCells(Tuple.Create(1, "SubjectColumn"));
            AnswerNextDialog(null, DialogResult.Yes);
            Module.DeleteSelectedSubjects();
            Assert.Equal(new[] { m_subjectWithValue }, m_trial.Subjects);
            Assert.Single(Grid.Rows);
        }
    }
}
