/*
 * Lets the user draw morphology measurement shapes on the active trial's image and stores each
 * shape as a measurement of a subject in that trial. The constructor builds one toolbar button per
 * drawable shape for every morphology measurement variable, and keeps a map from the button index
 * to the variable and shape type. When a shape is drawn or duplicated, it is held in two fields
 * while a context menu or the add-subjects dialog picks its subject. The shape-control events keep
 * measurements in step with the drawing, since every shape's Tag holds its measurement.
 * Application events, which may arrive on another thread, refresh the button states, the shapes
 * and the image.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Melbelor.ZAF.Base.Service;
using Melbelor.ZAF.Base.Service.DataClasses;
using Melbelor.ZAF.Base.UI;
using Melbelor.ZAF.ImageProcessing;
using Melbelor.ZAF.Morphology.Service.DataClasses;
using Melbelor.ZAF.Text;
using Melbelor.ZAF.VariableList.Service;
using Melbelor.ZAF.VariableList.Service.DataClasses;
using Melbelor.ZAF.VariableList.UI;

namespace Melbelor.ZAF.Morphology.UI
{
    /// <summary>
    /// Module to define morphology measurement definitions.
    /// </summary>
    public partial class NZCMrphUIModuleMorphologyMeasurements : NZCBaseUIModuleBase, NZIBaseUISubjectAndMeasurementSelectionInterface, NZIBaseUIShapeSelectionInterface
    {
        #region Private Fields

        /// <summary>
        /// Built once in the constructor and unsubscribed from the event mediator in OnModuleClose.
        /// </summary>
        private NZCMrphUIGridControllerTrials m_trialsGridController;
        private NZCMrphUIGridControllerMeasurements m_measurementsGridController;

        /// <summary>
        /// The shape waiting to be given a subject; set by ShapeCreated or ShapeDuplicated and read
        /// later by the menu and dialog handlers, so only one such shape is pending at a time.
        /// </summary>
        private NZCBaseSShapeBase m_shapeCreated;
        /// <summary>
        /// The variable the pending shape measures; AddShapeToSubject uses it for the drawn shape
        /// and for every cloned template shape alike.
        /// </summary>
        private NZCVlstSVariable1 m_shapeCreatedVariable;
        /// <summary>
        /// Key is the index returned by AddToolStripButton, so ShapeCreated can find the variable
        /// from the control's selected button index.
        /// </summary>
        private Dictionary<int, Tuple<NZCVlstSVariable1, ShapeType>> m_mapToolStripButtonToVariableAndShape;
               
        #endregion

        #region Constructors

        /// <summary>
        /// Initial construction of a <see cref="NZCMrphUIModuleMorphologyMeasurements"/>.
        /// </summary>
        /// <param name="mainInterface">The implementation of the main interface.</param>
        public NZCMrphUIModuleMorphologyMeasurements(NZIBaseUIMainInterface mainInterface) : base(mainInterface)
        {
            // The designer controls must exist before the title, the button layout and the shape
            // toolbar below are set up.
            InitializeComponent();
            moduleTitleLabel.Text = NZCTxtStrings.ModuleMorphology;

            // Recheck the media file presence 
            Experiment.CheckMediaFilePresenceForMeasurementType(MeasurementType.NZEMeasurementTypeMorphology);

            // When media is missing, the hidden "Relink Images..." button is shown, and the
            // calibration button, which has the same designer location, is moved aside.
            if (Experiment.AreThereMediaFilesMissingForMeasurementType(MeasurementType.NZEMeasurementTypeMorphology))
            {
                btnUpdateImageLocation.Visible = true;

                // With the designer values, X becomes 367 + 93 + 21 = 481, putting the calibration
                // button to the right of the relink button.
                btnCalibrationProfiles.Location = new Point(btnCalibrationProfiles.Location.X + btnUpdateImageLocation.Width + 21,
                    btnCalibrationProfiles.Location.Y);
            }

            // The trials grid controller takes the add, add-from-video and remove buttons, so
            // their click handling is not wired in this class.
            m_trialsGridController = new NZCMrphUIGridControllerTrials(dgvTrials, btnAddImages, btnAddImagesFromVideo, btnRemoveImages, mainInterface);
            m_measurementsGridController = new NZCMrphUIGridControllerMeasurements(dgvMeasurements, mainInterface, this);
            dgvMeasurements.SelectionMode = DataGridViewSelectionMode.CellSelect; // support the multi-measurement variables

            // btnNextTrial only shows ">", so the tooltip is its only description.
            toolTip.SetToolTip(btnNextTrial, NZCTxtMessages.ToolTipSelectNextTrial);

            m_mapToolStripButtonToVariableAndShape = new Dictionary<int, Tuple<NZCVlstSVariable1, ShapeType>>();

            foreach (NZCVlstSVariable1 variable in Experiment.GetVariablesSelectedForMeasurementType(VariableType.NZEVariableTypeMorphologyMeasurement,
                MeasurementType.NZEMeasurementTypeMorphology))
            {
                // Tag is cast to MorphologyVariableType. A multi-measurement point-count variable
                // gets two buttons, multi-point line and multi-point polygon, and a linear
                // variable gets line and circle. Any other variable type gets no button and so
                // cannot be drawn here.
                if ((MorphologyVariableType)variable.Tag == MorphologyVariableType.NZEMorphologyVariableTypeMultiMeasurementPointCount)
                {
                    int iButtonIndex;
                    iButtonIndex = ctrlImageShapeDefinition.AddToolStripButton(ShapeType.NZEShapeTypeMultiPointLine, variable.Name, true);
                    m_mapToolStripButtonToVariableAndShape[iButtonIndex] = new Tuple<NZCVlstSVariable1, ShapeType>(variable, ShapeType.NZEShapeTypeMultiPointLine);
                    iButtonIndex = ctrlImageShapeDefinition.AddToolStripButton(ShapeType.NZEShapeTypeMultiPointPolygon, variable.Name, true);
                    m_mapToolStripButtonToVariableAndShape[iButtonIndex] = new Tuple<NZCVlstSVariable1, ShapeType>(variable, ShapeType.NZEShapeTypeMultiPointPolygon);
                }
                else
                {
                    if ((MorphologyVariableType)variable.Tag == MorphologyVariableType.NZEMorphologyVariableTypeLinear)
                    {
                        int iButtonIndex;
                        iButtonIndex = ctrlImageShapeDefinition.AddToolStripButton(ShapeType.NZEShapeTypeLine, variable.Name, true);
                        m_mapToolStripButtonToVariableAndShape[iButtonIndex] = new Tuple<NZCVlstSVariable1, ShapeType>(variable, ShapeType.NZEShapeTypeLine);
                        iButtonIndex = ctrlImageShapeDefinition.AddToolStripButton(ShapeType.NZEShapeTypeCircle, variable.Name, true);
                        m_mapToolStripButtonToVariableAndShape[iButtonIndex] = new Tuple<NZCVlstSVariable1, ShapeType>(variable, ShapeType.NZEShapeTypeCircle);
                    }
                }
            }

            // Index 0 is selected only when at least one button was added; with no morphology
            // variables the selection is left unchanged.
            if (m_mapToolStripButtonToVariableAndShape.Count > 0)
            {
                ctrlImageShapeDefinition.SelectedToolStripButtonIndex = 0;
            }

            // The shape control calls back into this module through
            // NZIBaseUIShapeSelectionInterface.
            ctrlImageShapeDefinition.SetShapeSelectionInterface(this);
            // The drawing controls start disabled.
            ctrlImageShapeDefinition.EnableControls(false);
            ctrlImageShapeDefinition.SetShapeColor(Experiment.MorphologySettings.ShapeColor);

            // Created and duplicated shapes start subject assignment, while deleted and modified
            // shapes update the measurement stored in the shape's Tag.
            ctrlImageShapeDefinition.ShapeCreated += ctrlImageShapeDefinition_ShapeCreated;
            ctrlImageShapeDefinition.ShapeDeleted += ctrlImageShapeDefinition_ShapeDeleted;
            ctrlImageShapeDefinition.ShapeModified += ctrlImageShapeDefinition_ShapeModified;
            ctrlImageShapeDefinition.ShapeDuplicated += ctrlImageShapeDefinition_ShapeDuplicated;
            ctrlImageShapeDefinition.IsShapeVisible += ctrlImageShapeDefinition_IsShapeVisible;
            ctrlImageShapeDefinition.ShapeColorSelected += ctrlImageShapeDefinition_ShapeColorSelected;

            // Passes the shape control to the base module for measurement-selection changes.
            SetControlToInvalidateWhenMeasurementSelectionChanges(ctrlImageShapeDefinition);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Tell the module that it has been opened.
        /// </summary>
        public override void OnModuleOpen()
        {
            // The lower splitter is sized from the main form's height each time the module opens.
            InitializeSplitter();
            dgvTrials.ClearSelection();

            // If no trial is active, the first morphology trial is selected, and with an empty
            // trial list nothing is selected. If a trial is already active, it is passed to
            // SelectActiveMorphologyTrial again.
            if (!Experiment.HasActiveMorphologyTrial)
            {
                if (Experiment.MorphologyTrials.Count > 0)
                {
                    Experiment.SelectActiveMorphologyTrial(Experiment.MorphologyTrials[0]);
                }
            }
            else
            {
                Experiment.SelectActiveMorphologyTrial(Experiment.ActiveMorphologyTrial);
            }

            UpdateButtonStates();

            dgvTrials.Refresh();
            btnAddImages.Focus();

            // The warning runs after the rest of the module is set up, so the user sees the module
            // behind it.
            if (Experiment.AreThereMediaFilesMissingForMeasurementType(MeasurementType.NZEMeasurementTypeMorphology))
            {
                MessageBox.Show(this, NZCTxtMessages.MissingImageFiles, NZCTxtStrings.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Tell the module that it has been closed.
        /// </summary>
        public override void OnModuleClose()
        {
            // The base close runs first, then both grid controllers stop receiving mediator
            // events.
            base.OnModuleClose();

            m_trialsGridController.UnsubscribeFromEventMediator();
            m_measurementsGridController.UnsubscribeFromEventMediator();
        }

        /// <summary>
        /// Delete the selected measurements and subjects.
        /// </summary>
        public override void DeleteSelection()
        {
            bool bOk = true;
            string strMessage = string.Empty;

            // The confirmation text is filled in by the base class. If it returns false, deletion
            // goes ahead with no question asked; if it returns true, only a Yes answer lets it
            // proceed.
            if (AskForDeleteSelectionConfirmation(ref strMessage))
            {
                if (MessageBox.Show(strMessage, NZCTxtStrings.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    bOk = false;
                }
            }

            if (bOk)
            {
                // Subjects left with no measurements are removed here, and the explicitly selected
                // subjects are removed too; the selection is then reset because the deleted items
                // are gone.
                DeleteSelectionImpl();
                ResetSelection();
            }
        }

        /// <summary>
        /// Delete the selected measurements.
        /// </summary>
        public override void DeleteSelectedMeasurements(bool bDeleteSubjectWhenNoMeasurementsLeft = false)
        {
            bool bOk = true;
            string strMessage = string.Empty;

            // Same confirmation pattern as DeleteSelection. The flag is passed on, so an emptied
            // subject is removed only when the caller asks for it.
            if (AskForDeleteMeasurementsConfirmation(ref strMessage))
            {
                if (MessageBox.Show(strMessage, NZCTxtStrings.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    bOk = false;
                }
            }

            if (bOk)
            {
                DeleteSelectedMeasurementsImpl(bDeleteSubjectWhenNoMeasurementsLeft);
                ResetSelection();
            }
        }

        /// <summary>
        /// Delete the selected subjects.
        /// </summary>
        public override void DeleteSelectedSubjects()
        {
            bool bOk = true;
            string strMessage = string.Empty;

            // Same confirmation pattern; on Yes every selected subject is removed from the active
            // trial, measurements and all.
            if (AskForDeleteSubjectsConfirmation(ref strMessage))
            {
                if (MessageBox.Show(strMessage, NZCTxtStrings.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    bOk = false;
                }
            }

            if (bOk)
            {
                DeleteSelectedSubjectsImpl();
                ResetSelection();
            }
        }

        /// <summary>
        /// Should a plugin provide an option to edit the independent variables?
        /// </summary>
        /// <returns>Returns false if the module does not support editing the values of 
        /// independent variables for the selected subject (i.e. the menu option Subject -> Edit Independent Variable Values... is grayed out).<br />
        /// Returns true if the module does support editing the values of independent variables for the selected subject (in case of multiple subjects, 
        /// the values of only the selected subjects get edited).</returns>
        public override bool GetShowEditVariableValuesForSelectedSubjects()
        {
            // True only when at least one independent variable is selected for morphology, which
            // is the only case where EditVariableValuesForSelectedSubjects opens its dialog.
            return Experiment.GetVariablesSelectedForMeasurementType(VariableType.NZEVariableTypeIndependent, MeasurementType.NZEMeasurementTypeMorphology).Count > 0;
        }

        /// <summary>
        /// Edit the variable(s) values for the selected subjects.
        /// </summary>
        public override void EditVariableValuesForSelectedSubjects()
        {
            ReadOnlyCollection<NZCVlstSVariable1> selectedIndVariables = Experiment.GetVariablesSelectedForMeasurementType(VariableType.NZEVariableTypeIndependent,
                MeasurementType.NZEMeasurementTypeMorphology);

            if (selectedIndVariables.Count > 0)
            {
                IList<Tuple<long, string>> initialValues = new List<Tuple<long, string>>();

                // Each variable is seeded with the value of the first selected subject that has
                // one. A variable that no selected subject has gets no entry, and the dialog
                // starts without a value for it.
                foreach (NZCVlstSVariable1 variable in selectedIndVariables)
                {
                    // Take the value of the first subject that has the variable set 
                    foreach (NZCBaseSSubjectBase1 subject in SelectedSubjects)
                    {
                        if (subject.HasVariableValue(variable.ID))
                        {
                            initialValues.Add(new Tuple<long, string>(variable.ID, subject.GetVariableValue(variable.ID)));
                            break;
                        }
                    }
                }

                NZCVlstUIDlgSelectValuesForMultipleVariables selectVariablesDlg = new NZCVlstUIDlgSelectValuesForMultipleVariables(selectedIndVariables, initialValues);

                if (selectVariablesDlg.ShowDialog() == DialogResult.OK)
                {
                    // The dialog's values are applied to all selected subjects; on cancel nothing
                    // changes.
                    SetVariableValuesForSelectedSubjects(selectVariablesDlg.IVValues);
                }
            }
        }

        #endregion      

        #region Event Handler

        /// <summary>
        /// Events may be raised off the UI thread, so the call is moved to the UI thread with
        /// Invoke. Invoke blocks until HandleApplicationEvent finishes there.
        /// </summary>
        protected override void OnApplicationEvent(ApplicationEvent e, NZCBaseSEventHintBase hint)
        {
            if (InvokeRequired)
            {
                ApplicationEventHandler applicationEventHandler = new ApplicationEventHandler(HandleApplicationEvent);
                Invoke(applicationEventHandler, new object[] { e, hint });
                return;
            }

            HandleApplicationEvent(e, hint);
        }

        private void HandleApplicationEvent(ApplicationEvent e, NZCBaseSEventHintBase hint)
        {
            switch (e)
            {
                // Trial order, active trial and variable-list changes can change whether a next
                // trial exists, so only the button state is refreshed.
                case ApplicationEvent.NZEApplicationEventTrialsOrderChanged:                  
                case ApplicationEvent.NZEApplicationEventActiveTrialChanged:    
                case ApplicationEvent.NZEApplicationEventVariableListChanged:                        
                    UpdateButtonStates();
                    break;
                // A change to a measurement changes what is drawn, so the shape list is rebuilt
                // from the active trial's measurements.
                case ApplicationEvent.NZEApplicationEventMeasurementAdded:
                case ApplicationEvent.NZEApplicationEventMeasurementDeleted:
                case ApplicationEvent.NZEApplicationEventMeasurementModified:
                    UpdateButtonStates();
                    UpdateShapesInShapeDefinitionControl();
                    break;
                case ApplicationEvent.NZEApplicationEventTrialsRemoved:
                case ApplicationEvent.NZEApplicationEventTrialAdded:
                    UpdateButtonStates();                    
                    UpdateShapesInShapeDefinitionControl();
                    // When the last trial is removed there is no active trial; clearing the image
                    // stops the control from showing a picture of a removed trial.
                    if (!Experiment.HasActiveMorphologyTrial)
                    {
                        ctrlImageShapeDefinition.SetImage(null);
                    }
                    break;
                case ApplicationEvent.NZEApplicationEventTrialVideoChanged:
                    // When the file is present, the image is loaded from ImageFilePath, the zoom
                    // is fitted to its width and height, and the trial's shapes are drawn on it.
                    // When it is missing, both shapes and image are cleared.
                    if (Experiment.ActiveMorphologyTrial.MediaFilePresent)
                    {
                        Bitmap imageThumbnail = new Bitmap(Experiment.ActiveMorphologyTrial.ImageFilePath);
                        ctrlImageShapeDefinition.SetImage(imageThumbnail);
                        ctrlImageShapeDefinition.DetermineZoomPercentageToFitImageWithDimension(imageThumbnail.Width, imageThumbnail.Height);
                        UpdateShapesInShapeDefinitionControl();                        
                    }
                    else
                    {
                        ctrlImageShapeDefinition.ClearShapes();
                        ctrlImageShapeDefinition.SetImage(null);                        
                    }              
                    UpdateButtonStates();
                    break;
                case ApplicationEvent.NZEApplicationEventTrialPropertiesChanged:
                    // Once no morphology media is missing, the relink button is hidden and the
                    // calibration button goes back to its designer slot, which is the relink
                    // button's location.
                    if (!Experiment.AreThereMediaFilesMissingForMeasurementType(MeasurementType.NZEMeasurementTypeMorphology))
                    {                       
                        btnUpdateImageLocation.Visible = false;
                        btnCalibrationProfiles.Location = btnUpdateImageLocation.Location;
                    }
                    break;
            }
        }

        #endregion

        #region Private Methods

        private void InitializeSplitter()
        {         
            splitContainer2.SplitterWidth = 10;
            // For example, a main form 1000 pixels high gives a splitter distance of 650, so the
            // image area grows with the window.
            splitContainer2.SplitterDistance = MainInterface.MainForm.Height - 350;
        }

        private void UpdateButtonStates()
        {            
            // Only btnNextTrial depends on experiment state; it is enabled when another morphology
            // trial follows the active one.
            btnNextTrial.Enabled = Experiment.IsThereANextTrialForMeasurementType(MeasurementType.NZEMeasurementTypeMorphology);
        }

        private void OnUpdateImageLocation()
        {
            // Cancelling leaves the media paths unchanged. After a relink, the
            // TrialPropertiesChanged event decides whether the relink button can be hidden.
            FolderBrowserDialog imageLocationDialog = new FolderBrowserDialog();

            imageLocationDialog.Description = NZCTxtMessages.SelectMissingMorphologyImagesFolder;
            imageLocationDialog.ShowNewFolderButton = false;

            if (imageLocationDialog.ShowDialog() == DialogResult.OK)
            {
                Experiment.UpdateMediaLocationForMeasurementType(MeasurementType.NZEMeasurementTypeMorphology, imageLocationDialog.SelectedPath);
            }
        }

        private void OnSelectNextTrial()
        {
            Experiment.SelectNextTrialForMeasurementType(MeasurementType.NZEMeasurementTypeMorphology);
        }

        private void UpdateShapesInShapeDefinitionControl()
        {
            // With no active trial the list stays empty, so SetShapes clears the control.
            List<NZCBaseSShapeBase> shapes = new List<NZCBaseSShapeBase>();

            if (Experiment.HasActiveMorphologyTrial)
            {
                foreach (NZCMrphSMorphologySubject1 subject in Experiment.ActiveMorphologyTrial.Subjects)
                {
                    foreach (NZCMrphSMorphologyMeasurement1 measurement in subject.Measurements)
                    {
                        // Measurements for which GenerateShapeFromMeasurement returns null are not
                        // drawn.
                        NZCBaseSShapeBase shape = NZCBaseSUtils.GenerateShapeFromMeasurement(measurement);
                        if (shape != null)
                        {
                            shapes.Add(shape);
                        }
                    }
                }
            }

            ctrlImageShapeDefinition.SetShapes(shapes);
        }

        private void CreateNewSubjectForShapeCreated()
        {
            NZCBaseUIDlgAddSubjects addSubjectsForm;

            // The dialog lists the independent variables, and its template check box starts from
            // the saved DrawTemplateShapes setting.
            addSubjectsForm = new NZCBaseUIDlgAddSubjects(Experiment.GetVariablesSelectedForMeasurementType(VariableType.NZEVariableTypeIndependent,
                MeasurementType.NZEMeasurementTypeMorphology), true, Experiment.MorphologySettings.DrawTemplateShapes);

            if (addSubjectsForm.ShowDialog() == DialogResult.OK)
            {
                // The first new subject gets the drawn shape itself; subjects after it get clones
                // only when the template box is checked.
                List<NZCMrphSMorphologySubject1> subjects = Experiment.ActiveMorphologyTrial.AddSubjects(addSubjectsForm.NrOfSubjects, addSubjectsForm.IVValues);
                NZCMrphSMorphologySubject1 subject = subjects[0];
                AddShapeToSubject(m_shapeCreated, subject);

                // The selection is cleared so that only the new shape is selected.
                ResetSelection();
                AddShapeToSelection(m_shapeCreated);

                // The check box state is saved, so the next dialog opens with it.
                Experiment.MorphologySettings.DrawTemplateShapes = addSubjectsForm.IsDrawTemplateShapesCheckBoxChecked;

                if (addSubjectsForm.NrOfSubjects > 1 && addSubjectsForm.IsDrawTemplateShapesCheckBoxChecked)
                {
                    // Clones are placed left to right from (20, 20), 20 pixels apart, and wrap to
                    // a new row when the next clone would pass the image width. For example, with
                    // 100-wide shapes on a 300-wide image, clones go at X 20 and 140. The third
                    // would end at 360, past 300, so it wraps to X 20 on the next row.
                    Point locationShapeNext = new Point(20, 20);

                    for (int nSubject = 1; nSubject < addSubjectsForm.NrOfSubjects; nSubject++)
                    {
                        subject = subjects[nSubject];
                        NZCBaseSShapeBase clonedShape = m_shapeCreated.Clone();

                        // Determine the new location of the cloned shape
                        if (locationShapeNext.X + clonedShape.ShapeBounds.Width > Experiment.ActiveMorphologyTrial.ImageWidth)
                        {
                            locationShapeNext.X = 20;
                            locationShapeNext.Y = locationShapeNext.Y + clonedShape.ShapeBounds.Height + 20;
                        }

                        // Move the shape
                        Point shapeLocation = clonedShape.ShapeBounds.Location;
                        // The offset moves the clone's bounds corner to the target point, whatever
                        // the original shape's position.
                        clonedShape.ApplyOffset(new Size(locationShapeNext.X - shapeLocation.X, locationShapeNext.Y - shapeLocation.Y));

                        AddShapeToSubject(clonedShape, subject);

                        // Update the location for next shape
                        locationShapeNext.X = locationShapeNext.X + clonedShape.ShapeBounds.Width + 20;
                    }
                }

                ctrlImageShapeDefinition.Refresh();
            }
            else
            {
                // On cancel, the drawn shape is removed from the control, since it has no
                // measurement.
                ctrlImageShapeDefinition.DeleteShape(m_shapeCreated);
            }
        }

        private void AddShapeToSubject(NZCBaseSShapeBase shape, NZCMrphSMorphologySubject1 subject)
        {
            // The measurement stores the shape's type, points and bounds, plus a resized copy of
            // the current image.
            NZCMrphSMorphologyMeasurement1 measurement = subject.AddMeasurement(m_shapeCreatedVariable, shape.ShapeType, shape.ShapePoints,
                shape.ShapeBounds, NZCIPUtils.ResizeBitmap(ctrlImageShapeDefinition.GetImageClone(), 125));
            // The Tag link is what the ShapeDeleted, ShapeModified and ShapeDuplicated handlers
            // use to find the measurement.
            shape.Label = measurement.Label;
            shape.Tag = measurement;
        }

        private void SelectSubjectForShapeCreated()
        {
            // With no subjects there is nothing to pick, so the add-subjects dialog opens at once.
            if (Experiment.ActiveMorphologyTrial.Subjects.Count > 0)
            {
                ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
                foreach (NZCMrphSMorphologySubject1 subject in Experiment.ActiveMorphologyTrial.Subjects)
                {
                    ToolStripItem tsi = contextMenuStrip.Items.Add(subject.Name);
                    // Subjects that already have a value for this variable are shown but cannot be
                    // picked.
                    if (subject.HasVariableValue(m_shapeCreatedVariable.ID))
                    {
                        tsi.Enabled = false;
                    }
                    tsi.Tag = subject;
                }
                // The "-" text makes this item a separator; it has no Tag, so ItemClicked ignores
                // it.
                contextMenuStrip.Items.Add("-");
                contextMenuStrip.Items.Add(NZCTxtStrings.ContextMenuAddSubjects, null, contextMenu_AddSubject);

                contextMenuStrip.ItemClicked += contextMenu_ItemClicked;
                // If the menu closes any other way, the Closing handler removes the pending shape.
                contextMenuStrip.Closing += new ToolStripDropDownClosingEventHandler(contextMenu_Closing);

                contextMenuStrip.Show(Cursor.Position);
            }
            else
            {
                CreateNewSubjectForShapeCreated();
            }
        }

        private void contextMenu_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            // Clicking the add-subjects item also counts as ItemClicked, so the shape is kept; if
            // that dialog is then cancelled, CreateNewSubjectForShapeCreated deletes it.
            if (e.CloseReason != ToolStripDropDownCloseReason.ItemClicked)
            {
                ctrlImageShapeDefinition.DeleteShape(m_shapeCreated);
            }
        }

        private void contextMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Only subject items carry a Tag; the add-subjects item is handled by
            // contextMenu_AddSubject.
            if (e.ClickedItem.Tag != null)
            {
                NZCMrphSMorphologySubject1 subject = (NZCMrphSMorphologySubject1)e.ClickedItem.Tag;
                AddShapeToSubject(m_shapeCreated, subject);

                ResetSelection();
                AddShapeToSelection(m_shapeCreated);

                ctrlImageShapeDefinition.Refresh();
            }
        }

        private void contextMenu_AddSubject(object sender, EventArgs e)
        {
            CreateNewSubjectForShapeCreated();
        }

        private void DeleteSelectionImpl()
        {
            // The explicit subject selection is copied before the measurements are deleted,
            // because those deletions change what is selected.
            List<NZCMrphSMorphologySubject1> explicitlySelectedSubjects = new List<NZCMrphSMorphologySubject1>(ExplicitlySelectedSubjects.Cast<NZCMrphSMorphologySubject1>());
            DeleteSelectedMeasurementsImpl(true);

            // delete the other selected subjects, cfr. Tracking or Observation modules
            foreach (NZCMrphSMorphologySubject1 toDelete in explicitlySelectedSubjects)
            {
                // Subjects already removed when their last measurement was deleted are skipped
                // here.
                if (Experiment.ActiveMorphologyTrial.Subjects.Contains(toDelete))
                {
                    Experiment.ActiveMorphologyTrial.DeleteSubjects(new List<NZCMrphSMorphologySubject1> { toDelete });
                }
            }
        }

        private void DeleteSelectedSubjectsImpl()
        {
            // The selection is copied into a new list before deleting, so DeleteSubjects does not
            // work on a collection that changes as subjects are removed.
            List<NZCMrphSMorphologySubject1> selectedSubjects = new List<NZCMrphSMorphologySubject1>(SelectedSubjects.Cast<NZCMrphSMorphologySubject1>());

            Experiment.ActiveMorphologyTrial.DeleteSubjects(selectedSubjects);                       
        }

        private void DeleteSelectedMeasurementsImpl(bool bDeleteSubjectWhenNoMeasurementsLeft = false)
        {            
            // A copy, because each DeleteMeasurement can change the selected-measurements
            // collection while the loop runs.
            List<NZCMrphSMorphologyMeasurement1> selectedMeasurements = new List<NZCMrphSMorphologyMeasurement1>(SelectedMeasurements.Cast<NZCMrphSMorphologyMeasurement1>());

            foreach (NZCMrphSMorphologyMeasurement1 selectedMeasurement in selectedMeasurements)
            {
                NZCMrphSMorphologySubject1 subject = selectedMeasurement.Subject;
                subject.DeleteMeasurement(selectedMeasurement);

                if (subject.Measurements.Count == 0)
                {
                    bool bSubjectHasIndependentVariableValue = false;
                    foreach (NZCVlstSVariable1 ivVariable in Experiment.GetVariablesSelectedForMeasurementType(VariableType.NZEVariableTypeIndependent,
                         MeasurementType.NZEMeasurementTypeMorphology))
                    {
                        if (subject.HasVariableValue(ivVariable.ID))
                        {
                            bSubjectHasIndependentVariableValue = true;
                            break;
                        }
                    }

                    // An emptied subject is kept if it holds a value for any morphology
                    // independent variable, or if the caller did not ask for removal.
                    if (!bSubjectHasIndependentVariableValue && bDeleteSubjectWhenNoMeasurementsLeft)
                    {
                        Experiment.ActiveMorphologyTrial.DeleteSubjects(new List<NZCMrphSMorphologySubject1> { subject });
                    }
                }
            }          
        }

        #endregion

        #region Event Handlers

        private void btnNextTrial_Click(object sender, EventArgs e)
        {
            OnSelectNextTrial();
        }      

        private void ctrlImageShapeDefinition_ShapeCreated(NZCBaseSShapeBase e)
        {
            m_shapeCreated = e;
            // The variable comes from the toolbar button that was selected when the shape was
            // drawn.
            m_shapeCreatedVariable = m_mapToolStripButtonToVariableAndShape[ctrlImageShapeDefinition.SelectedToolStripButtonIndex].Item1;
            SelectSubjectForShapeCreated();
        }

        private void ctrlImageShapeDefinition_ShapeDeleted(NZCBaseSShapeBase e)
        {
            NZCMrphSMorphologyMeasurement1 measurement = (NZCMrphSMorphologyMeasurement1)e.Tag;
            NZCMrphSMorphologySubject1 subject = measurement.Subject;

            subject.DeleteMeasurement(measurement);

            if (subject.Measurements.Count == 0)
            {
                // Unlike DeleteSelectedMeasurementsImpl, a subject left with no measurements here
                // is removed even if it has independent variable values.
                Experiment.ActiveMorphologyTrial.DeleteSubjects(new List<NZCMrphSMorphologySubject1> { subject });
            }
        }

        private void ctrlImageShapeDefinition_ShapeModified(NZCBaseSShapeBase e)
        {
            NZCMrphSMorphologyMeasurement1 measurement = (NZCMrphSMorphologyMeasurement1)e.Tag;

            // The new points and bounds from the control are written back to the measurement named
            // by the shape's Tag.
            measurement.Subject.UpdateMeasurementShape(measurement, e.ShapePoints, e.ShapeBounds);
        }

        private void ctrlImageShapeDefinition_ShapeDuplicated(NZCBaseSShapeBase shapeOriginal, NZCBaseSShapeBase shapeDuplicate)
        {
            NZCMrphSMorphologyMeasurement1 measurement = (NZCMrphSMorphologyMeasurement1)shapeOriginal.Tag;

            // A duplicate is only given a subject when the original is linked to a measurement. It
            // keeps the original's variable, not the toolbar's current one.
            if (measurement != null)
            {
                m_shapeCreated = shapeDuplicate;
                m_shapeCreatedVariable = Experiment.GetVariable(measurement.VariableID);                

                SelectSubjectForShapeCreated();
            }
        }

        private void ctrlImageShapeDefinition_IsShapeVisible(NZCBaseSShapeBase e, ref bool bVisible)
        {
            // Every shape is reported as visible.
            bVisible = true;
        }

        private void ctrlImageShapeDefinition_ShapeColorSelected(object sender, ColorSelectedArg e)
        {
            // The chosen color is saved in the morphology settings, which the constructor reads
            // when the module is next built.
            Experiment.MorphologySettings.ShapeColor = e.Color;
        }

        private void btnCalibrationProfiles_Click(object sender, EventArgs e)
        {
            NZCMrphUIDlgCalibrationProfiles calibrationProfilesDlg = new NZCMrphUIDlgCalibrationProfiles(MainInterface);
            calibrationProfilesDlg.ShowDialog();
        }

        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Moving either splitter changes the image area, so the zoom is fitted again to the
            // active trial's image size. Nothing happens when there is no experiment or no active
            // trial.
            if (Experiment != null && Experiment.HasActiveMorphologyTrial)
            {
                ctrlImageShapeDefinition.DetermineZoomPercentageToFitImageWithDimension(Experiment.ActiveMorphologyTrial.ImageWidth, Experiment.ActiveMorphologyTrial.ImageHeight);
            }
        }

        private void splitContainer2_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (Experiment != null && Experiment.HasActiveMorphologyTrial)
            {
                ctrlImageShapeDefinition.DetermineZoomPercentageToFitImageWithDimension(Experiment.ActiveMorphologyTrial.ImageWidth, Experiment.ActiveMorphologyTrial.ImageHeight);
            }
        }

        #endregion

        private void btnUpdateImageLocation_Click(object sender, EventArgs e)
        {            
            // The button is visible only while morphology media files are missing.
            OnUpdateImageLocation();
        }
    }
}
