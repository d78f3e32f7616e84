/*
 * Keeps a read-only grid in step with the active morphology trial: one row per subject, a first
 * column with the subject's name, then a column per independent variable and per morphology
 * measurement variable selected for morphology. Each cell's Tag holds the subject, the measurement
 * shown, or null. Selecting cells passes the tagged subjects and measurements on to the selection
 * object. Listed application events rebuild every row from the data, and IsFillingGrid keeps the
 * rebuild's own selection changes from reaching the selection object.
 */
using System.Linq;
using System.Windows.Forms;

using Melbelor.ZAF.Base.Service;
using Melbelor.ZAF.Base.Service.DataClasses;
using Melbelor.ZAF.Base.UI;
using Melbelor.ZAF.Morphology.Service.DataClasses;
using Melbelor.ZAF.Text;
using Melbelor.ZAF.VariableList.Service;
using Melbelor.ZAF.VariableList.Service.DataClasses;

namespace Melbelor.ZAF.Morphology.UI
{
    /// <summary>
    /// Fills the measurements grid: a row per subject of the active trial, a column per variable; selecting cells selects subjects and measurements.
    /// </summary>
    class NZCMrphUIGridControllerMeasurements : NZCBaseUIGridControllerBase
    {
        #region Private Fields

        private const string m_strSubjectColumnName = "SubjectColumn";

        private readonly NZIBaseUISubjectAndMeasurementSelectionInterface m_selection;

        #endregion

        #region Constructors

        public NZCMrphUIGridControllerMeasurements(DataGridView grid, NZIBaseUIMainInterface mainInterface, NZIBaseUISubjectAndMeasurementSelectionInterface selection)
            : base(grid, mainInterface)
        {
            m_selection = selection;
            Grid.ReadOnly = true;
            Grid.SelectionChanged += Grid_SelectionChanged;
            // Rows are filled at once so the grid shows the current trial before any event
            // arrives.
            FillGrid();
        }

        #endregion

        #region Protected Methods

        protected override void CreateColumns()
        {
            AddTextBoxColumn(NZCTxtStrings.Subject, m_strSubjectColumnName, true, false);

            foreach (VariableType variableType in new[] { VariableType.NZEVariableTypeIndependent, VariableType.NZEVariableTypeMorphologyMeasurement })
            {
                foreach (NZCVlstSVariable1 variable in Experiment.GetVariablesSelectedForMeasurementType(variableType, MeasurementType.NZEMeasurementTypeMorphology))
                {
                    // The variable in the column Tag is how FillGrid tells variable columns from
                    // the subject column and finds each cell's value.
                    AddTextBoxColumn(variable.Name, variable.Name + "Column", true, false).Tag = variable;
                }
            }
        }

        protected override void FillGrid()
        {
            // While set, Grid_SelectionChanged returns at once, so clearing and adding rows leaves
            // the selection object alone.
            IsFillingGrid = true;
            Grid.Rows.Clear();

            if (Experiment.HasActiveMorphologyTrial)
            {
                // Without a calibration profile a measurement's Value is in pixels, and with one
                // it is in millimetres, so one unit label serves the whole trial.
                string strUnit = Experiment.ActiveMorphologyTrial.CalibrationProfile == null ? NZCTxtStrings.Pixels : NZCTxtStrings.Millimeters;

                foreach (NZCMrphSMorphologySubject1 subject in Experiment.ActiveMorphologyTrial.Subjects)
                {
                    DataGridViewRow row = Grid.Rows[Grid.Rows.Add()];
                    row.Cells[m_strSubjectColumnName].Value = subject.Name;
                    row.Cells[m_strSubjectColumnName].Tag = subject;

                    foreach (DataGridViewColumn column in Grid.Columns)
                    {
                        if (column.Tag is NZCVlstSVariable1 variable)
                        {
                            // Only the subject's first measurement of the variable is shown. With
                            // none, the Tag stays null and the cell shows the subject's stored
                            // value for the variable instead, which is how independent variable
                            // columns are filled.
                            NZCMrphSMorphologyMeasurement1 measurement = subject.Measurements.FirstOrDefault(m => m.VariableID == variable.ID);
                            DataGridViewCell cell = row.Cells[column.Index];
                            cell.Tag = measurement;
                            cell.Value = measurement == null ? subject.GetVariableValue(variable.ID) : FormatValue(measurement, variable, strUnit);
                        }
                    }
                }
            }

            // Cleared while the flag is still set, so the empty selection is not passed on.
            Grid.ClearSelection();
            IsFillingGrid = false;
        }

        protected override void OnApplicationEvent(ApplicationEvent e, NZCBaseSEventHintBase hint)
        {
            switch (e)
            {
                case ApplicationEvent.NZEApplicationEventActiveTrialChanged:
                case ApplicationEvent.NZEApplicationEventTrialsRemoved:
                case ApplicationEvent.NZEApplicationEventTrialPropertiesChanged:
                case ApplicationEvent.NZEApplicationEventCalibrationProfilesReloaded:
                case ApplicationEvent.NZEApplicationEventDataCollectionStageStatusChanged:
                case ApplicationEvent.NZEApplicationEventSubjectAdded:
                case ApplicationEvent.NZEApplicationEventMeasurementAdded:
                case ApplicationEvent.NZEApplicationEventMeasurementDeleted:
                case ApplicationEvent.NZEApplicationEventMeasurementModified:
                    // Each listed event rebuilds all rows; any other event leaves the grid as it
                    // is.
                    FillGrid();
                    break;
            }
        }

        #endregion

        #region Private Methods

        private static string FormatValue(NZCMrphSMorphologyMeasurement1 measurement, NZCVlstSVariable1 variable, string strUnit)
        {
            // Value gets at most two decimals in the current culture, so 12.3456 in millimetres
            // becomes "12.35" followed by the unit.
            string strValue = measurement.Value.ToString("0.##") + " " + strUnit;
            // For point-count variables, the number of shape points is added in parentheses after
            // the value.
            if (variable.Tag is MorphologyVariableType variableType && variableType == MorphologyVariableType.NZEMorphologyVariableTypeMultiMeasurementPointCount)
            {
                strValue += " (" + string.Format(NZCTxtStrings.FormatPoints, measurement.ShapePoints.Count) + ")";
            }
            return strValue;
        }

        private void Grid_SelectionChanged(object sender, System.EventArgs e)
        {
            if (IsFillingGrid)
            {
                return;
            }

            m_selection.ResetSelection();
            // Sorted so items reach the selection top to bottom, then left to right, whatever
            // order the cells were picked in; cells with a null Tag add nothing.
            foreach (DataGridViewCell cell in Grid.SelectedCells.Cast<DataGridViewCell>().OrderBy(c => c.RowIndex).ThenBy(c => c.ColumnIndex))
            {
                if (cell.Tag is NZCBaseSSubjectBase1 subject)
                {
                    m_selection.AddSubjectToSelection(subject);
                }
                else if (cell.Tag is NZCBaseSMeasurementBase1 measurement)
                {
                    m_selection.AddMeasurementToSelection(measurement);
                }
            }
        }

        #endregion
    }
}
