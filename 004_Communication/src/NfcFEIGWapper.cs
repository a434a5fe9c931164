/*
 * Drives a USB HF RFID reader through the FEDM/OBID library to reach ISO 15693 tags. It finds
 * readers, connects, reads chip information, presents or changes passwords, and reads or writes
 * tag memory by byte address. Calls must run in order. Scan fills the USB device list. Connect
 * opens the matching port and takes an inventory whose tag handlers the later tag operations
 * iterate. GetSystemInformation then stores the tag ID, IC reference and memory size that the
 * password commands and write limits depend on. Most methods return 0 on success and 0xff on an
 * exception instead of throwing.
 */
using System;
using System.Collections.Generic;

namespace Communication
{
    //2015-08-11新增此Class：FEIG Dll功能包装
    public class NfcFEIGWapper : INfcFEIGWapper
    {
        /// <summary>
        /// Core reader module; its port, command, tag and table interfaces carry every operation in
        /// this class.
        /// </summary>
        private FEDM.Core.ReaderModule reader = new FEDM.Core.ReaderModule();
        /// <summary>
        /// Lower-level reader object; the two configuration methods overwrite this instance with
        /// reader.GetReaderImpl() before using it.
        /// </summary>
        private OBID.FedmIscReader FEIGReader = new OBID.FedmIscReader(); 
        /// <summary>
        /// Shared USB manager instance whose Scan result fills usbScanList.
        /// </summary>
        FEDM.Core.Utility.UsbManager usbMan = FEDM.Core.Utility.UsbManager.Instance;
        /// <summary>
        /// Devices found by the last Scan; Connect and NFCReaderConnect walk it to open ports, so
        /// Scan must have filled it before connecting.
        /// </summary>
        System.Collections.Generic.List<FEDM.Core.Utility.UsbManager.ScanListItem> usbScanList = new System.Collections.Generic.List<FEDM.Core.Utility.UsbManager.ScanListItem>();

        /// <summary>
        /// Inventory result from Connect; its value collection is kept in listTagHandler.
        /// </summary>
        System.Collections.Generic.Dictionary<string, FEDM.Core.TagHandler.TH_Base> tagList;
        /// <summary>
        /// Tag handlers from the last successful inventory; null until Connect finds a tag, and the
        /// read, write and password methods iterate it, so calling them earlier throws inside their
        /// try and yields 0xff.
        /// </summary>
        System.Collections.Generic.Dictionary<string, FEDM.Core.TagHandler.TH_Base>.ValueCollection listTagHandler;
        /// <summary>
        /// Maps device ID in hex to device name; cleared and refilled by every Scan and exposed
        /// through DicScanReader.
        /// </summary>
        System.Collections.Generic.Dictionary<string, string> DicReader = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>
        /// Backing value of UiSelectReader; Connect matches devices against
        /// GlobalClassInterface.InterfaceID, not this field.
        /// </summary>
        private string SettingReaderID = "";
        private int ReaderBlockCount = 255;
        /// <summary>
        /// IC reference from the last GetSystemInformationTag; ReturnChipInfo maps it to the chip
        /// type that selects each method's handler path, and the starting value 0x24 makes
        /// ReturnChipInfo return 3 before any query.
        /// </summary>
        private int ReaderIcRef = 0x24;
        private string ReaderInterfaceNa = "FEIG";
        /// <summary>
        /// Tag ID kept by GetSystemInformation; the raw password commands for non-type-5 chips send
        /// it as a parameter.
        /// </summary>
        private string UIDSTR = "";
        /// <summary>
        /// Memory size in bytes from the last GetSystemInformationTag; ProgrammTransmit derives its
        /// header-record address limits from half of it.
        /// </summary>
        private int MemorySize = 2048;

        public System.Collections.Generic.Dictionary<string, string> DicScanReader
        {
            // Returns the live dictionary, so a caller holding it sees it cleared and refilled on
            // each Scan.
            get { return DicReader; }
        }
         
        public string UiSelectReader
        { 
            get { return SettingReaderID; }
            set { this.SettingReaderID = value; }
        }

        public string ReaderNameInterface
        {
            get { return ReaderInterfaceNa; }
        }

        //扫描可用的NFC Reader USB连接口
        public uint FEIG_Scan()
        {
            uint errnum = 0;
            // Tries Scan up to five times and stops at the first 0; the code of the last attempt
            // is returned, e.g. 254 if no reader showed up in any of the five.
            for (int i = 0; i < 5; i++)
            {
                errnum = this.Scan();
                if (errnum == 0)
                    break;
            }

            return errnum;
        }

