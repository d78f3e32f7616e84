using Melbelor.ZAF.Base.UI;

namespace Melbelor.ZAF.Morphology.UI
{
    /// <summary>
    /// Module to define morphology measurement definitions.
    /// </summary>
    partial class NZCMrphUIModuleMorphologyMeasurements
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.moduleTitleLabel = new System.Windows.Forms.Label();
            this.nLineControl1 = new Nevron.UI.WinForm.Controls.NLineControl();
            this.splitContainer1 = new Melbelor.ZAF.Base.UI.NZCBaseUICtrlSplitContainer();
            this.dgvTrials = new System.Windows.Forms.DataGridView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnUpdateImageLocation = new System.Windows.Forms.Button();
            this.btnAddImagesFromVideo = new System.Windows.Forms.Button();
            this.btnCalibrationProfiles = new System.Windows.Forms.Button();
            this.btnRemoveImages = new System.Windows.Forms.Button();
            this.btnAddImages = new System.Windows.Forms.Button();
            this.btnNextTrial = new System.Windows.Forms.Button();
            this.splitContainer2 = new Melbelor.ZAF.Base.UI.NZCBaseUICtrlSplitContainer();
            this.ctrlImageShapeDefinition = new Melbelor.ZAF.Base.UI.NZCBaseUICtrlImageShapeDefinition();
            this.dgvMeasurements = new System.Windows.Forms.DataGridView();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mainTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTrials)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMeasurements)).BeginInit();
            this.SuspendLayout();
            // 
            // mainTableLayoutPanel
            // 
            this.mainTableLayoutPanel.ColumnCount = 1;
            this.mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mainTableLayoutPanel.Controls.Add(this.moduleTitleLabel, 0, 0);
            this.mainTableLayoutPanel.Controls.Add(this.nLineControl1, 0, 1);
            this.mainTableLayoutPanel.Controls.Add(this.splitContainer1, 0, 3);
            this.mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTableLayoutPanel.Location = new System.Drawing.Point(10, 10);
            this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
            this.mainTableLayoutPanel.RowCount = 4;
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mainTableLayoutPanel.Size = new System.Drawing.Size(1009, 753);
            this.mainTableLayoutPanel.TabIndex = 2;
            // 
            // moduleTitleLabel
            // 
            this.moduleTitleLabel.AutoSize = true;
            this.moduleTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.moduleTitleLabel.Location = new System.Drawing.Point(3, 0);
            this.moduleTitleLabel.Name = "moduleTitleLabel";
            this.moduleTitleLabel.Size = new System.Drawing.Size(253, 24);
            this.moduleTitleLabel.TabIndex = 0;
            this.moduleTitleLabel.Text = "-morphology measurements-";
            // 
            // nLineControl1
            // 
            this.nLineControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nLineControl1.Location = new System.Drawing.Point(3, 27);
            this.nLineControl1.Name = "nLineControl1";
            this.nLineControl1.Size = new System.Drawing.Size(1003, 2);
            this.nLineControl1.Text = "nLineControl1";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(3, 45);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.AutoScroll = true;
            this.splitContainer1.Panel1.Controls.Add(this.dgvTrials);
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.btnNextTrial);
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(1003, 705);
            this.splitContainer1.SplitterDistance = 500;
            this.splitContainer1.SplitterWidth = 6;
            this.splitContainer1.TabIndex = 2;
            this.splitContainer1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer1_SplitterMoved);
            // 
            // dgvTrials
            // 
            this.dgvTrials.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvTrials.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTrials.Location = new System.Drawing.Point(3, 35);
            this.dgvTrials.Name = "dgvTrials";
            this.dgvTrials.Size = new System.Drawing.Size(494, 667);
            this.dgvTrials.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.Controls.Add(this.btnUpdateImageLocation);
            this.panel1.Controls.Add(this.btnAddImagesFromVideo);
            this.panel1.Controls.Add(this.btnCalibrationProfiles);
            this.panel1.Controls.Add(this.btnRemoveImages);
            this.panel1.Controls.Add(this.btnAddImages);
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(482, 29);
            this.panel1.TabIndex = 0;
            // 
            // btnUpdateImageLocation
            // 
            this.btnUpdateImageLocation.AutoSize = true;
            this.btnUpdateImageLocation.Location = new System.Drawing.Point(367, 3);
            this.btnUpdateImageLocation.Name = "btnUpdateImageLocation";
            this.btnUpdateImageLocation.Size = new System.Drawing.Size(93, 23);
            this.btnUpdateImageLocation.TabIndex = 5;
            this.btnUpdateImageLocation.Text = "Relink Images...";
            this.btnUpdateImageLocation.UseVisualStyleBackColor = true;
            this.btnUpdateImageLocation.Visible = false;
            this.btnUpdateImageLocation.Click += new System.EventHandler(this.btnUpdateImageLocation_Click);
            // 
            // btnAddImagesFromVideo
            // 
            this.btnAddImagesFromVideo.AutoSize = true;
            this.btnAddImagesFromVideo.Location = new System.Drawing.Point(93, 3);
            this.btnAddImagesFromVideo.Name = "btnAddImagesFromVideo";
            this.btnAddImagesFromVideo.Size = new System.Drawing.Size(138, 23);
            this.btnAddImagesFromVideo.TabIndex = 4;
            this.btnAddImagesFromVideo.Text = "Add Images From Video...";
            this.btnAddImagesFromVideo.UseVisualStyleBackColor = true;
            // 
            // btnCalibrationProfiles
            // 
            this.btnCalibrationProfiles.AutoSize = true;
            this.btnCalibrationProfiles.Location = new System.Drawing.Point(367, 3);
            this.btnCalibrationProfiles.Name = "btnCalibrationProfiles";
            this.btnCalibrationProfiles.Size = new System.Drawing.Size(112, 23);
            this.btnCalibrationProfiles.TabIndex = 3;
            this.btnCalibrationProfiles.Text = "Calibration Profiles...";
            this.btnCalibrationProfiles.UseVisualStyleBackColor = true;
            this.btnCalibrationProfiles.Click += new System.EventHandler(this.btnCalibrationProfiles_Click);
            // 
            // btnRemoveImages
            // 
            this.btnRemoveImages.AutoSize = true;
            this.btnRemoveImages.Location = new System.Drawing.Point(252, 3);
            this.btnRemoveImages.Name = "btnRemoveImages";
            this.btnRemoveImages.Size = new System.Drawing.Size(94, 23);
            this.btnRemoveImages.TabIndex = 1;
            this.btnRemoveImages.Text = "Remove Images";
            this.btnRemoveImages.UseVisualStyleBackColor = true;
            // 
            // btnAddImages
            // 
            this.btnAddImages.AutoSize = true;
            this.btnAddImages.Location = new System.Drawing.Point(0, 3);
            this.btnAddImages.Name = "btnAddImages";
            this.btnAddImages.Size = new System.Drawing.Size(82, 23);
            this.btnAddImages.TabIndex = 2;
            this.btnAddImages.Text = "Add Images...";
            this.btnAddImages.UseVisualStyleBackColor = true;
            // 
            // btnNextTrial
            // 
            this.btnNextTrial.AutoSize = true;
            this.btnNextTrial.Location = new System.Drawing.Point(3, 6);
            this.btnNextTrial.Name = "btnNextTrial";
            this.btnNextTrial.Size = new System.Drawing.Size(23, 23);
            this.btnNextTrial.TabIndex = 2;
            this.btnNextTrial.Text = ">";
            this.btnNextTrial.UseVisualStyleBackColor = true;
            this.btnNextTrial.Click += new System.EventHandler(this.btnNextTrial_Click);
            // 
            // splitContainer2
            // 
            this.splitContainer2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer2.Location = new System.Drawing.Point(3, 35);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.AutoScroll = true;
            this.splitContainer2.Panel1.Controls.Add(this.ctrlImageShapeDefinition);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.dgvMeasurements);
            this.splitContainer2.Panel2MinSize = 100;
            this.splitContainer2.Size = new System.Drawing.Size(487, 667);
            this.splitContainer2.SplitterDistance = 333;
            this.splitContainer2.TabIndex = 1;
            this.splitContainer2.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer2_SplitterMoved);
            // 
            // ctrlImageShapeDefinition
            // 
            this.ctrlImageShapeDefinition.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctrlImageShapeDefinition.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ctrlImageShapeDefinition.Location = new System.Drawing.Point(0, 0);
            this.ctrlImageShapeDefinition.Margin = new System.Windows.Forms.Padding(0);
            this.ctrlImageShapeDefinition.Name = "ctrlImageShapeDefinition";
            this.ctrlImageShapeDefinition.SelectedDrawingShape = Melbelor.ZAF.Base.Service.ShapeType.NZEShapeTypeNone;
            this.ctrlImageShapeDefinition.SelectedShapeColor = System.Drawing.Color.White;
            this.ctrlImageShapeDefinition.SelectedToolStripButtonIndex = 0;
            this.ctrlImageShapeDefinition.ShowContextMenuOnRightMouseClick = true;
            this.ctrlImageShapeDefinition.ShowZoomButtons = true;
            this.ctrlImageShapeDefinition.Size = new System.Drawing.Size(487, 333);
            this.ctrlImageShapeDefinition.TabIndex = 0;
            // 
            // dgvMeasurements
            // 
            this.dgvMeasurements.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvMeasurements.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMeasurements.Location = new System.Drawing.Point(0, 0);
            this.dgvMeasurements.Margin = new System.Windows.Forms.Padding(0);
            this.dgvMeasurements.Name = "dgvMeasurements";
            this.dgvMeasurements.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvMeasurements.Size = new System.Drawing.Size(487, 330);
            this.dgvMeasurements.TabIndex = 2;
            // 
            // NZCMrphUIModuleMorphologyMeasurements
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainTableLayoutPanel);
            this.Name = "NZCMrphUIModuleMorphologyMeasurements";
            this.Size = new System.Drawing.Size(1024, 768);
            this.mainTableLayoutPanel.ResumeLayout(false);
            this.mainTableLayoutPanel.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvTrials)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvMeasurements)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #endregion

        private System.Windows.Forms.TableLayoutPanel mainTableLayoutPanel;
        private System.Windows.Forms.Label moduleTitleLabel;
        private Nevron.UI.WinForm.Controls.NLineControl nLineControl1;
        private NZCBaseUICtrlSplitContainer splitContainer1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnRemoveImages;
        private System.Windows.Forms.DataGridView dgvTrials;
        private System.Windows.Forms.DataGridView dgvMeasurements;
        private System.Windows.Forms.Button btnAddImages;
        private NZCBaseUICtrlSplitContainer splitContainer2;
        private System.Windows.Forms.Button btnNextTrial;      
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button btnCalibrationProfiles;
        private System.Windows.Forms.Button btnAddImagesFromVideo;
        private NZCBaseUICtrlImageShapeDefinition ctrlImageShapeDefinition;
        private System.Windows.Forms.Button btnUpdateImageLocation;
    }
}
