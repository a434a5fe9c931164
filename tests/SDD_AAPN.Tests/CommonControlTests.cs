/*
 * Each test calls static helpers of the common control library with fixed inputs and compares the
 * results with expected values, often changing static state of ComClassUI, ClassMulChannel or
 * CommonClass on the way. xUnit builds a new instance for each test, so Init runs before every
 * test and Dispose sets the changed statics back afterwards; xUnit runs the tests of one class one
 * after another, so they never see each other's state mid-test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using CommonControl;
using CSharpWin;
using Xunit;
using static SDD_AAPN.Tests.TestEnv;

namespace SDD_AAPN.Tests
{
    /// <summary>The library jobs of 001_CommonControl, on the database beside the tests.</summary>
    public class CommonControlTests : IDisposable
    {
        public CommonControlTests()
        {
            Init();
        }

        public void Dispose()
        {
            // The OTP tests change these values; they go back to the values the other tests here
            // start from.
            ComClassUI.ExpOtpflag = 0;
            ComClassUI.IntDefaultTrig = 3188;
            ComClassUI.ExpRevTempValue = 80;
            ComClassUI.ExpTrigTempValue = 90;
            ComClassUI.ExpShutRevTempValue = 100;
            ComClassUI.ExpShutTrigTempValue = 110;
            ClassMulChannel.bIsMUlCH = false;
            ClassMulChannel.bIsSupDMXFace = false;
            // The group test adds MinDimValue before SetChLocation, and the version test fills
            // DllFileCheck; clearing keeps both from reaching later tests.
            DALRIVIK.ClassLib.ClassControl.lstFunctions.Clear();
            CommonClass.DllFileCheck.Clear();
        }

        static TrackBarOTPx Track(int value)
        {
            // The initializer sets Maximum before Value; with TrackBar's default Maximum of 10, a
            // Value such as 1662 would throw.
            return new TrackBarOTPx { Maximum = 100000, Value = value };
        }

        [Fact]
        public void ResistanceTemperatureAndAdCodesConvertBothWaysOnBothTables()
        {
            string res = "";
            int ad = 0;
            // Conversions go through table entries, so a round trip is not exact: 3188 reads as
            // 120, and 120 converts back to 3192, which res shows as 3.192. The last argument
            // picks table 0 or 1.
            Assert.Equal("120", ComClassUI.RtoTemp(3188, ref res, ref ad, 0));
            Assert.Equal(new object[] { "3.192", 62 }, new object[] { res, ad });
            Assert.Equal("90", ComClassUI.QueryRToTemp(1280, false, 1));
            Assert.Equal(3192, ComClassUI.QueryOuValue(120, 0));
            Assert.Equal(3188, ComClassUI.QueryOuValue(200, 0));
            Assert.Equal(531, ComClassUI.QueryOuValue(200, 1));
            // ExpOtpflag 1 changes the conversion from here on: 90 on table 1 gives 1272,
            // ExpExtCal turns 1272 into the code 8F, and ExtADTem below reads 8F back as 90.
            ComClassUI.ExpOtpflag = 1;
            Assert.Equal(1272, ComClassUI.QueryOuValue(90, 1));
            Assert.Equal("8F", ComClassUI.ExpExtCal(1272));

            string ohms = "";
            // ExtADTem takes a two-digit hex code, returns the temperature and writes the matching
            // value to the ref string: 3E gives 120 and 3192, and one code lower, 3D, gives one
            // degree more, 121 and 3106.
            Assert.Equal("120", ComClassUI.ExtADTem("3E", ref ohms, false, 0));
            Assert.Equal("3192", ohms);
            Assert.Equal("121", ComClassUI.ExtADTem("3D", ref ohms, false, 0));
            Assert.Equal("3106", ohms);
            Assert.Equal("90", ComClassUI.ExtADTem("8F", ref ohms, false, 1));
            Assert.Equal("527", ComClassUI.ExtADRec("58"));
            Assert.Equal("529", ComClassUI.ExtADRec("00"));

            // Expected: text with spaces and a K suffix is accepted, plain numbers are rounded
            // (2199.6 gives 2200), and text that is not a number gives 0 instead of an exception.
            Assert.Equal(120, ComClassUI.IntOTPConvertTemp("3.19 K", true, 0, false));
            Assert.Equal(2200, ComClassUI.IntOTPConvertTemp("2199.6", false, 0, false));
            Assert.Equal(0, ComClassUI.IntOTPConvertTemp("abc", true, 0, false));
            // Values of 1000 and up are shortened with K (3188 gives 3.19K, 150600 gives 151K);
            // 531 stays as it is.
            Assert.Equal(new[] { "3.19K", "151K", "531" }, new[] { ComClassUI.OTPCovertkOhm(3188), ComClassUI.OTPCovertkOhm(150600), ComClassUI.OTPCovertkOhm(531) });
            Assert.Equal("1.5K", ComClassUI.OlmConvert("1500"));
        }

        [Fact]
        public void OtpDefaultsComeFromTheSeriesAndChecksMarkOrCorrectSettings()
        {
            TrackBarOTPx derated = Track(0), rec = Track(0), trig = Track(0), shutRec = Track(0), shutTrig = Track(0);
            // The series picks the defaults: SDD-060W on table 0 gives 70, 1662 and 1272; SDD-100W
            // on table 1 gives 40, 3669 and 2787 and also sets IntDefaultTrig to 2787; an unknown
            // series is expected to give 40, which is also what the call before left.
            ComClassUI.InitEXPOTPParameter("SDD-060W Series", 0, ref derated, ref rec, ref trig, ref shutRec, ref shutTrig);
            Assert.Equal(new[] { 70, 1662, 1272 }, new[] { derated.Value, rec.Value, trig.Value });
            ComClassUI.InitEXPOTPParameter("SDD-100W Series", 1, ref derated, ref rec, ref trig, ref shutRec, ref shutTrig);
            Assert.Equal(new[] { 40, 3669, 2787, 2787 }, new[] { derated.Value, rec.Value, trig.Value, ComClassUI.IntDefaultTrig });
            ComClassUI.InitEXPOTPParameter("No such series", 0, ref derated, ref rec, ref trig, ref shutRec, ref shutTrig);
            Assert.Equal(40, derated.Value);

            // With ExpOtpflag 1, copying the bars stores their temperatures: 1662 gives 80 and
            // 1272 gives 90.
            ComClassUI.ExpOtpflag = 1;
            ComClassUI.TrackExpExtCopyValue(Track(1662), Track(1272));
            Assert.Equal(new[] { 80, 90 }, new[] { ComClassUI.ExpRevTempValue, ComClassUI.ExpTrigTempValue });
            var text = new TextBox { Text = "1700" };
            ComClassUI.CompareTextRecValue(ref text, ref rec);
            Assert.Equal(Color.Black, text.ForeColor);
            Assert.Equal(1700, rec.Value);

            // Once the recovery temperature is 85, 1451 is rejected in the recovery box: the text
            // turns red and the bar keeps 1700, and CompareExpExtTmpValue then sets the bar back
            // to 1662, the value for 80.
            ComClassUI.TextExpExtCopyValue(new TextBox { Text = "1451" }, new TextBox { Text = "1272" }, 1);
            Assert.Equal(85, ComClassUI.ExpRevTempValue);
            text.Text = "1451";
            ComClassUI.CompareTextRecValue(ref text, ref rec);
            Assert.Equal(Color.Red, text.ForeColor);
            Assert.Equal(1700, rec.Value);
            ComClassUI.CompareExpExtTmpValue(ref rec, ref trig, 0, 1);
            Assert.Equal(1662, rec.Value);

            // With the shutdown recovery at 92 and the recovery at 80, the trigger bar is expected
            // to move to the value for 87, which the test works out through QueryOuValue rather
            // than writing a number.
            ComClassUI.ExpShutRevTempValue = 92;
            ComClassUI.ExpRevTempValue = 80;
            ComClassUI.CompareTmpValue(ref rec, ref trig, ref shutRec, ref shutTrig, 1, 1);
            Assert.Equal(ComClassUI.QueryOuValue(87, 1), trig.Value);
            text.Text = "1300";
            ComClassUI.CompareTextTrigValue(ref text, ref trig);
            Assert.Equal(Color.Red, text.ForeColor);
        }

        [Fact]
        public void OtpCurveHasItsDeratingStepOrGoesStraightToShutdown()
        {
            var chart = new Chart();
            // ExpOTPPoint fills series up to index 6, so seven are added; points prints series s
            // as X:Y pairs.
            for (int i = 0; i < 7; i++)
            {
                chart.Series.Add(new Series());
            }
            Func<int, string> points = s => string.Join(" ", chart.Series[s].Points.Select(p => p.XValue + ":" + p.YValues[0]));
            // With 70, the curve holds full output up to 80, drops to 0.7 at 90, holds 0.7 to 100,
            // and series 6 is 0 from 110.
            ComClassUI.ExpOTPPoint(ref chart, Track(70), true);
            Assert.Equal("30:1 45:1 80:1", points(0));
            // Y values stored from the float 0.7 print as 0.699999988079071 when read as double,
            // so the text is mapped to 0.7 before comparing.
            Assert.Equal("80:1 90:1 90:0.92 90:0.7", points(1).Replace("0.699999988079071", "0.7"));
            Assert.Equal("90:0.7 92.5:0.7 100:0.7", points(2).Replace("0.699999988079071", "0.7"));
            Assert.Equal("110:0 128:0 130:0", points(6));

            // At 100 the step to 0.7 goes: output stays at 1 up to 110 and drops there, and series
            // 4 is expected to be empty.
            ComClassUI.ExpOTPPoint(ref chart, Track(100), true);
            Assert.Equal("30:1 45:1 100:1", points(0));
            Assert.Equal("100:1 110:1 110:0.75 110:0", points(1));
            Assert.Equal("", points(4));
        }

        [Fact]
        public void LimitHelpersCapTextAndSpinners()
        {
            var text = new TextBox { Text = "500" };
            ComClassUI.LimitUISet(ref text, 300, false);
            Assert.Equal("500", text.Text);
            ComClassUI.LimitUISet(ref text, 300, true);
            Assert.Equal("300", text.Text);

            var number = new NumericUpDown { Maximum = 1000 };
            bool entering = true;
            text.Text = "600";
            // LimitLumInfo is expected to cap text and spinner at 500 and to clear the entering
            // flag passed by ref.
            ComClassUI.LimitLumInfo(ref text, ref number, ref entering, 500, true);
            Assert.Equal(new object[] { "500", 500m, false }, new object[] { text.Text, number.Value, entering });

            // 50 is marked red yet still goes into the spinner, and 900 is capped at 480 in both;
            // 480 is not passed in, so the bound comes from inside LimitMaxMinNumer.
            text.Text = "50";
            ComClassUI.LimitMaxMinNumer(ref text, ref number, ref entering, true);
            Assert.Equal(Color.Red, text.ForeColor);
            Assert.Equal(50m, number.Value);
            text.Text = "900";
            ComClassUI.LimitMaxMinNumer(ref text, ref number, ref entering, true);
            Assert.Equal(new object[] { "480", 480m }, new object[] { text.Text, number.Value });

            // LitMinMax raises a spinner of 80 to 90 and, when the spinner holds 130, copies it
            // into the text.
            number.Value = 80;
            ComClassUI.LitMinMax(ref text, ref number, false, true);
            Assert.Equal(90m, number.Value);
            text.Text = "120";
            number.Value = 130;
            ComClassUI.LitMinMax(ref text, ref number, false, true);
            Assert.Equal("130", text.Text);

            text.Text = "700";
            ComClassUI.LimitInfoNumer(ref text, ref number, ref entering, 600, true);
            Assert.Equal(new object[] { "600", 600m }, new object[] { text.Text, number.Value });
            // An empty text leaves the spinner at 600, while text that is not a number makes
            // LimitLumInfo throw FormatException.
            text.Text = "";
            ComClassUI.LimitInfoNumer(ref text, ref number, ref entering, 600, true);
            Assert.Equal(600m, number.Value);
            text.Text = "x";
            Assert.Throws<FormatException>(() => ComClassUI.LimitLumInfo(ref text, ref number, ref entering, 500, true));

            ComClassUI.SetLumInfoEn(ref text, ref number, false);
            Assert.False(text.Enabled || number.Enabled);
        }

        [Fact]
        public void ToolStripLayoutFollowsTheMode()
        {
            var strip = new ToolStrip();
            var read = new ToolStripButton();
            var write = new ToolStripButton();
            // One row per mode 0 to 3 with strip size, button texts and write tooltip; modes 2 and
            // 3 make the strip taller and put Cancel on the read or the write button.
            var expected = new[]
            {
                new object[] { new Size(283, 38), "Read", "Write", "Write to Driver" },
                new object[] { new Size(320, 38), "Auto Read", "Auto Write", "NFC Auto Write to Driver" },
                new object[] { new Size(340, 41), "Cancel Auto Read", "Auto Write", "NFC Auto Write to Driver" },
                new object[] { new Size(340, 41), "Auto Read", "Cancel Auto Write", "Cancel NFC Auto Write to Driver" },
            };
            for (byte mode = 0; mode < 4; mode++)
            {
                ComClassUI.AdjustLocation(ref strip, ref read, ref write, mode);
                Assert.Equal(expected[mode], new object[] { strip.Size, read.Text, write.Text, write.ToolTipText });
            }
        }

        [Fact]
        public void EnableBitsAndCheckBoxHelpers()
        {
            // OfflineWriteEn builds a four-digit hex mask from function names: AC and UV alone
            // give 4001, the eleven names give E0FF.
            Assert.Equal("4001", ComClassUI.OfflineWriteEn(new List<string> { "AC", "UV" }));
            Assert.Equal("E0FF", ComClassUI.OfflineWriteEn(new List<string> { "OlcCurve", "Timer", "ExtTP", "INTTP", "DimMode", "MaxCurrent", "EOL", "AC", "DALI2Bus", "UV", "MinDimValue" }));
            // True when the mask bit is set in the value: 0x05 & 0x04 is 4, 0x01 & 0x04 is 0.
            Assert.True(ComClassUI.JudgeReadEn(0x05, 0x04));
            Assert.False(ComClassUI.JudgeReadEn(0x01, 0x04));

            var box = new CheckBox();
            // The box is checked for "1" and still checked after "2"; GetOptEn gives "1" for a
            // checked box and "0" for an unchecked RadioButton.
            ComClassUI.SetOptEn("1", ref box);
            Assert.True(box.Checked);
            ComClassUI.SetOptEn("2", ref box);
            Assert.True(box.Checked);
            Assert.Equal("1", ComClassUI.GetOptEn(box));
            Assert.Equal("0", ComClassUI.GetOptEn(new RadioButton()));
            ComClassUI.SetCheckSat("0", ref box);
            Assert.False(box.Checked);
            Assert.Equal(new[] { "0", "1" }, new[] { ComClassUI.RtnCheckSat(false), ComClassUI.GetEnCfg(true) });
            var text = new TextBox { Text = "5" };
            // An empty string leaves the text box as it was.
            ComClassUI.SetOptTxt("", ref text);
            Assert.Equal("5", text.Text);
        }

        [Fact]
        public void ShortAddressListAndMinimumDimmingSequence()
        {
            var list = new ComboBox();
            // Each item is expected to become "Short Addr" with the number after its last space,
            // and the selected index to stay, so "Group Addr 5" is shown as "Short Addr 5".
            list.Items.AddRange(new object[] { "Addr 3", "Group Addr 5", "A B C 7" });
            list.SelectedIndex = 1;
            ComClassUI.SetAddList(ref list);
            Assert.Equal(new[] { "Short Addr 3", "Short Addr 5", "Short Addr 7" }, list.Items.Cast<string>());
            Assert.Equal("Short Addr 5", list.Text);
            Assert.Equal("12", ComClassUI.SetAddTxtUI("Short Addr 12"));

            byte adr = 0;
            var sequence = new List<string>();
            for (int i = 0; i < 3; i++)
            {
                sequence.Add(ComClassUI.GetMinValue(ref adr, 10, "20", i, 3) + "@" + adr.ToString("X2"));
            }
            Assert.Equal(new[] { "AA@2B", "1A@41", "20@C7" }, sequence);
            Assert.Equal("0D", ComClassUI.GetMinValue(ref adr, 5, "20", 1, 3));
            // In multichannel mode, one step with "20" gives 20 back and sets adr to 0x20; the
            // flag is cleared by Dispose.
            ClassMulChannel.bIsMUlCH = true;
            Assert.Equal("20", ComClassUI.GetMinValue(ref adr, 10, "20", 0, 1));
            Assert.Equal(0x20, adr);
            Assert.Equal(41, ComClassUI.GetMinDimValue("No such function"));
            Assert.Equal(26, ComClassUI.GetMinDimValue("MinDimValue"));
        }

        [Fact]
        public void NfcModelCodeNamesTheSeriesAndModel()
        {
            // The five-byte code gives "series;model"; the model part is empty when only the
            // series matches, and the whole result is empty for an unknown code or text that is
            // not hex.
            Assert.Equal("SDD-060W Series;SDD-060W150", ComClassUI.GetModelValue("00083C0096"));
            Assert.Equal("SDD-100W Series;SDD-100W210", ComClassUI.GetModelValue("FF106400D2"));
            Assert.Equal("SDD-060W Series;", ComClassUI.GetModelValue("00083C0001"));
            Assert.Equal("", ComClassUI.GetModelValue("0018280064"));
            Assert.Equal("", ComClassUI.GetModelValue("zz"));
        }

        [Fact]
        public void VersionChecksCompareFilesAndTheDatabase()
        {
            Assert.True(ComClassUI.CompareFilerVerAndSoftVer("1.2.3.4", "1.2.3.5"));
            Assert.True(ComClassUI.CompareFilerVerAndSoftVer("1.2.3.4", "1.2.4.0"));
            Assert.False(ComClassUI.CompareFilerVerAndSoftVer("1.3.0.0", "1.2.9.9"));
            Assert.False(ComClassUI.CompareFilerVerAndSoftVer("2.0.0.0", "1.9.9.9"));

            // The configuration database beside the tests is expected at version 3: 3 passes and 4
            // fails.
            CommonClass.DllFileCheck["DALRIVIKConfig.DB"] = "3";
            Assert.True(ComClassUI.CheckDllVer());
            CommonClass.DllFileCheck["DALRIVIKConfig.DB"] = "4";
            Assert.False(ComClassUI.CheckDllVer());
            string config = CommonDB.CommonParameters.dbTypePath;
            try
            {
                // Checking against the log database fails; finally restores the path so later
                // tests keep the configuration database.
                CommonDB.CommonParameters.dbTypePath = CommonDB.CommonParameters.dbLogTypePath;
                Assert.False(ComClassUI.CheckDllVer());
            }
            finally
            {
                CommonDB.CommonParameters.dbTypePath = config;
            }
            CommonClass.DllFileCheck.Clear();

            // The check reads files beside the program, which under the test host is the host's folder.
            string file = Path.Combine(Dir, "System.Data.SQLite.dll");
            // The key is the library's path relative to the program folder; the trailing slash
            // makes the folder itself the base rather than its parent, and unescaping undoes the
            // %20 and similar escapes MakeRelativeUri adds.
            string beside = Uri.UnescapeDataString(new Uri(Application.StartupPath + "/").MakeRelativeUri(new Uri(file)).ToString());
            CommonClass.DllFileCheck[beside] = FileVersionInfo.GetVersionInfo(file).FileVersion;
            Assert.True(ComClassUI.CheckDllVer());
            CommonClass.DllFileCheck[beside] = "0.0.0.1";
            Assert.False(ComClassUI.CheckDllVer());
        }

        [Fact]
        public void GroupsLifeTimeChannelsAndConversions()
        {
            // With bJoinFlag set, the two 1s at positions 14 and 15 come out as C0 in the second
            // byte, and a 1 at position i gives code 0x60 + i (0, 7, 15 give 60, 67, 6F); cleared,
            // the bytes are 00 00 and the codes 70 to 7F whatever the string.
            ClassGroup.bJoinFlag = true;
            Assert.Equal(new[] { "00", "C0" }, ClassGroup.WriteGrpEEP("0000000000000011"));
            Assert.Equal(new[] { "60", "67", "6F" }, ClassGroup.WriteGrpPara("1000000100000001"));
            ClassGroup.bJoinFlag = false;
            Assert.Equal(new[] { "00", "00" }, ClassGroup.WriteGrpEEP("0000000000000011"));
            Assert.Equal(Enumerable.Range(0x70, 16).Select(i => i.ToString("X2")), ClassGroup.WriteGrpPara("1"));
            ClassGroup.bJoinFlag = true;
            Assert.ThrowsAny<Exception>(() => ClassGroup.WriteGrpEEP(""));

            string hours = "", minutes = "";
            ComClassUI.GetTimeHourAndMiu("1D4C", ref hours, ref minutes);
            Assert.Equal(new[] { "2", "5" }, new[] { hours, minutes });

            // GetSeriesMUCH gives 2 for SDD-100W and sets both ClassMulChannel flags, and 1 for
            // other series, clearing them.
            Assert.Equal(2, ClassMulChannel.GetSeriesMUCH("SDD-100W Series"));
            Assert.True(ClassMulChannel.bIsMUlCH && ClassMulChannel.bIsSupDMXFace);
            Assert.Equal(1, ClassMulChannel.GetSeriesMUCH("SDD-060W Series"));
            Assert.False(ClassMulChannel.bIsMUlCH || ClassMulChannel.bIsSupDMXFace);
            Assert.Equal(1, ClassMulChannel.GetSeriesMUCH("No such series"));
            GroupBox minimum = new GroupBox(), channel = new GroupBox();
            DALRIVIK.ClassLib.ClassControl.lstFunctions.Add("MinDimValue");
            // With true, both boxes are placed, the second 65 pixels below at 127; with false, the
            // channel box takes the first place at 62.
            ClassMulChannel.SetChLocation(true, ref minimum, ref channel);
            Assert.Equal(new[] { new Point(222, 62), new Point(222, 127) }, new[] { minimum.Location, channel.Location });
            ClassMulChannel.SetChLocation(false, ref minimum, ref channel);
            Assert.Equal(new Point(222, 62), channel.Location);

            // The bool chooses the form: ConvertReadData("1F", true) gives 31, its decimal value,
            // while false gives the hex text upper-cased.
            Assert.Equal(new[] { "FF", "0A", "31", "1F", "255", "0A" }, new[] { CovertClass.ConvertHexValue("255", true), CovertClass.ConvertHexValue("a", false), CovertClass.ConvertReadData("1F", true), CovertClass.ConvertReadData("1f", false), CovertClass.ConvertDecData("FF", false), CovertClass.GetCFGData("10", false) });
            // ConverBin gives the four bits of one hex digit and an empty string for "10";
            // GetAscllStr gives the lower-case hex of each character, 41 for A and 0a for the
            // newline.
            Assert.Equal(new[] { "1111", "", "410a" }, new[] { ClassFuncation.ConverBin("f"), ClassFuncation.ConverBin("10"), ClassFuncation.GetAscllStr("A\n") });
            Assert.True(ClassFuncation.IsDigitsOnly("0123"));
            Assert.False(ClassFuncation.IsDigitsOnly("-1"));
            Assert.Equal("AB", ClassFuncation.GetString(new List<byte>(ClassFuncation.GetStringBytes("AB"))));
        }

        [Fact]
        public void OwnerDrawnTabControlDrawsEveryTab()
        {
            using (var form = new Form())
            {
                var tabs = new TabcontrolTF { Size = new Size(300, 200) };
                tabs.TabPages.Add(new TabPage("First"));
                tabs.TabPages.Add(new TabPage("Second"));
                var drawn = new HashSet<int>();
                tabs.DrawItem += (sender, e) => drawn.Add(e.Index);
                form.Controls.Add(tabs);
                form.Show();
                // DrawItem fires only when the control paints, which needs the message loop, so
                // the test waits until both tab indexes have been drawn.
                PumpUntil(() => drawn.Count == 2);
                Assert.Equal(TabDrawMode.OwnerDrawFixed, tabs.DrawMode);
                Assert.Equal(TabAlignment.Left, tabs.Alignment);

                Rectangle tab = tabs.GetTabRect(1);
                using (var bitmap = new Bitmap(tab.Right, tab.Bottom))
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                    // The private handler draws the second tab onto a white bitmap; a pixel with
                    // red below 128 shows that something dark, such as the tab text, was drawn.
                    Call(tabs, "tabLeft_DrawItem", tabs, new DrawItemEventArgs(graphics, tabs.Font, tab, 1, DrawItemState.None));
                    Assert.Contains(Enumerable.Range(tab.Left, tab.Width).SelectMany(x => Enumerable.Range(tab.Top, tab.Height).Select(y => bitmap.GetPixel(x, y))), c => c.R < 128);
                }
            }
        }
    }
}
