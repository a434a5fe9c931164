/*
 * Edits a lighting schedule for the column index of the shared ClassLib.GlobalClass light-level
 * arrays: six dim levels, joined by five hold and fade intervals. It also keeps a chart and the
 * main window in step with that schedule. Init copies the stored values into the track bars and
 * labels. Each slider handler writes its value back into the global arrays; SetDim and
 * ChartTraditionalTimer then adjust neighbouring values, and ClassTradionalTime.ChartStepDim
 * redraws the chart. Hold sliders count quarter hours, converted by ReturnHodeTim and
 * SwitchHoldTime. Because assigning a TrackBar Value raises ValueChanged, refreshing sliders from
 * code reruns the matching handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DALRIVIK
{
    /// <summary>
    /// 传统方式的配置设定
    /// </summary>
    public partial class TradionalTime : Form
    {
        /// <summary>
        /// Stays false until Load has placed this form, so LocationChanged events raised before
        /// that, including the Location assignment in Load itself, do not move the main form.
        /// </summary>
        private bool IsMove;
        /// <summary>
        /// Passed unchanged to every ClassFuncation.SetEnDim call in SetDim.
        /// </summary>
        private bool IsOpenDim;
        /// <summary>
        /// Column selected in every per-level global array; it is set once in the constructor and
        /// used by every handler.
        /// </summary>
        private int index;
        /// <summary>
        /// Total in hours of the hold hours plus the hold and fade minutes of levels 1–5, written
        /// by ChartTraditionalTimer; for example 3 hold hours with 90 minutes gives 4.5.
        /// </summary>
        private float SumTimer;

        /// <summary>
        /// Replaced in the constructor by the caller's chart, so every redraw goes to the caller's
        /// instance.
        /// </summary>
        public System.Windows.Forms.DataVisualization.Charting.Chart chartTim = new System.Windows.Forms.DataVisualization.Charting.Chart();
        /// <summary>
        /// Replaced in the constructor by the caller's form; Load and the Move handler use it to
        /// keep both windows at a fixed offset.
        /// </summary>
        Form frmCDCmain = new Form();
        /// <summary>
        /// Replaced in the constructor by the caller's array; only elements 0, 1 and 2 are read or
        /// written here, so the caller must supply at least three combo boxes.
        /// </summary>
        private ComboBox[] ComboxInitTimer = new ComboBox[6];
        /// <summary>
        /// Only stores references; the sliders are filled later in Load through Init, so the global
        /// arrays must already hold valid values for Transindex by then.
        /// </summary>
        public TradionalTime(System.Windows.Forms.DataVisualization.Charting.Chart chartTimer, Form frmmain, bool IsEn, ComboBox[] CombTimer, int Transindex)
        {
            frmCDCmain = frmmain;
            InitializeComponent();
            chartTim = chartTimer;
            IsOpenDim = IsEn;
            index = Transindex;
            ComboxInitTimer = CombTimer;
            // Set after InitializeComponent so these pixel-sized Arial fonts replace any font
            // applied there from resources.
            toolStripButtonTraDefault.Font = new System.Drawing.Font("Arial", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Font = new System.Drawing.Font("Arial", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
        }

        /// <summary>
        /// Drags the main form along: with this form at Left 100, Top 200, the main form moves to
        /// Left 125, Top 195, the inverse of the placement in Load.
        /// </summary>
        private void TradionalTime_Move(object sender, EventArgs e)
        {
            if (IsMove)
            {
                frmCDCmain.Top = this.Top - 5;
                frmCDCmain.Left = this.Left + 25;
            }
        }

        /// <summary>
        /// Init fills the sliders first; then the form is placed relative to the main form, and
        /// only afterwards is IsMove enabled, so this placement does not feed back into the main
        /// form.
        /// </summary>
        private void TradionalTime_Load(object sender, EventArgs e)
        {
            Init();
            Location = new Point(frmCDCmain.Location.X - 25, frmCDCmain.Location.Y + 5);
            IsMove = true;
        }

        /// <summary>
        /// Reapplies resources by control Name to the top-level controls and to the direct children
        /// of each GroupBox; deeper controls and the tool strip's items are not in these Controls
        /// collections and are not reached.
        /// </summary>
        private void ApplyResource()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TradionalTime));
            foreach (Control a in this.Controls)
            {
                resources.ApplyResources(a, a.Name);
                if (a is GroupBox)
                {
                    foreach (Control a1 in a.Controls)
                    {
                        resources.ApplyResources(a1, a1.Name);
                    }
                }
            }
        }

        //初始化
        private void Init()
        {
            // Hold sliders store time in quarter hours: hours "2" with minutes "30" give 4 * 2 + 2
            // = 10, inside the designer range 0–72 (18 hours). Fade sliders take the minute value
            // directly (0–60). A stored value outside a slider's range makes the assignment throw.
            // Each assignment that changes Value raises ValueChanged, so the dim sliders and the
            // level 2–5 hold and fade sliders rerun their handlers here; the level 1 hold and fade
            // sliders are wired to Scroll and do not.
            hScrollBarDim1.Value = Convert.ToInt16(ClassLib.GlobalClass.lightLevel1.Dim1[index]);
            labelDim1.Text = ClassLib.GlobalClass.lightLevel1.Dim1[index] + "%";
            hScrollBarHoldTim1.Value = 4 * Convert.ToInt16(ClassLib.GlobalClass.lightLevel1.HoldtimeH1[index]) + SwitchHoldTime(ClassLib.GlobalClass.lightLevel1.HoldtimeM1[index]);
            labelHoldTim1.Text = ClassLib.GlobalClass.lightLevel1.HoldtimeH1[index] + "H" + ClassLib.GlobalClass.lightLevel1.HoldtimeM1[index] + "M";
            hScrollBarFadTim1.Value = Convert.ToInt16(ClassLib.GlobalClass.lightLevel1.FadtimeM1[index]);
            // Fade labels always show a 0 hour part and the stored minutes, so a 60 minute fade
            // appears as 0H60M.
            labelFadTim1.Text = "0H" + ClassLib.GlobalClass.lightLevel1.FadtimeM1[index] + "M";
            hScrollBarDim2.Value = Convert.ToInt16(ClassLib.GlobalClass.lightLevel2.Dim2[index]);
            labelDim2.Text = ClassLib.GlobalClass.lightLevel2.Dim2[index] + "%";
            hScrollBarHoldTim2.Value = 4 * Convert.ToInt16(ClassLib.GlobalClass.lightLevel2.HoldtimeH2[index]) + SwitchHoldTime(ClassLib.GlobalClass.lightLevel2.HoldtimeM2[index]);
            labelHoldTim2.Text = ClassLib.GlobalClass.lightLevel2.HoldtimeH2[index] + "H" + ClassLib.GlobalClass.lightLevel2.HoldtimeM2[index] + "M";
            hScrollBarFadTim2.Value = Convert.ToInt16(ClassLib.GlobalClass.lightLevel2.FadtimeM2[index]);
            labelFadTim2.Text = "0H" + ClassLib.GlobalClass.lightLevel2.FadtimeM2[index] + "M";
            hScrollBarDim3.Value = Convert.ToInt16(ClassLib.GlobalClass.lightLevel3.Dim3[index]);
            labelDim3.Text = ClassLib.GlobalClass.lightLevel3.Dim3[index] + "%";
            hScrollBarHoldTim3.Value = 4 * Convert.ToInt16(ClassLib.GlobalClass.lightLevel3.HoldtimeH3[index]) + SwitchHoldTime(ClassLib.GlobalClass.lightLevel3.HoldtimeM3[index]);
            labelHoldTim3.Text = ClassLib.GlobalClass.lightLevel3.HoldtimeH3[index] + "H" + ClassLib.GlobalClass.lightLevel3.HoldtimeM3[index] + "M";
            hScrollBarFadTim3.Value = Convert.ToInt16(ClassLib.GlobalClass.lightLevel3.FadtimeM3[index]);
            labelFadTim3.Text = "0H" + ClassLib.GlobalClass.lightLevel3.FadtimeM3[index] + "M";
            hScrollBarDim4.Value = Convert.ToInt16(ClassLib.GlobalClass.lightLevel4.Dim4[index]);
            labelDim4.Text = ClassLib.GlobalClass.lightLevel4.Dim4[index] + "%";
            hScrollBarHoldTim4.Value = 4 * Convert.ToInt16(ClassLib.GlobalClass.lightLevel4.HoldtimeH4[index]) + SwitchHoldTime(ClassLib.GlobalClass.lightLevel4.HoldtimeM4[index]);
            labelHoldTim4.Text = ClassLib.GlobalClass.lightLevel4.HoldtimeH4[index] + "H" + ClassLib.GlobalClass.lightLevel4.HoldtimeM4[index] + "M";
            hScrollBarFadTim4.Value = Convert.ToInt16(ClassLib.GlobalClass.lightLevel4.FadtimeM4[index]);
            labelFadTim4.Text = "0H" + ClassLib.GlobalClass.lightLevel4.FadtimeM4[index] + "M";
            hScrollBarDim5.Value = Convert.ToInt16(ClassLib.GlobalClass.lightLevel5.Dim5[index]);
            labelDim5.Text = ClassLib.GlobalClass.lightLevel5.Dim5[index] + "%";
            hScrollBarHoldTim5.Value = 4 * Convert.ToInt16(ClassLib.GlobalClass.lightLevel5.HoldtimeH5[index]) + SwitchHoldTime(ClassLib.GlobalClass.lightLevel5.HoldtimeM5[index]);
            labelHoldTim5.Text = ClassLib.GlobalClass.lightLevel5.HoldtimeH5[index] + "H" + ClassLib.GlobalClass.lightLevel5.HoldtimeM5[index] + "M";
            hScrollBarFadTim5.Value = Convert.ToInt16(ClassLib.GlobalClass.lightLevel5.FadtimeM5[index]);
            labelFadTim5.Text = "0H" + ClassLib.GlobalClass.lightLevel5.FadtimeM5[index] + "M";
            // Level 6 has only a dim value; no hold or fade follows the last level.
            hScrollBarDim6.Value = Convert.ToInt16(ClassLib.GlobalClass.lightLevel6.Dim6[index]);
            labelDim6.Text = ClassLib.GlobalClass.lightLevel6.Dim6[index] + "%";
        }

        /// <summary>
        /// 切换保持分钟
        /// </summary>
        private int SwitchHoldTime(string ss) {
            // Maps a stored minute string to its quarter index on the hold slider, so "45" gives
            // 3. Any other text falls through to 0; that includes "00" as written by
            // ChartTrditionalHoldTime, which therefore lands on the same quarter 0.
            int result = 0;
            switch (ss) {
                case "0":
                    result= 0;
                    break;
                case "15":
                    result =1;
                    break;
                case "30":
                    result =2;
                    break;
                case "45":
                    result = 3;
                    break;
            }
            return result;
        }    

        /// <summary>
        /// 传统修改计算点灯时间
        /// </summary>
        /// <param name="SumTimer">总时长</param>
        /// <param name="HoldtimeTotal">传过来的Holdtime总值</param>
        /// <param name="HoldHours">计算出来的小时值</param>
        /// <param name="HoldMinutes">计算出来的分钟值</param>
        private void ChartTrditionalHoldTime(float SumTimer,double HoldtimeTotal, ref string HoldHours, ref string HoldMinutes) {
            // Hold time left once the excess above 19 hours is removed from this level. The
            // parameter SumTimer hides the field of the same name. Example: a total of 20.5 h and
            // a hold of 3.0 h leave 1.5 h, so the hours become "1".
            HoldHours = ((int)(HoldtimeTotal - (SumTimer - 19))).ToString();
            // The fraction, in minutes, is rounded down to a quarter: 1.5 h gives 90 % 60 = 30 and
            // so "30", while 1.2 h gives 12 minutes and so "00".
            int Minutes = (int)((HoldtimeTotal - (SumTimer - 19)) * 60 % 60);//计算分钟值
            if (Minutes < 15)
            {
                HoldMinutes = "00";
            }
            else if (Minutes < 30)
            {
                HoldMinutes = "15";
            }
            else if (Minutes < 45)
            {
                HoldMinutes = "30";
            }
            else
            {
                HoldMinutes = "45";
            }
        
        }
         
        /// <summary>
        /// 传统方式的修改计算
        /// </summary>
        private void ChartTraditionalTimer()
        {
            // Caps the schedule at 19 hours. If the total is above 19, the excess is taken from
            // the highest level, searching 5 down to 2, that has any fade or hold. It comes off
            // that level's fade when the fade is nonzero, and off its hold otherwise. Level 1 is
            // never trimmed here. Any exception is shown in a message box.
            try
            {               
                //点灯时间及点灯时间之和计算
                int TotalHoldHours = Convert.ToInt16(ClassLib.GlobalClass.lightLevel1.HoldtimeH1[index]) + Convert.ToInt16(ClassLib.GlobalClass.lightLevel2.HoldtimeH2[index]) + Convert.ToInt16(ClassLib.GlobalClass.lightLevel3.HoldtimeH3[index]) + Convert.ToInt16(ClassLib.GlobalClass.lightLevel4.HoldtimeH4[index]) + Convert.ToInt16(ClassLib.GlobalClass.lightLevel5.HoldtimeH5[index]);
                int TotalHoldMinutes = Convert.ToInt16(ClassLib.GlobalClass.lightLevel1.HoldtimeM1[index]) + Convert.ToInt16(ClassLib.GlobalClass.lightLevel1.FadtimeM1[index]) + Convert.ToInt16(ClassLib.GlobalClass.lightLevel2.HoldtimeM2[index]) + Convert.ToInt16(ClassLib.GlobalClass.lightLevel2.FadtimeM2[index]) + Convert.ToInt16(ClassLib.GlobalClass.lightLevel3.HoldtimeM3[index]) + Convert.ToInt16(ClassLib.GlobalClass.lightLevel3.FadtimeM3[index]) + Convert.ToInt16(ClassLib.GlobalClass.lightLevel4.HoldtimeM4[index]) + Convert.ToInt16(ClassLib.GlobalClass.lightLevel4.FadtimeM4[index]) + Convert.ToInt16(ClassLib.GlobalClass.lightLevel5.HoldtimeM5[index]) + Convert.ToInt16(ClassLib.GlobalClass.lightLevel5.FadtimeM5[index]);
                // Minutes are divided by 60f so the total keeps its fraction: 10 hours plus 75
                // minutes gives 11.25.
                SumTimer = TotalHoldHours + TotalHoldMinutes / 60f;

                // At or below 19 hours nothing in the arrays changes and the sliders are not
                // refreshed.
                if (SumTimer > 19)
                {
                    // The excess is split into whole hours and leftover minutes: a total of 19.75
                    // gives DiffHours 0 and Timediff 45, so DiffMinutes is 45; a total of 21.5
                    // gives DiffHours 2 and DiffMinutes 30.
                    int DiffHours = (int)(SumTimer - 19);   //时间差取整 
                    double Timediff = (SumTimer - 19) * 60;
                    int DiffMinutes = (int)(Math.Round(Timediff % 60)); //时间差取余，使最大值限制在小时单位内
                    // These locals are read before the SetSlideMax calls, so the branch choice and
                    // the hold arithmetic below use the stored values rather than the clamped
                    // ones.
                    int Fad5 = Convert.ToInt16(ClassLib.GlobalClass.lightLevel5.FadtimeM5[index]);
                    double Hld5 = Convert.ToDouble(ClassLib.GlobalClass.lightLevel5.HoldtimeM5[index]) / 60;
                    double HoldTotalTimer5 = Convert.ToDouble(ClassLib.GlobalClass.lightLevel5.HoldtimeH5[index]) + Hld5;//传入的第一组Holdtime点灯总时长

                    int Fad4 = Convert.ToInt16(ClassLib.GlobalClass.lightLevel4.FadtimeM4[index]);
                    double Hld4 = Convert.ToDouble(ClassLib.GlobalClass.lightLevel4.HoldtimeM4[index]) / 60;
                    double HoldTotalTimer4 = Convert.ToDouble(ClassLib.GlobalClass.lightLevel4.HoldtimeH4[index]) + Hld4;

                    int Fad3 = Convert.ToInt16(ClassLib.GlobalClass.lightLevel3.FadtimeM3[index]);
                    double Hld3 = Convert.ToDouble(ClassLib.GlobalClass.lightLevel3.HoldtimeM3[index])/60;
                    double HoldTotalTimer3 = Convert.ToDouble(ClassLib.GlobalClass.lightLevel3.HoldtimeH3[index]) + Hld3;

                    int Fad2 = Convert.ToInt16(ClassLib.GlobalClass.lightLevel2.FadtimeM2[index]);
                    double Hld2 = Convert.ToDouble(ClassLib.GlobalClass.lightLevel2.HoldtimeM2[index])/60;
                    double HoldTotalTimer2 = Convert.ToDouble(ClassLib.GlobalClass.lightLevel2.HoldtimeH2[index]) + Hld2;

                    int Fad1 = Convert.ToInt16(ClassLib.GlobalClass.lightLevel1.FadtimeM1[index]);
                    double Hld1 = Convert.ToDouble(ClassLib.GlobalClass.lightLevel1.HoldtimeM1[index])/60;
                    double HoldTotalTimer1 = Convert.ToDouble(ClassLib.GlobalClass.lightLevel1.HoldtimeH1[index]) + Hld1;


                    //保持时间及渐变时间最大值限制
                    SetSlideMax(HoldTotalTimer1, Fad1, ref ClassLib.GlobalClass.lightLevel1.HoldtimeH1[index], ref ClassLib.GlobalClass.lightLevel1.HoldtimeM1[index], ref ClassLib.GlobalClass.lightLevel1.FadtimeM1[index]);
                    // Together with the level 1 call above, levels 1–5 are clamped to an 18 hour
                    // hold and a 60 minute fade; the ref parameters write straight into the global
                    // arrays.
                    SetSlideMax(HoldTotalTimer2, Fad2, ref ClassLib.GlobalClass.lightLevel2.HoldtimeH2[index], ref ClassLib.GlobalClass.lightLevel2.HoldtimeM2[index], ref ClassLib.GlobalClass.lightLevel2.FadtimeM2[index]);
                    SetSlideMax(HoldTotalTimer3, Fad3, ref ClassLib.GlobalClass.lightLevel3.HoldtimeH3[index], ref ClassLib.GlobalClass.lightLevel3.HoldtimeM3[index],ref ClassLib.GlobalClass.lightLevel3.FadtimeM3[index]);
                    SetSlideMax(HoldTotalTimer4, Fad4, ref ClassLib.GlobalClass.lightLevel4.HoldtimeH4[index], ref ClassLib.GlobalClass.lightLevel4.HoldtimeM4[index], ref ClassLib.GlobalClass.lightLevel4.FadtimeM4[index]);
                    SetSlideMax(HoldTotalTimer5, Fad5, ref ClassLib.GlobalClass.lightLevel5.HoldtimeH5[index], ref ClassLib.GlobalClass.lightLevel5.HoldtimeM5[index], ref ClassLib.GlobalClass.lightLevel5.FadtimeM5[index]);

                    // Only the first non-empty level found from 5 downward is adjusted, even when
                    // its share is smaller than the excess. Example: level 5 with a 30 minute fade
                    // and an excess of 0.25 h gets DiffMinutes 15 and a fade of "15".
                    if (Fad5 > 0 || HoldTotalTimer5 > 0)
                    {
                        if (Fad5 > 0)
                        {
                            ChartTradtionalFadTime(DiffHours, Fad5, DiffMinutes, ref ClassLib.GlobalClass.lightLevel5.FadtimeM5[index]);
                        }
                        else
                        {
                            // Hold branch: with no fade, a hold of 2 h and a total of 20 h, the 1
                            // h excess fits, so the hold becomes hours "1" and minutes "00". If
                            // the excess were larger than the hold, the whole level would be
                            // zeroed instead.
                            if (SumTimer - 19 <= HoldTotalTimer5)   //第五组点灯时间大于或与SumTimer-19相等
                            {
                           
                                ChartTrditionalHoldTime(SumTimer, HoldTotalTimer5, ref ClassLib.GlobalClass.lightLevel5.HoldtimeH5[index], ref ClassLib.GlobalClass.lightLevel5.HoldtimeM5[index]);
                            }
                            else
                            {
                                ClassLib.GlobalClass.lightLevel5.FadtimeM5[index] = "0";
                                ClassLib.GlobalClass.lightLevel5.HoldtimeH5[index] = "0";
                                ClassLib.GlobalClass.lightLevel5.HoldtimeM5[index] = "0";
                            }
                        }

                    }
                    else if (Fad4 > 0 || HoldTotalTimer4 > 0)
                    {
                        // Same rule for level 4, reached only when level 5 has neither a fade nor
                        // a hold.
                        if (Fad4 > 0)
                        {
                            ChartTradtionalFadTime(DiffHours, Fad4, DiffMinutes, ref ClassLib.GlobalClass.lightLevel4.FadtimeM4[index]);
                        }
                        else
                        {
                            if (SumTimer - 19 <= HoldTotalTimer4)   //第四组点灯时间大于或与SumTimer-19相等                            
                            {
                           
                                //计算四组点灯的Holdtimeh,holdtime值
                                ChartTrditionalHoldTime(SumTimer, HoldTotalTimer4, ref ClassLib.GlobalClass.lightLevel4.HoldtimeH4[index], ref ClassLib.GlobalClass.lightLevel4.HoldtimeM4[index]);
                            }
                            else
                            {
                                ClassLib.GlobalClass.lightLevel4.FadtimeM4[index] = "0";
                                ClassLib.GlobalClass.lightLevel4.HoldtimeH4[index] = "0";
                                ClassLib.GlobalClass.lightLevel4.HoldtimeM4[index] = "0";
                            }
                        }
                    }
                    else if (Fad3 > 0 || HoldTotalTimer3 > 0)
                    {
                        // Level 3, reached only when levels 4 and 5 are both empty.
                        if (Fad3 > 0)
                        {
                            ChartTradtionalFadTime(DiffHours, Fad3, DiffMinutes, ref ClassLib.GlobalClass.lightLevel3.FadtimeM3[index]);
                        }
                        else
                        {
                            if (SumTimer - 19 <= HoldTotalTimer3)   //第三组点灯时间大于或与SumTimer-19相等
                            {
                                //计算3组点灯的Holdtimeh,holdtime值
                                ChartTrditionalHoldTime(SumTimer, HoldTotalTimer3, ref ClassLib.GlobalClass.lightLevel3.HoldtimeH3[index], ref ClassLib.GlobalClass.lightLevel3.HoldtimeM3[index]);                               
                        
                            }
                            else
                            {
                                ClassLib.GlobalClass.lightLevel3.FadtimeM3[index] = "0";
                                ClassLib.GlobalClass.lightLevel3.HoldtimeH3[index] = "0";
                                ClassLib.GlobalClass.lightLevel3.HoldtimeM3[index] = "0";
                            }
                        }
                    }
                    else if (Fad2 > 0 || HoldTotalTimer2 > 0)
                    {
                        // Level 2 is the last candidate; if levels 2–5 are all empty, nothing is
                        // trimmed, whatever the total.
                        if (Fad2 > 0)
                        {
                            ChartTradtionalFadTime(DiffHours, Fad2, DiffMinutes, ref ClassLib.GlobalClass.lightLevel2.FadtimeM2[index]);
                        }
                        else
                        {
                            if (SumTimer - 19 <= HoldTotalTimer2)   //第二组点灯时间大于或与SumTimer-19相等
                            {                               
                                //计算2组点灯的Holdtimeh,holdtime值
                                ChartTrditionalHoldTime(SumTimer, HoldTotalTimer2, ref ClassLib.GlobalClass.lightLevel2.HoldtimeH2[index], ref ClassLib.GlobalClass.lightLevel2.HoldtimeM2[index]);                                
                            }
                            else
                            {
                                ClassLib.GlobalClass.lightLevel2.FadtimeM2[index] = "0";
                                ClassLib.GlobalClass.lightLevel2.HoldtimeH2[index] = "0";
                                ClassLib.GlobalClass.lightLevel2.HoldtimeM2[index] = "0";
                            }
                        }
                    }

                    //刷新滑动模块
                    hScrollBarFadTim2.Value = Convert.ToInt16(ClassLib.GlobalClass.lightLevel2.FadtimeM2[index]);
                    // Writing the adjusted values back raises ValueChanged on each slider whose
                    // value changed. That handler stores the value again and reruns this method
                    // with the new total. The level 1 sliders are not refreshed.
                    hScrollBarHoldTim2.Value = 4 * Convert.ToInt16(ClassLib.GlobalClass.lightLevel2.HoldtimeH2[index]) + SwitchHoldTime(ClassLib.GlobalClass.lightLevel2.HoldtimeM2[index]);
                    hScrollBarFadTim3.Value = Convert.ToInt16(ClassLib.GlobalClass.lightLevel3.FadtimeM3[index]);
                    hScrollBarHoldTim3.Value = 4 * Convert.ToInt16(ClassLib.GlobalClass.lightLevel3.HoldtimeH3[index]) + SwitchHoldTime(ClassLib.GlobalClass.lightLevel3.HoldtimeM3[index]);
                    hScrollBarFadTim4.Value = Convert.ToInt16(ClassLib.GlobalClass.lightLevel4.FadtimeM4[index]);
                    hScrollBarHoldTim4.Value = 4 * Convert.ToInt16(ClassLib.GlobalClass.lightLevel4.HoldtimeH4[index]) + SwitchHoldTime(ClassLib.GlobalClass.lightLevel4.HoldtimeM4[index]);
                    hScrollBarFadTim5.Value = Convert.ToInt16(ClassLib.GlobalClass.lightLevel5.FadtimeM5[index]);
                    hScrollBarHoldTim5.Value = 4 * Convert.ToInt16(ClassLib.GlobalClass.lightLevel5.HoldtimeH5[index]) + SwitchHoldTime(ClassLib.GlobalClass.lightLevel5.HoldtimeM5[index]);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
            }
            finally
            {
                // Runs after every call, including when the total was within the limit, so focus
                // always leaves the slider.
                groupBox1.Focus();
            }
        }

        /// <summary>
        /// 标记超出的极限值
        /// </summary>
        private void SetSlideMax(double Holdtime,int Fadtime,ref string HoldHours,ref string HoldMinutes,ref string FadMinutes) {
            // Holdtime is in hours: 18.25 is cut to 18 hours 0 minutes, while exactly 18 is left
            // as it is. The fade cap writes only the minute string.
            if (Holdtime > 18)
            {
                HoldHours = "18";
                HoldMinutes = "0";
            }

            if (Fadtime > 60)
            {
                FadMinutes = "60";
            }
        }   

        /// <summary>
        /// 传统方式的渐变时间修改计算
        /// </summary>
        /// <param name="DiffHours">差异小时</param>
        /// <param name="Fadtime">传过来的渐变时间</param>
        /// <param name="DiffMinutes">差异分钟</param>
        /// <param name="FadTimeM">传出时间</param>
        private void ChartTradtionalFadTime(int DiffHours, int Fadtime, int DiffMinutes, ref string FadTimeM)
        {
            // An excess of an hour or more, or excess minutes beyond this fade, clears the fade to
            // "00". Otherwise the excess comes off the fade: a 40 minute fade with 15 excess
            // minutes leaves "25", and equal values leave "0". The level's hold is untouched in
            // both cases.
            if (DiffHours >= 1 || (DiffHours < 1 && DiffMinutes > Fadtime))
            {
                FadTimeM = "00";
            }
            else
            {
                Fadtime = Fadtime - DiffMinutes;
                FadTimeM = Fadtime.ToString();
            }
        }

        /// <summary>
        /// 传统方式修改传送Holtime
        /// </summary>
        private string ReturnHodeTim(int k)
        {
            string holdTim=string.Empty;
            // Inverse of the hold slider encoding: k / 4 whole hours plus k % 4 quarters, so 10
            // gives "2H30M" and 72 gives "18H0M".
            int num = k % 4;
            switch (num)
            {
                case 0:
                    int temp1 = k / 4;
                    holdTim = temp1.ToString() + "H0M";
                    break;
                case 1:
                    int temp2 = k / 4;
                    holdTim = temp2.ToString() + "H15M";
                    break;
                case 2:
                    int temp3 = k / 4;
                    holdTim = temp3.ToString() + "H30M";
                    break;
                case 3:
                    int temp4 = k / 4;
                    holdTim = temp4.ToString() + "H45M";
                    break;
            }
            return holdTim;
        }
        //第一组灯的亮度
        private void hScrollBarDim1_Scroll(object sender, EventArgs e)
        {
            // Stores the level 1 dim, lets SetDim adjust every level, and redraws the chart from
            // the result.
            ClassLib.GlobalClass.lightLevel1.Dim1[index] = hScrollBarDim1.Value;
            labelDim1.Text = hScrollBarDim1.Value.ToString() + "%";
            SetDim();
            ClassLib.ClassTradionalTime.ChartStepDim(chartTim, 6, index);
            // When ComboxInitTimer[1] and [2] both have text and both read as 0, a nonzero level 1
            // dim is copied into ComboxInitTimer[0]. Convert.ToInt16 throws on non-numeric text,
            // and this handler does not catch it.
            if (!(ComboxInitTimer[1].Text == "" || ComboxInitTimer[2].Text == ""))     //判断组合框有值
            {
                if (Convert.ToInt16(ComboxInitTimer[1].Text) == 0 && Convert.ToInt16(ComboxInitTimer[2].Text) == 0)
                {
                    if (ClassLib.GlobalClass.lightLevel1.Dim1[index] != 0) {
                        ComboxInitTimer[0].Text = ClassLib.GlobalClass.lightLevel1.Dim1[index].ToString();
                    }                    
                }
            }                          
        }

        //第1-2组灯的保持时间
        private void hScrollBarHoldTim1_Scroll(object sender, EventArgs e)
        {
            // The label text is the source of the stored strings: "2H30M" gives hours "2" from
            // before H and minutes "30" from between H and M. This handler is wired to Scroll, so
            // it runs on user input only, not when Init sets the value.
            labelHoldTim1.Text =ReturnHodeTim(hScrollBarHoldTim1.Value);
            ClassLib.GlobalClass.lightLevel1.HoldtimeH1[index] = labelHoldTim1.Text.Substring(0, labelHoldTim1.Text.IndexOf("H"));
            ClassLib.GlobalClass.lightLevel1.HoldtimeM1[index] = labelHoldTim1.Text.Substring(labelHoldTim1.Text.IndexOf("H") + 1, labelHoldTim1.Text.IndexOf("M") - labelHoldTim1.Text.IndexOf("H") - 1);
            // The 19 hour cap runs after the new value is stored so it counts that value; the
            // chart is drawn last, from the adjusted arrays.
            ChartTraditionalTimer();
            ClassLib.ClassTradionalTime.ChartStepDim(chartTim, 6, index);
        }

        //第一组灯的渐变时间
        private void hScrollBarFadTim1_Scroll(object sender, EventArgs e)
        {
            // FadtimeH1 is always reset to "0" because fades are entered in minutes only.
            labelFadTim1.Text = "0H" + hScrollBarFadTim1.Value.ToString() + "M";
            ClassLib.GlobalClass.lightLevel1.FadtimeH1[index] = "0";
            ClassLib.GlobalClass.lightLevel1.FadtimeM1[index] = hScrollBarFadTim1.Value.ToString();
            // Unlike the hold handlers, fade handlers also call SetDim, because whether a fade is
            // nonzero decides whether this level's dim is paired with the next level's.
            ChartTraditionalTimer();
            SetDim();
            ClassLib.ClassTradionalTime.ChartStepDim(chartTim, 6, index);
        }

        //第二组灯的亮度
        private void hScrollBarDim2_Scroll(object sender, EventArgs e)
        {
            // Same flow as the level 1 dim handler, without the combo box update.
            labelDim2.Text = hScrollBarDim2.Value.ToString() + "%";
            ClassLib.GlobalClass.lightLevel2.Dim2[index] = hScrollBarDim2.Value;
            SetDim();
            ClassLib.ClassTradionalTime.ChartStepDim(chartTim, 6, index);
        }

        //第2-3组灯的保持时间
        private void hScrollBarHoldTim2_ValueChanged(object sender, EventArgs e)
        {
            // Wired to ValueChanged, so assignments from Init and from ChartTraditionalTimer run
            // it too, not only user input.
            labelHoldTim2.Text =ReturnHodeTim(hScrollBarHoldTim2.Value);
            ClassLib.GlobalClass.lightLevel2.HoldtimeH2[index] = labelHoldTim2.Text.Substring(0, labelHoldTim2.Text.IndexOf("H"));
            ClassLib.GlobalClass.lightLevel2.HoldtimeM2[index] = labelHoldTim2.Text.Substring(labelHoldTim2.Text.IndexOf("H") + 1, labelHoldTim2.Text.IndexOf("M") - labelHoldTim2.Text.IndexOf("H") - 1);
            ChartTraditionalTimer();
            ClassLib.ClassTradionalTime.ChartStepDim(chartTim, 6, index);
        }

        //第二组灯的渐变时间
        private void hScrollBarFadTim2_ValueChanged(object sender, EventArgs e)
        {
            // ChartTraditionalTimer also raises this when it trims this fade; the trimmed value is
            // then stored again and the cap rerun.
            labelFadTim2.Text = "0H" + hScrollBarFadTim2.Value.ToString() + "M";
            ClassLib.GlobalClass.lightLevel2.FadtimeH2[index] = "0";
            ClassLib.GlobalClass.lightLevel2.FadtimeM2[index] = hScrollBarFadTim2.Value.ToString();
            ChartTraditionalTimer();
            SetDim();
            ClassLib.ClassTradionalTime.ChartStepDim(chartTim, 6, index);
        }

        //第三组灯的亮度
        private void hScrollBarDim3_Scroll(object sender, EventArgs e)
        {
            labelDim3.Text = hScrollBarDim3.Value.ToString() + "%";
            ClassLib.GlobalClass.lightLevel3.Dim3[index] = hScrollBarDim3.Value;
            SetDim();
            ClassLib.ClassTradionalTime.ChartStepDim(chartTim, 6, index);
        }

        //第3-4组灯的保持时间
        private void hScrollBarHoldTim3_ValueChanged(object sender, EventArgs e)
        {
            // Same parsing and recalculation as level 2, for the hold between levels 3 and 4.
            labelHoldTim3.Text =ReturnHodeTim(hScrollBarHoldTim3.Value);
            ClassLib.GlobalClass.lightLevel3.HoldtimeH3[index] = labelHoldTim3.Text.Substring(0, labelHoldTim3.Text.IndexOf("H"));
            ClassLib.GlobalClass.lightLevel3.HoldtimeM3[index] = labelHoldTim3.Text.Substring(labelHoldTim3.Text.IndexOf("H") + 1, labelHoldTim3.Text.IndexOf("M") - labelHoldTim3.Text.IndexOf("H") - 1);
            ChartTraditionalTimer();
            ClassLib.ClassTradionalTime.ChartStepDim(chartTim, 6, index);
        }

        //第三组灯的渐变时间
        private void hScrollBarFadTim3_ValueChanged(object sender, EventArgs e)
        {
            labelFadTim3.Text = "0H" + hScrollBarFadTim3.Value.ToString() + "M";
            ClassLib.GlobalClass.lightLevel3.FadtimeH3[index] = "0";
            ClassLib.GlobalClass.lightLevel3.FadtimeM3[index] = hScrollBarFadTim3.Value.ToString();
            ChartTraditionalTimer();
            SetDim();
            ClassLib.ClassTradionalTime.ChartStepDim(chartTim, 6, index);
        }

        //第四组灯的亮度
        private void hScrollBarDim4_Scroll(object sender, EventArgs e)
        {
            labelDim4.Text = hScrollBarDim4.Value.ToString() + "%";
            ClassLib.GlobalClass.lightLevel4.Dim4[index] = hScrollBarDim4.Value;
            SetDim();
            ClassLib.ClassTradionalTime.ChartStepDim(chartTim, 6, index);
        }

        //第4-5组灯的保持时间
        private void hScrollBarHoldTim4_ValueChanged(object sender, EventArgs e)
        {
            // Same parsing and recalculation, for the hold between levels 4 and 5.
            labelHoldTim4.Text =ReturnHodeTim(hScrollBarHoldTim4.Value);
            ClassLib.GlobalClass.lightLevel4.HoldtimeH4[index] = labelHoldTim4.Text.Substring(0, labelHoldTim4.Text.IndexOf("H"));
            ClassLib.GlobalClass.lightLevel4.HoldtimeM4[index] = labelHoldTim4.Text.Substring(labelHoldTim4.Text.IndexOf("H") + 1, labelHoldTim4.Text.IndexOf("M") - labelHoldTim4.Text.IndexOf("H") - 1);
            ChartTraditionalTimer();
            ClassLib.ClassTradionalTime.ChartStepDim(chartTim, 6, index);
        }

        //第四组灯的渐变时间
        private void hScrollBarFadTim4_ValueChanged(object sender, EventArgs e)
        {
            labelFadTim4.Text = "0H" + hScrollBarFadTim4.Value.ToString() + "M";
            ClassLib.GlobalClass.lightLevel4.FadtimeH4[index] = "0";
            ClassLib.GlobalClass.lightLevel4.FadtimeM4[index] = hScrollBarFadTim4.Value.ToString();
            ChartTraditionalTimer();
            SetDim();
            ClassLib.ClassTradionalTime.ChartStepDim(chartTim, 6, index);
        }

        //第五组灯的亮度
        private void hScrollBarDim5_Scroll(object sender, EventArgs e)
        {
            labelDim5.Text = hScrollBarDim5.Value.ToString() + "%";
            ClassLib.GlobalClass.lightLevel5.Dim5[index] = hScrollBarDim5.Value;
            SetDim();
            ClassLib.ClassTradionalTime.ChartStepDim(chartTim, 6, index);
        }

        //第5-6组灯的保持时间
        private void hScrollBarHoldTim5_ValueChanged(object sender, EventArgs e)
        {
            // The hold of level 5 is the first hold that ChartTraditionalTimer shortens or zeroes
            // when the total exceeds 19 hours and level 5 has no fade.
            labelHoldTim5.Text = ReturnHodeTim(hScrollBarHoldTim5.Value);
            ClassLib.GlobalClass.lightLevel5.HoldtimeH5[index] = labelHoldTim5.Text.Substring(0, labelHoldTim5.Text.IndexOf("H"));
            ClassLib.GlobalClass.lightLevel5.HoldtimeM5[index] = labelHoldTim5.Text.Substring(labelHoldTim5.Text.IndexOf("H") + 1, labelHoldTim5.Text.IndexOf("M") - labelHoldTim5.Text.IndexOf("H") - 1);
            ChartTraditionalTimer();
            ClassLib.ClassTradionalTime.ChartStepDim(chartTim, 6, index);
        }

        //第五组灯的渐变时间
        private void hScrollBarFadTim5_ValueChanged(object sender, EventArgs e)
        {
            // Level 5's fade is the first value ChartTraditionalTimer trims when the total exceeds
            // 19 hours.
            labelFadTim5.Text = "0H" + hScrollBarFadTim5.Value.ToString() + "M";
            ClassLib.GlobalClass.lightLevel5.FadtimeH5[index] = "0";
            ClassLib.GlobalClass.lightLevel5.FadtimeM5[index] = hScrollBarFadTim5.Value.ToString();
            ChartTraditionalTimer();
            SetDim();
            ClassLib.ClassTradionalTime.ChartStepDim(chartTim, 6, index);
        }

        //第6组灯的亮度
        private void hScrollBarDim6_Scroll(object sender, EventArgs e)
        {
            // Level 6 has only a dim; SetDim pairs it with level 5 when level 5 has a nonzero
            // fade.
            labelDim6.Text = hScrollBarDim6.Value.ToString() + "%";
            ClassLib.GlobalClass.lightLevel6.Dim6[index] = hScrollBarDim6.Value;
            SetDim();
            ClassLib.ClassTradionalTime.ChartStepDim(chartTim, 6, index);
        }

        /// <summary>
        /// 修改亮度判断是否是渐变
        /// </summary>
        private void SetDim()
        {
            // Every dim is passed by ref to SetEnDim together with IsOpenDim, with true only for
            // level 6; whatever the call leaves replaces the stored value.
            ClassLib.ClassFuncation.SetEnDim(IsOpenDim, ref ClassLib.GlobalClass.lightLevel1.Dim1[index], false);
            ClassLib.ClassFuncation.SetEnDim(IsOpenDim, ref ClassLib.GlobalClass.lightLevel2.Dim2[index], false);
            ClassLib.ClassFuncation.SetEnDim(IsOpenDim, ref ClassLib.GlobalClass.lightLevel3.Dim3[index], false);
            ClassLib.ClassFuncation.SetEnDim(IsOpenDim, ref ClassLib.GlobalClass.lightLevel4.Dim4[index], false);
            ClassLib.ClassFuncation.SetEnDim(IsOpenDim, ref ClassLib.GlobalClass.lightLevel5.Dim5[index], false);
            ClassLib.ClassFuncation.SetEnDim(IsOpenDim, ref ClassLib.GlobalClass.lightLevel6.Dim6[index], true);
            // For each level with a nonzero fade, SetgradualDim gets that level's dim and the next
            // level's, both by ref, in order from pair 1–2 up to 5–6, so a change made to one pair
            // is seen by the next.
            if (Convert.ToInt16(ClassLib.GlobalClass.lightLevel1.FadtimeM1[index]) > 0)
            {
                ClassLib.ClassFuncation.SetgradualDim(ref ClassLib.GlobalClass.lightLevel1.Dim1[index], ref ClassLib.GlobalClass.lightLevel2.Dim2[index]);
            }
            if (Convert.ToInt16(ClassLib.GlobalClass.lightLevel2.FadtimeM2[index]) > 0)
            {
                ClassLib.ClassFuncation.SetgradualDim(ref ClassLib.GlobalClass.lightLevel2.Dim2[index], ref ClassLib.GlobalClass.lightLevel3.Dim3[index]);
            }
            if (Convert.ToInt16(ClassLib.GlobalClass.lightLevel3.FadtimeM3[index]) > 0)
            {
                ClassLib.ClassFuncation.SetgradualDim(ref ClassLib.GlobalClass.lightLevel3.Dim3[index], ref ClassLib.GlobalClass.lightLevel4.Dim4[index]);
            }
            if (Convert.ToInt16(ClassLib.GlobalClass.lightLevel4.FadtimeM4[index]) > 0)
            {
                ClassLib.ClassFuncation.SetgradualDim(ref ClassLib.GlobalClass.lightLevel4.Dim4[index], ref ClassLib.GlobalClass.lightLevel5.Dim5[index]);
            }
            if (Convert.ToInt16(ClassLib.GlobalClass.lightLevel5.FadtimeM5[index]) > 0)
            {
                ClassLib.ClassFuncation.SetgradualDim(ref ClassLib.GlobalClass.lightLevel5.Dim5[index], ref ClassLib.GlobalClass.lightLevel6.Dim6[index]);
            }
            // Writing back raises ValueChanged on each changed dim slider, and that handler calls
            // SetDim again; a value outside 0–100 makes the assignment throw.
            hScrollBarDim1.Value = ClassLib.GlobalClass.lightLevel1.Dim1[index];
            hScrollBarDim2.Value = ClassLib.GlobalClass.lightLevel2.Dim2[index];
            hScrollBarDim3.Value = ClassLib.GlobalClass.lightLevel3.Dim3[index];
            hScrollBarDim4.Value = ClassLib.GlobalClass.lightLevel4.Dim4[index];
            hScrollBarDim5.Value = ClassLib.GlobalClass.lightLevel5.Dim5[index];
            hScrollBarDim6.Value = ClassLib.GlobalClass.lightLevel6.Dim6[index];
            groupBox1.Focus();
        }

        //恢复传统默认值
        private void toolStripButtonTraDefault_Click(object sender, EventArgs e)
        {
            // SettingTradionalDefaultValue resets the arrays for this index, and the combo boxes
            // get 100, 0 and 0 before Init reloads the sliders. Because ComboxInitTimer[1] and [2]
            // are then 0, a Dim1 change raised by Init copies a nonzero Dim1 into
            // ComboxInitTimer[0].
            ClassLib.ClassTradionalTime.SettingTradionalDefaultValue(index);
            ComboxInitTimer[0].Text = "100";
            ComboxInitTimer[1].Text = "0";
            ComboxInitTimer[2].Text = "0";
            Init();
        }

        //恢复默认值亮度
        private void toolStripButtonFulCur_Click(object sender, EventArgs e)
        {
            // Sets all six dims to 100 without touching hold or fade times, then reloads every
            // slider through Init.
            ClassLib.GlobalClass.lightLevel1.Dim1[index] = 100;
            ClassLib.GlobalClass.lightLevel2.Dim2[index] = 100;
            ClassLib.GlobalClass.lightLevel3.Dim3[index] = 100;
            ClassLib.GlobalClass.lightLevel4.Dim4[index] = 100;
            ClassLib.GlobalClass.lightLevel5.Dim5[index] = 100;
            ClassLib.GlobalClass.lightLevel6.Dim6[index] = 100;
            Init();
        }
    }
}