        //扫描可用的NFC Reader USB连接口
        public uint Scan()
        {
            int result = 0xff;
            try
            {
                 
                // Both lists are emptied first, so a failed scan leaves no devices from an earlier
                // scan.
                if (DicReader != null)
                {
                    this.DicReader.Clear();
                }
                if (usbScanList != null)
                {
                    this.usbScanList.Clear();
                }
                // An open connection is closed before rescanning, so the object is disconnected
                // after every Scan.
                if (this.reader.IPort.IsConnected())
                    FrontDisConnect();
                // The USB scan only runs when this table size call returns 0; otherwise its
                // nonzero code is returned.
                result = this.reader.IHmTable.SetSize(256);
                if (result == 0)
                {
                    this.usbScanList = this.usbMan.Scan(15);
                    if (this.usbScanList.Count == 0)
                    {
                        // 254 marks "no reader found", kept apart from 255 for an exception.
                        result = 254;
                    }
                    else
                    {
                        for (int index1 = 0; index1 < this.usbScanList.Count; ++index1)
                        {
                            // Keys are the device ID in uppercase hex, e.g. ID 255 gives "FF", the
                            // same form Connect compares with GlobalClassInterface.InterfaceID; a
                            // repeated ID makes Add throw, which turns the result into 255.
                            this.DicReader.Add(this.usbScanList[index1].deviceID.ToString("X"), this.usbScanList[index1].deviceName);
                        }
                        result = 0;
                    }                     
                }
 
            }
            catch
            {                                                            
                result = 255;               
            }
            return (uint)result;
        }

        public uint FrontConnect()
        {
            uint errnum = 0;
            // Retries Connect up to three times; each failed Connect has already disconnected, so
            // every retry starts from a closed port.
            for (int i = 0; i < 3; i++)
            {
                errnum = Connect();
                if (errnum == 0)
                    break;
            }

            return errnum;
        }
        /// <summary>
        /// Opens USB ports like Connect but sends no protocol command and takes no inventory, so
        /// listTagHandler is untouched; the configuration methods call it, and it returns 0 even
        /// when no device matched.
        /// </summary>
        private uint NFCReaderConnect()
        {
            uint DLLInvalidHandle = 0;
            try
            {
                for (int i = 0; i < this.usbScanList.Count; ++i)
                {
                   
                    // As in Connect, this compares against the hex form of the device ID.
                    if (GlobalClassInterface.InterfaceID != "")
                    {
                        if (GlobalClassInterface.InterfaceID == this.usbScanList[i].deviceID.ToString("X"))
                            this.reader.IPort.ConnectUSB(this.usbScanList[i].deviceID);
                    }
                    else
                    {
                        this.reader.IPort.ConnectUSB(this.usbScanList[i].deviceID);
                    }
                }
                
            }
            catch 
            {
                DLLInvalidHandle = 255; 
            } 
            return DLLInvalidHandle;
        }
        //连接NFCReader
        public uint Connect()
        {
            int errnum = 0;
            try
            {  
                // With an InterfaceID set, only the device whose hex ID equals it is opened; with
                // it empty, ConnectUSB is called for every scanned device in turn.
                for (int i = 0; i < this.usbScanList.Count; ++i)
                {
                    if (GlobalClassInterface.InterfaceID != "")
                    {
                        if (GlobalClassInterface.InterfaceID == this.usbScanList[i].deviceID.ToString("X"))
                            this.reader.IPort.ConnectUSB(this.usbScanList[i].deviceID);
                    }
                    else
                    {
                        this.reader.IPort.ConnectUSB(this.usbScanList[i].deviceID);
                    }
                }
                   
                // A nonzero reply to this protocol command skips the inventory, disconnects and
                // returns that code.
                errnum = this.reader.ICmd.SendProtocol((byte)105);
                if (errnum ==0)
                {
                    // The inventory must find at least one tag; with none the result is 0xff and
                    // the port is closed, so a 0 return means listTagHandler holds tags.
                    tagList  = this.reader.ITag.Inventory(true, (byte)0, (byte)1);
                    if (tagList.Count == 0 )
                    {
                        errnum = 0xff;
                        this.FrontDisConnect();
                    }
                    else
                        listTagHandler = tagList.Values;
                }
                else
                {
                    this.FrontDisConnect();

                }
            }
            catch
            {
                errnum = 0xff;
                // Exceptions also close the port and give 0xff, so a failed Connect never leaves a
                // port open for the caller.
                this.FrontDisConnect();
            }
             
            return (uint)errnum;
        }

