/*
 * Draws voltage-versus-current limit diagrams on a WinForms Chart and holds application-wide
 * static settings. Both drawing methods clear the chart's first three series and refill them:
 * Series[0] gets an outer boundary from the percentage arguments, Series[2] a boundary through the
 * NearY knee, and Series[1] a closed path for the given input current with labelled points.
 * Chart3Power_Limited draws constant-power curves and reads the static IsGrayorRed switch to
 * choose between a constant-power bend and a vertical drop, while Chart3ECU200Power_Limited draws
 * only rectangles. GlobalClass keeps mutable static fields, including the dim threshold and flags
 * read by ClassFuncation and default scene tables.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace DALRIVIK.ClassLib
{
    public static class ClassMaxCurDraw
    {
        
        /// <summary>
        /// Shared switch read by Chart3Power_Limited. True draws a constant-power bend from the
        /// NearY knee down to the drop level on Series[1] and Series[2]; false draws a straight
        /// vertical drop at the knee. Because it is static, setting it affects every later draw.
        /// </summary>
        public static bool IsGrayorRed = false;

       /// <summary>
       /// Percent arguments are on a 0 to 100 scale of CurrentStr or VoltageStr, while InputCurrent
       /// is an absolute current compared with those scaled values. The method only writes points
       /// into chart3. Its changes to DropPercen and InputCurrent are local and change no static
       /// state.
       /// </summary>
       public static void Chart3Power_Limited(Chart chart3, double CurrentStr,
           double VoltageStr, double InputCurrent, double LargePercent, double SmallPercent,
           double DropPercen, double NearY, double OffsetPercent, double InflectPoint,double FullLoad,double DropInfect)
       {
           // Any exception inside, for example from a chart with fewer than three series, is
           // caught and dropped, which leaves whatever points were already added.
           try
           {
               // Clearing all three series first means each call replaces the previous drawing
               // rather than adding to it.
               chart3.Series[0].Points.Clear();
               chart3.Series[1].Points.Clear();
               chart3.Series[2].Points.Clear();
               // Walks the constant-power curve x·y = CurrentStr·VoltageStr·LargePercent/100 from
               // full voltage down to full current, one percent per step. With CurrentStr 1,
               // VoltageStr 100 and LargePercent 60, i=0 gives (0.6, 100) and i=40 gives (1.0,
               // 60), and every point has the product 60.
               for (int i = 0; i <= 100 - LargePercent; i++)
               {
                   double CurrentStr4 = CurrentStr * 1.00 * (LargePercent + i) / 100;
                   double VoltageStr4 = VoltageStr * (1.00 * LargePercent / (LargePercent + i));
                   chart3.Series[0].Points.AddXY(CurrentStr4, VoltageStr4);
               }
               // Repeats the last loop point. The second curve then starts at (CurrentStr,
               // VoltageStr·SmallPercent/100), which gives a vertical edge at full current.
               chart3.Series[0].Points.AddXY(CurrentStr, VoltageStr * 1.00 * LargePercent / 100);
               // Second constant-power curve at SmallPercent, walked the other way, from full
               // current up to full voltage. With SmallPercent 30 in the example above it runs
               // from (1.0, 30) to (0.3, 100).
               for (int i = 0; i <= 100 - SmallPercent; i++)
               {
                   double VoltageStr8 = VoltageStr * 1.00 * (SmallPercent + i) / 100;
                   double CurrentStr8 = CurrentStr * (1.00 * SmallPercent / (SmallPercent + i));
                   chart3.Series[0].Points.AddXY(CurrentStr8, VoltageStr8);
               }
               // This point and the next close the Series[0] outline along the full-voltage line,
               // from the small curve's top end to the large curve's top end.
               chart3.Series[0].Points.AddXY(CurrentStr * 1.00 * SmallPercent / 100, VoltageStr);

               chart3.Series[0].Points.AddXY(CurrentStr * 1.00 * LargePercent / 100, VoltageStr);

               // Series[2] starts at the small curve's top end and runs along full voltage to the
               // knee at CurrentStr·NearY/100.
               chart3.Series[2].Points.AddXY(CurrentStr * 1.00 * SmallPercent / 100, VoltageStr);



               chart3.Series[2].Points.AddXY(CurrentStr * 1.00 * NearY / 100, VoltageStr);
               if (IsGrayorRed)
               {
                   // Voltage of the bend's first point,
                   // FullLoad·VoltageStr·InflectPoint/(NearY·100). With FullLoad 100, InflectPoint
                   // 40, NearY 50 and VoltageStr 100 it is 80.
                   double CurrentStr88 = FullLoad * VoltageStr * InflectPoint / (NearY * 100.00);
                   chart3.Series[2].Points.AddXY(CurrentStr * 1.00 * NearY / 100, CurrentStr88);

                   // Starting percentage of the bend, truncated to int; in the same example
                   // 100·40/50 = 80. Each loop point x = FullLoad·CurrentStr·InflectPoint/(i·100),
                   // y = VoltageStr·i/100 keeps the product
                   // FullLoad·InflectPoint·CurrentStr·VoltageStr/10000 constant. With CurrentStr
                   // 1, i=80 gives (0.5, 80), which matches the knee point just added.
                   int iInflectPoint = (int)(FullLoad * InflectPoint / NearY);
                   int DropPercen1 = (int)DropPercen;
                   // Steps of 4 can skip DropPercen1, so the point after the loop places the exact
                   // end at DropPercen1. With DropPercen 50 the loop stops at i=52, and the end
                   // point is (0.8, 50).
                   for (int i = iInflectPoint; i >= DropPercen1; i = i - 4)
                   {
                       double CurrentStr7 = 1.00 * FullLoad * CurrentStr * InflectPoint / (i * 100);
                       chart3.Series[2].Points.AddXY(CurrentStr7, VoltageStr * 1.00 * i / 100);
                   }
                   chart3.Series[2].Points.AddXY(1.00 * FullLoad * CurrentStr * InflectPoint / (DropPercen1 * 100), VoltageStr * 1.00 * DropPercen / 100);
               }
               else
               {
                   // Without the bend, the knee drops straight down to the drop level.
                   chart3.Series[2].Points.AddXY(CurrentStr * 1.00 * NearY / 100, VoltageStr * 1.00 * DropPercen / 100);
               }


               //恒压区
               chart3.Series[2].Points.AddXY(CurrentStr, VoltageStr * 1.00 * DropPercen / 100);
               //规格右侧

               chart3.Series[2].Points.AddXY(CurrentStr, VoltageStr * 1.00 * SmallPercent / 100);

               // Input current as a percentage of CurrentStr, for example 70 for InputCurrent 0.7
               // and CurrentStr 1. It picks one of three Series[1] shapes: from NearY to
               // LargePercent (with a 0.5 tolerance), above the LargePercent current, or below the
               // NearY knee.
               double InputCurrent2 = InputCurrent / CurrentStr * 100.00;

               if (InputCurrent2 >= NearY && InputCurrent2 <= (LargePercent + 0.5))
               {
                   // Here a DropInfect below 100 replaces the drop level outright. The
                   // above-LargePercent branch only lets it raise the level.
                   if (DropInfect < 100)
                   {
                       DropPercen = DropInfect;
                   }

                  // This first Series[1] point, (InputCurrent, VoltageStr), is the one labelled
                  // after the branches.
                  chart3.Series[1].Points.AddXY(InputCurrent, VoltageStr);
                   // The left edge at full voltage is InputCurrent scaled by OffsetPercent, but
                   // never left of the knee. For example, 0.7 × 60% = 0.42 is raised to 0.5 when
                   // NearY is 50.
                   double CurrentStrX22 = InputCurrent * 1.00 * OffsetPercent / 100;
                   double CurrentStrX11 = CurrentStr * 1.00 * NearY / 100;
                   if (CurrentStrX22 < CurrentStrX11)
                   {
                       CurrentStrX22 = CurrentStrX11;
                   }
                   chart3.Series[1].Points.AddXY(CurrentStrX22, VoltageStr);
                   if (IsGrayorRed)
                   {
                       int DropPercen1 = (int)DropPercen;
                       //拉直处
                       double CurrentStr6 = 1.00 * FullLoad * CurrentStr * InflectPoint / (DropPercen1 * 100);
                       double CurrentStr9 = 1.00 * FullLoad * VoltageStr * InflectPoint / (NearY * 100.00);
                       chart3.Series[1].Points.AddXY(CurrentStr * 1.00 * NearY / 100, CurrentStr9);

                       int iInflectPoint = (int)(FullLoad * InflectPoint / NearY);
                       // CurrentStr6 is the bend's current at the drop level. If InputCurrent
                       // comes before that point, the bend is cut at InputCurrent: the loop adds
                       // points until one reaches or passes it. CurrentStr5 is the bend's voltage
                       // exactly at InputCurrent; with product 40 and InputCurrent 0.7 it is about
                       // 57.1.
                       if (InputCurrent <= CurrentStr6)
                       {
                           double CurrentStr5 = FullLoad  / 100 * CurrentStr * VoltageStr * InflectPoint / (InputCurrent * 100.00);
                           for (int i = iInflectPoint; i >= DropPercen1; i = i - 2)
                           {
                               double CurrentStr7 = 1.00 * FullLoad * CurrentStr * InflectPoint / (i * 100);
                               chart3.Series[1].Points.AddXY(CurrentStr7, VoltageStr * 1.00 * i / 100);
                               if (CurrentStr7 >= InputCurrent)
                               {
                                   break;
                               }
                           }
                           chart3.Series[1].Points.AddXY(InputCurrent, CurrentStr5);
                       }
                       else
                       {
                           // Otherwise the whole bend is drawn in steps of 2, followed by a
                           // horizontal run at the drop level out to InputCurrent.
                           for (int i = iInflectPoint; i >= DropPercen1; i = i - 2)
                           {
                               double CurrentStr7 = 1.00 * FullLoad * CurrentStr * InflectPoint / (i * 100);
                               chart3.Series[1].Points.AddXY(CurrentStr7, VoltageStr * 1.00 * i / 100);
                           }
                           chart3.Series[1].Points.AddXY(1.00 * FullLoad * CurrentStr * InflectPoint / (DropPercen1 * 100), VoltageStr * 1.00 * DropPercen1 / 100);
                           chart3.Series[1].Points.AddXY(InputCurrent, VoltageStr * 1.00 * DropPercen / 100);
                       }
                   }
                   else
                   {
                       // Without the bend, the path is a vertical drop at the left edge followed
                       // by a horizontal run to InputCurrent at the drop level.
                       chart3.Series[1].Points.AddXY(CurrentStrX22, VoltageStr * 1.00 * DropPercen / 100);
                       chart3.Series[1].Points.AddXY(InputCurrent, VoltageStr * 1.00 * DropPercen / 100);
                   }



                   // Returns to the starting point so the Series[1] path is closed.
                   chart3.Series[1].Points.AddXY(InputCurrent, VoltageStr);

               }
               else if (InputCurrent > CurrentStr * 1.00 * LargePercent / 100)
               {
                   // This left edge is computed from InputCurrent before it is clamped to
                   // CurrentStr below, while CurrentStrX in the bend branch uses the clamped
                   // value.
                   double CurrentStrX2 = InputCurrent * 1.00 * OffsetPercent / 100;
                   double CurrentStrX1 = CurrentStr * 1.00 * NearY / 100;
                   if (InputCurrent > CurrentStr)
                   {
                       InputCurrent = CurrentStr;
                   }
                   if (CurrentStrX2 < CurrentStrX1)
                   {
                       CurrentStrX2 = CurrentStrX1;
                   }
                   // Voltage on the LargePercent constant-power curve at InputCurrent. With
                   // CurrentStr 1, VoltageStr 100, LargePercent 60 and InputCurrent 0.8 it is 75.
                   double IntputVoltage = VoltageStr * 1.00 * LargePercent * CurrentStr / InputCurrent / 100;

                   chart3.Series[1].Points.AddXY(InputCurrent, IntputVoltage);
                   chart3.Series[1].Points.AddXY(CurrentStrX2, IntputVoltage);


                   if (DropInfect < 100)
                   {
                       // LargePercent·CurrentStr/InputCurrent is that voltage as a percentage, 75
                       // in the example. Scaled by a DropInfect of 80 it gives 60, which replaces
                       // DropPercen only if it is not below it.
                       if ((LargePercent * CurrentStr / InputCurrent) * DropInfect / 100 >= DropPercen)
                       {
                           DropPercen = (LargePercent * CurrentStr / InputCurrent)  * DropInfect / 100;
                       }
                   }

                   if (IsGrayorRed)
                   {
                       //拉直处
                       double CurrentStr6 = 1.00 * FullLoad * CurrentStr * InflectPoint / (DropPercen * 100.00);

                       int iInflectPoint = (int)(FullLoad * InflectPoint / NearY);
                       double CurrentStr7 = 1.00 * FullLoad * CurrentStr * InflectPoint / (iInflectPoint * 100);

                       double CurrentStrX = InputCurrent * 1.00 * OffsetPercent / 100;
                       // CurrentStrX is compared with the bend's current at the drop level
                       // (CurrentStr6) and at the bend's start (CurrentStr7). Past the end, the
                       // path drops straight to the drop level. Inside the bend, only points at or
                       // right of CurrentStrX are added. Left of the start, the whole bend is
                       // drawn.
                       if (CurrentStrX >= CurrentStr6)
                       {
                           chart3.Series[1].Points.AddXY(CurrentStrX, VoltageStr * 1.00 * DropPercen / 100);
                       }
                       else if (CurrentStrX > CurrentStr7)
                       {
                           // The int i is compared with the double DropPercen, so a fractional
                           // drop level set above ends the loop at the first step below it. The
                           // point after the loop then adds the exact end.
                           for (int i = iInflectPoint; i >= DropPercen; i = i - 2)
                           {
                               double CurrentStr5 = 1.00 * FullLoad * CurrentStr * InflectPoint / (i * 100);
                               if (CurrentStrX <= CurrentStr5)
                               {
                                   chart3.Series[1].Points.AddXY(1.00 * FullLoad * CurrentStr * InflectPoint / (i * 100), VoltageStr * 1.00 * i / 100);
                               }
                           }
                           chart3.Series[1].Points.AddXY(1.00 * FullLoad * CurrentStr * InflectPoint / (DropPercen * 100.00), VoltageStr * 1.00 * DropPercen / 100);
                       }
                       else if (CurrentStrX <= CurrentStr7)
                       {
                           for (int i = iInflectPoint; i >= DropPercen; i = i - 2)
                           {
                               CurrentStr7 = 1.00 * FullLoad * CurrentStr * InflectPoint / (i * 100);
                               chart3.Series[1].Points.AddXY(CurrentStr7, VoltageStr * 1.00 * i / 100);
                           }
                           chart3.Series[1].Points.AddXY(1.00 * FullLoad * CurrentStr * InflectPoint / (DropPercen * 100.00), VoltageStr * 1.00 * DropPercen / 100);
                           chart3.Series[1].Points.AddXY(InputCurrent, VoltageStr * 1.00 * DropPercen / 100); 
                       }
                   }
                   else
                   {
                       chart3.Series[1].Points.AddXY(CurrentStrX2, VoltageStr * 1.00 * DropPercen / 100);
                   }
                   // These two points close the Series[1] path: along the drop level to
                   // InputCurrent, then up to IntputVoltage at the starting point.
                   chart3.Series[1].Points.AddXY(InputCurrent, VoltageStr * 1.00 * DropPercen / 100);
                   chart3.Series[1].Points.AddXY(InputCurrent, IntputVoltage);
               }
               else if (InputCurrent < CurrentStr * 1.00 * NearY / 100)
               {
                   double CurrentStrX1 = CurrentStr * 1.00 * NearY / 100;//拐弯处
                   if (DropInfect < 100)
                   {
                       DropPercen = DropInfect;
                   }
                   // Below the knee, Series[1] is only a vertical segment at the knee. It runs
                   // down to the drop level, or with the bend to the bend's starting voltage, and
                   // InputCurrent itself is not plotted.
                   if (!IsGrayorRed)
                   {
                       chart3.Series[1].Points.AddXY(CurrentStrX1, VoltageStr);
                       chart3.Series[1].Points.AddXY(CurrentStrX1, VoltageStr * 1.00 * DropPercen / 100);
                   }
                   else
                   {
                       chart3.Series[1].Points.AddXY(CurrentStrX1, VoltageStr);
                       double CurrentStr9 = 1.00 * FullLoad * VoltageStr * InflectPoint / (NearY * 100.00);
                       chart3.Series[1].Points.AddXY(CurrentStrX1, CurrentStr9);
                   }
                   
               }
               // Labels the first Series[1] point with its X and Y to two decimals, in a
               // 10.25-pixel font.
               chart3.Series[1].Points[0].Font = new Font("Arial", (float)10.25+(float)0.0, FontStyle.Regular, GraphicsUnit.Pixel, ((System.Byte)(0)));
               chart3.Series[1].Points[0].Label = "(#VALX{#0.00} , #VALY{#0.00})";
               // The second-to-last Series[2] point is (CurrentStr, VoltageStr·DropPercen/100),
               // using DropPercen as passed in; it was added just before the final SmallPercent
               // point. That point gets the smaller label.
               int xx = chart3.Series[2].Points.Count;
               if (xx > 2)
               {
                   chart3.Series[2]["LabelStyle"] = "Bottom";
                   chart3.Series[2].Points[xx - 2].Font = new Font("Arial", (float)7.65, FontStyle.Regular);
                   chart3.Series[2].Points[xx - 2].Label = "(#VALX{#0.00} , #VALY{#0.00})";
               }
           }
           catch (Exception)
           {
           }
       }

       /// <param name="InputCurrent">输入电流总是按照最大电流来的，当输入电流与最大电流1相等时要注意，要选择最宽工作曲线。</param>
        public static void Chart3ECU200Power_Limited(Chart chart3, double CurrentStr,
            double VoltageStr, double InputCurrent, 
            int LargePercent,int SmallPercent , int DropPercen, double NearY)
        {
            try
            {
                chart3.Series[0].Points.Clear();
                chart3.Series[1].Points.Clear();
                chart3.Series[2].Points.Clear();
                // Series[0] is a closed rectangle from the SmallPercent current to full current
                // and from the DropPercen voltage to the LargePercent voltage. The fifth point
                // repeats the first to close it.
                chart3.Series[0].Points.AddXY(CurrentStr, 1.00 * VoltageStr * LargePercent / 100);
                chart3.Series[0].Points.AddXY(1.00 * CurrentStr * SmallPercent / 100, 1.00 * VoltageStr * LargePercent / 100);
                chart3.Series[0].Points.AddXY(1.00 * CurrentStr * SmallPercent / 100, 1.00* VoltageStr * DropPercen / 100);
                chart3.Series[0].Points.AddXY(CurrentStr, 1.00 * VoltageStr * DropPercen / 100);
                chart3.Series[0].Points.AddXY(CurrentStr, 1.00 * VoltageStr * LargePercent / 100);

                // Series[2] traces three sides of the rectangle between the SmallPercent and NearY
                // currents, leaving the SmallPercent side open.
                chart3.Series[2].Points.AddXY(1.00 * CurrentStr * SmallPercent / 100, 1.00 * VoltageStr * LargePercent / 100);

                chart3.Series[2].Points.AddXY(1.00 * CurrentStr * NearY / 100, 1.00 * VoltageStr * LargePercent / 100);

                chart3.Series[2].Points.AddXY(1.00 * CurrentStr * NearY / 100, 1.00 * VoltageStr * DropPercen / 100);

                chart3.Series[2].Points.AddXY(1.00 * CurrentStr * SmallPercent / 100, 1.00 * VoltageStr * DropPercen / 100); 
                // InputCurrent is clamped to the range from the knee CurrentStr·NearY/100 up to
                // CurrentStr, so Series[1] never starts left of the knee or right of full current.
                if (InputCurrent < 1.00 * CurrentStr * NearY / 100)
                {
                    InputCurrent = 1.00 * CurrentStr * NearY / 100;
                }
                else if (InputCurrent > CurrentStr)
                {
                    InputCurrent = CurrentStr;
                }
                // Only these two Y values are rounded. Adding 0.5 and casting to int rounds halves
                // up for positive voltages: VoltageStr 54 with LargePercent 90 gives 48.6 → 49,
                // while the later points keep 48.6.
                chart3.Series[1].Points.AddXY(InputCurrent, 1.00 * (int)(VoltageStr * LargePercent / 100 + 0.5));
                chart3.Series[1].Points.AddXY(InputCurrent, 1.00 * (int)(VoltageStr * DropPercen / 100 + 0.5));
                chart3.Series[1].Points.AddXY(1.00 * CurrentStr * NearY / 100, 1.00 * VoltageStr * DropPercen / 100);
                chart3.Series[1].Points.AddXY(1.00 * CurrentStr * NearY / 100, 1.00 * VoltageStr * LargePercent / 100);
                chart3.Series[1].Points.AddXY(InputCurrent, 1.00 * VoltageStr * LargePercent / 100);

                // Points 0 and 1 are the two ends of the vertical edge at InputCurrent, and both
                // get coordinate labels.
                chart3.Series[1]["LabelStyle"] = "Bottom";
                chart3.Series[1].Points[0].Font = new Font("Arial", (float)10.25 + (float)0.0, FontStyle.Regular, GraphicsUnit.Pixel, ((System.Byte)(0)));
                chart3.Series[1].Points[0].Label = "(#VALX{#0.00} , #VALY{#0.00})";

                chart3.Series[1].Points[1].Font = new Font("Arial", (float)10.25 + (float)0.0, FontStyle.Regular, GraphicsUnit.Pixel, ((System.Byte)(0)));
                chart3.Series[1].Points[1].Label = "(#VALX{#0.00} , #VALY{#0.00})";
         
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// 该类型中定义了一些窗口的属性等。
    /// </summary>
    public static class GlobalClass
    {

        public static string DataBaseName = "";
        /// <summary>
        /// 测试成功的数量计数
        /// </summary>
        public static long RecordSuccCoun = 0;
        /// <summary>
        /// 测试失败的数量计数
        /// </summary>
        public static long RecordFailedCount = 0;
        /// <summary>
        /// 该值为Y，为云系统测试，为N为本地化测试。
        /// </summary>
        public static string ISClient = "";
        /// <summary>
        /// 出厂默认参数设置。
        /// </summary>
        public static string FactoryMode = "0";

        /// <summary>
        /// 10%末尾数。
        /// </summary>
        public static int TimerMindim = 10;
        /// <summary>
        /// 是否开启低于10%为0。
        /// </summary>
        public static bool TimerEnZero = false;
        /// <summary>
        /// 匹配仪器的密码
        /// </summary>
        public static string MatchPassword = "";
        /// <summary>
        /// 记录选中功能
        /// </summary>
        public static List<string> lstselectfun = new List<string>();
        /// <summary>
        /// 标记delegate
        /// </summary>
        public delegate void SetInitTimerCallback(object sender, EventArgs e);
        /// <summary>
        /// 标记delegate
        /// </summary>
        public delegate void FormStateEventDelegate();
        /// <summary>
        /// 此属性用来标记如果收到0改成10%的时候要不要把程序循环看待
        /// </summary>
        public static  bool IsTimerDimmingCycle = false;
        /// <summary>
        /// 为true时PRG4的EEP旗标表加入地址0x14（值0x10）
        /// </summary>
        public static bool bI2Set = false;
        /// <summary>
        /// 为true时NV时间数据末尾附加偏移23起的7个字节
        /// </summary>
        public static bool ColorSgFg = false;

        /// <summary>
        /// 灯控一体机的单通道场景的子属性
        /// </summary>
        public static class lightLevel1
        {
            /// <summary>
            /// Each field in the lightLevel classes holds two entries with the same default, and
            /// the Holdtime and Fadtime values are kept as strings. These are static arrays, so
            /// writing an element changes the value every later reader sees.
            /// </summary>
            public static int[] Dim1 = new int[] { 100, 100 };
            public static string[] HoldtimeH1 = new string[] { "7", "7" };
            public static string[] HoldtimeM1 = new string[] { "0", "0" };
            public static string[] FadtimeH1 = new string[] { "45", "45" };
            public static string[] FadtimeM1 = new string[] { "60", "60" };
        }
        public static class lightLevel2
        {
            public static int[] Dim2 = new int[] { 50, 50 };
            public static string[] HoldtimeH2 = new string[] { "3", "3" };
            public static string[] HoldtimeM2 = new string[] { "15", "15" };
            public static string[] FadtimeH2 = new string[] { "40", "40" };
            public static string[] FadtimeM2 = new string[] { "60", "60" };
        }
        public static class lightLevel3
        {
            public static int[] Dim3 = new int[] { 90, 90 };
            public static string[] HoldtimeH3 = new string[] { "0", "0" };
            public static string[] HoldtimeM3 = new string[] { "0", "0" };
            public static string[] FadtimeH3 = new string[] { "0", "0" };
            public static string[] FadtimeM3 = new string[] { "60", "60" };
        }
        public static class lightLevel4
        {
            public static int[] Dim4 = new int[] { 90, 90 };
            public static string[] HoldtimeH4 = new string[] { "0", "0" };
            public static string[] HoldtimeM4 = new string[] { "0", "0" };
            public static string[] FadtimeH4 = new string[] { "0", "0" };
            public static string[] FadtimeM4 = new string[] { "60", "60" };
        }
        public static class lightLevel5
        {
            public static int[] Dim5 = new int[] { 90, 90 };
            public static string[] HoldtimeH5 = new string[] { "0", "0" };
            public static string[] HoldtimeM5 = new string[] { "0", "0" };
            public static string[] FadtimeH5 = new string[] { "0", "0" };
            public static string[] FadtimeM5 = new string[] { "60", "60" };
        }
        public static class lightLevel6
        {
            public static int[] Dim6 = new int[] { 90, 90 };
            public static string[] HoldtimeH6 = new string[] { "0", "0" };
            public static string[] HoldtimeM6 = new string[] { "0", "0" };
            public static string[] FadtimeH6 = new string[] { "0", "0" };
            /// <summary>
            /// Unlike levels 1 to 5, FadtimeM6 defaults to 0.
            /// </summary>
            public static string[] FadtimeM6 = new string[] { "0", "0" };
        }


        /// <summary>
        /// 灯控一体机的单午夜关闭场景的子属性
        /// </summary>
        public static class lightLevelMidNight1
        {
            /// <summary>
            /// The MidNight classes keep the same two-entry layout but store every time as int.
            /// Level 1's Dim defaults to 10, the same as the default TimerMindim.
            /// </summary>
            public static int[] Dim1 = new int[] { 10, 10 };
            public static int[] StopHoldtimeH1 = new int[] { 16, 16 };
            public static int[] StopHoldtimeM1 = new int[] { 30, 30 };
            public static int[] StopFadtimeH1 = new int[] { 17, 17 };
            public static int[] StopFadtimeM1 = new int[] { 0, 0 };
        }

        public static class lightLevelMidNight2
        {
            public static int[] Dim2 = new int[] { 100, 100 };
            public static int[] StopHoldtimeH2 = new int[] { 0, 0 };
            public static int[] StopHoldtimeM2 = new int[] { 0, 0 };
            public static int[] StopFadtimeH2 = new int[] { 0, 0 };
            public static int[] StopFadtimeM2 = new int[] { 50, 50 };
        }

        public static class lightLevelMidNight3
        {
            public static int[] Dim3 = new int[] { 50, 50 };
            public static int[] StopHoldtimeH3 = new int[] { 4, 4 };
            public static int[] StopHoldtimeM3 = new int[] { 0, 0 };
            public static int[] StopFadtimeH3 = new int[] { 4, 4 };
            public static int[] StopFadtimeM3 = new int[] { 40, 40 };
        }

        public static class lightLevelMidNight4
        {
            public static int[] Dim4 = new int[] { 90, 90 };
            public static int[] StopHoldtimeH4 = new int[] { 10, 10 };
            public static int[] StopHoldtimeM4 = new int[] { 0, 0 };
            public static int[] StopFadtimeH4 = new int[] { 10, 10 };
            public static int[] StopFadtimeM4 = new int[] { 0, 0 };
        }
        public static class lightLevelMidNight5
        {
            public static int[] Dim5 = new int[] { 90, 90 };
            public static int[] StopHoldtimeH5 = new int[] { 10, 10 };
            public static int[] StopHoldtimeM5 = new int[] { 0, 0 };
            public static int[] StopFadtimeH5 = new int[] { 10, 10 };
            public static int[] StopFadtimeM5 = new int[] { 0, 0 };
        }
        public static class lightLevelMidNight6
        {
            public static int[] Dim6 = new int[] { 90, 90 };
            public static int[] StopHoldtimeH6 = new int[] { 0, 0 };
            public static int[] StopHoldtimeM6 = new int[] { 0, 0 };
            public static int[] StopFadtimeH6 = new int[] { 0, 0 };
            public static int[] StopFadtimeM6 = new int[] { 0, 0 };
        }

        /// <summary>
        /// 灯控一体机的单百分比关闭场景的子属性
        /// </summary>
        public static class lightLevelPercentage1
        {
            /// <summary>
            /// The Percentage classes use StopHoldPercent and StopFadPercent values in place of
            /// times, again with two entries each. Only levels 1 and 2 have nonzero defaults.
            /// </summary>
            public static int[] Dim1 = new int[] { 100, 100 };
            public static int[] StopHoldPercent1 = new int[] { 35, 35 };
            public static int[] StopFadPercent1 = new int[] { 4, 4 };
        }
        public static class lightLevelPercentage2
        {
            public static int[] Dim2 = new int[] { 50, 50 };
            public static int[] StopHoldPercent2 = new int[] { 16, 16 };
            public static int[] StopFadPercent2 = new int[] { 3, 3 };
        }
        public static class lightLevelPercentage3
        {
            public static int[] Dim3 = new int[] { 90, 90 };
            public static int[] StopHoldPercent3 = new int[] { 0, 0 };
            public static int[] StopFadPercent3 = new int[] { 0, 0 };
        }
        public static class lightLevelPercentage4
        {
            public static int[] Dim4 = new int[] { 90, 90 };
            public static int[] StopHoldPercent4 = new int[] { 0, 0 };
            public static int[] StopFadPercent4 = new int[] { 0, 0 };
        }

        public static class lightLevelPercentage5
        {
            public static int[] Dim5 = new int[] { 90, 90 };
            public static int[] StopHoldPercent5 = new int[] { 0, 0 };
            public static int[] StopFadPercent5 = new int[] { 0, 0 };
        }
        public static class lightLevelPercentage6
        {
            public static int[] Dim6 = new int[] { 90, 90 };
            public static int[] StopHoldPercent6 = new int[] { 0, 0 };
            public static int[] StopFadPercent6 = new int[] { 0, 0 };
        }
    }
}
