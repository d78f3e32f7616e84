/*
 * Tests adding video frames as trials. ffmpeg, which must be on the path, writes a five-second
 * 160×120 test pattern, and the add-from-video dialog turns the frames at given seconds into trial
 * images. A time past the end returns null and adds nothing.
 */
using System.Diagnostics;
using System.Drawing;
using System.IO;

using Melbelor.ZAF.Morphology.Service.DataClasses;
using Melbelor.ZAF.Morphology.UI;
using Xunit;

namespace Melbelor.ZAF.Tests
{
    public class VideoTests : ProgramFixture
    {
        [Fact]
        public void FramesOfAVideoAreAddedAsTrialsAndATimePastTheEndAddsNone()
        {
            string strVideo = Path.Combine(m_strFolder, "fish.mp4");
            using (Process ffmpeg = Process.Start(new ProcessStartInfo("ffmpeg", "-nostdin -v error -f lavfi -i testsrc=duration=5:size=160x120:rate=10 \"" + strVideo + "\"")
            { UseShellExecute = false }))
            {
                // Waiting for exit ensures the video is fully written before it is read.
                ffmpeg.WaitForExit();
            }
            NZCMrphUIDlgAddImagesFromVideo dialog = new NZCMrphUIDlgAddImagesFromVideo(MainForm, strVideo);

            NZCMrphSMorphologyTrial1 trial1 = dialog.AddFrameAtTime(1);
            NZCMrphSMorphologyTrial1 trial3 = dialog.AddFrameAtTime(3);

            Assert.Equal(new[] { trial1, trial3 }, Experiment.MorphologyTrials);
            // The first added trial becomes active without being selected.
            Assert.Same(trial1, Experiment.ActiveMorphologyTrial);
            // Frames are saved beside the video, named after it plus the time in seconds.
            Assert.Equal(Path.Combine(m_strFolder, "fish_3s.png"), trial3.ImageFilePath);
            Assert.Equal(160, trial3.ImageWidth);
            // The test pattern changes over time, so the frames at 1 s and 3 s differ.
            Assert.NotEqual(File.ReadAllBytes(trial1.ImageFilePath), File.ReadAllBytes(trial3.ImageFilePath));

            Assert.Null(dialog.AddFrameAtTime(60));
            Assert.Equal(2, Experiment.MorphologyTrials.Count);
        }
    }
}
