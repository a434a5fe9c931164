/*
 * Drives a serial device that exchanges framed binary messages, and adds helpers for checksums,
 * hex text, a database log and date formats. Setcom configures the port. WritetoDriver and
 * ReadfromDriver assemble a request frame, write it through Send, then call ReceiveData.
 * ReceiveData uses Receive to poll the port until a reply frame is complete or timer1 elapses,
 * then checks the reply and extracts its data bytes. The request code and frame length are kept in
 * fields, SendCode and Sendlen, because Receive uses them to recognise a complete reply. The
 * fixed-frame methods open the port if needed, write a constant byte sequence and, in most cases,
 * close the port again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.Timers;
using System.Threading;

namespace Communication
{
    public class Comport
    {
        /// <summary>
        /// Timeout timer for Receive. Its Elapsed handler sets delay_occur, which ends the polling
        /// loop.
        /// </summary>
        System.Timers.Timer timer1 = new System.Timers.Timer();
        System.Timers.Timer timer2 = new System.Timers.Timer();
        /// <summary>
        /// One port shared by every method. Calls from different threads would interleave frames
        /// and share receivedDataList, so one instance should run one exchange at a time.
        /// </summary>
        SerialPort com = new SerialPort();
        /// <summary>
        /// Raised once after every receive attempt, including timeouts and bad frames, so
        /// subscribers count attempts rather than good replies.
        /// </summary>
        public event ChangedEventHandler FrameCountAdd;
        List<byte> receivedDataList = new List<byte>();
        /// <summary>
        /// Written by the timer thread and read by Receive's loop on the calling thread; volatile
        /// makes the loop see the change.
        /// </summary>
        volatile bool delay_occur = false; //延时超时标志
        /// <summary>
        /// Code byte of the last request. Receive accepts a reply whose second byte is this value
        /// or this value plus one.
        /// </summary>
        byte SendCode = 0x00;
        /// <summary>
        /// Byte count of the last request frame. Receive uses it to decide whether enough bytes
        /// have arrived.
        /// </summary>
        int Sendlen = 0;
        /// <summary>
        /// Maps an "Er1" to "Er7" code, ignoring surrounding spaces, to a message; any other text
        /// gives "Communication failed!". A null argument throws at Trim.
        /// </summary>
        public string MessageEr(string ErrFlag)
        {
            string functionReturnValue = null;
            if ((ErrFlag.Trim() == "Er1"))
            {
                functionReturnValue = "Failed!";
            }
            else if ((ErrFlag.Trim() == "Er2"))
            {
                functionReturnValue = "No response!";
            }
            else if ((ErrFlag.Trim() == "Er3"))
            {
                functionReturnValue = "Password error!";
            }
            else if ((ErrFlag.Trim() == "Er4"))
            {
                functionReturnValue = "ID code error!";
            }
            else if ((ErrFlag.Trim() == "Er5"))
            {
                functionReturnValue = "Checkout error!";
            }
            else if ((ErrFlag.Trim() == "Er6"))
            {
                functionReturnValue = "Over time!";
            }
            else if ((ErrFlag.Trim() == "Er7"))
            {
                functionReturnValue = "not enough right,failed!";
            }
            else
            {
                functionReturnValue = "Communication failed!";
            }
            return functionReturnValue;
        }
         /// <summary>
         /// Static, so all instances share it. Every exchange assigns it to the port just before
         /// writing, so a change takes effect on the next frame.
         /// </summary>
         public static int BaudRate = 9600;

        /// <summary>
        /// Only sets properties and does not open the port. Parity and stop bits are chosen by
        /// number. A value outside the listed cases leaves that setting as it was; for example,
        /// stopbits 3 keeps the previous StopBits.
        /// </summary>
        public void Setcom(string comname, int parity, int databits, int stopbits)
        {
            try
            {
                com.RtsEnable = true;
                com.PortName = comname;
                // 1 None, 2 Odd, 3 Even, 4 Mark, 5 Space.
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
                    case 2:
                        com.StopBits = StopBits.Two;
                        break;
                }
            }
            catch (Exception ex)
            {
                // Reached when a setting is rejected, for example a port name change while the
                // port is open; the error itself is discarded.
                com.Close();
            }
        }
        /// <summary>
        /// Runs on a timer thread. It disables the timer so it fires once per Receive call.
        /// </summary>
        private void OnTimedEvent(object sender, EventArgs e)//定时器触发函数
        {
            delay_occur = true;
            timer1.Enabled = false;
        }
        private void OnTimedEvent2(object sender, EventArgs e)//定时器触发函数
        {
            delay_occur = true;
            timer2.Enabled = false;
        }
        /// <summary>
        /// Static user name read by WriteLog; null until assigned elsewhere.
        /// </summary>
        public static string Username=null;

        /// <summary>
        /// Opens the port if it is closed and ignores a failure to open; Send then returns false,
        /// and that result is not checked. The 50 ms sleep gives the bytes time to leave the port
        /// before Close.
        /// </summary>
        public void EndFarme()
        {
            if (com.IsOpen == false)
            {
                try { com.Open(); }
                catch (Exception)
                {
                }
            }
            List<byte> byteList = new List<byte>();
            // Set on each call because the static BaudRate may have changed since the last frame.
            com.BaudRate = BaudRate;
            byteList.Add(0x3A);
            byteList.Add(0x21);
            byteList.Add(0x00);
            byteList.Add(0x01);
            byteList.Add(0x02);
            byteList.Add(0x24);
            byteList.Add(0x0D);
            byteList.Add(0x0A);
            Send(byteList.ToArray());
            // Close follows the sleep; removing the sleep would risk closing before the write has
            // drained.
            Thread.Sleep(50);
            if (com.IsOpen)
                com.Close();
        }
        /// <summary>
        /// Same open, send, sleep and close sequence as EndFarme, with a different constant frame.
        /// </summary>
        public void EndCommandFarme()
        {
            if (com.IsOpen == false)
            {
                try { com.Open(); }
                catch (Exception)
                {
                }
            }
            List<byte> byteList = new List<byte>();
            com.BaudRate = BaudRate;
            byteList.Add(0x3A);
            byteList.Add(0xF0);
            byteList.Add(0x00);
            byteList.Add(0x01);
            byteList.Add(0x02);
            byteList.Add(0xF3);
            byteList.Add(0x0D);
            byteList.Add(0x0A);
            Send(byteList.ToArray());
            Thread.Sleep(50);
            if (com.IsOpen)
                com.Close();
        }

        /// <summary>
        /// Same sequence as EndFarme with another constant frame.
        /// </summary>
        public void EndOffLineFarme()
        {
            if (com.IsOpen == false)
            {
                try { com.Open(); }
                catch (Exception)
                {
                }
            }
            List<byte> byteList = new List<byte>();
            com.BaudRate = BaudRate;
            byteList.Add(0x3A);
            byteList.Add(0xF0);
            byteList.Add(0x00);
            byteList.Add(0x01);
            byteList.Add(0x00);
            byteList.Add(0xF1);
            byteList.Add(0x0D);
            byteList.Add(0x0A);
            Send(byteList.ToArray());
            Thread.Sleep(50);
            if (com.IsOpen)
                com.Close();
        }
        /// <summary>
        /// Same sequence as EndFarme; this constant frame is one byte longer than the others.
        /// </summary>
        public void ResetFrame()
        {
            if (com.IsOpen == false)
            {
                try { com.Open(); }
                catch (Exception)
                {
                }
            }
            List<byte> byteList = new List<byte>();
            com.BaudRate = BaudRate;
            byteList.Add(0x3A);
            byteList.Add(0x37);
            byteList.Add(0x00);
            byteList.Add(0x02);
            byteList.Add(0xff);
            byteList.Add(0xcd);
            byteList.Add(0x05);
            byteList.Add(0x0D);
            byteList.Add(0x0A);
            Send(byteList.ToArray());
            Thread.Sleep(50);
            if (com.IsOpen)
                com.Close();
        }

        /// <summary>
        /// Same sequence as EndFarme with another constant frame.
        /// </summary>
        public void ErrorEndFrame()
        {
            if (com.IsOpen == false)
            {
                try { com.Open(); }
                catch (Exception)
                {
                }
            }
            List<byte> byteList = new List<byte>();
            com.BaudRate = BaudRate;
            byteList.Add(0x3A);
            byteList.Add(0xF0);
            byteList.Add(0x00);
            byteList.Add(0x01);
            byteList.Add(0x03);
            byteList.Add(0xF4);
            byteList.Add(0x0D);
            byteList.Add(0x0A);
            Send(byteList.ToArray());
            Thread.Sleep(50);
            if (com.IsOpen)
                com.Close();
        }

        /// <summary>
        /// Same sequence as EndFarme with another constant frame.
        /// </summary>
        public void ErrorSeriesEndFrame()
        {
            if (com.IsOpen == false)
            {
                try { com.Open(); }
                catch (Exception)
                {
                }
            }
            List<byte> byteList = new List<byte>();
            com.BaudRate = BaudRate;
            byteList.Add(0x3A);
            byteList.Add(0xF0);
            byteList.Add(0x00);
            byteList.Add(0x01);
            byteList.Add(0x04);
            byteList.Add(0xF5);
            byteList.Add(0x0D);
            byteList.Add(0x0A);
            Send(byteList.ToArray());
            Thread.Sleep(50);
            if (com.IsOpen)
                com.Close();
        }
        /// <summary>
        /// Same sequence as the methods above, except that it calls Close without first checking
        /// IsOpen.
        /// </summary>
        public void LineEndFrame()
        {
            if (com.IsOpen == false)
            {
                try { com.Open(); }
                catch (Exception)
                {
                }
            }
            List<byte> byteList = new List<byte>();
            com.BaudRate = BaudRate;
            byteList.Add(0x3A);
            byteList.Add(0xF0);
            byteList.Add(0x00);
            byteList.Add(0x01);
            byteList.Add(0x01);
            byteList.Add(0xF2);
            byteList.Add(0x0D);
            byteList.Add(0x0A);
            Send(byteList.ToArray());
            Thread.Sleep(50);
            com.Close();
        }
        /// <summary>
        /// Unlike the other fixed-frame methods, it neither sleeps nor closes the port after
        /// sending, so the port stays open for the next exchange.
        /// </summary>
        public void LineOtherEndFrame()
        {
            if (com.IsOpen == false)
            {
                try { com.Open(); }
                catch (Exception)
                {
                }
            }
            List<byte> byteList = new List<byte>();
            com.BaudRate = BaudRate;
            byteList.Add(0x3A);
            byteList.Add(0x40);
            byteList.Add(0x00);
            byteList.Add(0x01);
            byteList.Add(0x01);
            byteList.Add(0x42);
            byteList.Add(0x0D);
            byteList.Add(0x0A);
            Send(byteList.ToArray());
        }

        /// <summary>
        /// Reopens the port if it is already open. Unlike the exchange methods, failures here
        /// propagate to the caller.
        /// </summary>
        public void Open_port()
        {
            if (com.IsOpen == true)
            {
                com.Close();
            }
            com.Open();
        }
        /// <summary>
        /// Errors from Close are swallowed.
        /// </summary>
        public void Close_port()
        {
            try { com.Close(); }
            catch { }
        }
        public bool PortStateIsOpen()
        {
            return com.IsOpen;
        }
        /// <summary>
        /// Both text helpers use Encoding.Default, the platform's default code page, so the results
        /// depend on the machine.
        /// </summary>
        private string ByteToString(byte[] abBytes)
        {
            Encoding abcEncoding = Encoding.Default;
            return abcEncoding.GetString(abBytes);
        }
        private byte[] StringToByte(string str)
        {
            Encoding abcEncoding = Encoding.Default;

            return abcEncoding.GetBytes(str);
        }

        /// <summary>
        /// Returns true only when Write completes without throwing. Any exception, such as a closed
        /// port, gives false.
        /// </summary>
        private bool Send(byte[] SendDt)
        {
            bool flag1 = false;
            try
            {
                // Both buffers are emptied first so stale output is not sent and leftover bytes
                // from an earlier exchange are not read as part of the next reply.
                com.DiscardOutBuffer();
                com.DiscardInBuffer();
                timer2.Enabled = false;
                com.Write(SendDt, 0, SendDt.Length);
                flag1 = true;
            }
            catch (Exception ex)
            {
                ex.ToString();
                flag1 = false;
            }
            return flag1;
        }

        /// <summary>
        /// Maps "0" to "6" onto 300 to 19200 baud. Any other text, including null, falls through
        /// and returns 300.
        /// </summary>
        private int StrToBaud(string Baudrates)
        {
            int baud = 300;
            switch (Baudrates)
            {
                case "0":
                    baud = 300;
                    break;
                case "1":
                    baud = 600;
                    break;
                case "2":
                    baud = 1200;
                    break;
                case "3":
                    baud = 2400;
                    break;
                case "4":
                    baud = 4800;
                    break;
                case "5":
                    baud = 9600;
                    break;
                case "6":
                    baud = 19200;
                    break;
            }
            return baud;
        }

        /// <summary>
        /// When true, WritetoDriver waits 800 ms instead of 1000 ms and ReadfromDriver waits 1000
        /// ms instead of 5000 ms.
        /// </summary>
        public bool Offlineflag = false;
        /// <summary>
        /// Returns the first data byte of the reply, or 0xff on any failure. A reply can also carry
        /// 0xff, so callers must check Errflag, which is empty only on success.
        /// </summary>
        public byte WritetoDriver(string CodeID, int offsetAdd, string Data, ref string Errflag, int flag)
        {
            try
            {
                // Cleared first so a message left from an earlier call is not mistaken for this
                // call's result.
                Errflag = "";
                if (com.IsOpen == false)
                {
                    try
                    {
                        com.Open();
                    }
                    catch (Exception e)
                    {
                        Errflag = "Com is error!";
                        return 0xff;
                    }
                }
                com.BaudRate = BaudRate;
                // Reply timeout in milliseconds, passed to Receive as the timer interval.
                int delaytime = 1000;
                List<byte> byteList = new List<byte>();
                List<byte> byteCheckCode = new List<byte>();
                byte[] bytes = null;
                bool flag1 = false;

                byteList.Add(0x3A);
                // CodeID is parsed as hex, so "1F" gives 0x1F. Text that is not hex throws, and
                // the outer catch reports "Exception error!".
                byteList.Add(Convert.ToByte(CodeID, 16));
                byte codeID = Convert.ToByte(CodeID, 16);
                SendCode = codeID;
                // GetIntegerBytes returns null for offsets above 255, so bytes[0] throws and the
                // call ends in the outer catch. Offset 0 pads to a single 0x00.
                bytes = GetIntegerBytes(offsetAdd, 1);
                byteList.Add(bytes[0]);
                // The length byte counts whole hex pairs: "0102" gives 2, and "012" gives 1,
                // because GetHexStringBytes also drops the odd trailing digit.
                bytes = GetIntegerBytes(Data.Length / 2, 1);
                byteList.Add(bytes[0]);
                bytes = GetHexStringBytes(Data);
                byteList.AddRange(bytes);
                // Copies every byte after the leading 0x3A, so the checksum covers code, offset,
                // length and data. Example: CodeID "10", offset 5, Data "0102" gives 10 05 02 01
                // 02, whose sum is 0x1A.
                for (int i = 0; i < byteList.Count - 1; i++)
                {
                    byteCheckCode.Add(byteList[i + 1]);
                }
                // CS is appended after the data, then CR LF. With the example above the frame is
                // 3A 10 05 02 01 02 1A 0D 0A, nine bytes.
                byte CS = GetCS(byteCheckCode.ToArray());
                byteList.Add(CS);
                byteList.Add(0x0D);
                byteList.Add(0x0a);

                // Only in this client mode is the outgoing frame written, with a timestamp, to a
                // shared text property for display.
                if (DALRIVIK.ClassLib.GlobalClass.ISClient == "ALL")
                    CommonControl.CommonClass.PCWrite = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " Write: " + GetHexString(byteList);
                flag1 = Send(byteList.ToArray());
                // Set before ReceiveData because Receive compares the count of received bytes
                // against it.
                Sendlen = byteList.Count;//发送数据的长度，防止要应答的变化，应答标志不对
                if (flag1 == false)
                {
                    Errflag = "Send data failed!";
                    com.Close();
                    return 0xff;
                }
                if (Offlineflag == true)
                {
                    delaytime = 800;
                }
                // ReceiveData returns an empty array on timeout, bad address or bad checksum, and
                // has already set Errflag in those cases.
                byte[] a = ReceiveData(delaytime, codeID, offsetAdd, ref Errflag, flag);//接收数据
                if (a.Length > 0)
                    return a[0];
                else
                {
                    Errflag = "No response!";
                    return 0xff;
                }
            }
            catch
            {
                Errflag = "Exception error!";
                return 0xff;
            }
        }


        /// <summary>
        /// Returns the reply's data bytes as a hex string, with two lowercase digits per byte. It
        /// returns "" on failure and sets ErrFlag. A reply with a wrong code under flag 1 still
        /// returns data, but with ErrFlag set.
        /// </summary>
        public string ReadfromDriver(string CodeID, int offsetAdd, string Data, ref string ErrFlag, int flag)
        {
            try
            {
                ErrFlag = "";
                // Assigned before the open check; SerialPort accepts a baud rate change whether or
                // not the port is open.
                com.BaudRate = BaudRate;
              
                if (com.IsOpen == false)
                {
                    try
                    {
                        com.Open();
                    }
                    catch
                    {
                        ErrFlag = "Open Comm error";
                        com.Close();
                        return string.Empty;
                    }
                }
                List<byte> byteList = new List<byte>();
                List<byte> byteCheckCode = new List<byte>();
                // Reads wait longer than writes: 5000 ms, or 1000 ms when Offlineflag is set.
                int delaytime = 5000;
                byte[] bytes = null;
                string data = string.Empty;
                byteList.Add(0x3A);
                byteList.Add(Convert.ToByte(CodeID, 16));
                byte codeID = Convert.ToByte(CodeID, 16);
                bytes = GetIntegerBytes(offsetAdd, 1);
                byteList.Add(bytes[0]);
                bytes = GetIntegerBytes(Data.Length / 2, 1);
                byteList.Add(bytes[0]);
                bytes = GetHexStringBytes(Data);
                byteList.AddRange(bytes);
                // Same checksum range as in WritetoDriver: every byte after the leading 0x3A,
                // summed modulo 256.
                for (int i = 0; i < byteList.Count - 1; i++)
                {
                    byteCheckCode.Add(byteList[i + 1]);
                }
                byte CS = GetCS(byteCheckCode.ToArray());
                byteList.Add(CS);
                byteList.Add(0x0D);
                byteList.Add(0x0a);
                // Sendlen and SendCode must both be set before ReceiveData, since Receive reads
                // them while polling.
                Sendlen = byteList.Count;//发送数据的长度，防止要应答的变化，应答标志不对
                SendCode = codeID;
                if (DALRIVIK.ClassLib.GlobalClass.ISClient == "ALL")
                    CommonControl.CommonClass.PCWrite = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " Write: " + GetHexString(byteList);
                bool sendresult = Send(byteList.ToArray());
                Sendlen = byteList.Count;//发送数据的长度，防止要应答的变化，应答标志不对
                if (sendresult == false)
                {
                    ErrFlag = "Send data failed!";
                    com.Close();
                    return "";
                }
                if (Offlineflag == true)
                {
                    delaytime = 1000;
                }
                // When ReceiveData fails it returns an empty array, so the loop adds nothing and
                // the result is "".
                byte[] backData = ReceiveData(delaytime, codeID, offsetAdd, ref ErrFlag, flag);//接收数据
                foreach (byte backData1 in backData)
                {
                    string temp = null;
                    // Convert.ToString with base 16 gives lowercase digits without padding: 0x0A
                    // becomes "a", then "00a" trimmed to its last two characters, "0a". Output is
                    // lowercase, unlike GetHexString.
                    temp = Convert.ToString(backData1, 16);
                    if (temp.Length < 2)
                    {
                        temp = "00" + temp;
                        temp = temp.Substring(temp.Length - 2, 2);
                    }
                    data = data + temp;
                }
                return data;
            }
            catch
            {
                ErrFlag = "Exception error!";
                return "";
            }
        }
        /// <summary>
        /// 接收数据
        /// </summary>
        /// <param name="codeID">码指令</param>
        /// <returns>读写Master字节数据</returns>
        public byte[] ReceiveData(int delaytime, byte codeID, int Offset, ref string ErrFlag, int flag)
        {
            // Empty array returned on every failure path. The actual reason is reported only
            // through ErrFlag.
            byte[] arryReceive = new byte[0];
            try
            {
                byte[] byteReceive = null;
                int dataLength = 0;
                delay_occur = false;
                timer1.Enabled = false;
                if (delay_occur == false)
                    byteReceive = Receive(delaytime, flag);
                if (FrameCountAdd != null)
                {
                    FrameCountAdd();
                }
              
                // Seven bytes is the smallest frame with zero data bytes (start, code, offset,
                // length, CS, CR, LF), so anything shorter is treated as a timeout.
                if (byteReceive.Length < 7)
                {
                    ErrFlag = "Over time!";
                    
                    return arryReceive;
                }
                // Under flag 1 a reply code other than the request code plus one only sets
                // ErrFlag. Parsing continues, so data may still be returned.
                if (flag == 1)
                {
                    if (Convert.ToInt16(byteReceive[1]) != Convert.ToInt16(codeID) + 1)
                    {
                        ErrFlag = CommonControl.TransCtr.Translate("Response error") + GetHexString(byteReceive);
                    }
                }
                // Byte 3 is the reply's own data length. If it claims more bytes than arrived, the
                // copy below throws and ErrFlag receives the exception text.
                dataLength = Convert.ToInt16(byteReceive[3]);
                byte[] offs = GetIntegerBytes(Offset, 1);
                if (byteReceive[2] != offs[0])
                {
                    ErrFlag = "Address is error!";
                    return arryReceive;
                }
                // Checksum range runs from byte 1 up to the byte before CS, skipping the leading
                // byte, CS and CR LF. For 3A 11 05 01 AB cs 0D 0A this covers 11 05 01 AB, whose
                // sum is 0xC2, and compares it with byte 5.
                byte[] byteBcc = new byte[byteReceive.Length - 4];
                for (int i = 0; i < byteReceive.Length - 4; i++)
                {
                    byteBcc[i] = byteReceive[i + 1];
                }
                if (GetCS(byteBcc) != byteReceive[byteReceive.Length - 3])
                {
                    ErrFlag = "CS is error!";
                    return arryReceive;
                }
                // Data starts at byte 4, after the start, code, offset and length bytes.
                byte[] arrayData = new byte[dataLength];
                for (int j = 0; j < dataLength; j++)
                {
                    arrayData[j] = byteReceive[j + 4];
                }
                return arrayData;
            }
            catch (Exception ex)
            {
                ErrFlag = ex.ToString();
                return arryReceive;
            }
        }
        /// <summary>
        /// 接收返回数据
        /// </summary>
        /// <returns>检验过后的字节数组</returns>
        private byte[] Receive(int delaytime, int flag)
        {
            // Receive returns whatever has accumulated when the loop ends, whether the frame is
            // complete, partial or empty after a timeout. ReceiveData does the validation.
            bool returnout = false;
            receivedDataList.Clear();
            delay_occur = false;
            try
            {
                // The timer is armed before the sleep, so the initial 10 or 80 ms counts against
                // the timeout.
                timer1.Interval = delaytime;
                delay_occur = false;
                timer1.Enabled = true;
                // The handler is removed before being added so repeated calls keep a single
                // subscription and OnTimedEvent runs once per elapse.
                timer1.Elapsed -= new ElapsedEventHandler(OnTimedEvent);
                timer1.Elapsed += new ElapsedEventHandler(OnTimedEvent);
                // A short head start lets the device begin replying before polling; FlagTime
                // selects 10 ms instead of 80 ms.
                if (CommonControl.CommonClass.FlagTime == true)
                {
                    Thread.Sleep(10); 
                }
                else
                    Thread.Sleep(80); 

                // Busy-polls BytesToRead with no pause between iterations until a complete frame
                // is recognised or the timer sets delay_occur.
                do
                {

                    int n = com.BytesToRead;

                    byte[] buf = new byte[n];
                    if (n > 0)
                    {
                        com.Read(buf, 0, n);
                        receivedDataList.AddRange(buf);
                        // Flag 0 waits until at least as many bytes as the request frame have
                        // arrived, then accepts a frame that ends in CR LF and whose second byte
                        // is SendCode+1 or SendCode itself.
                        if (flag == 0)
                        {
                            if (receivedDataList.Count >= Sendlen)
                            {
                                if (Convert.ToInt16(receivedDataList[1]) == Convert.ToInt16(SendCode) + 1 && receivedDataList[receivedDataList.Count - 2] == 0x0D && receivedDataList[receivedDataList.Count - 1] == 0x0a)
                                {
                                    returnout = true;
                                }
                                else if (receivedDataList[1] == SendCode && receivedDataList[receivedDataList.Count - 2] == 0x0D && receivedDataList[receivedDataList.Count - 1] == 0x0a)
                                {
                                    returnout = true;
                                }
                                else
                                {
                                    returnout = false;
                                }
                            }
                            else
                            {
                                returnout = false;
                            }
                        }
                        else
                        {
                            // Other flags check the end as soon as three bytes are present. The
                            // reply code is SendCode+1, or the second byte is 0x21 and the last
                            // byte is LF.
                            if (receivedDataList.Count > 2)
                            {
                                if (Convert.ToInt16(receivedDataList[1]) == Convert.ToInt16(SendCode) + 1 && receivedDataList[receivedDataList.Count - 1] == 0x0a && receivedDataList[receivedDataList.Count - 2] == 0x0d)
                                {
                                    returnout = true;
                                }
                                //添加超长数据包的处理,数据部分过长,需要剔除后面多余的数据
                                else if (receivedDataList[1] == SendCode && receivedDataList.Count >= Sendlen + 8 && receivedDataList[receivedDataList.Count - 1] == 0x0a && receivedDataList[receivedDataList.Count - 2] == 0x0d)
                                {
                                    // The request came back first, followed by the reply. The
                                    // first frame's length byte gives its size as data plus seven:
                                    // with 2 data bytes, 9 bytes are removed. The continue jumps
                                    // to the loop test, which exits because returnout is true.
                                    int dl = Convert.ToInt16(receivedDataList[3]);
                                    receivedDataList.RemoveRange(0, dl + 7);
                                    returnout = true;
                                    continue;
                                }
                                else if (receivedDataList[1] == 0x21 && receivedDataList[receivedDataList.Count-1] == 0x0a)
                                {
                                    returnout = true;
                                }
                                else
                                {
                                    returnout = false;
                                }
                            }
                            else
                            {
                                returnout = false;
                            }
                        }
                       
                            
                        
                       
                    }
                    else
                    {

                        returnout = false;
                    }
                    // A timeout overrides frame detection so the loop exits with partial data.
                    if (delay_occur == true)
                    {
                        returnout = true;
                    }
               
                }
                while (delay_occur == false && returnout == false);
            }
            catch (Exception e)
            {
                // Read errors are only printed; the bytes received so far are still returned.
                Console.WriteLine(e.ToString());
            }
            // The timer is disabled here too, so it cannot fire during the next exchange if the
            // loop ended before it elapsed.
            timer1.Enabled = false;
            if (DALRIVIK.ClassLib.GlobalClass.ISClient == "ALL")
            {
                CommonControl.CommonClass.ProgrammeRead = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " Read: " + GetHexString(receivedDataList);
            }
            // ToArray copies the list, so the next Receive call can clear receivedDataList without
            // changing the array already returned.
            return receivedDataList.ToArray();
        }
        /// <summary>
        /// 计算CS值
        /// </summary>
        /// <param name="bytes">需要计算CS的字节数组</param>
        /// <returns>byteCS</returns>
        private static byte GetCS(byte[] bytes)
        {
            // Sums the bytes into a byte, so the total wraps modulo 256: 0xF0 + 0x20 gives 0x10.
            // An empty array gives 0x00.
            byte byteCS = 0x00;
            for (int i = 0; i < bytes.Length; i++)
            {
                byteCS = (byte)(byteCS + bytes[i]);
            }
            return byteCS;
        }
        /// <summary>
        /// 将字节数组转换成字符串
        /// </summary>
        /// <param name="bytes">字节数组</param>
        /// <returns>字符串</returns>
        public string GetHexString(List<byte> sendByteList)
        {
            // Each byte becomes two uppercase hex digits; 65 is 'A', so a nibble of 10 to 15 maps
            // to A to F. Example: 0x3A gives h 3 and l 10, which is "3A". An empty list gives "".
            return String.Join(String.Empty, sendByteList.ConvertAll<String>(delegate(byte a)
            {
                int h = a / 16;
                int l = a % 16;
                string h1 = h >= 10 ? Convert.ToString(Convert.ToChar((h - 10) + 65)) : h.ToString();
                string l1 = l >= 10 ? Convert.ToString(Convert.ToChar((l - 10) + 65)) : l.ToString();
                return h1 + l1;
            }).ToArray());
        }
        /// <summary>
        /// 将字节数组转换成字符串
        /// </summary>
        /// <param name="bytes">字节数组</param>
        /// <returns>字符串</returns>
        public string GetHexString(byte[] sendBytes)
        {
            // Copies the array into a list and reuses the list overload.
            List<byte> byteList = new List<byte>(sendBytes);
            return GetHexString(byteList);
        }
        /// <summary>
        /// 将整形转换成byte[]数组，字节顺序为本机顺序
        /// </summary>
        /// <param name="dataInteger">要转换的整数</param>
        /// <param name="byteLength">需要返回的字节长度，最大为4，此长度与dataInteger大小有关</param>
        /// <returns>可执行的字节序列</returns>
        public byte[] GetIntegerBytes(int dataInteger, int byteLength)
        {
            // Bytes come out least significant first. Example: 0x1234 with length 2 gives 34 12,
            // while with length 1 it returns null. Zero or negative input skips the loop and
            // yields byteLength zero bytes.
            try
            {
                List<byte> byteList = new List<byte>();
                while (dataInteger > 0)
                {
                    byteList.Add(Convert.ToByte(dataInteger % 256));

                    dataInteger = dataInteger >> 8;
                }
                if (byteList.Count > byteLength)
                {
                    return null;
                }
                else if (byteList.Count < byteLength)
                {
                    int intLength = byteList.Count;
                    for (int i = 0; i < byteLength - intLength; i++)
                    {
                        byteList.Add(0x00);
                    }
                }
                return byteList.ToArray();
            }
            catch
            {
                return new byte[0];
            }
        }
        /// <summary>
        /// 将字符串(16进制)转换成byte[]数组
        /// </summary>
        /// <param name="hexString">要转换的字符串</param>
        /// <returns>可执行的字节数组</returns>
        public static byte[] GetHexStringBytes(string hexString)
        {
            byte[] outputBytes;
            try
            {
                // Spaces are removed and letters upper-cased before parsing. Digits are taken in
                // pairs, and an odd final digit never completes a byte and is dropped: "1a 2"
                // gives one byte, 0x1A.
                hexString = hexString.Trim().Replace(" ", "").ToUpper();

                char[] arrHexBytes = hexString.ToCharArray();
                bool blnFlag = true;
                byte bytData = 0x00;
                List<byte> listBytes = new List<byte>();
                foreach (char chrByte in arrHexBytes)
                {
                    int intByte = 0;
                    if (chrByte >= 'A' && chrByte <= 'F')
                    {
                        intByte = (int)chrByte - (int)'A' + 10;
                    }
                    else if (chrByte >= '0' && chrByte <= '9')
                    {
                        intByte = (int)chrByte - (int)'0';
                    }
                    else
                    {
                        // Any other character, such as 'G', ends in the catch, so the whole result
                        // is an empty array rather than a partial one.
                        throw new Exception("invaild input :" + hexString);
                    }
                    if (blnFlag)
                    {
                        bytData = Convert.ToByte(16 * intByte);
                        blnFlag = false;
                    }
                    else
                    {
                        bytData = (Byte)(bytData + Convert.ToByte(intByte));

                        listBytes.Add(bytData);

                        blnFlag = true;
                    }
                }
                outputBytes = listBytes.ToArray();
            }
            catch (Exception ex)
            {
                outputBytes = new byte[0];
            }
            return outputBytes;
        }

        /// <summary>
        /// /写入日志
        /// </summary>
        /// <param name="action"></param>
        /// <param name="result"></param>
        /// <param name="remark"></param>
        public static void WriteLog(string action, string result, string remark)
        {
            // Opens the connection, inserts one row and always closes it. Any failure, such as a
            // missing database file, is swallowed and no row is written.
            System.Data.OleDb.OleDbConnection con = new System.Data.OleDb.OleDbConnection();

            try
            {
                // The data source is a bare file name, so the Jet provider looks for it relative
                // to the process's working directory.
                con.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=hxdb.mdb";
                con.Open();

                // This local com is a database command and is unrelated to the serial port field
                // of the same name.
                System.Data.OleDb.OleDbCommand com = new System.Data.OleDb.OleDbCommand();
                com.Connection = con;
                // OLE DB binds parameters by position, so the AddWithValue calls below must stay
                // in the same order as the VALUES list.
                com.CommandText = "Insert into PCLog ([DateTime],Username,Event,Result,Remark) Values(@Datetime,@Username,@Action,@Result,@Remark)";
                // The timestamp is stored as text in the current culture's default format.
                com.Parameters.AddWithValue("@Datetime", DateTime.Now.ToString());
                // Username is the static value set elsewhere; while it is still null, NULL is stored.
                com.Parameters.AddWithValue("@Username", (object)Username ?? DBNull.Value);
                com.Parameters.AddWithValue("@Action", action);
                com.Parameters.AddWithValue("@Result", result);
                com.Parameters.AddWithValue("@Remark", remark);

                com.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            finally
            {
                if (con.State != System.Data.ConnectionState.Closed)
                {
                    con.Close();
                }
            }
        }
        /// <summary>
        /// Works out the current culture's order of day, month and year by formatting a fixed
        /// sample date with the default ToString and finding where its year, month and day digits
        /// appear. Under en-US the month comes first, then the day, then the year, so mpos is less
        /// than dpos and dpos is less than ypos, which gives "MM-dd-yyyy". Type 0 returns day and
        /// month only, 1 the date, 2 the date plus time, 3 the same with a two-digit year; any
        /// other type returns "".
        /// </summary>
        public string GetDateFormat( int type)
        {
            int y = 2007;
            int m = 4;
            int d = 15;
            DateTime thedate = new DateTime(y, m, d);
            string thedatestring = thedate.ToString();
            string formatstr = "";
            string dateformat = "";
            string monthformat = "";

            //Direction of date-need to be MM first
            int ypos = thedatestring.IndexOf("2007");
            // The month is searched for as a single digit, so it is found whether or not the
            // culture pads it with a zero.
            int mpos = thedatestring.IndexOf("4");
            int dpos = thedatestring.IndexOf("15");

            // If any part is not found its position is -1, none of these orders match, and the
            // final branch falls back to day-month-year.
            if (ypos > mpos && mpos > dpos)
            {
                dateformat = "dd-MM-yyyy";
                monthformat = "dd-MM";
            }
            else if (ypos > dpos && dpos > mpos)
            {
                dateformat = "MM-dd-yyyy";
                monthformat = "MM-dd";
            }
            else if (mpos > ypos && ypos > dpos)
            {
                dateformat = "dd-yyyy-MM";
                monthformat = "dd-MM";
            }
            else if (mpos > dpos && dpos > ypos)
            {
                dateformat = "yyyy-dd-MM";
                monthformat = "dd-MM";
            }
            else if (dpos > ypos && ypos > mpos)
            {
                dateformat = "MM-yyyy-dd";
                monthformat = "MM-dd";
            }
            else if (dpos > mpos && mpos > ypos)
            {
                dateformat = "yyyy-MM-dd";
                monthformat = "MM-dd";
            }
            else
            {
                dateformat = "dd-MM-yyyy";
                monthformat = "dd-MM";
            }
            switch (type)
            {
                case 0:
                    formatstr = monthformat;
                    break;
                case 1:
                    formatstr = dateformat;
                    break;
                case 2:
                    formatstr = dateformat + " HH:mm:ss";
                    break;
                case 3:
                    formatstr = dateformat + " HH:mm:ss";
                    // Only the year pattern is shortened; the time part stays HH:mm:ss.
                    formatstr = formatstr.Replace("yyyy", "yy");
                    break;
                default:
                    formatstr = "";
                    break;
            }
            return formatstr;

        }
    }
}
