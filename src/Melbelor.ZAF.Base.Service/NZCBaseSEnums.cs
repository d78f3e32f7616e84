namespace Melbelor.ZAF.Base.Service
{
    /// <summary>
    /// The kinds of shape that can be drawn on an image.
    /// </summary>
    public enum ShapeType
    {
        NZEShapeTypeNone,
        NZEShapeTypeLine,
        NZEShapeTypeCircle,
        NZEShapeTypeMultiPointLine,
        NZEShapeTypeMultiPointPolygon
    }

    /// <summary>
    /// The kinds of measurement an experiment holds.
    /// </summary>
    public enum MeasurementType
    {
        NZEMeasurementTypeMorphology
    }

    /// <summary>
    /// The events raised through the event mediator.
    /// </summary>
    public enum ApplicationEvent
    {
        NZEApplicationEventAcquisitionStarted,
        NZEApplicationEventAcquisitionStopped,
        NZEApplicationEventExperimentOpened,
        NZEApplicationEventExperimentSaved,
        NZEApplicationEventDataCollectionStageStatusChanged,
        NZEApplicationEventActiveTrialChanged,
        NZEApplicationEventTrialAdded,
        NZEApplicationEventTrialsRemoved,
        NZEApplicationEventTrialsOrderChanged,
        NZEApplicationEventTrialVideoChanged,
        NZEApplicationEventTrialPropertiesChanged,
        NZEApplicationEventCalibrationProfilesReloaded,
        NZEApplicationEventCalibrationFrameReloaded,
        NZEApplicationEventSubjectAdded,
        NZEApplicationEventMeasurementAdded,
        NZEApplicationEventMeasurementDeleted,
        NZEApplicationEventMeasurementModified,
        NZEApplicationEventVariableListChanged,
        NZEApplicationEventIVAModeChanged
    }

    /// <summary>
    /// How far the measuring of a trial has come.
    /// </summary>
    public enum AcquisitionStatus
    {
        Unknown,
        NoSubject,
        NoMeasurement,
        MissingSubject,
        Acquired
    }

    /// <summary>
    /// Handles an event raised through the event mediator.
    /// </summary>
    public delegate void ApplicationEventHandler(ApplicationEvent e, NZCBaseSEventHintBase hint);
}
