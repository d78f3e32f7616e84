using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

using Melbelor.ZAF.Base.Service;
using Melbelor.ZAF.Base.Service.DataClasses;
using Melbelor.ZAF.VariableList.Service.DataClasses;

namespace Melbelor.ZAF.Morphology.Service.DataClasses
{
    /// <summary>
    /// A subject of a morphology trial and its measurements.
    /// </summary>
    public class NZCMrphSMorphologySubject1 : NZCBaseSSubjectBase1
    {
        #region Private Fields

        private readonly List<NZCMrphSMorphologyMeasurement1> m_measurements = new List<NZCMrphSMorphologyMeasurement1>();

        #endregion

        #region Constructors

        internal NZCMrphSMorphologySubject1(NZCMrphSMorphologyTrial1 trial, string strName)
        {
            Trial = trial;
            Name = strName;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The name of the subject.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The trial of the subject.
        /// </summary>
        public NZCMrphSMorphologyTrial1 Trial { get; }

        /// <summary>
        /// The measurements of the subject.
        /// </summary>
        public ReadOnlyCollection<NZCMrphSMorphologyMeasurement1> Measurements => m_measurements.AsReadOnly();

        #endregion

        #region Public Methods

        /// <summary>
        /// An independent variable value, or a measurement of the measurement variable.
        /// </summary>
        public override bool HasVariableValue(long lVariableId)
        {
            return base.HasVariableValue(lVariableId) || m_measurements.Any(measurement => measurement.VariableID == lVariableId);
        }

        /// <summary>
        /// Add a measurement of a variable from a drawn shape.
        /// </summary>
        public NZCMrphSMorphologyMeasurement1 AddMeasurement(NZCVlstSVariable1 variable, ShapeType shapeType, List<Point> points, Rectangle bounds, Bitmap thumbnail)
        {
            NZCMrphSMorphologyMeasurement1 measurement = new NZCMrphSMorphologyMeasurement1(this, variable.ID, shapeType, points, bounds, thumbnail);
            measurement.Label = Name + " - " + variable.Name;
            m_measurements.Add(measurement);
            NZCBaseSEventMediator.Instance.RaiseEvent(ApplicationEvent.NZEApplicationEventMeasurementAdded, new NZCBaseSEventHint<NZCBaseSMeasurementBase1>(measurement));
            return measurement;
        }

        /// <summary>
        /// Delete a measurement.
        /// </summary>
        public void DeleteMeasurement(NZCMrphSMorphologyMeasurement1 measurement)
        {
            m_measurements.Remove(measurement);
            NZCBaseSEventMediator.Instance.RaiseEvent(ApplicationEvent.NZEApplicationEventMeasurementDeleted);
            NZCBaseSEventMediator.Instance.RaiseEvent(ApplicationEvent.NZEApplicationEventDataCollectionStageStatusChanged);
        }

        /// <summary>
        /// Store a measurement's changed shape.
        /// </summary>
        public void UpdateMeasurementShape(NZCMrphSMorphologyMeasurement1 measurement, List<Point> points, Rectangle bounds)
        {
            measurement.ShapePoints = new List<Point>(points);
            measurement.ShapeBounds = bounds;
            NZCBaseSEventMediator.Instance.RaiseEvent(ApplicationEvent.NZEApplicationEventMeasurementModified);
        }

        #endregion
    }
}
