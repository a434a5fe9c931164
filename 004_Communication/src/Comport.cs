/*
 * Exchanges framed binary requests and replies with a device over a serial port, and adds helpers
 * for hex conversion, error text, a database log and date formats. WritetoDriver and
 * ReadfromDriver each build a frame: 0x3A, a command byte, a one-byte offset, a one-byte data
 * length, the data, an additive checksum, then CR LF. They write it through Send and hand the
 * reply to ReceiveData. ReceiveData calls Receive, which polls the port until a complete reply is
 * seen or timer1 fires, then checks the reply's command, address and checksum and returns its
 * payload. SendCode and Sendlen carry the current request into Receive, and delay_occur is shared
 * between the timer's thread and the polling loop. The fixed end and reset frames and both
 * exchanges apply the static BaudRate before sending.
 */
#region using

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Timers;

using DALRIVIK.ClassLib;

#endregion

namespace communication
{
    #region Class Comport

    /// <summary>
    /// Comport class
    /// </summary>
    public class Comport
    {
        #region Constant and Properties

        /// <summary>
        /// Shared by all instances; WriteLog writes it into the Username column, and a null value
        /// is stored as DBNull.
        /// </summary>
        public static string Username = null;
        /// <summary>
        /// Shared by all instances; every frame-sending method copies it into the port before
        /// writing, so a change takes effect on the next exchange.
        /// </summary>
        public static int BaudRate = 9600;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// 构造函数
        /// </summary>
        public Comport()
        {
        }

        #endregion

        #region Fields

        ///<summary>
        ///定义定时器
        ///</summary>
        private System.Timers.Timer timer1 = new System.Timers.Timer();

        private System.Timers.Timer timer2 = new System.Timers.Timer();

        ///<summary>
        ///定义串口
        ///</summary>
        private SerialPort com = new SerialPort();

        ///<summary>
        ///收到的数据
        ///</summary>
        private List<byte> receivedDataList = new List<byte>();

        /// <summary>
        /// Set by the timer's Elapsed handler and read by the polling loop in Receive.
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so volatile keeps the loop
        /// from working with a stale value.
        /// </summary>
        private volatile bool delay_occur;

        /// <summary>
        /// Command byte of the request being answered. It must be set before Receive runs, because
        /// Receive matches reply byte 1 against it and against it plus one.
        /// </summary>
        private byte SendCode;

        /// <summary>
        /// Byte count of the last request frame sent. Receive uses it to tell when an echoed copy
        /// of the request plus a reply have arrived together.
        /// </summary>
        private int Sendlen;

        /// <summary>
        /// When true, WritetoDriver and ReadfromDriver wait 3000 ms for a reply instead of 3300 ms.
        /// </summary>
        public bool flag;

        #endregion

        #region Delegates and Events

        // Define delegate for event
        /// <summary>
        /// Comport's delegate
        /// </summary>
        public delegate void ChangedEventHandler();

        /// <summary>
        /// Comport's event
        /// </summary>
        public event ChangedEventHandler FrameCountAdd;

        #endregion

        /// <summary>
        /// 定时器
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void OnTimedEvent(object sender, EventArgs e)
        {
            // Ends Receive's polling loop once the reply window set by timer1.Interval has passed.
            delay_occur = true;

            // Disabling the timer stops an auto-resetting timer from firing again, so each Receive
            // call gets a single timeout.
            timer1.Enabled = false;
        }

        /// <summary>
        /// 定时器
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void OnTimedEvent2(object sender, EventArgs e)
        {
            delay_occur = true;

            timer2.Enabled = false;
        }

        #region Method - ByteToString

        /// <summary>
        /// 把字节数组转成传送字符串, 用于显示. 
        /// </summary>
        /// <param name="abBytes">字节</param>
        private string ByteToString(byte[] abBytes)
        {
            // Encoding.Default depends on the runtime and the system, so the same bytes can give
            // different text on different machines.
            Encoding code = Encoding.Default;
            return code.GetString(abBytes);
        }

        #endregion

        #region Method - StringToByte

        /// <summary>
        /// 字符串转字节数组.
        /// </summary>
        /// <param name="str">字符串</param>
        /// <returns>字节数组</returns>
        private Byte[] StringToByte(string str)
        {
            Encoding code = Encoding.Default;
            return code.GetBytes(str);
        }

        #endregion

        #region Method - StrToBaud

        /// <summary>
        /// Maps an index string to a baud rate, for example "5" gives 9600 and "6" gives 19200. Any
        /// string outside "0" to "6", including null, keeps the starting value of 300.
        /// </summary>
        private Int32 StrToBaud(string Baudrates)
        {
            int i = 300;
            switch (Baudrates)
            {
                case "0":
                    i = 300;
                    break;
                case "1":
                    i = 600;
                    break;
                case "2":
                    i = 1200;
                    break;
                case "3":
                    i = 2400;
                    break;
                case "4":
                    i = 4800;
                    break;
                case "5":
                    i = 9600;
                    break;
                case "6":
                    i = 19200;
                    break;
            }
            return i;
        }

        #endregion

