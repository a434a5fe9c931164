/*
 * Builds and presets a traditional timer's dimming schedule, which is kept in GlobalClass's six
 * lightLevel objects with one array slot per index. ChartStepDim first runs SetTradDimCurve, which
 * passes each stored Dim value by reference to ClassFuncation helpers so they can rewrite it. It
 * then turns hold and fade times into cumulative hour positions and draws the levels on the
 * chart's first series, bending the line around the minimum level GlobalClass.TimerMindim.
 * SetTradDim raises zero levels to that minimum, and the three Setting methods fill one index with
 * fixed presets. All of this state lives in GlobalClass, so whatever one method writes is what the
 * others read.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace DALRIVIK.ClassLib
{
    public static class ClassTradionalTime
    {
        /// <summary>
        /// Plots StepNo levels for the given index as a line of (hour, fraction) points on
        /// chartTim.Series[0], which holds the whole curve.
        /// </summary>
        public static void ChartStepDim(Chart chartTim, int StepNo, int index)
        {

            // A non-numeric time string makes Convert throw, and an out-of-range StepNo overruns
            // the arrays; both end in the catch, which shows the exception text.
            try
            {
                // Must run before the Dim values are read below, because it can change them in
                // GlobalClass.
                SetTradDimCurve(index);
                // Puts the minimum level on the same 0–1 scale as YValues; for example, a
                // TimerMindim of 10 gives 0.1.
                float Dimval = (float)GlobalClass.TimerMindim / 100;

                // clear the old point
                chartTim.Series[0].Points.Clear();
                // Series 1 and 2 are emptied but receive no new points in this method.
                chartTim.Series[1].Points.Clear();
                chartTim.Series[2].Points.Clear();

                // xaxis Values
                double XHoldtimeEnd = (Convert.ToInt16(GlobalClass.lightLevel1.HoldtimeH1[index])) + ((Convert.ToDouble(GlobalClass.lightLevel1.HoldtimeM1[index])) / 60);
                // Each fade adds only its minutes, divided by 60, to the running hour total, while
                // each hold adds whole hours plus minutes / 60.
                double XFadtimeEnd = XHoldtimeEnd + (Convert.ToDouble(GlobalClass.lightLevel1.FadtimeM1[index])) / 60;
                double XHoldtime1End = XFadtimeEnd + (Convert.ToInt16(GlobalClass.lightLevel2.HoldtimeH2[index])) + ((Convert.ToDouble(GlobalClass.lightLevel2.HoldtimeM2[index])) / 60);
                double XFadtime2End = XHoldtime1End + (Convert.ToDouble(GlobalClass.lightLevel2.FadtimeM2[index]) / 60);
                double XHoldtime2End = XFadtime2End + (Convert.ToInt16(GlobalClass.lightLevel3.HoldtimeH3[index]) + ((Convert.ToDouble(GlobalClass.lightLevel3.HoldtimeM3[index])) / 60));
                double XFadtime3End = XHoldtime2End + (Convert.ToDouble(GlobalClass.lightLevel3.FadtimeM3[index]) / 60);
                double XHoldtime3End = XFadtime3End + (Convert.ToInt16(GlobalClass.lightLevel4.HoldtimeH4[index]) + ((Convert.ToDouble(GlobalClass.lightLevel4.HoldtimeM4[index])) / 60));
                double XFadtime4End = XHoldtime3End + (Convert.ToDouble(GlobalClass.lightLevel4.FadtimeM4[index]) / 60);
                double XHoldtime4End = XFadtime4End + (Convert.ToInt16(GlobalClass.lightLevel5.HoldtimeH5[index]) + ((Convert.ToDouble(GlobalClass.lightLevel5.HoldtimeM5[index])) / 60));
                double XFadtime5End = XHoldtime4End + (Convert.ToDouble(GlobalClass.lightLevel5.FadtimeM5[index]) / 60);
                
                // With the SettingTradionalTimeValue preset (2 h holds, 60 min fades) this gives
                // 2, 3, 5, 6, 8, 9, 11, 12, 14, 15, and then the fixed end at hour 19. Even
                // entries end a hold and odd entries end a fade.
                double[] XValues = new double[] { XHoldtimeEnd, XFadtimeEnd, XHoldtime1End, XFadtime2End, XHoldtime2End, XFadtime3End, XHoldtime3End
                                                , XFadtime4End, XHoldtime4End, XFadtime5End,19 };
                // Yaxis Values

                double[] YValues ={GlobalClass.lightLevel1.Dim1[index]/100f, GlobalClass.lightLevel2.Dim2[index]/100f, GlobalClass.lightLevel2.Dim2[index]/100f
                                   , GlobalClass.lightLevel3.Dim3[index]/100f, GlobalClass.lightLevel3.Dim3[index]/100f, GlobalClass.lightLevel4.Dim4[index]/100f
                                   , GlobalClass.lightLevel4.Dim4[index]/100f , GlobalClass.lightLevel5.Dim5[index]/100f, GlobalClass.lightLevel5.Dim5[index]/100f
                                   , GlobalClass.lightLevel6.Dim6[index]/100f,GlobalClass.lightLevel6.Dim6[index]/100f};


                // Each step after the first adds one fade segment and one hold segment. StepNo 6
                // gives 10 segments reaching index 10, the last entry. StepNo 1 gives 0, so only
                // the opening point is drawn, and StepNo 7 or more reads past the 11 entries.
                int count = (StepNo - 1) * 2;
                // Opening point, given only a Y value at level 1.
                chartTim.Series[0].Points.AddY((double)(GlobalClass.lightLevel1.Dim1[index] / 100f));
                for (int i = 0; i < count; i++)
                {
                    // The first segment also gets its own start point at the end of hold 1.
                    if (i == 0)
                    {
                        chartTim.Series[0].Points.AddXY(XValues[i], YValues[i]);
                    }
                    // When both ends of this segment sit at the same level, or both differ from
                    // each other and neither is 0 or 0.01, the segment needs no clamping, so only
                    // its start point is added. A level of 0.01 comes from a Dim of 1 as the float
                    // 1/100f, so it is compared with 0.01f.
                    if (YValues[i] == YValues[i + 1] || ((YValues[i] != YValues[i + 1]) && (YValues[i] != 0 && YValues[i] != 0.01f
                                                                                            && YValues[i + 1] != 0 && YValues[i + 1] != 0.01f)))
                    {
                        //skip last 0 value
                        if (!(YValues[i] == 0.01f || YValues[i + 1] == 0.01f))
                        {
                            chartTim.Series[0].Points.AddXY(XValues[i], YValues[i]);
                        }

                    }
                    else
                        if (YValues[i] < YValues[i + 1] && YValues[i] < Dimval)
                        {
                            //TMR-RD-14-006
                            if (YValues[i + 1] > Dimval)
                            {
                                // A rise from below the minimum to above it jumps straight up at
                                // the segment start to Dimval, and the closing point then ramps on
                                // to the next level. A rise that stays at or below the minimum
                                // holds the old level to the segment end, so the closing point
                                // makes a vertical step there.
                                chartTim.Series[0].Points.AddXY(XValues[i], YValues[i]);
                                chartTim.Series[0].Points.AddXY(XValues[i], Dimval);
                            }
                            else if (YValues[i + 1] == 0.01f && YValues[i] < Dimval)
                            {

                                // This case is reached only when the next level is 0.01 and the
                                // current level is below it, for example 0.
                                if (YValues[0] > Dimval)
                                {

                                    // When level 1 is above the minimum, the line first moves to
                                    // Dimval at the segment start.
                                    chartTim.Series[0].Points.AddXY(XValues[i], Dimval);
                                }
                                else if (YValues[0] == Dimval)
                                {

                                    // When level 1 equals the minimum, the current level is
                                    // instead held flat to the segment end.
                                    chartTim.Series[0].Points.AddXY(XValues[i + 1], YValues[i]);
                                }
                                // A 0.01 level is drawn at level 1's value rather than at 0.01.
                                chartTim.Series[0].Points.AddXY(XValues[i + 1], YValues[0]);

                            }
                            else
                            {
                                //TMR-RD-14-006
                                chartTim.Series[0].Points.AddXY(XValues[i + 1], YValues[i]);
                            }
                        }
                        else
                            if (YValues[i] > YValues[i + 1] && YValues[i + 1] < Dimval)
                            {
                                //TMR-RD-14-006
                                if (YValues[i] >= Dimval)
                                {
                                    // This is a fall from at or above the minimum to below it; a
                                    // target of 0.01 is treated separately.
                                    if (YValues[i + 1] == 0.01f)
                                    {
                                        // When level 1 is 0, the line passes through Dimval at the
                                        // segment end before moving to level 1's value.
                                        if (YValues[0] == 0)
                                        {
                                            chartTim.Series[0].Points.AddXY(XValues[i + 1], Dimval);
                                        }
                                        // The closing step below adds this same point again,
                                        // because the next level is 0.01.
                                        chartTim.Series[0].Points.AddXY(XValues[i + 1], YValues[0]);
                                    }
                                    else
                                    {
                                        // The line ramps down only as far as Dimval over the
                                        // segment, and the closing point then drops vertically to
                                        // the lower level.
                                        chartTim.Series[0].Points.AddXY(XValues[i], YValues[i]);
                                        chartTim.Series[0].Points.AddXY(XValues[i + 1], Dimval);
                                    }
                                }
                                else
                                {
                                    // A fall that starts below the minimum holds the old level to
                                    // the segment end and then steps down there.
                                    chartTim.Series[0].Points.AddXY(XValues[i + 1], YValues[i]);
                                }
                            }
                    // Every segment ends at its next level, except that 0.01 is replaced by level
                    // 1's value, matching the other 0.01 cases above.
                    if (YValues[i + 1] != 0.01f)
                    {
                        chartTim.Series[0].Points.AddXY(XValues[i + 1], YValues[i + 1]);
                    }
                    else
                    {
                        chartTim.Series[0].Points.AddXY(XValues[i + 1], YValues[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Passes all six Dim values for the index through ClassFuncation by reference. SetEnDim
        /// runs on every level first, with the flag true only for level 6; SetgradualDim then runs
        /// on each adjacent pair that has a fade.
        /// </summary>
        private static void SetTradDimCurve(int index)
        {
            bool IsEnZero = false;
            // The zero option is on when ISClient equals "ALL" or when TimerEnZero is set.
            if (GlobalClass.ISClient == "ALL" || GlobalClass.TimerEnZero)
            {
                IsEnZero = true;
            }
            else
            {
                IsEnZero = false;
            }

            ClassFuncation.SetEnDim(IsEnZero, ref GlobalClass.lightLevel1.Dim1[index],false);
            ClassFuncation.SetEnDim(IsEnZero, ref GlobalClass.lightLevel2.Dim2[index],false);
            ClassFuncation.SetEnDim(IsEnZero, ref GlobalClass.lightLevel3.Dim3[index],false);
            ClassFuncation.SetEnDim(IsEnZero, ref GlobalClass.lightLevel4.Dim4[index],false);
            ClassFuncation.SetEnDim(IsEnZero, ref GlobalClass.lightLevel5.Dim5[index],false);
            ClassFuncation.SetEnDim(IsEnZero, ref GlobalClass.lightLevel6.Dim6[index],true);
         
            // A fade of "0" minutes skips the pair, so with the step preset (all fades 0)
            // SetgradualDim is never called.
            if (Convert.ToInt16(GlobalClass.lightLevel1.FadtimeM1[index]) > 0)
            {
                ClassFuncation.SetgradualDim(ref GlobalClass.lightLevel1.Dim1[index], ref GlobalClass.lightLevel2.Dim2[index]);
            }
            if (Convert.ToInt16(GlobalClass.lightLevel2.FadtimeM2[index]) > 0)
            {
                ClassFuncation.SetgradualDim(ref GlobalClass.lightLevel2.Dim2[index], ref GlobalClass.lightLevel3.Dim3[index]);
            }
            if (Convert.ToInt16(GlobalClass.lightLevel3.FadtimeM3[index]) > 0)
            {
                ClassFuncation.SetgradualDim(ref GlobalClass.lightLevel3.Dim3[index], ref GlobalClass.lightLevel4.Dim4[index]);
            }
            if (Convert.ToInt16(GlobalClass.lightLevel4.FadtimeM4[index]) > 0)
            {
                ClassFuncation.SetgradualDim(ref GlobalClass.lightLevel4.Dim4[index], ref GlobalClass.lightLevel5.Dim5[index]);
            }
            if (Convert.ToInt16(GlobalClass.lightLevel5.FadtimeM5[index]) > 0)
            {
                ClassFuncation.SetgradualDim(ref GlobalClass.lightLevel5.Dim5[index], ref GlobalClass.lightLevel6.Dim6[index]);
            }
        }        
        /// <summary>
        /// When IsOpen is false, each of the six levels that is exactly 0 is raised to TimerMindim,
        /// and all other values stay as they are. When IsOpen is true, nothing changes.
        /// </summary>
        public static void SetTradDim(bool IsOpen,int index)
        {
                //1. --low end dimming
                if (GlobalClass.lightLevel1.Dim1[index] == 0 && !IsOpen)
                {
                    GlobalClass.lightLevel1.Dim1[index] = GlobalClass.TimerMindim;
                }
                if (GlobalClass.lightLevel2.Dim2[index] == 0 && !IsOpen)
                {
                    GlobalClass.lightLevel2.Dim2[index] = GlobalClass.TimerMindim;
                }
                if (GlobalClass.lightLevel3.Dim3[index] == 0 && !IsOpen)
                {
                    GlobalClass.lightLevel3.Dim3[index] = GlobalClass.TimerMindim;
                }
                if (GlobalClass.lightLevel4.Dim4[index] == 0 && !IsOpen)
                {
                    GlobalClass.lightLevel4.Dim4[index] = GlobalClass.TimerMindim;
                }
                if (GlobalClass.lightLevel5.Dim5[index] == 0 && !IsOpen)
                {
                    GlobalClass.lightLevel5.Dim5[index] = GlobalClass.TimerMindim;
                }
                if (GlobalClass.lightLevel6.Dim6[index] == 0 && !IsOpen)
                {
                    GlobalClass.lightLevel6.Dim6[index] = GlobalClass.TimerMindim;
                }

        }
        
        /// <summary>
        /// Default preset: 100% for 7 h, a 45 min fade to 50%, 50% for 3 h 15 min, then a 40 min
        /// fade to 90%. Levels 3–6 have zero times, so in ChartStepDim the positions after hour 11
        /// 2/3 coincide until the fixed hour 19.
        /// </summary>
        public static void SettingTradionalDefaultValue(int index)
        {
                GlobalClass.lightLevel1.Dim1[index]=100;
                GlobalClass.lightLevel1.HoldtimeH1[index]="7";
                GlobalClass.lightLevel1.HoldtimeM1[index]="0";
                GlobalClass.lightLevel1.FadtimeM1[index]="45";
                GlobalClass.lightLevel2.Dim2[index]=50;
                GlobalClass.lightLevel2.HoldtimeH2[index]="3";
                GlobalClass.lightLevel2.HoldtimeM2[index]="15";
                GlobalClass.lightLevel2.FadtimeM2[index]="40";
                GlobalClass.lightLevel3.Dim3[index]=90;
                GlobalClass.lightLevel3.HoldtimeH3[index]="0";
                GlobalClass.lightLevel3.HoldtimeM3[index]="0";
                GlobalClass.lightLevel3.FadtimeM3[index]="0";
                GlobalClass.lightLevel4.Dim4[index]=90;
                GlobalClass.lightLevel4.HoldtimeH4[index]="0";
                GlobalClass.lightLevel4.HoldtimeM4[index]="0";
                GlobalClass.lightLevel4.FadtimeM4[index]="0";
                GlobalClass.lightLevel5.Dim5[index]=90;
                GlobalClass.lightLevel5.HoldtimeH5[index]="0";
                GlobalClass.lightLevel5.HoldtimeM5[index]="0";
                GlobalClass.lightLevel5.FadtimeM5[index]="0";
                GlobalClass.lightLevel6.Dim6[index]=90;
        }
        /// <summary>
        /// Ramp preset: five 2 h holds, each followed by a 60 min fade, stepping down 100, 80, 60,
        /// 40, 20, and ending at 50.
        /// </summary>
        public static void SettingTradionalTimeValue(int index)
        {
                GlobalClass.lightLevel1.Dim1[index] = 100;
                GlobalClass.lightLevel1.HoldtimeH1[index]="2";
                GlobalClass.lightLevel1.HoldtimeM1[index]="0";
                GlobalClass.lightLevel1.FadtimeM1[index]="60";
                GlobalClass.lightLevel2.Dim2[index]=80;
                GlobalClass.lightLevel2.HoldtimeH2[index]="2";
                GlobalClass.lightLevel2.HoldtimeM2[index]="0";
                GlobalClass.lightLevel2.FadtimeM2[index]="60";
                GlobalClass.lightLevel3.Dim3[index]=60;
                GlobalClass.lightLevel3.HoldtimeH3[index]="2";
                GlobalClass.lightLevel3.HoldtimeM3[index]="0";
                GlobalClass.lightLevel3.FadtimeM3[index]="60";
                GlobalClass.lightLevel4.Dim4[index]=40;
                GlobalClass.lightLevel4.HoldtimeH4[index]="2";
                GlobalClass.lightLevel4.HoldtimeM4[index]="0";
                GlobalClass.lightLevel4.FadtimeM4[index]="60";
                GlobalClass.lightLevel5.Dim5[index]=20;
                GlobalClass.lightLevel5.HoldtimeH5[index]="2";
                GlobalClass.lightLevel5.HoldtimeM5[index]="0";
                GlobalClass.lightLevel5.FadtimeM5[index]="60";
                GlobalClass.lightLevel6.Dim6[index]=50;
        }
        /// <summary>
        /// Step preset: the same levels as the ramp preset, with 3 h holds and no fades. Each pair
        /// of X positions coincides (3, 3, 6, 6, and so on), so the levels change as vertical
        /// steps.
        /// </summary>
        public static void SettingStepTimeValue(int index)
        {
                GlobalClass.lightLevel1.Dim1[index]=100;
                GlobalClass.lightLevel1.HoldtimeH1[index]="3";
                GlobalClass.lightLevel1.HoldtimeM1[index]="0";
                GlobalClass.lightLevel1.FadtimeM1[index]="0";
                GlobalClass.lightLevel2.Dim2[index]=80;
                GlobalClass.lightLevel2.HoldtimeH2[index]="3";
                GlobalClass.lightLevel2.HoldtimeM2[index]="0";
                GlobalClass.lightLevel2.FadtimeM2[index]="0";
                GlobalClass.lightLevel3.Dim3[index]=60;
                GlobalClass.lightLevel3.HoldtimeH3[index]="3";
                GlobalClass.lightLevel3.HoldtimeM3[index]="0";
                GlobalClass.lightLevel3.FadtimeM3[index]="0";
                GlobalClass.lightLevel4.Dim4[index]=40;
                GlobalClass.lightLevel4.HoldtimeH4[index]="3";
                GlobalClass.lightLevel4.HoldtimeM4[index]="0";
                GlobalClass.lightLevel4.FadtimeM4[index]="0";
                GlobalClass.lightLevel5.Dim5[index]=20;
                GlobalClass.lightLevel5.HoldtimeH5[index]="3";
                GlobalClass.lightLevel5.HoldtimeM5[index]="0";
                GlobalClass.lightLevel5.FadtimeM5[index]="0";
                GlobalClass.lightLevel6.Dim6[index]=50; 
        }
    }
}
