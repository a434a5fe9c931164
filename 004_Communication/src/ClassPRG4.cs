/*
 * Builds, checks and decodes 12-byte configuration packets. InfoPacket, called directly or through
 * InfoWritePRG, turns a code, command, address, length and hex data into one packet and appends it
 * to lstTotPage. fPageCS and PageCFG then summarize every packet gathered so far into a page
 * trailer, so packets must be built before the trailer. FanalysisInfo goes the other way: it
 * splits received bytes into frames and maps known EEPROM addresses to flag keys from InitEEpAny.
 * It also gathers time and OLC ranges that FanalysisTim and FanalysisOLC render as hex. FileCSSum
 * and fPRGcfgCS provide separate 16-bit and 8-bit sum checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALRIVIK.ClassLib;

namespace Communication
{
    /// <summary>
    /// PRG4校验;
    /// </summary>
    public class ClassPRG4
    {
        public byte uPageCS;

        /// <summary>
        /// Each packet built by InfoPacket is appended here, and fPageCS sums the whole list.
        /// Nothing in this class clears it, so the page checksum covers all packets since the
        /// instance was created.
        /// </summary>
        public List<byte> lstTotPage = new List<byte>();


        /// <summary>
        /// 初始化Eeprom旗标
        /// </summary>
        /// <returns></returns>
        public Dictionary<byte, int> InitEEpAny()
        {
            // Maps EEPROM address bytes to the integer keys FanalysisInfo stores in dicData. The
            // flag 255 for 0x0B is what stops FanalysisInfo early in mode decoding. 0x14 is mapped
            // only under one of two global conditions, to 0x10 or 0x12; otherwise it falls to the
            // unmapped-address handling. Keys 4 and 5 are not produced here, which leaves them
            // free for the time and OLC blocks.
            Dictionary<byte, int> dicEEp = new Dictionary<byte, int>();
            dicEEp.Add(0x0B, 255);          //用量;
            dicEEp.Add(0x20, 0x00);         //语言
            if (DALRIVIK.ClassLib.GlobalClass.bI2Set)
            {
                dicEEp.Add(0x14, 0x10);//粉红
            }
            else if (DALRIVIK.ClassLib.ClassControl.lstFunctions.Contains("Channel2"))
            {
                dicEEp.Add(0x14, 0x12);//粉红
            }
            dicEEp.Add(0x27, 0x07);
            dicEEp.Add(0x3F, 0x0B);         //饱和
            dicEEp.Add(0x3E, 0x0C);         //溶气
            dicEEp.Add(0x26, 0x09);         //轨道
            dicEEp.Add(0x28, 0x0A);         //IP
            dicEEp.Add(0x29, 0x0D);         //totalP;
            dicEEp.Add(0x34, 0x03);         //putpc
            dicEEp.Add(0x2C, 0x01);         //时间
            dicEEp.Add(0x30, 0x02);         //日期
            dicEEp.Add(0x08, 0x08);         //烹饪时间
            dicEEp.Add(0x1E, 0x0E);         //泡沫
            dicEEp.Add(0x1F, 0x0F);         //沾锅
            dicEEp.Add(0x39, 0x11);         //囧黑体
            dicEEp.Add(0x17, 0x13);         //大罐-柱子位置
            dicEEp.Add(0xF5, 0x14);         //加件一数
            dicEEp.Add(0xF6, 0x15);         //加件二数
            dicEEp.Add(0x38, 0x16);         //大道具

            dicEEp.Add(0x1C, 0x17);        //粉红启动优化单位
            dicEEp.Add(0x1D, 0x18);        //单位
            dicEEp.Add(0x1B, 0x19);        //相增x


 
            return dicEEp;
        }




        /// <summary>
        /// 固定格式信息包
        /// </summary>
        /// <param name="Code"></param>
        /// <param name="ControlCom"></param>
        /// <param name="EEPAdr"></param>
        /// <param name="len"></param>
        /// <param name="Data"></param>
        /// <param name="infopage"></param>
        /// <param name="strErr"></param>
        /// <returns></returns>
        public bool InfoPacket(int Code, byte ControlCom, uint EEPAdr, int len, string Data, ref string infopage, ref string strErr)
        {
            List<Byte> lst = new List<byte>();
            strErr = "";
            infopage = "";
            bool flag = true;
            // Packet layout, 12 bytes: code, command, low byte of the address, length, then 8 data
            // bytes. Code and address are cast to byte, so only their low 8 bits survive.
            lst.Add((byte)Code);
            lst.Add(ControlCom);
            lst.Add((byte)EEPAdr);
            lst.Add((byte)len);
            // Data is right-padded with '0' to 16 hex characters, so "1234" becomes
            // "1234000000000000". Data longer than 16 characters or containing non-hex does not
            // give 8 bytes, which is reported as a data error with nothing appended.
            string strFill = Data.PadRight(16, '0');
            byte[] bData =ClassComFuncation.GetHexStringBytes(strFill);
            if (bData.Length == 8)
            {
                lst.AddRange(bData);
                // Only accepted packets feed lstTotPage and the page checksum; infopage is the
                // packet as 24 lowercase hex characters.
                lstTotPage.AddRange(lst);
                infopage = ClassComFuncation.GetStringHexBytes(lst.ToArray());
            }
            else
            {
                strErr =DALRIVIK.ClassLib.TransCtr.Translate("Data error");
                flag = false;
            }
            return flag;
        }


        /// <summary>
        /// 判断写入EEP内容是否正确！
        /// </summary>
        /// <param name="bRespond"></param>
        /// <returns>返回bool值</returns>
        public bool fPRGcfgCS(byte[] bRespond)
        {
            bool flag = false;
            // bRespond[0] must equal the wrapping byte sum of all following bytes. Example: {0x03,
            // 0x01, 0x02} passes, since 0x01+0x02 = 0x03.
            byte[] bData = new byte[bRespond.Length - 1];
            for (int i = 0; i < bData.Length; i++)
            {
                bData[i] = bRespond[i + 1];
            }
            byte ucS = ClassComFuncation.GetCS(bData);
            if (ucS == bRespond[0])
            {
                flag = true;
            }
            return flag;
        }


        /// <summary>
        /// 查找唯一EEPFlag 值
        /// </summary>
        /// <returns></returns>
        int FindEEpFlag(Dictionary<byte, int> dicEEP, byte adr)
        {
            // 0xFD is returned for any address that the given dictionary does not map.
            int EP = 0xFD;
            if (dicEEP.Keys.Contains(adr))
            {
                EP = dicEEP[adr];
            }
            return EP;
        }



        /// <summary>
        /// 信息解析;
        /// </summary>
        /// <param name="IsOffLine">是否是离线式（不能修改主机）</param>
        /// <param name="uPGR4BL">是否赋值PRG4返回值</param>
        /// <param name="Code"></param>
        /// <param name="ControlCom"></param>
        /// <param name="uEnterEEPAdr"></param>
        /// <param name="len"></param>
        /// <param name="Data"></param>
        /// <param name="uPRG4Eep">PRG4EepAdr的值</param>
        /// <param name="infopage">//非空时 代表有响应值不解析直接赋值 信息包</param>
        /// <param name="writeeepAdr">信息包的Eep头4位</param>
        public void InfoWritePRG(bool IsOffLine, bool uPGR4BL, int Code, byte ControlCom, uint uEnterEEPAdr, int len, string Data, ref uint uPRG4Eep, ref string infopage, ref uint writeeepAdr)
        {
            string ErrMessage = "";
            // By default the entry address and the raw Data pass through unchanged; only the
            // offline case with uPGR4BL set rewrites them.
            writeeepAdr = uEnterEEPAdr;
            infopage = Data;
            if (IsOffLine)
            {
                if (uPGR4BL)
                {                    //不能修改主机
                    // Writes are redirected to address 0xFC, and the info page becomes the running
                    // PRG4 address as four hex digits followed by the 24-character packet.
                    writeeepAdr = 0xFC;                 //修改主机
                    string swp = "";
                    InfoPacket(Code, ControlCom, uEnterEEPAdr, len, Data, ref swp, ref ErrMessage);
                    // InfoPacket's result is not checked here; if it rejects Data, swp stays empty
                    // and infopage holds only the address prefix.
                    infopage = uPRG4Eep.ToString("X4") + swp;
                    // uPRG4Eep advances by the 12-byte packet size, so consecutive calls lay
                    // packets end to end, for example 0x0100 and then 0x010C.
                    uPRG4Eep = uPRG4Eep + 12;    //信息包12个数据;
                }

            }

        }


        /// <summary>
        /// Page页CS 值
        /// </summary>
        /// <returns></returns>
        public string fPageCS()
        {
            string CS = "";
            // Lowercase two-character hex of the wrapping sum of every byte in lstTotPage.
            byte ucCS = ClassComFuncation.GetCS(lstTotPage.ToArray());
            CS = Convert.ToString(ucCS, 16).PadLeft(2, '0');
            return CS;
        }

        /// <summary>
        /// Page页组织 范式  CS + COUNT + CS + 83
        /// </summary>
        /// <param name="tcount">Page页条数</param>
        /// <returns></returns>
      public  string PageCFG(uint tcount)
        {
            string SetCmd = "";
            // The trailer is 16 bytes written as 32 hex characters: its own checksum, the packet
            // count, the page checksum, 0x83 and 12 zero bytes. The leading checksum covers only
            // count, page checksum and 0x83. Example: tcount 5 and page CS "10" give 05+10+83 =
            // 0x98, so the result is "98" + "05" + "10" + "83" + 24 zeros.
            string CS = fPageCS();
            List<Byte> lst = new List<byte>();
            lst.Add((byte)tcount);
            lst.AddRange(ClassComFuncation.GetHexStringBytes(CS));
            lst.Add(0x83);
            byte ucTCS = ClassComFuncation.GetCS(lst.ToArray());
            SetCmd = Convert.ToString(ucTCS, 16).PadLeft(2, '0') + tcount.ToString("X2") + CS + "83".PadRight(26, '0');
            return SetCmd;
        }


        /// <summary>
        /// U5校验新算法20170723
        /// </summary>
        /// <param name="memorySpage"></param>
        /// <returns></returns>
        public byte[] FileCSSum(byte[] memorySpage)
        {
            
             // The running sum is reduced modulo 65535, not 65536, so a total of exactly 65535
             // becomes 0. The result is big-endian: a sum of 0x1234 gives {0x12, 0x34}.
             byte[]  bCS = new byte[2];
             int iData=0;
             for (int i = 0; i < memorySpage.Length; i++)
             {
                 iData = (iData + memorySpage[i]) % 65535;//超65535,用65535求余20180323修改
             }
             bCS[0] = Convert.ToByte((iData & 0xFF00)>>8);
             bCS[1] = Convert.ToByte(iData & 0x00FF);     
             return bCS;
        }




        /// <summary>
        /// 查找某个范围键的值
        /// </summary>
        /// <param name="dicData"></param>
        /// <param name="uvalue"></param>
        /// <returns></returns>
        public string FindVale(Dictionary<int, string> dicData, int uvalue)
        {
            // Returns the value stored under key uvalue, or an empty string when the key is
            // absent.
            string sb = "";
            foreach (int funid in dicData.Keys)
            {
                if (funid == uvalue)
                {
                    sb = dicData[funid];
                }
            }
            return sb;
        }


        /// <summary>
        /// 时间解析Hex
        /// </summary>
        /// <param name="lstTime"></param>
        /// <param name="uNVfg"></param>
        /// <returns></returns>
        private string FanalysisTim(List<string> lstTime, bool uNVfg)
        {
            // Time entries are "addr;hex" strings placed into a 48-byte image at addr minus a
            // base: 0xA0 normally, 0x40 for the NV layout. Example, NV: "41;0102" puts 0x01 at
            // index 1 and 0x02 at index 2. Bytes that would land at index 48 or beyond are
            // dropped.
            byte[] Bte = new byte[48];
            string TimeHex = "";
            int TimAdr = 0xA0;
            // AdjTCib defaults to 0xA8; in the NV layout an entry at 0x80 replaces it with its
            // first data byte. That address sits 64 bytes past the NV base, beyond the image, so
            // it feeds only this value.
            byte AdjTCib = 0xA8;
            if (uNVfg)
            {
                TimAdr = 0x40;
            }
            for (int i = 0; i < lstTime.Count; i++)
            {
                int Adr = 0x00;
                string tmp = "";
                string[] strT = lstTime[i].Split(';');
                if (strT.Length > 1)
                {
                    Adr = Convert.ToInt16(strT[0], 16);
                    tmp = strT[1];
                    byte[] bt = ClassComFuncation.GetHexStringBytes(tmp);
                    if (Adr == 0x80)
                    {
                        if (uNVfg)
                        {
                            AdjTCib = bt[0];
                        }
                    }
                    for (int j = 0; j < bt.Length; j++)
                    {
                        int NubAdr = Adr - TimAdr + j;
                        if (NubAdr < 48)
                        {
                            Bte[NubAdr] = bt[j];
                        }
                    }
                }

            }
            // NV output rebuilds the layout: image bytes 0-20, then nine fixed bytes with AdjTCib
            // repeated four times, then image bytes 21-22. When ColorSgFg is set, image bytes
            // 23-29 follow, giving 39 bytes instead of 32. Without NV, the full 48-byte image is
            // emitted as 96 hex characters.
            if (uNVfg)
            {
                byte[] flt = new byte[7];
                if (DALRIVIK.ClassLib.GlobalClass.ColorSgFg)
                {
                    for (int j = 0; j < 7; j++)
                    {
                        flt[j] = Bte[23 + j];
                    }
                }
                byte[] Tim = new byte[21];
                for (int j = 0; j < 21; j++)
                {
                    Tim[j] = Bte[0 + j];
                }
                List<byte> lsttmp = new List<byte>();
                lsttmp.AddRange(Tim);
                lsttmp.AddRange(new byte[] { 0x00, 0x00, 0x00, AdjTCib, AdjTCib, AdjTCib, AdjTCib, 0x00, 0x00 });
                lsttmp.Add(Bte[21]);
                lsttmp.Add(Bte[22]);
                if (DALRIVIK.ClassLib.GlobalClass.ColorSgFg)
                {
                    lsttmp.AddRange(flt);
                }
                TimeHex = ClassComFuncation.GetStringHexBytes(lsttmp.ToArray());
            }
            else
            {
                TimeHex = ClassComFuncation.GetStringHexBytes(Bte);

            }
            return TimeHex;
        }




        /// <summary>
        /// OLC解析Hex
        /// </summary>
        /// <param name="lstOLC"></param>
        /// <param name="uNVfg"></param>
        /// <returns></returns>
        private string FanalysisOLC(List<string> lstOLC, bool uNVfg)
        {
            // Same placement as FanalysisTim, but on a 32-byte image based at 0xD0, or 0x60 for
            // NV; for example, NV "62;AABB" fills indexes 2 and 3. The whole image is returned as
            // 64 lowercase hex characters, with unset bytes as 00.
            byte[] Bte = new byte[32];
            string TimeHex = "";
            int TimAdr = 0xD0;
            if (uNVfg)
            {
                TimAdr = 0x60;
            }
            for (int i = 0; i < lstOLC.Count; i++)
            {
                int Adr = 0x00;
                string tmp = "";
                string[] strT = lstOLC[i].Split(';');
                if (strT.Length > 1)
                {
                    Adr = Convert.ToInt16(strT[0], 16);
                    tmp = strT[1];
                    byte[] bt = ClassComFuncation.GetHexStringBytes(tmp);
                    for (int j = 0; j < bt.Length; j++)
                    {
                        int NubAdr = Adr - TimAdr + j;
                        if (NubAdr < 32)
                        {
                            Bte[NubAdr] = bt[j];
                        }
                    }

                }

            }
            TimeHex = ClassComFuncation.GetStringHexBytes(Bte);
            return TimeHex;
        }

        /// <summary>
        /// Fanalysis解析初始化UFC参数的PRG4包
        /// </summary>
        /// <param name="lstinfo">全部的PRG项</param>
        /// <param name="isNVchip">U8U3/0, U5为1</param>
        /// <param name="dicData"></param>
        /// <param name="modefg"></param>
        /// <returns></returns>
        public bool FanalysisInfo(List<byte> lstinfo, bool isNVchip, ref Dictionary<int, string> dicData, bool modefg)
        {
            // dicData is replaced with a new dictionary, so whatever the caller's reference held
            // is discarded. Keys are flags from InitEEpAny, plus 4 for the time block and 5 for
            // the OLC block.
            bool Flag = true;
            dicData = new Dictionary<int, string>();
            List<string> lstTime = new List<string>();
            List<string> lstOLC = new List<string>();
            Dictionary<byte, int> dicEEP = InitEEpAny();
            int EEPFlag = 0xFE;
            bool isTim = false;
            bool isOLC = false;
            try
            {
                #region 
                // Input is read as whole 12-byte frames in InfoPacket layout, and a trailing
                // partial frame is ignored. Only frames whose command byte is 0x35 or 0x37 are
                // decoded; others are skipped.
                int count = lstinfo.Count / 12;
                for (int n = 0; n < count; n++)
                {
                    bool flag = true;
                    byte[] frame = new byte[12];
                    for (int i = 0; i < 12; i++)
                    {
                        frame[i] = lstinfo[n * 12 + i];
                    }
                    byte iCode = frame[1];       //查询
                    if (iCode == 0x35 || iCode == 0x37)
                    {//0x37 OLC
                        byte EEPAdr = frame[2];
                        // data_len must be at most 8 to stay inside the frame; larger values
                        // throw, and the method returns false.
                        byte data_len = frame[3];
                        byte[] Data = new byte[data_len];
                        for (int j = 0; j < data_len; j++)
                        {
                            Data[j] = frame[4 + j];
                        }
                        string strData = ClassComFuncation.GetStringHexBytes(Data);
                        // Mapped addresses take their flag. Addresses in the time ranges
                        // (0xA0-0xCF, 0x40-0x5F, 0x80) or the OLC ranges (0xD0-0xEF, 0x60-0x7F)
                        // are collected for later assembly and marked 0xFE, so they are not stored
                        // one by one. Any other address is skipped.
                        if (dicEEP.ContainsKey(EEPAdr))
                        {
                            EEPFlag = dicEEP[EEPAdr];
                        }
                        else if (EEPAdr >= 0xA0 && EEPAdr <= 0xCF || EEPAdr >= 0x40 && EEPAdr <= 0x5F || EEPAdr == 0x80)
                        {//时间设置                           
                            lstTime.Add(Convert.ToString(EEPAdr, 16) + ";" + strData);
                            isTim = true;
                            EEPFlag = 0xFE;
                        }
                        else if (EEPAdr >= 0xD0 && EEPAdr <= 0xEF || EEPAdr >= 0x60 && EEPAdr <= 0x7F)
                        {
                            lstOLC.Add(Convert.ToString(EEPAdr, 16) + ";" + strData);
                            isOLC = true;
                            EEPFlag = 0xFE;
                        }
                        else
                        {
                            flag = false;
                        }
                        if (flag && EEPFlag != 0xFE)
                        {
                            // A repeated EEPROM address or key throws on Add, and the method
                            // then returns false.
                            dicData.Add(EEPFlag, strData);
                        }
                        // With modefg set, reaching the 0x0B entry (flag 0xFF) ends decoding at
                        // once with true; later frames and the time and OLC blocks are not
                        // processed.
                        if (modefg && EEPFlag == 0xFF)//对用量的Eep 单独解析
                        {
                            return Flag;//对于第一包值不做判断
                        }
                    }
                }
                // Time and OLC fragments are assembled only after all frames are read, because
                // their entries can come from several packets.
                if (isTim)
                {
                    string TimeDa = FanalysisTim(lstTime, isNVchip);
                    dicData.Add(0x4, TimeDa);
                }
                if (isOLC)
                {
                    string OLCSum = FanalysisOLC(lstOLC, isNVchip);
                    dicData.Add(0x5, OLCSum);
                }
                #endregion
            }
            catch
            {
                Flag = false;
            }
            return Flag;
        }
        
    }
}