        #region Method - Send

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="SendDt">发送数据</param>
        /// <returns>发送状态</returns>
        private bool Send(byte[] SendDt)
        {
            bool b = false;
            try
            {
                // The 20 ms pause comes before both buffers are cleared, so bytes still arriving
                // from the previous exchange are dropped too.
                Thread.Sleep(20);
                // Clearing the input buffer here means Receive only sees bytes that arrive after
                // this write.
                com.DiscardOutBuffer();
                com.DiscardInBuffer();
                timer2.Enabled = false;
                // The whole frame is written in one call. A closed port or a write timeout throws,
                // and the catch below turns that into a false return.
                com.Write(SendDt, 0, SendDt.Length);
                b = true;
                // FrameCountAdd is raised once for each frame written successfully, and never when
                // the write throws.
                if (FrameCountAdd != null)
                {
                    FrameCountAdd();
                }
            }
            catch (Exception exe)
            {
                exe.ToString();
                b = false;
            }
            return b;
        }

        #endregion

        #region Method - Receive

        /// <summary>
        /// 串口接收数据
        /// </summary>
        /// <param name="delaytime">接收数据延时</param>
        /// <returns>收到的数据</returns>
        private byte[] Receive(int delaytime)
        {
            bool rv_stop = false;
            // The list is an instance field, so each call clears it first. The array returned at
            // the end is a copy taken when the call finishes.
            receivedDataList.Clear();
            delay_occur = false;
            try
            {
                // delaytime is in milliseconds, for example 3300 from WritetoDriver. The timer is
                // enabled before its handler is attached, but the handler is attached within
                // microseconds, long before such an interval can run out.
                timer1.Interval = delaytime;
                delay_occur = false;
                timer1.Enabled = true;
                // Removing the handler before adding it keeps exactly one subscription, no matter
                // how many times Receive is called on this instance.
                timer1.Elapsed -= OnTimedEvent;
                timer1.Elapsed += OnTimedEvent;
                // The fixed 80 ms wait lets the first reply bytes arrive before polling starts, so
                // the first poll seldom finds an empty buffer.
                Thread.Sleep(80);
                // This is a busy loop with no sleep. It reads whatever is buffered, appends it,
                // and checks the whole list after each read for a complete frame that ends in 0D
                // 0A.
                while (!delay_occur && !rv_stop)
                {
                    // BytesToRead can be zero. The empty array made for that case is never read,
                    // because the n > 0 branch is skipped.
                    int n = com.BytesToRead;
                    var buf = new byte[n];
                    if (n > 0)
                    {
                        com.Read(buf, 0, n);

                        receivedDataList.AddRange(buf);
                        // At least three bytes are needed before byte 1 and the last two bytes can
                        // be checked.
                        if (receivedDataList.Count > 2)
                        {
                            // The reply's command byte is the sent command plus one, and the
                            // buffer ends in CR LF. For example, after sending 0x10 a frame with
                            // 0x11 in byte 1 ends the wait.
                            if (Convert.ToInt16(receivedDataList[1]) == Convert.ToInt16(SendCode) + 1 && receivedDataList[receivedDataList.Count - 2] == 0x0D &&
                                receivedDataList[receivedDataList.Count - 1] == 0x0A)
                            {
                                rv_stop = true;
                            }
                            else if (receivedDataList[1] == SendCode && receivedDataList.Count >= Sendlen + 8 && receivedDataList[receivedDataList.Count - 1] == 0x0A &&
                                     receivedDataList[receivedDataList.Count - 2] == 0x0D)
                            {
                                // The buffer starts with the device echoing the request, followed
                                // by its reply, and holds at least Sendlen + 8 bytes. Byte 3 is
                                // the echoed frame's data length, and a frame is data length + 7
                                // bytes long, so removing that many bytes leaves only the reply.
                                // For example, a request with 2 data bytes is 9 bytes long, so 9
                                // bytes are removed.
                                int n01 = Convert.ToInt16(receivedDataList[3]);
                                receivedDataList.RemoveRange(0, n01 + 7);
                                rv_stop = true;
                            }
                            else if (receivedDataList[1] == 0x21 && receivedDataList[receivedDataList.Count - 1] == 0x0A &&
                                     receivedDataList[receivedDataList.Count - 2] == 0x0D)
                            {
                                // A frame with 0x21 in byte 1, the command that EndFarme sends,
                                // also ends the wait once it closes with CR LF.
                                rv_stop = true;
                            }
                            else if (receivedDataList[1] == 0xF0 && receivedDataList[receivedDataList.Count - 1] == 0x0A &&
                                     receivedDataList[receivedDataList.Count - 2] == 0x0D)
                            {
                                // A frame with 0xF0 in byte 1, the command the line and error end
                                // frames send, ends the wait the same way.
                                rv_stop = true;
                            }
                            else
                            {
                                rv_stop = false;
                            }
                        }
                        else
                        {
                            rv_stop = false;
                        }
                    }
                    else
                    {
                        // For command 0x41, the first poll that finds no bytes ends the loop. The
                        // method then returns whatever has been collected, which may be nothing.
                        if (SendCode == 0x41)
                        {
                            rv_stop = true;
                        }
                        else
                        {
                            rv_stop = false;
                        }
                    }
                    // The timer can fire while a read is being handled. Checking here stops the
                    // loop without running one more poll.
                    if (delay_occur == true)
                    {
                        rv_stop = true;
                    }
                }
            }
            catch (Exception ee)
            {
                // On an exception the loop ends and the bytes collected so far are still returned.
                Console.WriteLine(ee.ToString());
            }
            // The timer is disabled on every exit path, so it cannot fire into a later call.
            timer1.Enabled = false;
            return receivedDataList.ToArray();
        }

