/*
 * Keeps the short labels, titles, units and file filters of the user interface as public constants
 * in one place. Because they are const, each value is copied into every assembly that uses it at
 * compile time. A changed text appears only after those assemblies are rebuilt.
 */
namespace Melbelor.ZAF.Text
{
    /// <summary>
    /// The short texts of the user interface.
    /// </summary>
    public static class NZCTxtStrings
    {
        public const string ApplicationName = "ZAF Experiment Manager";
        public const string ModuleMorphology = "Morphology Measurements";
        public const string ContextMenuAddSubjects = "Add Subjects...";
        public const string ImageFile = "Image File";
        public const string Subjects = "Subjects";
        public const string Subject = "Subject";
        public const string Name = "Name";
        public const string CalibrationProfile = "Calibration Profile";
        public const string CalibrationProfiles = "Calibration Profiles";
        public const string Scale = "Scale (mm per pixel)";
        public const string NoCalibrationProfileSpecified = "no calibration profile specified";
        public const string NoCalibrationProfilesDefined = "no calibration profiles defined";
        public const string Status = "Status";
        public const string Description = "Description";
        /// <summary>
        /// Stands for an absent value as a single dash instead of an empty text.
        /// </summary>
        public const string MissingValue = "-";
        public const string AcquisitionStatusPartiallyMeasured = "Partially measured";
        public const string AcquisitionStatusMeasured = "Measured";
        public const string AcquisitionStatusNextMeasure = "To measure";
        /// <summary>
        /// Uses the file-dialog filter syntax, where description and pattern alternate, separated
        /// by '|', and several patterns in one entry are joined by ';'. The first entry lists seven
        /// image extensions and the second matches every file.
        /// </summary>
        public const string FilterImageFiles = "Image Files|*.png;*.jpg;*.jpeg;*.bmp;*.gif;*.tif;*.tiff|All Files|*.*";
        public const string FilterVideoFiles = "Video Files|*.avi;*.mp4;*.mpg;*.mpeg;*.mov;*.wmv;*.mkv|All Files|*.*";
        public const string Pixels = "px";
        public const string Millimeters = "mm";
        /// <summary>
        /// Composite format string whose {0} takes the point count, so an argument of 12 gives "12
        /// points".
        /// </summary>
        public const string FormatPoints = "{0} points";
        public const string AddSubjects = "Add Subjects";
        public const string NrOfSubjects = "Number of subjects:";
        public const string DrawTemplateShapes = "Draw template shapes";
        public const string EditIndependentVariableValues = "Edit Independent Variable Values";
        public const string AddImagesFromVideo = "Add Images From Video";
        public const string TimeInSeconds = "Time (s):";
        public const string AddFrame = "Add Frame";
        public const string Ok = "OK";
        public const string Cancel = "Cancel";
        public const string Close = "Close";
        public const string ZoomIn = "Zoom In";
        public const string ZoomOut = "Zoom Out";
        public const string Delete = "Delete";
        public const string Duplicate = "Duplicate";
        public const string Color = "Color...";
    }
}
