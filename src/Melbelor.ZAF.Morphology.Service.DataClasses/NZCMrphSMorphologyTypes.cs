using System.Drawing;

namespace Melbelor.ZAF.Morphology.Service.DataClasses
{
    /// <summary>
    /// What a morphology measurement variable measures (its Tag).
    /// </summary>
    public enum MorphologyVariableType
    {
        NZEMorphologyVariableTypeLinear,
        NZEMorphologyVariableTypeMultiMeasurementPointCount
    }

    /// <summary>
    /// The settings of the morphology module.
    /// </summary>
    public class NZCMrphSMorphologySettings1
    {
        /// <summary>
        /// The colour the shapes are drawn in.
        /// </summary>
        public Color ShapeColor { get; set; } = Color.Yellow;

        /// <summary>
        /// Draw template shapes for the other subjects when adding several.
        /// </summary>
        public bool DrawTemplateShapes { get; set; }
    }

    /// <summary>
    /// A calibration profile: a name and a scale.
    /// </summary>
    public class NZCMrphSMorphologyCalibrationProfile1
    {
        /// <summary>
        /// The name of the profile.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The scale, in millimetres per pixel.
        /// </summary>
        public double Scale { get; set; }
    }
}
