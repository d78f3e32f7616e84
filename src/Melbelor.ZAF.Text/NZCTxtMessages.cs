/*
 * Holds the fixed sentences the user interface shows, as compile-time constants. Texts containing
 * {0} or {1} are composite format strings. They must be filled through string.Format with one
 * argument per placeholder.
 */
namespace Melbelor.ZAF.Text
{
    /// <summary>
    /// The messages of the user interface.
    /// </summary>
    public static class NZCTxtMessages
    {
        public const string ToolTipSelectNextTrial = "Select the next image";
        public const string MissingImageFiles = "Some image files of this experiment are missing. Use 'Relink Images...' to point to their new folder.";
        public const string SelectMissingMorphologyImagesFolder = "Select the folder that holds the missing images.";
        public const string FormatRemoveImageFileFromExperiment = "Remove the selected image from the experiment?";
        public const string FormatRemoveImageFilesFromExperiment = "Remove the {0} selected images from the experiment?";
        public const string FormatDeleteMeasurements = "Delete {0} measurement(s)?";
        public const string FormatDeleteSubjects = "Delete {0} subject(s) with their measurements?";
        /// <summary>
        /// Takes two arguments in order: the measurement count fills {0} and the subject count
        /// fills {1}, so swapping them would mislabel both numbers.
        /// </summary>
        public const string FormatDeleteSelection = "Delete {0} measurement(s) and {1} subject(s)?";
        public const string CalibrationProfileNameInvalid = "Each calibration profile needs a name of its own.";
        public const string CalibrationProfileScaleInvalid = "The scale of a calibration profile must be a positive number.";
        public const string FormatNoFrameAtTime = "The video has no frame at {0} s.";
    }
}
