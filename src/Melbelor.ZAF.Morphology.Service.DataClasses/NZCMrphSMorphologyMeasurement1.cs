using System.Collections.Generic;
using System.Drawing;

using Melbelor.ZAF.Base.Service;
using Melbelor.ZAF.Base.Service.DataClasses;

namespace Melbelor.ZAF.Morphology.Service.DataClasses
{
    /// <summary>
    /// A morphology measurement: the shape drawn for a variable of a subject.
    /// </summary>
    public class NZCMrphSMorphologyMeasurement1 : NZCBaseSMeasurementBase1
    {
        #region Constructors

        internal NZCMrphSMorphologyMeasurement1(NZCMrphSMorphologySubject1 subject, long lVariableId, ShapeType shapeType, IEnumerable<Point> points,
            Rectangle bounds, Bitmap thumbnail) : base(subject, shapeType, points, bounds)
        {
            VariableID = lVariableId;
            Thumbnail = thumbnail;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The measured subject.
        /// </summary>
        public new NZCMrphSMorphologySubject1 Subject => (NZCMrphSMorphologySubject1)base.Subject;

        /// <summary>
        /// The ID of the measured variable.
        /// </summary>
        public long VariableID { get; }

        /// <summary>
        /// A small copy of the image the measurement was drawn on.
        /// </summary>
        public Bitmap Thumbnail { get; }

        /// <summary>
        /// The shape's length (see <see cref="NZCBaseSShapeBase.Length"/>), in millimetres where the trial has a calibration profile, else in pixels.
        /// </summary>
        public double Value => NZCBaseSUtils.GenerateShapeFromMeasurement(this).Length * (Subject.Trial.CalibrationProfile?.Scale ?? 1);

        #endregion
    }
}
