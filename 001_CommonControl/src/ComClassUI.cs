/*
 * Static helpers shared by the OTP and driver-setting screens. Four shared temperature fields
 * (recovery, trigger, shutdown recovery, shutdown trigger) are filled from trackbar or text
 * resistance values by a nearest-row lookup in a resistance/temperature table. They are then
 * checked against each other using gap values, drawn as chart series, and pushed back into
 * trackbars through the reverse temperature-to-resistance lookup. Callers must refresh the fields
 * with the Copy methods before the Compare or chart methods, which read only the fields. Other
 * helpers pack enable bits into hex bytes, write INI sections, compare dotted versions, check DLL
 * and database versions, and decode an NFC hex string into a driver and model name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CSharpWin;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms.DataVisualization.Charting;
using System.Numerics;
using CommonDB;
using System.Data;
namespace CommonControl
{
    public static class ComClassUI
    {
        /// <summary>
        /// GetMinValue takes a parameter with this same name, so that method reads its argument and
        /// never this field.
        /// </summary>
        public static int MinDimValue = 10;
        public static int UIOffsetIndex = 1;
        /// <summary>
        /// Table name used by QueryOuValue and ExtADTem only when both ExpFlag and ExpOtpflag are
        /// 1. RtoTemp uses it whenever its flag is 1, whatever ExpOtpflag holds.
        /// </summary>
        public static String ExpOtpTabName = "ExtTab1"; //Ext记忆OTP表格名
        /// <summary>
        /// Queried by its AD column for a ReValue resistance in kilo-ohms, by the fallback path of
        /// ExtADTem and by ExtADRec.
        /// </summary>
        public static String ExpADOtpTabName = "ExtQuery";//Ext记忆OTPAD表格名
        /// <summary>
        /// Set to 1 to make QueryOuValue and ExtADTem read ExpOtpTabName instead of INTTemInfo.
        /// InitEXPOTPParameter also passes it on as the table flag.
        /// </summary>
        public static Byte ExpOtpflag = 0;//外记忆查表方式切换

        /// <summary>
        /// Minimum degrees by which a trigger must exceed its recovery: trigger over recovery, and
        /// shutdown trigger over shutdown recovery.
        /// </summary>
        public static int IntGateValue = 10;
        /// <summary>
        /// Minimum degrees by which the shutdown recovery temperature must exceed the derating
        /// trigger temperature.
        /// </summary>
        public static int IntShutGateValue = 5;
        /// <summary>
        /// The four temperature fields below are shared state written by the Copy methods and read
        /// by the Compare and chart methods. The defaults 80/90/100/110 meet every gap rule:
        /// 90-80=10≥10, 100-90=10≥5 and 110-100=10≥10.
        /// </summary>
        public static int ExpRevTempValue = 80;
        public static int ExpTrigTempValue = 90;
        public static int ExpShutRevTempValue = 100;
        public static int ExpShutTrigTempValue = 110;
        /// <summary>
        /// Internal trigger resistance in ohms; it starts equal to the internal fallback of
        /// QueryOuValue. InitEXPOTPParameter overwrites it when loading internal settings. ExtADTem
        /// uses it to cap an internal trigger readback.
        /// </summary>
        public static int IntDefaultTrig = 3188;

        /// <summary>
        /// 计数模式的Additional Driver，指定Instance中GTIN为FFFFFFFFFFFE
        /// </summary>
        public static BigInteger ConstGTIN = 281474976710654;
        /// <summary>
        /// 计数模式的Additional Driver，指定Instance中IDblock 初值
        /// </summary>
        public static BigInteger ConstIdnum = 18446744073709551614;
        #region 更改文本框
        /// <summary>
        /// Converts two trackbar resistances to temperatures with the external table (flag 1). An
        /// empty table makes QueryRToTemp return an empty string, on which Convert.ToInt16 throws
        /// FormatException.
        /// </summary>
        public static void TrackExpExtCopyValue(TrackBarOTPx trackExpRev, TrackBarOTPx trackBarExpTrig)
        {
            ExpRevTempValue = Convert.ToInt16(QueryRToTemp(trackExpRev.Value, true, 1));
            ExpTrigTempValue = Convert.ToInt16(QueryRToTemp(trackBarExpTrig.Value, false, 1));
        }
        /// <summary>
        /// QueryRToTemp does not read its IsRev argument, so passing true for the shutdown trigger
        /// gives the same result as false. Only IsExpExt (1 for ExpOtpTabName, otherwise
        /// INTTemInfo) changes the lookup.
        /// </summary>
        public static void TrackCopyValue(TrackBarOTPx trackExpRev, TrackBarOTPx trackBarExpTrig,
                               TrackBarOTPx trackExpShutRev, TrackBarOTPx trackExpShutTrig, Byte IsExpExt)
        {
            ExpRevTempValue = Convert.ToInt16(QueryRToTemp(trackExpRev.Value, true, IsExpExt));
            ExpTrigTempValue = Convert.ToInt16(QueryRToTemp(trackBarExpTrig.Value, false, IsExpExt));
            ExpShutRevTempValue = Convert.ToInt16(QueryRToTemp(trackExpShutRev.Value, true, IsExpExt));
            ExpShutTrigTempValue = Convert.ToInt16(QueryRToTemp(trackExpShutTrig.Value, true, IsExpExt));
        }
        /// <summary>
        /// The text boxes hold resistances in ohms. Non-numeric text throws FormatException to the
        /// caller before any field is changed.
        /// </summary>
        public static void TextExpExtCopyValue(TextBox TextExpRev, TextBox TextExpTrig, byte flag)
        {
            ExpRevTempValue = Convert.ToInt16(QueryRToTemp(Convert.ToInt32(TextExpRev.Text), true, flag));
            ExpTrigTempValue = Convert.ToInt16(QueryRToTemp(Convert.ToInt32(TextExpTrig.Text), false, flag));
        }
        /// <summary>
        /// Fields are written in order, so a parse failure on a later box leaves the earlier fields
        /// already updated.
        /// </summary>
        public static void TextCopyValue(TextBox TextExpRev, TextBox TextExpTrig, TextBox TextExpShutRev, TextBox TextExpShutTrig, byte IsExpExt)
        {
            ExpRevTempValue = Convert.ToInt16(QueryRToTemp(Convert.ToInt32(TextExpRev.Text), true, IsExpExt));
            ExpTrigTempValue = Convert.ToInt16(QueryRToTemp(Convert.ToInt32(TextExpTrig.Text), false, IsExpExt));
            ExpShutRevTempValue = Convert.ToInt16(QueryRToTemp(Convert.ToInt32(TextExpShutRev.Text), true, IsExpExt));
            ExpShutTrigTempValue = Convert.ToInt16(QueryRToTemp(Convert.ToInt32(TextExpShutTrig.Text), false, IsExpExt));
        }
        #endregion
        #region 参数判断范围
        /// <summary>
        /// 判断温度参数范围数值必须满足条件： ExpRevTempValue<ExpTrigTempValue
        /// </summary>
        /// <param name="TextboxExpRec"></param>
        /// <param name="TrackExpRec"></param>
        public static void CompareTextRecValue(ref TextBox TextboxExpRec, ref TrackBarOTPx TrackExpRec)
        {
            // Black is restored first, so a box that was red clears as soon as the rule holds
            // again.
            TextboxExpRec.ForeColor = System.Drawing.Color.Black;
            // Example: recovery 85 and trigger 90 give a gap of 5, which is below IntGateValue 10,
            // so the box turns red and the trackbar is left alone.
            if (ExpTrigTempValue < ExpRevTempValue || ExpTrigTempValue - ExpRevTempValue < IntGateValue)
            {
                TextboxExpRec.ForeColor = System.Drawing.Color.Red;
            }
            else
            {
                // The trackbar follows the typed value only when the rule holds. The text holds
                // the raw resistance the trackbar uses, not the temperature.
                TrackExpRec.Value = Convert.ToInt16(TextboxExpRec.Text);
            }
        }
        /// <summary>
        /// 判断温度参数范围数值必须满足条件：ExpShutRevTempValue < ExpShutTrigTempValue
        /// </summary>
        /// <param name="TextboxExpShutRec"></param>
        /// <param name="TrackExpShutRec"></param>
        public static void CompareTextShutRecValue(ref TextBox TextboxExpShutRec, ref TrackBarOTPx TrackExpShutRec)
        {
            // Resets the colour, then checks two rules in order: shutdown recovery at least
            // IntShutGateValue above the trigger, then shutdown trigger at least IntGateValue
            // above shutdown recovery.
            TextboxExpShutRec.ForeColor = System.Drawing.Color.Black;
            // Example: trigger 90 and shutdown recovery 93 give 3 < 5, so the box turns red even
            // if the second rule would pass.
            if (ExpShutRevTempValue < ExpTrigTempValue || ExpShutRevTempValue - ExpTrigTempValue < IntShutGateValue)
            {
                TextboxExpShutRec.ForeColor = System.Drawing.Color.Red;
            }
            else if (ExpShutTrigTempValue < ExpShutRevTempValue || ExpShutTrigTempValue - ExpShutRevTempValue < IntGateValue)
            {
                TextboxExpShutRec.ForeColor = System.Drawing.Color.Red;
            }
            else
            {
                // Reached only when both gaps hold, for example 90 → 100 → 110 with the default
                // gaps.
                TrackExpShutRec.Value = Convert.ToInt16(TextboxExpShutRec.Text);
            }
        }
        /// <summary>
        ///  判断温度参数范围数值必须满足条件：ExpShutTrigTempValue < ExpShutRevTempValue || ExpShutRevTempValue - ExpShutTrigTempValue
        /// </summary>
        /// <param name="TextboxExpShutTrig"></param>
        /// <param name="TrackExpShutTrig"></param>
        public static void CompareTextShutTrigValue(ref TextBox TextboxExpShutTrig, ref TrackBarOTPx TrackExpShutTrig)
        {
            // Only the shutdown-trigger gap is checked here. The trigger to shutdown-recovery gap
            // is checked by CompareTextShutRecValue and CompareTextTrigValue.
            TextboxExpShutTrig.ForeColor = System.Drawing.Color.Black;
            if (ExpShutTrigTempValue < ExpShutRevTempValue || ExpShutTrigTempValue - ExpShutRevTempValue < IntGateValue)
            {
                TextboxExpShutTrig.ForeColor = System.Drawing.Color.Red;
            }
            else
            {
                TrackExpShutTrig.Value = Convert.ToInt16(TextboxExpShutTrig.Text);
            }
        }
        /// <summary>
        /// 判断温度参数范围数值必须满足条件：ExpRevTempValue < ExpTrigTempValue
        /// </summary>
        /// <param name="TextboxExpTrig"></param>
        /// <param name="TrackExpTrig"></param>
        public static void CompareExtTextTrigValue(ref TextBox TextboxExpTrig, ref TrackBarOTPx TrackExpTrig)
        {
            // Same recovery/trigger gap test as CompareTextRecValue, but on success it moves the
            // trigger trackbar. It does not look at the shutdown values.
            TextboxExpTrig.ForeColor = System.Drawing.Color.Black;
            if (ExpTrigTempValue < ExpRevTempValue || ExpTrigTempValue - ExpRevTempValue < IntGateValue)
            {
                TextboxExpTrig.ForeColor = System.Drawing.Color.Red;
            }
            else
            {
                TrackExpTrig.Value = Convert.ToInt16(TextboxExpTrig.Text);
            }
        }
        /// <summary>
        /// 外记忆的判断逻辑：
        /// 1)ExpRevTempValue < ExpTrigTempValue
        /// 2)ExpShutRevTempValue < ExpTrigTempValue
        /// </summary>
        /// <param name="TextboxExpTrig">外记忆温度参数(Trig)文本框</param>
        /// <param name="TrackExpTrig">外记忆温度参数(Trig)TrackExpTrig控件</param>
        public static void CompareTextTrigValue(ref TextBox TextboxExpTrig, ref TrackBarOTPx TrackExpTrig)
        {
            // The trigger sits between two neighbours, so both the gap below (to recovery) and the
            // gap above (to shutdown recovery) must hold before the trackbar is moved.
            TextboxExpTrig.ForeColor = System.Drawing.Color.Black;
            if (ExpTrigTempValue < ExpRevTempValue || ExpTrigTempValue - ExpRevTempValue < IntGateValue)
            {
                TextboxExpTrig.ForeColor = System.Drawing.Color.Red;
            }
            else if (ExpShutRevTempValue < ExpTrigTempValue || ExpShutRevTempValue - ExpTrigTempValue < IntShutGateValue)
            {
                TextboxExpTrig.ForeColor = System.Drawing.Color.Red;
            }
            else
            {
                TrackExpTrig.Value = Convert.ToInt16(TextboxExpTrig.Text);
            }
        }

        #endregion
        #region 折线图控制
        /// <summary>
        /// 绘出附加OTP图形中的红线
        /// </summary>
        /// <param name="ChartExpOTP">chartExpOTP控件</param>
        /// <param name="TrackderatedValue">降额比</param>
        public static void ExpLineOTPPoint(Chart ChartExpOTP, TrackBarOTPx TrackderatedValue)
        {
            // Needs at least four series on the chart, or the indexer throws. Series 0–2 are
            // emptied and only series 3 is refilled, so this view shows a single line.
            ChartExpOTP.Series[0].Points.Clear();
            ChartExpOTP.Series[1].Points.Clear();
            ChartExpOTP.Series[2].Points.Clear();
            ChartExpOTP.Series[3].Points.Clear();
            // The trackbar holds a percentage; 60 becomes 0.6 on the chart's 0–1 output axis.
            float valuederated = (float)TrackderatedValue.Value / 100.0f;
            // With the defaults and 60%, the line runs (30,1) → (80,1) → (90,0.6) → (135,0.6):
            // full output until recovery, sloping to the derated level at the trigger.
            ChartExpOTP.Series[3].Points.AddXY(30, 1);
            ChartExpOTP.Series[3].Points.AddXY(ExpRevTempValue, 1);
            ChartExpOTP.Series[3].Points.AddXY(ExpTrigTempValue, valuederated);
            ChartExpOTP.Series[3].Points.AddXY(135, valuederated);
        }

        /// <summary>
        /// 绘出附加OTP图形中的红线
        /// </summary>
        /// <param name="ChartExpOTP">chartExpOTP控件</param>
        /// <param name="TrackderatedValue">外降额比</param>
        public static void ExpExtOTPPoint(Chart ChartExpOTP, TrackBarOTPx TrackderatedValue)
        {
            // Draws a hysteresis loop over four series. Series 0 is full output up to recovery.
            // Series 1 goes down at the trigger, series 3 comes back up at recovery, and series 2
            // is the derated plateau out to 150.
            ChartExpOTP.Series[0].Points.Clear();
            ChartExpOTP.Series[1].Points.Clear();
            ChartExpOTP.Series[2].Points.Clear();
            ChartExpOTP.Series[3].Points.Clear();

            float valuederated = (float)TrackderatedValue.Value / 100.0f;

            // The extra point at 33 only carries the left-right arrow marker set just below.
            ChartExpOTP.Series[0].Points.AddXY(30, 1);
            ChartExpOTP.Series[0].Points.AddXY(33, 1);

            // FileMovePath returns an empty string when the image exists in neither place, so the
            // marker is skipped rather than pointing at a missing file.
            String filepath = FileMovePath("arrow_left-right.png");
            if (filepath != "")
            {
                // Points[1] is the (33,1) point, because marker indexes depend on the order of the
                // AddXY calls above.
                ChartExpOTP.Series[0].Points[1].MarkerImage = filepath;
            }

            ChartExpOTP.Series[0].Points.AddXY(ExpRevTempValue, 1);

            ChartExpOTP.Series[1].Points.AddXY(ExpRevTempValue, 1);
            ChartExpOTP.Series[1].Points.AddXY(ExpTrigTempValue, 1);

            filepath = FileMovePath("scroll_arrow_down.gif");
            // Below 90% an extra point at 0.92 is added to hold the down-arrow marker, and that
            // point becomes Points[2]. At 90% or more there is no room between 1 and the derated
            // level, so no marker is drawn.
            if (valuederated < 0.9)
            {
                ChartExpOTP.Series[1].Points.AddXY(ExpTrigTempValue, 0.92);
                if (filepath != "")
                {
                    ChartExpOTP.Series[1].Points[2].MarkerImage = filepath;
                }
            }
            ChartExpOTP.Series[1].Points.AddXY(ExpTrigTempValue, valuederated);
            // The return path runs from the trigger back at the derated level to the recovery
            // temperature and then up to full output. Both paths together draw the loop.
            ChartExpOTP.Series[3].Points.AddXY(ExpTrigTempValue, valuederated);
            ChartExpOTP.Series[3].Points.AddXY(ExpRevTempValue, valuederated);
            filepath = FileMovePath("scroll_arrow_up.gif");
            if (valuederated < 0.9)
            {
                ChartExpOTP.Series[3].Points.AddXY(ExpRevTempValue, 0.92);
                if (filepath != "")
                {
                    // The optional (recovery, 0.92) point is the third one added to series 3, so
                    // it is Points[2] here as well.
                    ChartExpOTP.Series[3].Points[2].MarkerImage = filepath;
                }
            }
            ChartExpOTP.Series[3].Points.AddXY(ExpRevTempValue, 1);
            // The plateau carries its left-right arrow on Points[1], the point at x=125.
            ChartExpOTP.Series[2].Points.AddXY(ExpTrigTempValue, valuederated);
            ChartExpOTP.Series[2].Points.AddXY(125, valuederated);
            ChartExpOTP.Series[2].Points.AddXY(150, valuederated);

            filepath = FileMovePath("arrow_left-right.png");
            if (filepath != "")
            {
                ChartExpOTP.Series[2].Points[1].MarkerImage = filepath;
            }
        }
        /// <summary>
        /// Fills seven series, so the chart needs at least that many. In external mode at 100% it
        /// draws only the shutdown loop and returns early, leaving series 4–6 empty. Otherwise it
        /// draws the derating loop, the plateau and the shutdown loop.
        /// </summary>
        public static void ExpOTPPoint(ref Chart ChartExpOTP, TrackBarOTPx TrackderatedValue, bool IsExpExt)
        {
            ChartExpOTP.Series[0].Points.Clear();
            ChartExpOTP.Series[1].Points.Clear();
            ChartExpOTP.Series[2].Points.Clear();
            ChartExpOTP.Series[3].Points.Clear();
            ChartExpOTP.Series[4].Points.Clear();
            ChartExpOTP.Series[5].Points.Clear();
            ChartExpOTP.Series[6].Points.Clear();

            float valuederated = (float)TrackderatedValue.Value / 100.0f;
            // The point at 45 exists only to carry the left-right arrow marker on Points[1].
            ChartExpOTP.Series[0].Points.AddXY(30, 1);
            ChartExpOTP.Series[0].Points.AddXY(45, 1);
            String filepath = FileMovePath("arrow_left-right.png");
            if (filepath != "")
            {
                ChartExpOTP.Series[0].Points[1].MarkerImage = filepath;
            }
            // At 100% there is no derating step, so the curve stays at full output until the
            // shutdown trigger and then drops to zero. Recovery happens at the shutdown recovery
            // temperature.
            if (IsExpExt && TrackderatedValue.Value == 100)
            {
                ChartExpOTP.Series[0].Points.AddXY(ExpShutRevTempValue, 1);

                ChartExpOTP.Series[1].Points.AddXY(ExpShutRevTempValue, 1);
                ChartExpOTP.Series[1].Points.AddXY(ExpShutTrigTempValue, 1);
                // The fixed 0.75 point holds the down arrow as Points[2] on the vertical drop at
                // the shutdown trigger.
                ChartExpOTP.Series[1].Points.AddXY(ExpShutTrigTempValue, 0.75);
                filepath = FileMovePath("scroll_arrow_down.gif");
                if (filepath != "")
                {
                    ChartExpOTP.Series[1].Points[2].MarkerImage = filepath;
                }
                ChartExpOTP.Series[1].Points.AddXY(ExpShutTrigTempValue, 0);
                ChartExpOTP.Series[2].Points.AddXY(ExpShutTrigTempValue, 0);
                // The zero-output line runs from the shutdown trigger to 130, with its arrow on
                // the point at 128.
                ChartExpOTP.Series[2].Points.AddXY(128, 0);
                ChartExpOTP.Series[2].Points.AddXY(130, 0);

                filepath = FileMovePath("arrow_left-right.png");
                if (filepath != "")
                {
                    ChartExpOTP.Series[2].Points[1].MarkerImage = filepath;
                }

                // The return path goes from zero at the shutdown trigger back to the shutdown
                // recovery temperature, then up through 0.75 (arrow) to full output.
                ChartExpOTP.Series[3].Points.AddXY(ExpShutTrigTempValue, 0);
                ChartExpOTP.Series[3].Points.AddXY(ExpShutRevTempValue, 0);
                ChartExpOTP.Series[3].Points.AddXY(ExpShutRevTempValue, 0.75);
                filepath = FileMovePath("scroll_arrow_up.gif");
                if (filepath != "")
                {
                    ChartExpOTP.Series[3].Points[2].MarkerImage = filepath;
                }
                ChartExpOTP.Series[3].Points.AddXY(ExpShutRevTempValue, 1);

                // Returning here keeps the derating points below from being drawn over the
                // shutdown-only loop.
                return;
            }
            // From here the derating case is drawn: full output to the recovery temperature, then
            // down and up the same as in ExpExtOTPPoint.
            ChartExpOTP.Series[0].Points.AddXY(ExpRevTempValue, 1);

            ChartExpOTP.Series[1].Points.AddXY(ExpRevTempValue, 1);
            ChartExpOTP.Series[1].Points.AddXY(ExpTrigTempValue, 1);
            filepath = FileMovePath("scroll_arrow_down.gif");
            if (valuederated < 0.9)
            {
                ChartExpOTP.Series[1].Points.AddXY(ExpTrigTempValue, 0.92);
                if (filepath != "")
                {
                    ChartExpOTP.Series[1].Points[2].MarkerImage = filepath;
                }
            }
            ChartExpOTP.Series[1].Points.AddXY(ExpTrigTempValue, valuederated);
            ChartExpOTP.Series[3].Points.AddXY(ExpTrigTempValue, valuederated);
            ChartExpOTP.Series[3].Points.AddXY(ExpRevTempValue, valuederated);

            filepath = FileMovePath("scroll_arrow_up.gif");
            if (valuederated < 0.9)
            {
                ChartExpOTP.Series[3].Points.AddXY(ExpRevTempValue, 0.92);
                if (filepath != "")
                {
                    ChartExpOTP.Series[3].Points[2].MarkerImage = filepath;
                }
            }
            ChartExpOTP.Series[3].Points.AddXY(ExpRevTempValue, 1);
            ChartExpOTP.Series[2].Points.AddXY(ExpTrigTempValue, valuederated);
            // The plateau's arrow point is placed 10 degrees past the trigger when the gap to
            // shutdown recovery allows it, and otherwise 2.5 past it. Example: trigger 90 and
            // shutdown recovery 100 give a gap of 10, which is not over 10, so the marker sits at
            // 92.5.
            if (ExpShutRevTempValue - ExpTrigTempValue > 10)
            {
                ChartExpOTP.Series[2].Points.AddXY(ExpTrigTempValue + 10, valuederated);
            }
            else
            {
                ChartExpOTP.Series[2].Points.AddXY(ExpTrigTempValue + 2.5, valuederated);
            }
            ChartExpOTP.Series[2].Points.AddXY(ExpShutRevTempValue, valuederated);
            filepath = FileMovePath("arrow_left-right.png");
            if (filepath != "")
            {
                ChartExpOTP.Series[2].Points[1].MarkerImage = filepath;
            }
            // Series 4 drops from the derated level to zero at the shutdown trigger. The 0.05
            // arrow point is added only when the level is over 0.1, so the arrow has a visible
            // vertical segment to sit on.
            ChartExpOTP.Series[4].Points.AddXY(ExpShutRevTempValue, valuederated);
            ChartExpOTP.Series[4].Points.AddXY(ExpShutTrigTempValue, valuederated);
            if (valuederated > 0.1)
            {
                ChartExpOTP.Series[4].Points.AddXY(ExpShutTrigTempValue, 0.05);
                filepath = FileMovePath("scroll_arrow_down.gif");
                if (filepath != "")
                {
                    ChartExpOTP.Series[4].Points[2].MarkerImage = filepath;
                }
            }

            ChartExpOTP.Series[4].Points.AddXY(ExpShutTrigTempValue, 0);
            // Series 5 mirrors series 4 upward at the shutdown recovery temperature, again with an
            // optional 0.05 arrow point as Points[2].
            ChartExpOTP.Series[5].Points.AddXY(ExpShutTrigTempValue, 0);
            ChartExpOTP.Series[5].Points.AddXY(ExpShutRevTempValue, 0);
            if (valuederated > 0.1)
            {
                ChartExpOTP.Series[5].Points.AddXY(ExpShutRevTempValue, 0.05);
                filepath = FileMovePath("scroll_arrow_up.gif");
                if (filepath != "")
                {
                    ChartExpOTP.Series[5].Points[2].MarkerImage = filepath;
                }
            }
            ChartExpOTP.Series[5].Points.AddXY(ExpShutRevTempValue, valuederated);

            // Zero-output tail after shutdown, with its arrow on the point at 128.
            ChartExpOTP.Series[6].Points.AddXY(ExpShutTrigTempValue, 0);
            ChartExpOTP.Series[6].Points.AddXY(128, 0);
            ChartExpOTP.Series[6].Points.AddXY(130, 0);

            filepath = FileMovePath("arrow_left-right.png");
            if (filepath != "")
            {
                ChartExpOTP.Series[6].Points[1].MarkerImage = filepath;
            }
        }
        /// <summary>
        /// Returns the image's path under StartupPath\Resources. If the image is already there, any
        /// copy left in the startup folder is deleted. If it is only in the startup folder, it is
        /// moved into Resources, creating the folder when needed. If it is in neither place, the
        /// method returns an empty string, which every caller here checks before using the path.
        /// </summary>
        public static string FileMovePath(String Filename)
        {
            String ImagePath = "";
            // Paths are joined with backslashes, so they assume a Windows file system.
            String FileDir = Application.StartupPath + "\\Resources\\" + Filename;
            String ImageDir = Application.StartupPath + "\\" + Filename;
            if (File.Exists(FileDir))
            {
                ImagePath = FileDir;
                if (File.Exists(ImageDir))
                {
                    File.Delete(ImageDir);
                }
            }
            else if (File.Exists(ImageDir))
            {
                if (!Directory.Exists(Application.StartupPath + "\\Resources"))
                {
                    Directory.CreateDirectory(Application.StartupPath + "\\Resources");
                }
                File.Move(ImageDir, FileDir);
                File.Delete(ImageDir);
                ImagePath = FileDir;
            }
            return ImagePath;
        }
        #endregion
        #region 判断规则
        /// <summary>
        /// 判断规则
        /// 1）Intent温度RecValue< TrigValue
        /// 2）Intent温度TrigValue - RecValue >内存界限值IntGateValue
        /// </summary>
        public static void CompareExpExtTmpValue(ref TrackBarOTPx TrackExpRec, ref TrackBarOTPx TrackExpTrig, Byte flag, Byte IsExpExt)
        {
            // Flag names the control just edited: 0 means recovery and 1 means trigger. When the
            // gap rule fails, the edited control is moved back to exactly IntGateValue from the
            // other one. QueryOuValue converts that temperature to a resistance. Example: recovery
            // 85 and trigger 90 with flag 0 set the recovery trackbar to the resistance for 80.
            try
            {
                if (flag == 0)
                {
                    if (ExpTrigTempValue < ExpRevTempValue || ExpTrigTempValue - ExpRevTempValue < IntGateValue)
                    {
                        TrackExpRec.Value = QueryOuValue(ExpTrigTempValue - IntGateValue, IsExpExt);
                    }
                }
                else if (flag == 1)
                {
                    if (ExpTrigTempValue < ExpRevTempValue || ExpTrigTempValue - ExpRevTempValue < IntGateValue)
                    {
                        TrackExpTrig.Value = QueryOuValue(ExpRevTempValue + IntGateValue, IsExpExt);
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// 判断规则
        /// 1）Intent温度RecValue< TrigValue
        /// 2）Intent温度TrigValue - RecValue >内存界限值IntGateValue
        /// </summary>
        public static void CompareTmpValue(ref TrackBarOTPx TrackExpRec, ref TrackBarOTPx TrackExpTrig,
            ref TrackBarOTPx TrackExpShutRec, ref TrackBarOTPx TrackExpShutTrig, Byte flag, Byte IsExpExt)
        {
            try
            {
                // Local copies keep the checks on one consistent snapshot. Convert.ToInt16 throws
                // OverflowException outside the short range, and the catch below absorbs it.
                int RevTempValue = Convert.ToInt16(ExpRevTempValue);
                int TrigTempValue = Convert.ToInt16(ExpTrigTempValue);
                int ShutRevTempValue = Convert.ToInt16(ExpShutRevTempValue);
                int ShutTrigTempValue = Convert.ToInt16(ExpShutTrigTempValue);
                // Flag 0–3 names the edited control: recovery, trigger, shutdown recovery,
                // shutdown trigger. Only that control is corrected, and at most one correction is
                // made per call.
                if (flag == 0)
                {
                    if (TrigTempValue < RevTempValue || TrigTempValue - RevTempValue < IntGateValue)
                    {
                        TrackExpRec.Value = QueryOuValue(TrigTempValue - IntGateValue, IsExpExt);
                    }
                }
                else if (flag == 1)
                {
                    // A trigger has a neighbour on each side. The recovery gap is restored first,
                    // and only if that holds is the trigger pulled below shutdown recovery by
                    // IntShutGateValue.
                    if (TrigTempValue < RevTempValue || TrigTempValue - RevTempValue < IntGateValue)
                    {
                        TrackExpTrig.Value = QueryOuValue(RevTempValue + IntGateValue, IsExpExt);
                    }
                    else if (ShutRevTempValue < TrigTempValue || ShutRevTempValue - TrigTempValue < IntShutGateValue)
                    {
                        TrackExpTrig.Value = QueryOuValue(ShutRevTempValue - IntShutGateValue, IsExpExt);
                    }
                }
                else if (flag == 2)
                {
                    // Example: trigger 90 and shutdown recovery 93 fail 93-90≥5, so shutdown
                    // recovery is set to the resistance for 95. The shutdown-trigger gap is
                    // checked only when this one holds.
                    if (ShutRevTempValue < TrigTempValue || ShutRevTempValue - TrigTempValue < IntShutGateValue)
                    {
                        TrackExpShutRec.Value = QueryOuValue(TrigTempValue + IntShutGateValue, IsExpExt);
                    }
                    else if (ShutTrigTempValue < ShutRevTempValue || ShutTrigTempValue - ShutRevTempValue < IntGateValue)
                    {
                        TrackExpShutRec.Value = QueryOuValue(ShutTrigTempValue - IntGateValue, IsExpExt);
                    }
                }
                else if (flag == 3)
                {
                    // The shutdown trigger is pushed to IntGateValue above shutdown recovery, e.g.
                    // 100 gives the resistance for 110.
                    if (ShutTrigTempValue < ShutRevTempValue || ShutTrigTempValue - ShutRevTempValue < IntGateValue)
                    {
                        TrackExpShutTrig.Value = QueryOuValue(ShutRevTempValue + IntGateValue, IsExpExt);
                    }
                }
            }
            catch
            {

            }
        }
        #endregion
        #region 查表格转换温度
        /// <summary>
        /// 查表换阻值
        /// </summary>
        /// <param name="Temp"></param>
        /// <param name="ExpFlag"></param>
        /// <returns></returns>
        public static int QueryOuValue(int Temp, Byte ExpFlag)
        {
            // Fallback resistance in ohms when the temperature has no row: 3188 for the internal
            // table, 531 when ExpFlag is 1.
            int LedValue = 3188;
            if (ExpFlag == 1)
            {
                LedValue = 531;
            }
            CommonDBDao db = new CommonDBDao();
            // The temperature is an int, so it is written straight into the SQL as a quoted text
            // value.
            String sql = "select *from INTTemInfo where TemValue='" + Temp + "'";
            // ExpFlag 1 alone still queries INTTemInfo. The external table is used only when
            // ExpOtpflag is also 1.
            if (ExpFlag == 1 && ExpOtpflag == 1)
            {
                sql = "select *from " + ExpOtpTabName + " where TemValue='" + Temp + "'";
            }
            DataTable tab = db.GetDataTable(sql);
            if (tab.Rows.Count > 0)
            {
                // StandardValue is stored in kilo-ohms. It is scaled and rounded to ohms, so 3.188
                // gives 3188.
                double LEDDouble = Convert.ToDouble(tab.Rows[0]["StandardValue"]);
                LedValue = (int)Math.Round(LEDDouble * 1000);
            }
            return LedValue;
        }
        /// <summary>
        /// OTP界面转换 温度转换标识(Int类型)
        /// </summary>
        /// <param name="Intinput">输入</param>
        /// <param name="flag">是否转换</param>
        /// <param name="ExpFlag">外记忆温度转换表标识</param>
        /// <param name="IsRec">返回温度</param>
        /// <returns></returns>
        public static int IntOTPConvertTemp(String Intinput, bool flag, Byte ExpFlag, Boolean IsRec)
        {
            // Parses a resistance string with an optional K, M or T multiplier into ohms. When
            // flag is true it converts the ohms to a temperature instead. Any failure, whether
            // parse, lookup or overflow, returns 0.
            int intinput = 0;
            try
            {
                int input = 0;
                // The multiplier is detected anywhere in the upper-cased text, but only the last
                // character is dropped after spaces are removed. For example "3.3 K" becomes
                // "3.3K", then 3.3 × 1000 = 3300.
                if (Intinput.ToUpper().Contains("K"))
                {
                    input = (int)(Convert.ToDouble(Intinput.Replace(" ", "").Substring(0, Intinput.Replace(" ", "").Length - 1)) * 1000);
                }
                else if (Intinput.ToUpper().Contains("M"))
                {
                    input = (int)(Convert.ToDouble(Intinput.Replace(" ", "").Substring(0, Intinput.Replace(" ", "").Length - 1)) * 1000000);
                }
                else if (Intinput.ToUpper().Contains("T"))
                {
                    input = (int)(Convert.ToDouble(Intinput.Replace(" ", "").Substring(0, Intinput.Replace(" ", "").Length - 1)) * 1000000000);
                }
                else
                {
                    // Plain numbers use Math.Round's default to-even rule, so "2.5" gives 2 and
                    // "3.5" gives 4.
                    input = (int)Math.Round(Convert.ToDouble(Intinput.Replace(" ", "")), 0);
                }
                if (flag)
                {
                    // IsRec is passed on but QueryRToTemp ignores it, so recovery and trigger
                    // inputs convert the same way.
                    String temp = QueryRToTemp(input, IsRec, ExpFlag);
                    intinput = Convert.ToInt16(temp);
                }
                else
                {
                    intinput = input;
                }
            }
            catch
            {
                intinput = 0;
            }
            return intinput;
        }
        /// <summary>
        /// Init外OTP默认参数值
        /// </summary>
        public static void InitEXPOTPParameter(string seriesstr, int flag, ref TrackBarOTPx trackBarExpDerated, ref TrackBarOTPx TrackExpRec, ref TrackBarOTPx TrackExpTrig,
            ref TrackBarOTPx TrackExpShutRec, ref TrackBarOTPx TrackExpShutTrig)
        {
            // Loads a driver series' default OTP settings from LEDDriver joined to OTPSetting.
            // Flag 0 takes the external columns; any other value takes the internal ones and
            // updates IntDefaultTrig. Values are converted to ohms only (flag false), not to
            // temperatures. When no row matches, the controls keep their values.
            string ExpTrigTempStr = "";
            string ExpRecovTmpStr = "";
            CommonDBDao db = new CommonDBDao();
            // Single quotes in the series name are doubled so the name stays inside the SQL string
            // literal.
            String Sql = "select *from LEDDriver,OTPSetting where LEDDriver.OTPSetting=OTPSetting.OTPSetting and LEDDriver.LEDDriver='" + (seriesstr ?? "").Replace("'", "''") + "'";
            DataTable tab = db.GetDataTable(Sql);
            if (tab.Rows.Count > 0)
            {
                if (flag == 0)
                {
                    ExpTrigTempStr = tab.Rows[0]["ExtTriggerText"].ToString();
                    ExpRecovTmpStr = tab.Rows[0]["ExtRecoveryText"].ToString();
                    trackBarExpDerated.Value = Convert.ToInt16(tab.Rows[0]["ExtDeratedText"]);
                    TrackExpTrig.Value = IntOTPConvertTemp(ExpTrigTempStr, false, ExpOtpflag, false);
                    TrackExpRec.Value = IntOTPConvertTemp(ExpRecovTmpStr, false, ExpOtpflag, true);
                }
                else
                {
                    ExpTrigTempStr = tab.Rows[0]["IntTriggerText"].ToString();
                    ExpRecovTmpStr = tab.Rows[0]["IntRecoveryText"].ToString();
                    // IntDefaultTrig is updated only on the internal path, so ExtADTem's trigger
                    // cap uses whatever internal default was loaded last.
                    IntDefaultTrig = IntOTPConvertTemp(ExpTrigTempStr, false, ExpOtpflag, false);
                    trackBarExpDerated.Value = Convert.ToInt16(tab.Rows[0]["IntDeratedText"]);
                    TrackExpTrig.Value = IntOTPConvertTemp(ExpTrigTempStr, false, ExpOtpflag, false);
                    TrackExpRec.Value = IntOTPConvertTemp(ExpRecovTmpStr, false, ExpOtpflag, true);
                }
            }
        }
        /// <summary>
        /// 外计忆计算二进制
        /// </summary>
        /// <param name="TackValue"></param>
        /// <returns></returns>
        public static String ExpExtCal(int TackValue)
        {
            // Finds the external-table row nearest to the resistance and returns its AD value as
            // two hex digits, e.g. AD 200 gives "C8". If the table is empty, FindAd stays 0 and
            // the result is "00".
            String value = "00";
            int FindAd = 0;
            String Restemp = "";
            String resvalue = RtoTemp(TackValue, ref Restemp, ref FindAd, 1);
            value = FindAd.ToString("X2");
            return value;
        }
        /// <summary>
        /// AD查询温度
        /// </summary>
        /// <returns>温度</returns>
        public static String ExtADTem(string ADValue, ref string QueryResValue, Boolean IsRev, Byte ExpFlag)
        {
            // Converts a hex AD reading to a temperature string and writes the matching
            // resistance, in ohms, to QueryResValue. QueryResValue is left unchanged when no
            // resistance is found.
            String Tempvalue = "";
            // Parsed as a signed 16-bit value, so "FFFF" gives -1 and is then clamped up to 1.
            int ADNumber = Convert.ToInt16(ADValue, 16);
            // AD codes are clamped to 1–255 before lookup: "00" looks up 1, and "1FF" (511) looks
            // up 255.
            if (ADNumber < 1)
            {
                ADNumber = 1;  //小于1,查1
            }
            else if (ADNumber > 255)
            {
                ADNumber = 255; //大于255,查255
            }
            string ADStr = ADNumber.ToString();
            String StandValue = "";
            // The AD number is written in decimal text to match the table's ADValue column.
            String Sql = "select *from INTTemInfo where ADValue='" + ADStr + "'";
            if (ExpFlag == 1 && ExpOtpflag == 1)//外记忆且选择特殊编码模式
            {
                Sql = "select * from " + ExpOtpTabName + " where ADValue='" + ADStr + "'";
            }
            CommonDBDao db = new CommonDBDao();
            DataTable tab = db.GetDataTable(Sql);
            int RowLength = tab.Rows.Count;
            if (RowLength > 0)
            {
                if (RowLength == 1)
                {
                    Tempvalue = tab.Rows[0]["TemValue"].ToString();
                    StandValue = tab.Rows[0]["StandardValue"].ToString();
                }
                else
                {
                    // Several temperatures can share one AD code. The lowest and highest are
                    // found, starting from row 0, with ties keeping the earlier row.
                    double max = Convert.ToDouble(tab.Rows[0]["TemValue"]), min = max;
                    int maxcount = 0, mincount = 0;
                    for (int i = 0; i < RowLength; i++)
                    {
                        double temptable = Convert.ToDouble(tab.Rows[i]["TemValue"]);
                        if (max < temptable)
                        {
                            max = temptable;
                            maxcount = i;
                        }
                        if (min > temptable)
                        {
                            min = temptable;
                            mincount = i;
                        }
                    }
                    // Recovery readback takes the lowest temperature for the code, and trigger
                    // readback takes the highest.
                    if (IsRev)
                    {
                        Tempvalue = tab.Rows[mincount]["TemValue"].ToString();
                        StandValue = tab.Rows[mincount]["StandardValue"].ToString();
                    }
                    else
                    {
                        if (ExpFlag == 0)//内记忆
                        {
                            Tempvalue = tab.Rows[maxcount]["TemValue"].ToString();
                            StandValue = tab.Rows[maxcount]["StandardValue"].ToString();
                            //AD无所增的情况下，盖针对内温触发偏差不超过一个AD。
                            int TrigTemp = Convert.ToInt16(Tempvalue);
                            string IntTrigTempValue = "";
                            int IntTrigADValue = 0;
                            string IntADtem = "";
                            // Finds the AD code and temperature of the configured internal trigger
                            // resistance. If that code equals the one being read and its
                            // temperature is lower, the lower value is used. This keeps a trigger
                            // readback within one AD step of the configured default.
                            IntADtem = RtoTemp(IntDefaultTrig, ref IntTrigTempValue, ref IntTrigADValue, 0);
                            if (IntTrigADValue == ADNumber)
                            {
                                if (TrigTemp > Convert.ToInt16(IntADtem))
                                {
                                    Tempvalue = IntADtem;
                                    StandValue = IntTrigTempValue;
                                }
                            }
                        }
                        else//外存储只有一个
                        {
                            Tempvalue = tab.Rows[maxcount]["TemValue"].ToString();
                            StandValue = tab.Rows[maxcount]["StandardValue"].ToString();
                        }
                    }
                }
                // Truncated, not rounded, to ohms: 3.1879 kΩ gives 3187.
                if (StandValue != "")
                {
                    QueryResValue = ((int)(Convert.ToDouble(StandValue) * 1000)).ToString();
                }
            }
            else//数据库不存在
            {
                // No row has this AD code, so a resistance is sought elsewhere. In external
                // special mode it comes from ExpADOtpTabName (kΩ, scaled to ohms). In internal
                // mode it comes from OTPDataInfo's InputData, used without scaling. For external
                // mode with ExpOtpflag 0 it stays 0.
                double ResStandVal = 0;
                if (ExpFlag == 1)
                {
                    if (ExpOtpflag == 1)
                    {
                        String SqlAdStr = "select * from " + ExpADOtpTabName + " where AD='" + ADStr + "'";
                        tab = db.GetDataTable(SqlAdStr);
                        if (tab.Rows.Count > 0)
                        {
                            ResStandVal = Convert.ToDouble(tab.Rows[0]["ReValue"]) * 1000;
                        }
                        Sql = "select * from " + ExpOtpTabName;
                    }
                }
                else
                {
                    String SqlAdStr = "select * from OTPDataInfo where HEXData='" + ADStr + "'";
                    tab = db.GetDataTable(SqlAdStr);
                    if (tab.Rows.Count > 0)
                    {
                        ResStandVal = Convert.ToDouble(tab.Rows[0]["InputData"]);
                    }
                    Sql = "select * from INTTemInfo";
                }
                int FindAd = 0;
                // The resistance is then matched to the nearest table row, which supplies both the
                // temperature and the StandardValue.
                Tempvalue = RtoTemp((int)ResStandVal, ref StandValue, ref FindAd, ExpFlag);
                if (StandValue != "")
                {
                    QueryResValue = ((int)(Convert.ToDouble(StandValue) * 1000)).ToString();
                }
            }
            return Tempvalue;
        }
        #region 阻值查表
        /// <summary>
        /// EXT阻值查表板温度
        /// </summary>
        /// <returns></returns>
        public static String QueryRToTemp(int ResValue, bool IsRev, byte ExtExpFlag)
        {
            // Returns only the temperature from RtoTemp. The resistance that RtoTemp writes into
            // Tempvalue through the ref argument is replaced by the return value, and the AD
            // output is dropped.
            String Tempvalue = "";
            int date = 0;
            Tempvalue = RtoTemp(ResValue, ref Tempvalue, ref date, ExtExpFlag);
            return Tempvalue;
        }
        /// <summary>
        /// 温度阻值转换
        /// </summary>
        /// <param name="ResValue"></param>
        /// <param name="DBresValue"></param>
        /// <param name="DBADstr"></param>
        /// <returns></returns>
        public static String RtoTemp(int ResValue, ref string DBresValue, ref int DBADstr, Byte ExtExpFlag)
        {
            // Converts ohms to kilo-ohms and walks the rows in table order, comparing each row
            // with the one before. When the value lies between a pair, the closer row wins, with
            // ties going to the later row. If no pair brackets the value, every pass overwrites
            // the outputs, so the last row is returned. An empty table returns "" and leaves the
            // ref outputs unchanged.
            String Tempvalue = "";
            String Sql = "select * from INTTemInfo";
            if (ExtExpFlag == 1)
            {
                Sql = "select * from " + ExpOtpTabName;
            }
            // Ohms are divided to kilo-ohms so they compare with StandardValue, e.g. 3188 becomes
            // 3.188.
            double ResVaule = Convert.ToDouble(ResValue) / 1000;
            CommonDBDao db = new CommonDBDao();
            DataTable tab = db.GetDataTable(Sql);
            if (tab.Rows.Count > 0)
            {
                double StanRes = Convert.ToDouble(tab.Rows[0]["StandardValue"]);
                int IntemTem = Convert.ToInt16(tab.Rows[0]["TemValue"]);
                int IntADValue = Convert.ToInt16(tab.Rows[0]["ADValue"]);
                for (int i = 0; i < tab.Rows.Count; i++)
                {
                    double StanRes1 = Convert.ToDouble(tab.Rows[i]["StandardValue"]);
                    int IntemTem1 = Convert.ToInt16(tab.Rows[i]["TemValue"]);
                    int IntADValue1 = Convert.ToInt16(tab.Rows[i]["ADValue"]);
                    // On the first pass both values come from row 0, so only an exact match to row
                    // 0 is caught there.
                    if (ResVaule <= StanRes && ResVaule >= StanRes1)
                    {
                        // Example: rows (3.5 kΩ, 25°) and (3.2 kΩ, 26°) with input 3300 Ω. The
                        // gaps are 0.2 versus 0.1, so row 26° is returned.
                        if (StanRes - ResVaule < ResVaule - StanRes1)
                        {
                            Tempvalue = IntemTem.ToString();
                            DBresValue = StanRes.ToString();
                            DBADstr = IntADValue;
                        }
                        else
                        {
                            Tempvalue = IntemTem1.ToString();
                            DBresValue = StanRes1.ToString();
                            DBADstr = IntADValue1;
                        }
                        break;
                    }
                    else
                    {

                        Tempvalue = IntemTem1.ToString();
                        DBresValue = StanRes1.ToString();
                        DBADstr = IntADValue1;
                    }
                    StanRes = StanRes1;
                    IntemTem = IntemTem1;
                    IntADValue = IntADValue1;
                }
            }
            return Tempvalue;
        }
        #endregion

        /// <summary>
        /// 温度转换阻值
        /// </summary>
        /// <param name="ADValue"></param>
        /// <returns></returns>
        public static String ExtADRec(String ADValue)
        {
            // Looks up a hex AD code in ExpADOtpTabName and returns its resistance in ohms,
            // rounded half up by adding 0.5 before truncation. If no row matches, it returns
            // "529". The AD code is not clamped.
            String ExtResValue = "529";

            int ADNumber = Convert.ToInt16(ADValue, 16);
            string ADStr = ADNumber.ToString();
            CommonDBDao db = new CommonDBDao();
            String SqlAdStr = "select * from " + ExpADOtpTabName + " where AD='" + ADStr + "'";
            DataTable tab = db.GetDataTable(SqlAdStr);
            if (tab.Rows.Count > 0)
            {
                String dubResvalue = tab.Rows[0]["ReValue"].ToString();
                int Resvalue = (int)(Convert.ToDouble(dubResvalue) * 1000 + 0.5);
                ExtResValue = Resvalue.ToString();
            }
            return ExtResValue;
        }

        /// <summary>
        /// 欧姆值转换为单位
        /// </summary>
        public static String OTPCovertkOhm(int inputvalue)
        {
            // Formats ohms with K, M or T suffixes via RoundData. For example 3188 gives 3.188,
            // rounded to "3.19K", and 150000 gives "150K". Values below 1000, including negatives,
            // get no suffix.
            string preValue = "";
            if (inputvalue >= 1000 && inputvalue < 1000000)
            {
                preValue = RoundData((decimal)inputvalue / 1000) + "K";
            }
            else if (inputvalue >= 1000000 && inputvalue < 1000000000)
            {
                preValue = RoundData((decimal)inputvalue / 1000000) + "M";
            }
            else if (inputvalue >= 1000000000)
            {
                preValue = RoundData((decimal)inputvalue / 1000000000) + "T";
            }
            else
            {
                preValue = RoundData(inputvalue);
            }
            return preValue;
        }
        /// <summary>
        /// Values whose integer part is above 100 are rounded to whole numbers, and others to two
        /// decimals, with halves away from zero. The float ToString drops trailing zeros, so 2.50
        /// prints "2.5". The decimal separator follows the current culture.
        /// </summary>
        static String RoundData(decimal ItemValue)
        {
            float round = 0;
            decimal intdata = 0;
            intdata = Math.Floor(ItemValue);
            if (intdata > 100)
            {
                round = (float)(float)Math.Round(ItemValue, 0, MidpointRounding.AwayFromZero);
            }
            else if (intdata > 10)
            {
                round = (float)(float)Math.Round(ItemValue, 2, MidpointRounding.AwayFromZero);
            }
            else
            {
                round = (float)(float)Math.Round(ItemValue, 2, MidpointRounding.AwayFromZero);
            }
            return round.ToString();
        }
        /// <summary>
        /// Same formatting as OTPCovertkOhm, but it parses the text first; non-numeric or
        /// out-of-range text throws.
        /// </summary>
        public static String OlmConvert(String InputValue)
        {
            string preValue = "";
            int intInput = Convert.ToInt32(InputValue);
            if (intInput >= 1000 && intInput < 1000000)
            {
                preValue = RoundData((decimal)intInput / 1000) + "K";
            }
            else if (intInput >= 1000000 && intInput < 1000000000)
            {
                preValue = RoundData((decimal)intInput / 1000000) + "M";
            }
            else if (intInput >= 1000000000)
            {
                preValue = RoundData((decimal)intInput / 1000000000) + "T";
            }
            else
            {
                preValue = RoundData(intInput);
            }
            return preValue;
        }
        #endregion
        #region 文件版本判断
        /// <summary>
        /// 判断文件与工具的版本
        /// </summary>
        /// <param name="Getcfgver"></param>
        /// <param name="softver"></param>
        /// <returns></returns>
        public static bool CompareFilerVerAndSoftVer(string Getcfgver, string softver)
        {
            Boolean flag = false;
            int a1 = int.Parse(Getcfgver.Split('.')[0]);
            int b1 = int.Parse(Getcfgver.Split('.')[1]);
            int c1 = int.Parse(Getcfgver.Split('.')[2]);
            int d1 = int.Parse(Getcfgver.Split('.')[3]);
            int a2 = int.Parse(softver.Split('.')[0]);
            int b2 = int.Parse(softver.Split('.')[1]);
            int c2 = int.Parse(softver.Split('.')[2]);
            int d2 = int.Parse(softver.Split('.')[3]);
            if (a1 == a2)
            {
                if (b1 == b2)
                {
                    if (c1 == c2)
                    {
                        if (d1 <= d2)
                        {
                            flag = true;
                        }
                        else
                        {
                            flag = false;
                        }
                    }
                    else if (c1 < c2)
                    {
                        flag = true;
                    }
                }
                else if (b1 < b2)
                {
                    flag = true;
                }
            }
            else if (a1 < a2)
            {
                flag = true;
            }
            return flag;
        }
        #endregion
        #region 设置参数结果处理
        /// <summary>
        /// 查表路劲
        /// </summary>
        /// <param name="QueryStr"></param>
        /// <returns></returns>
        public static int GetMinDimValue(String QueryStr)
        {
            // Returns EEPAdrHEX for the function name, parsed as hex, so "2A" gives 42. It falls
            // back to 41 when the name is not listed.
            int DefaultMinValue = 41;
            CommonDBDao db = new CommonDBDao();
            // Quotes in the name are doubled so the name stays inside the SQL string literal.
            String Sql = "select * from FunCorresp where FunctionName='" + (QueryStr ?? "").Replace("'", "''") + "'";
            DataTable tab = db.GetDataTable(Sql);
            if (tab.Rows.Count > 0)
            {
                String DefaultMinEepValue = tab.Rows[0]["EEPAdrHEX"].ToString();
                DefaultMinValue = Convert.ToInt16(DefaultMinEepValue, 16);
            }
            return DefaultMinValue;
        }
        /// <summary>
        /// 调整读取写入按键位置
        /// </summary>
        /// <param name="ToolSp"></param>
        /// <param name="Toolspbutread"></param>
        /// <param name="ToolspWr"></param>
        /// <param name="SetFlag">
        ///  0设置UI,1Auto,2AutoCancel
        /// </param>
        public static void AdjustLocation(ref System.Windows.Forms.ToolStrip ToolSp, ref ToolStripButton Toolspbutread,
            ref ToolStripButton ToolspWr, byte SetFlag)
        {
            // SetFlag chooses one of four button layouts: 0 manual read/write, 1 auto read/write,
            // 2 read button in its cancel state, 3 write button in its cancel state. Other values
            // leave the toolbar unchanged. Button texts go through TransCtr.Translate, and images
            // are set only when FileMovePath finds the file.
            if (SetFlag == 0)
            {
                ToolSp.Size = new System.Drawing.Size(283, 38);
                ToolSp.Location = new System.Drawing.Point(632, 3);
                Toolspbutread.Size = new System.Drawing.Size(52, 35);
                ToolspWr.Size = new System.Drawing.Size(66, 35);
                Toolspbutread.Text = TransCtr.Translate("Read");
                ToolspWr.Text = TransCtr.Translate("Write");
                Toolspbutread.ToolTipText = TransCtr.Translate("Read Driver");
                ToolspWr.ToolTipText = TransCtr.Translate("Write to Driver");
                string Filepath = FileMovePath("uploadLine.png");
                if (Filepath != "")
                {
                    Toolspbutread.Image = new Bitmap(Filepath);
                }
                Filepath = FileMovePath("downloadLine.png");
                if (Filepath != "")
                {
                    ToolspWr.Image = new Bitmap(Filepath);
                }
            }
            else if (SetFlag == 1)
            {
                ToolSp.Size = new System.Drawing.Size(320, 38);
                ToolSp.Location = new System.Drawing.Point(587, 2);
                Toolspbutread.Size = new System.Drawing.Size(78, 35);
                ToolspWr.Size = new System.Drawing.Size(88, 35);
                Toolspbutread.Text = TransCtr.Translate("Auto Read");
                ToolspWr.Text = TransCtr.Translate("Auto Write");
                Toolspbutread.ToolTipText = TransCtr.Translate("NFC Auto Read");
                ToolspWr.ToolTipText = TransCtr.Translate("NFC Auto Write to Driver");
                string Filepath = FileMovePath("uploadLine.png");
                if (Filepath != "")
                {
                    Toolspbutread.Image = new Bitmap(Filepath);
                }
                Filepath = FileMovePath("downloadLine.png");
                if (Filepath != "")
                {
                    ToolspWr.Image = new Bitmap(Filepath);
                }
            }
            else if (SetFlag == 2)
            {
                // The cancel layouts widen the toolbar to 340 and move it left to 560, making room
                // for the longer "Cancel Auto …" caption.
                ToolSp.Size = new System.Drawing.Size(340, 41);
                ToolSp.Location = new System.Drawing.Point(560, 2);
                Toolspbutread.Size = new System.Drawing.Size(106, 35);
                ToolspWr.Size = new System.Drawing.Size(80, 35);
                Toolspbutread.Text = TransCtr.Translate("Cancel Auto Read");
                ToolspWr.Text = TransCtr.Translate("Auto Write");
                Toolspbutread.ToolTipText = TransCtr.Translate("NFC Cancel Auto Read");
                ToolspWr.ToolTipText = TransCtr.Translate("NFC Auto Write to Driver");
                string Filepath = FileMovePath("pause.png");
                if (Filepath != "")
                {
                    Toolspbutread.Image = new Bitmap(Filepath);
                }
                Filepath = FileMovePath("downloadLine.png");
                if (Filepath != "")
                {
                    ToolspWr.Image = new Bitmap(Filepath);
                }
            }
            else if (SetFlag == 3)
            {
                ToolSp.Size = new System.Drawing.Size(340, 41);
                ToolSp.Location = new System.Drawing.Point(560, 2);
                Toolspbutread.Size = new System.Drawing.Size(80, 35);
                ToolspWr.Size = new System.Drawing.Size(106, 35);
                Toolspbutread.Text = TransCtr.Translate("Auto Read");
                ToolspWr.Text = TransCtr.Translate("Cancel Auto Write");
                Toolspbutread.ToolTipText = TransCtr.Translate("NFC Auto Read");
                ToolspWr.ToolTipText = TransCtr.Translate("Cancel NFC Auto Write to Driver");
                string Filepath = FileMovePath("pause.png");
                if (Filepath != "")
                {
                    Toolspbutread.Image = new Bitmap(Filepath);
                }
                Filepath = FileMovePath("downloadLine.png");
                if (Filepath != "")
                {
                    ToolspWr.Image = new Bitmap(Filepath);
                }
            }
        }
        /// <summary>
        /// 检查dll是否匹配
        /// </summary>
        /// <returns></returns>
        public static Boolean CheckDllVer()
        {
            // Checks every entry of CommonClass.DllFileCheck (file name → expected version) and
            // stops at the first mismatch. An empty dictionary returns true.
            Boolean FLAG = true;
            foreach (var item in CommonClass.DllFileCheck)
            {
                String Strdata = item.Key.ToString();
                string[] FileNamearry = Strdata.Split('.');
                String Shouldversion = item.Value.ToString();
                // The second dot-separated part of the name decides the kind of check. A name
                // without a dot throws IndexOutOfRangeException.
                if (FileNamearry[1].ToUpper() == "DB")
                {
                    // Database entries compare numerically: they pass when the expected version is
                    // less than or equal to the recorded one, e.g. expected 5 with a recorded 7.
                    // The continue skips the file-version check for them.
                    String Getversion = QueryDBversion();
                    // A database without a version fails the check.
                    if (Getversion != "" && Convert.ToInt16(Shouldversion) <= Convert.ToInt16(Getversion))
                    {
                        continue;
                    }
                    else
                    {
                        FLAG = false;
                        break;
                    }
                }
                string Filestrdire = System.Windows.Forms.Application.StartupPath + "\\" + Strdata;

                // Other entries read the file's version resource from the startup folder. A
                // missing file makes GetVersionInfo throw FileNotFoundException.
                var FilesVer = FileVersionInfo.GetVersionInfo(Filestrdire);
                String ProductVersion = FilesVer.FileVersion;
                // Only the file's version is upper-cased, so the expected string in the dictionary
                // must already be in that exact form.
                if (ProductVersion.ToUpper() != Shouldversion)
                {
                    FLAG = false;
                    break;
                }
            }
            return FLAG;
        }

        /// <summary>
        /// 查询数据库版本
        /// </summary>
        /// <returns></returns>
        private static String QueryDBversion()
        {
            // Returns DatabaseVer from the first DatabaseRecord row. It returns "" when there are
            // no rows, when the column is absent, or when the query throws.
            string DBversion = "";
            try
            {
                CommonDBDao db = new CommonDBDao();
                String Sql = "select *from DatabaseRecord";
                DataTable tab = db.GetDataTable(Sql);
                if (tab.Rows.Count > 0)
                {
                    if (tab.Columns.Contains("DatabaseVer"))
                    {
                        DBversion = tab.Rows[0]["DatabaseVer"].ToString();
                    }
                    else
                    {
                        DBversion = "";
                    }
                }
            }
            catch
            {
                DBversion = "";
            }
            return DBversion;
        }
        #endregion
        #region CheckBox控件
        public static string OfflineWriteEn(List<String> lstWrite)
        {
            // Builds two enable bytes as binary text, most significant bit first. List entries
            // must match the keys exactly, including case.
            String BitStr = "";
            ///Byte2,D7-D0
            if (lstWrite.Contains("OlcCurve"))
            {
                BitStr += "1";
            }
            else
            {
                BitStr += "0";
            }
            if (lstWrite.Contains("Timer"))
            {
                BitStr += "1";
            }
            else
            {
                BitStr += "0";
            }
            if (lstWrite.Contains("ExtTP"))
            {
                BitStr += "1";
            }
            else
            {
                BitStr += "0";
            }
            if (lstWrite.Contains("INTTP"))
            {
                BitStr += "1";
            }
            else
            {
                BitStr += "0";
            }
            if (lstWrite.Contains("DimMode"))
            {
                BitStr += "1";
            }
            else
            {
                BitStr += "0";
            }
            if (lstWrite.Contains("MaxCurrent"))
            {
                BitStr += "1";
            }
            else
            {
                BitStr += "0";
            }
            if (lstWrite.Contains("EOL"))
            {
                BitStr += "1";
            }
            else
            {
                BitStr += "0";
            }
            if (lstWrite.Contains("AC"))
            {
                BitStr += "1";
            }
            else
            {
                BitStr += "0";
            }

            string V1, V2, V3;
            // The first byte's bits, D7 to D0, are OlcCurve, Timer, ExtTP, INTTP, DimMode,
            // MaxCurrent, EOL and AC.
            int V2int = Convert.ToInt32(BitStr, 2);
            V2 = V2int.ToString("X2");

            ///Byte3,D7-D0
            BitStr = "";

            if (lstWrite.Contains("DALI2Bus"))
            {
                BitStr += "1";
            }
            else
            {
                BitStr += "0";
            }
            if (lstWrite.Contains("UV"))
            {
                BitStr += "1";
            }
            else
            {
                BitStr += "0";
            }
            if (lstWrite.Contains("MinDimValue"))
            {
                BitStr += "1";
            }
            else
            {
                BitStr += "0";
            }
            // Only D7–D5 are defined (DALI2Bus, UV, MinDimValue), so the string is padded with
            // zeros to a full byte.
            BitStr = BitStr.PadRight(8, '0');

            V1 = Convert.ToInt32(BitStr, 2).ToString("X2");

            // The byte built second is placed first. Example: {Timer, AC, UV} gives 01000001 = 41
            // and 01000000 = 40, returned as "4041".
            return V1 + V2;

        }
        /// <summary>
        /// 判断使能项
        /// </summary>
        /// <param name="ReadValue">NFC读出值</param>
        /// <param name="AndValue">按位与上后使能值</param>
        /// <returns></returns>
        public static Boolean JudgeReadEn(byte ReadValue, Byte AndValue)
        {
            // True only when every bit set in AndValue is also set in ReadValue. For example 0xA5
            // with mask 0x05 is true. A mask of 0 is always true.
            if ((ReadValue & AndValue) == AndValue)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static string RtnCheckSat(bool checksat)
        {
            if (checksat)
            {
                return "1";
            }
            else
            {
                return "0";
            }
        }
        /// <summary>
        /// 设置使能项
        /// </summary>
        /// <param name="ValueStr">值</param>
        /// <param name="ChValue">CheckBox</param>
        /// <returns></returns>
        public static void SetCheckSat(String ValueStr, ref CheckBox ChValue)
        {

            // Only the exact text "1" checks the box. Anything else, including null or " 1",
            // unchecks it.
            if (ValueStr == "1")
            {
                ChValue.Checked = true;
            }
            else
            {
                ChValue.Checked = false;
            }
        }

        /// <summary>
        /// Keys have the form "name-enable". For each key containing a dash, it writes nameEn =
        /// enable to section D4iSetting. It writes name = value only when the value is non-empty.
        /// Keys without a dash are skipped. Example: key "Key-1" with value "AB" writes KeyEn=1 and
        /// Key=AB.
        /// </summary>
        public static void SaveD4iCFG(Dictionary<string, string> DicCfg, string Filename)
        {
            foreach (KeyValuePair<string, string> item in DicCfg)
            {
                //addr,value
                string addr = item.Key.ToString();
                string Value = item.Value.ToString();
                string[] arryAttr = addr.Split('-');
                if (arryAttr.Length > 1)
                {
                    string strkeyEn = arryAttr[0];
                    string Valueen = arryAttr[1];
                    ClassRorWINI.WritePrivateProfileString("D4iSetting", strkeyEn + "En", Valueen, Filename);
                    if (Value != "")
                    {
                        ClassRorWINI.WritePrivateProfileString("D4iSetting", strkeyEn, Value, Filename);
                    }
                }
            }
        }

        public static void SaveBankD4i(Dictionary<String, String> DicBlk, String FileName,String Secstr)
        {
            // In multi-channel mode the channel byte is written first as index×2+2 in hex, so
            // channel 1 gives "04".
            if (ClassMulChannel.bIsMUlCH)//通道号
            {
                ClassRorWINI.WritePrivateProfileString(Secstr, "Adr0x33-0F", (ClassMulChannel.uChannelIndex * 2 + 2).ToString("X2"), FileName);
            }

            foreach (KeyValuePair<String, String> item in DicBlk)
            {
                String Value = item.Value.ToString().ToUpper();
                String addr = item.Key.ToString();

                // Keys are "bank-start" in decimal and may carry a prefix before ';', which is
                // dropped before splitting.
                String[] arryvalueAttr = addr.Split('-');
                if (addr.Contains(";"))
                {
                    string[] ArryAttr = addr.Split(';');
                    if (ArryAttr.Length > 1)
                    {
                        arryvalueAttr = ArryAttr[1].Split('-');
                    }
                }

                // The value is hex text with two characters per byte. An empty value writes
                // nothing, and an odd trailing character is not counted.
                int BankcountLen = Value.Length / 2;
                if (BankcountLen > 0)
                {
                    String Addr = Convert.ToInt16(arryvalueAttr[0]).ToString("X2");

                    int Stvalue = Convert.ToInt16(arryvalueAttr[1]);
                    int Env = Stvalue;
                    // Example: key "80-4" with value "0a0b0c" gives bank 0x50, start 04 and 3
                    // bytes, so the entry is Adr0x50-04:06 = 0A0B0C.
                    int Endvalue = Env + BankcountLen - 1;
                    ClassRorWINI.WritePrivateProfileString(Secstr, "Adr0x" + Addr + "-" + Env.ToString("X2") + ":" + Endvalue.ToString("X2"), Value, FileName);
                }
            }
        }
        public static void SaveNFCD4i(Dictionary<String, String> DicNfcBlk, String FileName)
        {
            foreach (KeyValuePair<String, String> item in DicNfcBlk)
            {
                ///NFC存储形式
                String Value = item.Value.ToString().ToUpper();

                // Splits each value into 8-byte blocks of 16 hex characters. A shorter final block
                // holds the remainder.
                int BankcountLen = Value.Length / 2;
                int NomalBlock = BankcountLen / 8;
                int NomalLeft = BankcountLen % 8;
                int Nomalcount = NomalBlock;
                if (NomalLeft > 0)
                {
                    Nomalcount++;
                }

                for (int n = 0; n < Nomalcount; n++)
                {
                    int NumLen = 16;
                    if (NomalLeft > 0 && n == (Nomalcount - 1))
                    {
                        NumLen = NomalLeft * 2;
                    }
                    String ValueStr = Value.Substring(n * 16, NumLen);
                    // The key is the decimal start address, and each block advances by 8. Example:
                    // key "16" with 20 bytes writes SAdr0x0010 and SAdr0x0018 with 8 bytes each,
                    // then SAdr0x0020 with 4 bytes.
                    int Stvalue = Convert.ToInt16(item.Key) + n*8;

                    ClassRorWINI.WritePrivateProfileString("NBLOCK", "SAdr0x" + Stvalue.ToString("X4"), ValueStr, FileName);
                }
            }
        }
        private static void GetBankValue(int uEEPAdr, ref Byte uBankValue, ref Byte uIndex)
        {
            // Maps a flat address into 240-byte (0xF0) banks numbered 0x50–0x53, with the index
            // inside the bank offset by 3. Example: 0x100 gives bank 0x51 and index 0x13.
            // Addresses above 0x3BF leave both outputs unchanged.
            if (uEEPAdr <= 0xEF)
            {
                uBankValue = 0x50;
                uIndex = (Byte)(uEEPAdr + 3);
            }
            else if (uEEPAdr <= 0x1DF)
            {
                uBankValue = 0x51;
                uIndex = (Byte)(uEEPAdr - 0xF0 + 3);
            }
            else if (uEEPAdr <= 0x2CF)
            {
                uBankValue = 0x52;
                uIndex = (Byte)(uEEPAdr - 0x1E0 + 3);
            }
            else if (uEEPAdr <= 0x3BF)
            {
                uBankValue = 0x53;
                uIndex = (Byte)(uEEPAdr - 0x2D0 + 3);
            }
        }
        /// <summary>
        /// 寿命时间读入七段码显示
        /// </summary>
        /// <param name="TimeSec">秒数</param>
        /// <param name="TimeHour">时数值</param>
        /// <param name="TimeMinute">分钟数</param>
        public static void GetTimeHourAndMiu(string TimeSec, ref string TimeHour, ref string TimeMinute)
        {
            // Hex seconds are split into whole hours and the minutes left over, and the remaining
            // seconds are dropped. For example "E10" (3600 s) gives "1" and "0".
            ulong timesec = Convert.ToUInt64(TimeSec, 16);
            TimeHour = ((int)(timesec / 3600)).ToString();              //小时            
            int Housec = (int)(timesec % 3600);
            //秒数-小时秒数余数
            TimeMinute = (Housec / 60).ToString();                      //分钟
        }

        /// <summary>
        /// UI特殊逻辑限制处理
        /// </summary>
        /// <param name="TxtEnter">顺序：1、过压电压 2、过压关灯时间 3、过压恢复时间 4、功率因数 5、发送角度</param>
        /// <param name="LimtValue"></param>
        public static void LimitUISet(ref TextBox TxtEnter, BigInteger LimtValue, Boolean ReadFg)
        {
            // Caps the value at LimtValue, but only when ReadFg is set; otherwise the text is
            // kept. The colour is only reset here, never set red. Non-numeric text makes
            // BigInteger.Parse throw.
            TxtEnter.ForeColor = Color.Black;
            if (TxtEnter.Text != "")
            {
                BigInteger MinValue = BigInteger.Parse(TxtEnter.Text);
                if (MinValue > LimtValue)
                {
                    if (ReadFg)
                    {
                        TxtEnter.Text = LimtValue.ToString();
                    }
                }
            }
        }
        /// <summary>
        /// 限制UI范围值
        /// </summary>
        /// <param name="TxtEnter"></param>
        /// <param name="EnterNum"></param>
        /// <param name="EnterFg"></param>
        /// <param name="Readfg">读取标识</param>
        public static void LimitLumInfo(ref TextBox TxtEnter, ref NumericUpDown EnterNum, ref bool EnterFg, int LimValue, Boolean Readfg)
        {
            if (TxtEnter.Text != "")
            {
                // The numeric control always gets the capped value, even when the text is not
                // rewritten because Readfg is false.
                int MinValue = Convert.ToInt32(TxtEnter.Text);
                if (MinValue > LimValue)
                {
                    if (Readfg)
                    {
                        TxtEnter.Text = LimValue.ToString();
                    }
                    MinValue = LimValue;
                }
                // The flag is true only while the value is assigned. LitMinMax and LimitInfoNumer
                // return at once when given a true flag, so a ValueChanged handler that passes it
                // on will not write back into the text box. Values outside the control's
                // Minimum/Maximum throw ArgumentOutOfRangeException.
                EnterFg = true;
                EnterNum.Value = MinValue;
                EnterFg = false;
            }

        }
        /// <summary>
        /// 限制UI范围值
        /// </summary>
        /// <param name="TxtEnter"></param>
        /// <param name="EnterNum"></param>
        /// <param name="EnterFg"></param>
        /// <param name="ReadFg">读取标识</param>
        public static void LimitMaxMinNumer(ref TextBox TxtEnter, ref NumericUpDown EnterNum, ref bool EnterFg, Boolean ReadFg)
        {
            TxtEnter.ForeColor = Color.Black;
            if (TxtEnter.Text != "")
            {
                // The allowed range is 90–480. Values above are capped, with the text rewritten
                // only when ReadFg is set. Values below turn red but are still passed to the
                // numeric control.
                int MinValue = Convert.ToInt32(TxtEnter.Text);
                if (MinValue > 480)
                {
                    if (ReadFg)
                    {
                        TxtEnter.Text = "480";
                    }
                    MinValue = 480;
                }
                else if (MinValue < 90)
                {
                    TxtEnter.ForeColor = Color.Red;
                }
                else
                {
                    TxtEnter.ForeColor = Color.Black;
                }
                EnterFg = true;
                EnterNum.Value = MinValue;
                EnterFg = false;
            }
        }
        /// <summary>
        /// 范围判断
        /// </summary>
        /// <param name="TxtEnter">文本框</param>
        /// <param name="EnterNum">文本框对应UI控件</param>
        /// <param name="EnterFg">UI值设置标识</param>
        /// <param name="ReadFg">读取标识</param>
        public static void LitMinMax(ref TextBox TxtEnter, ref NumericUpDown EnterNum, Boolean EnterFg, Boolean ReadFg)
        {
            // A true flag means the change came from LimitLumInfo or LimitMaxMinNumer, so nothing
            // is synced back.
            if (EnterFg) { return; }
            if (EnterNum.Value < 90)
            {
                // Raising the control to 90 can raise its ValueChanged event again. The text is
                // not touched on this path.
                EnterNum.Value = 90;
            }
            else
            {
                EnterFg = false;
                if (TxtEnter.Text != "")
                {
                    // Text above 480 is capped. Text below 90 is left as typed so the user can
                    // keep editing it. Otherwise the text is replaced by the control's value.
                    int MinValue = Convert.ToInt32(TxtEnter.Text);
                    if (MinValue > 480)
                    {
                        if (ReadFg)
                        {
                            TxtEnter.Text = "480";
                        }
                        EnterNum.Value = 480;
                    }
                    else if (MinValue < 90)
                    {
                    }
                    else
                    {
                        TxtEnter.Text = EnterNum.Value.ToString();
                    }
                }
            }
        }
        /// <summary>
        /// 界限值范围
        /// </summary>
        /// <param name="TxtEnter"></param>
        /// <param name="EnterNum"></param>
        /// <param name="EnterFg"></param>
        /// <param name="ReadFg">读取标识</param>
        public static void LimitInfoNumer(ref TextBox TxtEnter, ref NumericUpDown EnterNum, ref bool EnterFg, int LimValue, Boolean ReadFg)
        {
            if (EnterFg) { return; }
            EnterFg = false;
            if (TxtEnter.Text != "")
            {
                // Like LitMinMax, but there is no lower bound and the upper bound is LimValue.
                // Text within the limit is overwritten with the control's current value.
                int MaxValue = Convert.ToInt32(TxtEnter.Text);
                if (MaxValue > LimValue)
                {
                    if (ReadFg)
                    {
                        TxtEnter.Text = LimValue.ToString();
                    }
                    EnterNum.Value = LimValue;
                }
                else
                {
                    TxtEnter.Text = EnterNum.Value.ToString();
                }
            }
        }
        public static void SetLumInfoEn(ref TextBox Entertxt, ref NumericUpDown EnterNum, Boolean Enfg)
        {
            if (Enfg)
            {
                Entertxt.Enabled = true;
                EnterNum.Enabled = true;
            }
            else
            {
                Entertxt.Enabled = false;
                EnterNum.Enabled = false;
            }
        }

        public static String GetEnCfg(Boolean CheckFg)
        {
            if (CheckFg)
            {
                return "1";
            }
            return "0";
        }
        /// <summary>
        /// 0或者1
        /// </summary>
        /// <param name="cbox"></param>
        /// <returns></returns>
        public static String GetOptEn(CheckBox cbox)
        {
            String tmp = "0";
            if (cbox.Checked)
            {
                tmp = "1";
            }
            return tmp;
        }

        public static String GetOptEn(RadioButton cbox)
        {
            string tmp = "0";
            if (cbox.Checked)
            {
                tmp = "1";
            }
            return tmp;
        }

        public static void SetOptEn(String tmp, ref CheckBox cbox)
        {
            if (tmp != "" && tmp != null)
            {
                // Empty or null input is ignored. "0" and "1" set the state, other numbers leave
                // it unchanged, and non-numeric text throws FormatException.
                int Opts = Convert.ToInt16(tmp);
                if (Opts == 0)
                {
                    cbox.Checked = false;
                }
                else if (Opts == 1)
                {
                    cbox.Checked = true;
                }
            }
        }

        /*##SelectedIndexChanged##处理*/
        /// <summary>
        /// 设置自动获取短地址
        /// </summary>
        /// <param name="tmp"></param>
        /// <param name="tbox"></param>
        public static void SetOptTxt(String tmp, ref TextBox tbox)
        {
            // Empty or null input keeps the box's current text.
            if (tmp != "" && tmp != null)
            {
                tbox.Text = tmp;
            }
        }
        /// <summary>
        /// 文本类型截取
        /// </summary>
        /// <param name="comtext"></param>
        /// <returns></returns>
        public static string SetAddTxtUI(string comtext)
        {
            // Returns the last space-separated word for items of two to four words, e.g. "Short
            // Addr 5" gives "5". One word throws IndexOutOfRangeException, and five or more return
            // the second word.
            string[] strArr = comtext.Split(' ');
            int DALIAdd = 1;
            if (strArr.Length == 2)
            {
                DALIAdd = 1;
            }
            else if (strArr.Length == 3)
            {
                DALIAdd = 2;
            }
            else if (strArr.Length == 4)
            {
                DALIAdd = 3;
            }
            return strArr[DALIAdd];
        }
        /// <summary>
        /// 分组无序时调整有序
        /// </summary>
        /// <param name="comItem"></param>
        public static void SetAddList(ref ComboBox comItem)
        {
            // Rewrites every item as the translated "Short Addr" plus its address word, chosen by
            // the same word-count rule as SetAddTxtUI, keeping item order. Then it restores the
            // previous selection's text by index. When nothing is selected, the list is left
            // untouched.
            int tpindex = comItem.SelectedIndex;
            List<string> comlst = new List<string>();
            List<string> comtxt = new List<string>();
            for (int i = 0; i < comItem.Items.Count; i++)
            {
                string strAdd = comItem.Items[i].ToString();
                string[] strArr = strAdd.Split(' ');
                int DALIAdd = 1;
                if (strArr.Length == 2)
                {
                    DALIAdd = 1;
                }
                else if (strArr.Length == 3)
                {
                    DALIAdd = 2;
                }
                else if (strArr.Length == 4)
                {
                    DALIAdd = 3;
                }
                if (DALIAdd > 0)
                {
                    String strs = TransCtr.Translate("Short Addr") + " " + strArr[DALIAdd];
                    comtxt.Add(strs);
                }
            }
            // Clear resets the selection, so the old index was saved beforehand and is used to
            // pick the new text.
            if (comtxt.Count > tpindex && tpindex >= 0)
            {
                comItem.Items.Clear();
                comItem.Items.AddRange(comtxt.ToArray());
                comItem.Text = comtxt[tpindex];
            }
        }
        #endregion

        #region 重新定义最小调光值
        public static string GetMinValue(ref byte adr,int MinDimValue,String mode,int i,int count)
        {
            String wstr = "";
            // These default range and minimum bytes are used unless MinDimValue is 5, which
            // switches them to 0x91 and 0x0D.
            uint range = 0xAA;//170
            uint minvalue = 0x1A;//26
            if (MinDimValue == 5)
            {
                range = 0x91;//145
                minvalue = 0x0D;//13
            }

            // Sets adr to the register for this step and returns the hex byte to write. A
            // single-step call (count 1) writes only the mode. Otherwise i selects range (0),
            // minimum value (1) or mode (any other). Multi-channel drivers use a different address
            // for each step. Example: count 3, i 0, single channel gives adr 0x2B and "AA".
            if (count == 1)
            {
                //first：0010 0000  -  第0段 6bit(0x08-0x20)
                if (ClassMulChannel.bIsMUlCH)
                    adr = 0x20;//32
                else
                    adr = 0xC7;//199 0xC7

                wstr = mode;
            }
            else if (i == 0)
            {
                //0100 1011  -  第1段 Range
                if (ClassMulChannel.bIsMUlCH)
                    adr = 0x4B;//75
                else
                    adr = 0x2B;//43

                wstr = range.ToString("X2");
            }
            else if (i == 1)
            {
                //0110 0001  -  第2段 minimum value
                if (ClassMulChannel.bIsMUlCH)
                    adr = 0x61;//97
                else
                    adr = 0x41;//65
                wstr = minvalue.ToString("X2");
            }
            else
            {
                //first：0010 0000  -  第0段 6bit(0x08-0x20)
                if (ClassMulChannel.bIsMUlCH)
                    adr = 0x20;//32
                else
                    adr = 0xC7;//199 0xC7
                wstr = mode;
            }
            return wstr;
        }
        #endregion
        #region NFC解析驱动
        /// <summary>
        /// 备确认4-9
        /// 
        ///  194/6(CRI)及以上，厂家码 0xFF 22/23板不一样
        /// </summary>
        /// <param name="itemValue"></param>
        /// <returns></returns>
        public static string GetModelValue(string itemValue)
        {
            // Decodes an NFC hex string. Its layout is: two characters of manufacturer ID, two
            // characters holding a 5-bit series and a 3-bit mode, two power characters, then four
            // model characters. It returns "Driver;Model", "Driver;" when the model is missing or
            // disabled, or "" when the driver is missing or disabled, or on any error.
            string ModelNum = "";
            string ManuID = "";
            string SeriesHEX = "";

            try
            {
                ManuID = itemValue.Substring(0, 2).ToUpper();
                itemValue = itemValue.Substring(2);
                #region NFC新版本型号解析
                ///调光器ID（Byte4）
                ///006006000203 PWM
                ///006006000407 DALI S 
                string IdVal = ClassFuncation.ConverBin(itemValue.Substring(0, 1))
                    + ClassFuncation.ConverBin(itemValue.Substring(1, 1));//LED系列
                // The top five bits are padded on the right to a byte, which shifts them left by
                // 3. For IdVal 00110010, "00110" becomes 00110000 = 0x30 and is written in
                // lower-case hex as "30".
                String Seriestr9bit = Convert.ToString(Convert.ToInt16(IdVal.Substring(0, 5).PadRight(8, '0'), 2), 16).PadLeft(2, '0');


                SeriesHEX = Seriestr9bit;//驱动编号
                ///调光模式
                String modestr = IdVal.Substring(5, 3).PadLeft(8, '0');
                // The low three bits become the mode, so 010 gives "02".
                modestr = Convert.ToString(Convert.ToInt32(modestr, 2), 16).PadLeft(2, '0');

                //功率和LED型号（Byte5、Byte6）
                String Power = modestr + itemValue.Substring(2, 2);
                // Mode is the high byte and the next two characters the low byte: "02" + "58" =
                // 0x0258, stored as the decimal text "600".
                string ModelPower = Convert.ToInt32(Power, 16).ToString();//功率LED个数为0表示 功率35w, 60w, 100w, 150w, 200w, 240w对应的十进制-->int
                // The four model characters are converted to decimal text, so "0001" gives "1".
                String LedModelValue = Convert.ToInt32(itemValue.Substring(4, 4), 16).ToString();    //模组号1 对应的十进制-->整数

                CommonDBDao dbD = new CommonDBDao();//ModelName	Series	3-Series	SeriesFlag      ManuID	Power	ModelPower	ModelValue	ModelFlag
                // Manufacturer FF maps to series "60" and ID "04" for series 00 at power 60. Any
                // other FF becomes ID "00".
                if (ManuID == "FF" && SeriesHEX == "00" && ModelPower == "60")
                {
                    SeriesHEX = "60";
                    ManuID = "04";
                }
                else if (ManuID == "FF")
                {
                    ManuID = "00";
                }
                string strsel = string.Format("select * from LEDDriver where  LEDSeriesFlag='{0}'and LEDModelFlag='{1}'and LEDPower='{2}'"
                    , SeriesHEX, ManuID.Replace("'", "''"), ModelPower);
                DataTable tab = dbD.GetDataTable(strsel);
                // Convert.ToString with base 16 gives lower-case hex, so the query is retried with
                // the series in upper case, e.g. "3a" then "3A".
                if (tab.Rows.Count == 0)
                {
                    strsel = string.Format("select * from LEDDriver where  LEDSeriesFlag='{0}'and LEDModelFlag='{1}'and LEDPower='{2}'"
                    , SeriesHEX.ToUpper(), ManuID.Replace("'", "''"), ModelPower);
                    tab = dbD.GetDataTable(strsel);
                }
                if (tab.Rows.Count > 0)
                {
                    // Only an enabled driver row produces a result. A missing or disabled driver
                    // leaves the result "".
                    if (tab.Rows[0]["IsEnable"].ToString() == "1")
                    {
                        string LEDDriver = tab.Rows[0]["LEDDriver"].ToString();
                        strsel = string.Format("select * from LEDModel where LEDDriver='{0}'and LEDModelValue='{1}'"
                            , LEDDriver, LedModelValue);
                        tab = dbD.GetDataTable(strsel);
                        // A missing or disabled model still returns the driver, followed by an
                        // empty model after the ';'.
                        if (tab.Rows.Count == 0)
                        {
                            ModelNum = LEDDriver + ";";
                        }
                        else
                            if (tab.Rows[0]["IsEnable"].ToString() == "1")
                        {
                            ModelNum = LEDDriver + ";" + tab.Rows[0]["LEDModel"].ToString();
                        }
                        else
                        {
                            ModelNum = LEDDriver + ";";
                        }
                    }
                    else
                    {
                        ModelNum = "";
                    }
                }
                #endregion
            }
            catch
            {
                // A string too short for Substring, or bad hex, ends here with "".
                ModelNum = "";
            }
            return ModelNum;
        }
        #endregion
    }
}