        public int FrontDisConnect()
        {
            int result = 0;
            try
            {
                // Only a connected port is touched, with RF switched off before the port closes;
                // with nothing connected the result is 0.
                if (this.reader.IPort.IsConnected())
                {
                    this.reader.RfOff();
                    this.reader.IPort.DisConnect();

                }
            }
            catch
            {
                result = 0xff;
            }
            return result;

        }

        //查询ReaderUID,Memsize,NfcIcRef
        public uint GetSystemInformation(out string ReaderUID, out int Memsize, out int NfcIcRef)
        {
            uint errnum = 0;            
            string sUID = "";
            int niMemsize = 2048;
            int niNfcIcRef = 0x24;
            // Up to five attempts; the outputs come from the last one, and UIDSTR is replaced even
            // on failure, holding an empty string if no tag reported system information.
            for (int i = 0; i < 5; i++)
            {
                errnum = GetSystemInformationTag(out sUID, out niMemsize, out niNfcIcRef);
                if (errnum == 0)
                    break;
            }
            UIDSTR = sUID;
            ReaderUID = sUID;
            Memsize = niMemsize;
            NfcIcRef = niNfcIcRef;

            return errnum;
        }

        public uint GetSystemInformationTag(out string ReaderUID, out int Memsize, out int NfcIcRef)
        {
            int errnum = 0;  
            string ReaderIDD = "";
            int niMemsize = 0;
          
            try
            {
               
                // Each handler is cast to the STM ISO 15693 type, and a handler of another type
                // throws and gives 0xff. With several tags, the last tag's values and code win.
                foreach (FEDM.Core.TagHandler.TH_Base tagHandler in listTagHandler)
                {
                   
                    FEDM.Core.TagHandler.TH_ISO15693_STM tagHandlerISO15693_STM = (FEDM.Core.TagHandler.TH_ISO15693_STM)tagHandler;
                    FEDM.Core.TagHandler.TH_ISO15693.SystemInfo systemInfo = new FEDM.Core.TagHandler.TH_ISO15693.SystemInfo();
                    errnum = tagHandlerISO15693_STM.GetSystemInformation(out systemInfo);
                    if (errnum == 0)
                    {
                        ReaderIDD = systemInfo.idd;
                        ReaderIcRef = systemInfo.icReference;
                         // Memory size in bytes from the IC reference; unknown chips fall back to
                         // (blockCount+1)*(blockSize+1), e.g. 63 and 3 give 256, and a zero
                         // block size falls back to 2048.
                         if (ReaderIcRef == 0x26 || ReaderIcRef == 0)
                             niMemsize = 0x800;
                         else if (ReaderIcRef == 0x24)
                             niMemsize = 0x200;
                         else if (ReaderIcRef == 0x38 || ReaderIcRef == 0x39)
                             niMemsize = 0x100;
                        else if (systemInfo.blockSize == 0)
                            niMemsize = 0x800;
                        else
                            niMemsize = (systemInfo.blockCount + 1) * (systemInfo.blockSize + 1);
                        ReaderBlockCount = systemInfo.blockCount;
                    }
                    else
                    {
                        // A tag that fails to report system information closes the connection.
                        this.FrontDisConnect();
                    }
                }
                 
            }
            catch
            {
                errnum = 0xff;
            }
            // Outputs and MemorySize are written even on failure; when no tag succeeded, niMemsize
            // is still 0, so MemorySize becomes 0. NfcIcRef returns the field and so keeps the
            // previous IC reference.
            ReaderUID = ReaderIDD;
            Memsize = niMemsize;
            NfcIcRef = ReaderIcRef;
            MemorySize = niMemsize;

            return (uint)errnum;
        }


        /// <summary>
        /// 获取ST25DVxxK芯片类型
        /// </summary>
        /// <returns></returns>
        public byte ReturnChipInfo()
        {
            // Checks run in order, and masking with 0xFC ignores the low two bits, so 0x59 and
            // 0x5A both give 0 and 0x5E gives 2. Exact values follow, and anything unmatched
            // returns 5 like 0x26 and 0. Type 5 makes the other methods use the ST25DVxxK handler
            // calls.
            if ((ReaderIcRef & 0xFC) == 0x58) //FC1:0x54 ,FC2,TR1:0x58,tr2:0x5c           
                return 0;
            if ((ReaderIcRef & 0xFC) == 0x4C)//XC1:0x48 ,XC2:0x4c
                return 1;
            if ((ReaderIcRef & 0xFC) == 0x5C)
                return 2;
            if (ReaderIcRef == 0x24) //DV4 0x24
                return 3;
            if (ReaderIcRef == 0x26 ||ReaderIcRef == 0 )//DV16 0x26
                return 5;
            if (ReaderIcRef == 0x38 || ReaderIcRef == 0x39 )//DV64 0x38,old 0x39
                return 4;
             
            return 5;
        }

