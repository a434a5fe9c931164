/*
 * Builds a six-level dimming profile for one index from the shared
 * GlobalClass.lightLevelPercentage1..6 arrays and plots it on a chart. Between consecutive levels
 * there is a hold width and a fade width, both in percent of the x axis. DarwChartPercentageTimer
 * first adjusts the six levels in place through SetPercentageDim. It then walks the widths as a
 * running sum and calls SetDraw for each of the five transitions. SetPerDim and the two Setting
 * methods only write values for the given index into the same arrays, so a chart reflects whatever
 * was last stored there.
 */
namespace DALRIVIK.ClassLib
{
    using System;
    using System.Windows.Forms;
    using System.Windows.Forms.DataVisualization.Charting;

    public static class ClassPercentageTime
    {
        /// <summary>
        /// The B fields are separate copies with the same starting values, 31.0 and 17.0, so
        /// changing one set leaves the other as it was.
        /// </summary>
        public static double EndTime = 31.0;
        public static double EndTimeB = 31.0;
        public static double StartTime = 17.0;
        public static double StartTimeB = 17.0;

        /// <summary>
        /// Both x and y are kept in percent and divided by 100f before plotting, so the chart spans
        /// 0 to 1. With SettingPercentageValue data, the transitions cover x 10-15, 25-30, 40-45,
        /// 55-60 and 70-75, and the closing point sits at x 1.0, level 0.5. The running sum is not
        /// limited here, so only the stored widths keep points left of that closing point.
        /// </summary>
        public static void DarwChartPercentageTimer(Chart chartTim, int index)
        {
            try
            {
                // Runs before any level is read because it may rewrite levels in place through
                // ref. Those rewritten values stay in GlobalClass after drawing.
                SetPercentageDim(index);
                chartTim.Series[0].Points.Clear();
                // The opening point is given only a Y value, the first level.
                chartTim.Series[0].Points.AddY((double)(GlobalClass.lightLevelPercentage1.Dim1[index] / 100f));
                int YValue = GlobalClass.lightLevelPercentage1.StopHoldPercent1[index];
                int num3 = YValue + GlobalClass.lightLevelPercentage1.StopFadPercent1[index];
                // Marks the end of the first hold at the first level; the first SetDraw call then
                // starts from this same x.
                chartTim.Series[0].Points.AddXY((double)(YValue / 100f), (double)(GlobalClass.lightLevelPercentage1.Dim1[index] / 100f));
                SetDraw(YValue, num3, GlobalClass.lightLevelPercentage1.Dim1[index], GlobalClass.lightLevelPercentage2.Dim2[index], chartTim);
                int num4 = num3 + GlobalClass.lightLevelPercentage2.StopHoldPercent2[index];
                int num5 = num4 + GlobalClass.lightLevelPercentage2.StopFadPercent2[index];
                SetDraw(num4, num5, GlobalClass.lightLevelPercentage2.Dim2[index], GlobalClass.lightLevelPercentage3.Dim3[index], chartTim);
                int num6 = num5 + GlobalClass.lightLevelPercentage3.StopHoldPercent3[index];
                int num7 = num6 + GlobalClass.lightLevelPercentage3.StopFadPercent3[index];
                SetDraw(num6, num7, GlobalClass.lightLevelPercentage3.Dim3[index], GlobalClass.lightLevelPercentage4.Dim4[index], chartTim);
                int num8 = num7 + GlobalClass.lightLevelPercentage4.StopHoldPercent4[index];
                int num9 = num8 + GlobalClass.lightLevelPercentage4.StopFadPercent4[index];
                SetDraw(num8, num9, GlobalClass.lightLevelPercentage4.Dim4[index], GlobalClass.lightLevelPercentage5.Dim5[index], chartTim);
                int num10 = num9 + GlobalClass.lightLevelPercentage5.StopHoldPercent5[index];
                int num11 = num10 + GlobalClass.lightLevelPercentage5.StopFadPercent5[index];
                SetDraw(num10, num11, GlobalClass.lightLevelPercentage5.Dim5[index], GlobalClass.lightLevelPercentage6.Dim6[index], chartTim);
                chartTim.Series[0].Points.AddXY(1.0, (double)(GlobalClass.lightLevelPercentage6.Dim6[index] / 100f));
            }
            catch (Exception exception)
            {
                // Any exception, such as an index outside the arrays or a chart without a series,
                // is shown as its full text. Points added before the exception remain on the
                // chart.
                MessageBox.Show(exception.ToString());
            }
        }

