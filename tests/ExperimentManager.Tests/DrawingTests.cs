/*
 * Tests the image shape editor by calling its mouse handlers directly. It covers drawing a line on
 * an image with no subjects, deleting shapes through the context menu, and the drawing rules for
 * circles and polygons. Drag converts image coordinates to surface coordinates using the zoom read
 * from the displayed picture, so the points written here stay in image pixels whatever size the
 * image is shown at.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Melbelor.ZAF.Base.Service;
using Melbelor.ZAF.Base.UI;
using Melbelor.ZAF.Morphology.Service.DataClasses;
using Xunit;

namespace Melbelor.ZAF.Tests
{
    public class DrawingTests : ProgramFixture
    {
        private NZCBaseUICtrlImageShapeDefinition ImageControl => Find<NZCBaseUICtrlImageShapeDefinition>(Module, "ctrlImageShapeDefinition");

        /// <summary>
        /// Press, move and release the mouse on the image at image coordinates.
        /// </summary>
        private static void Drag(NZCBaseUICtrlImageShapeDefinition control, Point from, Point to, float fZoom = 1, MouseButtons button = MouseButtons.Left)
        {
            // Points are scaled by the zoom and truncated to int. For example, zoom 0.5 sends
            // image point (100, 200) as (50, 100). The handlers are called with a null sender.
            control.Surface_MouseDown(null, new MouseEventArgs(button, 1, (int)(from.X * fZoom), (int)(from.Y * fZoom), 0));
            control.Surface_MouseMove(null, new MouseEventArgs(MouseButtons.None, 0, (int)(to.X * fZoom), (int)(to.Y * fZoom), 0));
            control.Surface_MouseUp(null, new MouseEventArgs(button, 1, (int)(to.X * fZoom), (int)(to.Y * fZoom), 0));
        }

        /// <summary>
        /// The zoom is the displayed picture's width over the trial's image width, so a 400 px
        /// image shown 200 px wide gives 0.5. Single() requires exactly one Panel inside the
        /// control.
        /// </summary>
        private float ActiveImageZoom => (float)ImageControl.Controls.OfType<Panel>().Single().Controls[0].Width / Experiment.ActiveMorphologyTrial.ImageWidth;

        [Fact]
        public void ALineOnAnImageWithoutSubjectsAddsThemWithTemplateShapesAndCanBeDragged()
        {
            NZCMrphSMorphologyTrial1 trial = Experiment.AddMorphologyTrial(MakeImage("a.png", 400, 300, Color.White));
            Experiment.SelectActiveMorphologyTrial(trial);
            // Drawing on a trial without subjects opens a dialog. This answers it with group A,
            // three subjects and template shapes.
            AnswerNextDialog(form =>
            {
                Find<TextBox>(form, "Group").Text = "A";
                Find<NumericUpDown>(form, "nudNrOfSubjects").Value = 3;
                Find<CheckBox>(form, "chkDrawTemplateShapes").Checked = true;
            }, DialogResult.OK);

            Drag(ImageControl, new Point(100, 200), new Point(300, 200), ActiveImageZoom);

            // Each subject receives one Length measurement, all three carry group A, and the
            // copies share the original's value. The second subject's copy starts at (20, 20), not
            // at the drawn point.
            Assert.Equal(new[] { "Subject 1 - Length", "Subject 2 - Length", "Subject 3 - Length" },
                trial.Subjects.Select(subject => subject.Measurements.Single().Label));
            Assert.All(trial.Subjects, subject => Assert.Equal("A", subject.GetVariableValue(1)));
            NZCMrphSMorphologyMeasurement1 original = trial.Subjects[0].Measurements[0];
            Assert.Equal(ShapeType.NZEShapeTypeLine, original.ShapeType);
            Assert.Equal(new Point(20, 20), trial.Subjects[1].Measurements[0].ShapePoints[0]);
            Assert.Equal(original.Value, trial.Subjects[2].Measurements[0].Value);
            Assert.Equal("3", Find<DataGridView>(Module, "dgvTrials").Rows[0].Cells["SubjectsColumn"].Value);

            Point start = original.ShapePoints[0];
            // Dragging the end handle moves only that end. The range allows for rounding in the
            // zoom conversion.
            Drag(ImageControl, original.ShapePoints[1], new Point(300, 250), ActiveImageZoom);
            Assert.Equal(start, original.ShapePoints[0]);
            Assert.InRange(original.ShapePoints[1].Y, 245, 255);
        }

        [Fact]
        public void DeletingAShapeDeletesItsSubjectOnlyWhenNothingElseIsLeft()
        {
            NZCMrphSMorphologyTrial1 trial = Experiment.AddMorphologyTrial(MakeImage("a.png", 400, 300, Color.White));
            Experiment.SelectActiveMorphologyTrial(trial);
            List<NZCMrphSMorphologySubject1> subjects = trial.AddSubjects(2, new List<System.Tuple<long, string>>());
            subjects[0].AddMeasurement(Experiment.GetVariable(2), ShapeType.NZEShapeTypeLine, new List<Point> { new Point(50, 50), new Point(150, 50) }, Rectangle.Empty, null);
            subjects[0].AddMeasurement(Experiment.GetVariable(3), ShapeType.NZEShapeTypeLine, new List<Point> { new Point(50, 150), new Point(150, 150) }, Rectangle.Empty, null);
            subjects[1].AddMeasurement(Experiment.GetVariable(2), ShapeType.NZEShapeTypeLine, new List<Point> { new Point(50, 250), new Point(150, 250) }, Rectangle.Empty, null);
            // The delete command is the first item of the control's private context menu, which is
            // read by reflection.
            ToolStripItem deleteItem = ((ContextMenuStrip)typeof(NZCBaseUICtrlImageShapeDefinition)
                .GetField("m_contextMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ImageControl)).Items[0];

            // A right click in place at (100, 250) hits the only line of subjects[1]. Deleting it
            // leaves that subject empty, so the subject goes too. The second click hits the second
            // line of subjects[0], which keeps its other measurement.
            Drag(ImageControl, new Point(100, 250), new Point(100, 250), ActiveImageZoom, MouseButtons.Right);
            deleteItem.PerformClick();
            Drag(ImageControl, new Point(100, 150), new Point(100, 150), ActiveImageZoom, MouseButtons.Right);
            deleteItem.PerformClick();

            Assert.Equal(new[] { subjects[0] }, trial.Subjects);
            Assert.Equal(2, subjects[0].Measurements.Single().VariableID);
        }

        [Fact]
        public void ShapesFollowTheDrawingRulesOfTheirType()
        {
            // A standalone control with no module behind it. Created shapes are collected from
            // ShapeCreated.
            NZCBaseUICtrlImageShapeDefinition control = new NZCBaseUICtrlImageShapeDefinition();
            List<NZCBaseSShapeBase> created = new List<NZCBaseSShapeBase>();
            control.ShapeCreated += created.Add;
            control.SetImage(new Bitmap(400, 300));
            int iCircle = control.AddToolStripButton(ShapeType.NZEShapeTypeCircle, "Width", true);
            int iPolygon = control.AddToolStripButton(ShapeType.NZEShapeTypeMultiPointPolygon, "Outline", true);

            control.SelectedToolStripButtonIndex = iCircle;
            // A drag that does not move creates no circle.
            Drag(control, new Point(100, 100), new Point(100, 100));
            Assert.Empty(created);
            // The circle is centred on the press point with the drag distance as its radius. From
            // (100, 100) to (130, 140) is sqrt(30² + 40²) = 50, giving bounds (50, 50, 100, 100)
            // and a Length of 100, the diameter.
            Drag(control, new Point(100, 100), new Point(130, 140));
            Assert.Equal(new Rectangle(50, 50, 100, 100), created.Single().ShapeBounds);
            Assert.Equal(100, created.Single().Length);

            control.SelectedToolStripButtonIndex = iPolygon;
            foreach (Point point in new[] { new Point(200, 10), new Point(260, 10) })
            {
                // Single clicks add polygon points. A double click (Clicks = 2) ends the polygon,
                // but with only two points no shape is made.
                control.Surface_MouseDown(null, new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
            }
            control.Surface_MouseDown(null, new MouseEventArgs(MouseButtons.Left, 2, 260, 10, 0));
            Assert.Single(created);
            control.Surface_MouseDown(null, new MouseEventArgs(MouseButtons.Left, 1, 260, 90, 0));
            // The double click on the last point finishes the polygon without repeating that
            // point. Length is the closed perimeter, 60 + 80 + 100 = 240.
            control.Surface_MouseDown(null, new MouseEventArgs(MouseButtons.Left, 2, 260, 90, 0));
            Assert.Equal(new[] { new Point(200, 10), new Point(260, 10), new Point(260, 90) }, created[1].ShapePoints);
            Assert.Equal(240, created[1].Length);

            // A shape reported invisible cannot be grabbed, so the drag from its vertex leaves it
            // in place.
            control.IsShapeVisible += (NZCBaseSShapeBase shape, ref bool bVisible) => bVisible = shape != created[1];
            Drag(control, new Point(260, 90), new Point(300, 90));
            Assert.Equal(new Point(260, 90), created[1].ShapePoints[2]);
        }
    }
}