        //NFC密码验证
        public uint PresentPassword(byte PasswordNumber, string Password)
        {
            uint errnum = 0;
            try
            {                

                // Chip type 5 uses the library's ST25DVxxK password call. Other types set raw
                // command parameters, including UIDSTR, the password number and the password, and
                // send one command, so GetSystemInformation must have run first. This runs once
                // per inventoried tag and returns only the last tag's code.
                byte ReaderTypes = ReturnChipInfo();

                foreach (FEDM.Core.TagHandler.TH_Base tagHandler in listTagHandler)
                {
                    if (ReaderTypes == 5)
                    {
                        FEDM.Core.TagHandler.TH_ISO15693_STM_ST25DVxxK TempIST = (FEDM.Core.TagHandler.TH_ISO15693_STM_ST25DVxxK)tagHandler;
                        errnum = TempIST.PresentPassword(PasswordNumber, Password);
                    }
                    else
                    {

                        this.reader.ICmd.SetCommandPara("03 10 11 00 01 00 00", (byte)0xB3);
                        this.reader.ICmd.SetCommandPara("03 10 11 01 01 00 00", (byte)0x00);
                        this.reader.ICmd.SetCommandPara("03 10 11 01 01 00 03", (byte)0x01);
                        this.reader.ICmd.SetCommandPara("03 10 11 06 08 00 00", UIDSTR);
                        this.reader.ICmd.SetCommandPara("03 10 12 14 01 00 00", PasswordNumber);
                        this.reader.ICmd.SetCommandPara("03 10 12 15 04 00 00", Password);
                        this.reader.ICmd.SetCommandPara("03 10 11 02 01 00 00", (byte)0x02);
                        errnum = (uint)this.reader.ICmd.SendProtocol((byte)0xB1);
                    }
                }
               
            }
            catch 
            {
                errnum = 0xff;
            }
            return errnum; 
        }

        //修改密码
        public uint WritePassword(byte PasswordNumber, string Password)
        {
            uint errnum = 0;
            try
            {

                // Same structure as PresentPassword: type 5 uses the handler's WritePassword,
                // other types send raw parameters with UIDSTR, and a cast failure or missing
                // inventory ends in 0xff.
                byte ReaderTypes = ReturnChipInfo();

                foreach (FEDM.Core.TagHandler.TH_Base tagHandler in listTagHandler)
                {
                    if (ReaderTypes == 5)
                    {

                        FEDM.Core.TagHandler.TH_ISO15693_STM_ST25DVxxK TempIST = (FEDM.Core.TagHandler.TH_ISO15693_STM_ST25DVxxK)tagHandler;
                        errnum = TempIST.WritePassword(PasswordNumber, Password);
                    }
                    else
                    {
                        this.reader.ICmd.SetCommandPara("03 10 11 00 01 00 00", (byte)0xB1);
                        this.reader.ICmd.SetCommandPara("03 10 11 01 01 00 00", (byte)0x00);
                        this.reader.ICmd.SetCommandPara("03 10 11 01 01 00 03", (byte)0x01);
                        this.reader.ICmd.SetCommandPara("03 10 11 06 08 00 00", UIDSTR);
                        this.reader.ICmd.SetCommandPara("03 10 12 14 01 00 00", PasswordNumber);
                        this.reader.ICmd.SetCommandPara("03 10 12 15 04 00 00", Password);
                        this.reader.ICmd.SetCommandPara("03 10 11 02 01 00 00", (byte)0x02);
                        errnum = (uint)this.reader.ICmd.SendProtocol((byte)0xB1);
                    }
                }
               
            }
            catch 
            {
                errnum = 0xff;
            }
            return errnum; 
        }

