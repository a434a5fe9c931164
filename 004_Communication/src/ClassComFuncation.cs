/*
 * Static helpers for a protocol that carries bytes as hex text. They compute one-byte additive
 * checksums over hex strings or byte arrays, and convert between integers, byte arrays and hex
 * strings. They also parse and verify address/length/data responses, choose error texts, decode a
 * write-count field and pack the current date into two bytes. Finally, they locate or merge
 * records keyed by their first six characters. Every checksum here is a plain byte sum that wraps
 * modulo 256, so GetCSNFC, GetstrCS and GetCS agree on the same bytes. Hex output differs in case:
 * GetHexString writes uppercase, GetStringHexBytes lowercase.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Communication
{
    /// <summary>
    /// 公共方法
    /// </summary>
    public static class ClassComFuncation
    {
        /// <summary>
        /// 最后校验值，NFC写出检验和
        /// </summary>
        /// <param name="Adr"></param>
        /// <param name="length"></param>
        /// <param name="Data"></param>
        /// <returns></returns>
        public static string GetCSNFC(uint Adr, uint length, string Data)
        {//地址eep+长度的data的字符串
            // The sum is kept in a byte, so it wraps modulo 256. Example: Adr 0x10, length 2, Data
            // "0102" give "0010020102", and the bytes 00+10+02+01+02 = 0x15 are returned as "15".
            byte CS = 0x0;
            string stradr = Adr.ToString("X4");
            string strlen = length.ToString("X2");
            string strTmp = stradr + strlen + Data;
            // Cont is Length/2, so a trailing odd hex character in Data is ignored.
            int Cont = strTmp.Length / 2;
            for (int i=0;i<Cont;i++)
            {
                // Each pair must be valid hex; otherwise Convert throws, and nothing in this
                // method catches it.
                byte tmp = Convert.ToByte(Convert.ToInt16(strTmp.Substring(i * 2, 2), 16));
                CS += tmp;
            }
            return CS.ToString("X2");
        }


        /// <summary>
        /// 返回字串叠加校验判断
        /// </summary>
        /// <param name="RespNfcData"></param>
        /// <returns>true 校验正确，反之错误</returns>
        public static bool BackDataCheck(string RespNfcData,ref uint EepAdr,ref string data)
        {
            // Expected layout is 4 hex characters of address, 2 of length, length*2 of data, then
            // a 2-character checksum. Any substring or parse failure lands in the catch and yields
            // false.
            bool flag = false;            
            try
            {
                byte CS = 0x0;
                UInt32 adr = Convert.ToUInt16(RespNfcData.Substring(0, 4), 16);
                int length = Convert.ToInt16(RespNfcData.Substring(4, 2), 16);
                // The checksum is always taken from the last two characters, whatever the length
                // field says, so characters between the data and the checksum are not summed.
                int csStr = Convert.ToInt16((RespNfcData.Substring(RespNfcData.Length - 2, 2)), 16);
                // A zero address or zero length counts as a failed response, and EepAdr and data
                // are left as they were.
                if (adr == 0 || length == 0)
                {
                    flag = false;
                }
                else
                {
                    // The address field counts 4-byte units, so address 0x0001 becomes EepAdr 4.
                    // EepAdr and data are assigned before the checksum test, so callers see them
                    // even when false is returned.
                    EepAdr = adr * 4;
                    data = RespNfcData.Substring(6, length * 2);
                    // Only the header plus the declared data are summed. Example: "0001020A0B18"
                    // gives 00+01+02+0A+0B = 0x18, which matches the trailing "18", so the result
                    // is true.
                    string ChecData = RespNfcData.Substring(0, 6) + data;
                    //详细解析             
                    for (int i = 0; i < ChecData.Length / 2; i++)
                    {
                        byte tmp = (byte)Convert.ToInt16(ChecData.Substring(i * 2, 2), 16);
                        CS += tmp;
                    }
                    if (CS != csStr)
                    {
                        flag = false;
                    }
                    else
                    {
                        flag = true;
                    }
                }
            }
            catch
            {
                flag = false;
            }
            return flag;
        }


        /// <summary>
        /// 求字符串所有校验和
        /// </summary>
        /// <param name="tmp"></param>
        /// <returns></returns>
        public static string GetstrCS(string tmp)
        {
            // Same wrapping byte sum as GetCSNFC but over the given hex text alone, with no
            // address or length header; a trailing odd character is skipped.
            byte CS = 0x0;
            int Cont = tmp.Length / 2;
            for (int i = 0; i < Cont; i++)
            {
                byte temp = Convert.ToByte(Convert.ToInt16(tmp.Substring(i * 2, 2), 16));
                CS += temp;
            }
            return CS.ToString("X2");

        }

        /// <summary>
        /// 求选中存储空间的校验和
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static byte GetCS(byte[] bytes)
        {
            // Byte sum wrapping modulo 256; an empty array yields 0.
            byte sum = 0x0;
            for (int i = 0; i < bytes.Length; i++)
            {
                sum += bytes[i];
            }
            return sum;
        }
        /// <summary>
        /// 整数转换字节输出
        /// </summary>
        /// <param name="dataInteger"></param>
        /// <param name="byteLength"></param>
        /// <returns></returns>
        public static byte[] GetIntegerBytes(UInt32 dataInteger, int byteLength)
        {
            try
            {
                // Bytes are produced least significant first, so the array is little-endian.
                // Example: 0x1234 with byteLength 3 gives {0x34, 0x12, 0x00}.
                List<byte> lstByte = new List<byte>();
                while(dataInteger > 0)
                {
                    lstByte.Add(Convert.ToByte(dataInteger % 256));
                    dataInteger >>= 8;
                }
                // A value needing more bytes than byteLength returns null instead of being
                // truncated. A value of 0 produces no bytes in the loop and comes back as
                // byteLength zero bytes.
                if(lstByte.Count > byteLength)
                {
                    return null;
                }
                // The byte count is captured before padding, because lstByte.Count grows inside
                // the loop below.
                int lackOfBytes = lstByte.Count;
                for(int i = 0; i < byteLength - lackOfBytes; i++)
                {
                    lstByte.Add(0x0);
                }
                return lstByte.ToArray();
            }
            catch
            {
                // An exception yields an empty array, which differs from the null returned when
                // the value does not fit.
                return new byte[0]; 
            }
        }


        /// <summary>
        /// 字节转换字串输出
        /// </summary>
        /// <param name="sendBytes"></param>
        /// <returns></returns>
        public static string GetHexString(byte[] sendBytes)
        {
            return GetHexString(new List<byte>(sendBytes));
        }

        /// <summary>
        /// 字节转换字串输出
        /// </summary>
        /// <param name="sendByteList"></param>
        /// <returns></returns>
        public static string GetHexString(List<byte> sendByteList)
        {
            // Each byte becomes two uppercase hex digits: the high nibble is a>>4 and the low
            // nibble a%16, and values 10-15 map to 'A'-'F' by adding 0x41. Example: 0x3C gives
            // "3C".
            return string.Join("", sendByteList.ConvertAll(a =>
                        {
                            int a1 = a >> 4;
                            int a2 = a % 16;
                            string a1s = a1 >= 10 ? Convert.ToString(Convert.ToChar(a1 - 10 + 0x41)) : a1.ToString();
                            string a2s = a2 >= 10 ? Convert.ToString(Convert.ToChar(a2 - 10 + 0x41)) : a2.ToString();
                            return a1s + a2s;
                        }
            ).ToArray());
        }




        /// <summary>
        /// 字串转换字节输出
        /// </summary>        
        public static byte[] GetHexStringBytes(string hexString)
        {
            try
            {
                // Spaces are removed and letters uppercased, so "0a 1b" parses the same as "0A1B".
                hexString = hexString.Trim().Replace(" ", "").ToUpper();
                char[] chars = hexString.ToCharArray();
                bool firstInByte = true;
                byte nextByte = 0;
                List<byte> hexStringBytes = new List<byte>();
                foreach (char curChar in chars)
                {
                    // Characters are consumed in pairs: the first sets the high nibble, and the
                    // second adds the low nibble and emits the byte. A lone final character is
                    // dropped without error.
                    int byteCalc = 0;
                    if (curChar >= 'A' && curChar <= 'F')
                    {
                        byteCalc = curChar - 'A' + 10;
                    }
                    else if (curChar >= '0' && curChar <= '9')
                    {
                        byteCalc = curChar - '0';
                    }
                    else
                    {
                        // Any non-hex character aborts the whole conversion, and the catch turns
                        // it into an empty array; InfoPacket detects that by checking the length.
                        throw new Exception("invaild input :" + hexString);
                    }
                    if (firstInByte)
                    {
                        nextByte = (byte)(16 * byteCalc);
                        firstInByte = false;
                    }
                    else
                    {
                        nextByte += (byte)(byteCalc);
                        hexStringBytes.Add(nextByte);
                        firstInByte = true;
                    }
                }
                return hexStringBytes.ToArray();
            }
            catch (Exception)
            {
                return new byte[0];
            }
        }


        /// <summary>
        /// 选取本地DB
        /// </summary>
        /// <param name="TmpStr"></param>
        /// <returns></returns>
        public static string GetSlectStr(string TmpStr)
        {
            string ResterStr = "";
            // Keeps characters 2-3 of every 4-character group, so "00AB00CD" becomes "ABCD"; an
            // incomplete final group is ignored.
            int Count = TmpStr.Length / 4;
            for (int i = 0; i < Count; i++)
            {
                string Str = TmpStr.Substring(i * 4 + 2, 2);
                ResterStr += Str;
            }
            return ResterStr;
        }

        /// <summary>
        /// Lowercase hex, two characters per byte, so {0x0A, 0xFF} gives "0aff".
        /// </summary>
        public static string GetStringHexBytes(byte[] TmpByte)
        {
            string str = string.Empty;
            for (int i = 0; i < TmpByte.Length; i++)
            {
                string temp = Convert.ToString(TmpByte[i], 16);
                if (temp.Length < 2)
                {
                    // Single-digit results are left-padded to two characters, so 0x0A gives "0a"
                    // and not "a".
                    temp = "00" + temp;
                    temp = temp.Substring(temp.Length - 2, 2);
                }
                str += temp;
            }
            return str;
        }

        /// <summary>
        /// Chooses the error text by matching Errstrtmp, always prefixed with Tmpcode. Text
        /// containing "NFC" gets code 001 with a localized reader no-response message, "No
        /// response!" appends NoResponseStr, and anything else appends ResponseErr.
        /// </summary>
        public static string GetWriteErrStr( string Tmpcode, string Errstrtmp,string NoResponseStr,string ResponseErr)
        {
            string ErrStr = "";
            //收发命令失败时
            if (Errstrtmp.Contains("NFC"))
            {
                ErrStr = Tmpcode + "001;" + DALRIVIK.ClassLib.TransCtr.ReturnString("No Response(NFC Reader)", "无应答(NFC读卡器)");
            }
            else if (Errstrtmp.Contains("No response!"))
            {
                ErrStr = Tmpcode + NoResponseStr;
            }
            else
            {
                ErrStr =Tmpcode + ResponseErr;
            }
            return ErrStr;
        }
        /// <summary>
        /// Same selection as GetWriteErrStr, except that the middle branch matches the translated
        /// "Response error" text or a zero Datalength. Displayflag keeps DisTp for the "NFC" branch
        /// and is forced to 1 for the other two.
        /// </summary>
        public static string GetErrStr( string Tmpcode, string Errstrtmp, string NoResponseStr,string ResponseErr,int Datalength,int DesLen,int DisTp,out int Displayflag)
        {
            string ErrStr = "";
            int Displayflagtmp = DisTp;
            //收发命令失败时
            if (Errstrtmp.Contains("NFC"))
            {
                ErrStr = Tmpcode + "001;" + DALRIVIK.ClassLib.TransCtr.ReturnString("No Response(NFC Reader)", "无应答(NFC读卡器)");
            }
            else if (Errstrtmp.Contains(DALRIVIK.ClassLib.TransCtr.Translate("Response error")) ||  Datalength == 0)
            {
                Displayflagtmp = 1;
                ErrStr = Tmpcode + NoResponseStr;
            }
            else
            {
                Displayflagtmp = 1;
                ErrStr = Tmpcode + ResponseErr;
            }
            Displayflag = Displayflagtmp;
            return ErrStr;
        }

         //计算写入次数
         public static uint IsWriteTime(string flag,string Data,out uint WriteCount)
         {
             // Returns a status rather than an address: 0 when Data was accepted, 255 when its
             // format was rejected. The count goes out through WriteCount and stays 0 on
             // rejection.
             uint Adr = 0x00;		//地址
             uint Count = 0x00;
             if (flag == "FTDI")
             {
                 // FTDI path: all-zero data or data starting with "3A" is accepted, and the count
                 // is parsed from index 14 onward, the last byte of a 16-character string.
                 // Example: "3A00000000000007" gives 7.
                 if (Data == "0000000000000000" || Data.Substring(0, 2).ToUpper() == "3A")
                 {
                     Count = Convert.ToUInt16(Data.Substring(14), 16);//次数写入
                 }
                 else
                 {
                     Adr = 255;
                 }
             }
             else
             {
                 // Other readers need exactly 16 characters, and the last 4 hold the count. "FFFF"
                 // is read as 0; otherwise, for example, "...0012" gives 0x12 = 18.
                 if (Data.Length != 16)
                 {
                     Adr = 255;
                 }
                 else if (Data.Substring(12).ToUpper() == "FFFF")    //U8U3
                 {
                     Count = 0x00;
                 }
                 else
                 {//U8U3
                     Count = Convert.ToUInt16(Data.Substring(12), 16);//次数写入
                 }   
             }

             WriteCount = Count;
             return Adr;
         }

         /// <summary>
         /// 返回时间设置的值
         /// </summary>
         /// <returns></returns>
         public static string DateTimeNoW()
         {
             string TimStr = "";
             // Packs today's date into two bytes with bit layout YYYYYYYM MMMDDDDD: 7 bits for the
             // two-digit year, 4 for the month split across both bytes, and 5 for the day. The
             // result is four uppercase hex characters.
             string Year = DateTime.Now.Year.ToString().PadLeft(4, '0').Substring(2, 2);
             //年7位
             string AdrYear = Convert.ToString(Convert.ToInt16(Year), 2).PadLeft(7, '0');

             int Month = DateTime.Now.Month;
             //月4位
             string AdrMonth = Convert.ToString(Month, 2).PadLeft(4, '0');
             //年+月第1位
             string bty0 = Convert.ToInt16(AdrYear + AdrMonth.Substring(0, 1), 2).ToString("X2");
             //求日
             int day = DateTime.Now.Day;
             string DStr = Convert.ToString(day, 2).PadLeft(5, '0');
             // The low three month bits and the five day bits form the second byte.
             string bty1 = Convert.ToInt16(AdrMonth.Substring(1) + DStr, 2).ToString("X2");
             TimStr = bty0 + bty1;
             return TimStr.ToUpper();
         }
         public static uint QueryLocation(string PresentStr, ref List<string> Lastlst, uint StartAdr)
         {
             // Looks up PresentStr by its first six characters, case-insensitively, in Lastlst and
             // returns the slot address StartAdr + index*4. Example: StartAdr 0x100 with a match
             // at index 2 gives 0x108.
             uint EnterEep = StartAdr;
             bool isexistflag = false;
             string Strhear = PresentStr.Substring(0, 6);
             for (int i = 0; i < Lastlst.Count; i++)
             {
                 isexistflag = false;
                 string Tmpstr = Lastlst[i].Substring(0, 6).ToUpper();
                 if (Tmpstr == Strhear.ToUpper())
                 {
                     isexistflag = true;
                     EnterEep = StartAdr + (uint)(i) * 4;
                     break;
                 }
             }
             // With no match the string is appended, so its address is the next free 4-byte slot,
             // and Lastlst changes in place. PresentStr and every entry need at least six
             // characters, or Substring throws.
             if (!isexistflag)
             {
                 EnterEep = StartAdr + (uint)Lastlst.Count * 4;
                 Lastlst.Add(PresentStr);
             }
             return EnterEep;
         }   
        
        public static List<string> Combinlat(List<string> Presentlst, List<string> Lastlst)
         {
             // The result is all of Presentlst in its order, followed by the Lastlst entries whose
             // six-character header matches no Presentlst entry (case-insensitive). Present
             // entries therefore replace older ones with the same header, and neither input list
             // is modified.
             List<string> NewSourcelst = new List<string>();
             List<string> resultlst = new List<string>();
             bool isexistflag = false;
             for(int i=0;i<Lastlst.Count;i++)
             {
                 isexistflag = false;
                 string TmpHear = Lastlst[i].Substring(0, 6);
                 for (int j = 0; j < Presentlst.Count; j++)
                 {
                     string ComHear = Presentlst[j].Substring(0, 6);
                     if(ComHear.ToUpper()==TmpHear.ToUpper())
                     {
                         isexistflag = true;
                         break;
                     }
                 }
                 if(!isexistflag)
                 {
                     NewSourcelst.Add(Lastlst[i]);
                 }
             }
             resultlst.AddRange(Presentlst);
             resultlst.AddRange(NewSourcelst);
             return resultlst;
         }   
    }
}