        #endregion

        #region Method - Setcom

        /// <summary>
        /// 设置串口.
        /// </summary>
        /// <param name="comname">串口名</param>
        /// <param name="parity">校验</param>
        /// <param name="databits">数据位数</param>
        /// <param name="stopbits">停止位位数</param>
        public void Setcom(string comname, int parity, int databits, int stopbits)
        {
            // All settings are applied to the SerialPort object only. They take effect on the next
            // Open_port, or at once if the port is already open.
            try
            {
                //Pin6信号，允许发送
                com.RtsEnable = true;
                //指定串口名
                com.PortName = comname;
                //指定奇偶效验
                switch (parity)
                {
                    // Parity codes run from 1 to 5. Any other value leaves the port's current
                    // parity unchanged.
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
                //指定数据位位数
                com.DataBits = databits;
                //指定停止位
                switch (stopbits)
                {
                    // Only 1 and 2 are mapped. Any other value leaves the current stop bits
                    // unchanged.
                    case 1:
                        com.StopBits = StopBits.One;
                        break;
                    case 2:
                        com.StopBits = StopBits.Two;
                        break;
                }
            }
            catch (Exception)
            {
                // SerialPort throws for an out-of-range data-bit count, or when the port name is
                // changed while the port is open. The port is then closed, and any settings
                // applied before the failing one stay in place.
                com.Close();
            }
        }

        #endregion

        #region Method - Open_port

        /// <summary>
        /// 打开串口
        /// </summary>
        public void Open_port()
        {
            // Closing first lets the port reopen with any settings changed since it was last
            // opened.
            if (com.IsOpen)
            {
                com.Close();
            }
            // Open has no catch here, so a missing or busy port throws to the caller.
            com.Open();
        }

        #endregion

        #region Method - Close_port

        /// <summary>
        /// 关闭串口
        /// </summary>
        public void Close_port()
        {
            try
            {
                // Any exception from Close is ignored, so the call never fails.
                com.Close();
            }
            catch
            {
            }
        }

        #endregion

        #region Method - PortStateIsOpen

        /// <summary>
        /// 判断串口是否打开
        /// </summary>
        /// <returns>true/false</returns>
        public bool PortStateIsOpen()
        {
            return (com.IsOpen);
        }

        #endregion

        #region Method - EndFarme

        /// <summary>
        /// 结束帧
        /// </summary>
        public void EndFarme()
        {
            // A failed open is ignored. Send then fails on the closed port and returns false, and
            // that result is not checked.
            if (!com.IsOpen)
            {
                try
                {
                    com.Open();
                }
                catch (Exception)
                {
                }
            }
            var l_bytesendstr = new List<byte>();
            com.BaudRate = BaudRate;

            // The fixed frame follows the same layout as the driver frames: byte 5 is the sum of
            // bytes 1 to 4, since 0x21 + 0x00 + 0x01 + 0x02 = 0x24.
            l_bytesendstr.Add(0x3a);
            l_bytesendstr.Add(0x21);
            l_bytesendstr.Add(0x00);
            l_bytesendstr.Add(0x01);
            l_bytesendstr.Add(0x02);
            l_bytesendstr.Add(0x24);
            l_bytesendstr.Add(0x0d);
            l_bytesendstr.Add(0x0a);
            var sendDt = l_bytesendstr.ToArray();
            Send(sendDt);
            // The port stays open after this frame. The 200 ms pause gives the device time to take
            // in the frame before the caller continues.
            Thread.Sleep(200);
        }

        /// <summary>
        /// 结束帧
        /// </summary>
        public void EndLineFarme()
        {
            if (!com.IsOpen)
            {
                try
                {
                    com.Open();
                }
                catch (Exception)
                {
                }
            }
            var l_bytesendstr = new List<byte>();
            com.BaudRate = BaudRate;

            l_bytesendstr.Add(0x3a);
            l_bytesendstr.Add(0xF0);
            l_bytesendstr.Add(0x00);
            l_bytesendstr.Add(0x01);
            l_bytesendstr.Add(0x01);
            // 0xF0 + 0x00 + 0x01 + 0x01 = 0xF2, which matches what GetCS would compute for bytes 1
            // to 4.
            l_bytesendstr.Add(0xF2);
            l_bytesendstr.Add(0x0d);
            l_bytesendstr.Add(0x0a);
            var sendDt = l_bytesendstr.ToArray();
            Send(sendDt);
            // The 50 ms pause lets the write finish leaving the port before it is closed.
            Thread.Sleep(50);
            if (com.IsOpen)
            {
                com.Close();
            }
        }

        /// <summary>
        /// 结束帧
        /// </summary>
        public void ErrorEndFrame()
        {
            if (!com.IsOpen)
            {
                try
                {
                    com.Open();
                }
                catch (Exception)
                {
                }
            }
            var l_bytesendstr = new List<byte>();
            com.BaudRate = BaudRate;

            l_bytesendstr.Add(0x3a);
            l_bytesendstr.Add(0xF0);
            l_bytesendstr.Add(0x00);
            l_bytesendstr.Add(0x01);
            l_bytesendstr.Add(0x03);
            // 0xF0 + 0x00 + 0x01 + 0x03 = 0xF4, the additive checksum of bytes 1 to 4.
            l_bytesendstr.Add(0xF4);
            l_bytesendstr.Add(0x0d);
            l_bytesendstr.Add(0x0a);
            var sendDt = l_bytesendstr.ToArray();
            Send(sendDt);
            // Like EndLineFarme, this pauses 50 ms and then closes the port, so the next exchange
            // has to reopen it.
            Thread.Sleep(50);
            if (com.IsOpen)
            {
                com.Close();
            }
        }

        /// <summary>
        /// Opens the port if needed, sends a fixed end frame whose data byte is 0x04 and whose
        /// checksum is 0xF0 + 0x01 + 0x04 = 0xF5, then pauses 50 ms and closes the port.
        /// </summary>
        public void ErrorSeriesEndFrame()
        {
            if (!com.IsOpen)
            {
                try
                {
                    com.Open();
                }
                catch (Exception)
                {
                }
            }
            var l_bytesendstr = new List<byte>();
            com.BaudRate = BaudRate;

            l_bytesendstr.Add(0x3a);
            l_bytesendstr.Add(0xF0);
            l_bytesendstr.Add(0x00);
            l_bytesendstr.Add(0x01);
            l_bytesendstr.Add(0x04);
            l_bytesendstr.Add(0xF5);
            l_bytesendstr.Add(0x0d);
            l_bytesendstr.Add(0x0a);
            var sendDt = l_bytesendstr.ToArray();
            Send(sendDt);
            Thread.Sleep(50);
            if (com.IsOpen)
            {
                com.Close();
            }
        }

        /// <summary>
        /// 结束帧
        /// </summary>
        public void EndOffLineFarme()
        {
            if (!com.IsOpen)
            {
                try
                {
                    com.Open();
                }
                catch (Exception)
                {
                }
            }
            var l_bytesendstr = new List<byte>();
            com.BaudRate = BaudRate;

            l_bytesendstr.Add(0x3a);
            l_bytesendstr.Add(0xF0);
            l_bytesendstr.Add(0x00);
            l_bytesendstr.Add(0x01);
            l_bytesendstr.Add(0x00);
            // 0xF0 + 0x00 + 0x01 + 0x00 = 0xF1. This frame differs from the other 0xF0 frames only
            // in its data byte and checksum.
            l_bytesendstr.Add(0xF1);
            l_bytesendstr.Add(0x0d);
            l_bytesendstr.Add(0x0a);
            var sendDt = l_bytesendstr.ToArray();
            Send(sendDt);
            Thread.Sleep(50);
            if (com.IsOpen)
            {
                com.Close();
            }
        }

        /// <summary>
        /// 复位指令帧
        /// </summary>
        public void ResetFrame()
        {
            // Unlike the end frames, this method neither waits after sending nor closes the port,
            // and it never reads a reply.
            if (!com.IsOpen)
            {
                try
                {
                    com.Open();
                }
                catch (Exception)
                {
                }
            }
            var l_bytesendstr = new List<byte>();
            com.BaudRate = BaudRate;

            l_bytesendstr.Add(0x3a);
            l_bytesendstr.Add(0x39);
            l_bytesendstr.Add(0x00);
            l_bytesendstr.Add(0x01);
            l_bytesendstr.Add(0x00);
            // 0x39 + 0x00 + 0x01 + 0x00 = 0x3A, so the checksum byte here has the same value as
            // the start byte.
            l_bytesendstr.Add(0x3a);
            l_bytesendstr.Add(0x0d);
            l_bytesendstr.Add(0x0a);
            var sendDt = l_bytesendstr.ToArray();
            Send(sendDt);
        }

        #endregion

        #region Method - WritetoDriver

        /// <summary>
        /// 写入mifidefault_str
        /// </summary>
        /// <param name="CodeID">CodeID</param>
        /// <param name="offsetAdd">offsetAdd</param>
        /// <param name="Data">Data</param>
        /// <returns>true/false</returns>
        public byte WritetoDriver(string CodeID, int offsetAdd, string Data, ref string Errflag)
        {
            try
            {
                // Errflag is cleared on entry, so an empty string after the call means no step
                // reported an error.
                Errflag = "";
                //打开串口
                if (!com.IsOpen)
                {
                    try
                    {
                        com.Open();
                    }
                    catch (Exception)
                    {
                        Errflag = "Com is error!";
                        return 0xFF;
                    }
                }
                // The baud rate is applied after the port is opened; SerialPort applies a rate
                // change on an open port immediately.
                com.BaudRate = BaudRate;
                int out_time = 3300;
                var l_bytesendstr = new List<byte>();
                var l_sendbytes = new List<byte>();
                byte[] bData = null;
                bool sendflag = false;

                // Convert.ToByte with base 16 reads CodeID as hex, for example "10" becomes 0x10.
                // A value that is not hex or does not fit in a byte throws, and the outer catch
                // returns 0xFF.
                l_bytesendstr.Add(0x3A);
                l_bytesendstr.Add(Convert.ToByte(CodeID, 16));
                byte txDd = Convert.ToByte(CodeID, 16);
                // SendCode is set before sending so that Receive can recognise the reply.
                SendCode = txDd;

                // The offset is one byte, so it must be between 0 and 255.
                bData = GetIntegerBytes(offsetAdd, 1);
                l_bytesendstr.Add(bData[0]);
                // The length byte counts bytes, and two hex digits make one byte. For example,
                // Data "0A0B" has 4 characters and gives a length of 2.
                bData = GetIntegerBytes(Data.Length / 2, 1);
                l_bytesendstr.Add(bData[0]);
                bData = GetHexStringBytes(Data);
                l_bytesendstr.AddRange(bData);
                // This copies every byte after the 0x3A start byte, so the checksum covers the
                // command, offset, length and data bytes.
                for (int i = 0; i < l_bytesendstr.Count - 1; i++)
                {
                    l_sendbytes.Add(l_bytesendstr[i + 1]);
                }
                // Example: command 0x10, offset 0x00, length 0x01, data 0x05 gives a checksum of
                // 0x16, and the frame sent is 3A 10 00 01 05 16 0D 0A.
                byte checksum = GetCS(l_sendbytes.ToArray());
                l_bytesendstr.Add(checksum);
                l_bytesendstr.Add(0x0d);
                l_bytesendstr.Add(0x0a);
                // Send clears both port buffers before writing, so leftovers from an earlier
                // exchange cannot be taken for this reply.
                sendflag = Send(l_bytesendstr.ToArray());
                // Sendlen is set after Send returns but before ReceiveData, which is the only
                // place it is read.
                Sendlen = l_bytesendstr.Count;
                if (sendflag == false)
                {
                    Errflag = "Send data failed!";
                    com.Close();
                    return 0xFF;
                }
                if (flag)
                    out_time = 3000;
                // ReceiveData returns only the payload bytes. A write acknowledgement is taken to
                // be its first byte.
                byte[] l_bytedata = ReceiveData(out_time, txDd, offsetAdd, ref Errflag);
                // The 0xFF result is shared by every failure path, and Errflag holds the reason.
                if (l_bytedata.Length > 0)
                    return l_bytedata[0];
                else
                {
                    Errflag = "No response!";
                    return 0xFF;
                }
            }
            catch
            {
                Errflag = "Exception error!";
                return 0xFF;
            }
        }

        #endregion

        #region Method - ReadfromDriver

        /// <summary>
        /// 读default_str/读data_str
        /// </summary>
        /// <param name="CodeID">CodeID</param>
        /// <param name="offsetAdd">offsetAdd</param>
        /// <param name="Data">Data</param>
        /// <returns>读取数据</returns>
        public string ReadfromDriver(string CodeID, int offsetAdd, string Data, ref string ErrFlag)
        {
            try
            {
                ErrFlag = "";
                // Here the baud rate is set before the port is opened, so it is already in place
                // when Open runs.
                com.BaudRate = BaudRate;
                // If the open fails, the error text is set and an empty string is returned before
                // any frame is built.
                if (!com.IsOpen)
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

                var l_bytesendstr = new List<byte>();
                var l_sendbytes = new List<byte>();
                int out_time = 3300;
                byte[] bData = null;
                string DateNew = string.Empty;
                l_bytesendstr.Add(0x3A);
                l_bytesendstr.Add(Convert.ToByte(CodeID, 16));
                byte txDd = Convert.ToByte(CodeID, 16);
                bData = GetIntegerBytes(offsetAdd, 1);
                l_bytesendstr.Add(bData[0]);
                bData = GetIntegerBytes(Data.Length / 2, 1);
                l_bytesendstr.Add(bData[0]);
                bData = GetHexStringBytes(Data);
                l_bytesendstr.AddRange(bData);
                for (int i = 0; i < l_bytesendstr.Count - 1; i++)
                {
                    l_sendbytes.Add(l_bytesendstr[i + 1]);
                }
                byte checksum = GetCS(l_sendbytes.ToArray());
                l_bytesendstr.Add(checksum);
                l_bytesendstr.Add(0x0d);
                l_bytesendstr.Add(0x0a);
                // SendCode is set just before Send and before ReceiveData, which is all the
                // receiving code needs.
                SendCode = txDd;
                bool sendflag = Send(l_bytesendstr.ToArray());
                Sendlen = l_bytesendstr.Count;
                if (sendflag == false)
                {
                    ErrFlag = "Send data failed!";
                    com.Close();
                    return "";
                }
                if (flag)
                    out_time = 3000;

                // On any ReceiveData failure the array is empty, so the method returns "" and
                // ErrFlag holds the reason.
                byte[] l_bytedata = ReceiveData(out_time, txDd, offsetAdd, ref ErrFlag);
                foreach (var b in l_bytedata)
                {
                    // Convert.ToString with base 16 gives lowercase digits without leading zeros,
                    // so the result is lowercase hex. For example, bytes 0x05 and 0xAB give
                    // "05ab".
                    string c = Convert.ToString(b, 16);
                    if (c.Length < 2)
                    {
                        // A single digit is padded to two. For 0x05, "5" becomes "005", and its
                        // last two characters give "05".
                        c = "00" + c;
                        c = c.Substring(c.Length - 2, 2);
                    }
                    DateNew += c;
                }
                return DateNew;
            }
            catch
            {
                ErrFlag = "Exception error!";
                return "";
            }
        }

        #endregion

        #region Method - ReceiveData

        /// <summary>
        /// 串口接收数据, 供 WritetoDriver 及 ReadfromDriver 使用.
        /// </summary>
        /// <param name="delaytime">延时</param>
        /// <param name="codeID">指令码</param>
        /// <param name="Offset">起始地址</param>
        /// <param name="ErrFlag">error返回</param>
        private byte[] ReceiveData(int delaytime, byte codeID, int Offset, ref string ErrFlag)
        {
            // An empty array is the failure result, and every early return hands back this same
            // array.
            var l_bytereddata = new byte[0];
            try
            {
                byte[] l_bytedata = { };
                int datalength = 0;
                // delay_occur and timer1 are reset so that Receive starts with no timeout pending
                // from an earlier call.
                delay_occur = false;
                timer1.Enabled = false;
                if (!delay_occur)
                {
                    l_bytedata = Receive(delaytime);
                }
                // Eight bytes is the smallest possible frame (start, command, offset, length,
                // checksum, CR, LF, plus one data byte). Anything shorter, including an empty
                // read, is reported as a timeout.
                if (l_bytedata.Length < 8)
                {
                    ErrFlag = "Over time!";
                    return l_bytereddata;
                }

                // A reply whose command is not the sent command plus one sets an error that
                // includes the reply's first three bytes in hex, for example "3A1100". Processing
                // continues, and requests sent with command 0x21 skip this check.
                if ((codeID != 0x21) && (Convert.ToInt16(l_bytedata[1]) != Convert.ToInt16(codeID) + 1))
                {
                    ErrFlag = DALRIVIK.ClassLib.TransCtr.Translate("Response error") + GetHexString(l_bytedata).Substring(0, 6);
                }
                // Byte 3 of the reply is its payload length, and bytes 4 onward hold the payload.
                datalength = Convert.ToInt16(l_bytedata[3]);
                // The reply's address byte must equal the request's one-byte offset.
                byte[] l_bytedataoff = GetIntegerBytes(Offset, 1);
                if (l_bytedata[2] != l_bytedataoff[0])
                {
                    ErrFlag = "Address is error!";
                    return l_bytereddata;
                }
                // The checksum covers bytes 1 up to just before the checksum byte, which is the
                // third byte from the end, ahead of CR and LF. An 8-byte reply is checked over 4
                // bytes.
                var checklist = new byte[l_bytedata.Length - 4];
                for (int i = 0; i < l_bytedata.Length - 4; i++)
                {
                    checklist[i] = l_bytedata[i + 1];
                }
                byte checksum = GetCS(checklist);
                // The checksum is compared with the third byte from the end, matching the layout
                // used for sending.
                if (checksum != l_bytedata[l_bytedata.Length - 3])
                {
                    ErrFlag = "CS is error!";
                    return l_bytereddata;
                }
                // Copies datalength bytes starting at byte 4. If the length byte claims more bytes
                // than the reply holds, indexing throws and the catch puts the exception text in
                // ErrFlag.
                var l_bytereddata2 = new byte[datalength];
                for (int i = 0; i < datalength; i++)
                {
                    l_bytereddata2[i] = l_bytedata[i + 4];
                }
                return l_bytereddata2;
            }
            catch (Exception e)
            {
                ErrFlag = e.ToString();
                return l_bytereddata;
            }
        }

        #endregion

        #region Method - GetCS

        /// <summary>
        /// 获取检验和.
        /// </summary>
        /// <param name="bytes">用于求检验和的字节数组</param>
        private static byte GetCS(byte[] bytes)
        {
            // The byte sum wraps modulo 256. For example, 0xF0 + 0x20 gives 0x10.
            byte checksum = 0;
            for (int i = 0; i < bytes.Length; i++)
            {
                // Compound assignment on a byte narrows the result implicitly, so the sum wraps
                // instead of widening to int.
                checksum += bytes[i];
            }
            return checksum;
        }

        #endregion

        #region Method - GetHexString

        /// <summary>
        /// 获取十六进制的字符串.
        /// </summary>
        /// <param name="sendByteList">包含字节信息的列表</param>
        public string GetHexString(List<byte> sendByteList)
        {
            return string.Join("", sendByteList.ConvertAll(delegate(byte a)
                                                               {
                                                                   // The high nibble comes from a shift and the low
                                                                   // nibble from modulo 16. For example, 0x3A gives 3
                                                                   // and 10.
                                                                   int hexNumberHigh = a >> 4;
                                                                   int hexNumberLow = a % 16;
                                                                   // Values 10 to 15 become the letters 'A' to 'F', so
                                                                   // the output is uppercase hex with two characters
                                                                   // per byte. For example, 0x3A gives "3A" and 0x05
                                                                   // gives "05".
                                                                   string hexStrHigh = hexNumberHigh >= 10
                                                                                           ? Convert.ToString(
                                                                                               Convert.ToChar(
                                                                                                   hexNumberHigh - 10 +
                                                                                                   'A'))
                                                                                           : hexNumberHigh.ToString();
                                                                   string hexStrLow = hexNumberLow >= 10
                                                                                          ? Convert.ToString(
                                                                                              Convert.ToChar(
                                                                                                  hexNumberLow - 10 +
                                                                                                  'A'))
                                                                                          : hexNumberLow.ToString();
                                                                   return hexStrHigh + hexStrLow;
                                                               }).ToArray());
        }

        /// <summary>
        /// 获取十六进制的字符串.
        /// </summary>
        /// <param name="sendBytes">包含字节信息的列表</param>
        public string GetHexString(byte[] sendBytes)
        {
            // Copies the array into a list so the list overload can do the formatting. A null
            // array throws.
            return GetHexString(new List<byte>(sendBytes));
        }

        #endregion

        #region Method - GetIntegerBytes

        /// <summary>
        /// 获取整数的字节.
        /// </summary>
        /// <param name="dataInteger">整形整数</param>
        /// <param name="byteLength">整数字节数</param>
        /// <returns>整数字节数组</returns>
        public byte[] GetIntegerBytes(int dataInteger, int byteLength)
        {
            try
            {
                var l_bytesendstr = new List<byte>();
                // Emits the least significant byte first. For example, 0x1234 gives 0x34 and then
                // 0x12. Zero and negative values skip the loop and come out as zero padding only.
                while (dataInteger > 0)
                {
                    l_bytesendstr.Add(Convert.ToByte(dataInteger % 256));
                    dataInteger = dataInteger >> 8;
                }
                // Returns null when the value needs more bytes than requested, for example 300
                // with byteLength 1.
                if (l_bytesendstr.Count > byteLength)
                {
                    return null;
                }
                int l = l_bytesendstr.Count;
                // Pads the high end with zero bytes up to byteLength. For example, 5 with
                // byteLength 2 gives 05 00.
                for (int i = 0; i < byteLength - l; i++)
                {
                    l_bytesendstr.Add(0x00);
                }
                return l_bytesendstr.ToArray();
            }
            catch
            {
                return new byte[0];
            }
        }

        #endregion

        #region Method - GetHexStringBytes

        /// <summary>
        /// Get hex bytes
        /// </summary>
        /// <param name="hexString">hexString</param>
        /// <returns>返回字节数组</returns>
        public static byte[] GetHexStringBytes(string hexString)
        {
            try
            {
                // Spaces are removed and letters are upper-cased, so "0a 1b" is read as "0A1B".
                hexString = hexString.Trim().Replace(" ", "").ToUpper();
                var l_charhexstring = hexString.ToCharArray();
                bool l_boolison = true;
                byte l_chartress = 0;
                var l_bytereddata = new List<byte>();
                foreach (char chardata in l_charhexstring)
                {
                    int l_intnumber = 0;
                    // Any character that is not 0-9 or A-F throws, and the catch below returns an
                    // empty array for the whole string.
                    if ((chardata >= 'A') && (chardata <= 'F'))
                    {
                        l_intnumber = ((chardata - 'A') + 10);
                    }
                    else if ((chardata >= '0') && (chardata <= '9'))
                    {
                        l_intnumber = (chardata - '0');
                    }
                    else
                    {
                        throw new Exception("invaild input :" + hexString);
                    }
                    // Characters pair up high nibble then low nibble. For example, "1A" gives 16 *
                    // 1 + 10 = 0x1A. An odd final character is kept only as a pending high nibble
                    // and never added to the result.
                    if (l_boolison)
                    {
                        l_chartress = (byte)(16 * l_intnumber);
                        l_boolison = false;
                    }
                    else
                    {
                        l_chartress += (byte)l_intnumber;
                        l_bytereddata.Add(l_chartress);
                        l_boolison = true;
                    }
                }
                return l_bytereddata.ToArray();
            }
            catch (Exception)
            {
                // An empty array is returned on any failure, including a null input.
                return new byte[0];
            }
        }

        #endregion

        #region Method - MessageEr

        /// <summary>
        /// 通讯反应
        /// </summary>
        /// <returns>返回提示信息</returns>
        public string MessageEr(string ErrFlag)
        {
            string MessageDt = "";
            // Codes are matched after trimming. For example, " Er3 " gives "Password error!". Any
            // unmatched code, including an empty string, gives "Communication failed!", and a null
            // argument throws on Trim.
            if (ErrFlag.Trim() == "Er1") MessageDt = "Failed!";
            else if (ErrFlag.Trim() == "Er2") MessageDt = "No response!";
            else if (ErrFlag.Trim() == "Er3") MessageDt = "Password error!";
            else if (ErrFlag.Trim() == "Er4") MessageDt = "ID code error!";
            else if (ErrFlag.Trim() == "Er5") MessageDt = "Checkout error!";
            else if (ErrFlag.Trim() == "Er6") MessageDt = "Over time!";
            else if (ErrFlag.Trim() == "Er7") MessageDt = "not enough right,failed!";
            else MessageDt = "Communication failed!";
            return MessageDt;
        }

        #endregion

        #region Method - WriteLog

        /// <summary>
        /// insert pclog_str
        /// </summary>
        public static void WriteLog(string action, string result, string remark)
        {
            // The connection is created outside the try block so that the finally block can close
            // it whatever happens.
            OleDbConnection conn = new OleDbConnection();
            try
            {
                // The database file name is relative, so it is resolved against the process's
                // current working directory.
                conn.ConnectionString = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=hxdb.mdb";
                conn.Open();
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = conn;
                // OLE DB parameters are bound by position, not by name, so the AddWithValue calls
                // below must stay in the same order as the placeholders.
                cmd.CommandText =
                        "Insert into PCLog ([DateTime],Username,Event,Result,Remark) Values(@Datetime,@Username,@Action,@Result,@Remark)";
                // The timestamp is stored as text in the current culture's format, not as a date
                // value.
                cmd.Parameters.AddWithValue("@Datetime", DateTime.Now.ToString());
                cmd.Parameters.AddWithValue("@Username", (object)Username ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@Action", action);
                cmd.Parameters.AddWithValue("@Result", result);
                cmd.Parameters.AddWithValue("@Remark", remark);
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                // Any open or insert failure is swallowed, so the caller never learns whether the
                // log row was written.
                e.ToString();
            }
            finally
            {
                // The connection is closed whenever it did not end up closed, including after a
                // failed insert.
                if (conn.State != ConnectionState.Closed)
                {
                    conn.Close();
                }
            }
        }

        #endregion

        #region GetDateFormat

        /// <summary>
        /// Returns a date format string whose day, month and year order matches the current
        /// culture. Type 0 gives day and month only, 1 the full date, 2 adds HH:mm:ss, 3 does the
        /// same with a two-digit year, and any other type gives an empty string.
        /// </summary>
        public string GetDateFormat(int type)
        {
            int year = 2007;
            int month = 4;
            int day = 15;

            // A fixed date with distinct parts (year 2007, month 4, day 15) is formatted in the
            // current culture, so the position of each number in the text shows the culture's
            // field order.
            DateTime dt = new DateTime(year, month, day);
            String dtString = dt.ToString();

            string dtFormat = "";
            string dtFormat2 = "";
            string tempDtFormat = "";
            // For "4/15/2007 12:00:00 AM", m = 0, d = 2 and y = 5, so y > d > m selects
            // "MM-dd-yyyy". For "15.04.2007 00:00:00", d = 0, m = 4 and y = 6, which selects
            // "dd-MM-yyyy".
            int y = dtString.IndexOf(year.ToString());
            int m = dtString.IndexOf(month.ToString());
            int d = dtString.IndexOf(day.ToString());
            // Each branch tests one of the six possible orders of the three positions.
            if (y > m && m > d)
            {
                tempDtFormat = "dd-MM-yyyy";
                dtFormat2 = "dd-MM";
            }
            else if (y > d && d > m)
            {
                tempDtFormat = "MM-dd-yyyy";
                dtFormat2 = "MM-dd";
            }
            else if (m > y && y > d)
            {
                tempDtFormat = "dd-yyyy-MM";
                dtFormat2 = "dd-MM";
            }
            else if (m > d && d > y)
            {
                tempDtFormat = "yyyy-dd-MM";
                dtFormat2 = "dd-MM";
            }
            else if (d > y && y > m)
            {
                tempDtFormat = "MM-yyyy-dd";
                dtFormat2 = "MM-dd";
            }
            else if (d > m && m > y)
            {
                tempDtFormat = "yyyy-MM-dd";
                dtFormat2 = "MM-dd";
            }
            else
            {
                // The fallback applies when no strict order is found, for example when some parts
                // are missing from the text and IndexOf returns -1 for each of them.
                tempDtFormat = "dd-MM-yyyy";
                dtFormat2 = "dd-MM";
            }

            // The type number picks between the short form, the full date, and the full date with
            // a time.
            switch (type)
            {
                case 0:
                    dtFormat = dtFormat2;
                    break;
                case 1:
                    dtFormat = tempDtFormat;
                    break;
                case 2:
                    dtFormat = tempDtFormat + " " + "HH:mm:ss";
                    break;
                case 3:
                    dtFormat = tempDtFormat + " " + "HH:mm:ss";
                    // Replacing "yyyy" with "yy" keeps the field order but shortens the year. For
                    // example, "MM-dd-yyyy HH:mm:ss" becomes "MM-dd-yy HH:mm:ss".
                    dtFormat = dtFormat.Replace("yyyy", "yy");
                    break;
                default:
                    dtFormat = "";
                    break;
            }
            return dtFormat;
        }

        #endregion
    }

    #endregion
}