        //写Memory 
        public uint ProgrammTransmit(string CodeID, uint EepromAdr, uint length, string data, ref string Errflag)
        {
            int errnum = 0xff;
            Errflag = "";
            try
            {
                // Data is hex text with two characters per byte, e.g. length 3 needs six
                // characters such as "A1B2C3"; zero length or a mismatch returns 0xff before the
                // tag is touched.
                if (length == 0 || data.Length != length * 2)
                {
                    Errflag = "NFC Response Error!";
                    return 0xff;
                }

                byte[] EPdata = new byte[4];
                // Splits the byte address into a 4-byte block and an offset, e.g. address 10 gives
                // block 2 and offset 2.
                uint EpAdr = EepromAdr / 4;
                int off = (int)(EepromAdr % 4);
                uint Epnum = 1;
                bool isoffset = false;
                if (off != 0)
                {
                    // With an offset, the span is (off+length)/4 rounded up, e.g. address 10 and
                    // length 3 cover 5 bytes, so 2 blocks; these writes always take the read,
                    // patch and write-back path.
                    uint num1 = (uint)off + length;
                    uint num2 = num1 / 4;
                    uint num3 = num1 % 4;
                    Epnum = num2;
                    if (num3 != 0)
                        Epnum = num2 + 1;
                    isoffset = true;
                }
                else
                {
                    // Without an offset, only a length that is a multiple of 4 is written
                    // directly, e.g. address 8 and length 8 write blocks 2 and 3; any remainder
                    // sends it to read, patch and write back.
                    uint num1 = length / 4;
                    uint num2 = length % 4;
                    Epnum = num1;
                    if (num2 != 0)
                        Epnum = num1 + 1;
                    if (num2 == 0)
                    {
                        isoffset = false;
                        // EPdata becomes the decoded data, so its length equals the requested
                        // length.
                        EPdata = ClassComFuncation.GetHexStringBytes(data);

                        byte ReaderTypes = ReturnChipInfo();
                        foreach (FEDM.Core.TagHandler.TH_Base tagHandler in listTagHandler)
                        {

                            FEDM.Core.TagHandler.TH_ISO15693_STM TempIST = (FEDM.Core.TagHandler.TH_ISO15693_STM)tagHandler;
                            if (ReaderTypes == 5)
                            {
                                TempIST = (FEDM.Core.TagHandler.TH_ISO15693_STM_ST25DVxxK)tagHandler;
                            }

                            //modify block limit "67" to "76"
                            if ((long)EepromAdr < (MemorySize / 2) - 76 || (long)EepromAdr == (MemorySize / 2) - 50 || (long)EepromAdr == (MemorySize / 2) - 49)
                            {
                                // The record is the block number as 4 hex digits, the byte count
                                // as 2, and the data, right-padded with '0' to 22 characters plus
                                // the GetstrCS checksum string. Block 2 with 4 bytes starts
                                // "000204". It is written as 3 four-byte blocks from block 0xED,
                                // with two tries.
                                string tstr = EpAdr.ToString("X4") + EPdata.Length.ToString("X2") + data;
                                string strCs = ClassComFuncation.GetstrCS(tstr);
                                string stroff = tstr.PadRight(22, '0');
                                string writestr = stroff + strCs;
                                byte[] buf = ClassComFuncation.GetHexStringBytes(writestr);
                                for (int i = 0; i < 2; i++)
                                {
                                    errnum = (int)TempIST.WriteMultipleBlocks(0xED, 3, 4, buf);
                                    if (errnum == 0)
                                        break;
                                }
                                // A failed header write closes the port and sets 0xff, and the
                                // data write below still runs.
                                if (errnum != 0)
                                {
                                    this.FrontDisConnect();
                                    Errflag = "NFC Response Error!";//Eeprom Access Error
                                    errnum = 0xff;
                                }
                            }

                            for (int i = 0; i < 2; i++)
                            {
                                // When start plus count exceeds 0xFF, e.g. start 254 with 2
                                // blocks, WriteMultipleBlocksEx takes the larger block number;
                                // otherwise the base handler's WriteMultipleBlocks is used, with
                                // two tries either way.
                                if (EpAdr + Epnum > 0xff)
                                {
                                    errnum = TempIST.WriteMultipleBlocksEx(EpAdr, Epnum, 4, EPdata);
                                }
                                else
                                {
                                    errnum = (int)tagHandler.WriteMultipleBlocks(EpAdr, Epnum, 4, EPdata);
                                }
                                if (errnum == 0)
                                    break;
                            }
                            if (errnum != 0)
                            {
                                this.FrontDisConnect();
                                Errflag = "NFC Response Error!";//Eeprom Access Error
                                errnum = 0xff;
                            }
                        }
                        // Returns after all tags, so the code reflects the last inventoried tag.
                        return (uint)errnum;
                    }
                    else
                        isoffset = true;

                }

                ///先读内容，覆盖指定内容再写回去
                if (isoffset)
                {
                    uint BlocSize = 4;
                    byte[] Nodata = null;

                    FEDM.Core.TagHandler.TH_ISO15693_STM TempISTM = null;
                    byte ReaderTypes = ReturnChipInfo();
                    foreach (FEDM.Core.TagHandler.TH_Base tagHandler in listTagHandler)
                    {
                        TempISTM = (FEDM.Core.TagHandler.TH_ISO15693_STM)tagHandler;

                        if (ReaderTypes == 5)
                        {
                            TempISTM = (FEDM.Core.TagHandler.TH_ISO15693_STM_ST25DVxxK)tagHandler;
                        }
                        // Reads every spanned block, picking the extended call by the same 0xFF
                        // rule, with two tries; the handler left in TempISTM after the loop is the
                        // one used for writing.
                        for (int i = 0; i < 2; i++)
                        {
                            if (EpAdr + Epnum > 0xff)
                            {
                                errnum = TempISTM.ReadMultipleBlocksEx(EpAdr, Epnum, out BlocSize, out Nodata);
                            }
                            else
                            {
                                errnum = (int)tagHandler.ReadMultipleBlocks(EpAdr, Epnum, out BlocSize, out Nodata);
                            }
                            if (errnum == 0)
                                break;
                        }
                    }


                    EPdata = new byte[Nodata.Length];
                    EPdata = CopyByte(Nodata);
                    ClassComFuncation.GetHexString(Nodata);
                    int i1 = 0;
                    // Patches the data in at the offset, e.g. offset 2 and length 3 replace bytes
                    // 2 to 4 of the 8 bytes read and keep bytes 0, 1 and 5 to 7.
                    for (int i = off; i < off + length; i++)
                    {
                        EPdata[i] = Convert.ToByte(data.Substring(i1 * 2, 2), 16);
                        i1++;
                    }

                    //modify block limit "67" to "76"
                    //写超级块
                    if ((long)EepromAdr < (MemorySize / 2) - 76 || (long)EepromAdr == (MemorySize / 2) - 50 || (long)EepromAdr == (MemorySize / 2) - 49)
                    {
                        string tstr = ClassComFuncation.GetHexString(EPdata);
                        tstr = EpAdr.ToString("X4") + EPdata.Length.ToString("X2") + tstr;
                        string strCs = ClassComFuncation.GetstrCS(tstr);
                        string stroff = tstr.PadRight(22, '0');
                        string writestr = stroff + strCs;
                        byte[] buf = ClassComFuncation.GetHexStringBytes(writestr);
                        for (int i = 0; i < 2; i++)
                        {
                            errnum = (int)TempISTM.WriteMultipleBlocks(0xED, 3, 4, buf);
                            if (errnum == 0)
                                break;
                        }
                        if (errnum != 0)
                        {
                            this.FrontDisConnect();
                            Errflag = "NFC Response Error!";//Eeprom Access Error
                            errnum = 0xff;
                        }
                    }
                    // Writes the patched blocks back with the same 0xFF rule and two tries.
                    for (int i = 0; i < 2; i++)
                    {
                        if (EpAdr + Epnum > 0xff)
                        {
                            errnum = TempISTM.WriteMultipleBlocksEx(EpAdr, Epnum, 4, EPdata);
                        }
                        else
                        {

                            errnum = (int)TempISTM.WriteMultipleBlocks(EpAdr, Epnum, 4, EPdata);
                        }
                        if (errnum == 0)
                            break;
                    }
                    // Failure here returns -1, seen by the caller as 0xFFFFFFFF, and the port
                    // stays open, unlike the other write failures.
                    if (errnum != 0)
                    {
                        Errflag = "NFC Response Error!";//Eeprom Access Error
                        errnum = -1;
                    }
                }
            }
            catch
            {
                Errflag = "NFC Exception Error!";
                errnum = 0xff;
            }
            return (uint)errnum;

        }
        private byte[] CopyByte(byte[] SourceBy)
        {
            // Copies element by element into a new array of the same length.
            byte[] TargetBy = new byte[SourceBy.Length];
            for (int i = 0; i < SourceBy.Length; i++)
            {
                TargetBy[i] = SourceBy[i];
            }
            return TargetBy;
        }

