/*
 * Checks how SDDMain fills its controls at start-up and how its combo boxes react, reading
 * controls by field name through TestEnv. The series, model and current lists come from the
 * configuration database TestEnv points at, so the expected values are that database's contents.
 * Each test shows and disposes its own form. Static flags and the registry values set here are
 * restored in finally blocks.
 */
using System;
using System.Linq;
using Microsoft.Win32;
using System.Windows.Forms;
using DALRIVIK.ClassLib;
using Xunit;
using static SDD_AAPN.Tests.TestEnv;

namespace SDD_AAPN.Tests
{
    public class SDDMainTests
    {
        static string[] Items(ComboBox box)
        {
            // Items holds objects; ToString gives the displayed strings so whole lists can be
            // compared as arrays.
            return box.Items.Cast<object>().Select(i => i.ToString()).ToArray();
        }

        [Fact]
        public void StartFillsSeriesModelsAndCurrentsFromTheDatabase()
        {
            using (SDDMain form = ShowMain())
            {
                Assert.Equal(new[] { "SDD-060W Series", "SDD-100W Series" }, Items(Get<ComboBox>(form, "comSeries")));
                Assert.Equal("SDD-060W Series", Get<ComboBox>(form, "comSeries").Text);
                Assert.Equal(new[] { "SDD-060W150", "SDD-060W120", "SDD-060W090" }, Items(Get<ComboBox>(form, "comModel")));
                // Currents run down from the model's maximum, and that maximum is preselected.
                Assert.Equal(new[] { "1.5", "1.35", "1.2", "1.05", "0.9", "0.75" }, Items(Get<ComboBox>(form, "comboMaxCur")));
                Assert.Equal("1.5", Get<ComboBox>(form, "comboMaxCur").Text);
                Assert.True(Get<ComboBox>(form, "comboBoxPWM").Enabled);
            }
        }

        [Fact]
        public void FactoryModeLeavesOnlyPortReadProgramOfflineAndLanguage()
        {
            // Set before ShowMain so the mode is in effect while the form loads, and cleared in
            // finally because the field is static.
            GlobalClass.ISClient = "-FACTORY";
            try
            {
                using (SDDMain form = ShowMain())
                {
                    // Only the form's direct children are listed. OrderBy uses the culture-aware
                    // comparer, which is why CheckOffLine sorts between btnWriteDriver and
                    // comboBoxPort instead of first, as ordinal order would put it.
                    string[] enabled = form.Controls.Cast<Control>().Where(c => c.Enabled).Select(c => c.Name).OrderBy(n => n).ToArray();
                    Assert.Equal(new[] { "btnChinese", "btnReadCFG", "btnWriteDriver", "CheckOffLine", "comboBoxPort", "label7" }, enabled);
                }
            }
            finally
            {
                GlobalClass.ISClient = "";
            }
        }

        [Fact]
        public void SeriesChangeReloadsModelsCurrentsAndPwm()
        {
            using (SDDMain form = ShowMain())
            {
                ComboBox series = Get<ComboBox>(form, "comSeries");
                // Setting Text fires the change handler, which reloads models and currents; the
                // 100W series turns PWM off and the 060W series turns it back on.
                series.Text = "SDD-100W Series";
                Assert.Equal(new[] { "SDD-100W210", "SDD-100W175" }, Items(Get<ComboBox>(form, "comModel")));
                Assert.Equal("2.1", Get<ComboBox>(form, "comboMaxCur").Items[0].ToString());
                Assert.False(Get<ComboBox>(form, "comboBoxPWM").Enabled);

                series.Text = "SDD-060W Series";
                Assert.Equal("SDD-060W150", Get<ComboBox>(form, "comModel").Text);
                Assert.True(Get<ComboBox>(form, "comboBoxPWM").Enabled);
            }
        }

        [Fact]
        public void DesiredCurrentIsFilteredClampedAndLinkedToThePercentage()
        {
            using (SDDMain form = ShowMain())
            {
                ComboBox current = Get<ComboBox>(form, "comboMaxCur");
                NumericUpDown percent = Get<NumericUpDown>(form, "numericUpDownMaxCur");

                // 2 is above the 1.5 maximum and is clamped to it (100 percent). 0.5 is 33.3
                // percent of 1.5 and shows as 33, and 50 percent gives 0.75 written with three
                // decimals.
                current.Text = "2";
                Assert.Equal("1.5", current.Text);
                Assert.Equal(100, percent.Value);

                current.Text = ".5";
                Assert.Equal("0.5", current.Text);
                Assert.Equal(33, percent.Value);

                percent.Value = 50;
                Assert.Equal("0.750", current.Text);

                // Handled true means the key is dropped: letters are refused and digits pass.
                var letter = new KeyPressEventArgs('a');
                Call(form, "comboMaxCur_KeyPress", current, letter);
                Assert.True(letter.Handled);
                var digit = new KeyPressEventArgs('7');
                Call(form, "comboMaxCur_KeyPress", current, digit);
                Assert.False(digit.Handled);
            }
        }

        [Fact]
        public void RefreshListsTheRegisteredVcpPorts()
        {
            using (SDDMain form = ShowMain())
            using (RegistryKey ports = Registry.LocalMachine.CreateSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM"))
            {
                try
                {
                    // One VCP entry and one plain serial entry are added; only VCP entries are
                    // listed after the refresh, and the first one is selected. The registry
                    // belongs to the test run (TestEnv sets it), and both values are deleted in
                    // finally.
                    ports.SetValue(@"\Device\VCP7", "/tmp/refresh-test-port");
                    ports.SetValue(@"\Device\Serial0", "/dev/ttyS0");
                    Call(form, "label7_Click", form, EventArgs.Empty);
                    string[] listed = Items(Get<ComboBox>(form, "comboBoxPort"));
                    Assert.Contains("/tmp/refresh-test-port", listed);
                    Assert.DoesNotContain("/dev/ttyS0", listed);
                    Assert.Equal(listed[0], Get<ComboBox>(form, "comboBoxPort").Text);
                }
                finally
                {
                    ports.DeleteValue(@"\Device\VCP7");
                    ports.DeleteValue(@"\Device\Serial0");
                }
            }
        }
    }
}
