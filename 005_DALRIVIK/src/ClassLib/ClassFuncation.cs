/*
 * Converts one hex digit into a four-character binary string, and adjusts dimming levels in place
 * against the threshold GlobalClass.TimerMindim. The two dim helpers take their levels by ref.
 * They read GlobalClass.TimerMindim, and SetEnDim also reads GlobalClass.IsTimerDimmingCycle, so
 * changing those static values changes their results. ConverBin does not depend on them.
 */
using System;

using System.Windows.Forms.DataVisualization.Charting;

namespace DALRIVIK.ClassLib
{
    public static class ClassFuncation
    {
        /// <summary>
        /// 将十六进制的字符串转换成二进制字符串，所转换的十六进制字符串不包含前置“0x”
        /// </summary>
        /// <param name="Hex"></param>
        /// <returns></returns>
        public static string ConverBin(string Hex)
        {
            string BinCode = "";
            // The whole string is matched after ToUpper, so "a" gives "1010". Longer strings such
            // as "1F", and non-hex characters, match no case and return the empty string.
            switch (Hex.ToUpper())
            {
                case "0"://（零）
                    BinCode = "0000";
                    break;
                case "1"://（壹）
                    BinCode = "0001";
                    break;
                case "2"://（贰）
                    BinCode = "0010";
                    break;
                case "3"://（叁）
                    BinCode = "0011";
                    break;
                case "4"://（肆）
                    BinCode = "0100";
                    break;
                case "5"://（伍）
                    BinCode = "0101";
                    break;
                case "6"://（陆）
                    BinCode = "0110";
                    break;
                case "7"://（柒）
                    BinCode = "0111";
                    break;
                case "8"://（捌）
                    BinCode = "1000";
                    break;
                case "9"://（玖）
                    BinCode = "1001";
                    break;
                case "A"://（拾）
                    BinCode = "1010";
                    break;
                case "B"://（拾壹）
                    BinCode = "1011";
                    break;
                case "C"://（拾贰）
                    BinCode = "1100";
                    break;
                case "D"://（拾叁）    
                    BinCode = "1101";
                    break;
                case "E"://（拾肆）
                    BinCode = "1110";
                    break;
                case "F"://（拾伍）
                    BinCode = "1111";
                    break;

            }
            return BinCode;
        }

        /// <summary>
        /// 将Dim初始化成渐变操作类型。
        /// </summary>
        public static void SetgradualDim(ref int Dim1,ref int Dim2)
        {
            // Only the exact pairs (0, TimerMindim) and (TimerMindim, 0) change, and the non-zero
            // side is raised by one. With the default 10, (0, 10) becomes (0, 11) and (10, 0)
            // becomes (11, 0); every other pair is left as it is.
            if (Dim1 == 0 && Dim2 == GlobalClass.TimerMindim)//1调光0开灯。
            {
                Dim2 = GlobalClass.TimerMindim+ 1;
            }
            else if (Dim1 == GlobalClass.TimerMindim&&Dim2 == 0)
            {
                Dim1 = GlobalClass.TimerMindim + 1;
            }
        }

        /// <summary>
        /// 调光类型的灯1级低于10%设为10%，0级设为10%。非调光类型的灯低于10%设为10%。
        /// </summary>
        public static void SetEnDim(bool IsOpenDim,ref int Dim,bool flag)
        {
            // Levels at or above TimerMindim are never touched. Below it, with the default 10 and
            // IsOpenDim true, 0 stays 0 and positive levels become 10, except that a level of 1
            // also stays when flag and IsTimerDimmingCycle are both true. With IsOpenDim false and
            // IsTimerDimmingCycle true, any level of 1 or less becomes 1 and levels 2 to 9 become
            // 10. With IsOpenDim false and IsTimerDimmingCycle false, any level below 10, 0
            // included, becomes 10.
            if (Dim < GlobalClass.TimerMindim)//1调光0开灯。
            {
                if (IsOpenDim)//320、327、391、255开灯类型
                {
                    if (flag)//1调光0开灯。
                    {
                        if (GlobalClass.IsTimerDimmingCycle)
                        {
                            if (Dim>1 )
                            {
                                Dim = GlobalClass.TimerMindim;
                            }
                        }
                        else
                        {
                            if (Dim > 0)
                            {
                                Dim = GlobalClass.TimerMindim;
                            }
                        }
                       
                    }
                    else
                    {
                        if (Dim > 0)
                        {
                            Dim = GlobalClass.TimerMindim;
                        }
                    }
                }
                else
                {
                    if (GlobalClass.IsTimerDimmingCycle)
                    {
                        if (Dim > 1)
                        {
                            Dim = GlobalClass.TimerMindim;
                        }
                        else
                        {
                            Dim = 1;
                        }

                        
                    }
                    else
                    {
                        Dim = GlobalClass.TimerMindim;
                    }

                }
            }

        }
    }
}