        //读取Memory
        public uint ReadfromTransmit(string CodeID, uint EepromAdr, uint Length, string wdata, out uint BlockSize, out byte[] ReadData, out string Errflag)
        {

            // Starts at -1 so an empty handler list ends as a failure; ReadData is sized to Length
            // up front, so on failure the caller gets zeros of the requested length.
            int errnum = -1;
            BlockSize = 4;
            Errflag = "";
            ReadData = new byte[Length];

            try
            {
                uint rowadr = EepromAdr / 4;
                int rowoff = (int)(EepromAdr % 4);
                // Block count as described above; with no remainder, an offset adds one block,
                // e.g. address 8 and length 8 read 2 blocks, while address 9 and length 8 read 3.
                uint wordlen = Length / 4;//读取字长度
                uint wordlen2 = Length % 4;
                uint Epnum = 1;
                byte[] EpData = null;
                // Block count: add one block when the length is not a multiple of 4, and another
                // when the offset and the remainder run past a block end; e.g. address 6 and
                // length 5 give block 1, offset 2, and 2 blocks.
                if (wordlen2 > 0)//剩余字节数
                {
                    ///>=0为起始地址在4的倍数上，则可直接读，反之需多读一字节
                    if (rowoff + wordlen2 > 4)
                    {
                        Epnum = wordlen + 2;
                    }
                    else
                    {
                        Epnum = wordlen + 1;
                    }
                }
                else
                {
                    ///>=0为起始地址在4的倍数上，则可直接读，反之需多读一字节
                    if (rowoff > 0)
                    {
                        Epnum = wordlen + 1;
                    }
                    else
                    {
                        Epnum = wordlen;
                    }
                }

#region 读取Memory
               // Each tag is read with the type 5 handler when the chip type is 5, the extended
               // call past block 0xFF, and two tries; only the last tag's data and code are kept.
               byte ReaderTypes = ReturnChipInfo();  
               foreach (FEDM.Core.TagHandler.TH_Base tagHandler in listTagHandler)
               {
                   FEDM.Core.TagHandler.TH_ISO15693_STM TempIST = (FEDM.Core.TagHandler.TH_ISO15693_STM)tagHandler;
                   if (ReaderTypes == 5)
                   {
                       TempIST = (FEDM.Core.TagHandler.TH_ISO15693_STM_ST25DVxxK)tagHandler;
                   }

                   for (int i = 0; i < 2; i++)
                   {
                       if (rowadr + Epnum > 0xff)
                       {
                           errnum = TempIST.ReadMultipleBlocksEx(rowadr, Epnum, out BlockSize, out EpData);
                       }
                       else
                       {
                           errnum = (int)tagHandler.ReadMultipleBlocks(rowadr, Epnum, out BlockSize, out EpData);
                       }
                       if (errnum == 0)
                           break;
                   }
               }

                if (errnum == 0)
                {
                    ////截取出有效值
                    int ri = 0;
                    // Copies Length bytes starting at the offset, e.g. offset 2 and length 5 take
                    // bytes 2 to 6 of the 8 bytes read.
                    for (int i = rowoff; i < rowoff + Length; i++)
                    {
                        ReadData[ri] = EpData[i];
                        ri++;
                    }
                }
                else
                {
                    Errflag = "NFC Response Error!";//Eeprom Access Error
                    errnum = 0xff;

                }
#endregion
            }
            catch
            {
                Errflag = "NFC Exception Error!";
                errnum = 0xff;
            }
            // Every call pauses 50 ms before returning, whether it succeeded or not.
            System.Threading.Thread.Sleep(50);
            return (uint)errnum;
        }

