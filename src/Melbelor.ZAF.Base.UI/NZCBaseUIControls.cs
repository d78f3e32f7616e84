using System;
using System.Drawing;
using System.Windows.Forms;

namespace Melbelor.ZAF.Base.UI
{
    /// <summary>
    /// The colours of the grids.
    /// </summary>
    public static class NZCBaseUIColors
    {
        public static readonly Color MediaFileMissing = Color.LightCoral;
        public static readonly Color NoCalibrationProfileSpecified = Color.LightGoldenrodYellow;
        public static readonly Color NoCalibrationProfilesDefined = Color.LightGray;
        public static readonly Color AcquisitionStatusPartiallyAcquired = Color.Orange;
        public static readonly Color AcquisitionStatusAcquired = Color.LightGreen;
        public static readonly Color AcquisitionNoSubjectsOrMeasurementsDefined = Color.Khaki;
        public static readonly Color ActiveTrial = Color.LightSkyBlue;
        public static readonly Color GridReadOnlyCell = Color.WhiteSmoke;
        public static readonly Color GridDefaultCell = Color.White;
    }

    /// <summary>
    /// The split container of the product.
    /// </summary>
    public class NZCBaseUICtrlSplitContainer : SplitContainer
    {
    }

    /// <summary>
    /// The colour a user selected.
    /// </summary>
    public class ColorSelectedArg : EventArgs
    {
        /// <summary>
        /// Create the argument for a colour.
        /// </summary>
        public ColorSelectedArg(Color color)
        {
            Color = color;
        }

        /// <summary>
        /// The selected colour.
        /// </summary>
        public Color Color { get; }
    }
}
