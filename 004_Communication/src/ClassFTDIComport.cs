/*
 * Drives an FTDI USB serial device through FTD2XX_NET for a request/reply protocol built from byte
 * frames. Callers set the static GetSerialName, and BaudRate if needed, then call WritetoDriver or
 * ReadfromDriver. Each of these builds a frame and sends it with TransmitData, which opens and
 * configures the device on first use, and then ReceiveData waits for the reply and checks it.
 * Receive polls the device until it recognises a complete reply or timer1 fires. It relies on the
 * SendCode field and the static Sendlen that the senders set, using them to recognise the reply
 * and to size its reads. The fixed-frame methods such as EndFrame each send one canned frame,
 * pause, and then close the device through CloseSerialNumber.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FTD2XX_NET;
using System.Threading;
using System.Timers;
using CommonTimerFun.ClassLib;

namespace Communication
{
    public class ClassFTDIComport
    {
        static public String Username = null;
        /// <summary>
        /// SetCom applies this each time TransmitData opens the device; it is static, so one value
        /// serves every instance.
        /// </summary>
        static public Int32 BaudRate = 9600;
        /// <summary>
        /// Length of the last frame sent; it is static, so all instances share it. Receive reads up
        /// to Sendlen + 12 bytes per poll, and uses Sendlen + 8 to tell when a copy of the request
        /// plus a reply has arrived.
        /// </summary>
        static private Int32 Sendlen = 0;
        /// <summary>
        /// When true, WritetoDriver and ReadfromDriver wait up to 1000 ms for a reply instead of
        /// 3300 ms.
        /// </summary>
        public Boolean flag = false;

        /// <summary>
        /// Serial number used by OpenSerialNumber; while it is empty, neither opening nor closing
        /// touches the device, and both report an error.
        /// </summary>
        public static String GetSerialName = "";

        /// <summary>
        /// Set by the Elapsed handlers, which run on a timer thread; Receive's poll loop stops once
        /// it becomes true.
        /// </summary>
        private Boolean delay_occur = false;
        /// <summary>
        /// Code byte of the last request; Receive compares reply byte 1 with it, and with it plus
        /// one, to recognise a finished reply.
        /// </summary>
        private Byte SendCode;

        /// <summary>
        /// Status of the most recent FTDI call; error texts include it, so a text built without a
        /// new call shows an older status.
        /// </summary>
        private FTD2XX_NET.FTDI.FT_STATUS ftStatus = FTDI.FT_STATUS.FT_OK;
        private UInt32 ftdiDeviceCount = 0;
        private UInt32 numBytesWritten = 0;
        private System.Timers.Timer timer1 = new System.Timers.Timer();
        private System.Timers.Timer timer2 = new System.Timers.Timer();

        /// <summary>
        /// Reused by every Receive call: it is cleared at the start and returned as an array copy.
        /// </summary>
        private List<Byte> receivedDataList = new List<byte>();
        FTDI myFtdiDevice = new FTDI();

        /// <summary>
        /// Elapsed handler for timer1: it marks the wait as expired and disables the timer, so the
        /// timer fires once per Receive.
        /// </summary>
        private void OnTimedEvent(Object sender, EventArgs e)
        {
            delay_occur = true;
            timer1.Enabled = false;
        }

        private void OnTimedEvent2(Object sender, EventArgs e){
            delay_occur = true;
            timer2.Enabled = false;
        }

        /// <summary>
        /// Returns the COM port name the driver reports for the device, or an empty string when the
        /// call fails.
        /// </summary>
        public String GetCOMPortName()
        {
            String comname = "";
            ftStatus = myFtdiDevice.GetCOMPort(out comname);

            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                return "";
            }
            else
            {
                return comname;
            }
        }

        /// <summary>
        /// Lists the serial numbers of the attached FTDI devices, one per device in driver order.
        /// It returns null with a translated Errstr when the count can't be read, when no device is
        /// attached, or when the list call fails.
        /// </summary>
        public String[] GetFIDIDeviceList(ref String Errstr)
        {
            Errstr = "";

            // Determine the number of FTDI devices connected to the machine
            ftStatus = myFtdiDevice.GetNumberOfDevices(ref ftdiDeviceCount);
            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK || ftdiDeviceCount == 0)
            {
                Errstr = "The Device is error".Translate();
                return null;
            }
            // Sized from the count just read, so GetDeviceList has one node per device to fill.
            FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList = new FTDI.FT_DEVICE_INFO_NODE[ftdiDeviceCount];
            ftStatus = myFtdiDevice.GetDeviceList(ftdiDeviceList);
            if (ftStatus == FTDI.FT_STATUS.FT_OK)
            {
                String[] deviceList = new String[ftdiDeviceCount];
                for (int i = 0; i < ftdiDeviceCount; i++)
                    deviceList[i] = ftdiDeviceList[i].SerialNumber.ToString();
                return deviceList;
            }
            Errstr = "The Device is error".Translate();
            return null;
        }

        /// <summary>
        /// Opens the device whose serial number is GetSerialName; ERR stays empty on success. With
        /// no serial number set, no FTDI call is made, so ERR carries the status left by an earlier
        /// call.
        /// </summary>
        public void OpenSerialNumber(ref String ERR)
        {
            ERR = "";
            if (GetSerialName != "")
            {
                ftStatus = myFtdiDevice.OpenBySerialNumber(GetSerialName);

                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    ERR = "Failed to open device (error".Translate() + " " + ftStatus.ToString() + ")";
                }
            }
            else
                ERR = "Failed to open device (error".Translate() + " " + ftStatus.ToString() + ")";
        }

        /// <summary>
        /// Closes only when GetSerialName is set and the device is open; an already closed device
        /// is not an error, but an empty serial name is.
        /// </summary>
        public void CloseSerialNumber(ref String ERR)
        {
            ERR = "";
            if (GetSerialName != "")
            {
                if (myFtdiDevice.IsOpen)
                {
                    ftStatus = myFtdiDevice.Close();

                    if (ftStatus != FTDI.FT_STATUS.FT_OK)
                    {
                        ERR = "Failed to close device (error".Translate() + " " + ftStatus.ToString() + ")";
                    }
                }
            }
            else
                ERR = "Failed to close device (error".Translate() + " " + ftStatus.ToString() + ")";
        }

        /// <summary>
        /// Wraps CloseSerialNumber so the error text comes back as the return value; an empty
        /// string means success.
        /// </summary>
        public String ClosePort()
        {
            String ERR = "";
            CloseSerialNumber(ref ERR);
            return ERR;
        }

        /// <summary>
        /// Configures an open device: the baud rate from BaudRate, then 8 data bits, 2 stop bits
        /// and no parity. A baud failure returns at once, so the data format is left as it was.
        /// </summary>
        public void SetCom(ref String ERR)
        {
            ERR = "";

            ftStatus = myFtdiDevice.SetBaudRate((UInt32)BaudRate);
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                ERR = "Failed to set Baud rate (error".Translate() + " " + ftStatus.ToString() + ")";
                return;
            }

            // Set data characteristics - Data bits, Stop bits, Parity
            ftStatus = myFtdiDevice.SetDataCharacteristics(FTDI.FT_DATA_BITS.FT_BITS_8,
                                                           FTDI.FT_STOP_BITS.FT_STOP_BITS_2,
                                                           FTDI.FT_PARITY.FT_PARITY_NONE);
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                ERR = "Failed to set data characteristics (error".Translate() + " " + ftStatus.ToString() + ")";
            }
        }

        /// <summary>
        /// Switches the format to 8 data bits, 1 stop bit and no parity, leaving the baud rate
        /// alone; ERR is written only on failure, so it keeps any earlier text on success.
        /// </summary>
        public void ReadSetCom(ref String ERR)
        {
            ftStatus = myFtdiDevice.SetDataCharacteristics(FTDI.FT_DATA_BITS.FT_BITS_8,
                                                           FTDI.FT_STOP_BITS.FT_STOP_BITS_1,
                                                           FTDI.FT_PARITY.FT_PARITY_NONE);
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                ERR = "Failed to set data characteristics (error".Translate() + " " + ftStatus.ToString() + ")";
            }
        }

        /// <summary>
        /// Writes SendData as one block, opening and configuring the device first if it is closed,
        /// so every frame sender can run without an explicit open.
        /// </summary>
        public void TransmitData(Byte[] SendData, ref String ERR)
        {
            ERR = "";

            // Send SendData bytes to the device
            if (!myFtdiDevice.IsOpen)
            {
                OpenSerialNumber(ref ERR);
                // SetCom clears ERR first, so a message from OpenSerialNumber is replaced by what
                // SetCom, and then Write, report.
                this.SetCom(ref ERR);
            }

            // Success is judged by the returned status alone; numBytesWritten is filled by the
            // driver.
            ftStatus = myFtdiDevice.Write(SendData, SendData.Length, ref numBytesWritten);
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                ERR = "Failed to write to device (error".Translate() + " " + ftStatus.ToString() + ")";
            }
        }

        /// <summary>
        /// Sends a fixed eight-byte frame with the same layout WritetoDriver builds. Its sixth byte
        /// is the GetCS sum of bytes two to five: 0x21 + 0x00 + 0x01 + 0x02 = 0x24. It then waits
        /// 200 ms and closes; ERR is local, so failures never reach the caller.
        /// </summary>
        public void EndFrame()
        {
            String ERR = "";
            List<Byte> EndFrameDataList = new List<byte>();
            EndFrameDataList.Add((Byte)0x3A);
            EndFrameDataList.Add((Byte)0x21);
            EndFrameDataList.Add((Byte)0x00);
            EndFrameDataList.Add((Byte)0x01);
            EndFrameDataList.Add((Byte)0x02);
            EndFrameDataList.Add((Byte)0x24);
            EndFrameDataList.Add((Byte)0x0D);
            EndFrameDataList.Add((Byte)0x0A);

            TransmitData(EndFrameDataList.ToArray(), ref ERR);
            Thread.Sleep(200);
            CloseSerialNumber(ref ERR);
        }

        /// <summary>
        /// Same send, wait and close pattern as EndFrame, with its own frame and a 50 ms pause; the
        /// checksum byte is again the sum of bytes two to five (0xF0 + 0x00 + 0x01 + 0x01 = 0xF2).
        /// </summary>
        public void EndLineFrame()
        {
            String ERR = "";
            List<Byte> EndFrameDataList = new List<byte>();
            EndFrameDataList.Add((Byte)0x3A);
            EndFrameDataList.Add((Byte)0xF0);
            EndFrameDataList.Add((Byte)0x00);
            EndFrameDataList.Add((Byte)0x01);
            EndFrameDataList.Add((Byte)0x01);
            EndFrameDataList.Add((Byte)0xF2);
            EndFrameDataList.Add((Byte)0x0D);
            EndFrameDataList.Add((Byte)0x0A);

            TransmitData(EndFrameDataList.ToArray(), ref ERR);
            Thread.Sleep(50);
            CloseSerialNumber(ref ERR);
        }

        /// <summary>
        /// Differs from EndLineFrame only in the fifth byte and the checksum that follows from it
        /// (0xF0 + 0x01 + 0x03 = 0xF4); errors are likewise dropped.
        /// </summary>
        public void ErrorEndFrame()
        {
            String ERR = "";
            List<Byte> EndFrameDataList = new List<byte>();
            EndFrameDataList.Add((Byte)0x3A);
            EndFrameDataList.Add((Byte)0xF0);
            EndFrameDataList.Add((Byte)0x00);
            EndFrameDataList.Add((Byte)0x01);
            EndFrameDataList.Add((Byte)0x03);
            EndFrameDataList.Add((Byte)0xF4);
            EndFrameDataList.Add((Byte)0x0D);
            EndFrameDataList.Add((Byte)0x0A);

            TransmitData(EndFrameDataList.ToArray(), ref ERR);
            Thread.Sleep(50);
            CloseSerialNumber(ref ERR);
        }
        /// <summary>
        /// Same pattern again; the fifth byte is 0x04, so the checksum is 0xF0 + 0x01 + 0x04 =
        /// 0xF5.
        /// </summary>
        public void ErrorSeriesEndFrame()
        {
            String ERR = "";
            List<Byte> EndFrameDataList = new List<byte>();
            EndFrameDataList.Add((Byte)0x3A);
            EndFrameDataList.Add((Byte)0xF0);
            EndFrameDataList.Add((Byte)0x00);
            EndFrameDataList.Add((Byte)0x01);
            EndFrameDataList.Add((Byte)0x04);
            EndFrameDataList.Add((Byte)0xF5);
            EndFrameDataList.Add((Byte)0x0D);
            EndFrameDataList.Add((Byte)0x0A);

            TransmitData(EndFrameDataList.ToArray(), ref ERR);
            Thread.Sleep(50);
            CloseSerialNumber(ref ERR);
        }
        /// <summary>
        /// Same pattern; the fifth byte is 0x00, giving the checksum 0xF1.
        /// </summary>
        public void EndOffLineFrame()
        {
            String ERR = "";
            List<Byte> EndFrameDataList = new List<byte>();
            EndFrameDataList.Add((Byte)0x3A);
            EndFrameDataList.Add((Byte)0xF0);
            EndFrameDataList.Add((Byte)0x00);
            EndFrameDataList.Add((Byte)0x01);
            EndFrameDataList.Add((Byte)0x00);
            EndFrameDataList.Add((Byte)0xF1);
            EndFrameDataList.Add((Byte)0x0D);
            EndFrameDataList.Add((Byte)0x0A);

            TransmitData(EndFrameDataList.ToArray(), ref ERR);
            Thread.Sleep(50);
            CloseSerialNumber(ref ERR);
        }
        /// <summary>
        /// Same pattern with its own frame and a 50 ms pause; the checksum byte 0x3A is 0x39 + 0x00
        /// + 0x01 + 0x00.
        /// </summary>
        public void ResetFrame()//复位
        {
            String ERR = "";
            List<Byte> EndFrameDataList = new List<byte>();
            EndFrameDataList.Add((Byte)0x3A);
            EndFrameDataList.Add((Byte)0x39);
            EndFrameDataList.Add((Byte)0x00);
            EndFrameDataList.Add((Byte)0x01);
            EndFrameDataList.Add((Byte)0x00);
            EndFrameDataList.Add((Byte)0x3A);
            EndFrameDataList.Add((Byte)0x0D);
            EndFrameDataList.Add((Byte)0x0A);

            TransmitData(EndFrameDataList.ToArray(), ref ERR);
            Thread.Sleep(50);
            CloseSerialNumber(ref ERR);
        }

        /// <summary>
        /// Sends one request and returns the first data byte of the checked reply, or 0xFF with
        /// Errflag set on a failed send, no usable reply, or an exception. The frame is a fixed
        /// lead byte, CodeID parsed as hex, the offset byte, the data length, the data, a GetCS
        /// checksum and two fixed trailing bytes. Example: CodeID "20", offset 5 and Data "0A0B"
        /// give 3A 20 05 02 0A 0B, then 0x20+0x05+0x02+0x0A+0x0B = 0x3C, then 0D 0A.
        /// </summary>
        public byte WritetoDriver(String CodeID, int offsetAdd, String Data, ref String Errflag)
        {
            try
            {
                Errflag = "";
                int DelayTime = 3300;
                List<Byte> sendByteList = new List<Byte>();
                List<Byte> CSList = new List<Byte>();

                Byte[] dataInteger;
                sendByteList.Add((Byte)0x3A);
                // Convert.ToByte throws for a CodeID that isn't a single hex byte, and the catch
                // turns that into 0xFF.
                sendByteList.Add(Convert.ToByte(CodeID, 16));

                Byte OBCodeID = Convert.ToByte(CodeID, 16);
                SendCode = OBCodeID;

                // GetIntegerBytes returns null for offsets above 255, so indexing it throws and
                // the call ends with "Exception error!"; negative offsets become 0.
                dataInteger = GetIntegerBytes(offsetAdd, 1);
                sendByteList.Add((Byte)dataInteger[0]);
                // The length byte is half the character count of Data, which is the number of hex
                // digit pairs it holds.
                dataInteger = GetIntegerBytes(Data.Length / 2, 1);
                sendByteList.Add((Byte)dataInteger[0]);
                dataInteger = GetHexStringBytes(Data);
                sendByteList.AddRange(dataInteger);


                // Takes every byte after the lead byte, so the checksum covers the code, offset,
                // length and data.
                for (int j = 0; j < sendByteList.Count - 1; j++)
                {
                    CSList.Add(sendByteList[j + 1]);
                }

                Byte CSdata = GetCS(CSList.ToArray());
                sendByteList.Add(CSdata);
                sendByteList.Add((Byte)0x0D);
                sendByteList.Add((Byte)0x0A);

                TransmitData(sendByteList.ToArray(), ref Errflag);
                // Here Sendlen is set after the write, while ReadfromDriver sets it before;
                // Receive reads it only later, so either order works.
                Sendlen = sendByteList.Count;

                // Closing on a failed send makes the next TransmitData reopen and reconfigure the
                // device; the close result in Errflag is then replaced by the fixed message.
                if (Errflag != "")
                {
                    CloseSerialNumber(ref Errflag);
                    Errflag = "Send data failed!";
                    return 255;
                }

                if (flag == true)
                    DelayTime = 1000;
                // An empty result, whether the reply was rejected or held zero data bytes, becomes
                // "No response!" and replaces ReceiveData's more specific text. A reply whose code
                // byte didn't match still returns its data byte, with Errflag holding the response
                // error.
                Byte[] ReceiveByteData = ReceiveData(DelayTime, OBCodeID, offsetAdd, ref Errflag);

                if (ReceiveByteData.Length > 0)
                    return ReceiveByteData[0];
                Errflag = "No response!";
                return 0xFF;
            }
            catch
            {
                Errflag = "Exception error!";
                return 0xFF;
            }
        }

        /// <summary>
        /// Sends the same kind of request as WritetoDriver, but returns all the reply data as a hex
        /// string of two lowercase digits per byte. It returns an empty string on a failed send, a
        /// rejected reply or an exception.
        /// </summary>
        public String ReadfromDriver(String CodeID, int offsetAdd, String Data, ref String ErrFlag)
        {
            try
            {
                ErrFlag = "";

                List<Byte> TransByteList = new List<Byte>();
                List<Byte> CSList = new List<Byte>();

                int DelayTime = 3300;
                Byte[] dataInteger;
                String StrByte = String.Empty, StrTmp;
                TransByteList.Add((Byte)0x3A);
                TransByteList.Add(Convert.ToByte(CodeID, 16));

                Byte OBCodeID = Convert.ToByte(CodeID, 16);

                dataInteger = GetIntegerBytes(offsetAdd, 1);
                TransByteList.Add((Byte)dataInteger[0]);
                dataInteger = GetIntegerBytes(Data.Length / 2, 1);
                TransByteList.Add((Byte)dataInteger[0]);
                dataInteger = GetHexStringBytes(Data);
                TransByteList.AddRange(dataInteger);


                for (int j = 0; j < TransByteList.Count - 1; j++)
                {
                    CSList.Add(TransByteList[j + 1]);
                }
                
                Byte CSdata = GetCS(CSList.ToArray());
                TransByteList.Add(CSdata);
                TransByteList.Add((Byte)0x0D);
                TransByteList.Add((Byte)0x0A);

                // As in WritetoDriver, Receive sizes its reads from the length of this frame.
                Sendlen = TransByteList.Count;
                SendCode = OBCodeID;
                TransmitData(TransByteList.ToArray(), ref ErrFlag);

                if (ErrFlag != "")
                {
                    CloseSerialNumber(ref ErrFlag);
                    ErrFlag = "Send data failed!";
                    return "";
                }

                if (flag == true)
                    DelayTime = 1000;
                Byte[] ReceiveByteData = ReceiveData(DelayTime, OBCodeID, offsetAdd, ref ErrFlag);

                // Convert.ToString(b, 16) drops leading zeros and uses lowercase letters, so
                // single digits are padded: 0x05 gives "5", then "005", then "05"; 0xAB stays
                // "ab".
                foreach (Byte StrData in ReceiveByteData)
                {
                    StrTmp = Convert.ToString(StrData, 16);
                    if (StrTmp.Length < 2)
                    {
                        StrTmp = "00" + StrTmp;
                        StrTmp = StrTmp.Substring(StrTmp.Length - 2, 2);
                    }
                    StrByte = StrByte + StrTmp;
                }
                return StrByte;
            }
            catch
            {
                ErrFlag = "Exception error!";
                return "";
            }
        }

         /// <summary>
         /// Waits for a reply through Receive and checks it, returning only its data bytes; every
         /// rejection returns an empty array with ErrFlag set. The checks run in order: at least
         /// eight bytes, then a reply code of codeID + 1, then the offset byte equal to Offset,
         /// then the checksum. The code check is skipped for 0x21, and a mismatch is only recorded
         /// and does not stop parsing.
         /// </summary>
         Byte[] ReceiveData(int delaytime, Byte codeID, int Offset ,ref String ErrFlag)
         {
             Byte[] rtnByteData = new Byte[0];
             try{
                 Byte[] tempReceiveByteData = null;

                 byte Datalength = 0;

                 delay_occur = false;
                 this.timer1.Enabled = false;

                 if (!delay_occur)
                 {
                     tempReceiveByteData = this.Receive(delaytime);
                  }

                 // Eight bytes is the shortest frame with one data byte: lead, code, offset,
                 // length, one data byte, checksum and the two trailing bytes.
                 if (tempReceiveByteData.Length < 8)
                 {
                     ErrFlag = "Over time!";
                     return rtnByteData;
                 }

                 if (codeID != 0x21 && (Convert.ToInt16(tempReceiveByteData[1])
                     != (Convert.ToInt16(codeID) + 1)))
                 {
                     ErrFlag = "Response error".Translate() + GetHexString(tempReceiveByteData).Substring(0, 6);
                 }

                 // The length comes from the reply itself; if it claims more bytes than arrived,
                 // the copy below throws and the catch returns an empty array with the exception
                 // text.
                 Datalength = System.Convert.ToByte(tempReceiveByteData[3]);

                 Byte[] CSdata = GetIntegerBytes(Offset, 1);
                 if (tempReceiveByteData[2] != CSdata[0])
                 {
                     ErrFlag = "Address is error!";
                     return rtnByteData;
                 }

                 // The checksum covers bytes 1 to Length - 4, which excludes the lead byte, the
                 // checksum and the two trailing bytes. Example: for 3A 21 05 01 07 2E 0D 0A, the
                 // sum 0x21 + 0x05 + 0x01 + 0x07 = 0x2E must equal byte 5.
                 Byte[] tempstrCSData = new Byte[tempReceiveByteData.Length - 4];
                 
                 for (int j = 0; j < tempReceiveByteData.Length - 4; j++)
                 {
                     tempstrCSData[j] = tempReceiveByteData[j + 1];
                 }

                 if (GetCS(tempstrCSData) != tempReceiveByteData[tempReceiveByteData.Length-3]) 
                 {
                     ErrFlag = "CS is error!";
                     return rtnByteData;
                 }
                
                 Byte[] RetnByteData = new Byte[Datalength];

                 for (int i = 0; i < Datalength; i++)
                 {
                     RetnByteData[i] = tempReceiveByteData[i + 4];
                 }

                 return RetnByteData;

             }//异常处理
             catch (Exception e)
             {
                 ErrFlag = e.ToString();
                 return rtnByteData;
             }
          }

        /// <summary>
        /// Polls the device until it recognises a complete reply or timer1 elapses after delaytime
        /// ms, and returns whatever was collected, which may be partial or empty. A reply is
        /// complete when it ends in the bytes 13, 10 and its byte 1 is SendCode + 1, 0x21 or 0xF0.
        /// When byte 1 is SendCode, the buffer begins with a copy of the request, and that copy is
        /// cut off once at least Sendlen + 8 bytes are in.
        /// </summary>
        private Byte[] Receive(int delaytime)
         {  
            bool breakcircle = false;
            receivedDataList.Clear();
             delay_occur = false;
             
             try
             {
                timer1.Interval = delaytime;
                delay_occur  = false;
                this.timer1.Enabled = true;
                // The handler is removed before it is added, so only one is ever attached.
                timer1.Elapsed -= new System.Timers.ElapsedEventHandler(this.OnTimedEvent);
                timer1.Elapsed += new System.Timers.ElapsedEventHandler(this.OnTimedEvent);

                // Gives the device 80 ms before the first read; this pause counts against the
                // timer, which is already running.
                Thread.Sleep(80);
                UInt32 numBytes = 0;
                // Each read asks for up to Sendlen + 12 bytes; a reply spread over several polls
                // is appended piece by piece.
                uint RxLength = (uint)(Sendlen + 12);
                while(!delay_occur && !breakcircle)
                {                                      
                    Byte[] buf = new Byte[Sendlen + 12];

                    // A 1 ms read timeout keeps each Read short, so the loop rechecks delay_occur
                    // often; the loop is a busy poll bounded by delaytime.
                    ftStatus = myFtdiDevice.SetTimeouts(1, 0);
                    ftStatus = myFtdiDevice.Read(buf, RxLength, ref numBytes);

                    if (numBytes > 0)
                    {
                        for (int i = 0; i < numBytes; i++)
                        {
                            receivedDataList.Add(buf[i]);

                        }
                        if (receivedDataList.Count > 2)
                        {
                            if (Convert.ToInt16(receivedDataList[1]) == (Convert.ToInt16(SendCode) + 1) &&
                                receivedDataList[receivedDataList.Count - 2] == 13 && receivedDataList[receivedDataList.Count - 1] == 10)
                            {
                                breakcircle = true;
                            }
                            else if (receivedDataList[1] == SendCode && receivedDataList.Count >= (Sendlen + 8) && receivedDataList[receivedDataList.Count - 1] == 10 &&
                                            receivedDataList[receivedDataList.Count - 2] == 13)
                            {
                                // The copied request's length byte sits at index 3, and removing
                                // length + 7 bytes drops the whole copy. Example: a request with
                                // two data bytes is 9 bytes long, so indexes 0 to 8 go and the
                                // reply starts at index 0.
                                int Position = Convert.ToInt16(receivedDataList[3]);
                                receivedDataList.RemoveRange(0, Position + 7);
                                breakcircle = true;
                            }
                            else if (receivedDataList[1] == 0x21 && receivedDataList[receivedDataList.Count - 1] == 10 &&
                                            receivedDataList[receivedDataList.Count - 2] == 13)
                            {
                                breakcircle = true;
                            }
                            else if (receivedDataList[1] == 0xF0 && receivedDataList[receivedDataList.Count - 1] == 10 &&
                                            receivedDataList[receivedDataList.Count - 2] == 13)
                            {
                                breakcircle = true;
                            }
                            else
                                breakcircle = false;
                        }
                        else
                            breakcircle = false;
                    }
                    else
                    {
                        // When a poll returns no bytes and the last request code was 0x41, the
                        // wait ends at once instead of running to the timer; any other code keeps
                        // polling.
                        if (SendCode == 0x41)
                            breakcircle = true;
                        else
                            breakcircle = false;
                    }
                }
            }
            catch
            {
            }

             // Reached after both a normal exit and an exception in the loop, so the timer is
             // stopped either way.
             this.timer1.Enabled = false;

             return receivedDataList.ToArray();
         }

        /// <summary>
        /// An 8-bit sum that wraps past 255: 0xF0 + 0x20 gives 0x10.
        /// </summary>
        private static Byte GetCS(Byte[] bytes)  //校验和
         {
             Byte totalchcksum = 0 ;
             for (int i = 0; i < bytes.Length; i++)
             {
                 totalchcksum = (Byte)(totalchcksum + bytes[i]);
             }
             return totalchcksum;
         }

        /// <summary>
        /// Formats each byte as two uppercase hex digits from its high and low nibbles; values 10
        /// to 15 map to 'A' to 'F' through character code 65. Example: 0x3C splits into 3 and 12,
        /// giving "3C".
        /// </summary>
        public String GetHexString(List<byte> sendByteList)
        {
            return string.Join("",
                sendByteList.ConvertAll<String>(
                    (byte a) =>
                    {
                        int AA = a / 16, BB = a % 16;
                        String StrA = AA >= 10 ? Convert.ToString(Convert.ToChar(AA - 10 + 65)) : AA.ToString();
                        String StrB = BB >= 10 ? Convert.ToString(Convert.ToChar(BB - 10 + 65)) : BB.ToString();

                        return StrA + StrB;
                    }).ToArray());
        }

        public String GetHexString(Byte[] sendBytes)
        {
            return GetHexString(new List<Byte>(sendBytes));
        }

        /// <summary>
        /// Splits a non-negative integer into little-endian bytes, padded with zeros to byteLength.
        /// It returns null when more than byteLength bytes are needed; for example, 300 with length
        /// 1 needs 2C 01. Zero and negative values give all zeros, since the loop doesn't run.
        /// </summary>
        public Byte[] GetIntegerBytes(int dataInteger, int byteLength)
        {
            try
            {
                List<Byte> tempByteList = new List<byte>();
                while (dataInteger > 0)
                {
                    tempByteList.Add(Convert.ToByte(dataInteger % 256));
                    dataInteger = dataInteger >> 8;
                }
                if (tempByteList.Count > byteLength)
                    return null;
                int CntByte = tempByteList.Count;
                for (int i = 0; i < byteLength - CntByte; i++)
                {
                    tempByteList.Add((Byte)0);
                }
                return tempByteList.ToArray();
            }
            catch
            {
                return new Byte[0];
            }
        }

        /// <summary>
        /// Parses a hex string two digits per byte after removing spaces and uppercasing. A
        /// trailing odd digit is dropped, so "a 1f" gives only A1, and any non-hex character makes
        /// the whole result empty.
        /// </summary>
        public static Byte[] GetHexStringBytes(String hexString)
        {
            try
            {
                hexString = hexString.Trim().Replace(" ", "").ToUpper();
                char[] X = hexString.ToCharArray();
                // This local, separate from the field, marks that the next digit is a high nibble.
                bool flag = true;

                byte ValueEven = 0;
                List<byte> returnByteList = new List<byte>();
                foreach (char oneChar in X)
                {
                    int value = 0;
                    if ((oneChar >= 'A') && (oneChar <= 'F'))
                    {
                        value = ((oneChar - 'A') + 10);
                    }
                    else if ((oneChar >= '0') && (oneChar <= '9'))
                    {
                        value = oneChar - '0';
                    }
                    else
                    {
                        throw new Exception("invaild input :" + hexString);
                    }
                    if (flag)
                    {
                        ValueEven = (byte)(16 * value);
                        flag = false;
                    }
                    else
                    {
                        ValueEven = (byte)(ValueEven + value);
                        returnByteList.Add(ValueEven);
                        flag = true;
                    }
                }
                return returnByteList.ToArray();
            }
            catch(Exception)
            {
                return new Byte[0];
            }
        }
    }
}
