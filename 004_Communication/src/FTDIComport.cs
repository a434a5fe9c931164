using System;
using System.Net.Sockets;
using System.Timers;
using System.Threading;
using System.Collections.Generic;
using FTD2XX_NET;
using CommonControl;

namespace Communication
{
    /// <summary>
    /// Calls share receivedDataList, SendCode, delay_occur and timer1 without any locking, so one
    /// exchange has to finish before the next one starts on the same instance.
    /// </summary>
    public class FTDIComport : TranInterfaceWrapper
    {
        /// <summary>
        /// Bounds each Receive loop: its Elapsed handler sets delay_occur, which ends the loop even
        /// when no complete reply has arrived.
        /// </summary>
        private System.Timers.Timer timer1 = new System.Timers.Timer();
        private System.Timers.Timer timer2 = new System.Timers.Timer();
 
        private string ReaderName = "FTDI"; // Name of reader

        /// <summary>
        /// Bytes gathered by Receive for the current reply; cleared at the start of every Receive
        /// and handed back as an array copy.
        /// </summary>
        private List<byte> receivedDataList = new List<byte>();
        /// <summary>
        /// Single handle used for open, configure, write, purge, read and close; its IsOpen state
        /// decides whether TransmitData must open the device before writing.
        /// </summary>
        FTDI myFtdiDevice = new FTDI();

        /// <summary>
        /// Wait for send data of time delay complete
        /// </summary>
        private volatile bool delay_occur;

        /// <summary>
        /// Command code of the last frame sent by ProgrammTransmit or ReadfromTransmit; Receive
        /// treats a reply as complete only when its second byte equals this code or this code plus
        /// one.
        /// </summary>
        private byte SendCode;

        public static string Username = null;
        /// <summary>
        /// Applied by SetCom whenever TransmitData opens the device; being static, a change affects
        /// every instance at its next open, not a device that is already open.
        /// </summary>
        public static int BaudRate = 9600;
        /// <summary>
        /// Length of the last frame sent, shared by all instances; Receive sizes its read buffer as
        /// Sendlen + 12 and, with flag not 0, needs at least Sendlen + 8 bytes before it strips a
        /// leading frame.
        /// </summary>
        private static int Sendlen = 0;

        public bool Offlineflag = false;

        /// <summary>
        /// Status of the most recent FTD2XX call; the error texts of OpenSerialNumber and
        /// CloseSerialNumber quote it even when that method made no call of its own.
        /// </summary>
        FTDI.FT_STATUS ftStatus = FTDI.FT_STATUS.FT_OK;
        /// <summary>
        /// Filled by GetNumberOfDevices in GetFIDIDeviceList and used to size the device info array
        /// and the returned name array.
        /// </summary>
        uint ftdiDeviceCount = 0;

        uint numBytesWritten = 0;

        /// <summary>
        /// Timer for MM step test
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTimedEvent(object sender, EventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the flag is volatile
            // to make the change visible to the Receive loop; disabling the timer keeps the
            // timeout to a single tick per Receive.
            delay_occur = true;
            timer1.Enabled = false;
        }

        /// EL step2 test
        private void OnTimedEvent2(object sender, EventArgs e)
        {
            delay_occur = true;
            timer2.Enabled = false;
        }

        #region ---interface implement----
        /// <summary>
        /// When true, shorter waits are used: 10 ms instead of 80 ms before polling in Receive, 800
        /// ms instead of 1000 ms in ProgrammTransmit and 300 ms instead of 3300 ms in
        /// ReadfromTransmit.
        /// </summary>
        public bool Comflag { get; set; }

        public string ReaderNameInterface { get { return ReaderName; } }

        /// <summary>
        /// Serial number of the device to open; OpenSerialNumber and CloseSerialNumber treat an
        /// empty string as an error and do nothing with the device.
        /// </summary>
        public string GetSerialName { get; set; } 
     
        /// <summary>
        /// Asks the open handle for its virtual COM port name; an empty string stands for any
        /// failed call.
        /// </summary>
        public string GetCOMPortName() {

            string ComName = "";

            ftStatus = myFtdiDevice.GetCOMPort(out ComName);
            if(ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                return "";
            }
            return ComName;
        }

        /// <summary>
        /// Returns the serial number of each attached FTDI device in the order GetDeviceList
        /// reports them, for the caller to store one in GetSerialName. Zero devices or a failed
        /// call gives null with a translated message in Errstr.
        /// </summary>
        public string[] GetFIDIDeviceList(ref string Errstr)
        {
            Errstr = "";
            ftStatus = myFtdiDevice.GetNumberOfDevices(ref ftdiDeviceCount);
            if (ftStatus != FTDI.FT_STATUS.FT_OK|| ftdiDeviceCount==0)
            {
                 Errstr = TransCtr.Translate("The Device is error");
                return null;
            }
            FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList = new FTDI.FT_DEVICE_INFO_NODE[ftdiDeviceCount];
            ftStatus = myFtdiDevice.GetDeviceList(ftdiDeviceList);
            
            if (ftStatus == FTDI.FT_STATUS.FT_OK)
            {
                string[] Name = new string[ftdiDeviceCount];
                for (UInt32 i = 0; i < ftdiDeviceCount; i++)
                {
                    Name[i] =
                             ftdiDeviceList[i].SerialNumber.ToString();

                }
                return Name;
            }
            Errstr = TransCtr.Translate("The Device is error");
            return null ;
        }

        /// <summary>
        /// Opens the device named by GetSerialName; ERR stays empty on success and otherwise holds
        /// a translated message with the FT_STATUS. An empty name sets the error without any open
        /// attempt.
        /// </summary>
        public void OpenSerialNumber(ref string ERR)
        {
            
            ERR = "";
            if (GetSerialName != "")
            {
                ftStatus = myFtdiDevice.OpenBySerialNumber(GetSerialName);
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    ERR = TransCtr.Translate("Failed to open device (error") + " " + ftStatus.ToString() + ")";
                    return;
                }
            }
            else
            {
                ERR = TransCtr.Translate("Failed to open device (error") + " " + ftStatus.ToString() + ")";
            }
        }