        /// <summary>
        /// Adds the points for one transition from level Dim1 at X1 to level Dim2 at X2, and in
        /// every case ends with the point (X2, Dim2).
        /// </summary>
        private static void SetDraw(int X1, int X2, int Dim1, int Dim2, Chart chartTim)
        {
            // Besides equal levels, this branch takes every pair in which neither level is 0 or 1,
            // giving a straight line from the start point to the end point added last.
            if ((Dim1 == Dim2) || ((((Dim1 != Dim2) && (Dim1 != 0)) && ((Dim1 != 1) && (Dim2 != 0))) && (Dim2 != 1)))
            {
                chartTim.Series[0].Points.AddXY((double)(X1 / 100f), (double)(Dim1 / 100f));
            }
            else if ((Dim1 < Dim2) && (Dim1 < GlobalClass.TimerMindim))
            {
                // Rising from below GlobalClass.TimerMindim. If the target lies above the minimum,
                // the curve jumps up at X1 and then ramps: Dim1 0, Dim2 80 and a TimerMindim of 10
                // give (X1, 0), (X1, 0.10), (X2, 0.80). Otherwise the level stays flat to X2 and
                // steps up there.
                if (Dim2 > GlobalClass.TimerMindim)
                {
                    chartTim.Series[0].Points.AddXY((double)(X1 / 100f), (double)(Dim1 / 100f));
                    chartTim.Series[0].Points.AddXY((double)(X1 / 100f), (double)(GlobalClass.TimerMindim / 100f));
                }
                else
                {
                    chartTim.Series[0].Points.AddXY((double)(X2 / 100f), (double)(Dim1 / 100f));
                }
            }
            else if ((Dim1 > Dim2) && (Dim2 < GlobalClass.TimerMindim))
            {
                // Falling to below the minimum. A start above it ramps down to the minimum at X2
                // and then drops at that same x: Dim1 80, Dim2 0 and TimerMindim 10 give (X1,
                // 0.80), (X2, 0.10), (X2, 0). Otherwise the level stays flat to X2 and drops
                // there.
                if (Dim1 > GlobalClass.TimerMindim)
                {
                    chartTim.Series[0].Points.AddXY((double)(X1 / 100f), (double)(Dim1 / 100f));
                    chartTim.Series[0].Points.AddXY((double)(X2 / 100f), (double)(GlobalClass.TimerMindim / 100f));
                }
                else
                {
                    chartTim.Series[0].Points.AddXY((double)(X2 / 100f), (double)(Dim1 / 100f));
                }
            }
            // When no branch matched, such as a rise from a level already at or above the minimum,
            // this is the only point added, and the line joins it straight to the previous point.
            chartTim.Series[0].Points.AddXY((double)(X2 / 100f), (double)(Dim2 / 100f));
        }

        private static void SetPercentageDim(int index)
        {
            bool isEn = false;
            // isEn is true when ISClient equals "ALL" exactly or TimerEnZero is set, and the same
            // value goes to all six SetEnDim calls.
            if ((GlobalClass.ISClient == "ALL") || GlobalClass.TimerEnZero)
            {
                isEn = true;
            }
            else
            {
                isEn = false;
            }
            // Each level is passed by ref, so SetEnDim can overwrite the element in the shared
            // array directly.
            ClassFuncation.SetEnDim(isEn, ref GlobalClass.lightLevelPercentage1.Dim1[index], false);
            ClassFuncation.SetEnDim(isEn, ref GlobalClass.lightLevelPercentage2.Dim2[index], false);
            ClassFuncation.SetEnDim(isEn, ref GlobalClass.lightLevelPercentage3.Dim3[index], false);
            ClassFuncation.SetEnDim(isEn, ref GlobalClass.lightLevelPercentage4.Dim4[index], false);
            ClassFuncation.SetEnDim(isEn, ref GlobalClass.lightLevelPercentage5.Dim5[index], false);
            ClassFuncation.SetEnDim(isEn, ref GlobalClass.lightLevelPercentage6.Dim6[index], false);
            // A pair goes to SetgradualDim only when the fade between its two levels is above
            // zero. Pairs run in order from 1-2 to 5-6, so a level changed as the second member of
            // one pair is what the next pair starts from. With SettingPercentagefaultValue data,
            // only pairs 1-2 and 2-3 qualify.
            if (GlobalClass.lightLevelPercentage1.StopFadPercent1[index] > 0)
            {
                ClassFuncation.SetgradualDim(ref GlobalClass.lightLevelPercentage1.Dim1[index], ref GlobalClass.lightLevelPercentage2.Dim2[index]);
            }
            if (GlobalClass.lightLevelPercentage2.StopFadPercent2[index] > 0)
            {
                ClassFuncation.SetgradualDim(ref GlobalClass.lightLevelPercentage2.Dim2[index], ref GlobalClass.lightLevelPercentage3.Dim3[index]);
            }
            if (GlobalClass.lightLevelPercentage3.StopFadPercent3[index] > 0)
            {
                ClassFuncation.SetgradualDim(ref GlobalClass.lightLevelPercentage3.Dim3[index], ref GlobalClass.lightLevelPercentage4.Dim4[index]);
            }
            if (GlobalClass.lightLevelPercentage4.StopFadPercent4[index] > 0)
            {
                ClassFuncation.SetgradualDim(ref GlobalClass.lightLevelPercentage4.Dim4[index], ref GlobalClass.lightLevelPercentage5.Dim5[index]);
            }
            if (GlobalClass.lightLevelPercentage5.StopFadPercent5[index] > 0)
            {
                ClassFuncation.SetgradualDim(ref GlobalClass.lightLevelPercentage5.Dim5[index], ref GlobalClass.lightLevelPercentage6.Dim6[index]);
            }
        }

