using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static SDD_AAPN.Tests.TestEnv;

namespace SDD_AAPN.Tests
{
    /// <summary>SDDMain programming a driver or the programmer through the stand-ins.</summary>
    public class ProgrammingTests
    {
        /// <summary>Shows SDDMain and lets its one-shot probe of the listed port finish.</summary>
        static SDDMain ShowProbed()
        {
            SDDMain form = ShowMain();
            Assert.Equal(Device.Port, Get<ComboBox>(form, "comboBoxPort").Text);
            // The probe shows a FormOffline window; the form is ready once that window is disposed
            // and the main form is enabled again.
            PumpUntil(() => Get<FormOffline>(form, "Writeoffline").IsDisposed && form.Enabled);
            return form;
        }

        static void Program(SDDMain form, Dialogs dialogs)
        {
            // Counting texts before the click keeps an earlier dialog from ending the wait, and
            // requiring the form enabled waits out the whole run.
            int shown = dialogs.Texts.Count;
            Call(form, "btnWriteDriver_Click", form, EventArgs.Empty);
            PumpUntil(() => dialogs.Texts.Count > shown && form.Enabled);
        }

        [Fact]
        public void ProgramOnlineSendsTheDriverSequenceAndReportsSuccess()
        {
            using (Device device = Device.Programmer())
            using (var dialogs = new Dialogs())
            using (SDDMain form = ShowProbed())
            {
                Assert.True(Get<CheckBox>(form, "CheckOffLine").Enabled);
                Program(form, dialogs);
                Assert.Equal(new[] { "Write succeeded!" }, dialogs.Texts);
                Assert.Equal(new[] { "F0/00/F0", "21/00/01", "21/00/02", "27/00/00", "23/00/E6", "F0/00/01" }, device.Frames());
                Assert.Equal(100, Get<ProgressBar>(Get<CommunicationTip>(form, "writeState"), "progressBar1").Value);
            }
        }

        [Fact]
        public void ProgramOfflineWritesTheProgrammerAfterConfirmation()
        {
            using (Device device = Device.Programmer())
            using (var dialogs = new Dialogs { Answer = DialogResult.Yes })
            using (SDDMain form = ShowProbed())
            {
                // Checking the box asks for confirmation; with Answer set to Yes it stays checked
                // and the button is relabelled.
                Get<CheckBox>(form, "CheckOffLine").Checked = true;
                Assert.Equal("Write Programmer", Get<Button>(form, "btnWriteDriver").Text);
                Get<ComboBox>(form, "comboBoxPWM").Text = "-";
                Get<ComboBox>(form, "comboMaxCur").Text = "0.75";
                Program(form, dialogs);
                Assert.Equal(new[] { "Enable the offline mode!!!", "Write succeeded!" }, dialogs.Texts);
                Assert.Equal(new[] { "F0/00/F0", "21/00/02", "F3/00/02", "F3/04/FF", "F3/05/75", "F0/00/00" }, device.Frames());

                // With Answer set to No the confirmation is refused, so the box ends up clear and
                // the button reads Program again; it is unchecked first so that checking it is a
                // real change.
                dialogs.Answer = DialogResult.No;
                Get<CheckBox>(form, "CheckOffLine").Checked = false;
                Get<CheckBox>(form, "CheckOffLine").Checked = true;
                Assert.False(Get<CheckBox>(form, "CheckOffLine").Checked);
                Assert.Equal("Program", Get<Button>(form, "btnWriteDriver").Text);
            }
        }

        [Fact]
        public void UnansweredProgrammerDisablesOfflineAndEndsWithTheErrorFrame()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            using (Device.Recorder(file))
            using (var dialogs = new Dialogs())
            using (SDDMain form = ShowProbed())
            {
                // The recorder never answers, so after the probe offline mode is unavailable.
                Assert.False(Get<CheckBox>(form, "CheckOffLine").Enabled);
                Program(form, dialogs);
                Assert.Equal(new[] { "Response error(Product)" }, dialogs.Texts);
            }
            // The file is read only after the using block has killed socat, so every byte the
            // program sent is in it.
            string sent = BitConverter.ToString(File.ReadAllBytes(file));
            Assert.StartsWith("3A-F0-00-01-F0-E1-0D-0A-3A-21-00-01-01-23-0D-0A", sent);
            Assert.EndsWith("3A-F0-00-01-03-F4-0D-0A", sent);
        }

        [Fact]
        public void ProgramRefusesWithoutAPortOrAValidCurrent()
        {
            using (var dialogs = new Dialogs())
            {
                using (SDDMain form = ShowMain())
                {
                    Get<ComboBox>(form, "comboBoxPort").Items.Clear();
                    Call(form, "btnWriteDriver_Click", form, EventArgs.Empty);
                }
                using (Device device = Device.Programmer())
                using (SDDMain form = ShowProbed())
                {
                    // A lone dot is not a usable current, so only the probe's frame reaches the
                    // device.
                    Get<ComboBox>(form, "comboMaxCur").Text = ".";
                    Call(form, "btnWriteDriver_Click", form, EventArgs.Empty);
                    Assert.Equal(new[] { "F0/00/F0" }, device.Frames());
                }
                // One Dialogs spans both forms, so its two texts are the no-port message and then
                // the range message.
                Assert.Equal(2, dialogs.Texts.Count);
                Assert.StartsWith("No serial port found.", dialogs.Texts[0]);
                Assert.Equal("The Max Value out of range!", dialogs.Texts[1]);
            }
        }
    }
}
