/*
 * Implements TranInterfaceWrapper on a FEIG USB NFC reader through the FEDM library, so
 * frame-level calls become block reads and writes on an ISO 15693 tag. Scan fills usbScanList and
 * DicReader. Connect then opens the chosen USB port, selects a protocol and inventories tags into
 * listTagHandler. GetSystemInformation stores the tag's IC reference and memory size in
 * ReaderIcRef and MemorySize, which later calls depend on. ProgrammTransmit and ReadfromTransmit
 * turn a byte address into 4-byte blocks and patch partial blocks, and before writes to set
 * address ranges they also write a code block. Until Connect finds a tag listTagHandler is null,
 * so methods that walk it end in their catch blocks with 255.
 */
using System;
using System.Collections.Generic;
using FEDM.Core;
using FEDM.Core.TagHandler;
using OBID;
using FEDM.Core.Utility;
using System.Threading;
namespace Communication
{
    /// <summary>
    /// FEIG相应接口设计
    /// </summary>
    public class NfcFEIGWrapper : TranInterfaceWrapper
    {
        /// <summary>
        /// 读取表格处理
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> DicReader = new System.Collections.Generic.Dictionary<string, string>();
        /// <summary>
        /// Keys are reader device IDs in upper-case hex without padding, as Scan writes them, and
        /// values are the USB device names. Connect compares GlobalClassInterface.InterfaceID
        /// against that same format.
        /// </summary>
        public Dictionary<string, string> DicScanReader
        {
            get
            {
                return DicReader;
            }
        }
        /// <summary>
        /// 选中的读卡器ID
        /// </summary>
        private string SettingReaderID = "";
        /// <summary>
        /// Setting this only stores the text. Connect picks its device from
        /// GlobalClassInterface.InterfaceID, not from this value.
        /// </summary>
        public string UiSelectReader
        {
            get
            {
                return SettingReaderID;
            }
            set
            {
                SettingReaderID = value;
            }
        }
        /// <summary>
        /// ReaderBlockCount holds the block count last reported by GetSystemInformationTag.
        /// ReaderIcRef starts at 0x24, so ReturnChipInfo gives 0x03 until a tag has been queried.
        /// </summary>
        private int ReaderBlockCount = 0xff;
        private int ReaderIcRef = 0x24;
        private ReaderModule reader = new ReaderModule();
        private FedmIscReader FEIGReader = new FedmIscReader();
        private UsbManager usbMan = UsbManager.Instance;
        private List<UsbManager.ScanListItem> usbScanList = new List<UsbManager.ScanListItem>();
        /// <summary>
        /// tagList and listTagHandler stay null until Connect finds a tag. listTagHandler is the
        /// live value view of tagList.
        /// </summary>
        private Dictionary<string, TH_Base> tagList;
        private Dictionary<string, TH_Base>.ValueCollection listTagHandler;
        private string ReaderInterfaceNa = "FEIG";
        private string UIDSTR = "";
        /// <summary>
        /// MemorySize is replaced by GetSystemInformation and sets the address limits for the code
        /// block in ProgrammTransmit.
        /// </summary>
        private int MemorySize = 2048;
        public string ReaderNameInterface
        {
            get
            {
                return ReaderInterfaceNa;
            }
        }
        /// <summary>
        /// 扫描接口
        /// </summary>
        public uint FEIG_Scan()
        {
            uint ret = 0;
            // Tries up to five times and returns the code of the last attempt, which is 0 as soon
            // as one attempt succeeds.
            for (int i = 0; i < 5; i++)
            {
                ret = Scan();
                if (ret == 0)
                    break;
            }
            return ret;
        }
        /// <summary>
        /// 扫描
        /// </summary>
        public uint Scan()
        {
            int iRet = 255;
            try
            {
                if (DicReader != null)
                {
                    DicReader.Clear();
                }
                if (usbScanList != null)
                {
                    usbScanList.Clear();
                }
                // 先关闭，否则扫描不到USB名字
                if (reader.IPort.IsConnected() == true)
                {
                    FrontDisConnect();
                }

                // 分配缓冲区
                iRet = reader.IHmTable.SetSize(2048);
                if (iRet != 0)
                {
                    return ((uint)iRet);
                }
                // 扫描USB读卡器设备
                usbScanList = usbMan.Scan(15);
                // Return codes are 254 when no device is found, 255 on any exception and 0
                // otherwise.
                if (usbScanList.Count == 0)
                {
                    // 无设备
                    iRet = 254;
                    return 254;
                }

                // A duplicate device ID makes DicReader.Add throw, and the catch turns that into
                // 255.
                for (int i = 0; i < usbScanList.Count; i++)
                {
                    // 读卡器ID(16进制)
                    string id1 = String.Format("{0:X}", usbScanList[i].deviceID);
                    DicReader.Add(id1, usbScanList[i].deviceName);
                }
                iRet = 0;
            }
            catch
            {
                iRet = 255;
            }

            return ((uint)iRet);


        }
        /// <summary>
        /// Connect
        /// </summary>
        public uint FrontConnect()
        {
            // Uses the same five-try pattern as FEIG_Scan.
            uint ret = 0;
            for (int i = 0; i < 5; i++)
            {
                ret = Connect();
                if (ret == 0)
                    break;
            }
            return ret;
        }
        /// <summary>
        /// 连接接口
        /// </summary>
        public uint Connect()
        {
            int iRet = 0;
            try
            {
                // When an InterfaceID is set, only the scanned device whose hex ID equals it is
                // connected. When InterfaceID is empty, ConnectUSB is called for every scanned
                // device in turn.
                for (int i = 0; i < usbScanList.Count; i++)
                {
                    if (GlobalClassInterface.InterfaceID != "")
                    {
                        if (GlobalClassInterface.InterfaceID == usbScanList[i].deviceID.ToString("X"))
                        {
                            reader.IPort.ConnectUSB(usbScanList[i].deviceID);
                        }
                    }
                    else
                    {
                        reader.IPort.ConnectUSB(usbScanList[i].deviceID);
                    }
                }
                // A non-zero code from SendProtocol is returned unchanged after disconnecting. On
                // success the inventory must find at least one tag, or 255 is returned and the
                // port is closed.
                iRet = reader.ICmd.SendProtocol(0x69);
                if (iRet == 0)
                {
                    tagList = reader.ITag.Inventory(true, 0, 1);
                    if (tagList.Count == 0)
                    {
                        // 无卡                   
                        iRet = 255;

                        FrontDisConnect();
                    }
                    else
                    {
                        // The handlers kept here are what every later tag method iterates over.
                        listTagHandler = tagList.Values;
                    }
                }
                else
                {
                    FrontDisConnect();
                }
            }
            catch
            {
                iRet = 255;
            }
            return ((uint)iRet);
        }
        /// <summary>
        /// Disconncet
        /// </summary>
        public int FrontDisConnect()
        {
            int iRet = 0;
            try
            {
                // Disconnecting a port that is already closed is skipped. The result is 0, or 255
                // when the library throws.
                if (reader.IPort.IsConnected())
                {
                    reader.IPort.DisConnect();
                }
            }
            catch
            {
                iRet = 255;
            }
            return iRet;
        }
        /// <summary>
        /// 得到对应的接口系统信息
        /// </summary>
        public uint GetSystemInformation(out string ReaderUID, out int Memsize, out int NfcIcRef)
        {
            uint ret = 0;
            string ReaderUIDt = "";
            int MemsizeT = 2048;
            int NfcIcRefT = 36;
            // Tries up to five times, and whatever the last try reported is copied into UIDSTR and
            // MemorySize. A run of failures on a single tag therefore leaves MemorySize 0, which
            // makes the code-block condition in ProgrammTransmit false for every address.
            for (int i = 0; i < 5; i++)
            {
                ret = GetSystemInformationTag(out ReaderUIDt, out MemsizeT, out NfcIcRefT);
                if (ret == 0)
                    break;
            }
            UIDSTR = ReaderUIDt;
            ReaderUID = ReaderUIDt;
            Memsize = MemsizeT;
            NfcIcRef = NfcIcRefT;
            MemorySize = MemsizeT;
            return ret;
        }
        /// <summary>
        /// 得到对应的卡信息
        /// </summary>
        public uint GetSystemInformationTag(out string ReaderUID, out int Memsize, out int NfcIcRef)
        {
            int iRet = 0;
            string Readeruid = "";
            int memsize = 0;
            try
            {
                foreach (TH_Base item in listTagHandler)
                {
                    // Every handler is cast to TH_ISO15693_STM. A tag handler of another class
                    // throws, and the catch reports 255.
                    TH_ISO15693_STM TagHandlerISO = (TH_ISO15693_STM)item;
                    TH_ISO15693.SystemInfo info = new TH_ISO15693.SystemInfo();
                    iRet = TagHandlerISO.GetSystemInformation(out info);
                    if(iRet==0)
                    {
                        Readeruid = info.idd;
                        ReaderIcRef = info.icReference;
                        // IC reference 0x26 or 0 gives 2048, and 0x24 gives 512. Any other value
                        // uses the block fields, for example (63+1)*(3+1) = 256.
                        if (ReaderIcRef == 0x26 || ReaderIcRef == 0x0)
                        {
                            memsize = 2048;
                        }
                        else if (ReaderIcRef == 0x24)
                        {
                            memsize = 512;
                        }
                        else
                        {
                            memsize = (info.blockCount + 1) * (info.blockSize + 1);
                        }
                        ReaderBlockCount = info.blockCount;
                    }
                    else
                    {
                        // A tag that does not answer closes the port, but any later handlers in
                        // the list are still asked.
                        FrontDisConnect();
                    }
                }
            }
            catch
            {
                iRet = 255;
            }
            // The outputs are assigned after the loop. After a failure the UID is empty and the
            // size 0, unless an earlier handler succeeded, while NfcIcRef keeps the last stored
            // ReaderIcRef.
            ReaderUID = Readeruid;
            Memsize = memsize;
            NfcIcRef = ReaderIcRef;
            return ((uint)iRet);
        }
        /// <summary>
        /// 返回芯片类型
        /// </summary>
        public byte ReturnChipInfo()
        {
            // Masking with 0xFC ignores the two low bits, so 0x58 to 0x5B all give 0x00, 0x4C to
            // 0x4F give 0x01 and 0x5C to 0x5F give 0x02. Exact values are matched after that, and
            // anything unmatched falls back to 0x00.
            if ((ReaderIcRef & 0xFC) == 0x58)
            {
                return 0x00;
            }
            if ((ReaderIcRef & 0xFC) == 0x4C)
            {
                return 0x01;
            }
            if ((ReaderIcRef & 0xFC) == 0x5C)
            {
                return 0x02;
            }
            if (ReaderIcRef == 0x24)
            {
                return 0x03;
            }
            if (ReaderIcRef == 0x26 || ReaderIcRef == 0x00)
            {
                return 0x05;
            }
            if (ReaderIcRef == 0x38 || ReaderIcRef == 0x39)
            {
                return 0x04;
            }
            return 0x00;
        }
        /// <summary>
        /// 验证密码
        /// </summary>
        public uint PresentPassword(byte PasswordNumber, string Password)
        {
            uint ret = 0;
            try
            {
                // Types 0x03, 0x04 and 0x05 use the ST25DVxxK handler's PresentPassword, and every
                // other type uses the M24LRxxER sector-password call. The last handler's code is
                // returned, any failure closes the port, and a handler of the wrong class throws,
                // which gives 0xFF.
                byte ChipType = ReturnChipInfo();
                foreach (TH_Base item in listTagHandler)
                {
                    if (ChipType == 0x03 || ChipType == 0x04 || ChipType == 0x05)
                    {
                        TH_ISO15693_STM_ST25DVxxK TagHandlerISO = (TH_ISO15693_STM_ST25DVxxK)item;
                        ret = TagHandlerISO.PresentPassword(PasswordNumber, Password);
                    }
                    else
                    {
                        TH_ISO15693_STM_M24LRxxER TagHandlerISO = (TH_ISO15693_STM_M24LRxxER)item;
                        ret = TagHandlerISO.PresentSectorPassword(PasswordNumber, Password);
                    }
                    if (ret != 0)
                    {
                        FrontDisConnect();
                    }
                }
            }
            catch
            {
                return 0xFF;
            }
            return ret;
        }
        /// <summary>
        /// 进行写入密码
        /// </summary>
        public uint WritePassword(byte PasswordNumber, string Password)
        {
            uint ret = 0;
            try
            {
                // Chooses the handler class by chip type exactly as PresentPassword does,
                // including closing the port on a failure.
                byte ChipType = ReturnChipInfo();
                foreach (TH_Base item in listTagHandler)
                {
                    if (ChipType == 0x03 || ChipType == 0x04 || ChipType == 0x05)
                    {
                        TH_ISO15693_STM_ST25DVxxK TagHandlerISO = (TH_ISO15693_STM_ST25DVxxK)item;
                        ret = TagHandlerISO.WritePassword(PasswordNumber, Password);
                    }
                    else
                    {
                        TH_ISO15693_STM_M24LRxxER TagHandlerISO = (TH_ISO15693_STM_M24LRxxER)item;
                        ret = TagHandlerISO.WriteSectorPassword(PasswordNumber, Password);
                    }
                    if (ret != 0)
                    {
                        FrontDisConnect();
                    }
                }
            }
            catch
            {
                return 0xff;
            }
            return ret;
        }
        /// <summary>
        /// 进行增强写入
        /// </summary>
        public uint ProgrammTransmit(string CodeID, uint EepromAdr, uint length,string data, ref string Errflag, int flag)
        {
            int ret  = 255;
            Errflag = "";
            try
            {
                // length counts bytes while data is hex text, so length 2 needs four characters.
                // Zero length or any other width is refused with 255 before the tag is touched.
                if(length==0|| data.Length!=length*2)
                {
                    Errflag = "NFC Response Error!";
                    return 255;
                }
                TH_ISO15693_STM_ST25DVxxK TagHandlerISO = null;
                int i;
                int j;
                int k;
                #region 进行读取整块操作
                byte[] dataToRead = new byte[4];
                byte[] NewdataToRead = null;
                // The byte address is split into a 4-byte block number and an offset inside that
                // block, so EepromAdr 6 gives block 1 with offset 2.
                UInt32 EepAdr = EepromAdr / 4;
                int lsbadd = (int)(EepromAdr % 4);
                uint NumberOfBlocksToRead = 0x01;
                bool Flag = false;
                // With an offset, the number of blocks covered is (offset + length) / 4 rounded
                // up. EepromAdr 6 with length 3 spans 5 bytes, which is 2 blocks, and takes the
                // read, patch and write path below.
                if (lsbadd != 0)
                {
                    UInt32 temlength = (UInt32)(lsbadd + length);
#region
                    UInt32 MoveEepAdr = temlength / 4;
                    UInt32 MoveLsbAdd = temlength % 4;
                    NumberOfBlocksToRead = MoveEepAdr;
                    if (MoveLsbAdd != 0)
                        NumberOfBlocksToRead = MoveEepAdr + 1; 
#endregion 
                    Flag = true;
                }
                else
                {
#region
                    // Without an offset, length 4 at EepromAdr 8 is exactly block 2 and is written
                    // directly. Length 2 rounds up to one block and goes through the read, patch
                    // and write path, so the block's other two bytes are written back as read.
                    UInt32 MoveEepAdr = length / 4;
                    UInt32 MoveLsbAdd = length % 4;
                    NumberOfBlocksToRead = MoveEepAdr;
                    if (MoveLsbAdd != 0)
                        NumberOfBlocksToRead = MoveEepAdr + 1;
                    if (MoveLsbAdd == 0)
                    {
                        Flag = false;
#region
                        dataToRead = ClassFuncationCom.GetHexStringBytes(data);
                        byte ChipType = ReturnChipInfo();
                        foreach (TH_Base item in listTagHandler)
                        {
                            // Only the first handler is cast and kept, so with several tags listed
                            // the same handler is used on every pass.
                            if (TagHandlerISO == null)
                                TagHandlerISO = (TH_ISO15693_STM_ST25DVxxK)item;
                            #region  发送验证码
                            // The code block is written only for addresses below MemorySize/2 -
                            // 76, or equal to MemorySize/2 - 50 or MemorySize/2 - 49. With
                            // MemorySize 2048 that means below 948, or exactly 974 or 975; with
                            // 512 it means below 180, or exactly 206 or 207.
                            if ((long)EepromAdr < MemorySize / 2 - 76 || EepromAdr == MemorySize / 2 - 50 || EepromAdr == MemorySize / 2 - 49)
                            {
                                string VerifyCodes = "";
                                string VerifyCodesCS = "";
                                string AllVerifyCodes = "";
                                byte[] AllVerifyCodesBy;
                                // The code text is the block number in four hex digits, the byte
                                // count in two, then the data, padded with '0' to 22 characters
                                // before GetstrCS's result is appended. Block 2 with data 11223344
                                // gives 0002041122334400000000 followed by that result. It is
                                // written as three blocks from block 0xED, with up to two tries.
                                VerifyCodes = EepAdr.ToString("X4") + dataToRead.Length.ToString("X2") + data;
                                VerifyCodesCS = ClassFuncationCom.GetstrCS(VerifyCodes);
                                AllVerifyCodes = VerifyCodes.PadRight(22, '0') + VerifyCodesCS;
                                AllVerifyCodesBy = ClassFuncationCom.GetHexStringBytes(AllVerifyCodes);
                                for (j = 0; j < 0x02; j++)
                                {
                                    //验证码转换
                                    ret = (int)TagHandlerISO.WriteMultipleBlocks(0xED, 0x03, 0x04, AllVerifyCodesBy);
                                    if (ret == 0)
                                        break;
                                }
                                if (ret != 0)
                                {
                                    FrontDisConnect();
                                    Errflag = "NFC Response Error!";
                                    ret = 255;
                                }
                            }
                            #endregion
                            #region 数据发送
                            for (k = 0; k < 0x02; k++)
                            {
                                // Block numbers beyond 0xFF need the Ex calls, so the end of the
                                // range, EepAdr plus the block count, decides which call is used.
                                // Each write is tried at most twice.
                                if (EepAdr + (uint)NumberOfBlocksToRead > 0xFF)
                                {
                                    ret = TagHandlerISO.WriteMultipleBlocksEx(EepAdr, NumberOfBlocksToRead, 0x04, dataToRead);
                                }
                                else
                                    ret = (int)TagHandlerISO.WriteMultipleBlocks(EepAdr, NumberOfBlocksToRead, 0x04, dataToRead);
                                if (ret == 0)
                                    break;
                            }
                            //写入数据
                            if (ret != 0)
                            {
                                FrontDisConnect();
                                Errflag = "NFC Response Error!";
                                ret = 255;
                            }
                            #endregion
                        }
#endregion
                    } 
                    else
                    {
                        Flag = true;
                    }
#endregion
                }
                #endregion
                // Flag is set for every write that does not cover whole blocks, meaning any write
                // with an offset or with a length that is not a multiple of 4.
                if (Flag)
                {
#region 读取整块操作
                    uint BlockSize = 0x04;
                    NewdataToRead = null;
                    foreach (TH_Base item in listTagHandler)
                    {
                        if (TagHandlerISO == null)
                            TagHandlerISO = (TH_ISO15693_STM_ST25DVxxK)item;
                        // The covered blocks are read first, with up to two tries, so the bytes
                        // that are not being changed can be written back as they were.
                        for (i = 0; i < 0x02; i++)
                        {
                            if (EepAdr + NumberOfBlocksToRead > 0xFF)
                                ret = TagHandlerISO.ReadMultipleBlocksEx(EepAdr, NumberOfBlocksToRead, out BlockSize, out NewdataToRead);
                            else
                                ret = (int)TagHandlerISO.ReadMultipleBlocks(EepAdr, NumberOfBlocksToRead, out BlockSize, out NewdataToRead);
                            if (ret == 0)
                                break;
                        }
                    } 
#endregion
                    dataToRead = new byte[NewdataToRead.Length];
                    dataToRead = CopyByte(NewdataToRead);
                    k = 0;
#region  修改制定的数据Name信息
                    // The new bytes replace the buffer from the offset onward. With EepromAdr 6
                    // and data AABBCC, bytes 2, 3 and 4 of the 8-byte buffer become 0xAA, 0xBB and
                    // 0xCC.
                    for (j = (int)lsbadd; j < lsbadd + length; j++)
                    {
                        dataToRead[j] = Convert.ToByte(data.Substring(k * 2, 2), 16);
                        k++;
                    } 
#endregion
                    #region  发送验证码
                    if ((long)EepromAdr < MemorySize / 2 - 76 || EepromAdr == MemorySize / 2 - 50 || EepromAdr == MemorySize / 2 - 49)
                    {
                        string Datausername = "";
                        string VerifyCodes = "";
                        string VerifyCodesCS = "";
                        string AllVerifyCodes = "";
                        byte[] AllVerifyCodesBy;
                        // Here the code text carries the whole patched buffer and its length, such
                        // as 08 for two blocks, rather than only the new bytes.
                        Datausername = ClassFuncationCom.GetHexString(dataToRead);
                        VerifyCodes = EepAdr.ToString("X4") + dataToRead.Length.ToString("X2") + Datausername;
                        VerifyCodesCS = ClassFuncationCom.GetstrCS(VerifyCodes);
                        AllVerifyCodes = VerifyCodes.PadRight(22, '0') + VerifyCodesCS;
                        AllVerifyCodesBy = ClassFuncationCom.GetHexStringBytes(AllVerifyCodes);
                        for (j = 0; j < 0x02; j++)
                        {
                            //验证码转换
                            ret = (int)TagHandlerISO.WriteMultipleBlocks(0xED, 0x03, 0x04, AllVerifyCodesBy);
                            if (ret == 0)
                                break;
                        }
                        if (ret != 0)
                        {
                            FrontDisConnect();
                            Errflag = "NFC Response Error!";
                            ret = 255;
                        }
                    }
                    #endregion
                    for (k = 0; k < 0x02; k++)
                    {
                        //写入对应的数据
                        if (EepAdr + NumberOfBlocksToRead > 0xFF)
                        {
                            ret = TagHandlerISO.WriteMultipleBlocksEx(EepAdr, NumberOfBlocksToRead, 0x04, dataToRead);
                        }
                        else
                            ret = (int)TagHandlerISO.WriteMultipleBlocks(EepAdr, NumberOfBlocksToRead, 0x04, dataToRead);
                        if (ret == 0)
                        {
                            break;
                        }
                    }
                    if (ret != 0)
                    {
                        FrontDisConnect();
                        Errflag = "NFC Response Error!";
                        ret = 255;
                    }
                }
            }
            catch
            {
                // Any exception ends with this Errflag and 255, including a data string that is
                // not valid hex in the patch loop. Tag errors set "NFC Response Error!" instead.
                Errflag = "NFC Exception Error!";
                ret = 255;
            }
            return ((uint)ret);
        }
        /// <summary>
        /// Copy
        /// </summary>
        private byte[] CopyByte(byte[] SourceBy)
        {
            // Copies element by element into a new array of the same length, so the patch in
            // ProgrammTransmit works on its own buffer.
            byte[] ObjeyBy = new byte[SourceBy.Length];
            for (int i = 0; i < SourceBy.Length; i++)
            {
                ObjeyBy[i] = SourceBy[i];
            }
            return ObjeyBy;
        }
        /// <summary>
        /// 进行增强读取
        /// </summary>
        public uint ReadfromTransmit(string CodeID, uint EepromAdr, uint Length,string Data, out uint BlockSize, out byte[] ReadData, out string Errflag, int flag)
        {
            int ret = -1;
            BlockSize = 4;
            Errflag = "";
            // ReadData is sized to Length before any work, so after a failure the caller receives
            // a zero-filled array of that size.
            ReadData = new byte[Length];
            try
            {
                uint EepAdr = EepromAdr / 4;
                int lsbadd = (int)(EepromAdr % 4);
                uint ReadLength = Length / 4;
                uint lsbToRead = Length % 4;
                uint NumberOfBlocksToRead = 0x01;
                byte[] TempData = null;
                // The block count covers the offset plus Length bytes. EepromAdr 6 with Length 3
                // gives block 1, offset 2 and 2 blocks, and EepromAdr 0 with Length 2 gives one
                // block. Length 0 at offset 0 reads zero blocks.
                if(lsbToRead>0)
                {
                    if (lsbadd > 0)
                    {
                        NumberOfBlocksToRead = ReadLength + 2;
                    }
                    else
                    {
                        NumberOfBlocksToRead = ReadLength + 1;
                    }
                }
                else
                {
                    if(lsbadd>0)
                    {
                        NumberOfBlocksToRead = ReadLength + 1;
                    }
                    else
                        NumberOfBlocksToRead = ReadLength;
                }
                // Each handler is read in turn with up to two tries, and ret reflects the last
                // handler. With no handlers ret stays -1, and the call reports 255.
                foreach (TH_Base item in listTagHandler)
                {
                    TH_ISO15693_STM_ST25DVxxK TagHandlerISO = (TH_ISO15693_STM_ST25DVxxK)item;
                    for (int i = 0; i < 0x02; i++)
                    {
                        if (EepAdr + NumberOfBlocksToRead > 0xFF)
                            ret = TagHandlerISO.ReadMultipleBlocksEx(EepAdr, NumberOfBlocksToRead, out BlockSize, out TempData);
                        else
                            ret = (int)TagHandlerISO.ReadMultipleBlocks(EepAdr, NumberOfBlocksToRead, out BlockSize, out TempData);
                        if (ret == 0)
                            break;
                    }
                }
                if (ret == 0)
                {
                    int j = 0;
                    // Bytes are copied from the offset onward, so offset 2 with Length 3 takes
                    // buffer bytes 2 to 4.
                    for (int k = lsbadd; k < lsbadd + Length; k++)
                    {
                        ReadData[j] = TempData[k];
                        j++;
                    }
                }
                else
                {
                    Errflag = "NFC Response Error!";
                    ret = 255;
                }
            }
            catch
            {
                Errflag = "NFC Exception Error!";
                ret = 255;
            }
            // The 50 ms pause follows every call, whether it succeeded, failed or threw.
            Thread.Sleep(50);
            return ((uint)ret);
        }
        #region 读卡器接口处理
        /// <summary>
        /// 连接
        /// </summary>
        private uint NFCReaderConnect()
        {
            // Opens the USB port the same way Connect does, without the protocol or inventory
            // steps. Only an exception changes the result, to 0xff.
            uint ret = 0;
            try
            {
                for (int i = 0; i < usbScanList.Count; i++)
                {
                    if (GlobalClassInterface.InterfaceID != "")
                    {
                        if (GlobalClassInterface.InterfaceID == usbScanList[i].deviceID.ToString("X"))
                        {
                            reader.IPort.ConnectUSB(usbScanList[i].deviceID);
                        }
                    }
                    else
                    {
                        reader.IPort.ConnectUSB(usbScanList[i].deviceID);
                    }
                }
            }
            catch
            {
                ret = 0xff;
            }
            return ret;
        }
        /// <summary>
        /// 具体的对应读卡器配置
        /// </summary>
        public void SetFEIGReaderSpecificCfg()
        {
            try
            {
                uint ret = 0;
                NFCReaderConnect();
                FEIGReader = reader.GetReaderImpl();
                // The full configuration is reset and read back, then OperatingMode.Mode is set to
                // 0 and applied, with pauses of 1000 ms and 300 ms between the steps. Any
                // exception stops the sequence and is not passed to the caller.
                FEIGReader.ResetCompleteConfiguration(false);
                Thread.Sleep(1000);
                FEIGReader.ReadCompleteConfiguration(false);
                Thread.Sleep(300);
                FEIGReader.GetConfigPara("OperatingMode.Mode", out ret, false);
                FEIGReader.SetConfigPara("OperatingMode.Mode", 0u, false);
                FEIGReader.ApplyConfiguration(false);
                Thread.Sleep(300);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
        #endregion
        #region  串口属性
        public string GetSerialName
        {
            get;
            set;
        }
        #endregion
        #region  新添加属性
        public List<string> FEIGDeviceName
        {
            get;
            set;
        }
        /// <summary>
        /// Comflag is only stored here; no member of this class reads it.
        /// </summary>
        public bool Comflag { get; set; }
        #endregion
        /// <summary>
        /// These members return fixed values (empty text, null or 255) or have empty bodies, so
        /// calling them through TranInterfaceWrapper does nothing on the NFC reader.
        /// </summary>
        public string GetCOMPortName()
        {
            return "";
        }
        public void Setcom(string comname, int parity, int databits, int stopbits)
        {
            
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
        public void EndCommandFrame()
        {
            
        }
        public void EndOffLineFrame()
        {
            
        }

        public void ResetFrame()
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

        public void LineOtherEndFrame()
        {
            
        }

        public string DaliCommandDownLoad(string daliData, bool Dalitwice, bool daliExpectedResponse, ref byte responseStatus)
        {
            return null;
        }

        public uint DMX512_SendDimCmd(Dictionary<int, byte> dicChannel)
        {
            return 255;
        }
    }
}
