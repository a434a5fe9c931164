/*
 * Edits a midnight dimming schedule for the slot chosen by index: six light levels and five
 * hold/fade time pairs, all kept in the GlobalClass.lightLevelMidNight1 to 6 arrays. The
 * trackbars, labels and chart are kept in step with those arrays. Each slider handler writes its
 * value into the globals and refreshes the cached times with SetlevelTime. It then caps fade
 * lengths through SetFadetimeall, puts neighbouring times back in order through SliderSetting, and
 * redraws the chart with ClassCommonUnit.DarwMidNightTime. Hold sliders count quarter hours from
 * 15:00 to 10:00 next day, and fade sliders carry only minutes, where -1 borrows from the hour and
 * 60 carries into it. Assigning a changed TrackBar.Value raises ValueChanged, so any code that
 * refreshes sliders runs these handlers again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using DALRIVIK.ClassLib;

namespace DALRIVIK
{
    public partial class AdaptMidNight : Form
    {
        //定义午夜的开始时间、结束时间
        public double MidNightStartTime = 0;
        /// <summary>
        /// Window start and end passed to ClassCommonUnit.DarwMidNightTime on every redraw; the
        /// constructor sets them and the reset button reads them again.
        /// </summary>
        public double MidNightEndTime = 0;

        /// <summary>
        /// While true, moving this form moves the main form along with it.
        /// </summary>
        private bool IsMove = false;//是否允许窗口移动

        //是否允许DIM 设置
        private bool IsOpenDim = false;

        //自适应早午晚时间段设置
        private GlobalClass.SetInitTimerCallback ChangeTol = null;

        //定义秒段时间delegate
        private GlobalClass.SetInitTimerCallback ChangeSecond = null;

        //中段时间
        private GlobalClass.SetInitTimerCallback ChangeMid = null;

        //定义哪个路段的Index
        private int index = 0;

        //值1
        private double Holdtime1 = 0;
        /// <summary>
        /// Cached hold and fade times of group 1 in the form hours + minutes/100, with 24 added to
        /// times before 15:00, so 22:30 is 22.3 and 2:15 is 26.15. SetlevelTime fills these from
        /// the globals, and SliderSetting and SetFadetimeall compare them. Groups 2 to 5 below use
        /// the same form.
        /// </summary>
        private double FadTime1 = 0;

        //值2
        private double Holdtime2 = 0;
        private double FadTime2 = 0;

        //值3
        private double Holdtime3 = 0;
        private double FadTime3 = 0;

        //值4
        private double Holdtime4 = 0;
        private double FadTime4 = 0;

        //值5
        private double Holdtime5 = 0;
        private double FadTime5 = 0;

        //定义中途返回值
        private bool Rtnflag = false;

        /// <summary>
        /// Takes the chart to redraw, the main form to move with this one, the flag later handed to
        /// SetEnDim, the six timer combo boxes, the three callbacks the reset button may run, and
        /// index, which is the slot this form edits in every lightLevelMidNight array.
        /// </summary>
        public AdaptMidNight(Chart chartTimer,Form frmmain, bool IsEn, ComboBox[] CombTimer, GlobalClass.SetInitTimerCallback Totaltimer, GlobalClass.SetInitTimerCallback Secondtimer, GlobalClass.SetInitTimerCallback MidNig, int Transindex)
        {
            InitializeComponent();

            chartTim = chartTimer;
            index = Transindex;
            // Slot 0 uses ClassPercentageTime's StartTime and EndTime, and any other slot uses the
            // StartTimeB and EndTimeB pair.
            if (index == 0)
            {
                MidNightStartTime = ClassPercentageTime.StartTime;
                MidNightEndTime = ClassPercentageTime.EndTime;
            }
            else
            {
                MidNightStartTime = ClassPercentageTime.StartTimeB;
                MidNightEndTime = ClassPercentageTime.EndTimeB;
            }
            frmCDCmain = frmmain;

            IsOpenDim = IsEn;

            ComboxInitTimer = CombTimer;

            ChangeTol = Totaltimer;
            ChangeSecond = Secondtimer;
            ChangeMid = MidNig;

            // Both fonts are set after InitializeComponent, so they replace the font applied from
            // resources; the size is given in pixels.
            toolStripButtonMidDefault.Font = new System.Drawing.Font("Arial", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Font = new System.Drawing.Font("Arial", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));

        }

        /// <summary>
        /// Reapplies the form's resources to each top-level control and to each control directly
        /// inside a GroupBox, matching by control name. Controls nested deeper are not reached. The
        /// tool strip's buttons are not reached either, because they are ToolStripItems and not
        /// members of Controls.
        /// </summary>
        private void ApplyResource()
        {

            ComponentResourceManager resources = new ComponentResourceManager(typeof(AdaptMidNight));
            foreach (Control ctrl in this.Controls)
            {
                resources.ApplyResources(ctrl, ctrl.Name);
                if (ctrl is GroupBox)
                {
                    foreach (Control value in ctrl.Controls)
                    {
                        resources.ApplyResources(value, value.Name);

                    }
                }
            }

        }

        /// <summary>
        /// Loads the stored schedule into the controls, then places this form next to the main
        /// form.
        /// </summary>
        private void AdaptMidNight_Load(object sender, EventArgs e)
        {
            // Init copies this slot's stored levels and times into the sliders and labels. Each
            // slider assignment that changes a value raises that slider's handler, so loading also
            // runs the adjustment logic. A stored hold outside 15:00 to 10:00, or a fade minute
            // outside -1 to 60, makes the TrackBar assignment throw ArgumentOutOfRangeException.
            Init();

            // Puts this form 25 pixels left of the main form and 5 pixels below it;
            // AdaptMidNight_Move keeps that offset.
            this.Location = new Point(frmCDCmain.Location.X - 25, frmCDCmain.Location.Y + 5);

            // Turned on only after the placement above, because setting Location raises Move and
            // would otherwise shift the main form as well.
            IsMove = true;
        }

        //初始化
        private void Init()
        {
            //第一组
            hScrollBarDim1.Value = GlobalClass.lightLevelMidNight1.Dim1[index];
            labelDim1.Text = GlobalClass.lightLevelMidNight1.Dim1[index].ToString() + "%";
            // The stored hour and minute are padded to two digits and turned into a quarter-hour
            // step counted from 15:00. A minute that is not 0, 15, 30 or 45 counts as :00 on the
            // slider, while the label below still shows the real minute.
            hScrollBarHoldTim1.Value = switchTime(GlobalClass.lightLevelMidNight1.StopHoldtimeH1[index].ToString().PadLeft(2, '0'), GlobalClass.lightLevelMidNight1.StopHoldtimeM1[index].ToString().PadLeft(2, '0'));
            labelHoldTim1.Text = GlobalClass.lightLevelMidNight1.StopHoldtimeH1[index].ToString() + ":" + GlobalClass.lightLevelMidNight1.StopHoldtimeM1[index].ToString().PadLeft(2, '0');
            // The fade slider holds only the minute; the fade hour lives only in the globals and
            // in the label text.
            hScrollBarFadTim1.Value = GlobalClass.lightLevelMidNight1.StopFadtimeM1[index];
            labelFadTim1.Text = GlobalClass.lightLevelMidNight1.StopFadtimeH1[index].ToString() + ":" + GlobalClass.lightLevelMidNight1.StopFadtimeM1[index].ToString().PadLeft(2, '0');
            //第二组
            hScrollBarDim2.Value = GlobalClass.lightLevelMidNight2.Dim2[index];
            labelDim2.Text = GlobalClass.lightLevelMidNight2.Dim2[index] + "%";
            hScrollBarHoldTim2.Value = switchTime(GlobalClass.lightLevelMidNight2.StopHoldtimeH2[index].ToString().PadLeft(2, '0'), GlobalClass.lightLevelMidNight2.StopHoldtimeM2[index].ToString().PadLeft(2, '0'));
            labelHoldTim2.Text = GlobalClass.lightLevelMidNight2.StopHoldtimeH2[index].ToString() + ":" + GlobalClass.lightLevelMidNight2.StopHoldtimeM2[index].ToString().PadLeft(2, '0');
            hScrollBarFadTim2.Value = GlobalClass.lightLevelMidNight2.StopFadtimeM2[index];
            labelFadTim2.Text = GlobalClass.lightLevelMidNight2.StopFadtimeH2[index].ToString() + ":" + GlobalClass.lightLevelMidNight2.StopFadtimeM2[index].ToString().PadLeft(2, '0');
            //第三组
            hScrollBarDim3.Value = GlobalClass.lightLevelMidNight3.Dim3[index];
            labelDim3.Text = GlobalClass.lightLevelMidNight3.Dim3[index] + "%";
            hScrollBarHoldTim3.Value = switchTime(GlobalClass.lightLevelMidNight3.StopHoldtimeH3[index].ToString().PadLeft(2, '0'), GlobalClass.lightLevelMidNight3.StopHoldtimeM3[index].ToString().PadLeft(2, '0'));
            labelHoldTim3.Text = GlobalClass.lightLevelMidNight3.StopHoldtimeH3[index].ToString() + ":" + GlobalClass.lightLevelMidNight3.StopHoldtimeM3[index].ToString().PadLeft(2, '0');
            hScrollBarFadTim3.Value = GlobalClass.lightLevelMidNight3.StopFadtimeM3[index];
            labelFadTim3.Text = GlobalClass.lightLevelMidNight3.StopFadtimeH3[index].ToString() + ":" + GlobalClass.lightLevelMidNight3.StopFadtimeM3[index].ToString().PadLeft(2, '0');
            //第四组
            hScrollBarDim4.Value = GlobalClass.lightLevelMidNight4.Dim4[index];
            labelDim4.Text = GlobalClass.lightLevelMidNight4.Dim4[index] + "%";
            hScrollBarHoldTim4.Value = switchTime(GlobalClass.lightLevelMidNight4.StopHoldtimeH4[index].ToString().PadLeft(2, '0'), GlobalClass.lightLevelMidNight4.StopHoldtimeM4[index].ToString().PadLeft(2, '0'));
            labelHoldTim4.Text = GlobalClass.lightLevelMidNight4.StopHoldtimeH4[index].ToString() + ":" + GlobalClass.lightLevelMidNight4.StopHoldtimeM4[index].ToString().PadLeft(2, '0');
            hScrollBarFadTim4.Value = GlobalClass.lightLevelMidNight4.StopFadtimeM4[index];
            labelFadTim4.Text = GlobalClass.lightLevelMidNight4.StopFadtimeH4[index].ToString() + ":" + GlobalClass.lightLevelMidNight4.StopFadtimeM4[index].ToString().PadLeft(2, '0');
            //第五组
            hScrollBarDim5.Value = GlobalClass.lightLevelMidNight5.Dim5[index];
            labelDim5.Text = GlobalClass.lightLevelMidNight5.Dim5[index] + "%";
            hScrollBarHoldTim5.Value = switchTime(GlobalClass.lightLevelMidNight5.StopHoldtimeH5[index].ToString().PadLeft(2, '0'), GlobalClass.lightLevelMidNight5.StopHoldtimeM5[index].ToString().PadLeft(2, '0'));
            labelHoldTim5.Text = GlobalClass.lightLevelMidNight5.StopHoldtimeH5[index] + ":" + GlobalClass.lightLevelMidNight5.StopHoldtimeM5[index].ToString().PadLeft(2, '0');
            hScrollBarFadTim5.Value = GlobalClass.lightLevelMidNight5.StopFadtimeM5[index];
            labelFadTim5.Text = GlobalClass.lightLevelMidNight5.StopFadtimeH5[index].ToString() + ":" + GlobalClass.lightLevelMidNight5.StopFadtimeM5[index].ToString().PadLeft(2, '0');
            //第六组
            hScrollBarDim6.Value = GlobalClass.lightLevelMidNight6.Dim6[index];
            // Group 6 is the last level and has no hold or fade time of its own.
            labelDim6.Text = GlobalClass.lightLevelMidNight6.Dim6[index] + "%";
        }

        /// <summary>
        /// Turns hour and minute strings into the hold slider's step, counting quarter hours from
        /// 15:00. The hour is parsed with Convert.ToInt16, so a non-numeric string throws
        /// FormatException.
        /// </summary>
        private int switchTime(string timeHour, string timeMinute)
        {
            int switchtimeCount = 0;
            // Hours from 15 to 23 fall on the same evening; for example 22:30 gives (22-15)*4 + 2
            // = 30.
            if (Convert.ToInt16(timeHour) >= 15)
            {
                switchtimeCount = (Convert.ToInt16(timeHour) - 15) * 4 + SwitchHoldTime(timeMinute);
            }
            else
            {
                // Hours before 15 belong to the next morning: 2:15 gives (2+24-15)*4 + 1 = 45, and
                // 10:00 gives 76, which is the slider's maximum.
                switchtimeCount = (Convert.ToInt16(timeHour) + 24 - 15) * 4 + SwitchHoldTime(timeMinute);
            }

            return switchtimeCount;
        }

        /// <summary>
        /// Maps a minute string to its quarter index from 0 to 3, which switchTime adds to the hour
        /// part.
        /// </summary>
        private int SwitchHoldTime(string ss)
        {
            int d = 0;
            // Only exact strings match. Callers pass minutes padded to two digits, so "00", and
            // any minute that is not a quarter, falls through to 0.
            switch (ss)
            {
                case "0":
                    d = 0;
                    break;
                case "15":
                    d = 1;
                    break;
                case "30":
                    d = 2;
                    break;
                case "45":
                    d = 3;
                    break;
            }
            return d;
        }

        /// <summary>
        /// The reverse of switchTime: turns a slider step into "H:MM" text, and the hold handlers
        /// then parse that text back into the globals.
        /// </summary>
        private string ReturnHodeTim(int k)
        {
            string hodTim = string.Empty;

            // Step 45 gives an hour of 15 + 11 = 26, which wraps to 2, and 45 % 4 = 1, so the
            // result is "2:15". The hour is never padded, but the minute always has two digits.
            int hh = 15 + k / 4;
            if (hh > 23)
            {
                hh = hh - 24;
            }
            // The remainder selects the quarter. Steps from 0 to 76 give hours from 15 through 23
            // and then 0 through 10.
            int mm = k % 4;

            switch (mm)
            {
                case 0:
                    hodTim = hh.ToString() + ":00"; break;
                case 1:
                    hodTim = hh.ToString() + ":15"; break;
                case 2:
                    hodTim = hh.ToString() + ":30"; break;
                case 3:
                    hodTim = hh.ToString() + ":45"; break;
                default:
                    break;
            }

            return hodTim;
        }

        /// <summary>
        /// Puts the five hold/fade pairs back into order after a time change, using three chains of
        /// checks, and then reloads the sliders. Each chain fixes at most one group per call. Every
        /// chain reads the cached doubles exactly as SetlevelTime left them, so a later chain does
        /// not see what an earlier chain changed.
        /// </summary>
        private void SliderSetting()
        {
            // Any exception raised here, such as a slider assignment that is out of range, is
            // shown in a message box and is not passed on to the caller.
            try
            {
                // Set by SetingHoldAFadTime when rounding a minute up spills into the next hour.
                bool IsAddHour = false;

                //下限
                if (Holdtime1 > FadTime1)
                {
                    // First chain. The first group, checked from 1 to 5, whose fade is earlier
                    // than its hold has its fade moved up to the hold time. Later groups in the
                    // same state are left for a later call.
                    GlobalClass.lightLevelMidNight1.StopFadtimeM1[index] = GlobalClass.lightLevelMidNight1.StopHoldtimeM1[index];
                    GlobalClass.lightLevelMidNight1.StopFadtimeH1[index] = GlobalClass.lightLevelMidNight1.StopHoldtimeH1[index];
                }
                else if (Holdtime2 > FadTime2)
                {
                    GlobalClass.lightLevelMidNight2.StopFadtimeM2[index] = GlobalClass.lightLevelMidNight2.StopHoldtimeM2[index];
                    GlobalClass.lightLevelMidNight2.StopFadtimeH2[index] = GlobalClass.lightLevelMidNight2.StopHoldtimeH2[index];
                }
                else if (Holdtime3 > FadTime3)
                {
                    GlobalClass.lightLevelMidNight3.StopFadtimeM3[index] = GlobalClass.lightLevelMidNight3.StopHoldtimeM3[index];
                    GlobalClass.lightLevelMidNight3.StopFadtimeH3[index] = GlobalClass.lightLevelMidNight3.StopHoldtimeH3[index];
                }
                else if (Holdtime4 > FadTime4)
                {
                    GlobalClass.lightLevelMidNight4.StopFadtimeM4[index] = GlobalClass.lightLevelMidNight4.StopHoldtimeM4[index];
                    GlobalClass.lightLevelMidNight4.StopFadtimeH4[index] = GlobalClass.lightLevelMidNight4.StopHoldtimeH4[index];
                }
                else if (Holdtime5 > FadTime5)
                {
                    GlobalClass.lightLevelMidNight5.StopFadtimeM5[index] = GlobalClass.lightLevelMidNight5.StopHoldtimeM5[index];
                    GlobalClass.lightLevelMidNight5.StopFadtimeH5[index] = GlobalClass.lightLevelMidNight5.StopHoldtimeH5[index];
                }

                //第一组下限值
                if ((FadTime1 - Holdtime1) > 1)
                {
                    // Second chain. The first group whose fade lies more than 1 after its hold, in
                    // the cached encoding, gets a fade exactly one hour after its hold with the
                    // same minutes. For example, hold 22.3 and fade 23.45 differ by 1.15, so the
                    // fade becomes 23:30. Hold 22.5 and fade 23.4 differ by only 0.9 and are left
                    // alone.
                    SettingFadTime(ref GlobalClass.lightLevelMidNight1.StopFadtimeH1[index],
                                GlobalClass.lightLevelMidNight1.StopHoldtimeH1[index],
                                GlobalClass.lightLevelMidNight1.StopHoldtimeM1[index],
                                ref GlobalClass.lightLevelMidNight1.StopFadtimeM1[index]);
                }
                else if ((FadTime2 - Holdtime2) > 1 && Holdtime2 >= FadTime1)
                {
                    // Groups 2 to 5 are considered only when their hold is not earlier than the
                    // previous group's fade.
                    SettingFadTime(ref GlobalClass.lightLevelMidNight2.StopFadtimeH2[index],
                                GlobalClass.lightLevelMidNight2.StopHoldtimeH2[index],
                                GlobalClass.lightLevelMidNight2.StopHoldtimeM2[index],
                                ref GlobalClass.lightLevelMidNight2.StopFadtimeM2[index]);
                }
                else if ((FadTime3 - Holdtime3) > 1 && Holdtime3 >= FadTime2)
                {
                    SettingFadTime(ref GlobalClass.lightLevelMidNight3.StopFadtimeH3[index],
                                GlobalClass.lightLevelMidNight3.StopHoldtimeH3[index],
                                GlobalClass.lightLevelMidNight3.StopHoldtimeM3[index],
                                ref GlobalClass.lightLevelMidNight3.StopFadtimeM3[index]);
                }
                else if ((FadTime4 - Holdtime4) > 1 && Holdtime4 >= FadTime3)
                {
                    SettingFadTime(ref GlobalClass.lightLevelMidNight4.StopFadtimeH4[index],
                                 GlobalClass.lightLevelMidNight4.StopHoldtimeH4[index],
                                 GlobalClass.lightLevelMidNight4.StopHoldtimeM4[index],
                                 ref GlobalClass.lightLevelMidNight4.StopFadtimeM4[index]);
                }
                else if ((FadTime5 - Holdtime5) > 1 && Holdtime5 >= FadTime4)
                {
                    SettingFadTime(ref GlobalClass.lightLevelMidNight5.StopFadtimeH5[index],
                                GlobalClass.lightLevelMidNight5.StopHoldtimeH5[index],
                                GlobalClass.lightLevelMidNight5.StopHoldtimeM5[index],
                                ref GlobalClass.lightLevelMidNight5.StopFadtimeM5[index]);

                }

                //上限 验证第二组
                if (Holdtime1 > Holdtime2 || FadTime1 > Holdtime2)
                {
                    // Third chain. A group's hold must not be earlier than the previous group's
                    // hold or fade. The first group found out of order takes the previous fade's
                    // hour, and that fade's minute rounded up to a quarter, since hold times move
                    // in quarter hours. For example, a previous fade of 23:20 gives a hold of
                    // 23:30.
                    GlobalClass.lightLevelMidNight2.StopHoldtimeH2[index] = GlobalClass.lightLevelMidNight1.StopFadtimeH1[index];
                    // SetingHoldAFadTime returns the rounded minute and sets IsAddHour when the
                    // minute was over 45.
                    GlobalClass.lightLevelMidNight2.StopHoldtimeM2[index] = SetingHoldAFadTime(GlobalClass.lightLevelMidNight1.StopFadtimeM1[index], ref IsAddHour);

                    // A minute over 45 rounds to :00 of the next hour, so the hour is advanced,
                    // with 23 wrapping to 0; a fade of 23:50 gives a hold of 0:00.
                    if (IsAddHour)
                    {
                        ConverHours(ref GlobalClass.lightLevelMidNight2.StopHoldtimeH2[index]);
                    }

                }
                   //验证第三组
                else if (Holdtime2 > Holdtime3 || FadTime2 > Holdtime3)
                {
                    GlobalClass.lightLevelMidNight3.StopHoldtimeH3[index] = GlobalClass.lightLevelMidNight2.StopFadtimeH2[index];
                    GlobalClass.lightLevelMidNight3.StopHoldtimeM3[index] = SetingHoldAFadTime(GlobalClass.lightLevelMidNight2.StopFadtimeM2[index], ref IsAddHour);

                    if (IsAddHour)
                    {
                        ConverHours(ref GlobalClass.lightLevelMidNight3.StopHoldtimeH3[index]);
                    }
                }
                    //验证第四组
                else if (Holdtime3 > Holdtime4 || FadTime3 > Holdtime4)
                {
                    GlobalClass.lightLevelMidNight4.StopHoldtimeH4[index] = GlobalClass.lightLevelMidNight3.StopFadtimeH3[index];
                    GlobalClass.lightLevelMidNight4.StopHoldtimeM4[index] = SetingHoldAFadTime(GlobalClass.lightLevelMidNight3.StopFadtimeM3[index], ref IsAddHour);

                    if (IsAddHour)
                    {
                        ConverHours(ref GlobalClass.lightLevelMidNight4.StopHoldtimeH4[index]);
                    }
                }
                    //验证第五组
                else if (Holdtime4 > Holdtime5 || FadTime4 > Holdtime5)
                {
                    GlobalClass.lightLevelMidNight5.StopHoldtimeH5[index] = GlobalClass.lightLevelMidNight4.StopFadtimeH4[index];
                    GlobalClass.lightLevelMidNight5.StopHoldtimeM5[index] = SetingHoldAFadTime(GlobalClass.lightLevelMidNight4.StopFadtimeM4[index], ref IsAddHour);

                    if (IsAddHour)
                    {
                        ConverHours(ref GlobalClass.lightLevelMidNight5.StopHoldtimeH5[index]);
                    }
                }

                // Reloads the hold and fade sliders from the adjusted globals. Any slider whose
                // value changes runs its handler again, which repeats these checks for that group.
                SetConrtolTime();
            }
            catch (Exception ex)
            {
                // Shows the full exception text, including its stack trace.
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                // Runs whether or not an exception occurred and moves keyboard focus off the
                // slider that was dragged.
                groupBox1.Focus();
            }

        }

        /// <summary>
        /// Absolute difference between two levels. The handlers call SetFadetimeall only when this
        /// is 30 or less, measured on the raw levels before SetFadetimeall applies its own
        /// zero-as-10 rule.
        /// </summary>
        private int RTNcah(int DIM2, int DIM1)
        {
            return Math.Abs(DIM2 - DIM1);
        }

        /// <summary>
        /// Limits one group's fade length to twice the level difference in minutes, but only when
        /// the two levels are 30 points apart or less. DIM2 is the next group's level and DIM1 is
        /// this group's level. holdetime and fadtime use the cached encoding, while HoldtimeH and
        /// HoldtimeM are the clock values the new fade is built from. Returns true only when the
        /// fade was rewritten, so the caller knows to refresh that slider.
        /// </summary>
        private bool SetFadetimeall(int DIM2, int DIM1, double holdetime, double fadtime, int HoldtimeH, int HoldtimeM, ref int StopFadtimeH, ref int StopFadtimeM)
        {
            // A level of 0 counts as 10 when measuring the difference, so levels 0 and 30 differ
            // by 20 here, not 30.
            if (DIM2 == 0)
            {
                DIM2 = 10;
            }
            if (DIM1 == 0)
            {
                DIM1 = 10;
            }

            // Levels 40 and 65 give Cah = 25, so the fade may last at most 50 minutes.
            int Cah = Math.Abs(DIM2 - DIM1);
            if (Cah <= 30)
            {
                // Splits the cached encoding back into minutes. 26.15 (2:15 after midnight) gives
                // 26 and 15, so 26*60+15 = 1575. The added 24 keeps times after midnight larger
                // than evening times.
                int holdetimeH = (int)((float)(holdetime * 100) / 100);
                int holdetimeM = (int)((float)(holdetime * 100) % 100);
                int holdetimeHM = holdetimeH * 60 + holdetimeM;
                int fadtimeH = (int)((float)(fadtime * 100) / 100);
                int fadtimeM = (int)((float)(fadtime * 100) % 100);
                int fadtimeHM = fadtimeH * 60 + fadtimeM;

                // A fade earlier than its hold is pulled up to the hold time, which leaves no fade
                // interval.
                if (fadtimeHM < holdetimeHM)
                {
                    StopFadtimeH = HoldtimeH;
                    StopFadtimeM = HoldtimeM;
                    return true;
                }
                else
                {
                    // JCTIM is the fade length in minutes. Only a length greater than Cah*2 is
                    // shortened; a shorter or equal length returns false with the fade untouched.
                    int JCTIM = fadtimeHM - holdetimeHM;
                    if (JCTIM > Cah * 2)
                    {
                        // With levels 50 and 70, Cah is 20, so the limit is 40 minutes. Hold 22:30
                        // with fade 23:30 is 60 minutes, so addTime = 30+40 = 70 and the fade
                        // becomes 23:10.
                        int addTime = HoldtimeM + Cah * 2;
                        if (addTime > 59)
                        {
                            StopFadtimeH = HoldtimeH + 1;
                            // Past 59 minutes the hour is advanced and wrapped; hold 23:40 plus 40
                            // minutes gives addTime 80, so the fade becomes 0:20. addTime is at
                            // most 59 + 60, so a single carry is enough.
                            if (StopFadtimeH >= 24)
                            {
                                StopFadtimeH = StopFadtimeH - 24;
                            }
                            StopFadtimeM = addTime - 60;
                        }
                        else
                        {
                            StopFadtimeH = HoldtimeH;
                            if (StopFadtimeH >= 24)
                            {
                                StopFadtimeH = StopFadtimeH - 24;
                            }
                            StopFadtimeM = addTime;
                        }
                        return true;
                    }
                }
            }
            // Levels more than 30 points apart, after the zero substitution, leave the fade as it
            // is.
            return false;
        }

        /// <summary>
        /// Reloads the hold and fade sliders and labels of groups 1 to 5 from the globals; the
        /// level sliders are left alone.
        /// </summary>
        private void SetConrtolTime()
        {
            //第一组
            hScrollBarHoldTim1.Value = switchTime(GlobalClass.lightLevelMidNight1.StopHoldtimeH1[index].ToString().PadLeft(2, '0'), GlobalClass.lightLevelMidNight1.StopHoldtimeM1[index].ToString().PadLeft(2, '0'));
            // As in Init, the fade slider receives only the minute. After a borrow or a carry the
            // global minute is 59 or 0, so a slider left at -1 or 60 is moved back inside the
            // range.
            hScrollBarFadTim1.Value = GlobalClass.lightLevelMidNight1.StopFadtimeM1[index];
            labelFadTim1.Text = GlobalClass.lightLevelMidNight1.StopFadtimeH1[index].ToString() + ":" + GlobalClass.lightLevelMidNight1.StopFadtimeM1[index].ToString().PadLeft(2, '0');
            labelHoldTim1.Text = GlobalClass.lightLevelMidNight1.StopHoldtimeH1[index].ToString() + ":" + GlobalClass.lightLevelMidNight1.StopHoldtimeM1[index].ToString().PadLeft(2, '0');

            //第二组
            hScrollBarHoldTim2.Value = switchTime(GlobalClass.lightLevelMidNight2.StopHoldtimeH2[index].ToString().PadLeft(2, '0'), GlobalClass.lightLevelMidNight2.StopHoldtimeM2[index].ToString().PadLeft(2, '0'));
            labelHoldTim2.Text = GlobalClass.lightLevelMidNight2.StopHoldtimeH2[index].ToString() + ":" + GlobalClass.lightLevelMidNight2.StopHoldtimeM2[index].ToString().PadLeft(2, '0');
            hScrollBarFadTim2.Value = GlobalClass.lightLevelMidNight2.StopFadtimeM2[index];
            labelFadTim2.Text = GlobalClass.lightLevelMidNight2.StopFadtimeH2[index] + ":" + GlobalClass.lightLevelMidNight2.StopFadtimeM2[index].ToString().PadLeft(2, '0');

            //第三组
            hScrollBarHoldTim3.Value = switchTime(GlobalClass.lightLevelMidNight3.StopHoldtimeH3[index].ToString().PadLeft(2, '0'), GlobalClass.lightLevelMidNight3.StopHoldtimeM3[index].ToString().PadLeft(2, '0'));
            labelHoldTim3.Text = GlobalClass.lightLevelMidNight3.StopHoldtimeH3[index].ToString() + ":" + GlobalClass.lightLevelMidNight3.StopHoldtimeM3[index].ToString().PadLeft(2, '0');
            hScrollBarFadTim3.Value = GlobalClass.lightLevelMidNight3.StopFadtimeM3[index];
            labelFadTim3.Text = GlobalClass.lightLevelMidNight3.StopFadtimeH3[index] + ":" + GlobalClass.lightLevelMidNight3.StopFadtimeM3[index].ToString().PadLeft(2, '0');

            //第四组
            hScrollBarHoldTim4.Value = switchTime(GlobalClass.lightLevelMidNight4.StopHoldtimeH4[index].ToString().PadLeft(2, '0'), GlobalClass.lightLevelMidNight4.StopHoldtimeM4[index].ToString().PadLeft(2, '0'));
            labelHoldTim4.Text = GlobalClass.lightLevelMidNight4.StopHoldtimeH4[index].ToString() + ":" + GlobalClass.lightLevelMidNight4.StopHoldtimeM4[index].ToString().PadLeft(2, '0');
            hScrollBarFadTim4.Value = GlobalClass.lightLevelMidNight4.StopFadtimeM4[index];
            labelFadTim4.Text = GlobalClass.lightLevelMidNight4.StopFadtimeH4[index] + ":" + GlobalClass.lightLevelMidNight4.StopFadtimeM4[index].ToString().PadLeft(2, '0');

            //第五组
            hScrollBarHoldTim5.Value = switchTime(GlobalClass.lightLevelMidNight5.StopHoldtimeH5[index].ToString().PadLeft(2, '0'), GlobalClass.lightLevelMidNight5.StopHoldtimeM5[index].ToString().PadLeft(2, '0'));
            labelHoldTim5.Text = GlobalClass.lightLevelMidNight5.StopHoldtimeH5[index] + ":" + GlobalClass.lightLevelMidNight5.StopHoldtimeM5[index].ToString().PadLeft(2, '0');
            hScrollBarFadTim5.Value = GlobalClass.lightLevelMidNight5.StopFadtimeM5[index];
            labelFadTim5.Text = GlobalClass.lightLevelMidNight5.StopFadtimeH5[index] + ":" + GlobalClass.lightLevelMidNight5.StopFadtimeM5[index].ToString().PadLeft(2, '0');
        }

        //设置时间
        private void SetlevelTime()
        {
            // Caches each group's hold and fade as hours + minutes/100. Minutes never go above 59,
            // so the order within an hour is kept, but differences between these numbers are not
            // minutes.
            Holdtime1 = GlobalClass.lightLevelMidNight1.StopHoldtimeH1[index] + GlobalClass.lightLevelMidNight1.StopHoldtimeM1[index] / 100f;
            FadTime1 = GlobalClass.lightLevelMidNight1.StopFadtimeH1[index] + GlobalClass.lightLevelMidNight1.StopFadtimeM1[index] / 100f;

            Holdtime2 = GlobalClass.lightLevelMidNight2.StopHoldtimeH2[index] + GlobalClass.lightLevelMidNight2.StopHoldtimeM2[index] / 100f;
            FadTime2 = GlobalClass.lightLevelMidNight2.StopFadtimeH2[index] + GlobalClass.lightLevelMidNight2.StopFadtimeM2[index] / 100f;

            Holdtime3 = GlobalClass.lightLevelMidNight3.StopHoldtimeH3[index] + GlobalClass.lightLevelMidNight3.StopHoldtimeM3[index] / 100f;
            FadTime3 = GlobalClass.lightLevelMidNight3.StopFadtimeH3[index] + GlobalClass.lightLevelMidNight3.StopFadtimeM3[index] / 100f;

            Holdtime4 = GlobalClass.lightLevelMidNight4.StopHoldtimeH4[index] + GlobalClass.lightLevelMidNight4.StopHoldtimeM4[index] / 100f;
            FadTime4 = GlobalClass.lightLevelMidNight4.StopFadtimeH4[index] + GlobalClass.lightLevelMidNight4.StopFadtimeM4[index] / 100f;

            Holdtime5 = GlobalClass.lightLevelMidNight5.StopHoldtimeH5[index] + GlobalClass.lightLevelMidNight5.StopHoldtimeM5[index] / 100f;
            FadTime5 = GlobalClass.lightLevelMidNight5.StopFadtimeH5[index] + GlobalClass.lightLevelMidNight5.StopFadtimeM5[index] / 100f;

            // Times before 15:00 are shifted by 24, so 2:15 becomes 26.15 and sorts after 22:30
            // (22.3) in the comparisons that follow.
            ConvertHours(ref Holdtime1);
            ConvertHours(ref FadTime1);

            ConvertHours(ref Holdtime2);
            ConvertHours(ref FadTime2);

            ConvertHours(ref Holdtime3);
            ConvertHours(ref FadTime3);

            ConvertHours(ref Holdtime4);
            ConvertHours(ref FadTime4);

            ConvertHours(ref Holdtime5);
            ConvertHours(ref FadTime5);

            // Any hold or fade later than 10:00 next morning is reset to 10:00 in the globals. The
            // cached doubles keep their old value until SetlevelTime runs again.
            SetTimeMode(Holdtime1, FadTime1, ref GlobalClass.lightLevelMidNight1.StopHoldtimeH1[index], ref GlobalClass.lightLevelMidNight1.StopHoldtimeM1[index], ref GlobalClass.lightLevelMidNight1.StopFadtimeH1[index], ref GlobalClass.lightLevelMidNight1.StopFadtimeM1[index]);

            SetTimeMode(Holdtime2, FadTime2, ref GlobalClass.lightLevelMidNight2.StopHoldtimeH2[index], ref GlobalClass.lightLevelMidNight2.StopHoldtimeM2[index], ref GlobalClass.lightLevelMidNight2.StopFadtimeH2[index], ref GlobalClass.lightLevelMidNight2.StopFadtimeM2[index]);

            SetTimeMode(Holdtime3, FadTime3, ref GlobalClass.lightLevelMidNight3.StopHoldtimeH3[index], ref GlobalClass.lightLevelMidNight3.StopHoldtimeM3[index], ref GlobalClass.lightLevelMidNight3.StopFadtimeH3[index], ref GlobalClass.lightLevelMidNight3.StopFadtimeM3[index]);

            SetTimeMode(Holdtime4, FadTime4, ref GlobalClass.lightLevelMidNight4.StopHoldtimeH4[index], ref GlobalClass.lightLevelMidNight4.StopHoldtimeM4[index], ref GlobalClass.lightLevelMidNight4.StopFadtimeH4[index], ref GlobalClass.lightLevelMidNight4.StopFadtimeM4[index]);

            SetTimeMode(Holdtime5, FadTime5, ref GlobalClass.lightLevelMidNight5.StopHoldtimeH5[index], ref GlobalClass.lightLevelMidNight5.StopHoldtimeM5[index], ref GlobalClass.lightLevelMidNight5.StopFadtimeH5[index], ref GlobalClass.lightLevelMidNight5.StopFadtimeM5[index]);

        }

        /// <summary>
        /// 34 is 10:00 in the shifted encoding. Only values above it are reset, so 10:00 itself is
        /// kept, while 10:15 (34.15) becomes 10:00.
        /// </summary>
        private void SetTimeMode(double holdtime, double fadtime, ref int holdtimeHours, ref int holdMinutes, ref int fadtimehours, ref int fadMinutes)
        {
            if (holdtime > 34)
            {
                holdtimeHours = 10;
                holdMinutes = 0;
            }
            if (fadtime > 34)
            {
                fadtimehours = 10;
                fadMinutes = 0;
            }
        }


        /// <summary>
        /// Rounds a fade minute up to the next quarter, for use as the following group's hold
        /// minute. 0 stays 0, 1 to 15 give 15, 16 to 30 give 30, and 31 to 45 give 45. 46 or more
        /// give 0 and set IsAddHour.
        /// </summary>
        private int SetingHoldAFadTime(int fadtime, ref bool IsAddHour)
        {
            // Cleared first, so a flag left over from an earlier call is never reused.
            IsAddHour = false;
            int fadM = 0;

            if (fadtime == 0)
            {
                fadM = 0;
            }
            else if (fadtime <= 15)
            {
                fadM = 15;
            }
            else if (fadtime <= 30)
            {
                fadM = 30;
            }
            else if (fadtime <= 45)
            {
                fadM = 45;
            }
            else
            {
                // The caller must advance the hour through ConverHours when this branch is taken.
                fadM = 0;
                IsAddHour = true;
            }


            return fadM;

        }

        /// <summary>
        /// Adds one hour on a 24-hour clock: 23 becomes 0, and any other value n becomes n+1.
        /// </summary>
        private void ConverHours(ref int HoldHours)
        {
            if (HoldHours == 23)
            {
                HoldHours = 0;
            }
            else
            {
                HoldHours++;
            }
        }

        //查询设置下限时间的小时
        private void SettingFadTime(ref int FadHours, int HoldHours, int HoldMinutes, ref int FadMinutes)
        {
            // Sets the fade to one hour after the given hold, keeping its minutes, with 23
            // wrapping to 0. The fade handlers also call this with the fade's own hour and 0
            // minutes to carry a slider at 60, so 22:60 becomes 23:00.
            if (HoldHours == 23)
            {
                FadHours = 0;
            }
            else
            {
                FadHours = HoldHours + 1;
            }

            FadMinutes = HoldMinutes;

        }

        //设置最小fadtim时间
        private void SettingMinFadtime(ref int FadMinutes, ref int FadHours)
        {
            // Borrows from the hour when the fade slider reaches -1: the minute becomes 59 and the
            // hour steps back, with 0 wrapping to 23, so 23:-1 becomes 22:59.
            FadMinutes = 59;
            if (FadHours == 0)
            {
                FadHours = FadHours + 23;
            }
            else
            {
                FadHours = FadHours - 1;
            }

        }

        /// <summary>
        /// Only values under 15 are shifted; 15.00 to 23.59 keep their value.
        /// </summary>
        private void ConvertHours(ref double hours)
        {
            if (hours < 15)
            {
                hours = hours + 24;
            }
        }

        /// <summary>
        /// Runs whenever the first level slider changes, including changes made from code. It
        /// stores the level and lets SetDim adjust all six levels. It then refreshes the cache,
        /// rechecks group 1's fade against the gap between levels 1 and 2, and redraws the chart.
        /// </summary>
        private void hScrollBarDim1_Scroll(object sender, EventArgs e)
        {
            GlobalClass.lightLevelMidNight1.Dim1[index] = hScrollBarDim1.Value;

            //第一组
            labelDim1.Text = hScrollBarDim1.Value.ToString() + "%";
            // SetDim runs before the cap below, so the cap uses the levels as SetDim left them. If
            // SetDim moves this slider, this handler runs again with the new value.
            SetDim();
            SetlevelTime();

            #region
            //第二组
            if (RTNcah(GlobalClass.lightLevelMidNight2.Dim2[index], GlobalClass.lightLevelMidNight1.Dim1[index]) <= 30)
            {
                // Group 1's fade is capped by the gap between levels 1 and 2.
                Rtnflag = SetFadetimeall(GlobalClass.lightLevelMidNight2.Dim2[index], GlobalClass.lightLevelMidNight1.Dim1[index], Holdtime1, FadTime1, GlobalClass.lightLevelMidNight1.StopHoldtimeH1[index], GlobalClass.lightLevelMidNight1.StopHoldtimeM1[index], ref GlobalClass.lightLevelMidNight1.StopFadtimeH1[index], ref GlobalClass.lightLevelMidNight1.StopFadtimeM1[index]);
                // Rtnflag keeps SetFadetimeall's last result, and the fade slider and label are
                // refreshed only after a rewrite. Assigning the slider raises
                // hScrollBarFadTim1_ValueChanged, which in turn runs SliderSetting.
                if (Rtnflag)
                {
                    hScrollBarFadTim1.Value = GlobalClass.lightLevelMidNight1.StopFadtimeM1[index];
                    labelFadTim1.Text = GlobalClass.lightLevelMidNight1.StopFadtimeH1[index] + ":" + GlobalClass.lightLevelMidNight1.StopFadtimeM1[index].ToString().PadLeft(2, '0');
                }
            }
            #endregion

            // Redraws this slot on the chart using the window times read in the constructor or by
            // the reset button.
            ClassCommonUnit.DarwMidNightTime(chartTim, MidNightStartTime, MidNightEndTime, index);
        }

        //第一组时间显示
        private void hScrollBarHoldTim1_ValueChanged(object sender, EventArgs e)
        {
            // The slider step becomes label text, and the stored hold hour and minute are then
            // parsed back from that text.
            labelHoldTim1.Text = ReturnHodeTim(hScrollBarHoldTim1.Value);

            //计算向上时间
            GlobalClass.lightLevelMidNight1.StopHoldtimeH1[index] = Convert.ToInt16(labelHoldTim1.Text.Substring(0, labelHoldTim1.Text.IndexOf(":")));
            // The minute is always the two characters after the colon, as ReturnHodeTim writes
            // them.
            GlobalClass.lightLevelMidNight1.StopHoldtimeM1[index] = Convert.ToInt16(labelHoldTim1.Text.Substring(labelHoldTim1.Text.IndexOf(":") + 1, 2));

            SetlevelTime();

            #region
            //第二组
            if (RTNcah(GlobalClass.lightLevelMidNight2.Dim2[index], GlobalClass.lightLevelMidNight1.Dim1[index]) <= 30)
            {
                // A new hold changes group 1's fade gap, so the cap against levels 1 and 2 is
                // checked again. Its result is not read here, because SliderSetting below reloads
                // every hold and fade slider from the globals.
                Rtnflag = SetFadetimeall(GlobalClass.lightLevelMidNight2.Dim2[index], GlobalClass.lightLevelMidNight1.Dim1[index], Holdtime1, FadTime1, GlobalClass.lightLevelMidNight1.StopHoldtimeH1[index], GlobalClass.lightLevelMidNight1.StopHoldtimeM1[index], ref GlobalClass.lightLevelMidNight1.StopFadtimeH1[index], ref GlobalClass.lightLevelMidNight1.StopFadtimeM1[index]);
            }
            #endregion

            // Puts the neighbouring groups back in order around the new hold and reloads the
            // sliders.
            SliderSetting();

            ClassCommonUnit.DarwMidNightTime(chartTim, MidNightStartTime, MidNightEndTime, index);

        }

        //第一组下限欠值
        private void hScrollBarFadTim1_ValueChanged(object sender, EventArgs e)
        {
            // The slider value is taken as the fade minute; the fade hour is kept from before.
            GlobalClass.lightLevelMidNight1.StopFadtimeM1[index] = hScrollBarFadTim1.Value;

            // At 15:00, the start of the schedule, a minute of 0 or -1 stays at 15:00 instead of
            // borrowing into 14:59.
            if (GlobalClass.lightLevelMidNight1.StopFadtimeM1[index] <= 0 && GlobalClass.lightLevelMidNight1.StopFadtimeH1[index] == 15)
            {
                GlobalClass.lightLevelMidNight1.StopFadtimeM1[index] = 0;
                GlobalClass.lightLevelMidNight1.StopFadtimeH1[index] = 15;
            }
            else if (GlobalClass.lightLevelMidNight1.StopFadtimeM1[index] == -1)
            {
                // -1 borrows an hour, so 23:-1 becomes 22:59.
                SettingMinFadtime(ref GlobalClass.lightLevelMidNight1.StopFadtimeM1[index], ref GlobalClass.lightLevelMidNight1.StopFadtimeH1[index]);
            }
            else if (GlobalClass.lightLevelMidNight1.StopFadtimeM1[index] == 60)
            {
                // 60 carries into the next hour, so 22:60 becomes 23:00.
                SettingFadTime(ref GlobalClass.lightLevelMidNight1.StopFadtimeH1[index], GlobalClass.lightLevelMidNight1.StopFadtimeH1[index], 0, ref GlobalClass.lightLevelMidNight1.StopFadtimeM1[index]);
            }

            // Recomputed after the borrow or carry, so the cap and the ordering checks see the
            // corrected fade.
            SetlevelTime();

            #region
            //第二组
            if (RTNcah(GlobalClass.lightLevelMidNight2.Dim2[index], GlobalClass.lightLevelMidNight1.Dim1[index]) <= 30)
            {
                // The cap may shorten the fade that was just set; SliderSetting below writes the
                // result back to the slider.
                SetFadetimeall(GlobalClass.lightLevelMidNight2.Dim2[index], GlobalClass.lightLevelMidNight1.Dim1[index], Holdtime1, FadTime1, GlobalClass.lightLevelMidNight1.StopHoldtimeH1[index], GlobalClass.lightLevelMidNight1.StopHoldtimeM1[index], ref GlobalClass.lightLevelMidNight1.StopFadtimeH1[index], ref GlobalClass.lightLevelMidNight1.StopFadtimeM1[index]);
            }
            #endregion

            SliderSetting();

            // SetgradualDim is applied only to groups whose fade differs from their hold, and this
            // change may have opened or closed that gap, so the levels are adjusted again.
            SetDim();

            ClassCommonUnit.DarwMidNightTime(chartTim, MidNightStartTime, MidNightEndTime, index);

        }

        //第二组
        private void hScrollBarDim2_Scroll(object sender, EventArgs e)
        {
            // Level 2 lies between two fade gaps, so both are checked again: group 2's fade
            // against levels 2 and 3, then group 1's fade against levels 1 and 2.
            GlobalClass.lightLevelMidNight2.Dim2[index] = hScrollBarDim2.Value;

            labelDim2.Text = hScrollBarDim2.Value.ToString() + "%";
            SetDim();
            SetlevelTime();

            #region
            // Group 2's own fade, capped by the gap up to level 3.
            if (RTNcah(GlobalClass.lightLevelMidNight3.Dim3[index], GlobalClass.lightLevelMidNight2.Dim2[index]) <= 30)
            {
                Rtnflag = SetFadetimeall(GlobalClass.lightLevelMidNight3.Dim3[index], GlobalClass.lightLevelMidNight2.Dim2[index], Holdtime2, FadTime2, GlobalClass.lightLevelMidNight2.StopHoldtimeH2[index], GlobalClass.lightLevelMidNight2.StopHoldtimeM2[index], ref GlobalClass.lightLevelMidNight2.StopFadtimeH2[index], ref GlobalClass.lightLevelMidNight2.StopFadtimeM2[index]);

                if (Rtnflag)
                {
                    hScrollBarFadTim2.Value = GlobalClass.lightLevelMidNight2.StopFadtimeM2[index];
                    labelFadTim2.Text = GlobalClass.lightLevelMidNight2.StopFadtimeH2[index] + ":" + GlobalClass.lightLevelMidNight2.StopFadtimeM2[index].ToString().PadLeft(2, '0');
                }
            }
            #endregion

            // Group 1's fade, capped by the gap up to level 2, using the Holdtime1 and FadTime1
            // values that SetlevelTime refreshed above.
            if (RTNcah(GlobalClass.lightLevelMidNight2.Dim2[index], GlobalClass.lightLevelMidNight1.Dim1[index]) <= 30)
            {
                Rtnflag = SetFadetimeall(GlobalClass.lightLevelMidNight2.Dim2[index], GlobalClass.lightLevelMidNight1.Dim1[index], Holdtime1, FadTime1, GlobalClass.lightLevelMidNight1.StopHoldtimeH1[index], GlobalClass.lightLevelMidNight1.StopHoldtimeM1[index], ref GlobalClass.lightLevelMidNight1.StopFadtimeH1[index], ref GlobalClass.lightLevelMidNight1.StopFadtimeM1[index]);
                if (Rtnflag)
                {
                    hScrollBarFadTim1.Value = GlobalClass.lightLevelMidNight1.StopFadtimeM1[index];
                    labelFadTim1.Text = GlobalClass.lightLevelMidNight1.StopFadtimeH1[index] + ":" + GlobalClass.lightLevelMidNight1.StopFadtimeM1[index].ToString().PadLeft(2, '0');
                }
            }
            ClassCommonUnit.DarwMidNightTime(chartTim, MidNightStartTime, MidNightEndTime, index);
        }

        //第二组时间
        private void hScrollBarHoldTim2_ValueChanged(object sender, EventArgs e)
        {
            // Same flow as group 1's hold handler, with the cap measured between levels 2 and 3.
            labelHoldTim2.Text = ReturnHodeTim(hScrollBarHoldTim2.Value);

            //计算向上时间
            GlobalClass.lightLevelMidNight2.StopHoldtimeH2[index] = Convert.ToInt16(labelHoldTim2.Text.Substring(0, labelHoldTim2.Text.IndexOf(":")));
            GlobalClass.lightLevelMidNight2.StopHoldtimeM2[index] = Convert.ToInt16(labelHoldTim2.Text.Substring(labelHoldTim2.Text.IndexOf(":") + 1, 2));

            SetlevelTime();

            #region
            if (RTNcah(GlobalClass.lightLevelMidNight3.Dim3[index], GlobalClass.lightLevelMidNight2.Dim2[index]) <= 30)
            {
                SetFadetimeall(GlobalClass.lightLevelMidNight3.Dim3[index], GlobalClass.lightLevelMidNight2.Dim2[index], Holdtime2, FadTime2, GlobalClass.lightLevelMidNight2.StopHoldtimeH2[index], GlobalClass.lightLevelMidNight2.StopHoldtimeM2[index], ref GlobalClass.lightLevelMidNight2.StopFadtimeH2[index], ref GlobalClass.lightLevelMidNight2.StopFadtimeM2[index]);
            }
            #endregion

            SliderSetting();

            ClassCommonUnit.DarwMidNightTime(chartTim, MidNightStartTime, MidNightEndTime, index);
        }

        //第二组下限欠值
        private void hScrollBarFadTim2_ValueChanged(object sender, EventArgs e)
        {

            // Same flow as group 1's fade handler, applied to group 2's fade time.
            GlobalClass.lightLevelMidNight2.StopFadtimeM2[index] = hScrollBarFadTim2.Value;

            // Keeps 15:00 from borrowing into 14:59, as for group 1.
            if (GlobalClass.lightLevelMidNight2.StopFadtimeM2[index] <= 0 && GlobalClass.lightLevelMidNight2.StopFadtimeH2[index] == 15)
            {
                GlobalClass.lightLevelMidNight2.StopFadtimeM2[index] = 0;
                GlobalClass.lightLevelMidNight2.StopFadtimeH2[index] = 15;
            }
            else if (GlobalClass.lightLevelMidNight2.StopFadtimeM2[index] == -1)
            {
                SettingMinFadtime(ref GlobalClass.lightLevelMidNight2.StopFadtimeM2[index], ref GlobalClass.lightLevelMidNight2.StopFadtimeH2[index]);
            }
            else if (GlobalClass.lightLevelMidNight2.StopFadtimeM2[index] == 60)
            {
                SettingFadTime(ref GlobalClass.lightLevelMidNight2.StopFadtimeH2[index], GlobalClass.lightLevelMidNight2.StopFadtimeH2[index], 0, ref GlobalClass.lightLevelMidNight2.StopFadtimeM2[index]);
            }

            SetlevelTime();

            #region
            if (RTNcah(GlobalClass.lightLevelMidNight3.Dim3[index], GlobalClass.lightLevelMidNight2.Dim2[index]) <= 30)
            {
                // Group 2's fade is capped against levels 2 and 3 after the borrow or carry.
                SetFadetimeall(GlobalClass.lightLevelMidNight3.Dim3[index], GlobalClass.lightLevelMidNight2.Dim2[index], Holdtime2, FadTime2, GlobalClass.lightLevelMidNight2.StopHoldtimeH2[index], GlobalClass.lightLevelMidNight2.StopHoldtimeM2[index], ref GlobalClass.lightLevelMidNight2.StopFadtimeH2[index], ref GlobalClass.lightLevelMidNight2.StopFadtimeM2[index]);
            }
            #endregion

            SliderSetting();

            SetDim();

            ClassCommonUnit.DarwMidNightTime(chartTim, MidNightStartTime, MidNightEndTime, index);
        }

        //第三组
        private void hScrollBarDim3_Scroll(object sender, EventArgs e)
        {
            // Level 3 affects two gaps: group 3's fade against level 4, and group 2's fade against
            // level 3.
            GlobalClass.lightLevelMidNight3.Dim3[index] = hScrollBarDim3.Value;

            labelDim3.Text = hScrollBarDim3.Value.ToString() + "%";
            SetDim();
            SetlevelTime();

            #region
            if (RTNcah(GlobalClass.lightLevelMidNight4.Dim4[index], GlobalClass.lightLevelMidNight3.Dim3[index]) <= 30)
            {
                Rtnflag = SetFadetimeall(GlobalClass.lightLevelMidNight4.Dim4[index], GlobalClass.lightLevelMidNight3.Dim3[index], Holdtime3, FadTime3, GlobalClass.lightLevelMidNight3.StopHoldtimeH3[index], GlobalClass.lightLevelMidNight3.StopHoldtimeM3[index], ref GlobalClass.lightLevelMidNight3.StopFadtimeH3[index], ref GlobalClass.lightLevelMidNight3.StopFadtimeM3[index]);
                if (Rtnflag)
                {
                    hScrollBarFadTim3.Value = GlobalClass.lightLevelMidNight3.StopFadtimeM3[index];
                    labelFadTim3.Text = GlobalClass.lightLevelMidNight3.StopFadtimeH3[index] + ":" + GlobalClass.lightLevelMidNight3.StopFadtimeM3[index].ToString().PadLeft(2, '0');
                }
            }
            #endregion

            // Group 2's fade, now measured against the new level 3.
            if (RTNcah(GlobalClass.lightLevelMidNight3.Dim3[index], GlobalClass.lightLevelMidNight2.Dim2[index]) <= 30)
            {
                Rtnflag = SetFadetimeall(GlobalClass.lightLevelMidNight3.Dim3[index], GlobalClass.lightLevelMidNight2.Dim2[index], Holdtime2, FadTime2, GlobalClass.lightLevelMidNight2.StopHoldtimeH2[index], GlobalClass.lightLevelMidNight2.StopHoldtimeM2[index], ref GlobalClass.lightLevelMidNight2.StopFadtimeH2[index], ref GlobalClass.lightLevelMidNight2.StopFadtimeM2[index]);
                if (Rtnflag)
                {
                    hScrollBarFadTim2.Value = GlobalClass.lightLevelMidNight2.StopFadtimeM2[index];
                    labelFadTim2.Text = GlobalClass.lightLevelMidNight2.StopFadtimeH2[index] + ":" + GlobalClass.lightLevelMidNight2.StopFadtimeM2[index].ToString().PadLeft(2, '0');
                }
            }

            ClassCommonUnit.DarwMidNightTime(chartTim, MidNightStartTime, MidNightEndTime, index);
        }

        //第三组显示时间
        private void hScrollBarHoldTim3_ValueChanged(object sender, EventArgs e)
        {
            // Same flow as the other hold handlers, with the cap measured between levels 3 and 4.
            labelHoldTim3.Text = ReturnHodeTim(hScrollBarHoldTim3.Value);

            //计算向上时间
            GlobalClass.lightLevelMidNight3.StopHoldtimeH3[index] = Convert.ToInt16(labelHoldTim3.Text.Substring(0, labelHoldTim3.Text.IndexOf(":")));
            GlobalClass.lightLevelMidNight3.StopHoldtimeM3[index] = Convert.ToInt16(labelHoldTim3.Text.Substring(labelHoldTim3.Text.IndexOf(":") + 1, 2));

            SetlevelTime();

            #region
            if (RTNcah(GlobalClass.lightLevelMidNight4.Dim4[index], GlobalClass.lightLevelMidNight3.Dim3[index]) <= 30)
            {
                SetFadetimeall(GlobalClass.lightLevelMidNight4.Dim4[index], GlobalClass.lightLevelMidNight3.Dim3[index], Holdtime3, FadTime3, GlobalClass.lightLevelMidNight3.StopHoldtimeH3[index], GlobalClass.lightLevelMidNight3.StopHoldtimeM3[index], ref GlobalClass.lightLevelMidNight3.StopFadtimeH3[index], ref GlobalClass.lightLevelMidNight3.StopFadtimeM3[index]);
            }
            #endregion

            SliderSetting();

            ClassCommonUnit.DarwMidNightTime(chartTim, MidNightStartTime, MidNightEndTime, index);

        }

        //第三组下限欠值
        private void hScrollBarFadTim3_ValueChanged(object sender, EventArgs e)
        {
            // Same flow as group 1's fade handler, applied to group 3.
            GlobalClass.lightLevelMidNight3.StopFadtimeM3[index] = hScrollBarFadTim3.Value;

            if (GlobalClass.lightLevelMidNight3.StopFadtimeM3[index] <= 0 && GlobalClass.lightLevelMidNight3.StopFadtimeH3[index] == 15)
            {
                GlobalClass.lightLevelMidNight3.StopFadtimeM3[index] = 0;
                GlobalClass.lightLevelMidNight3.StopFadtimeH3[index] = 15;
            }
            else if (GlobalClass.lightLevelMidNight3.StopFadtimeM3[index] == -1)
            {
                SettingMinFadtime(ref GlobalClass.lightLevelMidNight3.StopFadtimeM3[index], ref GlobalClass.lightLevelMidNight3.StopFadtimeH3[index]);
            }
            else if (GlobalClass.lightLevelMidNight3.StopFadtimeM3[index] == 60)
            {
                SettingFadTime(ref GlobalClass.lightLevelMidNight3.StopFadtimeH3[index], GlobalClass.lightLevelMidNight3.StopFadtimeH3[index], 0, ref GlobalClass.lightLevelMidNight3.StopFadtimeM3[index]);
            }

            SetlevelTime();

            #region
            if (RTNcah(GlobalClass.lightLevelMidNight4.Dim4[index], GlobalClass.lightLevelMidNight3.Dim3[index]) <= 30)
            {
                // Group 3's fade is capped against levels 3 and 4.
                SetFadetimeall(GlobalClass.lightLevelMidNight4.Dim4[index], GlobalClass.lightLevelMidNight3.Dim3[index], Holdtime3, FadTime3, GlobalClass.lightLevelMidNight3.StopHoldtimeH3[index], GlobalClass.lightLevelMidNight3.StopHoldtimeM3[index], ref GlobalClass.lightLevelMidNight3.StopFadtimeH3[index], ref GlobalClass.lightLevelMidNight3.StopFadtimeM3[index]);
            }
            #endregion

            SliderSetting();

            SetDim();

            ClassCommonUnit.DarwMidNightTime(chartTim, MidNightStartTime, MidNightEndTime, index);

        }

        //第四组
        private void hScrollBarDim4_Scroll(object sender, EventArgs e)
        {
            // Level 4 affects group 4's fade against level 5 and group 3's fade against level 4.
            GlobalClass.lightLevelMidNight4.Dim4[index] = hScrollBarDim4.Value;

            labelDim4.Text = hScrollBarDim4.Value.ToString() + "%";
            SetDim();
            SetlevelTime();

            #region
            if (RTNcah(GlobalClass.lightLevelMidNight5.Dim5[index], GlobalClass.lightLevelMidNight4.Dim4[index]) <= 30)
            {
                Rtnflag = SetFadetimeall(GlobalClass.lightLevelMidNight5.Dim5[index], GlobalClass.lightLevelMidNight4.Dim4[index], Holdtime4, FadTime4, GlobalClass.lightLevelMidNight4.StopHoldtimeH4[index], GlobalClass.lightLevelMidNight4.StopHoldtimeM4[index], ref GlobalClass.lightLevelMidNight4.StopFadtimeH4[index], ref GlobalClass.lightLevelMidNight4.StopFadtimeM4[index]);
                if (Rtnflag)
                {
                    hScrollBarFadTim4.Value = GlobalClass.lightLevelMidNight4.StopFadtimeM4[index];
                    labelFadTim4.Text = GlobalClass.lightLevelMidNight4.StopFadtimeH4[index] + ":" + GlobalClass.lightLevelMidNight4.StopFadtimeM4[index].ToString().PadLeft(2, '0');
                }
            }
            #endregion

            // Group 3's fade, measured against the new level 4.
            if (RTNcah(GlobalClass.lightLevelMidNight4.Dim4[index], GlobalClass.lightLevelMidNight3.Dim3[index]) <= 30)
            {
                Rtnflag = SetFadetimeall(GlobalClass.lightLevelMidNight4.Dim4[index], GlobalClass.lightLevelMidNight3.Dim3[index], Holdtime3, FadTime3, GlobalClass.lightLevelMidNight3.StopHoldtimeH3[index], GlobalClass.lightLevelMidNight3.StopHoldtimeM3[index], ref GlobalClass.lightLevelMidNight3.StopFadtimeH3[index], ref GlobalClass.lightLevelMidNight3.StopFadtimeM3[index]);
                if (Rtnflag)
                {
                    hScrollBarFadTim3.Value = GlobalClass.lightLevelMidNight3.StopFadtimeM3[index];
                    labelFadTim3.Text = GlobalClass.lightLevelMidNight3.StopFadtimeH3[index] + ":" + GlobalClass.lightLevelMidNight3.StopFadtimeM3[index].ToString().PadLeft(2, '0');
                }
            }

            ClassCommonUnit.DarwMidNightTime(chartTim, MidNightStartTime, MidNightEndTime, index);
        }

        //第四组显示时间
        private void hScrollBarHoldTim4_ValueChanged(object sender, EventArgs e)
        {
            // Same flow as the other hold handlers, with the cap measured between levels 4 and 5.
            labelHoldTim4.Text = ReturnHodeTim(hScrollBarHoldTim4.Value);

            //计算向上时间
            GlobalClass.lightLevelMidNight4.StopHoldtimeH4[index] = Convert.ToInt16(labelHoldTim4.Text.Substring(0, labelHoldTim4.Text.IndexOf(":")));
            GlobalClass.lightLevelMidNight4.StopHoldtimeM4[index] = Convert.ToInt16(labelHoldTim4.Text.Substring(labelHoldTim4.Text.IndexOf(":") + 1, 2));

            SetlevelTime();

            #region
            if (RTNcah(GlobalClass.lightLevelMidNight5.Dim5[index], GlobalClass.lightLevelMidNight4.Dim4[index]) <= 30)
            {
                SetFadetimeall(GlobalClass.lightLevelMidNight5.Dim5[index], GlobalClass.lightLevelMidNight4.Dim4[index], Holdtime4, FadTime4, GlobalClass.lightLevelMidNight4.StopHoldtimeH4[index], GlobalClass.lightLevelMidNight4.StopHoldtimeM4[index], ref GlobalClass.lightLevelMidNight4.StopFadtimeH4[index], ref GlobalClass.lightLevelMidNight4.StopFadtimeM4[index]);
            }
            #endregion

            SliderSetting();

            ClassCommonUnit.DarwMidNightTime(chartTim, MidNightStartTime, MidNightEndTime, index);

        }

        //第四组下限欠值
        private void hScrollBarFadTim4_ValueChanged(object sender, EventArgs e)
        {

            // Same flow as group 1's fade handler, applied to group 4.
            GlobalClass.lightLevelMidNight4.StopFadtimeM4[index] = hScrollBarFadTim4.Value;

            if (GlobalClass.lightLevelMidNight4.StopFadtimeM4[index] <= 0 && GlobalClass.lightLevelMidNight4.StopFadtimeH4[index] == 15)
            {
                GlobalClass.lightLevelMidNight4.StopFadtimeM4[index] = 0;
                GlobalClass.lightLevelMidNight4.StopFadtimeH4[index] = 15;
            }
            else if (GlobalClass.lightLevelMidNight4.StopFadtimeM4[index] == -1)
            {
                SettingMinFadtime(ref GlobalClass.lightLevelMidNight4.StopFadtimeM4[index], ref GlobalClass.lightLevelMidNight4.StopFadtimeH4[index]);
            }
            else if (GlobalClass.lightLevelMidNight4.StopFadtimeM4[index] == 60)
            {
                SettingFadTime(ref GlobalClass.lightLevelMidNight4.StopFadtimeH4[index], GlobalClass.lightLevelMidNight4.StopFadtimeH4[index], 0, ref GlobalClass.lightLevelMidNight4.StopFadtimeM4[index]);
            }

            SetlevelTime();

            #region
            if (RTNcah(GlobalClass.lightLevelMidNight5.Dim5[index], GlobalClass.lightLevelMidNight4.Dim4[index]) <= 30)
            {
                // Group 4's fade is capped against levels 4 and 5.
                SetFadetimeall(GlobalClass.lightLevelMidNight5.Dim5[index], GlobalClass.lightLevelMidNight4.Dim4[index], Holdtime4, FadTime4, GlobalClass.lightLevelMidNight4.StopHoldtimeH4[index], GlobalClass.lightLevelMidNight4.StopHoldtimeM4[index], ref GlobalClass.lightLevelMidNight4.StopFadtimeH4[index], ref GlobalClass.lightLevelMidNight4.StopFadtimeM4[index]);
            }
            #endregion

            SliderSetting();

            SetDim();

            ClassCommonUnit.DarwMidNightTime(chartTim, MidNightStartTime, MidNightEndTime, index);
        }

        //第五组
        private void hScrollBarDim5_Scroll(object sender, EventArgs e)
        {
            // Level 5 affects group 5's fade against level 6 and group 4's fade against level 5.
            GlobalClass.lightLevelMidNight5.Dim5[index] = hScrollBarDim5.Value;

            labelDim5.Text = hScrollBarDim5.Value.ToString() + "%";
            SetDim();
            SetlevelTime();

            #region
            // Group 5's fade is capped by the gap to level 6, the last level.
            if (RTNcah(GlobalClass.lightLevelMidNight6.Dim6[index], GlobalClass.lightLevelMidNight5.Dim5[index]) <= 30)
            {
                Rtnflag = SetFadetimeall(GlobalClass.lightLevelMidNight6.Dim6[index], GlobalClass.lightLevelMidNight5.Dim5[index], Holdtime5, FadTime5, GlobalClass.lightLevelMidNight5.StopHoldtimeH5[index], GlobalClass.lightLevelMidNight5.StopHoldtimeM5[index], ref GlobalClass.lightLevelMidNight5.StopFadtimeH5[index], ref GlobalClass.lightLevelMidNight5.StopFadtimeM5[index]);
                if (Rtnflag)
                {
                    hScrollBarFadTim5.Value = GlobalClass.lightLevelMidNight5.StopFadtimeM5[index];
                    labelFadTim5.Text = GlobalClass.lightLevelMidNight5.StopFadtimeH5[index] + ":" + GlobalClass.lightLevelMidNight5.StopFadtimeM5[index].ToString().PadLeft(2, '0');
                }
            }
            #endregion

            // Group 4's fade, measured against the new level 5.
            if (RTNcah(GlobalClass.lightLevelMidNight5.Dim5[index], GlobalClass.lightLevelMidNight4.Dim4[index]) <= 30)
            {
                Rtnflag = SetFadetimeall(GlobalClass.lightLevelMidNight5.Dim5[index], GlobalClass.lightLevelMidNight4.Dim4[index], Holdtime4, FadTime4, GlobalClass.lightLevelMidNight4.StopHoldtimeH4[index], GlobalClass.lightLevelMidNight4.StopHoldtimeM4[index], ref GlobalClass.lightLevelMidNight4.StopFadtimeH4[index], ref GlobalClass.lightLevelMidNight4.StopFadtimeM4[index]);
                if (Rtnflag)
                {
                    hScrollBarFadTim4.Value = GlobalClass.lightLevelMidNight4.StopFadtimeM4[index];
                    labelFadTim4.Text = GlobalClass.lightLevelMidNight4.StopFadtimeH4[index] + ":" + GlobalClass.lightLevelMidNight4.StopFadtimeM4[index].ToString().PadLeft(2, '0');
                }
            }

            ClassCommonUnit.DarwMidNightTime(chartTim, MidNightStartTime, MidNightEndTime, index);
        }

        //第五组显示时间
        private void hScrollBarHoldTim5_ValueChanged(object sender, EventArgs e)
        {
            // Same flow as the other hold handlers, with the cap measured between levels 5 and 6.
            labelHoldTim5.Text = ReturnHodeTim(hScrollBarHoldTim5.Value);

            //计算向上时间
            GlobalClass.lightLevelMidNight5.StopHoldtimeH5[index] = Convert.ToInt16(labelHoldTim5.Text.Substring(0, labelHoldTim5.Text.IndexOf(":")));
            GlobalClass.lightLevelMidNight5.StopHoldtimeM5[index] = Convert.ToInt16(labelHoldTim5.Text.Substring(labelHoldTim5.Text.IndexOf(":") + 1, 2));

            SetlevelTime();

            #region
            if (RTNcah(GlobalClass.lightLevelMidNight6.Dim6[index], GlobalClass.lightLevelMidNight5.Dim5[index]) <= 30)
            {
                SetFadetimeall(GlobalClass.lightLevelMidNight6.Dim6[index], GlobalClass.lightLevelMidNight5.Dim5[index], Holdtime5, FadTime5, GlobalClass.lightLevelMidNight5.StopHoldtimeH5[index], GlobalClass.lightLevelMidNight5.StopHoldtimeM5[index], ref GlobalClass.lightLevelMidNight5.StopFadtimeH5[index], ref GlobalClass.lightLevelMidNight5.StopFadtimeM5[index]);
            }
            #endregion

            SliderSetting();

            ClassCommonUnit.DarwMidNightTime(chartTim, MidNightStartTime, MidNightEndTime, index);

        }

        //第五组下限欠值
        private void hScrollBarFadTim5_ValueChanged(object sender, EventArgs e)
        {

            // Same flow as group 1's fade handler, applied to group 5.
            GlobalClass.lightLevelMidNight5.StopFadtimeM5[index] = hScrollBarFadTim5.Value;

            if (GlobalClass.lightLevelMidNight5.StopFadtimeM5[index] <= 0 && GlobalClass.lightLevelMidNight5.StopFadtimeH5[index] == 15)
            {
                GlobalClass.lightLevelMidNight5.StopFadtimeM5[index] = 0;
                GlobalClass.lightLevelMidNight5.StopFadtimeH5[index] = 15;
            }
            else if (GlobalClass.lightLevelMidNight5.StopFadtimeM5[index] == -1)
            {
                SettingMinFadtime(ref GlobalClass.lightLevelMidNight5.StopFadtimeM5[index], ref GlobalClass.lightLevelMidNight5.StopFadtimeH5[index]);
            }
            else if (GlobalClass.lightLevelMidNight5.StopFadtimeM5[index] == 60)
            {
                SettingFadTime(ref GlobalClass.lightLevelMidNight5.StopFadtimeH5[index], GlobalClass.lightLevelMidNight5.StopFadtimeH5[index], 0, ref GlobalClass.lightLevelMidNight5.StopFadtimeM5[index]);
            }

            SetlevelTime();

            #region
            if (RTNcah(GlobalClass.lightLevelMidNight6.Dim6[index], GlobalClass.lightLevelMidNight5.Dim5[index]) <= 30)
            {
                // Group 5's fade is capped against levels 5 and 6.
                SetFadetimeall(GlobalClass.lightLevelMidNight6.Dim6[index], GlobalClass.lightLevelMidNight5.Dim5[index], Holdtime5, FadTime5, GlobalClass.lightLevelMidNight5.StopHoldtimeH5[index], GlobalClass.lightLevelMidNight5.StopHoldtimeM5[index], ref GlobalClass.lightLevelMidNight5.StopFadtimeH5[index], ref GlobalClass.lightLevelMidNight5.StopFadtimeM5[index]);
            }
            #endregion

            SliderSetting();

            SetDim();

            ClassCommonUnit.DarwMidNightTime(chartTim, MidNightStartTime, MidNightEndTime, index);
        }

        //第六组
        private void hScrollBarDim6_Scroll(object sender, EventArgs e)
        {
            // Level 6 has no times of its own, so only group 5's fade is checked again, against
            // levels 5 and 6.
            GlobalClass.lightLevelMidNight6.Dim6[index] = hScrollBarDim6.Value;

            labelDim6.Text = hScrollBarDim6.Value.ToString() + "%";
            SetDim();
            SetlevelTime();

            #region
            // Same check as in hScrollBarDim5_Scroll, but run here because level 6 changed.
            if (RTNcah(GlobalClass.lightLevelMidNight6.Dim6[index], GlobalClass.lightLevelMidNight5.Dim5[index]) <= 30)
            {
                Rtnflag = SetFadetimeall(GlobalClass.lightLevelMidNight6.Dim6[index], GlobalClass.lightLevelMidNight5.Dim5[index], Holdtime5, FadTime5, GlobalClass.lightLevelMidNight5.StopHoldtimeH5[index], GlobalClass.lightLevelMidNight5.StopHoldtimeM5[index], ref GlobalClass.lightLevelMidNight5.StopFadtimeH5[index], ref GlobalClass.lightLevelMidNight5.StopFadtimeM5[index]);
                if (Rtnflag)
                {
                    hScrollBarFadTim5.Value = GlobalClass.lightLevelMidNight5.StopFadtimeM5[index];
                    labelFadTim5.Text = GlobalClass.lightLevelMidNight5.StopFadtimeH5[index] + ":" + GlobalClass.lightLevelMidNight5.StopFadtimeM5[index].ToString().PadLeft(2, '0');
                }
            }
            #endregion

            ClassCommonUnit.DarwMidNightTime(chartTim, MidNightStartTime, MidNightEndTime, index);
        }

        //窗体移动
        private void AdaptMidNight_Move(object sender, EventArgs e)
        {
            // Ignored until AdaptMidNight_Load has placed the form.
            if (IsMove)
            {
                // Keeps the main form 5 pixels above and 25 pixels right of this form, the reverse
                // of the offset set in AdaptMidNight_Load.
                frmCDCmain.Top = this.Top - 5;
                frmCDCmain.Left = this.Left + 25;
            }
        }

        //设置DIm
        private void SetDim()
        {

            //启用DIM
            ClassFuncation.SetEnDim(IsOpenDim, ref GlobalClass.lightLevelMidNight1.Dim1[index], false);
            // Each of the six levels, starting with the call above, is passed by ref to SetEnDim
            // together with IsOpenDim, so the helper may rewrite it before the fade checks below.
            ClassFuncation.SetEnDim(IsOpenDim, ref GlobalClass.lightLevelMidNight2.Dim2[index], false);
            ClassFuncation.SetEnDim(IsOpenDim, ref GlobalClass.lightLevelMidNight3.Dim3[index], false);
            ClassFuncation.SetEnDim(IsOpenDim, ref GlobalClass.lightLevelMidNight4.Dim4[index], false);
            ClassFuncation.SetEnDim(IsOpenDim, ref GlobalClass.lightLevelMidNight5.Dim5[index], false);
            ClassFuncation.SetEnDim(IsOpenDim, ref GlobalClass.lightLevelMidNight6.Dim6[index], false);


            //第一组
            if (GlobalClass.lightLevelMidNight1.StopFadtimeH1[index] != GlobalClass.lightLevelMidNight1.StopHoldtimeH1[index]
                || GlobalClass.lightLevelMidNight1.StopHoldtimeM1[index] != GlobalClass.lightLevelMidNight1.StopFadtimeM1[index])
            {
                // A group with a fade interval, meaning its fade time differs from its hold time,
                // passes its level and the next level to SetgradualDim by ref, so either level may
                // change.
                ClassFuncation.SetgradualDim(ref GlobalClass.lightLevelMidNight1.Dim1[index], ref GlobalClass.lightLevelMidNight2.Dim2[index]);
            }

            //第二组
            if (GlobalClass.lightLevelMidNight2.StopFadtimeH2[index] != GlobalClass.lightLevelMidNight2.StopHoldtimeH2[index]
                || GlobalClass.lightLevelMidNight2.StopHoldtimeM2[index] != GlobalClass.lightLevelMidNight2.StopFadtimeM2[index])
            {
                ClassFuncation.SetgradualDim(ref GlobalClass.lightLevelMidNight2.Dim2[index], ref GlobalClass.lightLevelMidNight3.Dim3[index]);
            }

            //第三组
            if (GlobalClass.lightLevelMidNight3.StopFadtimeH3[index] != GlobalClass.lightLevelMidNight3.StopHoldtimeH3[index]
                || GlobalClass.lightLevelMidNight3.StopHoldtimeM3[index] != GlobalClass.lightLevelMidNight3.StopFadtimeM3[index])
            {
                ClassFuncation.SetgradualDim(ref GlobalClass.lightLevelMidNight3.Dim3[index], ref GlobalClass.lightLevelMidNight4.Dim4[index]);
            }

            //第四组
            if (GlobalClass.lightLevelMidNight4.StopFadtimeH4[index] != GlobalClass.lightLevelMidNight4.StopHoldtimeH4[index]
                || GlobalClass.lightLevelMidNight4.StopHoldtimeM4[index] != GlobalClass.lightLevelMidNight4.StopFadtimeM4[index])
            {
                ClassFuncation.SetgradualDim(ref GlobalClass.lightLevelMidNight4.Dim4[index], ref GlobalClass.lightLevelMidNight5.Dim5[index]);
            }

            //第五组
            if (GlobalClass.lightLevelMidNight5.StopFadtimeH5[index] != GlobalClass.lightLevelMidNight5.StopHoldtimeH5[index]
                || GlobalClass.lightLevelMidNight5.StopHoldtimeM5[index] != GlobalClass.lightLevelMidNight5.StopFadtimeM5[index])
            {
                ClassFuncation.SetgradualDim(ref GlobalClass.lightLevelMidNight5.Dim5[index], ref GlobalClass.lightLevelMidNight6.Dim6[index]);
            }

            //设置滚动条
            hScrollBarDim1.Value = GlobalClass.lightLevelMidNight1.Dim1[index];
            // Writes the possibly changed levels back to all six sliders. Each slider that changes
            // raises its level handler, which calls SetDim again.
            hScrollBarDim2.Value = GlobalClass.lightLevelMidNight2.Dim2[index];
            hScrollBarDim3.Value = GlobalClass.lightLevelMidNight3.Dim3[index];
            hScrollBarDim4.Value = GlobalClass.lightLevelMidNight4.Dim4[index];
            hScrollBarDim5.Value = GlobalClass.lightLevelMidNight5.Dim5[index];
            hScrollBarDim6.Value = GlobalClass.lightLevelMidNight6.Dim6[index];

            // Moves keyboard focus off the level slider after the update.
            groupBox1.Focus();
        }

        //恢复默认值
        private void toolStripButtonMidDefault_Click(object sender, EventArgs e)
        {
            //设置默认值
            ClassCommonUnit.SettingMidDefaultValue(index);


            // SettingMidDefaultValue has reset this slot's stored schedule, and the combo boxes
            // now get their default texts. Boxes 0 to 2 are set without running any callback.
            ComboxInitTimer[0].Text = "100";//总 ,100%
            ComboxInitTimer[1].Text = "0";//(早/午/晚)
            ComboxInitTimer[2].Text = "0";//(早午晚)通行时

            // Boxes 4, 5 and 3 run their callbacks only when their text actually changes, so a
            // reset that changes nothing leaves the timers alone.
            if (ComboxInitTimer[4].Text != "00M")
            {
                ComboxInitTimer[4].Text = "00M";
                ChangeSecond(sender, e);

            }

            if (ComboxInitTimer[5].Text != "00:00")
            {
                ComboxInitTimer[5].Text = "00:00";
                ChangeMid(sender, e);
            }

            // Box 3 and its callback come last, after the other two callbacks have run.
            if (ComboxInitTimer[3].Text != "14H")
            {
                ComboxInitTimer[3].Text = "14H";
                ChangeTol(sender, e);
            }

            // Read after the callbacks have run, so any change they make to these times is picked
            // up; channel B has its own start and end time, as in the constructor.
            MidNightStartTime = index == 0 ? ClassPercentageTime.StartTime : ClassPercentageTime.StartTimeB;
            MidNightEndTime = index == 0 ? ClassPercentageTime.EndTime : ClassPercentageTime.EndTimeB;

            // Init reloads every slider from the defaults, which also runs the handler of each
            // slider whose value changes.
            Init();
        }

        //完全正常
        private void toolStripButtonFulCur_Click(object sender, EventArgs e)
        {

            // Sets all six levels of this slot to 100; the hold and fade times are kept.
            GlobalClass.lightLevelMidNight1.Dim1[index] = 100;
            GlobalClass.lightLevelMidNight2.Dim2[index] = 100;
            GlobalClass.lightLevelMidNight3.Dim3[index] = 100;
            GlobalClass.lightLevelMidNight4.Dim4[index] = 100;
            GlobalClass.lightLevelMidNight5.Dim5[index] = 100;
            GlobalClass.lightLevelMidNight6.Dim6[index] = 100;
            // Init reloads the sliders, and the level handlers it triggers run SetDim and the fade
            // caps with the new levels.
            Init();
        }


        //定义图标——引用来自于m_frmCDCmain的定义

        public Chart chartTim = new Chart();

        //定义窗体指针——获取窗体指针后可以获取frmCDCmain当中的属性
        private Form frmCDCmain = new Form();

        //定义timmer-v1 总+中+秒 控件
        ComboBox[] ComboxInitTimer = new ComboBox[6];


    }
}
