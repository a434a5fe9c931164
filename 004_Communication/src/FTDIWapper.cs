/*
 * Talks to an FTDI USB serial device through FTD2XX_NET, using frames made of a 0x3A start byte, a
 * command code, an address byte, a length byte, the payload, an additive checksum and CR LF.
 * TransmitData opens the device by GetSerialName and sets 9600 8N1 when it is not already open,
 * then writes the frame. ProgrammTransmit and ReadfromTransmit build a frame, store SendCode and
 * the static Sendlen, and then call ReceiveData. ReceiveData uses Receive to poll reads until a
 * full frame arrives or timer1 expires, then checks the reply's code, address and checksum.
 * GetSerialName must be set before any send, and the fixed-frame methods close the device after
 * each send.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Timers;
using CommonTimerFun.ClassLib;
using FTD2XX_NET;
using communication;

namespace Communication
{
    public class FTDIWapper : INfcFEIGWapper
    {
        #region Defines
        /// <summary>
        /// timer1 limits how long Receive polls; its Elapsed handler sets delay_occur.
        /// </summary>
        private Timer timer1 = new Timer();
        private Timer timer2 = new Timer();
        /// <summary>
        /// Volatile because OnTimedEvent writes this flag on a timer thread while the Receive loop
        /// reads it on the caller's thread.
        /// </summary>
        private volatile bool delay_occur;
        private int BaudRate = 9600;
        private string ReaderName = "FTDI";        
        private List<byte> receivedDataList = new List<byte>();
        /// <summary>
        /// The command code of the last frame sent; Receive uses it to recognise the reply (code +
        /// 1) or an echo of the sent frame (same code).
        /// </summary>
        private byte SendCode;
        /// <summary>
        /// Static, so every FTDIWapper instance shares it; it sizes the read buffer in Receive and
        /// is set just before each receive.
        /// </summary>
        private static int Sendlen;
        private FTDI myFtdiDevice = new FTDI();
        private FTDI.FT_STATUS ftStatus ;
        private uint ftdiDeviceCount;
        private uint numBytesWritten;

        #endregion
        #region Interface
        public uint NFCReaderDeviceID { get; set; }
        /// <summary>
        /// FEIGUID, ChipAFI, ChipMemSize, ChipICRef, FEIGDeviceName and DicScanReader only
        /// satisfy the interface and read as their defaults.
        /// </summary>
        public string FEIGUID { get; }
        public byte ChipAFI { get; }
        public uint ChipMemSize { get; }
        public byte ChipICRef { get; }
        public List<string> FEIGDeviceName { get; }
        public bool Comflag { get; set; }
        /// <summary>
        /// Always "FTDI", taken from the ReaderName field.
        /// </summary>
        public string ReaderNameInterface { get { return ReaderName; } }
        public string GetSerialName { get; set; }
        #endregion 

        #region Functions
        /// <summary>
        /// Runs once the receive timeout has passed: it ends the Receive polling loop and stops the
        /// timer so that it does not fire again.
        /// </summary>
        private void OnTimedEvent(Object sender, EventArgs e)
        {
            delay_occur = true;
            timer1.Enabled = false;
        }

        private void OnTimedEvent2(Object sender, EventArgs e)
        {
            delay_occur = true;
            timer2.Enabled = false;
        }
        #region FTDI USB Serial number 
        /// <summary>
        /// Returns the COM port name that the driver reports for the device, or "" when the driver
        /// call fails.
        /// </summary>
        public string GetCOMPortName()
        {
            string comport = "";
            ftStatus = myFtdiDevice.GetCOMPort(out comport);
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                return "";
            }
            else
            {
                return comport;
            }
        }
        /// <summary>
        /// Returns the serial numbers of all attached FTDI devices in driver list order, with
        /// Errstr set to "". It returns null with a translated error when the count call fails,
        /// when no device is attached, or when the list call fails.
        /// </summary>
        public string[] GetFIDIDeviceList(ref string Errstr)
        {
            Errstr = "";
            ftStatus = myFtdiDevice.GetNumberOfDevices(ref ftdiDeviceCount);
            if ((ftStatus != FTDI.FT_STATUS.FT_OK) || (ftdiDeviceCount == 0))
            {
                Errstr = TransCtr.Translate("The Device is error");
                return null;
            }
            FTDI.FT_DEVICE_INFO_NODE[] Device_Info_Array = new FTDI.FT_DEVICE_INFO_NODE[ftdiDeviceCount];
            ftStatus = myFtdiDevice.GetDeviceList(Device_Info_Array);
            if (ftStatus == FTDI.FT_STATUS.FT_OK)
            {
                string[] Number = new string[ftdiDeviceCount];
                for (int i = 0; i < ftdiDeviceCount; i++)
                {
                    Number[i] = Device_Info_Array[i].SerialNumber.ToString();
                }
                return Number;
            }
            else
            {
                Errstr = TransCtr.Translate("The Device is error");
                return null;
            }
        }
        /// <summary>
        /// Opens the device whose serial number is in GetSerialName. If the name is "", ERR is set
        /// to the open-failure text, which includes whatever status the last driver call left in
        /// ftStatus.
        /// </summary>
        public void OpenSerialNumber( ref string ERR)
        {
            ERR = "";
            if (GetSerialName != "")
            {
                ftStatus = myFtdiDevice.OpenBySerialNumber(this.GetSerialName);
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    ERR = TransCtr.Translate("Failed to open device (error") + " " + (ftStatus.ToString()) + ")";
                }
            }
            else
            {
                ERR= TransCtr.Translate("Failed to open device (error") + " " + (ftStatus.ToString()) + ")";
            }
            
        }
        /// <summary>
        /// Closes the device only if it is open, so closing a device that is already closed leaves
        /// ERR as "". An empty GetSerialName gives an error even if the device is open.
        /// </summary>
        private void CloseSerialNumber(  ref string ERR)
        {
            ERR = "";
            if (GetSerialName != "")
            {
                if (myFtdiDevice.IsOpen)
                {
                    ftStatus = myFtdiDevice.Close();
                    if (ftStatus != FTDI.FT_STATUS.FT_OK)
                    {
                        ERR = TransCtr.Translate("Failed to close device (error") + " " + (ftStatus.ToString()) + ")";
                    }
                }
            }
            else
            {
                ERR = TransCtr.Translate("Failed to close device (error") + " " + (ftStatus.ToString()) + ")";
            }
        }
        /// <summary>
        /// Returns "" on success, otherwise the translated close error.
        /// </summary>
        public string ClosePort()
        {
            string ERR = "";
            CloseSerialNumber(ref ERR);
            return ERR;
        }
        /// <summary>
        /// Sets 9600 baud, 8 data bits, 1 stop bit and no parity, and stops at the first step that
        /// fails.
        /// </summary>
        private void SetCom( ref string ERR)
        {
            ERR = "";
            ftStatus = myFtdiDevice.SetBaudRate((uint)BaudRate);
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                ERR = TransCtr.Translate("Failed to set Baud rate (error") + " " + ftStatus.ToString() + ")";
                return;
            }
            ftStatus = myFtdiDevice.SetDataCharacteristics(FTDI.FT_DATA_BITS.FT_BITS_8, FTDI.FT_STOP_BITS.FT_STOP_BITS_1, FTDI.FT_PARITY.FT_PARITY_NONE);
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                ERR = TransCtr.Translate("Failed to set data characteristics (error") + " " + ftStatus.ToString() + ")";
            }
        }
        /// <summary>
        /// Opens and configures the device on demand, so a send can come first. Each call resets
        /// ERR to "", and only a later failure sets it again.
        /// </summary>
        private void TransmitData(byte[] SendData, ref string ERR)
        {
            ERR = "";
            if (!myFtdiDevice.IsOpen)
            {
                OpenSerialNumber(ref ERR);
                SetCom(ref ERR);
            }
            ftStatus = myFtdiDevice.Write(SendData, SendData.Length, ref numBytesWritten);
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                ERR = TransCtr.Translate("Failed to write to device (error") + " " + ftStatus.ToString() + ")";
            }
        }

        #endregion
        #region Frame
        /// <summary>
        /// Sends a fixed end frame, waits 200 ms so the device can take it in, then closes the
        /// device; any errors are thrown away. The checksum byte is the sum of the bytes after
        /// 0x3A: 0x21 + 0x00 + 0x01 + 0x02 = 0x24.
        /// </summary>
        public void EndFrame()
        {
            string ERR = "";
            List<byte> SendData = new List<byte>();
            SendData.Add(0x3A); 
            SendData.Add(0x21); //21
            SendData.Add(0x00);
            SendData.Add(0x01);
            SendData.Add(0x02);
            SendData.Add(0X24);
            SendData.Add(0x0D);//0d
            SendData.Add(0x0A);//0a
            
            TransmitData(SendData.ToArray(), ref ERR);
            System.Threading.Thread.Sleep(200);
            CloseSerialNumber(ref ERR);
        }
        /// <summary>
        /// Sends a fixed frame with command 0xF0, length 1 and data 0x01; its checksum is 0xF0 +
        /// 0x00 + 0x01 + 0x01 = 0xF2, wrapped to a byte. The method waits 50 ms, then closes the
        /// device.
        /// </summary>
        public void EndLineFrame()
        {
            string ERR = "";
            List<byte> SendData = new List<byte>();
            SendData.Add(0x3A);
            SendData.Add(0xF0);
            SendData.Add(0x00);
            SendData.Add(0x01);
            SendData.Add(0x01);
            SendData.Add(0XF2);
            SendData.Add(0x0D);//0d
            SendData.Add(0x0A);//0a

            TransmitData(SendData.ToArray(), ref ERR);
            System.Threading.Thread.Sleep(50);
            CloseSerialNumber(ref ERR);
        }

        /// <summary>
        /// Same as EndLineFrame but with data 0x03, so the checksum is 0xF4.
        /// </summary>
        public void ErrorEndFrame()
        {
            string ERR = "";
            List<byte> SendData = new List<byte>();
            SendData.Add(0x3A);
            SendData.Add(0xF0);
            SendData.Add(0x00);
            SendData.Add(0x01);
            SendData.Add(0x03);
            SendData.Add(0XF4);
            SendData.Add(0x0D);//0d
            SendData.Add(0x0A);//0a

            TransmitData(SendData.ToArray(), ref ERR);
            System.Threading.Thread.Sleep(50);
            CloseSerialNumber(ref ERR);
        }
        /// <summary>
        /// Same as EndLineFrame but with data 0x04, so the checksum is 0xF5.
        /// </summary>
        public void ErrorSeriesEndFrame()
        {
            string ERR = "";
            List<byte> SendData = new List<byte>();
            SendData.Add(0x3A);
            SendData.Add(0xF0);
            SendData.Add(0x00);
            SendData.Add(0x01);
            SendData.Add(0x04);
            SendData.Add(0XF5);
            SendData.Add(0x0D);//0d
            SendData.Add(0x0A);//0a

            TransmitData(SendData.ToArray(), ref ERR);
            System.Threading.Thread.Sleep(50);
            CloseSerialNumber(ref ERR);
        }
        /// <summary>
        /// Same as EndLineFrame but with data 0x00, so the checksum is 0xF1.
        /// </summary>
        public void EndOffLineFrame()
        {
            string ERR = "";
            List<byte> SendData = new List<byte>();
            SendData.Add(0x3A);
            SendData.Add(0xF0);
            SendData.Add(0x00);
            SendData.Add(0x01);
            SendData.Add(0x00);
            SendData.Add(0XF1);
            SendData.Add(0x0D);//0d
            SendData.Add(0x0A);//0a

            TransmitData(SendData.ToArray(), ref ERR);
            System.Threading.Thread.Sleep(50);
            CloseSerialNumber(ref ERR);
        }

        /// <summary>
        /// Sends a fixed frame with command 0x39 and data 0x00; its checksum is 0x39 + 0x00 + 0x01
        /// + 0x00 = 0x3A. The method waits 50 ms, then closes the device.
        /// </summary>
        public void ResetFrame()
        {
            string ERR = "";
            List<byte> SendData = new List<byte>();
            SendData.Add(0x3A);//3a
            SendData.Add(0x39);
            SendData.Add(0x00);
            SendData.Add(0x01);
            SendData.Add(0x00);
            SendData.Add(0X3A);
            SendData.Add(0x0D);//0d
            SendData.Add(0x0A);//0a

            TransmitData(SendData.ToArray(), ref ERR);
            System.Threading.Thread.Sleep(50);
            CloseSerialNumber(ref ERR);
        }

        #endregion
        
        /// <summary>
        /// Sends a write frame and reads the reply. For code "F0" (either case) it returns the
        /// first reply byte. Otherwise a reply byte of 0x55 returns 0, 0xFF returns 0xFF with
        /// "Response Error!", and any other byte gives writeflag -1, which the uint cast turns into
        /// 0xFFFFFFFF. No reply or a failed send returns 0xFF. CodeID is parsed as hex, so bad text
        /// throws and is reported as "Exception error!".
        /// </summary>
        public uint ProgrammTransmit(string CodeID, uint EepromAdr, uint length, string data, ref string Errflag)
        {
            int writeflag = -1;
            try
            {
                Errflag = "";
                int tempdelaytime = 3300;
                List<byte> WSendData = new List<byte>();
                List<byte> checkbit = new List<byte>();
                byte[] checkdata = null;
                WSendData.Add(0x3A);
                WSendData.Add(Convert.ToByte(CodeID, 16));
                byte CodeIDTemp = (byte)(Convert.ToByte(CodeID, 16));
                this.SendCode = CodeIDTemp;
                UInt32 Code1 = CodeIDTemp;
                checkdata = ClassComFuncation.GetIntegerBytes(EepromAdr, 1);
                WSendData.Add(checkdata[0]);
                // The length byte comes from the length parameter, not from how many bytes data
                // holds.
                checkdata = ClassComFuncation.GetIntegerBytes(length, 1);
                WSendData.Add(checkdata[0]);
                checkdata = ClassComFuncation.GetHexStringBytes(data);
                WSendData.AddRange(checkdata);
                // Collects every byte after the 0x3A start byte for the checksum, so the start
                // byte is never summed.
                for (int i = 0; i < WSendData.Count - 1; i++)
                {
                    checkbit.Add(WSendData[i + 1]);
                }
                byte BCC = GetCS(checkbit.ToArray());
                WSendData.Add(BCC);
                WSendData.Add(0x0D);
                WSendData.Add(0x0A);

                TransmitData(WSendData.ToArray(), ref Errflag);
                // Set after the send and before ReceiveData, because Receive sizes its reads from
                // this value.
                Sendlen = WSendData.Count;
                if (Errflag != "")
                {
                    // CloseSerialNumber clears Errflag first, so the send-failure text is written
                    // after the close.
                    CloseSerialNumber(ref Errflag);
                    Errflag = "Send data failed!";
                    return 0xFF;
                }
                // Comflag shortens the reply wait from 3300 ms to 1000 ms.
                if (Comflag)
                {
                    tempdelaytime = 1000;
                }
                // For 0xFD the reply is matched against the address argument plus one and against
                // the first two payload bytes read big-endian (for example 0x12, 0x34 gives
                // 0x1234). This needs at least two payload bytes; with fewer, the indexing throws
                // and "Exception error!" is reported.
                if (CodeIDTemp == 0xFD)
                {
                    Code1 = EepromAdr;
                    EepromAdr = checkdata[0] * 256u + checkdata[1];
                }
                byte[] Readdata = ReceiveData(tempdelaytime, CodeIDTemp, Code1, EepromAdr, ref Errflag);
                if (Readdata.Length > 0)
                {
                    if (CodeID.ToUpper() == "F0")
                    {
                        writeflag = Readdata[0];
                    }
                    else
                    {
                        if (Readdata[0] == 0xFF)
                        {
                            writeflag = 0xFF;
                            Errflag = "Response Error!";
                        }
                        else
                        {
                            if (Readdata[0] != 0x55)
                            {
                                writeflag = -1;
                                Errflag = "Response Error!";
                            }
                            else
                            {
                                writeflag = 0;
                            }
                        }
                    }
                }
                else
                {
                    writeflag = 0xFF;
                    Errflag = "No response!";
                    return 0xFF;
                }

            }
            catch
            {
                Errflag = "Exception error!";
                writeflag = -1;
            }
            return (uint)writeflag;
        }
        /// <summary>
        /// Sends a read request and returns 0 on success or 0xFF on a failed send, an empty reply
        /// or an exception. ReadData holds the checked payload, or an empty array when validation
        /// fails; Sizecount is always 0.
        /// </summary>
        public uint ReadfromTransmit(string CodeID, uint EepromAdr, uint Length, string data, out uint Sizecount, out byte[] ReadData, out string Errflag)
        {
            int readflag = 0;
            ReadData = null;
            Sizecount = 0;
            try
            {
                Errflag = "";
                List<byte> RSendData = new List<byte>();
                List<byte> checkbit = new List<byte>();
                int tempdelaytime = 3300;
                byte[] checkdata = null;
                RSendData.Add(0x3A);
                RSendData.Add(Convert.ToByte(CodeID, 16));
                byte CodeIDTemp = (byte)(Convert.ToByte(CodeID, 16));
                checkdata = ClassComFuncation.GetIntegerBytes(EepromAdr, 1);
                RSendData.Add(checkdata[0]);
                // For 0xFD the length byte is the number of hex-digit pairs in data (for example
                // "0A10" gives 2), followed by those payload bytes. Other codes send length 1,
                // followed by the bytes from Length.
                if (CodeIDTemp == 0xFD)
                {
                    RSendData.Add((byte)(data.Length / 2));
                    checkdata = ClassComFuncation.GetHexStringBytes(data);
                }
                else
                {
                    RSendData.Add(0x01);
                    checkdata = ClassComFuncation.GetIntegerBytes(Length, 1);
                }
                RSendData.AddRange(checkdata);
                for (int i = 0; i < RSendData.Count - 1; i++)
                {
                    checkbit.Add(RSendData[i + 1]);
                }
                byte BCC = GetCS(checkbit.ToArray());
                RSendData.Add(BCC);
                RSendData.Add(0x0D);
                RSendData.Add(0x0A);
                // Expects the reply to be about Length - 1 bytes longer than the request; Receive
                // reads up to 12 bytes more than this.
                Sendlen = RSendData.Count + (int)Length - 1;
                this.SendCode = CodeIDTemp;
                uint Code1 = CodeIDTemp;
                if (CodeIDTemp == 0xFD)
                {
                    Code1 = EepromAdr;
                    EepromAdr = checkdata[0] * 256u + checkdata[1];
                }

                TransmitData(RSendData.ToArray(), ref Errflag);
                if (Errflag != "")
                {
                    CloseSerialNumber(ref Errflag);
                    Errflag = "Send data failed!";
                    readflag = 0xFF;
                    return (uint)readflag;
                }

                if (Comflag)
                {
                    tempdelaytime = 1000;
                }
                ReadData = ReceiveData(tempdelaytime, CodeIDTemp, Code1, EepromAdr, ref Errflag);
                if (ReadData.Length <= 0)
                {
                    readflag = 0xFF;
                }
            }
            catch
            {
                Errflag = "Exception error!";
                readflag = 0xFF;
            }
            return (uint)readflag;
        }
        /// <summary>
        /// Sums the bytes modulo 256, for example 0xF0 + 0x01 + 0x01 + 0x00 = 0xF2. An empty array
        /// gives 0.
        /// </summary>
        private static byte GetCS(byte[] bytes)
        {
            byte cs = 0;
            for (int n = 0; n < bytes.Length; n++)
            {
                cs = (byte)(cs + bytes[n]);
            }
            return cs;
        }
        /// <summary>
        /// Returns only the payload of a valid reply, or an empty array with ErrFlag set. The
        /// checks are: at least 8 bytes; a code byte equal to codeID + 1 unless codeID is 0x21 or
        /// 0xF0; the address; and a checksum over the code, address, length and data bytes. Any
        /// indexing exception is reported as the exception text.
        /// </summary>
        private byte[] ReceiveData(int delaytime, byte codeID, UInt32 code1, UInt32 Offset, ref string ErrFlag)
        {
            byte[] ReceiveData = new byte[0];
            try
            {
                byte[] receivedData = null;
                delay_occur = false;
                timer1.Enabled = false;
                // delay_occur was just cleared, so Receive is always called here.
                if (!delay_occur)
                {
                    receivedData = Receive(delaytime);
                }
                if (receivedData.Length < 8)
                {
                    ErrFlag = "Over time!";
                    return ReceiveData;
                }
                if ((codeID != 0x21) && (codeID != 0xF0))
                {
                    if (Convert.ToInt16(receivedData[1]) != (Convert.ToInt16(codeID) + 1))
                    {
                        ErrFlag = TransCtr.Translate("Response error") + (ClassComFuncation.GetHexString(receivedData)).Substring(0, 6);
                        return ReceiveData;
                    }
                }
                // Byte 3 is the length field. For a request code of 0x40 and the reply 3A 41 05 01
                // 55 9C 0D 0A, the length is 1 and the checksum covers 41 05 01 55 (sum 0x9C),
                // stored at index 1 + 4 = 5.
                int revDataleth = Convert.ToInt16(receivedData[3]);
                if (codeID == 0xFD)
                {
                    // For 0xFD, byte 2 must be the address argument plus one, and bytes 4 and 5
                    // must hold the address taken from the payload.
                    if (receivedData[2] != (code1 + 1))
                    {
                        ErrFlag = "code is error!";
                        return ReceiveData;
                    }
                    int tempAdr = receivedData[4] * 256 + receivedData[5];
                    if (tempAdr != Offset)
                    {
                        ErrFlag = "Address is error!";
                        return ReceiveData;
                    }
                }
                else
                {
                    byte[] adrData = ClassComFuncation.GetIntegerBytes(Offset, 1);
                    if (receivedData[2] != adrData[0])
                    {
                        ErrFlag = "Address is error!";
                        return ReceiveData;
                    }
                }
                byte[] csdata = new byte[revDataleth + 3];
                for (int i = 0; i < revDataleth + 3; i++)
                {
                    csdata[i] = receivedData[i + 1];
                }
                if (GetCS(csdata) != receivedData[revDataleth + 4])
                {
                    ErrFlag = "CS is error!";
                    return ReceiveData;
                }
                int index = 0;
                // 0xFD replies begin their data with the two address bytes, so these are skipped
                // and the length is cut by 2.
                if (codeID == 0xFD)
                {
                    revDataleth -= 2;
                    index = 2;
                }
                byte[] revData = new byte[revDataleth];
                for (int i = 0; i < revDataleth; i++)
                {
                    revData[i] = receivedData[i + 4 + index];
                }
                return revData;
            }
            catch (Exception ex)
            {
                ErrFlag = ex.ToString();
                return ReceiveData;
            }
        }

        /// <summary>
        /// Polls the device with a 1 ms read timeout until a complete frame is seen or timer1
        /// fires. Exceptions are swallowed, and whatever has arrived is returned, possibly empty or
        /// partial.
        /// </summary>
        private byte[] Receive(int delaytime)
        {
            bool isOK = false;
            receivedDataList.Clear();
            delay_occur = false;
            try
            {
                timer1.Interval = delaytime;
                delay_occur = false;
                timer1.Enabled = true;
                // The handler is removed before it is added, so only one is ever attached.
                timer1.Elapsed -= new ElapsedEventHandler(OnTimedEvent);
                timer1.Elapsed += new ElapsedEventHandler(OnTimedEvent);
                // Gives the device 80 ms to answer before the first read.
                System.Threading.Thread.Sleep(80);
                uint numBytesRead = 0;
                // Lowers the shared Sendlen for code 0xAE before the read size is worked out.
                if (SendCode == 0xAE)
                {
                    Sendlen -= 4;
                }
                uint maxlen = (uint)Sendlen + 12;
                while (!delay_occur && !isOK)
                {
                    byte[] data = new byte[Sendlen + 12];
                    ftStatus = myFtdiDevice.SetTimeouts(1, 0);
                    ftStatus = myFtdiDevice.Read(data, maxlen, ref numBytesRead);
                    if (numBytesRead > 0)
                    {
                        for (int i = 0; i < numBytesRead; i++)
                        {
                            receivedDataList.Add(data[i]);
                        }
                        if (receivedDataList.Count > 2) //判断接收结束
                        {
                            // A reply whose code is SendCode + 1 is complete once it ends in CR
                            // LF.
                            if (Convert.ToInt16(receivedDataList[1]) == Convert.ToInt16(SendCode) + 1)
                            {
                                if (receivedDataList[receivedDataList.Count - 2] == 0x0D && receivedDataList[receivedDataList.Count - 1] == 0x0A)
                                {
                                    isOK = true;
                                }
                            }
                            else if (receivedDataList[1] == SendCode)
                            {
                                if (receivedDataList.Count >= (Sendlen + 8))
                                {
                                    if (receivedDataList[receivedDataList.Count - 1] == 0x0A && receivedDataList[receivedDataList.Count - 2] == 0x0D)
                                    {
                                        int revDataleth = Convert.ToInt16(receivedDataList[3]);
                                        receivedDataList.RemoveRange(0, revDataleth + 7);
                                        isOK = true;
                                    }
                                }
                            }
                            else if (receivedDataList[1] == 0x21)//结束标志
                            {
                                if (receivedDataList[receivedDataList.Count - 1] == 0x0A && receivedDataList[receivedDataList.Count - 2] == 0x0D)
                                {
                                    isOK = true;
                                }
                            }
                            else if (receivedDataList[1] == 0xF0)//结束标志
                            {
                                if (receivedDataList[receivedDataList.Count - 1] == 0x0A && receivedDataList[receivedDataList.Count - 2] == 0x0D)
                                {
                                    isOK = true;
                                }
                            }
                            else
                            {
                                isOK = false;
                            }
                        }
                        else
                        {
                            isOK = false;
                        }
                    }
                    else
                    {
                        // For code 0x41, a read that returns nothing ends polling at once, even if
                        // no reply has come.
                        if (SendCode == 0x41)
                        {
                            isOK = true;
                        }
                        else
                        {
                            isOK = false;
                        }
                    }
                }
            }
            catch
            {
            }
            // Stops the timer in case the loop ended on a complete frame and not on timeout.
            timer1.Enabled = false;
            return receivedDataList.ToArray();
        }
        #endregion
        /// <summary>
        /// These two configuration methods and the members below only satisfy the interface: they
        /// do nothing or return fixed failure values.
        /// </summary>
        public void SetFEIGReaderSpecificCfg()
        {
        }

        public void SetFEIGReaderSpecificCfgCPR()
        {
        }
        public Dictionary<string, string> DicScanReader { get; }
        public string UiSelectReader { get; set; }
        /// <summary>
        /// Always returns 0xFF without contacting the device.
        /// </summary>
        public uint WritePassword(byte PasswordNumber, string Password)
        {
            return 0xFF;
        }
        public void SetNFCChip(int flag)
        {
        }
        public uint PresentPassword(byte PasswordNumber, string Password)
        {
            return 0xFF;
        }
        /// <summary>
        /// Returns empty or zero outputs and 0xFF without contacting the device.
        /// </summary>
        public uint GetSystemInformation(out string ReaderUID, out int Memsize, out int NfcIcRef)
        {
            string readerid = "";
            int size =0,nficref = 0;
            ReaderUID = readerid;
            Memsize = size;
            NfcIcRef = nficref;
            return 0xff;
        }
        public uint FrontConnect()
        {
            return 0xff;
        }
        public uint FEIG_Scan()
        {
            return 0xff;
        }
        /// <summary>
        /// Always returns -1.
        /// </summary>
        public int FrontDisConnect()
        {
            return -1;
        }     

    }
}
