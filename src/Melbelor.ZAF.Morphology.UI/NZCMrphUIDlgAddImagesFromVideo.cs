/*
 * Lets the user type a time in a video, has ffmpeg write the frame at that time to a PNG beside
 * the video, and adds that image to the experiment as a morphology trial. The Add Frame button
 * parses the typed seconds and calls AddFrameAtTime. The dialog stays open so several frames can
 * be added, and only the first frame added during the dialog's life becomes the active trial.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using Melbelor.ZAF.Base.UI;
using Melbelor.ZAF.Morphology.Service.DataClasses;
using Melbelor.ZAF.Text;

namespace Melbelor.ZAF.Morphology.UI
{
    /// <summary>
    /// Dialog to add frames of a video, decoded by ffmpeg, as morphology trials.
    /// </summary>
    class NZCMrphUIDlgAddImagesFromVideo : Form
    {
        #region Private Fields

        private readonly NZIBaseUIMainInterface m_mainInterface;
        private readonly string m_strVideoFile;
        private readonly TextBox m_txtTime = new TextBox { Text = "0" };
        /// <summary>
        /// Set once the first frame has been added, so later frames are added without taking over
        /// the active trial.
        /// </summary>
        private bool m_bFrameAdded;

        #endregion

        #region Constructors

        public NZCMrphUIDlgAddImagesFromVideo(NZIBaseUIMainInterface mainInterface, string strVideoFile)
        {
            m_mainInterface = mainInterface;
            m_strVideoFile = strVideoFile;
            Text = NZCTxtStrings.AddImagesFromVideo;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            Button btnAddFrame = new Button { Text = NZCTxtStrings.AddFrame, AutoSize = true };
            Button btnClose = new Button { Text = NZCTxtStrings.Close, DialogResult = DialogResult.Cancel };
            btnAddFrame.Click += btnAddFrame_Click;
            FlowLayoutPanel panel = new FlowLayoutPanel { AutoSize = true, Padding = new Padding(10) };
            panel.Controls.AddRange(new Control[] { new Label { Text = Path.GetFileName(strVideoFile), AutoSize = true, Anchor = AnchorStyles.Left },
                new Label { Text = NZCTxtStrings.TimeInSeconds, AutoSize = true, Anchor = AnchorStyles.Left }, m_txtTime, btnAddFrame, btnClose });
            Controls.Add(panel);
            AcceptButton = btnAddFrame;
            CancelButton = btnClose;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Add the frame at the time as a trial, saved as a PNG beside the video; null when the video has no frame there.
        /// </summary>
        public NZCMrphSMorphologyTrial1 AddFrameAtTime(double dSeconds)
        {
            // Invariant culture keeps a dot as the decimal sign in both the file name and the
            // ffmpeg argument. For example, 12.5 gives "12.5" and 1.23456 gives "1.235", so
            // clip.mp4 yields clip_12.5s.png in the video's folder.
            string strSeconds = dSeconds.ToString("0.###", CultureInfo.InvariantCulture);
            string strImageFile = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(m_strVideoFile)),
                Path.GetFileNameWithoutExtension(m_strVideoFile) + "_" + strSeconds + "s.png");
            // Removing any earlier file of that name means the existence check below reflects only
            // this run of ffmpeg.
            File.Delete(strImageFile);

            // Putting -ss before -i seeks in the input, and -frames:v 1 writes a single frame; -y
            // overwrites, while -nostdin and -v error keep ffmpeg off the console input and quiet
            // except for errors.
            ProcessStartInfo startInfo = new ProcessStartInfo("ffmpeg",
                "-nostdin -v error -y -ss " + strSeconds + " -i \"" + m_strVideoFile + "\" -frames:v 1 \"" + strImageFile + "\"")
            {
                UseShellExecute = false,
                CreateNoWindow = true
            };
            using (Process ffmpeg = Process.Start(startInfo))
            {
                // Waits for ffmpeg to finish so the PNG is complete before it is checked and used.
                ffmpeg.WaitForExit();
            }

            // No file means ffmpeg produced no frame at that time; the caller gets null and no
            // trial is added.
            if (!File.Exists(strImageFile))
            {
                return null;
            }

            NZCMrphSMorphologyTrial1 trial = m_mainInterface.Experiment.AddMorphologyTrial(strImageFile);
            if (!m_bFrameAdded)
            {
                m_bFrameAdded = true;
                m_mainInterface.Experiment.SelectActiveMorphologyTrial(trial);
            }
            return trial;
        }

        #endregion

        #region Event Handlers

        private void btnAddFrame_Click(object sender, EventArgs e)
        {
            // The text is parsed with the current culture, unlike the invariant file name above.
            // Unparsable text and a time with no frame both show the same message.
            if (!double.TryParse(m_txtTime.Text, out double dSeconds) || AddFrameAtTime(dSeconds) == null)
            {
                MessageBox.Show(this, string.Format(NZCTxtMessages.FormatNoFrameAtTime, m_txtTime.Text), NZCTxtStrings.ApplicationName,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        #endregion
    }
}