        /// <summary>
        /// Closes the handle only when it is open, so a second call finds it shut and leaves ERR
        /// empty; an empty GetSerialName sets an error and leaves the handle as it is.
        /// </summary>
        public void CloseSerialNumber(ref string ERR)
        {
            ERR = "";
            if (GetSerialName != "")
            {
                // Check if port is open
                if (myFtdiDevice.IsOpen)
                {
                    // Close port
                    ftStatus = myFtdiDevice.Close();
                    if (ftStatus != FTDI.FT_STATUS.FT_OK)
                    {
                        ERR = TransCtr.Translate("Failed to close device (error") + " " + ftStatus.ToString() + ")";
                        return;
                    }
                }
            }
            else
            {
                ERR = TransCtr.Translate("Failed to close device (error") + " " + ftStatus.ToString() + ")";
            }
        }

        /// <summary>
        /// Wraps CloseSerialNumber for the interface and returns its error text, empty on success.
        /// </summary>
        public string ClosePort()
        {
            string Errstr = "";
            CloseSerialNumber(ref Errstr);
            return Errstr;
        }

        /// <summary>
        /// Sets the baud rate from the static BaudRate, then 8 data bits, 1 stop bit and no parity;
        /// it stops at the first failing call, so a failed baud rate leaves the data format
        /// unchanged.
        /// </summary>
        public void SetCom(ref string ERR)
        {
            ERR = "";

            // Set baud rate
            ftStatus = myFtdiDevice.SetBaudRate((uint)BaudRate);
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                ERR = TransCtr.Translate("Failed to set Baud rate (error") + " " + ftStatus.ToString() + ")";
                return;
            }
            // Set data characteristics - Data bits, Stop bits, Parity
            ftStatus = myFtdiDevice.SetDataCharacteristics(FTDI.FT_DATA_BITS.FT_BITS_8, FTDI.FT_STOP_BITS.FT_STOP_BITS_1, FTDI.FT_PARITY.FT_PARITY_NONE);
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                ERR = TransCtr.Translate("Failed to set data characteristics (error") + " " + ftStatus.ToString() + ")";
                return;
            }
           
           
        }

        #region -----Functions-----
        /// <summary>
        /// Transmit data to the port.
        /// </summary>
        /// <param name="SendData"></param>
        /// <param name="ERR"></param>
        public void TransmitData(byte[] SendData,ref string ERR)
        {
            ERR = "";
            
            // Opens and configures the device on demand, so callers need no separate open step;
            // every helper that closes the handle makes the next write reopen it here.
            if (!myFtdiDevice.IsOpen)
            {
                OpenSerialNumber(ref ERR);
                SetCom(ref ERR);
            }
            // Writes the whole array in one call; a status other than FT_OK becomes a translated
            // message in ERR, and callers detect failure by ERR not being empty.
            ftStatus = myFtdiDevice.Write(SendData, SendData.Length, ref numBytesWritten); // Write data to the device

            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                ERR = TransCtr.Translate("Failed to write to device (error") + " " + ftStatus.ToString() + ")";
                return;
            }
        }

        /// <summary>
        /// Sends a fixed eight-byte frame ending in 0x0D 0x0A, waits 200 ms before closing the
        /// handle, and drops both send and close errors, so the caller gets no report of failure.
        /// </summary>
        public void EndFrame()
        {
            string Errstr = "";
            List<byte> commandBytes = new List<byte>();
            commandBytes.Add(Convert.ToByte(0x3A));
            commandBytes.Add(Convert.ToByte(0x21));
            commandBytes.Add(Convert.ToByte(0x00));
            commandBytes.Add(Convert.ToByte(0x01));
            commandBytes.Add(Convert.ToByte(0x02));
            commandBytes.Add(Convert.ToByte(0x24));
            commandBytes.Add(Convert.ToByte(0x0D));
            commandBytes.Add(Convert.ToByte(0x0A));
            TransmitData(commandBytes.ToArray(), ref Errstr);
            Thread.Sleep(200);
            CloseSerialNumber(ref Errstr);
         }
         
        /// <summary>
        /// Same send, 200 ms wait and close as EndFrame with another fixed eight-byte frame; this
        /// and the other frames with 0xF0 as second byte differ only in their fifth and sixth
        /// bytes.
        /// </summary>
        public void EndCommandFrame()
        {
            string Errstr = "";
            List<byte> commandBytes = new List<byte>();
            commandBytes.Add(Convert.ToByte(0x3A));
            commandBytes.Add(Convert.ToByte(0xF0));
            commandBytes.Add(Convert.ToByte(0x00));
            commandBytes.Add(Convert.ToByte(0x01));
            commandBytes.Add(Convert.ToByte(0x02));
            commandBytes.Add(Convert.ToByte(0xF3));
            commandBytes.Add(Convert.ToByte(0x0D));
            commandBytes.Add(Convert.ToByte(0x0A));
            TransmitData(commandBytes.ToArray(), ref Errstr);
            Thread.Sleep(200);
            CloseSerialNumber(ref Errstr);
        }

        /// <summary>
        /// Same send, wait and close sequence as EndCommandFrame, with different fifth and sixth
        /// bytes.
        /// </summary>
        public void EndOffLineFrame()
        {
            string Errstr = "";
            List<byte> commandBytes = new List<byte>();
            commandBytes.Add(Convert.ToByte(0x3A));
            commandBytes.Add(Convert.ToByte(0xF0));
            commandBytes.Add(Convert.ToByte(0x00));
            commandBytes.Add(Convert.ToByte(0x01));
            commandBytes.Add(Convert.ToByte(0x00));
            commandBytes.Add(Convert.ToByte(0xF1));
            commandBytes.Add(Convert.ToByte(0x0D));
            commandBytes.Add(Convert.ToByte(0x0A));
            TransmitData(commandBytes.ToArray(), ref Errstr);
            Thread.Sleep(200);
            CloseSerialNumber(ref Errstr);
        }

        /// <summary>
        /// Same send, wait and close sequence as EndFrame, but with a fixed nine-byte frame.
        /// </summary>
        public void ResetFrame()
        {
            string Errstr = "";
            List<byte> commandBytes = new List<byte>();
            commandBytes.Add(Convert.ToByte(0x3A));
            commandBytes.Add(Convert.ToByte(0x37));
            commandBytes.Add(Convert.ToByte(0x00));
            commandBytes.Add(Convert.ToByte(0x02));
            commandBytes.Add(Convert.ToByte(0xFF));
            commandBytes.Add(Convert.ToByte(0xCD));
            commandBytes.Add(Convert.ToByte(0x05));
            commandBytes.Add(Convert.ToByte(0x0D));
            commandBytes.Add(Convert.ToByte(0x0A));
            TransmitData(commandBytes.ToArray(), ref Errstr);
            Thread.Sleep(200);
            CloseSerialNumber(ref Errstr);
        }

        /// <summary>
        /// Same send, wait and close sequence as EndCommandFrame, with different fifth and sixth
        /// bytes.
        /// </summary>
        public void ErrorEndFrame()
        {
            string Errstr = "";
            List<byte> commandBytes = new List<byte>();
            commandBytes.Add(Convert.ToByte(0x3A));
            commandBytes.Add(Convert.ToByte(0xF0));
            commandBytes.Add(Convert.ToByte(0x00));
            commandBytes.Add(Convert.ToByte(0x01));
            commandBytes.Add(Convert.ToByte(0x03));
            commandBytes.Add(Convert.ToByte(0xF4));
            commandBytes.Add(Convert.ToByte(0x0D));
            commandBytes.Add(Convert.ToByte(0x0A));
            TransmitData(commandBytes.ToArray(), ref Errstr);
            Thread.Sleep(200);
            CloseSerialNumber(ref Errstr);
        }

        /// <summary>
        /// Same send, wait and close sequence as EndCommandFrame, with different fifth and sixth
        /// bytes.
        /// </summary>
        public void ErrorSeriesEndFrame()
        {
            string Errstr = "";
            List<byte> commandBytes = new List<byte>();
            commandBytes.Add(Convert.ToByte(0x3A));
            commandBytes.Add(Convert.ToByte(0xF0));
            commandBytes.Add(Convert.ToByte(0x00));
            commandBytes.Add(Convert.ToByte(0x01));
            commandBytes.Add(Convert.ToByte(0x04));
            commandBytes.Add(Convert.ToByte(0xF5));
            commandBytes.Add(Convert.ToByte(0x0D));
            commandBytes.Add(Convert.ToByte(0x0A));
            TransmitData(commandBytes.ToArray(), ref Errstr);
            Thread.Sleep(200);
            CloseSerialNumber(ref Errstr);
        }

        /// <summary>
        /// Same send, wait and close sequence as EndCommandFrame, with different fifth and sixth
        /// bytes.
        /// </summary>
        public void LineEndFrame()
        {
            string Errstr = "";
            List<byte> commandBytes = new List<byte>();
            commandBytes.Add(Convert.ToByte(0x3A));
            commandBytes.Add(Convert.ToByte(0xF0));
            commandBytes.Add(Convert.ToByte(0x00));
            commandBytes.Add(Convert.ToByte(0x01));
            commandBytes.Add(Convert.ToByte(0x01));
            commandBytes.Add(Convert.ToByte(0xF2));
            commandBytes.Add(Convert.ToByte(0x0D));
            commandBytes.Add(Convert.ToByte(0x0A));
            TransmitData(commandBytes.ToArray(), ref Errstr);
            Thread.Sleep(200);
            CloseSerialNumber(ref Errstr);
        }

        /// <summary>
        /// Same send, wait and close sequence as EndFrame with its own fixed eight-byte frame.
        /// </summary>
        public void LineOtherEndFrame()
        {
            string Errstr = "";
            List<byte> commandBytes = new List<byte>();
            commandBytes.Add(Convert.ToByte(0x3A));
            commandBytes.Add(Convert.ToByte(0x40));
            commandBytes.Add(Convert.ToByte(0x00));
            commandBytes.Add(Convert.ToByte(0x01));
            commandBytes.Add(Convert.ToByte(0x01));
            commandBytes.Add(Convert.ToByte(0x42));
            commandBytes.Add(Convert.ToByte(0x0D));
            commandBytes.Add(Convert.ToByte(0x0A));
            TransmitData(commandBytes.ToArray(), ref Errstr);
            Thread.Sleep(200);
            CloseSerialNumber(ref Errstr);
        }
        #endregion

        /// <summary>
        /// DALI command download
        /// </summary>
        /// <param name="daliData"></param>
        /// <param name="daliSendTwice"></param>
        /// <param name="daliExpectedResponse"></param>
        /// <param name="responseStatus"></param>
        public string DaliCommandDownLoad(string daliData, bool daliSendTwice, bool daliExpectedResponse, ref byte responseStatus)
        {
            string responseDataString = "N/A";

            // responseStatus is an input gate as well as an output: the caller must pass 16 or
            // more, otherwise nothing is sent and "N/A" comes back; afterwards it holds the level
            // set by SendCysarexCmdPacket.
            if (responseStatus < 16)
            {
                return responseDataString;
            }

            WriteToDALI(daliData, daliSendTwice, daliExpectedResponse, ref responseDataString, ref responseStatus);

            // Maps the final level to the return value: 16 gives the text WriteToDALI built, 15
            // "Invalid", 14 "NoData", anything else "Errors". Example: a first reply data byte of
            // 0xFE with level 16 returns "254".
            if (responseStatus == 16)
            {
                return responseDataString.ToString();
            }
            else if (responseStatus == 15)
            {
                return "Invalid";
            }
            else if (responseStatus == 14)
            {
                return "NoData";
            }
            else
            {
                return "Errors";
            }
        }

        /// <summary>
        /// Write data to FTDI and receive data from it if needed
        /// </summary>
        /// <param name="daliData"></param>
        /// <param name="daliSendTwice"></param>
        /// <param name="responseExpected"></param>
        /// <param name="response"></param>
        private void WriteToDALI(string daliData, bool daliSendTwice, bool responseExpected, ref string response, ref byte responseStatus)
        {
            // Same gate as DaliCommandDownLoad, so a direct call with a level below 16 leaves
            // response untouched.
            if (responseStatus < 16)
            {
                return;
            }

            try
            {
                // Always asks for the repeat-after-send reading, so the reply is looked for after
                // as many bytes as the frame sent.
                byte[] responseDataArray = SendCysarexCmdPacket(daliData, daliSendTwice, true, responseExpected, ref responseStatus);

                // Levels below 10 mean a device call failed, an exception was caught or nothing
                // valid arrived; 14 and 15 mean bytes arrived without usable data and are reported
                // as "N/A".
                if (responseStatus < 16)
                {
                    if (responseStatus < 10)
                    {
                        response = "Error";
                    }
                    else
                    {
                        response = "N/A";
                    }
                }
                else
                {
                    if (responseExpected)
                    {
                        // The first data byte of the accepted packet as a decimal string; if that
                        // data is empty the index throws and the catch turns it into level 0.
                        response = responseDataArray[0].ToString();
                    }
                    else
                    {
                        response = "OK";
                    }

                }
            }
            catch
            {
                // Any exception, from building the frame or reading the packet, drops the level to
                // 0 so DaliCommandDownLoad returns "Errors".
                responseStatus = 0;
            }
        }

        /// <summary>
        /// Send CYSAREX command format packet
        /// </summary>
        /// <param name="Data">Data for upload</param>
        /// <param name="repeatAfterSend">Repeat after send even response is not expected by receiver</param>
        /// <param name="responseExpected">If false, the reader still return ACK</param>
        /// <param name="responseStatus">output, response level, >=16 valid, 15 invalid, 14 no data but sent twice, 9 all data, </param>
        public byte[] SendCysarexCmdPacket(string Data, bool daliSendTwice, bool repeatAfterSend, bool responseExpected, ref byte responseStatus)
        {
            // A level below 16 on entry means an earlier step failed; nothing is sent and the
            // level is kept as it is.
            if (responseStatus < 16)
            {
                return null;
            }

            // Reset to 0 so that each early return after a failed write, purge or read reports 0;
            // only the branches below raise it again.
            responseStatus = 0;

            // Try sending data
            try
            {
                string Errstr = "";
                List<byte> commandBytes = new List<byte>();
                List<byte> commandCSBytes = new List<byte>();
                byte[] hexbytes = null;

                commandBytes.Add(System.Convert.ToByte(58));   // Frame head 
                commandBytes.Add(System.Convert.ToByte(55));  //DALI Command request 
                commandBytes.Add(System.Convert.ToByte(0 ));  //Command add reseve
                commandBytes.Add(System.Convert.ToByte(2 ));  //Command length  D1D2D3
                // The bytes ClassFuncationCom.GetHexStringBytes makes from the Data text follow
                // the four header bytes.
                hexbytes = ClassFuncationCom.GetHexStringBytes(Data);
                commandBytes.AddRange(hexbytes);
 

                // Collects every byte after the frame head, index 1 to the end, for the checksum.
                // Example: when Data yields two bytes the frame holds six bytes here, and five of
                // them go to GetCS.
                for (int i = 0; i < commandBytes.Count-1; i++)
                {
                    commandCSBytes.Add(commandBytes[i + 1]);
                }
                byte cs = ClassFuncationCom.GetCS(commandCSBytes.ToArray());
                // The checksum sits between the data and the 0x0D 0x0A end pair, so two data bytes
                // give a nine-byte frame.
                commandBytes.Add(cs); 

                commandBytes.Add(Convert.ToByte(0x0D)); // Sign the end
                commandBytes.Add(Convert.ToByte(0x0A));
                TransmitData(commandBytes.ToArray(), ref Errstr);
              
                // A failed write returns null with the level still 0.
                if (Errstr != "")
                {
                    return null;
                }

                // Send command twice if needed
                int res = commandBytes.Count;

                // res keeps the full frame length for the reading below. For a second send the
                // code waits 40 ms, purges both FTDI buffers, which drops anything received so
                // far, and writes the same frame again, so only bytes after the second write are
                // read.
                if (daliSendTwice)
                {
                    Thread.Sleep(40);
                    

                    if (myFtdiDevice.Purge(FTDI.FT_PURGE.FT_PURGE_TX) != FTDI.FT_STATUS.FT_OK)
                    {
                        return null;
                    }
                    if (myFtdiDevice.Purge(FTDI.FT_PURGE.FT_PURGE_RX) != FTDI.FT_STATUS.FT_OK)
                    {
                        return null;
                    }

                    TransmitData(commandBytes.ToArray(), ref Errstr);
                    if (Errstr != "")
                    {
                        return null;
                    }

                }


                if (responseExpected)
                {
                    // Waits 100 ms and reads what is buffered once; there is no loop, so bytes
                    // arriving after this wait are not seen.
                    Thread.Sleep(100);
                    uint numResponseBytes, numReadBytes;
                    numResponseBytes = 0;

                    if (myFtdiDevice.GetRxBytesAvailable(ref numResponseBytes) != FTDI.FT_STATUS.FT_OK)
                    {
                        return null;
                    }

                    // With repeatAfterSend, bytes beyond the first res are the reply. Example: res
                    // 9 and 14 bytes read: bytes 9 to 13 are parsed, 16 with data if
                    // ChecksumPassFg is set, else 15. Exactly 9 bytes are parsed whole, giving 14
                    // or 9; fewer than 9 gives 9, nothing gives 8.
                    if (repeatAfterSend)
                    {
                        if (numResponseBytes > 0)
                        {
                            byte[] responseBytes = new byte[numResponseBytes];
                            numReadBytes = 0;
                            if (myFtdiDevice.Read(responseBytes, numResponseBytes, ref numReadBytes) != FTDI.FT_STATUS.FT_OK)
                            {
                                return null;
                            }
                            if (res < numReadBytes)
                            {
                                List<byte> readRawBytes = new List<byte>();
                                for (int i = res; i < numReadBytes; i++)
                                {
                                    readRawBytes.Add(responseBytes[i]);
                                }

                                cysarexCmd_Packet packet = new cysarexCmd_Packet(readRawBytes.ToArray());
                                if (packet.ChecksumPassFg)
                                {
                                    responseStatus = 16;
                                    return packet.Data.ToArray();
                                }
                                else
                                {
                                    responseStatus = 15;
                                }
                            }
                            else if (res == numReadBytes)
                            {
                                cysarexCmd_Packet packet = new cysarexCmd_Packet(responseBytes);
                                if (packet.ChecksumPassFg)
                                {
                                    responseStatus = 14;
                                }
                                else
                                {
                                    responseStatus = 9;
                                }
                            }
                            else
                            {
                                responseStatus = 9;
                            }
                        }
                        else
                        {
                            responseStatus = 8;
                        }
                    }
                    else
                    {
                        // Without repeatAfterSend the whole buffer is parsed as one packet: 16
                        // with its data when ChecksumPassFg is set, 5 when not, 4 when nothing
                        // arrived.
                        if (numResponseBytes > 0)
                        {
                            byte[] responseBytes = new byte[numResponseBytes];
                            numReadBytes = 0;
                            if (myFtdiDevice.Read(responseBytes, numResponseBytes, ref numReadBytes) != FTDI.FT_STATUS.FT_OK)
                            {
                                return null;
                            }
                            cysarexCmd_Packet packet = new cysarexCmd_Packet(responseBytes);
                            if (packet.ChecksumPassFg)
                            {
                                responseStatus = 16;
                                return packet.Data.ToArray();
                            }
                            else
                            {
                                responseStatus = 5;
                            }
                        }
                        else
                        {
                            responseStatus = 4;
                        }
                    }
                }
                else
                {
                    // When no reply is expected, the repeat case still waits 60 ms and parses what
                    // came: 16 when ChecksumPassFg is set, 7 when not, 6 when nothing arrived; no
                    // data is returned.
                    if (repeatAfterSend)
                    {
                        Thread.Sleep(60);
                        uint numResponseBytes, numReadBytes;
                        numResponseBytes = 0;
                        if (myFtdiDevice.GetRxBytesAvailable(ref numResponseBytes) != FTDI.FT_STATUS.FT_OK)
                        {
                            return null;
                        }

                        if (numResponseBytes > 0)
                        {
                            byte[] responseBytes = new byte[numResponseBytes];
                            numReadBytes = 0;
                            if (myFtdiDevice.Read(responseBytes, numResponseBytes, ref numReadBytes) != FTDI.FT_STATUS.FT_OK)
                            {
                                return null;
                            }
                            cysarexCmd_Packet packet = new cysarexCmd_Packet(responseBytes);
                            if (packet.ChecksumPassFg)
                            {
                                responseStatus = 16;
                            }
                            else
                            {
                                responseStatus = 7;
                            }
                        }
                        else
                        {
                            responseStatus = 6;
                        }
                    }
                    else
                    {
                        // Without repeat and without an expected reply, a successful write alone
                        // gives level 16.
                        responseStatus = 16;
                    }
                }

            // Each path that does not return packet data ends here with null, including level 16
            // when no reply was expected.
            return null;
            }
            catch
            {
                // An exception, for example from hex text that cannot be parsed, gives level 0 and
                // null.
                responseStatus = 0;
                return null;
            }


        }

        /// <summary>
        /// Program transmit
        /// </summary>
        /// <param name="CodeID"></param>
        public uint ProgrammTransmit(string CodeID, uint offsetAdd, uint length, string Data, ref string Errflag, int flag)//length = Data.Length/2
        {
            // Returns 0 on success and 0xFF on a failed send, a timeout, a rejected reply or an
            // exception, with Errflag describing it; for codes up to 0xF0 the result comes from
            // the reply data instead.
            uint Errcode = 0;
            try
            {
                Errflag = "";

                int delayTime = 1000; // Timer for delay

                List<byte> commandBytes = new List<byte>();
                List<byte> commandCSBytes = new List<byte>();
                byte[] hexbytes = null;

                commandBytes.Add(System.Convert.ToByte(58));   // Frame head 
                // CodeID is parsed as hexadecimal, so "F1" gives 0xF1; text that is not hex throws
                // and ends in "Exception error!".
                commandBytes.Add(System.Convert.ToByte(CodeID, 16));  // Command code


                byte Code = Convert.ToByte(CodeID, 16);
                // Stored so Receive can recognise the reply by its code byte.
                SendCode = Code;
                uint ucode = Code;
                // Only the first byte GetIntegerBytes returns for the offset goes into the frame.
                hexbytes = ClassFuncationCom.GetIntegerBytes(offsetAdd, 1);
                commandBytes.Add(hexbytes[0]);   // Write a piece of data in eeprom of the driver position
                      
                // The length byte is half the character count of the hex text: 8 characters give
                // 4.
                hexbytes = ClassFuncationCom.GetIntegerBytes(Convert.ToUInt32(Data.Length / 2), 1);
                commandBytes.Add(hexbytes[0]);   // Upload data length
                hexbytes = ClassFuncationCom.GetHexStringBytes(Data);
                commandBytes.AddRange(hexbytes);   // Upload data
                              
                // The checksum covers code, offset, length and data bytes, everything after the
                // head at index 0.
                for (int j = 0; j < commandBytes.Count-1; j++)
                {
                    commandCSBytes.Add(commandBytes[j + 1]);
                }
                byte cs = ClassFuncationCom.GetCS(commandCSBytes.ToArray());
                commandBytes.Add(cs);   // Checksum


                commandBytes.Add(System.Convert.ToByte(0x0D)); // Frame END
                commandBytes.Add(System.Convert.ToByte(0x0A));

                // When CommonClass.ISClient is "ALL", the outgoing frame is stored in
                // CommonClass.PCWrite as hex with a timestamp before it is sent.
                if (CommonClass.ISClient == "ALL")
                {
                    CommonClass.PCWrite = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " Write: " + ClassFuncationCom.GetHexString(commandBytes);
                     
                }

                TransmitData(commandBytes.ToArray(),ref Errflag);//Send data
                // Recorded for Receive, which sizes its reads and its frame-stripping rule from
                // the length of this frame.
                Sendlen = commandBytes.Count;
                if (Errflag != "")
                {
                    // A failed send returns at once, without waiting for a reply.
                    CloseSerialNumber(ref Errflag);

                    Errflag = "Send data failed";
                    Errcode = 0xFF;
                    return Errcode;
                }
                if (Comflag)
                {
                    delayTime =  800;
                }
#region ---rec---
                // For 0xFD the caller's offset moves to ucode, which ReceiveData expects as the
                // reply's third byte minus one, and the address to match becomes the first two
                // data bytes, high byte first. Example: data bytes 0x01 and 0xA0 give 0x01 * 256 +
                // 0xA0 = 416; fewer than two data bytes throws.
                if (Code == 0xFD)
                {
                    ucode = offsetAdd;
                    offsetAdd = hexbytes[0] * 256u + hexbytes[1];
                }
                
                // The array received is the data section already checked by ReceiveData, not the
                // raw frame, and it is empty after any failure.
                byte[] readRawBytes = ReceiveData(delayTime, Code, ucode, offsetAdd, ref Errflag, flag);

                // Codes above 0xF0 expect a short acknowledgement: a reply of 1–2 bytes starting
                // with 0x55 means success, and any other 1–2 byte reply is a response error.
                if (Code > 0xF0)
                {
                    if (readRawBytes.Length > 0)
                    {
                        if (readRawBytes.Length > 2)
                        {
                            Errflag = "No response!";
                            Errcode = 0xFF;
                        }
                        else
                        {
                          if (readRawBytes[0] == 0x55)
                            {
                                Errflag = "";
                                Errcode = 0x00;
                            }
                            else
                            {
                                Errflag = TransCtr.Translate("Response error") + ClassFuncationCom.GetHexString(readRawBytes);
                                Errcode = 0xFF;
                            }
                        }
                    }
                    else
                    {
                        Errflag = "No response!";
                        Errcode = 0xFF;
                    }
                }
                else
                {
                     // For codes up to 0xF0 the device's own byte is returned: the second data
                     // byte, or the only one when a single byte came back.
                     if (readRawBytes.Length > 1)
                        {
                            Errcode = readRawBytes[1];
                        }
                        else if (readRawBytes.Length == 1)
                        {
                            Errcode = readRawBytes[0];
                        }
                        else
                        {
                            Errflag = "No response!";
                            Errcode = 0xFF;
                        }
                }
#endregion         
            }
            catch
            {
                // Any exception, including a bad CodeID or short data for 0xFD, gives 0xFF with a
                // fixed message.
                Errflag = "Exception error!";
                Errcode = 0xFF;
            }
            return Errcode;
        }

        /// <summary>
        /// Read.
        /// </summary>
        /// <param name="CodeID"></param>
        /// <param name="EepromAdr">Read initial address</param>
        /// <param name="length">Data length</param>
        /// <param name="WriteData"></param>
        /// <param name="ReadData">Read data</param>
        /// <returns></returns>
        public uint ReadfromTransmit(string CodeID, uint EepromAdr, uint length, string WriteData,out uint Sizecount, out byte[] ReadData, out string ErrFlag,int flag)
        {
            // Returns 0 when ReceiveData yields at least one data byte, placed in ReadData, and
            // 0xFF otherwise; Sizecount stays 0.
            uint Errcode = 0;
            ReadData = null;
            Sizecount = 0;
            try
            {
#region ---send---
               ErrFlag = "";

               List<byte> commandBytes = new List<byte>();
               List<byte> commandCSBytes = new List<byte>();
               // Time Receive waits for the reply, cut to 300 ms when Comflag is set.
               int delayTime = 3300; // Timer for delay
                byte[] hexbytes = null;

                commandBytes.Add(System.Convert.ToByte(58));   // Frame head 
                commandBytes.Add(System.Convert.ToByte(CodeID, 16));  // Command code
                byte Code = Convert.ToByte(CodeID, 16);

                hexbytes = ClassFuncationCom.GetIntegerBytes(EepromAdr, 1);
                commandBytes.Add(hexbytes[0]);   // Read initial eeprom address


                // The length byte is half the character count of WriteData, so empty WriteData
                // gives 0, and text over 510 characters makes Convert.ToByte throw into the catch.
                commandBytes.Add(Convert.ToByte(WriteData.Length / 2));
                hexbytes = ClassFuncationCom.GetHexStringBytes(WriteData);
                commandBytes.AddRange(hexbytes);

                for (int j = 0; j < commandBytes.Count - 1; j++)
                {
                    commandCSBytes.Add(commandBytes[j + 1]);
                }
                byte cs = ClassFuncationCom.GetCS(commandCSBytes.ToArray());
                commandBytes.Add(cs);   // Checksum


                commandBytes.Add(System.Convert.ToByte(0x0D)); // Frame END
                commandBytes.Add(System.Convert.ToByte(0x0A));
                // Sendlen and SendCode are set before the send so Receive matches against this
                // frame.
                Sendlen = commandBytes.Count;
                SendCode = Code;
#endregion
 
                if (CommonClass.ISClient == "ALL")
                {
                    CommonClass.PCWrite = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " Write: " + ClassFuncationCom.GetHexString(commandBytes);
                     
                }
                uint ucode = Code;
                // Same 0xFD handling as ProgrammTransmit, done before the send here: EepromAdr
                // moves to ucode and the address becomes the first two WriteData bytes, high byte
                // first.
                if (Code == 0xFD)
                {
                    ucode = EepromAdr;
                    EepromAdr = hexbytes[0] * 256u + hexbytes[1];
                }
               TransmitData(commandBytes.ToArray(),ref ErrFlag);//Send data

               // On failure the handle is closed so the next TransmitData reopens and reconfigures
               // it.
               if (ErrFlag != "")
               {
                   CloseSerialNumber(ref ErrFlag);

                   ErrFlag = "Send data failed!";
                   Errcode = 0xFF;
                   return Errcode;
               }
               
               if (Comflag)
               {
                   delayTime = 300;
               }
#region ---rec---
             // ReceiveData gives an empty array, not null, on a timeout or a failed check, with
             // ErrFlag set; ReadData stays null only after a failed send or an exception before
             // this point.
             ReadData = ReceiveData(delayTime, Code, ucode, EepromAdr, ref ErrFlag,flag);                
                if (ReadData.Length <= 0)
                {
                    Errcode = 0xFF;
                }
#endregion
            }
            catch
            {
                ErrFlag = "Exception error!";
                Errcode = 0xFF;
            }

            return Errcode;
        }
        
        /// <summary>
        /// Receive the data
        /// 10s
        /// </summary>
        /// <returns>Received Data</returns>
        private byte[] Receive(int delaytime, int flag)
        {
            // Gathers reply bytes until a complete frame is recognised or timer1 fires after
            // delaytime ms; whatever arrived by then is returned, possibly nothing.
            bool isComplete = false;
            receivedDataList.Clear();
            delay_occur = false;

            try
            {
                timer1.Interval = delaytime;
                delay_occur = false;
                timer1.Enabled = true;   // Enable timer
                // The handler is removed before it is added, so only one is ever attached.
                timer1.Elapsed -= new ElapsedEventHandler(OnTimedEvent);
                timer1.Elapsed += new ElapsedEventHandler(OnTimedEvent);
                uint numReadBytes = 0;
                // Each read asks for up to Sendlen + 12 bytes. Example: after a nine-byte frame,
                // up to 21 bytes per read.
                uint numResponseBytes = (uint)(Sendlen + 12);

                // A pause before polling, 10 ms with Comflag set and 80 ms otherwise, gives the
                // reply time to begin arriving.
                if (Comflag)
                {
                    Thread.Sleep(10);
                }
                else
                {
                    Thread.Sleep(80);
                }
                while (!delay_occur && !isComplete)
                {
                    {
                        byte[] readedBytes = new byte[Sendlen + 12];
                        // A 1 ms read timeout keeps each Read short so the loop checks delay_occur
                        // between reads.
                        ftStatus = myFtdiDevice.SetTimeouts(1, 0);

                        ftStatus = myFtdiDevice.Read(readedBytes, numResponseBytes, ref numReadBytes);


                       

                        // Bytes from each read are appended, so a reply split over several reads
                        // is judged as a whole.
                        if (numReadBytes > 0)
                        {
                            for (int i = 0; i < numReadBytes; i++)
                            {
                                receivedDataList.Add(readedBytes[i]);
                            }

                            // With flag 0 the reply is complete once its second byte is SendCode +
                            // 1 or SendCode and its last two bytes are 13 and 10.
                            if (flag == 0)
                            {
                                if (receivedDataList.Count >= 2)
                                {
                                    if (Convert.ToInt16(receivedDataList[1]) == Convert.ToInt16(SendCode) + 1 && (receivedDataList[receivedDataList.Count - 2] == 13 && receivedDataList[receivedDataList.Count - 1] == 10))
                                    {
                                        isComplete = true;
                                    }
                                    else if (receivedDataList[1] == SendCode && (receivedDataList[receivedDataList.Count - 2] == 13 && receivedDataList[receivedDataList.Count - 1] == 10))
                                    {
                                        isComplete = true;
                                    }
                                    else
                                    {
                                        isComplete = false;
                                    }
                                }
                                else
                                {
                                    isComplete = false;
                                }
                            }
                            else
                            {
                                // With a nonzero flag the SendCode + 1 rule stays; a frame whose
                                // second byte is SendCode itself is accepted only with at least
                                // Sendlen + 8 bytes present, and its leading frame is then
                                // removed.
                                if (receivedDataList.Count >= 2)
                                {
                                    if (Convert.ToInt16(receivedDataList[1]) == Convert.ToInt16(SendCode) + 1 && (receivedDataList[receivedDataList.Count - 1] == 10 && receivedDataList[receivedDataList.Count - 2] == 13))
                                    {
                                        isComplete = true;
                                    }
                                    else if (receivedDataList[1] == SendCode && receivedDataList.Count >= (Sendlen + 8) && (receivedDataList[receivedDataList.Count - 1] == 10 && receivedDataList[receivedDataList.Count - 2] == 13))
                                    {
                                        // Byte 3 is the leading frame's length byte, and head,
                                        // code, offset, length, data, checksum and the end pair
                                        // make length + 7 bytes. Example: length 2 removes 9
                                        // bytes, leaving the frame that followed.
                                        int num = Convert.ToInt16(receivedDataList[3]);
                                        receivedDataList.RemoveRange(0, num + 7);
                                        isComplete = true;
                                    }
                                    else if (receivedDataList[1] == 33 && receivedDataList[receivedDataList.Count - 1] == 10)
                                    {
                                        isComplete = true;
                                    }
                                    else
                                    {
                                        isComplete = false;
                                    }
                                }
                                else
                                {
                                    isComplete = false;
                                }

                            }
                        }
                        else
                        {
                            isComplete = false;
                        }
                        // A timeout during this pass ends the loop after the bytes just read have
                        // been kept.
                        if(delay_occur)
                        {
                            isComplete = true;
                        }
                      
                    }

                }
            }
            catch (Exception ex)
            {
                // An exception ends collection; the bytes gathered so far are still returned.
                System.Console.WriteLine(ex.ToString());
            }

 
            // Stopped here so the timer does not keep running once the reply is complete.
            timer1.Enabled = false;
            
            return receivedDataList.ToArray();
        }
        /// <summary>
        /// Reveive data
        /// </summary>
        /// <param name="delaytime">Delay time</param>
        /// <param name="codeID">Command ID</param>
        /// <param name="Offset">Offeset</param>
        /// <param name="ErrFlag">Err information</param>
        /// <returns>Receive data</returns>
        public byte[] ReceiveData(int delaytime, byte codeID, uint code1, uint Offset, ref string ErrFlag,int flag)
        {
            // Checks the frame from Receive and returns only its data bytes; every failure returns
            // this empty array with ErrFlag set, so callers test Length rather than null.
            byte[] datanull = new byte[0];
           
            try  
            {
#region ---Receive---
                byte[] readRawBytes = null;
                int length = 0;
               
                      delay_occur = false;
                      timer1.Enabled = false;
                      if (!delay_occur)
                      {
                          readRawBytes = Receive(delaytime,flag);
                      }

#endregion

                // Anything under 8 bytes, which includes a complete frame with no data byte, is
                // reported as a timeout.
                if (readRawBytes.Length < 8)
                {
                    ErrFlag = "Over time!";
                    return datanull;
                }

                #region Check A 
                if (flag == 1)
                {
                    // A wrong reply code ends the check with no data.
                    if (Convert.ToInt16(readRawBytes[1]) != Convert.ToInt16(codeID) + 1)
                    {
                        ErrFlag = TransCtr.Translate("Response error") + ClassFuncationCom.GetHexString(readRawBytes);
                        return datanull;
                    }                
                }
                
                

                // Byte 3 gives the number of bytes between the header and the checksum; it sets
                // both the checksum range and the data copy.
                length = Convert.ToInt16(readRawBytes[3]); //D1D2D3

                if (codeID == 0xFD)
                {
                    //The driver read memory does not return the start address
                    if (readRawBytes[2] != (code1 + 1))
                    {
                        ErrFlag = "code is error!";
                        return datanull;
                    }
                    
                    // The address is read high byte first from bytes 4 and 5 and must equal the
                    // value the caller built from its first two data bytes.
                    int OffSetR = readRawBytes[4] * 256 + readRawBytes[5];
                    if (OffSetR != Offset)
                    {
                        ErrFlag = "Address is error!";
                        return datanull;
                    }
                }
                else
                {
                     // For other codes the third byte must equal the first byte GetIntegerBytes
                     // gives for Offset, as placed in the request.
                     byte[] retOffset = ClassFuncationCom.GetIntegerBytes(Offset, 1);
                    if (readRawBytes[2] != retOffset[0])
                    {
                        ErrFlag = "Address is error!";
                        return datanull;
                    }
                }

                #endregion

                #region Check BCC

                // Bytes 1 to length + 3, that is code, offset, length and data, are checked
                // against the checksum at index length + 4. Example: length 3 checks bytes 1 to 6
                // against byte 7; a frame shorter than length + 5 bytes throws into the catch.
                byte[] retData = new byte[length + 3];
                for (int i = 0; i < length + 3; i++)
                {
                    retData[i] = readRawBytes[i + 1];
                }
                if (ClassFuncationCom.GetCS(retData) != readRawBytes[length + 4])
                {
                    ErrFlag = "CS is error!";
                    return datanull;
                }
                #endregion
 
                //DATA
                int offsetbyte = 0; 
                // For 0xFD the first two data bytes hold the returned address, so they are skipped
                // and the data shrinks by 2.
                if (codeID == 0xFD)
                {
                    length -= 2;
                    offsetbyte = 2;
                }
                byte[] ReadData = new byte[length];
                for (int j = 0; j < length; j++)
                {
                    ReadData[j] = readRawBytes[j + 4 + offsetbyte];
                }

                return ReadData;
         
            }
            catch (Exception ex)
            {
                 // The full exception text becomes ErrFlag and the empty array is returned.
                 ErrFlag = ex.ToString();
            }
            return datanull;
            
        }

        /// <summary>
        /// Nothing needs setting for this device.
        /// </summary>
        public void SetFEIGReaderSpecificCfg()
        {
        }

        /// <summary>
        /// Only satisfies the interface and reads as null.
        /// </summary>
        public Dictionary<string, string> DicScanReader { get; }

        public string UiSelectReader { get; set; }

        /// <summary>
        /// Write password ,not support
        /// </summary>
        /// <param name="PasswordNumber"></param>
        /// <param name="Password"></param>
        /// <returns></returns>
        public uint WritePassword(byte PasswordNumber, string Password)
        {
            // Passwords are not handled by this device; 0xFF is returned at once.
            return 0xFF;
        }

        /// <summary>
        /// NFC
        /// </summary>
        /// <param name="flag"></param>
        public void SetNFCChip(int flag)
        {
            // not for Scan
        }
        /// <summary>
        /// Present psaaword, not support
        /// </summary>
        /// <param name="PasswordNumber"></param>
        /// <param name="Password"></param>
        /// <returns></returns>
        public uint PresentPassword(byte PasswordNumber, string Password)
        {
            // Returns 0xFF without sending anything.
            return 0xFF;
        }

        /// <summary>
        /// GetSystemInformation except for scan
        /// </summary>
        /// <param name="ReaderUID"></param>
        /// <param name="Memsize"></param>
        /// <param name="NfcIcRef"></param>
        /// <returns></returns>
        public uint GetSystemInformation(out string ReaderUID, out int Memsize, out int NfcIcRef)
        {
            // Fills the outputs with an empty UID and zeros and returns 0xFF.
            string read_id = "";
            int chip_type = 0;
            int scan_flag = 0;

            ReaderUID = read_id;
            Memsize = chip_type;
            NfcIcRef = scan_flag;

            return 0xFF;
        }

        /// <summary>
        /// Set com ,SW1000 tcp ip setting
        /// </summary>
        /// <param name="comname"></param>
        /// <param name="parity"></param>
        /// <param name="databits"></param>
        /// <param name="stopbits"></param>
        public void Setcom(string comname, int parity, int databits, int stopbits)
        {
           
        }

        /// <summary>
        /// Returns 0xFF at once; no connection is made.
        /// </summary>
        public uint FrontConnect()
        {
            return 0xFF;
           
        }

        /// <summary>
        /// Returns 0xFF at once; no scan takes place.
        /// </summary>
        public uint FEIG_Scan()
        {
            return 0xFF;
        }

        /// <summary>
        /// Returns -1 at once without touching the device.
        /// </summary>
        public int FrontDisConnect()
        {
            return -1;
        }

        /// <summary>
        /// DMX512 send command
        /// </summary>
        /// <param name="dicChannel"></param>
        /// <returns></returns>
        public uint DMX512_SendDimCmd(Dictionary<int,byte> dicChannel)
        {
            // DMX512 commands are not sent by this class; 0xFF is returned.
            return 0xFF;
        }

        #endregion
    }
}
