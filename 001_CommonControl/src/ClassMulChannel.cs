/*
 * Shared WinForms helpers for LED driver settings, grouped into three static classes.
 * ClassMulChannel keeps static state that callers read later. GetSeriesMUCH loads a driver series
 * row from the database and sets the DMX and multi-channel flags. GetChannelOLCEn sets the
 * two-character enable string. The other methods lay out or fill form controls. ClassFuncation and
 * CovertClass convert text between ASCII, binary, hex and decimal forms so that values can be
 * shown on screen or sent to a device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CommonDB;
using System.Data;
using System.Drawing;

namespace CommonControl
{
    /// <summary>
    /// Static state and helpers shared by every form that uses them, so a value set by one caller
    /// stays visible to all later callers.
    /// </summary>
    public static class ClassMulChannel
    {
        /// <summary>
        /// Set only by GetSeriesMUCH, and only when the DMXInterface column exists and a row is
        /// found.
        /// </summary>
        public static bool bIsSupDMXFace = false;    
        public static int uChannelIndex = 0;
        /// <summary>
        /// Set by GetSeriesMUCH whenever a row is found; true only if MUChCount is above 1.
        /// </summary>
        public static bool bIsMUlCH = false;
        /// <summary>
        /// Two-character flag set by GetChannelOLCEn, "01" when enabled and "00" otherwise.
        /// </summary>
        public static string sChannelOLCEn = "00";
        public static int LastDMXPara = 0;
        public static bool IsSupPRGVer = false;
        /// <summary>
        /// Static list of ClassDmxCmd entries shared across callers; nothing shown here adds to it
        /// or clears it.
        /// </summary>
        public static List<ClassDmxCmd> lstClsEepInfo = new List<ClassDmxCmd>();
        /// <summary>
        /// Holds the four values of one entry in lstClsEepInfo: a head string, an offset, a length
        /// and a data string.
        /// </summary>
        public class ClassDmxCmd
        {
            public string DmxCmdHead;
            public UInt32 DmxCmdOffset;
            public UInt32 DmxCmdLength;
            public string DmxCmdData;
            public ClassDmxCmd(string DmxCmdHeadTmp, UInt32 DmxCmdOffsetTmp, UInt32 DmxCmdLengthTmp, string DmxCmdDataTmp)
            {
                DmxCmdHead = DmxCmdHeadTmp;
                DmxCmdOffset = DmxCmdOffsetTmp;
                DmxCmdLength = DmxCmdLengthTmp;
                DmxCmdData = DmxCmdDataTmp;
            }
        }
        /// <summary>
        /// Holds six values passed straight through the constructor; there is no checking or
        /// derived state.
        /// </summary>
        public class ClassMulEEPCmd
        {
            public byte CHorESZByte;
            public int uBankValue;
            public int uEEPValue;
            public byte uBankOffsetIndex;
            public int DataLength;
            public string sDatastr;
            public ClassMulEEPCmd(byte CHorESZByteTmp, int uBankValueTmp, int uEEPValueTmp, byte uBankOffsetIndexTmp, int DataLengthTmp, string sDatastrTmp)
            {
                CHorESZByte = CHorESZByteTmp;
                uBankValue = uBankValueTmp;
                uEEPValue = uEEPValueTmp;
                uBankOffsetIndex = uBankOffsetIndexTmp;
                DataLength = DataLengthTmp;
                sDatastr = sDatastrTmp;
            }
        }
        

        public static void GetChannelOLCEn(bool chbxEn)
        {
            if (chbxEn)
                sChannelOLCEn = "01";
            else
                sChannelOLCEn = "00";
        }

        /// <summary>
        /// An empty sValue leaves the combo box as it is. Otherwise the text is parsed as a decimal
        /// Int16 and used as the selected index, so "3" selects the fourth item. Text that is not a
        /// number makes Convert throw, and an index outside the item list makes WinForms throw.
        /// </summary>
        public static void GetChannelValue(string sValue,ref ComboBox bComBx)
        {
            if (sValue != "")
            {
                int iChannelResult = System.Convert.ToInt16(sValue);
                bComBx.SelectedIndex = iChannelResult;
            }
        }

        /// <summary>
        /// Looks up one driver series and returns its channel count, which defaults to 1.
        /// </summary>
        public static int GetSeriesMUCH(string serValue)
        {
            const string sql = @"select * from LEDDriver where LEDDriver='{0}'";
            int mulCount = 1;
            CommonDBDao cdd = new CommonDBDao();
            // Doubles single quotes before the value goes into the SQL text, so a series name
            // containing an apostrophe still gives a valid string literal.
            string safeValue = serValue == null ? null : serValue.Replace("'", "''");
            DataTable dt = cdd.GetDataTable(string.Format(sql, safeValue));
            // With no matching row the flags keep their earlier values and the method returns 1.
            // With several rows, only the first is read.
            if (dt.Rows.Count > 0)
            {

                if (dt.Columns.Contains("DMXInterface"))
                {
                    // Only the value 1 counts as DMX support; any other number clears the flag.
                    int tempinterface = Convert.ToInt16(dt.Rows[0]["DMXInterface"].ToString());
                    if (tempinterface == 1)
                    {
                        bIsSupDMXFace = true;
                    }
                    else
                    {
                        bIsSupDMXFace = false;
                    }
                }
                if (dt.Columns.Contains("MUChCount"))
                {
                    mulCount = System.Convert.ToInt16(dt.Rows[0]["MUChCount"].ToString());
                }
                // Example: MUChCount "4" gives mulCount 4, so bIsMUlCH is true. A missing column
                // leaves mulCount at 1, which clears the flag.
                if (mulCount > 1)
                {
                    bIsMUlCH = true;
                }
                else
                {
                    bIsMUlCH = false;
                }
            }
            return mulCount;            
        }

        /// <summary>
        /// Both group boxes share x = 222. The channel group moves to the lower slot (y = 127) only
        /// in mode when the function list contains "MinDimValue"; in every other case it takes the
        /// top slot (y = 62). grpMinV moves only in that one case.
        /// </summary>
        public static void SetChLocation(bool bModeFlag,ref GroupBox grpMinV,ref GroupBox grpCh)
        {
            if (bModeFlag)
            {
                if (DALRIVIK.ClassLib.ClassControl.lstFunctions.Contains("MinDimValue"))
                {
                    grpMinV.Location = new Point(222, 62);
                    grpCh.Location = new Point(222, 127);
                }
                else
                {
                    grpCh.Location = new Point(222, 62);
                }
            }
            else
            {
                grpCh.Location = new Point(222, 62);
            }
        }
    }
    public static class ClassFuncation
    {
        /// <summary>
        /// 进制转换
        /// </summary>
        public static string ConverBin(string Hex)
        {
            string strBin = "";
            // Upper-casing lets "a" through "f" match. Any other input, including strings longer
            // than one character, falls to default and returns "".
            switch (Hex.ToUpper())
            {
                case ("0"):
                    strBin = "0000";
                    break;
                case ("1"):
                    strBin = "0001";
                    break;
                case ("2"):
                    strBin = "0010";
                    break;
                case ("3"):
                    strBin = "0011";
                    break;
                case ("4"):
                    strBin = "0100";
                    break;
                case ("5"):
                    strBin = "0101";
                    break;
                case ("6"):
                    strBin = "0110";
                    break;
                case ("7"):
                    strBin = "0111";
                    break;
                case ("8"):
                    strBin = "1000";
                    break;
                case ("9"):
                    strBin = "1001";
                    break;
                case ("A"):
                    strBin = "1010";
                    break;
                case ("B"):
                    strBin = "1011";
                    break;
                case ("C"):
                    strBin = "1100";
                    break;
                case ("D"):
                    strBin = "1101";
                    break;
                case ("E"):
                    strBin = "1110";
                    break;
                case ("F"):
                    strBin = "1111";
                    break;
                default:
                    break;

            }
            return strBin;
        }
        public static bool IsDigitsOnly(string str)
        {
            // Accepts only '0' to '9', so signs, spaces and decimal points return false. An empty
            // string returns true.
            foreach (char c in str)
            {
                if (c < '0' || c > '9')
                    return false;
            }

            return true;
        }
        
        /// <summary>
        /// Ascll转换
        /// </summary>
        public static string GetAscllStr(string sendString)
        {
            string senddata = "";
            // Each ASCII byte becomes two lowercase hex digits, so "A1" gives "4131" and "z" gives
            // "7a". Characters outside ASCII are encoded as '?' ("3f").
            foreach (Byte bytedata in System.Text.Encoding.ASCII.GetBytes(sendString))
            {
                string sdatatmp = System.Convert.ToString(bytedata, 16);
                // Convert.ToString drops the leading zero, so a tab (byte 9) gives "9". Here it
                // becomes "009", and the last two characters give "09".
                if (sdatatmp.Length < 2)
                {
                    sdatatmp = "00" + sdatatmp;
                    sdatatmp = sdatatmp.Substring(sdatatmp.Length - 2, 2);
                }
                senddata += sdatatmp;
            }
            return senddata;
        }
        public static byte[] GetStringBytes(string sendString)
        {
            return System.Text.Encoding.ASCII.GetBytes(sendString);
        }
        public static string GetString(List<byte> receivedByteList)
        {
            // Bytes above 0x7F decode to '?'.
            return System.Text.Encoding.ASCII.GetString(receivedByteList.ToArray(), 0, receivedByteList.Count);
        } 
    }
    public static class CovertClass
    {
        /// <summary>
        /// Returns upper-case hex with at least two digits. Decimal input "5" gives "05" and "255"
        /// gives "FF". Hex input "ff" is parsed and normalised to "FF".
        /// </summary>
        public static string ConvertHexValue(string uData,bool uBlDec)
        {
            string uStrDataOut = "";
            if (uBlDec)
            {
                short uNV = System.Convert.ToInt16(uData);
                uStrDataOut = uNV.ToString("X2");
            }
            else
            {
                uStrDataOut = System.Convert.ToInt16(uData, 16).ToString("X2");
            }
            return uStrDataOut;
        }

        /// <summary>
        /// The hex path only pads and upper-cases, so "a" gives "0A". The decimal path converts, so
        /// "1F" gives "31".
        /// </summary>
        public static string ConvertReadData(string uValue, bool uBlDec)
        {
            string PUSW_H1 = "";
            if (!uBlDec)
            {
                short PUSW_H1_int = System.Convert.ToInt16(uValue, 16);
                PUSW_H1 = PUSW_H1_int.ToString("X2");
            }
            else
            {
                PUSW_H1 = System.Convert.ToInt16(uValue, 16).ToString();
            }
            return PUSW_H1;
        }
        /// <summary>
        /// Returns the value unchanged when it is already decimal; otherwise converts hex to
        /// decimal, so "1F" gives "31".
        /// </summary>
        public static string ConvertDecData(string uValue, bool uBlDec)
        {
            string PUSW_H1 = uValue;
            if (!uBlDec)
            {
                PUSW_H1 =  System.Convert.ToInt16(uValue, 16).ToString();
            }
            return PUSW_H1;
        }
        /// <summary>
        /// Returns the value unchanged in decimal mode; otherwise decimal text becomes two-digit
        /// hex, so "10" gives "0A".
        /// </summary>
        public static string GetCFGData(string uValue, bool uBlDec)
        {
            string PUSW_H1 = uValue;
            if (!uBlDec)
            {
                PUSW_H1 = System.Convert.ToInt16(uValue).ToString("X2");
            }
            return PUSW_H1;
        }
    }
}
