using System.Windows.Forms;

using Melbelor.ZAF.Base.Service;
using Melbelor.ZAF.Base.Service.DataClasses;

namespace Melbelor.ZAF.Base.UI
{
    /// <summary>
    /// What the host program offers its modules.
    /// </summary>
    public interface NZIBaseUIMainInterface
    {
        /// <summary>
        /// The main window.
        /// </summary>
        Form MainForm { get; }

        /// <summary>
        /// Is an acquisition running?
        /// </summary>
        bool IsAcquisitionStarted { get; }

        /// <summary>
        /// The open experiment.
        /// </summary>
        NZCBaseSExperiment1 Experiment { get; }
    }

    /// <summary>
    /// Selection of subjects and measurements, set from a grid.
    /// </summary>
    public interface NZIBaseUISubjectAndMeasurementSelectionInterface
    {
        void ResetSelection();

        void AddSubjectToSelection(NZCBaseSSubjectBase1 subject);

        void AddMeasurementToSelection(NZCBaseSMeasurementBase1 measurement);
    }

    /// <summary>
    /// Selection of shapes, set and asked by an image control.
    /// </summary>
    public interface NZIBaseUIShapeSelectionInterface
    {
        void ResetSelection();

        void AddShapeToSelection(NZCBaseSShapeBase shape);

        bool IsShapeSelected(NZCBaseSShapeBase shape);
    }
}
