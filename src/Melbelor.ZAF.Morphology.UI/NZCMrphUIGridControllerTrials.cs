/*
 * Shows the experiment's morphology trials in a WinForms DataGridView, one row per trial, and
 * writes the user's calibration-profile and description edits back to the trial objects. The
 * constructor wires the button and grid events and then fills the grid. A dictionary from trial to
 * row index, rebuilt on every fill, lets event handling and the update helpers find a trial's row.
 * Application events are marshalled onto the grid's thread and then refresh the buttons, update
 * one row, re-mark the active trial or rebuild the whole grid. IsFillingGrid is raised while rows
 * are populated so that programmatic cell writes are not treated as user edits.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Forms;

using Melbelor.ZAF.Base.Service;
using Melbelor.ZAF.Base.Service.DataClasses;
using Melbelor.ZAF.Base.UI;
using Melbelor.ZAF.Morphology.Service.DataClasses;

using Melbelor.ZAF.Text;
using Melbelor.ZAF.VariableList.Service;
using Melbelor.ZAF.VariableList.Service.DataClasses;



namespace Melbelor.ZAF.Morphology.UI
{
  
	
	/// <summary>
	/// Grid controller for morphology trials, built on the shared base controller that supplies
	/// Grid, Experiment, MainInterface and the column-adding helpers.
	/// </summary>
	class NZCMrphUIGridControllerTrials
			:
			NZCBaseUIGridControllerBase
	{
		#region Attributes

     /// <summary>
     /// Names of the independent-variable columns, in the order CreateColumns added them;
     /// SetIVValues walks this list and reads each column's variable from its Tag.
     /// </summary>
     private readonly List<string> m_lstIVColumnNames = new List<string>();
     
     /// <summary>
     /// Row index of each trial currently shown. The indices stay valid because rows are only added
     /// in sequence and are always cleared together with this map in FillGrid.
     /// </summary>
     private Dictionary< NZCMrphSMorphologyTrial1, int > m_mapTrialToRowIndex;
     
     private Button m_btnAddImages;
     
     private Button m_btnAddImagesFromVideoFile;
     
     private Button m_btnRemoveImages;
     
     /// <summary>
     /// Column names are used as keys to look up cells, for example Cells[m_strStatusColumnName].
     /// </summary>
     private const string m_strSelectionColumnName = "SelectionColumn";
     
     private const string m_strImageFileColumnName = "ImageFileColumn";

      private const string m_strSubjectsColumnName = "SubjectsColumn";

      private const string m_strCalibrationProfileColumnName = "CalibrationProfileColumn";

      private const string m_strStatusColumnName = "StatusColumn";

      private const string m_strDescriptionColumnName = "DescriptionColumn";

		

		#endregion Attributes
	

		#region Properties
	

		#endregion Properties
		

		#region Methods

		public NZCMrphUIGridControllerTrials(
        DataGridView dataGridView,
        Button btnAddImages,
        Button btnAddImagesFromVideo,
        Button btnRemoveImages,
        NZIBaseUIMainInterface mainInterface ) :
        base( dataGridView, mainInterface )
    {
      m_btnAddImages = btnAddImages;
      m_btnAddImages.Click += new EventHandler( m_btnAddImages_Click );

      m_btnAddImagesFromVideoFile = btnAddImagesFromVideo;
      m_btnAddImagesFromVideoFile.Click += new EventHandler( m_btnAddImagesFromVideoFile_Click );

      m_btnRemoveImages = btnRemoveImages;
      m_btnRemoveImages.Click += new EventHandler( m_btnRemoveImages_Click );

      // Must exist before FillGrid runs below, because FillGrid clears it first.
      m_mapTrialToRowIndex = new Dictionary< NZCMrphSMorphologyTrial1, int >();

      // These handlers are attached before the first FillGrid, so CellValueChanged fires during
      // filling; its IsFillingGrid check keeps those writes from reaching the trials.
      Grid.CellContentClick += new DataGridViewCellEventHandler( Grid_CellContentClick );
      Grid.SelectionChanged += new EventHandler( Grid_SelectionChanged );
      Grid.CurrentCellDirtyStateChanged += new EventHandler( Grid_CurrentCellDirtyStateChanged );
      Grid.CellValueChanged += new DataGridViewCellEventHandler( Grid_CellValueChanged );

      FillGrid();
    }

    #region Create grid

    protected override void CreateColumns()
    {
      // The check box is read-only so a click cannot toggle it directly. Grid_CellContentClick
      // asks the experiment to change the active trial, and SetActiveTrialCheck then sets the
      // marks.
      DataGridViewCheckBoxColumn checkBoxColumn = AddCheckBoxColumn( string.Empty, m_strSelectionColumnName );
      checkBoxColumn.MinimumWidth = 5;
      checkBoxColumn.ReadOnly = true;

      DataGridViewTextBoxColumn imageFileColumn =
        AddTextBoxColumn( NZCTxtStrings.ImageFile, m_strImageFileColumnName, true, false, DataGridViewAutoSizeColumnMode.None );
      imageFileColumn.Width = 100;


      AddTextBoxColumn( NZCTxtStrings.Subjects, m_strSubjectsColumnName, true, false );

      // Adds one column per independent variable selected for morphology, named after the variable
      // plus "Column" (a variable "Dose" gives "DoseColumn"), with the variable kept in the
      // column's Tag.
      foreach ( NZCVlstSVariable1 variable in Experiment.GetVariablesSelectedForMeasurementType( VariableType.NZEVariableTypeIndependent, MeasurementType.NZEMeasurementTypeMorphology ) )
      {
        string strColumnName = variable.Name + "Column";
        m_lstIVColumnNames.Add( strColumnName );
        AddTextBoxColumn( variable.Name, strColumnName, true, false ).Tag = variable;
      }


      // Combo items are the profile names plus the "none specified" entry, or only the "none
      // defined" entry when there are no profiles. They must include every value
      // UpdateTrialValuesInGrid writes, because a combo cell whose value is not among its items
      // makes the DataGridView raise DataError.
      List<string> calibrationProfiles = new List<string>();
      if ( this.Experiment.MorphologyCalibrationProfiles.Count > 0 )
      {
        foreach ( NZCMrphSMorphologyCalibrationProfile1 calProfile in this.Experiment.MorphologyCalibrationProfiles )
        {
          calibrationProfiles.Add( calProfile.Name );
        }
        calibrationProfiles.Add( NZCTxtStrings.NoCalibrationProfileSpecified);
      }
      else
      {
        calibrationProfiles.Add( NZCTxtStrings.NoCalibrationProfilesDefined);
      }

      DataGridViewComboBoxColumn comboBoxColumn
        = this.AddComboBoxColumn( NZCTxtStrings.CalibrationProfile, m_strCalibrationProfileColumnName, calibrationProfiles.AsReadOnly() );

      // The drop-down is drawn only on the current cell; the other rows show a plain combo look.
      comboBoxColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
      comboBoxColumn.DisplayStyleForCurrentCellOnly = true;

      this.AddTextBoxColumn( NZCTxtStrings.Status, m_strStatusColumnName, true, false );


      
      // Description is the last column and fills the remaining width; its edits are copied to the
      // trial in Grid_CellValueChanged.
      this.AddTextBoxColumn( NZCTxtStrings.Description, m_strDescriptionColumnName, false, false, DataGridViewAutoSizeColumnMode.Fill );
    }


      #endregion Create grid
    #region Fill grid

    protected override void FillGrid()
    {
      // Suppresses Grid_CellValueChanged while cells are written programmatically; reset at the
      // end.
      IsFillingGrid = true;

      // Map and rows are cleared together so that new row indices start at 0 again and match the
      // map.
      m_mapTrialToRowIndex.Clear();

      Grid.Rows.Clear();

		  foreach ( NZCMrphSMorphologyTrial1 trial in base.Experiment.MorphologyTrials )
      {
        AddTrialToGrid( trial );
      }

      // With the selection cleared, UpdateButtonStates disables the remove button after every
      // refill.
      Grid.ClearSelection();
      UpdateButtonStates();

      // Runs after all rows exist because it looks up the active trial's row in the map.
      SetActiveTrialCheck();

      IsFillingGrid = false;
    }

		
		#endregion Fill grid
		#region HandlingApplicationEvent

    override protected void OnApplicationEvent( ApplicationEvent e, NZCBaseSEventHintBase hint )
    {
      // Events may arrive on another thread; Invoke runs the handler synchronously on the grid's
      // UI thread.
      if ( Grid.InvokeRequired )
      {
        ApplicationEventHandler invokeHandler = new ApplicationEventHandler( HandleApplicationEvent );
        Grid.Invoke( invokeHandler, e, hint );
        return;
      }

      HandleApplicationEvent( e, hint );
    }

    private void HandleApplicationEvent( ApplicationEvent e, NZCBaseSEventHintBase hint )
    {
      switch ( e )
      {
        case ApplicationEvent.NZEApplicationEventAcquisitionStarted:
        case ApplicationEvent.NZEApplicationEventAcquisitionStopped:
          UpdateButtonStates();
          break;

        case ApplicationEvent.NZEApplicationEventExperimentOpened:
        case ApplicationEvent.NZEApplicationEventExperimentSaved:
        case ApplicationEvent.NZEApplicationEventDataCollectionStageStatusChanged:
        case ApplicationEvent.NZEApplicationEventTrialAdded:
        case ApplicationEvent.NZEApplicationEventTrialsRemoved:
        case ApplicationEvent.NZEApplicationEventCalibrationFrameReloaded:
          FillGrid();
          break;

        // Subject and measurement events refresh only the affected row, and only if that trial has
        // a row. A hint of the wrong generic type throws ArgumentException; its Data is cast to
        // the morphology subject or measurement to reach the trial.
        case ApplicationEvent.NZEApplicationEventSubjectAdded:
          NZCBaseSEventHint<NZCBaseSSubjectBase1> subjectHint = hint as NZCBaseSEventHint<NZCBaseSSubjectBase1>;
          if ( !( hint is NZCBaseSEventHint<NZCBaseSSubjectBase1> ) )
            throw new ArgumentException( "Invalid hint" );

          NZCMrphSMorphologyTrial1 trialOfSubject = ( (NZCMrphSMorphologySubject1)subjectHint.Data ).Trial;
          if ( m_mapTrialToRowIndex.ContainsKey( trialOfSubject ) )
            UpdateTrialValuesInGrid( trialOfSubject );
          break;

        case ApplicationEvent.NZEApplicationEventMeasurementAdded:
          NZCBaseSEventHint<NZCBaseSMeasurementBase1> measurementHint = hint as NZCBaseSEventHint<NZCBaseSMeasurementBase1>;
          if ( !( hint is NZCBaseSEventHint<NZCBaseSMeasurementBase1> ) )
            throw new ArgumentException( "Invalid hint" );

          NZCMrphSMorphologyTrial1 trialOfMeasurement = ( (NZCMrphSMorphologyMeasurement1)measurementHint.Data ).Subject.Trial;
          if ( m_mapTrialToRowIndex.ContainsKey( trialOfMeasurement ) )
            UpdateTrialValuesInGrid( trialOfMeasurement );
          break;

        case ApplicationEvent.NZEApplicationEventActiveTrialChanged:
          SetActiveTrialCheck();
          break;

        case ApplicationEvent.NZEApplicationEventCalibrationProfilesReloaded:
        case ApplicationEvent.NZEApplicationEventIVAModeChanged:
          {
            // Old rows are dropped before the combo items are replaced, so existing cell values
            // are not checked against the new item list. FillGrid sets IsFillingGrid back to false
            // when it finishes.
            IsFillingGrid = true;
            Grid.Rows.Clear();
            UpdateCalibrationProfileColumnValues();
            FillGrid();
          }
          break;
      }
    }

		#endregion HandlingApplicationEvent
		#region Update

    /// <summary>
    /// Adding is blocked during acquisition; removing also needs at least one selected row. The
    /// video button's state is not changed here.
    /// </summary>
    private void UpdateButtonStates()
    {
      this.m_btnAddImages.Enabled = !MainInterface.IsAcquisitionStarted;
      this.m_btnRemoveImages.Enabled = !MainInterface.IsAcquisitionStarted && Grid.SelectedRows.Count > 0;
    }

    private void AddTrialToGrid( NZCMrphSMorphologyTrial1 trial )
    {
      // Rows.Add returns the new row's index, which is mapped before UpdateTrialValuesInGrid reads
      // it. Adding the same trial twice makes Dictionary.Add throw.
      int iRow = Grid.Rows.Add();
      m_mapTrialToRowIndex.Add( trial, iRow );
      UpdateTrialValuesInGrid( trial );
    }

    private void UpdateTrialValuesInGrid( NZCMrphSMorphologyTrial1 trial )
    {
      int iRow = m_mapTrialToRowIndex[ trial ];

      // The Tag links the row back to its trial for the click, edit and remove handlers.
      Grid.Rows[ iRow ].Tag = trial;

      // Shows only the file name, for example "a.jpg" for a path ending in "\imgs\a.jpg", with the
      // full path in the tooltip.
      Grid.Rows[ iRow ].Cells[ m_strImageFileColumnName ].Value = Path.GetFileName( trial.ImageFilePath );
      Grid.Rows[ iRow ].Cells[ m_strImageFileColumnName ].ToolTipText = trial.ImageFilePath;
      if ( ! trial.MediaFilePresent )
      {
        Grid.Rows[ iRow ].Cells[ m_strImageFileColumnName ].Style.BackColor = NZCBaseUIColors.MediaFileMissing;
      }

      Grid.Rows[ iRow ].Cells[ m_strSubjectsColumnName ].Value = trial.Subjects.Count.ToString();
      

      // Three cases: the trial's own profile name, the "none specified" entry with a warning
      // colour when profiles exist, or the "none defined" entry when there are none. These match
      // the combo items built for the column.
      if ( trial.CalibrationProfile != null )
      {
        Grid.Rows[ iRow ].Cells[ m_strCalibrationProfileColumnName ].Value = trial.CalibrationProfile.Name;
      }
      else if ( Experiment.MorphologyCalibrationProfiles.Count > 0 )
      {
        Grid.Rows[ iRow ].Cells[ m_strCalibrationProfileColumnName ].Value = NZCTxtStrings.NoCalibrationProfileSpecified;
        Grid.Rows[ iRow ].Cells[ m_strCalibrationProfileColumnName ].Style.BackColor = NZCBaseUIColors.NoCalibrationProfileSpecified;
      }
      else
      {
        Grid.Rows[ iRow ].Cells[ m_strCalibrationProfileColumnName ].Value = NZCTxtStrings.NoCalibrationProfilesDefined ;
        Grid.Rows[ iRow ].Cells[ m_strCalibrationProfileColumnName ].Style.BackColor = NZCBaseUIColors.NoCalibrationProfilesDefined;
      }

      SetAcquisitionStatusValue(trial);


      Grid.Rows[ iRow ].Cells[ m_strDescriptionColumnName ].Value = trial.Description;

      SetIVValues( trial );
    }

    /// <summary>
    /// Status comes from the trial, judged against the measurement variables selected for
    /// morphology. Unknown shows the missing-value text without a colour, and any unlisted status
    /// leaves the cell unchanged.
    /// </summary>
    private void SetAcquisitionStatusValue( NZCMrphSMorphologyTrial1 trial )
    {
      int iRow = m_mapTrialToRowIndex[ trial ];

      DataGridViewCell cellStatus = Grid.Rows[ iRow ].Cells[ m_strStatusColumnName ];

      ReadOnlyCollection< NZCVlstSVariable1 > measurementVariables = 
        Experiment.GetVariablesSelectedForMeasurementType(VariableType.NZEVariableTypeMorphologyMeasurement, MeasurementType.NZEMeasurementTypeMorphology);

      switch ( trial.GetAcquisitionStatus( measurementVariables ) )
      {
        case AcquisitionStatus.Unknown:
          cellStatus.Value = NZCTxtStrings.MissingValue;
          break;

        case AcquisitionStatus.MissingSubject:
          cellStatus.Value = NZCTxtStrings.AcquisitionStatusPartiallyMeasured;
          cellStatus.Style.BackColor = NZCBaseUIColors.AcquisitionStatusPartiallyAcquired;
          break;

        case AcquisitionStatus.Acquired:
          cellStatus.Value = NZCTxtStrings.AcquisitionStatusMeasured;
          cellStatus.Style.BackColor = NZCBaseUIColors.AcquisitionStatusAcquired;
          break;

        case AcquisitionStatus.NoSubject:
        case AcquisitionStatus.NoMeasurement:
          cellStatus.Value = NZCTxtStrings.AcquisitionStatusNextMeasure;
          cellStatus.Style.BackColor = NZCBaseUIColors.AcquisitionNoSubjectsOrMeasurementsDefined;
          break;

        default:
          break;
      }
    }

    private void SetIVValues( NZCMrphSMorphologyTrial1 trial )
    {
      int iRow = m_mapTrialToRowIndex[ trial ];

      foreach ( string strColumnName in m_lstIVColumnNames )
      {
        // Depends on CreateColumns having stored a variable in the Tag of every column named in
        // the list.
        NZCVlstSVariable1 variable = (NZCVlstSVariable1)Grid.Columns[ strColumnName ].Tag;
        Grid.Rows[ iRow ].Cells[ strColumnName ].Value = trial.GetIVValuesString( variable.ID );
      }
    }

    /// <summary>
    /// Only acts when the experiment has an active trial; otherwise existing marks and colours stay
    /// as they are. Looking up a trial that has no row throws KeyNotFoundException.
    /// </summary>
    private void SetActiveTrialCheck()
    {
      if ( Experiment.HasActiveMorphologyTrial )
      {
        Grid.ClearSelection();

        int iRowActiveTrial = m_mapTrialToRowIndex[ Experiment.ActiveMorphologyTrial ];

        foreach ( DataGridViewRow row in Grid.Rows )
        {
          if ( row.Index == iRowActiveTrial )
          {
            row.Cells[ m_strSelectionColumnName ].Value = true;
            row.DefaultCellStyle.BackColor = NZCBaseUIColors.ActiveTrial;
            // The description cell gets its own style colour, separate from the row default, and
            // non-active rows use the default cell colour for it.
            row.Cells[ m_strDescriptionColumnName ].Style.BackColor = NZCBaseUIColors.ActiveTrial;
          }
          else
          {
            row.Cells[ m_strSelectionColumnName ].Value = false;
            row.DefaultCellStyle.BackColor = NZCBaseUIColors.GridReadOnlyCell;
            row.Cells[ m_strDescriptionColumnName ].Style.BackColor = NZCBaseUIColors.GridDefaultCell;
          }
        }
      }
    }
    #endregion Update
    #region Button Handling

    /// <summary>
    /// Lets the user pick several image files, opening in the last used morphology media folder
    /// when that folder still exists.
    /// </summary>
    private void OnAddImages()
    {
      OpenFileDialog dlg = new OpenFileDialog();
      dlg.CheckFileExists = true;
      dlg.Multiselect = true;
      dlg.Filter = NZCTxtStrings.FilterImageFiles;

      string strLastUsedImageFolder = base.Experiment.GetLastUsedMediaFolderForMeasurementType(MeasurementType.NZEMeasurementTypeMorphology);
      if ( ! string.IsNullOrEmpty( strLastUsedImageFolder ) && Directory.Exists( strLastUsedImageFolder ) )
      {
        dlg.InitialDirectory = strLastUsedImageFolder;
      }

      if ( dlg.ShowDialog() == DialogResult.OK )
      {
        NZCMrphSMorphologyTrial1 trialFirstAdded = null;
        Cursor.Current = Cursors.WaitCursor;

        // Creates one trial per file. Only the first file sets the remembered folder and becomes
        // the active trial once all files are added.
        foreach ( string imageFile in dlg.FileNames )
        {
          NZCMrphSMorphologyTrial1 trial = Experiment.AddMorphologyTrial( imageFile);
          if ( trialFirstAdded == null )
          {
            trialFirstAdded = trial;

            Experiment.SetMeasurementTypeLastUsedMediaFolder( MeasurementType.NZEMeasurementTypeMorphology, Path.GetDirectoryName( imageFile ) );
          }
        }

        Cursor.Current = Cursors.Default;

        if ( trialFirstAdded != null )
        {
          Experiment.SelectActiveMorphologyTrial( trialFirstAdded );
        }
      }
    }

    /// <summary>
    /// Only one video file can be picked. Its folder is remembered before a second dialog is opened
    /// with the main interface and the file path.
    /// </summary>
    private void OnAddImagesFromVideoFile()
    {
      OpenFileDialog dlg = new OpenFileDialog();
      dlg.CheckFileExists = true;
      dlg.Multiselect = false;
      dlg.Filter = NZCTxtStrings.FilterVideoFiles;

      string strLastUsedMediaFolder = base.Experiment.GetLastUsedMediaFolderForMeasurementType( MeasurementType.NZEMeasurementTypeMorphology );
      if ( ! string.IsNullOrEmpty( strLastUsedMediaFolder ) && Directory.Exists( strLastUsedMediaFolder ) )
      {
        dlg.InitialDirectory = strLastUsedMediaFolder;
      }

      if ( dlg.ShowDialog() == DialogResult.OK )
      {
        Experiment.SetMeasurementTypeLastUsedMediaFolder( MeasurementType.NZEMeasurementTypeMorphology, Path.GetDirectoryName( dlg.FileName ) );

        NZCMrphUIDlgAddImagesFromVideo dlgImagesFromVideo = new NZCMrphUIDlgAddImagesFromVideo( MainInterface, dlg.FileName );
        dlgImagesFromVideo.ShowDialog();
      }
    }

    private void OnRemoveImages()
    {
      List<NZCMrphSMorphologyTrial1 > trials = new List<NZCMrphSMorphologyTrial1 >();

      // Trials are taken from the Tag of every selected row.
      foreach ( DataGridViewRow row in Grid.SelectedRows )
      {
        trials.Add( (NZCMrphSMorphologyTrial1)row.Tag );
      }

      string strInformationText = string.Empty;
      // One trial uses the singular message; any other count, including zero, uses the plural
      // message formatted with the count.
      if ( trials.Count == 1)
      {
        strInformationText = NZCTxtMessages.FormatRemoveImageFileFromExperiment;
      }
      else
      {
        strInformationText = string.Format(NZCTxtMessages.FormatRemoveImageFilesFromExperiment, trials.Count);
      }

      if ( MessageBox.Show( strInformationText, NZCTxtStrings.ApplicationName,
        MessageBoxButtons.YesNo, MessageBoxIcon.Warning ) == DialogResult.Yes )
      {
        // Trials are removed only when the user confirms with Yes.
        Experiment.RemoveMorphologyTrials( trials );
      }
    }

    /// <summary>
    /// Rebuilds the combo items by the same rules as CreateColumns, so both must change together.
    /// </summary>
    private void UpdateCalibrationProfileColumnValues()
    {
      DataGridViewComboBoxColumn comboBoxColumn = (DataGridViewComboBoxColumn)Grid.Columns[ m_strCalibrationProfileColumnName ];

      comboBoxColumn.Items.Clear();
      if ( Experiment.MorphologyCalibrationProfiles.Count > 0 )
      {
        foreach ( NZCMrphSMorphologyCalibrationProfile1 calProfile in Experiment.MorphologyCalibrationProfiles )
        {
          comboBoxColumn.Items.Add( calProfile.Name );
        }
        comboBoxColumn.Items.Add( NZCTxtStrings.NoCalibrationProfileSpecified );
      }
      else
      {
        comboBoxColumn.Items.Add( NZCTxtStrings.NoCalibrationProfilesDefined );
      }

    }
		#endregion Button Handling
    #region Event handling
    private void m_btnAddImages_Click( object sender, EventArgs e )
    {
      OnAddImages();
    }

    private void m_btnAddImagesFromVideoFile_Click( object sender, EventArgs e )
    {
      OnAddImagesFromVideoFile();
    }

    private void m_btnRemoveImages_Click( object sender, EventArgs e )
    {
      OnRemoveImages();
    }


    private void Grid_CellContentClick( object sender, DataGridViewCellEventArgs e )
    {
      // Acts only on data rows (RowIndex is -1 for the header), only in the check box column, and
      // only while acquisition is not running. The check mark itself is set by
      // SetActiveTrialCheck.
      if ( e.RowIndex >= 0 &&
           e.ColumnIndex == Grid.Columns[ m_strSelectionColumnName ].Index &&
           ! MainInterface.IsAcquisitionStarted )
      {
        NZCMrphSMorphologyTrial1 trial = (NZCMrphSMorphologyTrial1)Grid.Rows[ e.RowIndex ].Tag;

        Experiment.SelectActiveMorphologyTrial( trial );
      }
    }

    private void Grid_SelectionChanged( object sender, EventArgs e )
    {
      // A click into the check box column clears the row selection, so choosing the active trial
      // does not also select rows for removal.
      if ( Grid.CurrentCell != null && Grid.CurrentCell.OwningColumn.Name == m_strSelectionColumnName )
      {
        Grid.ClearSelection();
      }

      UpdateButtonStates();
    }

    private void Grid_CurrentCellDirtyStateChanged( object sender, EventArgs e )
    {
      // A combo cell's edit is otherwise committed only when the cell loses focus. Committing now
      // raises CellValueChanged as soon as a profile is picked.
      if ( Grid.CurrentCell is DataGridViewComboBoxCell)
      {
        Grid.CommitEdit( DataGridViewDataErrorContexts.Commit );
        Grid.EndEdit();
      }
    }

    private void Grid_CellValueChanged( object sender, DataGridViewCellEventArgs e )
    {
      // Ignores writes made while FillGrid or HandleApplicationEvent populate the grid.
      if ( IsFillingGrid )
        return;

      if ( e.RowIndex >= 0 )
      {
        // The calibration-profile branch maps the "none specified" entry to a null profile with a
        // warning colour. Any other text is looked up by name, and a name with no matching
        // profile, such as the "none defined" entry, changes nothing. The description branch
        // copies the cell text to the trial, with null stored as an empty string.
        if ( Grid.Columns[ e.ColumnIndex ].Name == m_strCalibrationProfileColumnName )
        {
          string calibrationprofile = Grid.Rows[ e.RowIndex ].Cells[ e.ColumnIndex ].Value.ToString();
          NZCMrphSMorphologyTrial1 trial = (NZCMrphSMorphologyTrial1)Grid.Rows[ e.RowIndex ].Tag;
          if ( string.Equals( calibrationprofile, NZCTxtStrings.NoCalibrationProfileSpecified ) )
          {
            trial.CalibrationProfile = null;

            Grid.Rows[ e.RowIndex ].Cells[ e.ColumnIndex ].Style.BackColor = NZCBaseUIColors.NoCalibrationProfileSpecified;
          }
          else
          {
            NZCMrphSMorphologyCalibrationProfile1 profile = Experiment.GetMorphologyCalibrationProfileWithName( calibrationprofile );
            if ( profile != null )
            {
              trial.CalibrationProfile = profile;
              // The chosen profile is also recorded on the experiment as the last one assigned.
              Experiment.LastAssignedCalibrationProfile = profile;
              Grid.Rows[ e.RowIndex ].Cells[ e.ColumnIndex ].Style.BackColor = NZCBaseUIColors.GridReadOnlyCell;
            }
          }
        }
        else if ( Grid.Columns[ e.ColumnIndex ].Name == m_strDescriptionColumnName )
        {
          ( (NZCMrphSMorphologyTrial1)Grid.Rows[ e.RowIndex ].Tag ).Description = (string)Grid.Rows[ e.RowIndex ].Cells[ e.ColumnIndex ].Value ?? string.Empty;
        }
      }
    }
    
		#endregion Event handling

		#endregion Methods
	}
}
