/*
 * Tests the DALRIVIK schedule dialogs and the static curve builders on a shown host form and a
 * chart with three series. The dialogs and builders share state through static GlobalClass
 * light-level arrays indexed by channel 0 or 1, through timer flags and through the
 * ClassPercentageTime start times. So each test first loads the presets it needs, and it resets
 * the flags or start times it changes in Dispose or in a finally block. Controls are reached by
 * name with Get, and handlers are run by name with Call. Setting a TrackBar's Value raises its
 * change event, which writes the globals and redraws the chart. Curves are checked as point lists:
 * X is in hours, OLE Automation dates or fractions, depending on the curve, and Y is a fraction of
 * full level.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using DALRIVIK;
using DALRIVIK.ClassLib;
using Xunit;
using static SDD_AAPN.Tests.TestEnv;

namespace SDD_AAPN.Tests
{
    /// <summary>The schedule dialogs on a host's chart, the curves, presets and level rules.</summary>
    public class DalrivikTests : IDisposable
    {
        readonly Form host = new Form();
        readonly Chart chart = new Chart();
        /// <summary>
        /// The six combo boxes start at 100, 0, 0, 12H, 10M and 01:00. The default buttons are seen
        /// rewriting them.
        /// </summary>
        readonly ComboBox[] combos = new[] { "100", "0", "0", "12H", "10M", "01:00" }.Select(t => new ComboBox { Text = t }).ToArray();

        public DalrivikTests()
        {
            // Three series are needed because the builders draw into Series[0], Series[1] and
            // Series[2].
            for (int i = 0; i < 3; i++)
            {
                chart.Series.Add(new Series());
            }
            // The host is shown so the dialog can position it. A dialog moved to (300,200) puts
            // the host at (325,195).
            host.Show();
        }

        public void Dispose()
        {
            // The timer flags are static, so they are cleared for the next test's level rules and
            // curves.
            GlobalClass.TimerEnZero = false;
            GlobalClass.IsTimerDimmingCycle = false;
            host.Dispose();
        }

        static double[] Ys(Series series)
        {
            // Y values are rounded to three places so exact comparisons such as 0.3 survive
            // floating-point error.
            return series.Points.Select(p => Math.Round(p.YValues[0], 3)).ToArray();
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void TraditionalTimeEditsItsChannelAndKeepsTheNineteenHourCap(int index)
        {
            // Both channels get defaults so the test can check that the other channel keeps its
            // default level of 50.
            ClassTradionalTime.SettingTradionalDefaultValue(0);
            ClassTradionalTime.SettingTradionalDefaultValue(1);
            using (var dialog = new TradionalTime(chart, host, false, combos, index))
            {
                dialog.Show();
                Assert.Equal("3H15M", Get<Label>(dialog, "labelHoldTim2").Text);
                dialog.Location = new System.Drawing.Point(300, 200);
                Assert.Equal(new System.Drawing.Point(325, 195), host.Location);

                // Setting 30 changes only this channel's Dim2. The label shows 30%, and the curve
                // gains a point at 0.3.
                Get<TrackBar>(dialog, "hScrollBarDim2").Value = 30;
                Assert.Equal(30, GlobalClass.lightLevel2.Dim2[index]);
                Assert.Equal(50, GlobalClass.lightLevel2.Dim2[1 - index]);
                Assert.Equal("30%", Get<Label>(dialog, "labelDim2").Text);
                Assert.Contains(0.3, Ys(chart.Series[0]));

                // The hold is stored as hour and minute strings with the fade minutes at 0, and
                // the curve still ends at 19 hours.
                Get<TrackBar>(dialog, "hScrollBarHoldTim2").Value = 72;
                Assert.Equal(new[] { "11", "15", "0" }, new[] { GlobalClass.lightLevel2.HoldtimeH2[index], GlobalClass.lightLevel2.HoldtimeM2[index], GlobalClass.lightLevel2.FadtimeM2[index] });
                Assert.Equal("11H15M", Get<Label>(dialog, "labelHoldTim2").Text);
                Assert.Equal(19.0, chart.Series[0].Points.Max(p => p.XValue));

                // The full-level button sets all six step levels to 100 and leaves the hold time
                // alone.
                Call(dialog, "toolStripButtonFulCur_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { 100, 100, 100, 100, 100, 100 }, new[] { GlobalClass.lightLevel1.Dim1[index], GlobalClass.lightLevel2.Dim2[index], GlobalClass.lightLevel3.Dim3[index], GlobalClass.lightLevel4.Dim4[index], GlobalClass.lightLevel5.Dim5[index], GlobalClass.lightLevel6.Dim6[index] });
                Assert.Equal("11H15M", Get<Label>(dialog, "labelHoldTim2").Text);

                // combos[0] is changed first so the default button can be seen putting it back to
                // 100.
                combos[0].Text = "70";
                Call(dialog, "toolStripButtonTraDefault_Click", null, EventArgs.Empty);
                Assert.Equal(50, GlobalClass.lightLevel2.Dim2[index]);
                Assert.Equal("3H15M", Get<Label>(dialog, "labelHoldTim2").Text);
                Assert.Equal(new[] { "100", "0", "0" }, combos.Take(3).Select(c => c.Text));
            }
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void AdaptMidNightEditsItsChannelCapsFadesAndRestoresDefaults(int index)
        {
            ClassCommonUnit.SettingMidDefaultValue(0);
            ClassCommonUnit.SettingMidDefaultValue(1);
            // Channel 1 takes its start from StartTimeB (18.5), while channel 0 keeps StartTime
            // (17.0).
            ClassPercentageTime.StartTimeB = 18.5;
            int callbacks = 0;
            // One counting delegate fills all three callback slots, and together they run three
            // times by the end.
            GlobalClass.SetInitTimerCallback count = delegate { callbacks++; };
            try
            {
                using (var dialog = new AdaptMidNight(chart, host, false, combos, count, count, count, index))
                {
                    dialog.Show();
                    double start = index == 0 ? 17.0 : 18.5;
                    Assert.Equal(start, dialog.MidNightStartTime);
                    Assert.Equal("16:30", Get<Label>(dialog, "labelHoldTim1").Text);

                    Get<TrackBar>(dialog, "hScrollBarDim3").Value = 30;
                    Assert.Equal(30, GlobalClass.lightLevelMidNight3.Dim3[index]);
                    Assert.Equal(50, GlobalClass.lightLevelMidNight3.Dim3[1 - index]);
                    Assert.Contains(0.3, Ys(chart.Series[0]));

                    // Fade value 60 moves the stop fade of step 1 to 17:30.
                    Get<TrackBar>(dialog, "hScrollBarFadTim1").Value = 60;
                    Assert.Equal(new[] { 17, 30 }, new[] { GlobalClass.lightLevelMidNight1.StopFadtimeH1[index], GlobalClass.lightLevelMidNight1.StopFadtimeM1[index] });

                    Call(dialog, "toolStripButtonFulCur_Click", null, EventArgs.Empty);
                    Assert.Equal(100, GlobalClass.lightLevelMidNight1.Dim1[index]);
                    Assert.Equal(100, GlobalClass.lightLevelMidNight6.Dim6[index]);

                    // After StartTime changes to 16.0, the default button moves only channel 0's
                    // start to 16.0. Channel 1 stays at 18.5.
                    ClassPercentageTime.StartTime = 16.0;
                    Call(dialog, "toolStripButtonMidDefault_Click", null, EventArgs.Empty);
                    Assert.Equal(10, GlobalClass.lightLevelMidNight1.Dim1[index]);
                    Assert.Equal(index == 0 ? 16.0 : 18.5, dialog.MidNightStartTime);
                    Assert.Equal(new[] { "100", "0", "0", "14H", "00M", "00:00" }, combos.Select(c => c.Text));
                    Assert.Equal(3, callbacks);
                }
            }
            finally
            {
                // Both start times go back to 17.0 so later tests begin from the same values.
                ClassPercentageTime.StartTime = 17.0;
                ClassPercentageTime.StartTimeB = 17.0;
            }
        }

        [Fact]
        public void TraditionalCurveFollowsTheStepsAndReturnsToTheStartForALevelOfOne()
        {
            ClassTradionalTime.SettingTradionalDefaultValue(0);
            // With the defaults, the curve holds full level until 7, fades to 0.5 by 7.75 and
            // holds until 11. It rises to 0.9 at about 11.667 and stays there until the cap at 19.
            ClassTradionalTime.ChartStepDim(chart, 6, 0);
            DataPoint[] points = chart.Series[0].Points.ToArray();
            Assert.Equal(new[] { 0.0, 7, 7, 7.75, 7.75, 11, 11 }, points.Take(7).Select(p => p.XValue));
            Assert.Equal(new[] { 1.0, 1, 1, 0.5, 0.5, 0.5, 0.5 }, Ys(chart.Series[0]).Take(7));
            Assert.Equal(0.9, points[7].YValues[0], 3);
            Assert.Equal(11.667, points[7].XValue, 3);
            Assert.Equal(19.0, points.Last().XValue);
            Assert.Equal(0.9, points.Last().YValues[0], 3);

            // With the cycle flag on, a last level of 0 is raised to 1. No point falls below 0.02,
            // and the curve ends back at full level.
            GlobalClass.IsTimerDimmingCycle = true;
            GlobalClass.lightLevel6.Dim6[0] = 0;
            ClassTradionalTime.ChartStepDim(chart, 6, 0);
            Assert.Equal(1, GlobalClass.lightLevel6.Dim6[0]);
            Assert.DoesNotContain(chart.Series[0].Points, p => p.YValues[0] < 0.02);
            Assert.Equal(1.0, chart.Series[0].Points.Last().YValues[0], 3);
        }

        [Fact]
        public void MidnightCurveRunsFromStepOneToTenInTheMorningAndRestoresTheHours()
        {
            ClassCommonUnit.SettingMidDefaultValue(0);
            // The night runs from 17 to 31 hours, which is 07:00 the next day. The profile starts
            // at 0.1 with its second point at 16:30 and ends at 34:00, which is 10:00 the next
            // morning, at 0.9. Series[2] spans 17:00 to 31:00.
            ClassCommonUnit.DarwMidNightTime(chart, 17.0, 31.0, 0);
            DataPoint[] profile = chart.Series[0].Points.ToArray();
            Assert.Equal(0.1, profile[0].YValues[0], 3);
            Assert.Equal(ClassCommonUnit.SwitchDrawChart(16, 30).ToOADate(), profile[1].XValue, 6);
            Assert.Equal(ClassCommonUnit.SwitchDrawChart(34, 0).ToOADate(), profile.Last().XValue, 6);
            Assert.Equal(0.9, profile.Last().YValues[0], 3);
            Assert.Equal(ClassCommonUnit.SwitchDrawChart(17, 0).ToOADate(), chart.Series[2].Points[0].XValue, 6);
            Assert.Equal(ClassCommonUnit.SwitchDrawChart(31, 0).ToOADate(), chart.Series[2].Points.Last().XValue, 6);

            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // In a culture with a decimal comma, 18.5 must still map to 18:30.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                ClassCommonUnit.DarwMidNightTime(chart, 18.5, 31.0, 0);
                Assert.Equal(ClassCommonUnit.SwitchDrawChart(18, 30).ToOADate(), chart.Series[2].Points[0].XValue, 6);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            // An end before the start fails while drawing the green line; the hours still come back.
            ClassCommonUnit.DarwMidNightTime(chart, 31.0, 16.0, 0);
            // The stop-hold hours are back to their defaults of 16, 0, 4, 10 and 10 after the
            // failed draw.
            Assert.Equal(new[] { 16, 0, 4, 10, 10 }, new[] { GlobalClass.lightLevelMidNight1.StopHoldtimeH1[0], GlobalClass.lightLevelMidNight2.StopHoldtimeH2[0], GlobalClass.lightLevelMidNight3.StopHoldtimeH3[0], GlobalClass.lightLevelMidNight4.StopHoldtimeH4[0], GlobalClass.lightLevelMidNight5.StopHoldtimeH5[0] });
        }

        [Fact]
        public void PercentageCurveAccumulatesHoldAndFadeShares()
        {
            // Each hold or fade share adds to X from 0 to 1. For example, the first hold runs to
            // 0.1 at full level, and the fade runs to 0.15 at 0.8.
            ClassPercentageTime.SettingPercentageValue(0);
            ClassPercentageTime.DarwChartPercentageTimer(chart, 0);
            DataPoint[] points = chart.Series[0].Points.ToArray();
            Assert.Equal(new[] { 0.0, 0.1, 0.1, 0.15, 0.25, 0.3, 0.4, 0.45, 0.55, 0.6, 0.7, 0.75, 1.0 }, points.Select(p => Math.Round(p.XValue, 3)));
            Assert.Equal(new[] { 1.0, 1.0, 1.0, 0.8, 0.8, 0.6, 0.6, 0.4, 0.4, 0.2, 0.2, 0.5, 0.5 }, Ys(chart.Series[0]));
        }

        [Fact]
        public void PresetsOfTheThreeModes()
        {
            // The presets are loaded for channel 1 only, and each one rewrites only the fields it
            // covers.
            ClassTradionalTime.SettingStepTimeValue(1);
            Assert.Equal(new[] { "3", "0" }, new[] { GlobalClass.lightLevel3.HoldtimeH3[1], GlobalClass.lightLevel3.FadtimeM3[1] });
            ClassTradionalTime.SettingTradionalTimeValue(1);
            Assert.Equal(new[] { 40, 20, 50 }, new[] { GlobalClass.lightLevel4.Dim4[1], GlobalClass.lightLevel5.Dim5[1], GlobalClass.lightLevel6.Dim6[1] });
            Assert.Equal("60", GlobalClass.lightLevel2.FadtimeM2[1]);
            ClassCommonUnit.SettingMidValue(1);
            Assert.Equal(new[] { 23, 0, 60 }, new[] { GlobalClass.lightLevelMidNight3.StopHoldtimeH3[1], GlobalClass.lightLevelMidNight3.StopFadtimeH3[1], GlobalClass.lightLevelMidNight3.Dim3[1] });
            ClassPercentageTime.SettingPercentagefaultValue(1);
            Assert.Equal(new[] { 35, 4, 16, 3 }, new[] { GlobalClass.lightLevelPercentage1.StopHoldPercent1[1], GlobalClass.lightLevelPercentage1.StopFadPercent1[1], GlobalClass.lightLevelPercentage2.StopHoldPercent2[1], GlobalClass.lightLevelPercentage2.StopFadPercent2[1] });
        }

        [Fact]
        public void MaximumCurrentWindowIsStraightOrBentByTheGrayRedChoice()
        {
            try
            {
                // With IsGrayorRed false, the window in Series[2] is straight: 100 from 0.5 to
                // 0.7, 40 from 0.7 to 1.0, then 50. Series[1] starts at (0.8, 75) with a
                // two-decimal coordinate label.
                ClassMaxCurDraw.IsGrayorRed = false;
                ClassMaxCurDraw.Chart3Power_Limited(chart, 1, 100, 0.8, 60, 50, 40, 70, 90, 50, 100, 100);
                Assert.Equal(new[] { 0.5, 0.7, 0.7, 1.0, 1.0 }, chart.Series[2].Points.Select(p => Math.Round(p.XValue, 3)));
                Assert.Equal(new[] { 100.0, 100, 40, 40, 50 }, Ys(chart.Series[2]));
                Assert.Equal(new[] { 0.8, 0.72 }, chart.Series[1].Points.Take(2).Select(p => Math.Round(p.XValue, 3)));
                Assert.Equal(75.0, chart.Series[1].Points[0].YValues[0], 3);
                Assert.Equal("(#VALX{#0.00} , #VALY{#0.00})", chart.Series[1].Points[0].Label);

                // With IsGrayorRed true, the window bends. Its third point is about 71.429, the
                // next eight points fall by 4 from 71 to 43, and from X 1.25 it ends with 40, 40
                // and 50.
                ClassMaxCurDraw.IsGrayorRed = true;
                ClassMaxCurDraw.Chart3Power_Limited(chart, 1, 100, 0.8, 60, 50, 40, 70, 90, 50, 100, 100);
                DataPoint[] window = chart.Series[2].Points.ToArray();
                Assert.Equal(71.429, window[2].YValues[0], 3);
                Assert.Equal(new[] { 71.0, 67, 63, 59, 55, 51, 47, 43 }, window.Skip(3).Take(8).Select(p => p.YValues[0]));
                Assert.Equal(1.25, window[11].XValue, 3);
                Assert.Equal(new[] { 40.0, 40, 50 }, window.Skip(11).Select(p => p.YValues[0]));
            }
            finally
            {
                // The static choice is reset so other tests draw the straight window.
                ClassMaxCurDraw.IsGrayorRed = false;
            }
        }

        [Fact]
        public void LevelRulesRaiseLowLevelsAndSeparateAFadeFromTheMinimum()
        {
            int dim = 5;
            // A level of 5 is raised to 10, but 0 stays 0 when the first and last arguments are
            // true. With the cycle flag on, 1 stays 1 and 0 becomes 1 when those arguments are
            // false. A level of 50 is never changed.
            ClassFuncation.SetEnDim(false, ref dim, false);
            Assert.Equal(10, dim);
            dim = 0;
            ClassFuncation.SetEnDim(true, ref dim, true);
            Assert.Equal(0, dim);
            dim = 5;
            ClassFuncation.SetEnDim(true, ref dim, true);
            Assert.Equal(10, dim);
            dim = 1;
            GlobalClass.IsTimerDimmingCycle = true;
            ClassFuncation.SetEnDim(true, ref dim, true);
            Assert.Equal(1, dim);
            dim = 0;
            ClassFuncation.SetEnDim(false, ref dim, false);
            Assert.Equal(1, dim);
            dim = 50;
            ClassFuncation.SetEnDim(false, ref dim, false);
            Assert.Equal(50, dim);

            int first = 0, second = 10;
            // When one level is 0 and the other is 10, the 10 becomes 11 on either side. Two
            // nonzero levels such as 10 and 20 are left as they are.
            ClassFuncation.SetgradualDim(ref first, ref second);
            Assert.Equal(new[] { 0, 11 }, new[] { first, second });
            first = 10; second = 0;
            ClassFuncation.SetgradualDim(ref first, ref second);
            Assert.Equal(new[] { 11, 0 }, new[] { first, second });
            first = 10; second = 20;
            ClassFuncation.SetgradualDim(ref first, ref second);
            Assert.Equal(new[] { 10, 20 }, new[] { first, second });
            // The hex digit a becomes its four bits 1010, and input 0x gives an empty string.
            Assert.Equal("1010", ClassFuncation.ConverBin("a"));
            Assert.Equal("", ClassFuncation.ConverBin("0x"));
        }
    }
}
