using System.Collections.Generic;
using System.Drawing;

namespace Melbelor.ZAF.Base.Service.DataClasses
{
    /// <summary>
    /// A measurement of a subject, stored as the shape that was drawn for it.
    /// </summary>
    public class NZCBaseSMeasurementBase1
    {
        #region Constructors

        /// <summary>
        /// Create a measurement of a subject from a shape.
        /// </summary>
        protected NZCBaseSMeasurementBase1(NZCBaseSSubjectBase1 subject, ShapeType shapeType, IEnumerable<Point> points, Rectangle bounds)
        {
            Subject = subject;
            ShapeType = shapeType;
            ShapePoints = new List<Point>(points);
            ShapeBounds = bounds;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The measured subject.
        /// </summary>
        public NZCBaseSSubjectBase1 Subject { get; }

        /// <summary>
        /// The label shown with the measurement's shape.
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// The type of the measurement's shape.
        /// </summary>
        public ShapeType ShapeType { get; }

        /// <summary>
        /// The points of the measurement's shape, in image coordinates.
        /// </summary>
        public List<Point> ShapePoints { get; internal set; }

        /// <summary>
        /// The bounds of the measurement's shape.
        /// </summary>
        public Rectangle ShapeBounds { get; internal set; }

        #endregion
    }
}
