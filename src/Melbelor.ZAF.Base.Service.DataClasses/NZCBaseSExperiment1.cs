using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

using Melbelor.ZAF.Morphology.Service.DataClasses;
using Melbelor.ZAF.VariableList.Service;
using Melbelor.ZAF.VariableList.Service.DataClasses;

namespace Melbelor.ZAF.Base.Service.DataClasses
{
    /// <summary>
    /// An experiment: its variables, its morphology trials and their settings.
    /// </summary>
    public class NZCBaseSExperiment1
    {
        #region Private Fields

        private readonly List<NZCMrphSMorphologyTrial1> m_morphologyTrials = new List<NZCMrphSMorphologyTrial1>();
        private readonly List<NZCMrphSMorphologyCalibrationProfile1> m_morphologyCalibrationProfiles = new List<NZCMrphSMorphologyCalibrationProfile1>();
        private readonly Dictionary<MeasurementType, string> m_mapLastUsedMediaFolder = new Dictionary<MeasurementType, string>();
        private readonly Dictionary<VariableType, List<NZCVlstSVariable1>> m_mapVariables;

        #endregion

        #region Constructors

        /// <summary>
        /// A new experiment with the default variable list.
        /// </summary>
        public NZCBaseSExperiment1()
        {
            m_mapVariables = new Dictionary<VariableType, List<NZCVlstSVariable1>>
            {
                [VariableType.NZEVariableTypeIndependent] = new List<NZCVlstSVariable1> { new NZCVlstSVariable1(1, "Group", null) },
                [VariableType.NZEVariableTypeMorphologyMeasurement] = new List<NZCVlstSVariable1>
                {
                    new NZCVlstSVariable1(2, "Length", MorphologyVariableType.NZEMorphologyVariableTypeLinear),
                    new NZCVlstSVariable1(3, "Width", MorphologyVariableType.NZEMorphologyVariableTypeLinear),
                    new NZCVlstSVariable1(4, "Outline", MorphologyVariableType.NZEMorphologyVariableTypeMultiMeasurementPointCount)
                }
            };
            MorphologySettings = new NZCMrphSMorphologySettings1();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The morphology trials, in order.
        /// </summary>
        public ReadOnlyCollection<NZCMrphSMorphologyTrial1> MorphologyTrials => m_morphologyTrials.AsReadOnly();

        /// <summary>
        /// The trial whose image is measured, or null.
        /// </summary>
        public NZCMrphSMorphologyTrial1 ActiveMorphologyTrial { get; private set; }

        /// <summary>
        /// Is there an active morphology trial?
        /// </summary>
        public bool HasActiveMorphologyTrial => ActiveMorphologyTrial != null;

        /// <summary>
        /// The settings of the morphology module.
        /// </summary>
        public NZCMrphSMorphologySettings1 MorphologySettings { get; }

        /// <summary>
        /// The calibration profiles.
        /// </summary>
        public ReadOnlyCollection<NZCMrphSMorphologyCalibrationProfile1> MorphologyCalibrationProfiles => m_morphologyCalibrationProfiles.AsReadOnly();

        /// <summary>
        /// The profile last assigned to a trial, given to new trials.
        /// </summary>
        public NZCMrphSMorphologyCalibrationProfile1 LastAssignedCalibrationProfile { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Add a trial for an image file.
        /// </summary>
        public NZCMrphSMorphologyTrial1 AddMorphologyTrial(string strImageFile)
        {
            NZCMrphSMorphologyTrial1 trial = new NZCMrphSMorphologyTrial1(strImageFile, LastAssignedCalibrationProfile);
            m_morphologyTrials.Add(trial);
            NZCBaseSEventMediator.Instance.RaiseEvent(ApplicationEvent.NZEApplicationEventTrialAdded, new NZCBaseSEventHint<NZCMrphSMorphologyTrial1>(trial));
            return trial;
        }

        /// <summary>
        /// Remove trials; when the active one goes, the first remaining one becomes active.
        /// </summary>
        public void RemoveMorphologyTrials(IList<NZCMrphSMorphologyTrial1> trials)
        {
            m_morphologyTrials.RemoveAll(trials.Contains);

            if (HasActiveMorphologyTrial && !m_morphologyTrials.Contains(ActiveMorphologyTrial))
            {
                SelectActiveMorphologyTrial(m_morphologyTrials.FirstOrDefault());
            }

            NZCBaseSEventMediator.Instance.RaiseEvent(ApplicationEvent.NZEApplicationEventTrialsRemoved);
        }

        /// <summary>
        /// Make a trial (or none) the active one.
        /// </summary>
        public void SelectActiveMorphologyTrial(NZCMrphSMorphologyTrial1 trial)
        {
            ActiveMorphologyTrial = trial;
            NZCBaseSEventMediator.Instance.RaiseEvent(ApplicationEvent.NZEApplicationEventActiveTrialChanged);

            if (trial != null)
            {
                NZCBaseSEventMediator.Instance.RaiseEvent(ApplicationEvent.NZEApplicationEventTrialVideoChanged);
            }
        }

        /// <summary>
        /// Is there a trial after the active one?
        /// </summary>
        public bool IsThereANextTrialForMeasurementType(MeasurementType measurementType)
        {
            return HasActiveMorphologyTrial && m_morphologyTrials.IndexOf(ActiveMorphologyTrial) < m_morphologyTrials.Count - 1;
        }

        /// <summary>
        /// Make the trial after the active one active.
        /// </summary>
        public void SelectNextTrialForMeasurementType(MeasurementType measurementType)
        {
            if (IsThereANextTrialForMeasurementType(measurementType))
            {
                SelectActiveMorphologyTrial(m_morphologyTrials[m_morphologyTrials.IndexOf(ActiveMorphologyTrial) + 1]);
            }
        }

        /// <summary>
        /// Look on disk for each trial's media file.
        /// </summary>
        public void CheckMediaFilePresenceForMeasurementType(MeasurementType measurementType)
        {
            foreach (NZCMrphSMorphologyTrial1 trial in m_morphologyTrials)
            {
                trial.MediaFilePresent = File.Exists(trial.ImageFilePath);
            }
        }

        /// <summary>
        /// Is any trial's media file missing?
        /// </summary>
        public bool AreThereMediaFilesMissingForMeasurementType(MeasurementType measurementType)
        {
            return m_morphologyTrials.Any(trial => !trial.MediaFilePresent);
        }

        /// <summary>
        /// Relink each missing media file to the file of the same name in the folder, where it is there.
        /// </summary>
        public void UpdateMediaLocationForMeasurementType(MeasurementType measurementType, string strFolder)
        {
            foreach (NZCMrphSMorphologyTrial1 trial in m_morphologyTrials.Where(t => !t.MediaFilePresent))
            {
                string strFile = Path.Combine(strFolder, Path.GetFileName(trial.ImageFilePath));
                if (File.Exists(strFile))
                {
                    trial.ImageFilePath = strFile;
                    trial.MediaFilePresent = true;
                }
            }

            NZCBaseSEventMediator.Instance.RaiseEvent(ApplicationEvent.NZEApplicationEventTrialPropertiesChanged);
        }

        /// <summary>
        /// The folder media were last added from, or null.
        /// </summary>
        public string GetLastUsedMediaFolderForMeasurementType(MeasurementType measurementType)
        {
            return m_mapLastUsedMediaFolder.TryGetValue(measurementType, out string strFolder) ? strFolder : null;
        }

        /// <summary>
        /// Remember the folder media were last added from.
        /// </summary>
        public void SetMeasurementTypeLastUsedMediaFolder(MeasurementType measurementType, string strFolder)
        {
            m_mapLastUsedMediaFolder[measurementType] = strFolder;
        }

        /// <summary>
        /// The variables of a type selected for a measurement type.
        /// </summary>
        public ReadOnlyCollection<NZCVlstSVariable1> GetVariablesSelectedForMeasurementType(VariableType variableType, MeasurementType measurementType)
        {
            return m_mapVariables[variableType].AsReadOnly();
        }

        /// <summary>
        /// The variable with the ID, or null.
        /// </summary>
        public NZCVlstSVariable1 GetVariable(long lVariableId)
        {
            return m_mapVariables.Values.SelectMany(variables => variables).FirstOrDefault(variable => variable.ID == lVariableId);
        }

        /// <summary>
        /// The calibration profile with the name, or null.
        /// </summary>
        public NZCMrphSMorphologyCalibrationProfile1 GetMorphologyCalibrationProfileWithName(string strName)
        {
            return m_morphologyCalibrationProfiles.FirstOrDefault(profile => profile.Name == strName);
        }

        /// <summary>
        /// Replace the calibration profiles; trials lose a profile that is gone.
        /// </summary>
        public void SetMorphologyCalibrationProfiles(IEnumerable<NZCMrphSMorphologyCalibrationProfile1> profiles)
        {
            m_morphologyCalibrationProfiles.Clear();
            m_morphologyCalibrationProfiles.AddRange(profiles);

            foreach (NZCMrphSMorphologyTrial1 trial in m_morphologyTrials.Where(t => t.CalibrationProfile != null && !m_morphologyCalibrationProfiles.Contains(t.CalibrationProfile)))
            {
                trial.CalibrationProfile = null;
            }

            if (!m_morphologyCalibrationProfiles.Contains(LastAssignedCalibrationProfile))
            {
                LastAssignedCalibrationProfile = null;
            }

            NZCBaseSEventMediator.Instance.RaiseEvent(ApplicationEvent.NZEApplicationEventCalibrationProfilesReloaded);
        }

        #endregion
    }
}
