/*
 * Runs the library's message box and file dialogs as real modal WinForms dialogs and checks the
 * results they map to. Each dialog call blocks until the dialog closes, so every test first calls
 * Answer to arm a timer. That timer then acts on the dialog from inside its message loop. It
 * records the dialog caption in _caption, may type a file name, and clicks a button. A last test
 * checks that path clipping fits measured text widths.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Qualero.LineGene.Commons;
using Xunit;

namespace Qualero.LineGene.Tests
{
    /// <summary>
    /// Real WinForms dialogs (under Xvfb); each is answered by a timer that works the dialog as a user would.
    /// </summary>
    public class WinFormsTests : TempDirTest
    {
        /// <summary>
        /// Caption of the most recent dialog a timer answered, read once the blocking call has
        /// returned.
        /// </summary>
        private string _caption;

        /// <summary>
        /// When the next dialog shows, types the file name (if any) and clicks the button with the given text.
        /// </summary>
        private void Answer(string button, string fileName = null)
        {
            Timer timer = new Timer { Interval = 100 };
            // Ticks arrive through the message loop that the open modal dialog runs on the blocked
            // test thread.
            timer.Tick += (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault();
                // No form is open yet, so the timer keeps ticking every 100 ms until the dialog
                // appears.
                if (form == null)
                {
                    return;
                }
                // Disposing stops the timer, so it answers only one dialog, and each dialog needs
                // its own Answer.
                timer.Dispose();
                this._caption = form.Text;
                if (fileName != null)
                {
                    // The exact type and DropDown style pick the editable file-name box. Single
                    // throws if none or several controls match.
                    form.Controls.OfType<ComboBox>().Single(x => x.GetType() == typeof(ComboBox) && x.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
                }
                // Single throws unless exactly one button has this text.
                form.Controls.OfType<Button>().Single(x => x.Text == button).PerformClick();
            };
            timer.Start();
        }

        [Fact]
        public void MsgBox_MapsEachAnswer()
        {
            IMsgBox msgBox = MsgBoxHelper.MsgBox;

            // The answer is armed before the call, because the call returns only after the dialog
            // closes.
            this.Answer("Yes");
            Assert.Equal(MsgBoxResult.Yes, msgBox.ShowYesNo("Save the run?"));
            Assert.Equal(((DefaultMsgBox)msgBox).MsgBoxCaption, this._caption);
            this.Answer("No");
            Assert.Equal(MsgBoxResult.No, msgBox.ShowYesNoCancel("Save the run?"));
            this.Answer("Cancel");
            Assert.Equal(MsgBoxResult.Cancel, msgBox.ShowYesNoCancel("Save the run?"));
            this.Answer("OK");
            Assert.Equal(MsgBoxResult.OK, msgBox.ShowOkCancel("Start the run?"));
            this.Answer("Cancel");
            Assert.Equal(MsgBoxResult.Cancel, msgBox.ShowOkCancel("Start the run?"));
            this.Answer("OK");
            // ShowError gives no result; the test only shows that OK closes the box.
            msgBox.ShowError("Lid open");
        }

        [Fact]
        public void SaveDialog_AddsDefaultExtension_OrGivesEmptyOnCancel()
        {
            string initialDirectory = null;
            // The init callback sees the settings before the dialog opens. The assert below checks
            // that InitialDirectory came out as the folder of DefaultFileName.
            IGetSaveFilename save = FileDlgHelper.Save("Run file (*.fqd)|*.fqd", init =>
            {
                init.DefaultFileName = Path.Combine(this.Dir, "run.fqd");
                initialDirectory = init.InitialDirectory;
            });
            Assert.Equal(this.Dir, initialDirectory);

            this.Answer("Save", "result");
            // "result" was typed without an extension, and the returned path ends in ".fqd".
            Assert.Equal(Path.Combine(this.Dir, "result.fqd"), save.GetFilename());

            this.Answer("Cancel");
            Assert.Equal(string.Empty, FileDlgHelper.Save("Run file (*.fqd)|*.fqd").GetFilename());
        }

        [Fact]
        public void OpenDialog_GivesOneOrManyFiles_OrEmptyOnCancel()
        {
            File.WriteAllText(Path.Combine(this.Dir, "a.fqd"), "");
            File.WriteAllText(Path.Combine(this.Dir, "b.fqd"), "");

            this.Answer("Open");
            Assert.Equal(Path.Combine(this.Dir, "a.fqd"), FileDlgHelper.Open("Run file (*.fqd)|*.fqd", init => init.FileName = Path.Combine(this.Dir, "a.fqd")).GetFilename());

            // Two quoted names in the file-name box select both files. They are sorted because
            // their order is not fixed.
            this.Answer("Open", "\"a.fqd\" \"b.fqd\"");
            Assert.Equal(new[] { "a.fqd", "b.fqd" }, FileDlgHelper.Open("Run file (*.fqd)|*.fqd", init => init.InitialDirectory = this.Dir)
                .GetFilenames().Select(Path.GetFileName).OrderBy(x => x));

            this.Answer("Cancel");
            Assert.Equal(string.Empty, FileDlgHelper.Open("Run file (*.fqd)|*.fqd").GetFilename());
        }

        [Fact]
        public void ClipFilePath_KeepsTheEndThatFits()
        {
            string path = "/home/linegene/experiments/2026/december/plate-96-run-0042.fqd";
            using (Font font = new Font(FontFamily.GenericSansSerif, 9))
            {
                int fullWidth = TextRenderer.MeasureText(path, font).Width;
                // Half of the full width forces clipping. The result must start "/...", keep a
                // tail of the path, and measure between half and all of the limit.
                int width = fullWidth / 2;
                string clipped = TextMeasureHelper.ClipFilePath(path, font, width);

                Assert.StartsWith("/...", clipped);
                Assert.EndsWith(clipped.Substring(4), path);
                Assert.InRange(TextRenderer.MeasureText(clipped, font).Width, width / 2, width);
                // With the full width available, the path is returned unclipped.
                Assert.Equal(path, TextMeasureHelper.ClipFilePath(path, font, fullWidth));
            }
        }
    }
}
