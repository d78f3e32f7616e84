using Melbelor.ZAF.Base.Service.DataClasses;

namespace Melbelor.ZAF.Base.Service
{
    /// <summary>
    /// Helpers for the service classes.
    /// </summary>
    public static class NZCBaseSUtils
    {
        /// <summary>
        /// The shape of a stored measurement, labelled with its label and tagged with the measurement.
        /// </summary>
        public static NZCBaseSShapeBase GenerateShapeFromMeasurement(NZCBaseSMeasurementBase1 measurement)
        {
            return new NZCBaseSShapeBase(measurement.ShapeType, measurement.ShapePoints) { Label = measurement.Label, Tag = measurement };
        }
    }
}