        //20150611 NFC最后设置FEIG reader的属性
        public void SetFEIGReaderSpecificCfgCPR()
        { 
            // Opens USB ports without an inventory and fetches the lower-level reader. It resets
            // the configuration, waits 300 ms, reads it back, sets OperatingMode.Mode to 0 and
            // applies it. Returned codes are overwritten without checks, and any exception is
            // swallowed, so failures are silent.
            try
            {
                int error = 0;
                uint Value = 0;
                NFCReaderConnect();
                FEIGReader = this.reader.GetReaderImpl(); 
                error = FEIGReader.ResetCompleteConfiguration(true); 
                System.Threading.Thread.Sleep(300);
                error = FEIGReader.ReadCompleteConfiguration(true);    
                error = FEIGReader.GetConfigPara("OperatingMode.Mode", out Value, true);
                error = FEIGReader.SetConfigPara("OperatingMode.Mode", (uint)0, true); 
                error = FEIGReader.ApplyConfiguration(true); 

                // Preset to -150 so that a throwing TestConfigPara leaves a nonzero code and the
                // persistence-reset step is skipped; that step runs only when the test returns 0.
                error = -150;
                try 
                {
                    error = FEIGReader.TestConfigPara("Transponder.PersistenceReset.Antenna.No1.PersistenceResetTime");
                }
                catch (Exception)
                 {}
                if (error == 0)
                { 

                    // Persistence Reset Time
                    Value = 0;
                    error = FEIGReader.GetConfigPara("Transponder.PersistenceReset.Antenna.No1.PersistenceResetTime", out Value, true);
                    error = FEIGReader.SetConfigPara("Transponder.PersistenceReset.Antenna.No1.PersistenceResetTime", (uint)0, true);
                    error = FEIGReader.ApplyConfiguration(true);

                } 

                // "NoOfTimeslot"
                uint val = 0;
                // The timeslot count is set to 1 and read back before applying; the values read
                // are not used.
                error = FEIGReader.GetConfigPara("Transponder.HF.ISO_15693.Anticollision.NoOfTimeslots", out val, true);
                error = FEIGReader.SetConfigPara("Transponder.HF.ISO_15693.Anticollision.NoOfTimeslots", (byte)1, true);
                error = FEIGReader.GetConfigPara("Transponder.HF.ISO_15693.Anticollision.NoOfTimeslots", out val, true);
                error = FEIGReader.ApplyConfiguration(true);

                //Firmware Version check FWver >= 1.7
                byte major_ver = 0;
                byte minor_ver = 0;

                
            
                // Version bytes stay 0 when no reader info comes back, which skips the register
                // change below.
                OBID.FedmIscReaderInfo RI = FEIGReader.ReadReaderInfo();
                if (RI != null)
                {
                    major_ver = RI.RfcSwVer[0];
                    minor_ver = RI.RfcSwVer[1];
                }

                // Version 1.6 is skipped; 1.7 and 2.0 pass.
                if ((major_ver == 1 && minor_ver >= 7) || (major_ver >= 2))
                {
                    string para_out;
                    // Reads a register block with command 0x80 and "04", sets bit 0x02 of byte 4
                    // and keeps the other bits, e.g. 0x10 becomes 0x12, then writes the whole
                    // buffer back with 0x81 and "04" in front.
                    error = FEIGReader.SendProtocol(0x80, "04", out para_out);

                    if (error == 0)
                    {
                        Byte[] buf = FEDM.Core.Utility.HexConvert.HexStringToByteArray(para_out);
                        Byte cfg_reg = buf[0x04];
 
                        cfg_reg = (Byte)(cfg_reg | 0x02);
                        buf[0x04] = cfg_reg;

                        error = FEIGReader.SendProtocol(0x81, "04" + FEDM.Core.Utility.HexConvert.ByteArrayToHexString(buf), out para_out);

                    } 
                }
            }
            catch 
            { 
            }
        }

