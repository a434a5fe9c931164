/*
 * Draws a level schedule onto chart series and fills preset schedules, reading and writing the
 * GlobalClass lightLevelMidNight1 to lightLevelMidNight6 arrays at a given index. The schedule has
 * five steps, each holding a level until a hold end time and reaching the next level by a fade end
 * time, plus a final sixth level. DarwMidNightTime is the entry point: it adjusts the levels,
 * draws the whole profile on series 0 with DrawZero, and then uses DrawTotalTimer to find the
 * segment and level at a start and an end time. DrawTotalTimer adds 24 to early-morning stop hours
 * in the shared arrays so that times after midnight sort after evening ones. DrawGreenMidNight
 * draws the start-to-end part on series 2 from those shifted hours and then shifts them back.
 * DarwMidTime adds a vertical marker, and NegativeToHexString formats numbers as hexadecimal.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace DALRIVIK.ClassLib
{
    /// <summary>
    /// The class holds no fields of its own; the schedule data its methods read and change lives in
    /// the GlobalClass lightLevelMidNight arrays, addressed by the index argument.
    /// </summary>
    public static class ClassCommonUnit
    {
        /// <summary>
        /// Turns an hour and minute into a chart time, letting hours above 23 roll onto the next
        /// day. Hours up to 23 are parsed as "HH:mm" on today's date. Larger hours start from 23:00
        /// and add the surplus, so 25 and 30 give 23:00 + 2 h + 30 min = 01:30 tomorrow. This suits
        /// hours already shifted by ConverHours.
        /// </summary>
        public static DateTime SwitchDrawChart(int Hours, int Minutes)
        {
            DateTime time;
            if (Hours <= 23)
            {
                // Both parts are padded to two digits, so 7 and 5 parse as "07:05". A minute of 60
                // or more makes the string unparsable, and Convert.ToDateTime throws.
                time = Convert.ToDateTime(Hours.ToString().PadLeft(2, '0') + ":" + (Minutes.ToString().PadLeft(2, '0')));
            }
            else
            {
                time = Convert.ToDateTime("23" + ":" + "00");
                time = time.AddHours(Hours - 23);
                time = time.AddMinutes(Minutes);
            }
            return time;
        }

        /// <summary>
        /// Finds which of eleven segments StartTime falls in, writes the level there to Y1 and
        /// returns the segment number. Even numbers 0 to 8 are the holds of levels 1 to 5, odd
        /// numbers 1 to 9 are the fades from one level to the next, and 10 is the final level 6. As
        /// a side effect it adds 24 to each stop hour below 15 in the shared arrays, and
        /// DrawGreenMidNight later undoes this through ReConverMidNightHours.
        /// </summary>
        public static int DrawTotalTimer(double StartTime, ref double Y1, int index)
        {
            int i = 0;
            // The shift puts early-morning hours after the evening ones, so the boundaries below
            // rise through the night: 4 becomes 28 while 17 stays 17. A second call finds the
            // hours already at 15 or more and does not shift them again.
            ConverHours(ref GlobalClass.lightLevelMidNight1.StopHoldtimeH1[index]);
            ConverHours(ref GlobalClass.lightLevelMidNight2.StopHoldtimeH2[index]);
            ConverHours(ref GlobalClass.lightLevelMidNight3.StopHoldtimeH3[index]);
            ConverHours(ref GlobalClass.lightLevelMidNight4.StopHoldtimeH4[index]);
            ConverHours(ref GlobalClass.lightLevelMidNight5.StopHoldtimeH5[index]);
            ConverHours(ref GlobalClass.lightLevelMidNight1.StopFadtimeH1[index]);
            ConverHours(ref GlobalClass.lightLevelMidNight2.StopFadtimeH2[index]);
            ConverHours(ref GlobalClass.lightLevelMidNight3.StopFadtimeH3[index]);
            ConverHours(ref GlobalClass.lightLevelMidNight4.StopFadtimeH4[index]);
            ConverHours(ref GlobalClass.lightLevelMidNight5.StopFadtimeH5[index]);
            // Each boundary becomes decimal hours; for example, 28 h 30 min gives 28.5. StartTime
            // must use the same scale, with times after midnight above 24, for the comparisons to
            // order correctly.
            double MidNightHour1 = GlobalClass.lightLevelMidNight1.StopHoldtimeH1[index] + (GlobalClass.lightLevelMidNight1.StopHoldtimeM1[index] / 60.0f);
            double MidNightHour2 = GlobalClass.lightLevelMidNight2.StopHoldtimeH2[index] + (GlobalClass.lightLevelMidNight2.StopHoldtimeM2[index] / 60.0f);
            double MidNightHour3 = GlobalClass.lightLevelMidNight3.StopHoldtimeH3[index] + (GlobalClass.lightLevelMidNight3.StopHoldtimeM3[index] / 60.0f);
            double MidNightHour4 = GlobalClass.lightLevelMidNight4.StopHoldtimeH4[index] + (GlobalClass.lightLevelMidNight4.StopHoldtimeM4[index] / 60.0f);
            double MidNightHour5 = GlobalClass.lightLevelMidNight5.StopHoldtimeH5[index] + (GlobalClass.lightLevelMidNight5.StopHoldtimeM5[index] / 60.0f);

            double MidNightFadHour1 = GlobalClass.lightLevelMidNight1.StopFadtimeH1[index] + (GlobalClass.lightLevelMidNight1.StopFadtimeM1[index] / 60.0f);
            double MidNightFadHour2 = GlobalClass.lightLevelMidNight2.StopFadtimeH2[index] + (GlobalClass.lightLevelMidNight2.StopFadtimeM2[index] / 60.0f);
            double MidNightFadHour3 = GlobalClass.lightLevelMidNight3.StopFadtimeH3[index] + (GlobalClass.lightLevelMidNight3.StopFadtimeM3[index] / 60.0f);
            double MidNightFadHour4 = GlobalClass.lightLevelMidNight4.StopFadtimeH4[index] + (GlobalClass.lightLevelMidNight4.StopFadtimeM4[index] / 60.0f);
            double MidNightFadHour5 = GlobalClass.lightLevelMidNight5.StopFadtimeH5[index] + (GlobalClass.lightLevelMidNight5.StopFadtimeM5[index] / 60.0f);

            #region    回傳Index範圍
            // The tests run in schedule order and the first match wins, so each test only has to
            // rule out the time before one boundary. Hold ends are inclusive and fade ends
            // exclusive.
            if (StartTime <= MidNightHour1)
            {
                Y1 = GlobalClass.lightLevelMidNight1.Dim1[index];
                i = 0;
            }
            else if (StartTime < MidNightFadHour1)
            {
                // Inside a fade the level is interpolated between the current and the next level.
                // This branch is reached only when the time lies strictly between hold end and
                // fade end, so MathLine's span is never zero here. Example: Dim1 100, Dim2 50,
                // hold end 17.0, fade end 18.0 and StartTime 17.5 give a slope of -50 and a level
                // of 75.
                Y1 = MathLine(GlobalClass.lightLevelMidNight2.Dim2[index], GlobalClass.lightLevelMidNight1.Dim1[index], MidNightFadHour1, MidNightHour1, StartTime);
                // An interpolated level of 10 or less is reported as still holding the current
                // level, with the hold segment number rather than the fade number.
                if (Y1 <= 10)
                {
                    Y1 = GlobalClass.lightLevelMidNight1.Dim1[index];
                    i = 0;
                }
                else
                {
                    i = 1;
                }
            }
            else if (StartTime <= MidNightHour2)
            {
                Y1 = GlobalClass.lightLevelMidNight2.Dim2[index];
                i = 2;
            }
            else if (StartTime < MidNightFadHour2)
            {
                Y1 = MathLine(GlobalClass.lightLevelMidNight3.Dim3[index], GlobalClass.lightLevelMidNight2.Dim2[index], MidNightFadHour2, MidNightHour2, StartTime);

                if (Y1 <= 10)
                {
                    Y1 = GlobalClass.lightLevelMidNight2.Dim2[index];
                    i = 2;
                }
                else
                {
                    i = 3;
                }
            }
            else if (StartTime <= MidNightHour3)
            {
                Y1 = GlobalClass.lightLevelMidNight3.Dim3[index];
                i = 4;
            }
            else if (StartTime < MidNightFadHour3)
            {
                Y1 = MathLine(GlobalClass.lightLevelMidNight4.Dim4[index], GlobalClass.lightLevelMidNight3.Dim3[index], MidNightFadHour3, MidNightHour3, StartTime);

                if (Y1 <= 10)
                {
                    Y1 = GlobalClass.lightLevelMidNight3.Dim3[index];
                    i = 4;
                }
                else
                {
                    i = 5;
                }
            }
            else if (StartTime <= MidNightHour4)
            {
                Y1 = GlobalClass.lightLevelMidNight4.Dim4[index];
                i = 6;
            }
            else if (StartTime < MidNightFadHour4)
            {
                Y1 = MathLine(GlobalClass.lightLevelMidNight5.Dim5[index], GlobalClass.lightLevelMidNight4.Dim4[index], MidNightFadHour4, MidNightHour4, StartTime);
                if (Y1 <= 10)
                {
                    Y1 = GlobalClass.lightLevelMidNight4.Dim4[index];
                    i = 6;
                }
                else
                {
                    i = 7;
                }
            }
            else if (StartTime <= MidNightHour5)
            {
                Y1 = GlobalClass.lightLevelMidNight5.Dim5[index];
                i = 8;
            }
            else if (StartTime < MidNightFadHour5)
            {
                Y1 = MathLine(GlobalClass.lightLevelMidNight6.Dim6[index], GlobalClass.lightLevelMidNight5.Dim5[index], MidNightFadHour5, MidNightHour5, StartTime);
                if (Y1 <= 10)
                {
                    Y1 = GlobalClass.lightLevelMidNight5.Dim5[index];
                    i = 8;
                }
                else
                {
                    i = 9;
                }
            }
            else
            {
                // Past the last fade end the final level applies, and times before the first hold
                // end fall into segment 0, so every StartTime gets a segment.
                i = 10;
                Y1 = GlobalClass.lightLevelMidNight6.Dim6[index];
            }
            #endregion

            return i;
        }

        /// <summary>
        /// Hours 0 to 14 become 24 to 38, and hours from 15 up are unchanged. ReConverHours
        /// subtracts 24 from anything above 23, so each stored hour from 0 to 23 comes back as it
        /// was.
        /// </summary>
        public static void ConverHours(ref int Hours)
        {
            if (Hours < 15)
            {
                Hours = Hours + 24;
            }
        }

        /// <summary>
        /// Evaluates at x3 the straight line through (x1, y1) and (x2, y2), after raising both
        /// levels to at least 10, so levels 0 and 80 are treated as 10 and 80. The integer levels
        /// are subtracted first and then divided by the double span, so the slope keeps its
        /// fraction. x2 must differ from x1.
        /// </summary>
        private static double MathLine(int y2, int y1, double x2, double x1, double x3)
        {
            double y0 = 0;
            double mathM = 0;
            double mathB = 0;

            if (y1 < 10)
            {
                y1 = 10;
            }

            if (y2 < 10)
            {
                y2 = 10;
            }

            mathM = (y2 - y1) / (x2 - x1);
            mathB = y2 - mathM * x2;
            y0 = mathM * x3 + mathB;
            return y0;
        }

        /// <summary>
        /// Redraws series 2 as the part of the schedule between a start and an end time: a point at
        /// the start level, the breakpoints of segments RtnStart up to RtnEnd - 1, and a point at
        /// the end level. RtnStart and RtnEnd are segment numbers from DrawTotalTimer, and StartY1
        /// and EndY are the levels it returned. The stop hours must still carry DrawTotalTimer's
        /// shift, which this method removes at the end. Levels are percentages and are divided by
        /// 100 for the chart.
        /// </summary>
        public static void DrawGreenMidNight(Chart chart2, int RtnStart, int RtnEnd, string StartTime, double StartY1, string EndTime, double EndY, int index)
        {
            // Because the hours are shifted, SwitchDrawChart places early-morning breakpoints on
            // the next day. D1 holds the hold end and fade end of steps 1 to 5 in turn, so entry k
            // is the end time of segment k.
            DateTime[] D1 = new DateTime[10];
            D1[0] = SwitchDrawChart(GlobalClass.lightLevelMidNight1.StopHoldtimeH1[index], GlobalClass.lightLevelMidNight1.StopHoldtimeM1[index]);
            D1[1] = SwitchDrawChart(GlobalClass.lightLevelMidNight1.StopFadtimeH1[index], GlobalClass.lightLevelMidNight1.StopFadtimeM1[index]);
            D1[2] = SwitchDrawChart(GlobalClass.lightLevelMidNight2.StopHoldtimeH2[index], GlobalClass.lightLevelMidNight2.StopHoldtimeM2[index]);
            D1[3] = SwitchDrawChart(GlobalClass.lightLevelMidNight2.StopFadtimeH2[index], GlobalClass.lightLevelMidNight2.StopFadtimeM2[index]);
            D1[4] = SwitchDrawChart(GlobalClass.lightLevelMidNight3.StopHoldtimeH3[index], GlobalClass.lightLevelMidNight3.StopHoldtimeM3[index]);
            D1[5] = SwitchDrawChart(GlobalClass.lightLevelMidNight3.StopFadtimeH3[index], GlobalClass.lightLevelMidNight3.StopFadtimeM3[index]);
            D1[6] = SwitchDrawChart(GlobalClass.lightLevelMidNight4.StopHoldtimeH4[index], GlobalClass.lightLevelMidNight4.StopHoldtimeM4[index]);
            D1[7] = SwitchDrawChart(GlobalClass.lightLevelMidNight4.StopFadtimeH4[index], GlobalClass.lightLevelMidNight4.StopFadtimeM4[index]);
            D1[8] = SwitchDrawChart(GlobalClass.lightLevelMidNight5.StopHoldtimeH5[index], GlobalClass.lightLevelMidNight5.StopHoldtimeM5[index]);
            D1[9] = SwitchDrawChart(GlobalClass.lightLevelMidNight5.StopFadtimeH5[index], GlobalClass.lightLevelMidNight5.StopFadtimeM5[index]);
            DateTime[] DaveTime = D1;

            // GetY[k] is the level reached at D1[k]. A hold end keeps its own level and a fade end
            // has reached the next one, which is why each middle level appears twice.
            int[] GetY = new int[10]
            {
                GlobalClass.lightLevelMidNight1.Dim1[index],
                GlobalClass.lightLevelMidNight2.Dim2[index],
                GlobalClass.lightLevelMidNight2.Dim2[index],
                GlobalClass.lightLevelMidNight3.Dim3[index],
                GlobalClass.lightLevelMidNight3.Dim3[index],
                GlobalClass.lightLevelMidNight4.Dim4[index],
                GlobalClass.lightLevelMidNight4.Dim4[index],
                GlobalClass.lightLevelMidNight5.Dim5[index],
                GlobalClass.lightLevelMidNight5.Dim5[index],
                GlobalClass.lightLevelMidNight6.Dim6[index],
            };

            // The times arrive as decimal hours with two decimals. The fraction is hundredths of
            // an hour, and multiplying it by 0.6 gives truncated minutes. "25.50" gives hour 25
            // and minute 30, which SwitchDrawChart draws as 01:30 next day, and "17.05" gives
            // 17:03.
            int StartMin = (int)(Convert.ToInt16(StartTime.Substring(StartTime.IndexOf(".") + 1)) * 0.6);
            int StartHour = Convert.ToInt16(StartTime.Substring(0, StartTime.IndexOf(".")));
            int EndMin = (int)(Convert.ToInt16(EndTime.Substring(EndTime.IndexOf(".") + 1)) * 0.6);
            int EndHour = Convert.ToInt16(EndTime.Substring(0, EndTime.IndexOf(".")));

            chart2.Series[2].Points.Clear();

            chart2.Series[2].Points.AddXY(ClassCommonUnit.SwitchDrawChart(StartHour, StartMin), StartY1 / 100.0);

            // When the start and end lie in the same segment, only the start and end points are
            // drawn, as one straight line.
            if (RtnStart != RtnEnd)
            {
                // If the start level is above TimerMindim but the level at the end of the start
                // segment is below it, the line first runs to TimerMindim at that segment's end
                // time.
                if (StartY1 > GlobalClass.TimerMindim && GetY[RtnStart] < GlobalClass.TimerMindim)
                {
                    chart2.Series[2].Points.AddXY(DaveTime[RtnStart], GlobalClass.TimerMindim / 100f);
                }

                // The loop runs iY1 from RtnStart to RtnEnd - 2 and each pass ends with point iY1
                // + 1, so breakpoints RtnStart through RtnEnd - 1 are all drawn. Example: RtnStart
                // 1 and RtnEnd 4 visit iY1 1 and 2 and end on D1[3].
                if (RtnEnd - RtnStart > 1)
                {
                    for (int iY1 = RtnStart; iY1 < RtnEnd - 1; iY1++)
                    {
                        // Equal levels, or two different levels where neither is 0 or 1, need only
                        // the plain point at iY1. Otherwise a 0 or 1 is involved, and the step
                        // into or out of it is drawn around TimerMindim, in the same way as
                        // DrawZero for the full profile.
                        if (GetY[iY1] == GetY[iY1 + 1] ||
                            (GetY[iY1] != GetY[iY1 + 1] && GetY[iY1] != 0 && GetY[iY1] != 1 && GetY[iY1 + 1] != 0 && GetY[iY1 + 1] != 1))
                        {
                            chart2.Series[2].Points.AddXY(DaveTime[iY1], GetY[iY1] / 100f);
                        }
                        else
                        {
                            // Rising from below TimerMindim to a level above it, the line jumps
                            // straight up at iY1 from the low level to TimerMindim before ramping.
                            // If the next level is not above TimerMindim, the low level is held
                            // flat until the next breakpoint, where the closing point steps up.
                            if (GetY[iY1] < GetY[iY1 + 1] && GetY[iY1] < GlobalClass.TimerMindim)
                            {
                                if (GetY[iY1 + 1] > GlobalClass.TimerMindim)
                                {
                                    chart2.Series[2].Points.AddXY(DaveTime[iY1], GetY[iY1] / 100f);
                                    chart2.Series[2].Points.AddXY(DaveTime[iY1], GlobalClass.TimerMindim / 100f);
                                }
                                else
                                {
                                    chart2.Series[2].Points.AddXY(DaveTime[iY1 + 1], GetY[iY1] / 100f);
                                }
                            }
                            else if (GetY[iY1] > GetY[iY1 + 1] && GetY[iY1 + 1] < GlobalClass.TimerMindim)
                            {
                                // Falling from a level above TimerMindim to one below it, the line
                                // ramps down only as far as TimerMindim by the next breakpoint and
                                // then drops vertically to the next level. From a level not above
                                // TimerMindim, the line stays flat and drops at the next
                                // breakpoint.
                                if (GetY[iY1] > GlobalClass.TimerMindim)
                                {
                                    chart2.Series[2].Points.AddXY(DaveTime[iY1], GetY[iY1] / 100f);
                                    chart2.Series[2].Points.AddXY(DaveTime[iY1 + 1], GlobalClass.TimerMindim / 100f);
                                }
                                else
                                {
                                    chart2.Series[2].Points.AddXY(DaveTime[iY1 + 1], GetY[iY1] / 100f);
                                }
                            }
                        }
                        chart2.Series[2].Points.AddXY(DaveTime[iY1 + 1], GetY[iY1 + 1] / 100f);
                    }
                }
                else
                {
                    // When the segments are exactly one apart, only breakpoint RtnStart lies
                    // between the start and the end.
                    chart2.Series[2].Points.AddXY(DaveTime[RtnStart], GetY[RtnStart] / 100f);
                }

                // When the end level is at least 10 but the last breakpoint's level is below
                // TimerMindim, the line jumps at that breakpoint up to TimerMindim before heading
                // to the end point.
                if (EndY >= 10 && GetY[RtnEnd - 1] < GlobalClass.TimerMindim)
                {
                    chart2.Series[2].Points.AddXY(DaveTime[RtnEnd - 1], GetY[RtnEnd - 1] / 100f);
                    chart2.Series[2].Points.AddXY(DaveTime[RtnEnd - 1], GlobalClass.TimerMindim / 100f);
                }
            }

            chart2.Series[2].Points.AddXY(SwitchDrawChart(EndHour, EndMin), EndY / 100.0);

            // Undoes DrawTotalTimer's shift so the arrays hold hours 0 to 23 again.
            // DarwMidNightTime's catch does the same when drawing fails.
            ReConverMidNightHours(index);
        }

        /// <summary>
        /// Gives back every stop hour of the step arrays that DrawTotalTimer shifted.
        /// </summary>
        private static void ReConverMidNightHours(int index)
        {
            ReConverHours(ref GlobalClass.lightLevelMidNight1.StopHoldtimeH1[index]);
            ReConverHours(ref GlobalClass.lightLevelMidNight2.StopHoldtimeH2[index]);
            ReConverHours(ref GlobalClass.lightLevelMidNight3.StopHoldtimeH3[index]);
            ReConverHours(ref GlobalClass.lightLevelMidNight4.StopHoldtimeH4[index]);
            ReConverHours(ref GlobalClass.lightLevelMidNight5.StopHoldtimeH5[index]);
            ReConverHours(ref GlobalClass.lightLevelMidNight1.StopFadtimeH1[index]);
            ReConverHours(ref GlobalClass.lightLevelMidNight2.StopFadtimeH2[index]);
            ReConverHours(ref GlobalClass.lightLevelMidNight3.StopFadtimeH3[index]);
            ReConverHours(ref GlobalClass.lightLevelMidNight4.StopFadtimeH4[index]);
            ReConverHours(ref GlobalClass.lightLevelMidNight5.StopFadtimeH5[index]);
        }

        /// <summary>
        /// Subtracts 24 from hours above 23, so 28 returns to 4. Hours 0 to 23 are left alone, so
        /// unshifted values stay unchanged.
        /// </summary>
        public static void ReConverHours(ref int Hours)
        {
            if (Hours > 23)
            {
                Hours = Hours - 24;
            }
        }



        /// <summary>
        /// Formats a number as uppercase hexadecimal. A negative number is written as the two's
        /// complement of its magnitude, over as many bits as the magnitude's binary form has, with
        /// at least 8. Example: -5 gives 00000101, inverted to 11111010, which is 250; plus 1 is
        /// 251, or "FB". -128 gives "80".
        /// </summary>
        public static string NegativeToHexString(int iNumber)
        {
            string sReturn = string.Empty;
            if (iNumber < 0)
            {

                iNumber = -iNumber;

                string strTemp = string.Empty;
                // The magnitude is padded to 8 binary digits but never cut, so magnitudes above
                // 255 keep their full width. For -300 the nine digits 100101100 invert to
                // 011010011, which is 211, and the result is 212, or "D4".
                char[] chrs = Convert.ToString(iNumber, 2).PadLeft(8, '0').ToArray();
                foreach (char item in chrs)
                {
                    // 48 is the character code of '0', so each 0 digit becomes 1 and each 1 digit
                    // becomes 0.
                    if (Convert.ToInt32(item) == 48)
                    {
                        strTemp += "1";
                    }
                    else
                    {
                        strTemp += "0";
                    }
                }
                int i = Convert.ToInt32(strTemp, 2) + 1;
                sReturn = Convert.ToString(i, 16).ToUpper();
            }
            else
            {
                // Zero and positive numbers use plain hex with no padding, so 10 gives "A" and 255
                // gives "FF".
                sReturn = Convert.ToString(iNumber, 16).ToUpper();
            }
            return sReturn;
        }

        /// <summary>
        /// Works like SwitchDrawChart but for unshifted hours, which must be 0 to 23. Hours 15 to
        /// 23 fall on today's date. Hours 0 to 14 go to the next day by adding Hours + 1 to 23:00,
        /// so 4 and 40 give 23:00 + 5 h + 40 min = 04:40 tomorrow.
        /// </summary>
        public static DateTime SwitchCorrentDrawChart(int Hours, int Minutes)
        {
            DateTime time;
            if (Hours >= 15)
            {
                time = Convert.ToDateTime(Hours.ToString().PadLeft(2, '0') + ":" + (Minutes.ToString().PadLeft(2, '0')));
            }
            else
            {
                time = Convert.ToDateTime("23" + ":" + "00");
                time = time.AddHours(Hours + 1);
                time = time.AddMinutes(Minutes);
            }
            return time;
        }

        /// <summary>
        /// Redraws the full schedule on series 0 and the start-to-end portion on series 2. The
        /// order matters: the series 0 times are built from the raw hours before DrawTotalTimer
        /// shifts them, and DrawGreenMidNight needs the hours still shifted and restores them at
        /// the end. MidNightStartTime and MidNightEndTime are decimal hours on DrawTotalTimer's
        /// scale.
        /// </summary>
        public static void DarwMidNightTime(Chart chartTim, double MidNightStartTime, double MidNightEndTime, int index)
        {
            try
            {
                // The levels are adjusted in the shared arrays before anything is read, so both
                // series and DrawTotalTimer's interpolation see the adjusted values.
                SetMidNightDim(index);
                int MinValue = GlobalClass.TimerMindim;
                chartTim.Series[0].Points.Clear();
                chartTim.Series[2].Points.Clear();

                // The first point is added with AddY, so it gets no explicit time, only the level
                // of step 1.
                chartTim.Series[0].Points.AddY(GlobalClass.lightLevelMidNight1.Dim1[index] / 100.0F);

                // Each step adds points from its hold end to its fade end through DrawZero and
                // ends at the next step's level, so the curve holds between fades and ramps or
                // steps across them.
                DateTime Time1 = SwitchCorrentDrawChart(GlobalClass.lightLevelMidNight1.StopHoldtimeH1[index], GlobalClass.lightLevelMidNight1.StopHoldtimeM1[index]);
                DateTime TimeFad1 = SwitchCorrentDrawChart(GlobalClass.lightLevelMidNight1.StopFadtimeH1[index], GlobalClass.lightLevelMidNight1.StopFadtimeM1[index]);
                DrawZero(Time1, TimeFad1, GlobalClass.lightLevelMidNight1.Dim1[index], GlobalClass.lightLevelMidNight2.Dim2[index], chartTim);

                DateTime Time2 = SwitchCorrentDrawChart(GlobalClass.lightLevelMidNight2.StopHoldtimeH2[index], GlobalClass.lightLevelMidNight2.StopHoldtimeM2[index]);
                DateTime TimeFad2 = SwitchCorrentDrawChart(GlobalClass.lightLevelMidNight2.StopFadtimeH2[index], GlobalClass.lightLevelMidNight2.StopFadtimeM2[index]);
                DrawZero(Time2, TimeFad2, GlobalClass.lightLevelMidNight2.Dim2[index], GlobalClass.lightLevelMidNight3.Dim3[index], chartTim);

                DateTime Time3 = SwitchCorrentDrawChart(GlobalClass.lightLevelMidNight3.StopHoldtimeH3[index], GlobalClass.lightLevelMidNight3.StopHoldtimeM3[index]);
                DateTime TimeFad3 = SwitchCorrentDrawChart(GlobalClass.lightLevelMidNight3.StopFadtimeH3[index], GlobalClass.lightLevelMidNight3.StopFadtimeM3[index]);
                DrawZero(Time3, TimeFad3, GlobalClass.lightLevelMidNight3.Dim3[index], GlobalClass.lightLevelMidNight4.Dim4[index], chartTim);


                DateTime Time4 = SwitchCorrentDrawChart(GlobalClass.lightLevelMidNight4.StopHoldtimeH4[index], GlobalClass.lightLevelMidNight4.StopHoldtimeM4[index]);
                DateTime TimeFad4 = SwitchCorrentDrawChart(GlobalClass.lightLevelMidNight4.StopFadtimeH4[index], GlobalClass.lightLevelMidNight4.StopFadtimeM4[index]);
                DrawZero(Time4, TimeFad4, GlobalClass.lightLevelMidNight4.Dim4[index], GlobalClass.lightLevelMidNight5.Dim5[index], chartTim);


                DateTime Time5 = SwitchCorrentDrawChart(GlobalClass.lightLevelMidNight5.StopHoldtimeH5[index], GlobalClass.lightLevelMidNight5.StopHoldtimeM5[index]);
                DateTime TimeFad5 = SwitchCorrentDrawChart(GlobalClass.lightLevelMidNight5.StopFadtimeH5[index], GlobalClass.lightLevelMidNight5.StopFadtimeM5[index]);
                DrawZero(Time5, TimeFad5, GlobalClass.lightLevelMidNight5.Dim5[index], GlobalClass.lightLevelMidNight6.Dim6[index], chartTim);


                // The profile ends at 23:00 + 11 h, which is 10:00 the next day, at the final
                // level 6.
                chartTim.Series[0].Points.AddXY(Convert.ToDateTime("23" + ":" + "00").AddHours(11), GlobalClass.lightLevelMidNight6.Dim6[index] / 100.0F);

                #region   總共分幾段
                double BackValue1 = 0;
                double BackValue2 = 0;
                // The first call shifts the early-morning stop hours. The second call finds them
                // already shifted and leaves them, so both calls see the same boundaries.
                int Rtn1 = ClassCommonUnit.DrawTotalTimer(MidNightStartTime, ref BackValue1, index);
                int Rtn2 = ClassCommonUnit.DrawTotalTimer(MidNightEndTime, ref BackValue2, index);
                #endregion


                // The times go over as text with a point, whatever the current culture.
                ClassCommonUnit.DrawGreenMidNight(chartTim, Rtn1, Rtn2, MidNightStartTime.ToString("0.00", CultureInfo.InvariantCulture), BackValue1, MidNightEndTime.ToString("0.00", CultureInfo.InvariantCulture), BackValue2, index);
            }
            catch (Exception)
            {
                // A failure while drawing still gives back the hours that DrawTotalTimer shifted.
                ReConverMidNightHours(index);
            }
            

        }
        
        /// <summary>
        /// Passes each of the six levels through ClassFuncation.SetEnDim, with the flag set when
        /// ISClient is "ALL" or TimerEnZero is on. It then calls ClassFuncation.SetgradualDim on a
        /// level and the next one for each step whose fade end differs from its hold end. A step
        /// whose hold and fade ends match in both hour and minute has no fade and is skipped.
        /// </summary>
        private static void SetMidNightDim(int index)
        {
            bool Isboolean = false;
            if ((GlobalClass.ISClient == "ALL" || GlobalClass.TimerEnZero))
            {
                Isboolean = true;
            }
            else
            {
                Isboolean = false;
            }

            ClassFuncation.SetEnDim(Isboolean, ref GlobalClass.lightLevelMidNight1.Dim1[index], false);
            ClassFuncation.SetEnDim(Isboolean, ref GlobalClass.lightLevelMidNight2.Dim2[index], false);
            ClassFuncation.SetEnDim(Isboolean, ref GlobalClass.lightLevelMidNight3.Dim3[index], false);
            ClassFuncation.SetEnDim(Isboolean, ref GlobalClass.lightLevelMidNight4.Dim4[index], false);
            ClassFuncation.SetEnDim(Isboolean, ref GlobalClass.lightLevelMidNight5.Dim5[index], false);
            ClassFuncation.SetEnDim(Isboolean, ref GlobalClass.lightLevelMidNight6.Dim6[index], false);

            if (GlobalClass.lightLevelMidNight1.StopFadtimeH1[index] != GlobalClass.lightLevelMidNight1.StopHoldtimeH1[index]
                || GlobalClass.lightLevelMidNight1.StopHoldtimeM1[index] != GlobalClass.lightLevelMidNight1.StopFadtimeM1[index])
            {
                ClassFuncation.SetgradualDim(ref GlobalClass.lightLevelMidNight1.Dim1[index], ref GlobalClass.lightLevelMidNight2.Dim2[index]);
            }
            if (GlobalClass.lightLevelMidNight2.StopFadtimeH2[index] != GlobalClass.lightLevelMidNight2.StopHoldtimeH2[index]
                || GlobalClass.lightLevelMidNight2.StopHoldtimeM2[index] != GlobalClass.lightLevelMidNight2.StopFadtimeM2[index])
            {
                ClassFuncation.SetgradualDim(ref GlobalClass.lightLevelMidNight2.Dim2[index], ref GlobalClass.lightLevelMidNight3.Dim3[index]);
            }
            if (GlobalClass.lightLevelMidNight3.StopFadtimeH3[index] != GlobalClass.lightLevelMidNight3.StopHoldtimeH3[index]
                || GlobalClass.lightLevelMidNight3.StopHoldtimeM3[index] != GlobalClass.lightLevelMidNight3.StopFadtimeM3[index])
            {
                ClassFuncation.SetgradualDim(ref GlobalClass.lightLevelMidNight3.Dim3[index], ref GlobalClass.lightLevelMidNight4.Dim4[index]);
            }

            if (GlobalClass.lightLevelMidNight4.StopFadtimeH4[index] != GlobalClass.lightLevelMidNight4.StopHoldtimeH4[index]
                || GlobalClass.lightLevelMidNight4.StopHoldtimeM4[index] != GlobalClass.lightLevelMidNight4.StopFadtimeM4[index])
            {
                ClassFuncation.SetgradualDim(ref GlobalClass.lightLevelMidNight4.Dim4[index], ref GlobalClass.lightLevelMidNight5.Dim5[index]);
            }

            if (GlobalClass.lightLevelMidNight5.StopFadtimeH5[index] != GlobalClass.lightLevelMidNight5.StopHoldtimeH5[index]
                || GlobalClass.lightLevelMidNight5.StopHoldtimeM5[index] != GlobalClass.lightLevelMidNight5.StopFadtimeM5[index])
            {
                ClassFuncation.SetgradualDim(ref GlobalClass.lightLevelMidNight5.Dim5[index], ref GlobalClass.lightLevelMidNight6.Dim6[index]);
            }
        }

        /// <summary>
        /// Adds one step's transition to series 0, from T1 at Dim1 to T2 at Dim2, and always ends
        /// with the point at T2. For equal levels, or different levels that are not 0 or 1, it is a
        /// plain line from T1. Example with TimerMindim 10: Dim1 0 and Dim2 50 give points T1 0, T1
        /// 0.10 and T2 0.50, a jump up to the minimum and then a ramp. Dim1 50 and Dim2 0 give T1
        /// 0.50, T2 0.10 and T2 0, a ramp down to the minimum and then a drop.
        /// </summary>
        private static void DrawZero(DateTime T1, DateTime T2, int Dim1, int Dim2, Chart chartTim)
        {
            if (Dim1 == Dim2 || Dim1 != Dim2 && Dim1 != 0 && Dim1 != 1 && Dim2 != 0 && Dim2 != 1)
            {
                chartTim.Series[0].Points.AddXY(T1, Dim1 / 100.0F);
            }
            else
            {
                // When neither branch below applies, only the closing point at T2 is drawn, so the
                // line runs straight to it from the previous point.
                if (Dim1 < Dim2 && Dim1 < GlobalClass.TimerMindim)
                {
                    if (Dim2 > GlobalClass.TimerMindim)
                    {
                        chartTim.Series[0].Points.AddXY(T1, Dim1 / 100.0F);
                        chartTim.Series[0].Points.AddXY(T1, GlobalClass.TimerMindim / 100.0F);

                    }
                    else
                    {
                        chartTim.Series[0].Points.AddXY(T2, Dim1 / 100.0F);
                    }
                }
                else if (Dim1 > Dim2 && Dim2 < GlobalClass.TimerMindim)
                {
                    if (Dim1 > GlobalClass.TimerMindim)
                    {
                        chartTim.Series[0].Points.AddXY(T1, Dim1 / 100.0F);
                        chartTim.Series[0].Points.AddXY(T2, GlobalClass.TimerMindim / 100.0F);
                    }
                    else
                    {
                        chartTim.Series[0].Points.AddXY(T2, Dim1 / 100.0F);
                    }
                }
            }
            chartTim.Series[0].Points.AddXY(T2, Dim2 / 100.0F);
        }

        /// <summary>
        /// Draws a vertical marker on series 1 at an "HH:mm" time, from 1 down to 0, which are 100
        /// and 0 percent on the level scale the other series use. Hours with a leading 0 (00 to 09)
        /// go to the next day and other hours stay on today's date. So "02:15" becomes 23:15 + 3 h
        /// = 02:15 tomorrow, while "12:00" stays today.
        /// </summary>
        public static void DarwMidTime(Chart chart2, string MidNight)
        {
            chart2.Series[1].Points.Clear();
            // After the colon is removed, the first two characters must be the hour and the next
            // two the minutes. A one-digit hour such as "2:15" leaves too few characters, and
            // Substring throws.
            string DelMidNight = MidNight.Replace(":", "");
            int Hours = Convert.ToInt16(DelMidNight.Substring(0, 2));
            string Min = DelMidNight.Substring(2, 2);
            if (DelMidNight.Substring(0, 1) != "0")
            {
                chart2.Series[1].Points.AddXY(Convert.ToDateTime(MidNight), 1);
                chart2.Series[1].Points.AddXY(Convert.ToDateTime(MidNight), 0);
            }
            else
            {
                chart2.Series[1].Points.AddXY(Convert.ToDateTime("23" + ":" + Min).AddHours(Hours + 1), 1);
                chart2.Series[1].Points.AddXY(Convert.ToDateTime("23" + ":" + Min).AddHours(Hours + 1), 0);
            }
        }

        /// <summary>
        /// When IsOpen is false, each of the six levels that is 0 is raised to TimerMindim. When
        /// IsOpen is true, nothing changes.
        /// </summary>
        public static void SetMidDim(bool IsOpen, int index)
        {
            if (GlobalClass.lightLevelMidNight1.Dim1[index] == 0 && !IsOpen)
            {
                GlobalClass.lightLevelMidNight1.Dim1[index] = GlobalClass.TimerMindim;
            }
            if (GlobalClass.lightLevelMidNight2.Dim2[index] == 0 && !IsOpen)
            {
                GlobalClass.lightLevelMidNight2.Dim2[index] = GlobalClass.TimerMindim;
            }
            if (GlobalClass.lightLevelMidNight3.Dim3[index] == 0 && !IsOpen)
            {
                GlobalClass.lightLevelMidNight3.Dim3[index] = GlobalClass.TimerMindim;
            }
            if (GlobalClass.lightLevelMidNight4.Dim4[index] == 0 && !IsOpen)
            {
                GlobalClass.lightLevelMidNight4.Dim4[index] = GlobalClass.TimerMindim;
            }
            if (GlobalClass.lightLevelMidNight5.Dim5[index] == 0 && !IsOpen)
            {
                GlobalClass.lightLevelMidNight5.Dim5[index] = GlobalClass.TimerMindim;
            }
            if (GlobalClass.lightLevelMidNight6.Dim6[index] == 0 && !IsOpen)
            {
                GlobalClass.lightLevelMidNight6.Dim6[index] = GlobalClass.TimerMindim;
            }
        }

        /// <summary>
        /// Loads a preset into slot index. The levels are 10 until 16:30 fading to 17:00, 100 until
        /// 00:00 fading to 00:50, and 50 until 04:00 fading to 04:40, then 90 for steps 4, 5 and 6.
        /// Steps 4 and 5 have hold and fade ends both at 10:00, so they have no fade and
        /// SetMidNightDim skips them.
        /// </summary>
        public static void SettingMidDefaultValue(int index)
        {
            GlobalClass.lightLevelMidNight1.Dim1[index] = 10;
            GlobalClass.lightLevelMidNight1.StopHoldtimeH1[index] = 16;
            GlobalClass.lightLevelMidNight1.StopHoldtimeM1[index] = 30;
            GlobalClass.lightLevelMidNight1.StopFadtimeH1[index] = 17;
            GlobalClass.lightLevelMidNight1.StopFadtimeM1[index] = 00;
            GlobalClass.lightLevelMidNight2.Dim2[index] = 100;
            // Hour 0 becomes 24 under ConverHours, so this hold end sorts after the 17:00 fade end
            // of step 1.
            GlobalClass.lightLevelMidNight2.StopHoldtimeH2[index] = 00;
            GlobalClass.lightLevelMidNight2.StopHoldtimeM2[index] = 00;
            GlobalClass.lightLevelMidNight2.StopFadtimeH2[index] = 00;
            GlobalClass.lightLevelMidNight2.StopFadtimeM2[index] = 50;
            GlobalClass.lightLevelMidNight3.Dim3[index] = 50;
            GlobalClass.lightLevelMidNight3.StopHoldtimeH3[index] = 4;
            GlobalClass.lightLevelMidNight3.StopHoldtimeM3[index] = 00;
            GlobalClass.lightLevelMidNight3.StopFadtimeH3[index] = 4;
            GlobalClass.lightLevelMidNight3.StopFadtimeM3[index] = 40;
            GlobalClass.lightLevelMidNight4.Dim4[index] = 90;
            GlobalClass.lightLevelMidNight4.StopHoldtimeH4[index] = 10;
            GlobalClass.lightLevelMidNight4.StopHoldtimeM4[index] = 00;
            GlobalClass.lightLevelMidNight4.StopFadtimeH4[index] = 10;
            GlobalClass.lightLevelMidNight4.StopFadtimeM4[index] = 00;
            GlobalClass.lightLevelMidNight5.Dim5[index] = 90;
            GlobalClass.lightLevelMidNight5.StopHoldtimeH5[index] = 10;
            GlobalClass.lightLevelMidNight5.StopHoldtimeM5[index] = 00;
            GlobalClass.lightLevelMidNight5.StopFadtimeH5[index] = 10;
            GlobalClass.lightLevelMidNight5.StopFadtimeM5[index] = 00;
            GlobalClass.lightLevelMidNight6.Dim6[index] = 90;
        }

        /// <summary>
        /// Loads a preset with falling levels 100, 80, 60, 40 and 20 and a final level of 50. Each
        /// step holds until its hour and then fades for one hour: 17 to 18, 20 to 21, 23 to 00, 2
        /// to 3 and 5 to 6.
        /// </summary>
        public static void SettingMidValue(int index)
        {

            GlobalClass.lightLevelMidNight1.Dim1[index] = 100;
            GlobalClass.lightLevelMidNight1.StopHoldtimeH1[index] = 17;
            GlobalClass.lightLevelMidNight1.StopHoldtimeM1[index] = 00;
            GlobalClass.lightLevelMidNight1.StopFadtimeH1[index] = 18;
            GlobalClass.lightLevelMidNight1.StopFadtimeM1[index] = 00;
            
            GlobalClass.lightLevelMidNight2.Dim2[index] = 80;
            GlobalClass.lightLevelMidNight2.StopHoldtimeH2[index] = 20;
            GlobalClass.lightLevelMidNight2.StopHoldtimeM2[index] = 00;
            GlobalClass.lightLevelMidNight2.StopFadtimeH2[index] = 21;
            GlobalClass.lightLevelMidNight2.StopFadtimeM2[index] = 00;

            GlobalClass.lightLevelMidNight3.Dim3[index] = 60;
            GlobalClass.lightLevelMidNight3.StopHoldtimeH3[index] = 23;
            GlobalClass.lightLevelMidNight3.StopHoldtimeM3[index] = 00;
            // The fade end 00:00 becomes 24 under ConverHours, one hour after the 23:00 hold end,
            // and SwitchCorrentDrawChart places it at midnight of the next day.
            GlobalClass.lightLevelMidNight3.StopFadtimeH3[index] = 00;
            GlobalClass.lightLevelMidNight3.StopFadtimeM3[index] = 00;

            GlobalClass.lightLevelMidNight4.Dim4[index] = 40;
            GlobalClass.lightLevelMidNight4.StopHoldtimeH4[index] = 2;
            GlobalClass.lightLevelMidNight4.StopHoldtimeM4[index] = 00;
            GlobalClass.lightLevelMidNight4.StopFadtimeH4[index] = 3;
            GlobalClass.lightLevelMidNight4.StopFadtimeM4[index] = 00;

            GlobalClass.lightLevelMidNight5.Dim5[index] = 20;
            GlobalClass.lightLevelMidNight5.StopHoldtimeH5[index] = 5;
            GlobalClass.lightLevelMidNight5.StopHoldtimeM5[index] = 00;
            GlobalClass.lightLevelMidNight5.StopFadtimeH5[index] = 6;
            GlobalClass.lightLevelMidNight5.StopFadtimeM5[index] = 00;

            GlobalClass.lightLevelMidNight6.Dim6[index] = 50;
        }
    }
}
