/*
 * Drives one serial port as a DMX512 output and as a request/response link to a programmer that
 * uses framed commands, plus static helpers for hex text, checksums and record addresses. Every
 * outgoing buffer goes through Send, which reopens the port, emits a single zero byte at 57600
 * baud and then writes the payload at 250000 baud. Command frames are laid out as 0x3A, command,
 * low byte of the offset, length, data, an 8-bit sum of all bytes between the header and the sum,
 * then CR LF. Replies carry command+1; ReceiveUnderCom gathers them under a timer1 timeout, and
 * ReceiveData checks them and strips them to their payload. The port, the receive buffer and the
 * timeout flag are instance state shared by these calls, so one exchange has to finish before the
 * next starts.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using System.Timers;

using CommonControl;

namespace Communication
{
    /// <summary>
    /// Implements TranInterfaceWrapper; members that have no meaning for this link return fixed
    /// values such as 0xff, null or an empty dictionary.
    /// </summary>
    public class DMXComport : TranInterfaceWrapper
    {
        /// <summary>
        /// Holds the bytes ReceiveUnderCom collects for the current reply. It is cleared at the
        /// start of each receive, so it only ever holds the latest exchange.
        /// </summary>
        private List<byte> receivedDataList = new List<byte>();

        private string ReaderName = "DMX";

        public static string Username = null;
        public static int BaudRate = 57600;

        /// <summary>
        /// Timeout flag for ReceiveUnderCom. It is cleared before each wait and set by OnTimedEvent
        /// from timer1's Elapsed event, which System.Timers.Timer raises on a thread-pool thread.
        /// It is volatile so the polling loop sees the change.
        /// </summary>
        private volatile bool delay_occur;

        /// <summary>
        /// 软件定时器
        /// </summary>
        System.Timers.Timer timer1 = new System.Timers.Timer();
        System.Timers.Timer timer2 = new System.Timers.Timer();
        /// <summary>
        /// The single port used both for DMX frames and for command exchanges. Setcom configures
        /// it, OpenCom opens it on demand, and Send closes and reopens it before every write.
        /// </summary>
        SerialPort com = new SerialPort();
        

        #region 属性
        /// <summary>
        /// 初始化字符串
        /// </summary>
        public string GetSerialName { get; set;}
        /// <summary>
        /// 是否返回数据定标志
        /// </summary>
        public bool Comflag { get; set; }    

        #endregion

        public string ReaderNameInterface
        {
            get
            {
                return ReaderName;
            }
        }

      
        //获取全局变量
        public string GetCOMPortName()
        {
            return GetSerialName;
        }
        /// <summary>
        /// 软件定时器，延时时间到
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTimedEvent(object sender, System.EventArgs e)
        {
            // Runs when timer1 elapses. Disabling the timer makes the timeout fire once per wait
            // instead of repeating at the interval.
            delay_occur = true;
            timer1.Enabled = false;
        }
        private void OnTimedEvent2(object sender, System.EventArgs e)
        {
            delay_occur = true;
            timer2.Enabled = false;
        }

        /// <summary>
        /// Writes one buffer to the line and returns false if any step throws. The port is reopened
        /// at 57600 baud and both buffers are emptied, so stale input from an earlier exchange is
        /// not read as this exchange's reply.
        /// </summary>
        private bool Send(byte[] SendDt)
        {
            bool Flg = false;

            try
            {
                com.Close();
                com.BaudRate=57600;
                com.Open();

                timer2.Enabled = false;
                Thread.Sleep(25);

                com.DiscardOutBuffer();
                com.DiscardInBuffer();

                List<byte> lstTmp = new List<byte>();
                // A single zero byte at 57600 baud holds the line low for about 156 microseconds
                // (nine bit times), far longer than any byte at 250000 baud, which gives the
                // receiver the break that starts a DMX packet.
                lstTmp.Add(0);
                com.Write(lstTmp.ToArray(), 0, lstTmp.ToArray().Length);

                // Write returns once the bytes are queued, so the 1 ms pause lets the zero byte
                // leave before the rate changes; on an open port a new BaudRate takes effect at
                // once.
                Thread.Sleep(1);
                com.BaudRate=250000;
                // The payload, whether a DMX start code with channel values or a command frame for
                // the programmer, goes out at 250000 baud.
                com.Write(SendDt, 0, SendDt.Length);
                Thread.Sleep(1);
                Flg = true;
            }
            catch
            {
                Flg = false;
            }
            return Flg;
        }

        /// <summary>
        /// 设置DMX串口
        /// </summary>
        /// <param name="comname"></param>COM名称
        /// <param name="parity"></param>奇偶校验
        /// <param name="databits"></param>数据位
        /// <param name="stopbits"></param>停止1
        public void Setcom(string comname, int parity, int databits, int stopbits)
        {
            try
            {
                // Parity codes 1 to 5 map to None, Odd, Even, Mark and Space, and any other code
                // leaves the parity unchanged. Stop-bit codes 0, 1 and 2 are applied, and other
                // codes leave the stop bits as they were. The rate is reset to 57600, the rate
                // Send starts each write at.
                com.RtsEnable = true;
                com.PortName = comname;

                switch (parity)
                {
                    case 1:
                        com.Parity = Parity.None;
                        break;
                    case 2:
                        com.Parity = Parity.Odd;
                        break;
                    case 3:
                        com.Parity = Parity.Even;
                        break;
                    case 4:
                        com.Parity = Parity.Mark;
                        break;
                    case 5:
                        com.Parity = Parity.Space;
                        break;
                }

                com.DataBits = databits;

                switch (stopbits)
                {
                    case 1:
                        com.StopBits = StopBits.One;
                        break;
                    default:
                        break;
                    case 0:
                        com.StopBits = StopBits.None;
                        break;
                    case 2:
                        com.StopBits = StopBits.Two;
                        break;
                }

                com.BaudRate = 57600;

            }
            catch (System.Exception )
            {
                // An exception from any setter, such as renaming a port that is open, skips the
                // remaining settings and closes the port.
                com.Close();
            }
        }

        public void Setcom(ref string sErrstr)
        {
            sErrstr = "";
            // Applies the DMX line format of no parity, 8 data bits and two stop bits to the port
            // named by GetSerialName. sErrstr is only cleared here and never set.
            Setcom(GetSerialName, 1, 8, 2);
        }

        /// <summary>
        /// 打开串口
        /// </summary>
        public void Open_port()
        {

            // Closing first means an open port is reopened with its current settings. Exceptions
            // from Open reach the caller, for example FrontConnect.
            if (com.IsOpen)
                com.Close();

            com.Open();

        }

        /// <summary>
        /// 关闭串口
        /// </summary>
        /// <returns></returns>
        public string ClosePort()
        {
            com.Close();
            return "";
        }


        /// <summary>
        /// 判断串口是否被打开
        /// </summary>
        /// <returns></returns>
        public bool PortStateIsOpen()
        {
            return com.IsOpen;
        }
        /// <summary>
        /// 打开串口，将串口波特率设置为57600
        /// </summary>
        /// <returns></returns>
        private bool OpenCom(ref string sErrstr)
        {
            // Opens the port only when it is closed and leaves an open port alone. On failure it
            // sets a message containing DMX, which GetWriteErrStr and GetErrStr map to the
            // programmer no-response text.
            bool Flg = true;

            if (!com.IsOpen)
            {
                try
                {
                    com.BaudRate = 57600;

                    com.Open();
                }
                catch (System.Exception)
                {
                    Flg = false;
                    sErrstr = "DMX 串口无法打开，检查是否被占用";
                }
            }

            return Flg;
        }

        public uint DMX512_SendALLDimCmd(byte dimValue)
        {
            // Builds a full 513-byte DMX packet: start code 0 followed by dimValue for all 512
            // channels. Returns 255 only when the port cannot be opened, and 0 otherwise, whatever
            // Send reports.
            uint Flag = (uint)0;
            string Errstr = "";

            if (!OpenCom(ref Errstr))
            {
                return Flag= 255;
            }

            List<byte> lstSendData = new List<byte>();
            lstSendData.Clear();
            lstSendData.Add(0);

            for (int i = 0; i < 512; i++)
            {
                lstSendData.Add(dimValue);
            }
            Send(lstSendData.ToArray());

            return Flag;
        }

        public uint DMX512_SendDimCmd(Dictionary<int, byte> dicChannel)
        {
            uint Flag = (uint)0;
            string Errstr = "";

            if (!OpenCom(ref Errstr))
            {
                return Flag = 255;
            }

            // Keys are 0-based channel indexes: key n lands at array position n+1, right after the
            // start code, and unlisted channels below the highest key get 0. For {3:200, 1:50},
            // the sorted keys 1 and 3 give 0 (start), 0, 50, 0, 200. The packet ends at the
            // highest key, so an empty dictionary sends only the start code.
            List<byte> lstSendData = new List<byte>();
            lstSendData.Clear();
            lstSendData.Add(0);//空帧

            List<int> lstchannel = new List<int>();//通道序列
            foreach (KeyValuePair<int, byte> item in dicChannel)
            {
                int tmpKey = item.Key;//hash字典内容的的KEY值
                lstchannel.Add(tmpKey);
            }

            // The gap filling only moves forward from k, so a key smaller than the previous one
            // would be appended after it and end up in the wrong slot.
            lstchannel.Sort();//排序，小数在前，大数在后，一定要升序，从低序到高序发送
            int k = 0;
            for (int j = 0; j < lstchannel.Count; j++)
            {
                for (int i = k; i < lstchannel[j]; i++)
                {
                    lstSendData.Add(0);//前n-1个通道添加0，若不足则在后面自动添加0
                }
                //不管前面有没有对应通道值，总是会下发对应通道值
                lstSendData.Add(dicChannel[lstchannel[j]]);//添加对应通道及其数值

                // k is the next array slot to fill, one past the channel just written, so the next
                // key's zero filling starts there.
                k = lstchannel[j] + 1;//数组位记录很重要
            }

            Send(lstSendData.ToArray());

            return Flag;
        }


      

        /// <summary>
        /// Sends one command frame and, when flag is nonzero, waits up to 1000 ms for a reply.
        /// Returns 0 on success or when no reply is awaited. Returns 255 when the port cannot be
        /// opened or the reply is missing or not an acknowledgement, and sets sErrstr to match.
        /// </summary>
        public uint ProgrammTransmit(string codecmd, uint uoffsetAdd, uint uLength, string sData, ref string sErrstr, int flag)
        {
            bool iscontinue = false;
            uint uFlag = 0;

            sErrstr = "";
            string RrnStr = "";

            if (!OpenCom(ref sErrstr))
            {
                return uFlag = 255;
            }

            if (flag != 0)
            {
                iscontinue = true;
            }

            List<byte> sendDatalist = new List<byte>();
            sendDatalist = new List<byte>();
            sendDatalist.Add((byte)0x3A);//添加头
            // codecmd is parsed as hex, so "F7" becomes 0xF7. Text that is not hex makes
            // Convert.ToByte throw, and nothing in this method catches it.
            byte sendCmdbyte = Convert.ToByte(codecmd, 16);
            sendDatalist.Add(sendCmdbyte);
            // Only the low byte of the offset and of the length go into the frame, so an offset of
            // 0x124 is sent as 0x24.
            sendDatalist.Add((byte)uoffsetAdd);
            sendDatalist.Add((byte)uLength);

            // Text that is not valid hex yields an empty array. The frame then carries no data
            // bytes while its length byte still says uLength.
            byte[] sentDataByte = ClassFuncationCom.GetHexStringBytes(sData);

            sendDatalist.AddRange(sentDataByte);

            List<byte> calculatedlist = new List<byte>();
            // Copies every byte after the 0x3A header into the checksum input. For command F7,
            // offset 0x10, length 4 and data 00000000, the sum 0xF7+0x10+0x04 = 0x10B is kept as
            // 0x0B, giving the frame 3A F7 10 04 00 00 00 00 0B 0D 0A.
            for (int i = 0; i < sendDatalist.Count - 1; i++)
                calculatedlist.Add(sendDatalist[i + 1]);
            byte checksumbyte = ClassFuncationCom.GetCS(calculatedlist.ToArray());

            sendDatalist.Add(checksumbyte);

            sendDatalist.Add((byte)0x0D);
            sendDatalist.Add((byte)0x0A);

            
            Send(sendDatalist.ToArray());

            

            if (iscontinue)
            {

                // ReceiveData requires the reply to carry command+1 and the low byte of
                // uoffsetAdd. Every failure it detects comes back as an empty array.
                byte[] ResData = ReceiveData(1000, sendCmdbyte, uoffsetAdd, ref sErrstr, ref RrnStr);

                if (ResData.Length > 0)
                {

                    uFlag = ResData[0];
                    // A first payload byte of 0x55 is the only reply counted as an
                    // acknowledgement; any other value is reported as no response.
                    if (uFlag == 0x55)
                    {
                        sErrstr = "";
                        uFlag = 0;
                    }
                    else
                    {
                        sErrstr = TransCtr.Translate("No Response(DMX Programmer)");
                        uFlag = 255;
                    }
                }
                else
                {
                    sErrstr = "DMX Send data failed";
                    uFlag = 255;
                }
            }


            return uFlag;
        }

        /// <summary>
        /// 读取数据
        /// </summary>
        /// <param name="uoffsetAdd">地址</param>
        /// <param name="length">读取长度</param>
        /// <returns></returns>
        public uint ReadfromTransmit(string codecmd, uint uoffsetAdd, uint length, string sData, out uint BlockSize, out byte[] ReadData, out string sErrstr, int flag)
        {
            // BlockSize is always 4, and ReadData starts empty, so the out values are defined even
            // on the early return when the port cannot be opened.
            sErrstr = "";
            string CmdComStr = "";
            ReadData = new byte[0];
            BlockSize = 4;
            uint uFlag = 0;

            if (!OpenCom(ref sErrstr))
            {
                return 0xff;
            }

            byte sendCmdbyte = Convert.ToByte(codecmd, 16);
            List<byte> sendDatalist = new List<byte>();
            sendDatalist = new List<byte>();
            sendDatalist.Add((byte)0x3A);//添加头
            sendDatalist.Add(sendCmdbyte);
            sendDatalist.Add((byte)uoffsetAdd);
            sendDatalist.Add((byte)length);

            byte[] sentDataByte = ClassFuncationCom.GetHexStringBytes(sData);

            sendDatalist.AddRange(sentDataByte);

            List<byte> calculatedlist = new List<byte>();
            for (int i = 0; i < sendDatalist.Count - 1; i++)
                calculatedlist.Add(sendDatalist[i + 1]);
            byte checksumbyte = ClassFuncationCom.GetCS(calculatedlist.ToArray());

            sendDatalist.Add(checksumbyte);
           
            sendDatalist.Add((byte)0x0D);
            sendDatalist.Add((byte)0x0A);

            Send(sendDatalist.ToArray());

            // Waits up to 1500 ms. On success, ReadData holds exactly as many payload bytes as the
            // reply's length byte announced, and the method returns 0 without looking at their
            // content.
            ReadData = ReceiveData(1500, sendCmdbyte, uoffsetAdd, ref sErrstr, ref CmdComStr);

            if (ReadData.Length <= 0)
            {
                // Overwrites the more specific text that ReceiveData put in sErrstr; the raw frame
                // text stays in CmdComStr.
                sErrstr = TransCtr.Translate("No Response(DMX Programmer)");
                return 0xff;
            }

            return uFlag; //无法得知读取的情况
        }

        /// <summary>
        /// Performs the same exchange as ReadfromTransmit, but takes the command as a byte and
        /// returns the payload as hex text, or an empty string on any failure. sRrnStr receives the
        /// raw frame text from ReceiveData.
        /// </summary>
        public string TransferTest512Com(byte codecmd, uint uoffsetAdd, int uDataLength, string sData, ref string sErrstr, ref string sRrnStr)
        {
            string RrnStr = "";

            sErrstr = "";

            if (!OpenCom(ref sErrstr))
            {
                return "";
            }

            List<byte> sendDatalist = new List<byte>();
            sendDatalist = new List<byte>();
            sendDatalist.Add((byte)0x3A);//添加头
            sendDatalist.Add(codecmd);
            sendDatalist.Add((byte)uoffsetAdd);
            sendDatalist.Add((byte)uDataLength);

            byte[] sentDataByte = ClassFuncationCom.GetHexStringBytes(sData);

            sendDatalist.AddRange(sentDataByte);

            List<byte> calculatedlist = new List<byte>();
            for (int i = 0; i < sendDatalist.Count - 1; i++)
                calculatedlist.Add(sendDatalist[i + 1]);
            byte checksumbyte = ClassFuncationCom.GetCS(calculatedlist.ToArray());

            sendDatalist.Add(checksumbyte);

            sendDatalist.Add((byte)0x0D);
            sendDatalist.Add((byte)0x0A);
            
            Send(sendDatalist.ToArray());


            byte[] RreData = ReceiveData(1500, codecmd, uoffsetAdd, ref sErrstr, ref sRrnStr);


            if (RreData.Length > 0)
            {
                string tmp = "";
                for (int i = 0; i < RreData.Length; i++)
                {
                    // Convert.ToString with base 16 gives lowercase digits without padding, so
                    // 0x0A becomes "a" and is widened below to "0a", while 0xF7 gives "f7".
                    tmp = Convert.ToString(RreData[i], 16);

                    if (tmp.Length < 2)
                    {
                        tmp = "00" + tmp;
                        tmp = tmp.Substring(tmp.Length - 2, 2);
                    }
                    RrnStr += tmp;
                }
            }
            else
            {
                sErrstr = TransCtr.Translate("No Response(DMX Programmer)");
                return "";
            }

            return RrnStr;
        }

        /// <summary>
        /// 接受返回数据
        /// </summary>
        /// <param name="delaytime">延时时间</param>
        /// <param name="codeID">返回的字节的代码</param>
        /// <param name="uOffsetAdr">offsetAdd</param>
        /// <param name="ErrFlag">错误标志</param>
        /// <param name="rtunstr">返回的字符串</param>
        /// <returns></returns>
        private byte[] ReceiveData(int delaytime,byte codeID, uint uOffsetAdr, ref string ErrFlag, ref string rtunstr)
        {
            byte[] reData = new byte[0];
            byte[] receivedDataBytes = new byte[0];

            try
            {
                  rtunstr="";

                    int frameLength = 0;

                    delay_occur = false;
                    timer1.Enabled = false;

                    if (!delay_occur)
                    {
                        receivedDataBytes = ReceiveUnderCom(delaytime, codeID);
                    }

                    // rtunstr always gets the raw bytes in uppercase hex, even when the checks
                    // below reject the frame.
                    rtunstr = "Return the frame:" +ClassFuncationCom.GetHexString(receivedDataBytes).ToUpper();

                    // A frame with no data is seven bytes (header, command, address, length, sum,
                    // CR, LF), so fewer than eight means no usable payload arrived within
                    // delaytime.
                    if (receivedDataBytes.Length < 8)
                    {
                        ErrFlag = "DMX Over time!";
                        return reData;
                     
                    }

                    // A reply carries the request's command plus one. The comparison is done on
                    // integers, so a request with command 0xFF can never be matched.
                    if (Convert.ToInt16(receivedDataBytes[1]) != Convert.ToInt16(codeID) + 1)
                    {
                        ErrFlag = "DMX Response error" + ClassFuncationCom.GetHexString(receivedDataBytes);
                        return reData;
                    }

                    frameLength = Convert.ToInt16(receivedDataBytes[3]);

                    // The sender puts only the low byte of the address in the frame.
                    if (receivedDataBytes[2] != (byte)uOffsetAdr)
                    {
                        ErrFlag = "DMX Address is error! " + ClassFuncationCom.GetHexString(receivedDataBytes);
                        return reData;
                    }

                    // The checksum covers everything between the header and the last three bytes
                    // (sum, CR, LF). For the reply 3A F8 10 01 55 5E 0D 0A, the bytes F8 10 01 55
                    // add up to 0x15E, which is kept as 0x5E and matches.
                    byte[] Checksumpart = new byte[receivedDataBytes.Length - 4];

                    for (int i = 0; i < receivedDataBytes.Length - 4; i++)
                    {
                        Checksumpart[i] = receivedDataBytes[i + 1];
                    }

                    //如果校验和不正确
                    if (ClassFuncationCom.GetCS(Checksumpart) != receivedDataBytes[receivedDataBytes.Length - 3])
                    {
                        ErrFlag = "DMX CS is error! " + ClassFuncationCom.GetHexString(receivedDataBytes);
                        return reData;
                    }

                    // The payload is frameLength bytes starting at index 4. A length byte larger
                    // than what actually arrived makes this loop throw, which ends in the catch
                    // branch.
                    byte[] Formatdata = new byte[frameLength];
                    for (int i = 0; i < frameLength; i++)
                    {
                        Formatdata[i] = receivedDataBytes[i + 4];
                    }

                    return Formatdata;
            }
            catch
            {
                // Like every other error text in this method, this one contains DMX, the marker
                // GetWriteErrStr and GetErrStr look for.
                ErrFlag = "DMX Exception " + ClassFuncationCom.GetHexString(receivedDataBytes);
                return reData;
            }

        }

        /// <summary>
        /// 响应序列
        /// </summary>
        /// <param name="delaytime"></param>延时时间
        /// <param name="sendcode"></param>发送命令码
        /// <returns></returns>
        byte[] ReceiveUnderCom(int delaytime, byte sendcode)
        {
            bool ISNormal = false;

            // Polls the port until the bytes gathered so far begin with 0x3A, carry sendcode+1 as
            // their second byte and end in 0D 0A, or until timer1 elapses after delaytime
            // milliseconds. Whatever was collected is returned in either case, so ReceiveData has
            // to check it again.
            receivedDataList.Clear();

            delay_occur = false;

            try
            {
                timer1.Interval = delaytime;
                
                delay_occur = false;

                timer1.Enabled = true;
                
                // The handler is removed before it is added, so only one is ever attached.
                timer1.Elapsed -= new System.Timers.ElapsedEventHandler(OnTimedEvent);
                timer1.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEvent);
                
                // The 30 ms pause lets the first reply bytes arrive before polling starts. It
                // counts toward the timeout because the timer is already running.
                System.Threading.Thread.Sleep(30);

                while (!delay_occur && !ISNormal)
                {
                    byte[] tmpByte;
                    // The loop does not block: when no bytes are waiting, it goes straight back to
                    // the flag check and keeps spinning until data or the timeout arrives.
                    int len = com.BytesToRead;

                    tmpByte = new byte[len];

                    //从串口输入缓冲区中读取数据
                    if (len > 0)
                    {
                        com.Read(tmpByte, 0, len);

                        receivedDataList.AddRange(tmpByte);
                        if (receivedDataList.Count < 2)
                        {
                            ISNormal= false;

                            continue;
                        }

                        // Completion is judged only from the first two and the last two bytes
                        // gathered, and the frame's length byte is not consulted. A buffer that
                        // does not start with 0x3A keeps growing until the timeout.
                        if (receivedDataList[0] == 0x3a)
                        {
                            if (receivedDataList[1] == (sendcode + 1))
                            {
                                if (receivedDataList[receivedDataList.Count - 2] == 0x0D && 
                                    receivedDataList[receivedDataList.Count - 1] == 0x0A)
                                {
                                    ISNormal = true;
                                }
                                else
                                {
                                    ISNormal = false;
                                    continue;
                                }
                            }
                            else
                            {
                                ISNormal = false;
                                continue;
                            }
                        }
                        else
                        {
                            ISNormal = false;
                            continue;
                        }
                    }
                    else
                    {
                        ISNormal = false;
                        continue;
                    }
                    // Reached only right after a complete frame was seen, because every other path
                    // continues, so this simply leaves the loop.
                    if (delay_occur)
                    {
                        ISNormal = true;
                        break;
                    }
                }

            }
            catch (System.Exception ex)
            {
                // An exception, for example from reading a closed port, ends the wait early and is
                // only written to the console. The bytes read so far are still returned.
                System.Console.WriteLine(ex.ToString());
            }

            // Stops the timer so that an Elapsed event from this wait cannot set delay_occur
            // during a later one.
            timer1.Enabled = false;

            return receivedDataList.ToArray();
        }


        /// <summary>
        /// Returns a new empty dictionary on every read.
        /// </summary>
        public Dictionary<string, string> DicScanReader
        {
            get
            {
                return new Dictionary<string, string>();
            }
        }
        public string UiSelectReader
        {
            get;
            set;
        }

        /// <summary>
        /// This frame-ending call and the similar ones below do nothing on this link.
        /// </summary>
        public void EndFrame()
        {
        }

        public void EndCommandFrame()
        {
        }

        public void EndOffLineFrame()
        {
        }

        public void ErrorEndFrame()
        {
        }

        public void ErrorSeriesEndFrame()
        {
        }

        public void LineEndFrame()
        {
        }

        /// <summary>
        /// Always returns null with an empty error text.
        /// </summary>
        public string[] GetFIDIDeviceList(ref string Errstr)
        {
            Errstr = "";

            return null;
        }

        public void OpenSerialNumber(ref string ERR)
        {
        }


        public string DaliCommandDownLoad(string daliData, bool Dalitwice, bool daliExpectedResponse, ref byte responseStatus)
        {
            return null;
        }

        /// <summary>
        /// Returns 0xff, the failure code used throughout this class.
        /// </summary>
        public uint FEIG_Scan()
        {
            return 0xff;
        }

        public uint FrontConnect()
        {
            // Opens the port, letting exceptions from Open propagate, and then returns 0xff even
            // when opening succeeded.
            Open_port();
            
            return 0xff;
        }

        public int FrontDisConnect()
        {
            // Closes the port and always reports 0.
            ClosePort();
            return 0;
        }

        public void LineOtherEndFrame()
        {
        }

        public void ResetFrame()
        {
        }

        public void SetFEIGReaderSpecificCfg()
        {
        }

        /// <summary>
        /// A DMX link has no NFC chip to select.
        /// </summary>
        public void SetNFCChip(int flag)
        {
        }

        /// <summary>
        /// Password calls do nothing on this link and return 0xff.
        /// </summary>
        public uint PresentPassword(byte PasswordNumber, string Password)
        {
            return 0xff;
        }


        public uint WritePassword(byte PasswordNumber, string Password)
        {
            return 0xff ;
        }

        /// <summary>
        /// Reports an empty UID, a memory size of zero and an IC reference of zero, together with
        /// 0xff.
        /// </summary>
        public uint GetSystemInformation(out string ReaderUID, out int Memsize, out int NfcIcRef)
        {
            string UID = "";
            int sizememory = 0;
            int Iref = 0;
            ReaderUID = UID;
            Memsize = sizememory;
            NfcIcRef = Iref;
            return 0xff;

        }

    }


    /// <summary>
    /// 定义为一个NFC帧，内容为一个byte类
    /// 内含校验和计算方法，以保证发出和接收的帧正确。
    /// </summary>
    public class cysarexCmd_Packet
    {
        /// <summary>
        /// The fields follow the wire order of the command frames built in DMXComport: header,
        /// type, address, length, data, checksum (stored in ESC), CR and LF.
        /// </summary>
        public byte Head;
        public byte Type;
        public byte Address;
        public byte Length;
        public List<byte> Data = new List<byte>();
        public byte ESC;
        public byte Tail1;
        public byte Tail2;

        public bool ChecksumPassFg;

        /// <summary>
        /// Presets the header and trailer for building an outgoing frame. Type, Address, Length and
        /// ESC stay 0 until they are set.
        /// </summary>
        public cysarexCmd_Packet()
        {
            Head = 0x3A;//[:]
            Tail1 = 0x0D;// [cr]
            Tail2 = 0x0A;// [lf]   
        }

        public cysarexCmd_Packet(byte[] receDataArr)
        {
            try
            {
                // Reads the fields in wire order and sets ChecksumPassFg only when the stored sum
                // matches GetCheckSum and the header and trailer bytes are correct. A buffer too
                // short for its own length byte throws, which leaves the flag false; bytes after
                // Tail2 are ignored.
                byte i = 0;
                Head = receDataArr[i++];
                Type = receDataArr[i++];
                Address = receDataArr[i++];
                Length = receDataArr[i++];
                for (byte j = 0; j < Length; j++)
                {
                    Data.Add(receDataArr[i++]);
                }
                ESC = receDataArr[i++];
                Tail1 = receDataArr[i++];
                Tail2 = receDataArr[i];
                byte checkSum = GetCheckSum();
                if (ESC == checkSum && Head == 0x3A && Tail1 == 0x0D && Tail2 == 0x0A)
                    ChecksumPassFg = true;
                else
                    ChecksumPassFg = false;
            }
            catch
            {
                ChecksumPassFg = false;
            }

        }

        public byte GetCheckSum()
        {
            // Sums Type, Address, Length and every data byte and keeps the low eight bits, the
            // same value GetCS gives over the wire bytes between header and checksum. For type F8,
            // address 10, length 01 and data 55, the result is 0x5E.
            int data = 0;
            data += Type;
            data += Address;
            data += Length;
            for (byte i = 0; i < Data.Count; i++)
            {
                data += Data[i];
            }
            data %= 256;
            return (byte)data;
        }
    }	 


   
    public static class ClassFuncationCom
    {
        #region NFC处理方法
        public static string GetCSNFC(uint Adr, uint length, string Data)
        {
            // Sums the address (4 hex digits), the length (2 hex digits) and the data text byte by
            // byte and returns two uppercase hex digits. For Adr 0x10, length 4 and data 01020304,
            // the bytes 00 10 04 01 02 03 04 add up to 0x1E. A trailing odd digit is ignored.
            byte srr = 0x00;

            string addstr = Adr.ToString("X4");
            string lengthstr = length.ToString("X2");

            string tmpstr = addstr + lengthstr + Data;


            int n = tmpstr.Length / 2;

            for (int i = 0; i < n; i++)
            {
                byte data = (byte)Convert.ToInt16(tmpstr.Substring(i * 2, 2), 16);

                srr += data;
            }

            return srr.ToString("X2");
        }

        public static bool BackDataCheck(string RespNfcData, ref uint EepAdr, ref string data)
        {
            // Expects hex text made of 4 digits of address, 2 of length, length*2 of data and a
            // final 2-digit sum over all the preceding bytes. For "000202AABB69", address 2,
            // length 2 and data AABB add to 0x169, kept as 0x69, so the result is true and EepAdr
            // becomes 8. A zero address or length gives false. EepAdr and data are set before the
            // sum is compared.
            bool rtFlag = false;

            try
            {
                byte SrrCheckSum = 0x00;
                uint BkAdr = Convert.ToUInt16(RespNfcData.Substring(0, 4), 16);
                int length = Convert.ToInt16(RespNfcData.Substring(4, 2), 16);
                int tmpFlag = Convert.ToInt16(RespNfcData.Substring(RespNfcData.Length - 2, 2), 16);

                if (BkAdr * (uint)length == 0)
                {
                    rtFlag = false;
                }
                else
                {
                    EepAdr = BkAdr * 4;
                    data = RespNfcData.Substring(6, length * 2);

                    string temstr = RespNfcData.Substring(0, 6) + data;

                    for (int i = 0; i < temstr.Length / 2; i++)
                    {
                        byte datab = (byte)Convert.ToInt16(temstr.Substring(i * 2, 2), 16);

                        SrrCheckSum += datab;
                    }

                    if (SrrCheckSum != tmpFlag)
                    {
                        rtFlag = false;
                    }
                    else
                    {
                        rtFlag = true;
                    }
                }
            }
            catch
            {
                // Malformed text, such as a string too short for its length field or containing
                // non-hex digits, ends up here and gives false.
                rtFlag = false;
            }

            return rtFlag;
        }

        //输入-bytes类型
        public static byte GetCS(byte[] bytes)
        {
            // Byte addition wraps, so the result is the sum modulo 256, and an empty array gives
            // 0. Every frame checksum sent and checked in DMXComport uses this method.
            byte SrrCheckSum = 0x00;

            int nLength = bytes.Length;

            for (int i = 0; i < nLength; i++)
            {
                SrrCheckSum += bytes[i];
            }

            return SrrCheckSum;
        }
        //输入-字符串类型
        public static string GetstrCS(string tmp)
        {
            // Computes the same sum as GetCS over hex text read two digits at a time and returns
            // it as two uppercase hex digits. An odd final digit is ignored, and a non-hex pair
            // throws.
            byte SrrCheckSum = 0x00;

            int nLength = tmp.Length / 2;

            for (int i = 0; i < nLength; i++)
            {
                byte data = (byte)Convert.ToInt16(tmp.Substring(i * 2, 2), 16);

                SrrCheckSum += data;
            }
            return SrrCheckSum.ToString("X2");

        }

        /// <summary>
        /// 根据uint类型的数据转换为指定长度的bytes类型
        /// 例如 0x2068，长度0x04,则转换为[0x68,0x20,0x00,0x00]
        /// </summary>
        /// <param name="dataInteger"></param>
        /// <param name="byteLength"></param>
        /// <returns></returns>
        public static byte[] GetIntegerBytes(uint dataInteger, int byteLength)
        {
            try
            {
                // Emits the value least significant byte first and pads it with zeros up to
                // byteLength. A value that needs more bytes than byteLength gives null, for
                // example 0x123456 with length 2. Zero gives byteLength zero bytes.
                List<byte> bytesTemp = new List<byte>();
                while (dataInteger > 0)
                {
                    bytesTemp.Add(Convert.ToByte(dataInteger % 256));
                    dataInteger >>= 8;
                }
                if (bytesTemp.Count > byteLength)
                    return null;
                int j = bytesTemp.Count;
                for (int i = 0; i < (byteLength - j); i++)
                {
                    bytesTemp.Add(0x00);
                }
                return bytesTemp.ToArray();
            }
            catch
            {
                return new byte[0];
            }
        }

        public static string GetHexString(byte[] sendBytes)
        {
            return GetHexString(new List<byte>(sendBytes));
        }

        //将byte[]数组转换为字符串
        public static string GetHexString(List<byte> sendByteList)
        {
            // Each byte becomes two uppercase digits from its high and low nibble, with 65 being
            // 'A'. For 0x3A, x=3 and y=10, hence "3A". No separators are added.
            return string.Join("", sendByteList.ConvertAll<string>(
                                  delegate(byte value)
                                    {
                                        int x;
                                        int y;
                                        string strA;
                                        string strB;
                                        x=value >> 4;
                                        y=value % 16;
                                        strA =(x >= 10) ?  Convert.ToString(Convert.ToChar(x - 10 + 65)) : x.ToString();
                                        strB = (y >= 10) ? Convert.ToString(Convert.ToChar(y - 10 + 65)) : y.ToString();
                                        return strA + strB;
                                     }
                                  ).ToArray());           
        }

        //将字符转换为字符串数组
        public static byte[] GetHexStringBytes(string hexString)
        {
            byte[] result;
            try
            {
                // Spaces anywhere and surrounding whitespace are removed and letters are
                // uppercased before parsing, so "3a f7" gives 0x3A, 0xF7.
                hexString = hexString.Trim().Replace(" ", "").ToUpper();
                char[] chars = hexString.ToCharArray();
                bool flagbai = true;
                byte value = 0;
                List<byte> returnByteList = new List<byte>();

                foreach (char c in chars)
                {
                    int digit = 0;
                    if (c >= 'A' && c <= 'F')
                        digit = c - 65 + 10;
                    else if (c >= '0' && c <= '9')
                        digit = c - 48;
                    else
                        throw new Exception("invaild input :" + hexString);
                    // flagbai marks the high digit of a pair. An odd final digit stays pending and
                    // is dropped.
                    if (flagbai)
                    {
                        value = (byte)(16 * digit);
                        flagbai = false;
                    }
                    else
                    {
                        value += (byte)digit;
                        returnByteList.Add(value);
                        flagbai = true;
                    }
                }
                result = returnByteList.ToArray();
            }
            catch (Exception )
            {
                // Any character outside 0-9 and A-F, or a null string, turns the whole result into
                // an empty array rather than a partial one.
                result = new byte[0];
            }
            return result;
        }

        //输入-ASCII类型
        public static string GetStringHexBytes(byte[] TmpByte)
        {
            // Lowercase counterpart of GetHexString: each byte becomes two lowercase hex digits,
            // so 0x0A gives "0a".
            string returnDT = string.Empty;
            for (int h = 0; h < TmpByte.Length; h++)
            {
                string tmp = Convert.ToString(TmpByte[h], 16);

                if (tmp.Length < 2)
                {
                    tmp = "00" + tmp;
                    tmp = tmp.Substring(tmp.Length - 2, 2);
                }
                returnDT += tmp;
            }

            return returnDT;
        }

        #endregion


        #region  NFC Transparent




        public static bool ClearBank(TranInterfaceWrapper InterWapper, string Tmpcode, string Prentsendstr, bool IsCombin, uint Adrtmp, ref uint blockadr, ref uint count, ref uint AdrClear, ref List<string> lastRecordlst, ref string ErrStr)
        {
            // Writes one record (Prentsendstr) with command F7 through the wrapper's
            // ProgrammTransmit and waits for an acknowledgement. With IsCombin, the block comes
            // from QueryLocation, which reuses the slot of a record with the same first six
            // characters; otherwise blocks are handed out in order from Adrtmp+4 and count
            // advances. On the first failed write it returns false, with ErrStr rewritten by
            // GetWriteErrStr.
            bool isTrue = true;
            uint Errnum = 0;
            if (IsCombin)
            {
                blockadr = QueryLocation(Prentsendstr, ref lastRecordlst, Adrtmp + 0x04);
            }
            else
            {
                // For example, Adrtmp 0x20 with count 0 gives block 0x24; the next call gives
                // 0x28, because count has become 1.
                blockadr = Adrtmp + 0x04 + count * 0x04;
                count++;
            }
            //记录应写入的值，每次满4次清空一次
            if (blockadr >= AdrClear)
            {
                // When the chosen block is at or past AdrClear, the block three slots ahead
                // (blockadr+12) is zeroed first, and AdrClear then moves to this block. In
                // sequential mode every later call therefore clears again, while a lower slot
                // reused under IsCombin skips the clearing.
                Errnum = InterWapper.ProgrammTransmit("F7", blockadr + 12, 4, "00000000", ref ErrStr, 1);
                if (Errnum != 0)
                {
                    ErrStr = GetWriteErrStr(Tmpcode, ErrStr, "", "");
                    return false;
                }
                AdrClear = blockadr;
            }

            Errnum = InterWapper.ProgrammTransmit("F7", blockadr, 4, Prentsendstr, ref ErrStr, 1);
            if (Errnum != 0)
            {
                ErrStr = GetWriteErrStr(Tmpcode, ErrStr, "", "");
                return false;
            }
            return isTrue;
        }

        public static string GetWriteErrStr(string Tmpcode, string Errstrtmp, string NoResponseStr, string ResponseErr)
        {
            // Turns a transmit error text into a code-prefixed message, testing in order. Text
            // containing NFC, then text containing DMX, gives Tmpcode + "001;" plus the translated
            // no-response text. "No response!" appends NoResponseStr, and anything else, including
            // an empty text, appends ResponseErr. The DMX error texts from ReceiveData and OpenCom
            // take the second branch.
            string ErrTmp = "";

            if (Errstrtmp.Contains("NFC"))
            {
                ErrTmp = Tmpcode + "001;" + TransCtr.Translate("No Response(NFC Reader)");
            }
            else if (Errstrtmp.Contains("DMX"))
            {
                ErrTmp = Tmpcode + "001;" + TransCtr.Translate("No Response(DMX Programmer)");
            }
            else if (Errstrtmp.Contains("No response!"))
            {
                ErrTmp = Tmpcode + NoResponseStr;
            }
            else
            {
                ErrTmp = Tmpcode + ResponseErr;
            }

            return ErrTmp;
        }

        public static string GetErrStr(string Tmpcode, string Errstrtmp, string NoResponseStr, string ResponseErr, int Datalength)
        {
            // Follows the same order as GetWriteErrStr, except that the third branch matches the
            // translated "Response error" text or a zero Datalength and then appends
            // NoResponseStr. A text such as ReceiveData's "DMX Response error" is caught earlier
            // by the DMX branch.
            string ErrTmp = "";


            if (Errstrtmp.Contains("NFC"))
            {
                ErrTmp = Tmpcode + "001;" + TransCtr.Translate("No Response(NFC Reader)");
            }
            else if (Errstrtmp.Contains("DMX"))
            {
                ErrTmp = Tmpcode + "001;" + TransCtr.Translate("No Response(DMX Programmer)");
            }
            else if (Errstrtmp.Contains(TransCtr.Translate("Response error")) || Datalength == 0)
            {
                ErrTmp = Tmpcode + NoResponseStr;
            }
            else
            {
                ErrTmp = Tmpcode + ResponseErr;
            }

            return ErrTmp;
        }

        public static uint IsWriteTime(string flag, string Data, out uint WriteCount)
        {
            // Reads a write counter from hex text. For FTDI, the text must be all zeros or begin
            // with 3A, and the counter is every digit from index 14 on. Otherwise the text must be
            // 16 digits long and the last four digits are used, with FFFF read as 0. WriteCount is
            // 0 whenever 0xff is returned.
            uint Err = 0;

            uint WriteTime = 0;

            if (flag == "FTDI")
            {
                if (Data == "0000000000000000" || Data.Substring(0, 2).ToUpper() == "3A")
                {
                    WriteTime = Convert.ToUInt16(Data.Substring(14), 16);
                }
                else
                {
                    Err = 0xff;
                }
            }
            else
            {
                if (Data.Length != 16)
                {
                    Err = 0xff;
                }
                else
                {
                    if (Data.Substring(12).ToUpper() == "FFFF")
                    {
                        WriteTime = 0;
                    }
                    else
                    {
                        WriteTime = Convert.ToUInt16(Data.Substring(12), 16);
                    }
                }
            }

            WriteCount = WriteTime;
            return Err;
        }


        
        #endregion

        #region 日期转换
        /// <summary>
        /// 将日期转化为相应字节数据
        /// </summary>
        public static string DateTimeNoW()
        {
            // Packs the current local date into 16 bits shown as four uppercase hex digits: seven
            // bits of the two-digit year, four bits of month and five bits of day. The first byte
            // holds the year and the month's top bit; the second holds the remaining three month
            // bits and the day.
            string tmpStr =  "";
            string Year = "";
            Year = DateTime.Now.Year.ToString().PadLeft(4, '0').Substring(2);

            string YearShow = Convert.ToString(Convert.ToInt16(Year), 2).PadLeft(7, '0');

            int M = DateTime.Now.Month;
            string MonthShow = Convert.ToString(M, 2).PadLeft(4, '0');
            string YearMonthShow = Convert.ToInt16(YearShow + MonthShow.Substring(0, 1), 2).ToString("X2");

            int D = DateTime.Now.Day;
            string DayShow = Convert.ToString(D,2).PadLeft(5,'0');

            string HourMinShow = Convert.ToInt16(MonthShow.Substring(1) + DayShow, 2).ToString("X2");

            tmpStr = YearMonthShow + HourMinShow;

            return tmpStr.ToUpper();

        }

        #endregion

        #region 自动指定地址处理

        /// <summary>
        /// 查较是否相同,若不相同添加到list队列中
        /// </summary>
        /// <param name="PresentStr"></param>应下发的值
        /// <param name="Lastlst"></param>存在EEP区先前相同地址的值队列
        /// <param name="StartAdr"></param>EEP区起始地址
        /// <returns></returns>返回新的地址
        public static uint QueryLocation(string PresentStr, ref List<string> Lastlst, uint StartAdr)
        {
            // Looks for an entry whose first six characters match PresentStr's, ignoring case. A
            // match at index i returns StartAdr + i*4 and leaves the list unchanged. With no
            // match, PresentStr is appended and the old count gives its slot, so a list of two
            // non-matching entries yields StartAdr + 8. A string shorter than six characters makes
            // Substring throw.
            uint AdrTmp = StartAdr;

            bool isNew = false;

            string PresTmp = PresentStr.Substring(0, 6);

            for (int i = 0; i < Lastlst.Count; i++)
            {
                isNew = false;

                string preTmp = Lastlst[i].Substring(0, 6).ToUpper();
                if (preTmp == PresTmp.ToUpper())// 重合
                {
                    isNew = true;
                    AdrTmp = StartAdr + (uint)i * 4;

                    break;
                }

            }

            if (!isNew)
            {
                AdrTmp = StartAdr + new uint()+ Convert.ToUInt32(Lastlst.Count) * 4;

                Lastlst.Add(PresentStr);
            }

            return AdrTmp;

        }


        /// <summary>
        /// 将previous列表中unity符合的加入到新列表，后面追加上presCollection列表
        /// </summary>
        /// <param name="Presentlst">当前已经下发的队列</param>
        /// <param name="Lastlst">曾经下发的队列</param>
        /// <returns></returns>曾经下发的队列中，未被队列1使用到的值与队列1合并
        public static List<string> Combinlat(List<string> Presentlst, List<string> Lastlst)
        {
            // Returns Presentlst in its own order, followed by the Lastlst entries whose first six
            // characters match none in Presentlst, ignoring case. For present entries starting
            // with 001004 and 002004 and last entries starting with 002004 and 003004, the result
            // is both present entries followed by the 003004 entry. Neither input list is changed.
            List<string> Tmplst = new List<string>();
            List<string> ReturnModlst = new List<string>();

            int lstPresCount = Presentlst.Count;
            int lstLastCount = Lastlst.Count;

            bool IsNew = false;

            for (int i = 0; i < lstLastCount; i++)
            {
                IsNew = false;

                string LastAdr = Lastlst[i].Substring(0, 6);
                for (int j = 0; j < lstPresCount; j++)
                {
                    string PresAdr = Presentlst[j].Substring(0, 6);
                    if (PresAdr.ToUpper() == LastAdr.ToUpper())
                    {
                        IsNew = true;

                        break;
                    }
                }

                if (!IsNew)
                {
                    Tmplst.Add(Lastlst[i]);
                }

            }

            ReturnModlst.AddRange(Presentlst);
            ReturnModlst.AddRange(Tmplst);

            return ReturnModlst;

        }

        #endregion
    }
}