        //2015-07-20 新添此Function:NFC最后设置FEIG reader的属性
        public void SetFEIGReaderSpecificCfg()
        {
            try
            {
                // Shorter sequence than SetFEIGReaderSpecificCfgCPR, with false arguments and
                // longer waits: 1000 ms after reset and 300 ms after read and apply. It makes no
                // timeslot or register changes, and exceptions are caught and dropped.
                uint Value = 0;
                NFCReaderConnect( ); 
                FEIGReader    = this.reader.GetReaderImpl();
                int  error = FEIGReader.ResetCompleteConfiguration(false);
                System.Threading.Thread.Sleep(1000);
                error = FEIGReader.ReadCompleteConfiguration(false);
                System.Threading.Thread.Sleep(300);
                error = FEIGReader.GetConfigPara("OperatingMode.Mode", out Value, false);
                error = FEIGReader.SetConfigPara("OperatingMode.Mode", (uint)0, false);  
                error = FEIGReader.ApplyConfiguration(false);
                System.Threading.Thread.Sleep(300);
               
            }
            catch ( Exception e )
            { e.ToString(); }
        }



        //getset
        public string GetSerialName { get; set; }
        public List<string> FEIGDeviceName { get; set; }
        public  bool Comflag { get; set; }

        //方法
        public string GetCOMPortName()
        {
            // These members do no work here and return fixed values; GetFIDIDeviceList returns
            // null, so callers must handle null.
            return "";
        }
        public string[] GetFIDIDeviceList(ref string Errstr)
        {
            return null;
        }
        public void OpenSerialNumber(ref string ERR)
        {
        }
        public string ClosePort()
        {
            return "";
        }
        public void EndFrame()
        {
        }
        public void EndLineFrame()
        {
        }

        public void ErrorEndFrame()
        {
        }

        public void ErrorSeriesEndFrame()
        {
        }

        public void EndOffLineFrame()
        {
        }

        public void ResetFrame()
        {
        }

    }
}
