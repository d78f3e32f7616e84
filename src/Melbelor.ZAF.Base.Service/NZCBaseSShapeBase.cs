using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Melbelor.ZAF.Base.Service
{
    /// <summary>
    /// A shape drawn on an image, in image coordinates.
    /// </summary>
    public class NZCBaseSShapeBase
    {
        #region Constructors

        /// <summary>
        /// Create a shape of the given type through the given points (a circle: its centre and a point on its rim).
        /// </summary>
        public NZCBaseSShapeBase(ShapeType shapeType, IEnumerable<Point> points)
        {
            ShapeType = shapeType;
            ShapePoints = new List<Point>(points);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The type of the shape.
        /// </summary>
        public ShapeType ShapeType { get; }

        /// <summary>
        /// The points that define the shape.
        /// </summary>
        public List<Point> ShapePoints { get; private set; }

        /// <summary>
        /// The label drawn with the shape.
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// The object the shape stands for.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// The rectangle that encloses the shape.
        /// </summary>
        public Rectangle ShapeBounds
        {
            get
            {
                if (ShapeType == ShapeType.NZEShapeTypeCircle)
                {
                    int iRadius = (int)Math.Round(Distance(ShapePoints[0], ShapePoints[1]));
                    return new Rectangle(ShapePoints[0].X - iRadius, ShapePoints[0].Y - iRadius, 2 * iRadius, 2 * iRadius);
                }

                int iLeft = ShapePoints.Min(p => p.X);
                int iTop = ShapePoints.Min(p => p.Y);
                return new Rectangle(iLeft, iTop, ShapePoints.Max(p => p.X) - iLeft, ShapePoints.Max(p => p.Y) - iTop);
            }
        }

        /// <summary>
        /// The length of a line or along a multi-point line, the diameter of a circle, the perimeter of a polygon, in pixels.
        /// </summary>
        public double Length
        {
            get
            {
                if (ShapeType == ShapeType.NZEShapeTypeCircle)
                {
                    return 2 * Distance(ShapePoints[0], ShapePoints[1]);
                }

                double dLength = 0;
                for (int i = 1; i < ShapePoints.Count; i++)
                {
                    dLength += Distance(ShapePoints[i - 1], ShapePoints[i]);
                }

                if (ShapeType == ShapeType.NZEShapeTypeMultiPointPolygon)
                {
                    dLength += Distance(ShapePoints[ShapePoints.Count - 1], ShapePoints[0]);
                }

                return dLength;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A copy of the shape with its own points.
        /// </summary>
        public NZCBaseSShapeBase Clone()
        {
            NZCBaseSShapeBase clone = (NZCBaseSShapeBase)MemberwiseClone();
            clone.ShapePoints = new List<Point>(ShapePoints);
            return clone;
        }

        /// <summary>
        /// Move the shape by the given offset.
        /// </summary>
        public void ApplyOffset(Size offset)
        {
            for (int i = 0; i < ShapePoints.Count; i++)
            {
                ShapePoints[i] += offset;
            }
        }

        /// <summary>
        /// The distance between two points.
        /// </summary>
        public static double Distance(PointF a, PointF b)
        {
            return Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
        }

        #endregion
    }
}