        /// <summary>
        /// With IsOpen false, each level that is exactly 0 becomes GlobalClass.TimerMindim, so
        /// levels 0, 50, 0 become TimerMindim, 50, TimerMindim. Non-zero levels stay as they are,
        /// and with IsOpen true nothing changes.
        /// </summary>
        public static void SetPerDim(bool IsOpen, int index)
        {
            if ((GlobalClass.lightLevelPercentage1.Dim1[index] == 0) && !IsOpen)
            {
                GlobalClass.lightLevelPercentage1.Dim1[index] = GlobalClass.TimerMindim;
            }
            if ((GlobalClass.lightLevelPercentage2.Dim2[index] == 0) && !IsOpen)
            {
                GlobalClass.lightLevelPercentage2.Dim2[index] = GlobalClass.TimerMindim;
            }
            if ((GlobalClass.lightLevelPercentage3.Dim3[index] == 0) && !IsOpen)
            {
                GlobalClass.lightLevelPercentage3.Dim3[index] = GlobalClass.TimerMindim;
            }
            if ((GlobalClass.lightLevelPercentage4.Dim4[index] == 0) && !IsOpen)
            {
                GlobalClass.lightLevelPercentage4.Dim4[index] = GlobalClass.TimerMindim;
            }
            if ((GlobalClass.lightLevelPercentage5.Dim5[index] == 0) && !IsOpen)
            {
                GlobalClass.lightLevelPercentage5.Dim5[index] = GlobalClass.TimerMindim;
            }
            if ((GlobalClass.lightLevelPercentage6.Dim6[index] == 0) && !IsOpen)
            {
                GlobalClass.lightLevelPercentage6.Dim6[index] = GlobalClass.TimerMindim;
            }
        }

        /// <summary>
        /// As stored, 100 is held to x 35 and faded over 4 to 39. Then 50 is held to 55 and faded
        /// over 3 to 58. The four levels of 90 have zero widths, so the line stays at 0.9 from 58
        /// to the closing point. Hold and fade beyond the fifth level are not written.
        /// </summary>
        public static void SettingPercentagefaultValue(int index)
        {
            GlobalClass.lightLevelPercentage1.Dim1[index] = 100;
            GlobalClass.lightLevelPercentage1.StopHoldPercent1[index] = 0x23;
            GlobalClass.lightLevelPercentage1.StopFadPercent1[index] = 4;
            GlobalClass.lightLevelPercentage2.Dim2[index] = 50;
            GlobalClass.lightLevelPercentage2.StopHoldPercent2[index] = 0x10;
            GlobalClass.lightLevelPercentage2.StopFadPercent2[index] = 3;
            GlobalClass.lightLevelPercentage3.Dim3[index] = 90;
            GlobalClass.lightLevelPercentage3.StopHoldPercent3[index] = 0;
            GlobalClass.lightLevelPercentage3.StopFadPercent3[index] = 0;
            GlobalClass.lightLevelPercentage4.Dim4[index] = 90;
            GlobalClass.lightLevelPercentage4.StopHoldPercent4[index] = 0;
            GlobalClass.lightLevelPercentage4.StopFadPercent4[index] = 0;
            GlobalClass.lightLevelPercentage5.Dim5[index] = 90;
            GlobalClass.lightLevelPercentage5.StopHoldPercent5[index] = 0;
            GlobalClass.lightLevelPercentage5.StopFadPercent5[index] = 0;
            GlobalClass.lightLevelPercentage6.Dim6[index] = 90;
        }

        /// <summary>
        /// Levels 100, 80, 60, 40 and 20 are each held 10 and faded 5, ending at 50. The widths sum
        /// to 75, so the last level runs from x 0.75 to the closing point at 1.0.
        /// </summary>
        public static void SettingPercentageValue(int index)
        {
            GlobalClass.lightLevelPercentage1.Dim1[index] = 100;
            GlobalClass.lightLevelPercentage1.StopHoldPercent1[index] = 10;
            GlobalClass.lightLevelPercentage1.StopFadPercent1[index] = 5;
            GlobalClass.lightLevelPercentage2.Dim2[index] = 80;
            GlobalClass.lightLevelPercentage2.StopHoldPercent2[index] = 10;
            GlobalClass.lightLevelPercentage2.StopFadPercent2[index] = 5;
            GlobalClass.lightLevelPercentage3.Dim3[index] = 60;
            GlobalClass.lightLevelPercentage3.StopHoldPercent3[index] = 10;
            GlobalClass.lightLevelPercentage3.StopFadPercent3[index] = 5;
            GlobalClass.lightLevelPercentage4.Dim4[index] = 40;
            GlobalClass.lightLevelPercentage4.StopHoldPercent4[index] = 10;
            GlobalClass.lightLevelPercentage4.StopFadPercent4[index] = 5;
            GlobalClass.lightLevelPercentage5.Dim5[index] = 20;
            GlobalClass.lightLevelPercentage5.StopHoldPercent5[index] = 10;
            GlobalClass.lightLevelPercentage5.StopFadPercent5[index] = 5;
            GlobalClass.lightLevelPercentage6.Dim6[index] = 50;
        }
    }
}
