/*
 * Tests saving and loading of the settings file. Each test uses its own randomly named .ini in the
 * temp folder, drives the main form through the TestEnv helpers or calls the static INI and D4i
 * helpers directly, and checks the file text or the values read back.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CommonControl;
using Xunit;
using static SDD_AAPN.Tests.TestEnv;

namespace SDD_AAPN.Tests
{
    public class CfgFileTests
    {
        static string TempIni()
        {
            // A random name keeps tests from sharing a file, and the last test relies on the file
            // not existing yet to get the default values.
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ini");
        }

        [Fact]
        public void SavedCfgHoldsTheSelectionAndReadsBack()
        {
            string file = TempIni();
            using (SDDMain form = ShowMain())
            {
                ComboBox series = Get<ComboBox>(form, "comSeries"), model = Get<ComboBox>(form, "comModel");
                ComboBox pwm = Get<ComboBox>(form, "comboBoxPWM"), current = Get<ComboBox>(form, "comboMaxCur");
                // The series is not set, so the expected SDD-060W Series in the file is the form's
                // own starting selection.
                model.Text = "SDD-060W120";
                pwm.Text = "-";
                current.Text = "0.9";
                Call(form, "SaveInIFile", file);

                string text = File.ReadAllText(file);
                Assert.Contains("[BasSetting]", text);
                Assert.Contains("Series=SDD-060W Series", text);
                Assert.Contains("Model=SDD-060W120", text);
                // The PWM choice "-" is expected to be saved as the number 2, and the reload below
                // to turn 2 back into "-".
                Assert.Contains("PWM logic=2", text);
                Assert.Contains("Desired current=0.9", text);

                // Changing the series before loading shows that the values after Update come from
                // the file, not from the form.
                series.Text = "SDD-100W Series";
                Call(form, "Update", file);
                Assert.Equal("SDD-060W Series", series.Text);
                Assert.Equal("SDD-060W120", model.Text);
                Assert.Equal("-", pwm.Text);
                Assert.Equal("0.9", current.Text);
            }
        }

        [Fact]
        public void UnknownSeriesMatchesOnItsFirstEightCharactersAndMissingPwmLoadsMinus()
        {
            string file = TempIni();
            // The series name is unknown to the list and there is no PWM key; the file also uses
            // bare \n line ends.
            File.WriteAllText(file, "[BasSetting]\nSeries=SDD-100W Old name\nModel=SDD-100W175\nDesired current=1.5\n");
            using (SDDMain form = ShowMain())
            {
                Call(form, "Update", file);
                Assert.Equal("SDD-100W Series", Get<ComboBox>(form, "comSeries").Text);
                Assert.Equal("SDD-100W175", Get<ComboBox>(form, "comModel").Text);
                Assert.Equal("-", Get<ComboBox>(form, "comboBoxPWM").Text);
                Assert.Equal("1.5", Get<ComboBox>(form, "comboMaxCur").Text);
            }
        }

        [Fact]
        public void D4iBankAndNfcSettingsAreWrittenAndReadBack()
        {
            string file = TempIni();
            ClassMulChannel.bIsMUlCH = false;
            // Each key is expected as name-flag: "Power-1" gives PowerEn 1 and Power 3C,
            // "Energy-0" gives EnergyEn 0 and no Energy key, and "NoDash" writes nothing, so the
            // section holds exactly three keys in that order.
            ComClassUI.SaveD4iCFG(new Dictionary<string, string> { { "Power-1", "3C" }, { "Energy-0", "" }, { "NoDash", "1" } }, file);
            // "51-16" is expected as Adr0x33-10:12, 51 and 16 in hex, with 0x10 to 0x12 spanning
            // the three bytes of a1b2c3 and the value upper-cased; the key with a semicolon is
            // dropped.
            ComClassUI.SaveBankD4i(new Dictionary<string, string> { { "51-16", "a1b2c3" }, { "x;2-3", "" } }, file, "Bank");
            // Forty hex digits, twenty bytes, from start 16 (0x10) are expected in blocks of eight
            // bytes at 0x10, 0x18 and 0x20, the last holding the remaining four bytes.
            ComClassUI.SaveNFCD4i(new Dictionary<string, string> { { "16", new string('A', 32) + "B1B2B3B4" } }, file);

            Assert.Equal("1", ClassRorWINI.INIGetStringValue(file, "D4iSetting", "PowerEn", null));
            Assert.Equal("3C", ClassRorWINI.INIGetStringValue(file, "D4iSetting", "Power", null));
            Assert.Equal("0", ClassRorWINI.INIGetStringValue(file, "D4iSetting", "EnergyEn", null));
            Assert.Equal(new List<string> { "PowerEn", "Power", "EnergyEn" }, ClassRorWINI.ReadKeys("D4iSetting", file));
            Assert.Equal(new List<string> { "Adr0x33-10:12" }, ClassRorWINI.ReadSectionKeys("Bank", file));
            Assert.Equal("A1B2C3", ClassRorWINI.INIGetStringValue(file, "Bank", "Adr0x33-10:12", null));
            Assert.Equal(new List<string> { "SAdr0x0010", "SAdr0x0018", "SAdr0x0020" }, ClassRorWINI.ReadKeys("NBLOCK", file));
            Assert.Equal("B1B2B3B4", ClassRorWINI.INIGetStringValue(file, "NBLOCK", "SAdr0x0020", null));

            // In multichannel mode with channel index 1, even an empty dictionary is expected to
            // write Adr0x33-0F with 04; the flag is cleared again at once.
            ClassMulChannel.bIsMUlCH = true;
            ClassMulChannel.uChannelIndex = 1;
            ComClassUI.SaveBankD4i(new Dictionary<string, string>(), file, "Bank");
            ClassMulChannel.bIsMUlCH = false;
            Assert.Equal("04", ClassRorWINI.INIGetStringValue(file, "Bank", "Adr0x33-0F", null));
        }

        [Fact]
        public void MissingKeysGiveTheDefaultAndNullKeyOrValueDelete()
        {
            string file = TempIni();
            // Before any write the file does not exist: the default comes back and the key list is
            // empty, with no exception.
            Assert.Equal("none", ClassRorWINI.INIGetStringValue(file, "S", "K", "none"));
            Assert.Empty(ClassRorWINI.ReadKeys("S", file));

            ClassRorWINI.WritePrivateProfileString("S", "K", "中文", file);
            ClassRorWINI.WritePrivateProfileString("S", "L", "2", file);
            ClassRorWINI.WritePrivateProfileString("T", "M", "3", file);
            // Section and key match without regard to case, and non-ASCII text reads back
            // unchanged.
            Assert.Equal("中文", ClassRorWINI.INIGetStringValue(file, "s", "k", "none"));
            Assert.Equal("none", ClassRorWINI.INIGetStringValue(file, "S", "Missing", "none"));

            // A null value deletes one key; a null key then deletes the whole section, leaving
            // section T alone.
            ClassRorWINI.WritePrivateProfileString("S", "K", null, file);
            Assert.Equal(new List<string> { "L" }, ClassRorWINI.ReadKeys("S", file));
            ClassRorWINI.WritePrivateProfileString("S", null, null, file);
            Assert.Equal("none", ClassRorWINI.INIGetStringValue(file, "S", "L", "none"));
            Assert.Equal("3", ClassRorWINI.INIGetStringValue(file, "T", "M", "none"));

            // The DALRIVIK class is checked too, with the buffer call where 64 is the capacity
            // passed as size.
            var sb = new System.Text.StringBuilder(64);
            DALRIVIK.ClassRorWINI.WritePrivateProfileString("T", "M", "4", file);
            DALRIVIK.ClassRorWINI.GetPrivateProfileString("T", "M", "", sb, 64, file);
            Assert.Equal("4", sb.ToString());
        }
    }
}
