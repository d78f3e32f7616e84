using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

using Melbelor.ZAF.Base.Service;
using Melbelor.ZAF.Base.Service.DataClasses;
using Melbelor.ZAF.VariableList.Service.DataClasses;

namespace Melbelor.ZAF.Morphology.Service.DataClasses
{
    /// <summary>
    /// A morphology trial: an image and the subjects measured on it.
    /// </summary>
    public class NZCMrphSMorphologyTrial1
    {
        #region Private Fields

        private readonly List<NZCMrphSMorphologySubject1> m_subjects = new List<NZCMrphSMorphologySubject1>();
        private NZCMrphSMorphologyCalibrationProfile1 m_calibrationProfile;
        private int m_iLastSubjectNumber;

        #endregion

        #region Constructors

        /// <summary>
        /// A trial for an image file, its size read from the file.
        /// </summary>
        public NZCMrphSMorphologyTrial1(string strImageFilePath, NZCMrphSMorphologyCalibrationProfile1 calibrationProfile)
        {
            using (Image image = Image.FromFile(strImageFilePath))
            {
                ImageWidth = image.Width;
                ImageHeight = image.Height;
            }

            ImageFilePath = strImageFilePath;
            MediaFilePresent = true;
            Description = string.Empty;
            m_calibrationProfile = calibrationProfile;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The image file.
        /// </summary>
        public string ImageFilePath { get; internal set; }

        /// <summary>
        /// Was the image file found when last looked for?
        /// </summary>
        public bool MediaFilePresent { get; internal set; }

        /// <summary>
        /// The width of the image in pixels.
        /// </summary>
        public int ImageWidth { get; }

        /// <summary>
        /// The height of the image in pixels.
        /// </summary>
        public int ImageHeight { get; }

        /// <summary>
        /// The user's description of the trial.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The subjects of the trial.
        /// </summary>
        public ReadOnlyCollection<NZCMrphSMorphologySubject1> Subjects => m_subjects.AsReadOnly();

        /// <summary>
        /// The calibration profile of the trial, or null.
        /// </summary>
        public NZCMrphSMorphologyCalibrationProfile1 CalibrationProfile
        {
            get => m_calibrationProfile;
            set
            {
                m_calibrationProfile = value;
                NZCBaseSEventMediator.Instance.RaiseEvent(ApplicationEvent.NZEApplicationEventTrialPropertiesChanged);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Add subjects, numbered on within the trial, with the independent variable values.
        /// </summary>
        public List<NZCMrphSMorphologySubject1> AddSubjects(int nSubjects, IList<Tuple<long, string>> ivValues)
        {
            List<NZCMrphSMorphologySubject1> subjects = new List<NZCMrphSMorphologySubject1>();

            for (int i = 0; i < nSubjects; i++)
            {
                NZCMrphSMorphologySubject1 subject = new NZCMrphSMorphologySubject1(this, "Subject " + ++m_iLastSubjectNumber);
                foreach (Tuple<long, string> ivValue in ivValues)
                {
                    subject.SetVariableValue(ivValue.Item1, ivValue.Item2);
                }

                m_subjects.Add(subject);
                subjects.Add(subject);
                NZCBaseSEventMediator.Instance.RaiseEvent(ApplicationEvent.NZEApplicationEventSubjectAdded, new NZCBaseSEventHint<NZCBaseSSubjectBase1>(subject));
            }

            return subjects;
        }

        /// <summary>
        /// Delete subjects with their measurements.
        /// </summary>
        public void DeleteSubjects(IList<NZCMrphSMorphologySubject1> subjects)
        {
            m_subjects.RemoveAll(subjects.Contains);
            NZCBaseSEventMediator.Instance.RaiseEvent(ApplicationEvent.NZEApplicationEventMeasurementDeleted);
            NZCBaseSEventMediator.Instance.RaiseEvent(ApplicationEvent.NZEApplicationEventDataCollectionStageStatusChanged);
        }

        /// <summary>
        /// How far the trial is measured for the measurement variables.
        /// </summary>
        public AcquisitionStatus GetAcquisitionStatus(IList<NZCVlstSVariable1> measurementVariables)
        {
            if (measurementVariables.Count == 0)
            {
                return AcquisitionStatus.Unknown;
            }

            if (m_subjects.Count == 0)
            {
                return AcquisitionStatus.NoSubject;
            }

            if (m_subjects.All(subject => subject.Measurements.Count == 0))
            {
                return AcquisitionStatus.NoMeasurement;
            }

            return m_subjects.All(subject => measurementVariables.All(variable => subject.HasVariableValue(variable.ID)))
                ? AcquisitionStatus.Acquired : AcquisitionStatus.MissingSubject;
        }

        /// <summary>
        /// The distinct values of a variable among the subjects, comma-separated.
        /// </summary>
        public string GetIVValuesString(long lVariableId)
        {
            return string.Join(", ", m_subjects.Where(subject => subject.HasVariableValue(lVariableId))
                .Select(subject => subject.GetVariableValue(lVariableId)).Distinct());
        }

        #endregion
    }
}
