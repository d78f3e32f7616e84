using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Melbelor.ZAF.Base.Service;
using Melbelor.ZAF.Base.Service.DataClasses;
using Melbelor.ZAF.Text;

namespace Melbelor.ZAF.Base.UI
{
    /// <summary>
    /// Base of a module: its host, its event subscription and its selection of subjects and measurements.
    /// </summary>
    public abstract class NZCBaseUIModuleBase : UserControl
    {
        #region Private Fields

        private readonly List<NZCBaseSSubjectBase1> m_explicitlySelectedSubjects = new List<NZCBaseSSubjectBase1>();
        private readonly List<NZCBaseSMeasurementBase1> m_selectedMeasurements = new List<NZCBaseSMeasurementBase1>();
        private readonly List<Control> m_controlsToInvalidate = new List<Control>();

        #endregion

        #region Constructors

        /// <summary>
        /// Create a module for the host and subscribe it to the event mediator.
        /// </summary>
        protected NZCBaseUIModuleBase(NZIBaseUIMainInterface mainInterface)
        {
            MainInterface = mainInterface;
            Padding = new Padding(10);
            NZCBaseSEventMediator.Instance.EventRaised += OnApplicationEvent;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The host of the module.
        /// </summary>
        public NZIBaseUIMainInterface MainInterface { get; }

        /// <summary>
        /// The open experiment.
        /// </summary>
        public NZCBaseSExperiment1 Experiment => MainInterface.Experiment;

        /// <summary>
        /// The subjects selected by themselves.
        /// </summary>
        public IEnumerable<NZCBaseSSubjectBase1> ExplicitlySelectedSubjects => m_explicitlySelectedSubjects.AsReadOnly();

        /// <summary>
        /// The selected measurements.
        /// </summary>
        public IEnumerable<NZCBaseSMeasurementBase1> SelectedMeasurements => m_selectedMeasurements.AsReadOnly();

        /// <summary>
        /// The explicitly selected subjects and the subjects of the selected measurements.
        /// </summary>
        public IEnumerable<NZCBaseSSubjectBase1> SelectedSubjects => m_explicitlySelectedSubjects.Union(m_selectedMeasurements.Select(m => m.Subject)).ToList();

        #endregion

        #region Public Methods

        /// <summary>
        /// Tell the module that it has been opened.
        /// </summary>
        public abstract void OnModuleOpen();

        /// <summary>
        /// Tell the module that it has been closed.
        /// </summary>
        public virtual void OnModuleClose()
        {
            NZCBaseSEventMediator.Instance.EventRaised -= OnApplicationEvent;
        }

        public abstract void DeleteSelection();

        public abstract void DeleteSelectedMeasurements(bool bDeleteSubjectWhenNoMeasurementsLeft = false);

        public abstract void DeleteSelectedSubjects();

        public abstract bool GetShowEditVariableValuesForSelectedSubjects();

        public abstract void EditVariableValuesForSelectedSubjects();

        /// <summary>
        /// Clear the selection.
        /// </summary>
        public void ResetSelection()
        {
            m_explicitlySelectedSubjects.Clear();
            m_selectedMeasurements.Clear();
            InvalidateControls();
        }

        /// <summary>
        /// Select the measurement of a shape.
        /// </summary>
        public void AddShapeToSelection(NZCBaseSShapeBase shape)
        {
            if (shape.Tag is NZCBaseSMeasurementBase1 measurement)
            {
                AddMeasurementToSelection(measurement);
            }
        }

        /// <summary>
        /// Is the measurement of the shape selected?
        /// </summary>
        public bool IsShapeSelected(NZCBaseSShapeBase shape)
        {
            return shape.Tag is NZCBaseSMeasurementBase1 measurement && m_selectedMeasurements.Contains(measurement);
        }

        /// <summary>
        /// Select a measurement.
        /// </summary>
        public void AddMeasurementToSelection(NZCBaseSMeasurementBase1 measurement)
        {
            m_selectedMeasurements.Add(measurement);
            InvalidateControls();
        }

        /// <summary>
        /// Select a subject by itself.
        /// </summary>
        public void AddSubjectToSelection(NZCBaseSSubjectBase1 subject)
        {
            m_explicitlySelectedSubjects.Add(subject);
        }

        /// <summary>
        /// Redraw the control when the selection of measurements changes.
        /// </summary>
        public void SetControlToInvalidateWhenMeasurementSelectionChanges(Control control)
        {
            m_controlsToInvalidate.Add(control);
        }

        /// <summary>
        /// Set the values of the variables on the selected subjects.
        /// </summary>
        public void SetVariableValuesForSelectedSubjects(IList<Tuple<long, string>> values)
        {
            foreach (NZCBaseSSubjectBase1 subject in SelectedSubjects)
            {
                foreach (Tuple<long, string> value in values)
                {
                    subject.SetVariableValue(value.Item1, value.Item2);
                }
            }

            NZCBaseSEventMediator.Instance.RaiseEvent(ApplicationEvent.NZEApplicationEventDataCollectionStageStatusChanged);
        }

        /// <summary>
        /// Is there a selection to delete? The message says what goes.
        /// </summary>
        public bool AskForDeleteSelectionConfirmation(ref string strMessage)
        {
            strMessage = string.Format(NZCTxtMessages.FormatDeleteSelection, m_selectedMeasurements.Count, m_explicitlySelectedSubjects.Count);
            return m_selectedMeasurements.Count + m_explicitlySelectedSubjects.Count > 0;
        }

        /// <summary>
        /// Are there selected measurements to delete? The message says how many.
        /// </summary>
        public bool AskForDeleteMeasurementsConfirmation(ref string strMessage)
        {
            strMessage = string.Format(NZCTxtMessages.FormatDeleteMeasurements, m_selectedMeasurements.Count);
            return m_selectedMeasurements.Count > 0;
        }

        /// <summary>
        /// Are there selected subjects to delete? The message says how many.
        /// </summary>
        public bool AskForDeleteSubjectsConfirmation(ref string strMessage)
        {
            int nSubjects = SelectedSubjects.Count();
            strMessage = string.Format(NZCTxtMessages.FormatDeleteSubjects, nSubjects);
            return nSubjects > 0;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Handle an event of the event mediator.
        /// </summary>
        protected abstract void OnApplicationEvent(ApplicationEvent e, NZCBaseSEventHintBase hint);

        #endregion

        #region Private Methods

        private void InvalidateControls()
        {
            foreach (Control control in m_controlsToInvalidate)
            {
                control.Invalidate(true);
            }
        }

        #endregion
    }
}
