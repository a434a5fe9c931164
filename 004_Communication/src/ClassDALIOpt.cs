/*
 * Reads and writes values on a lighting driver by sending two-byte command frames, each written as
 * a four-character hex string, through the wrapper passed to every method. Each method first sends
 * C164, then C3 followed by an address or value byte, then a command frame addressed to sendadr.
 * Reads then send a query frame ending in 9D through ReadfromTransmit and turn the returned bytes
 * into hex text. Any error text returned in err stops the sequence at once, so no later frame goes
 * out after a failed one.
 */
using System;
using CommonControl;

namespace Communication
{
    public class ClassDALIOpt : DALIOptInterface
    {
        /// <summary>
        /// Adr picks the command byte: 0 to 15 use D3 and higher values use D1, so Adr 16 with
        /// sendadr 5 sends the frame 05D1. An early transmit error returns "" without touching
        /// RtnFlag. Only the final read sets RtnFlag, which is true when ReadfromTransmit returns
        /// 0.
        /// </summary>
        public string ReadDriverInfo(int BankValue, byte Adr, byte DTR0, int sendadr, ref bool RtnFlag, TranInterfaceWrapper InterFuncation, int Count, int leng)
        {
            byte bank;
            string sRtn = "";
            uint Recieve = 4;
            byte[] Array = null;
            string err = "";

            if (Adr <= 15)
                bank = 0xD3;
            else
                bank = 0xD1;

            InterFuncation.ProgrammTransmit("37", 0x00, 2, "C164", ref err, 0);
            if (err != "") return "";
            InterFuncation.ProgrammTransmit("37", 0x00, 2, "C3" + Adr.ToString("X").PadLeft(2, '0'), ref err, 0);
            if (err != "") return "";
            // sendadr is formatted as uppercase hex padded to two characters, so 5 becomes 05. A
            // value above 255 would make the field longer than one byte, so callers keep it within
            // 0 to 255.
            InterFuncation.ProgrammTransmit("37", 0x00, 2, sendadr.ToString("X").PadLeft(2, '0') + bank.ToString("X").PadLeft(2, '0'), ref err, 0);
            if (err != "") return "";
            uint flag = InterFuncation.ReadfromTransmit("35", 0x00, 2, sendadr.ToString("X").PadLeft(2, '0') + "9D", out Recieve, out Array, out err, 1);
            if (flag == 0)
            {
                RtnFlag = true;
                sRtn = ClassFuncationCom.GetStringHexBytes(Array);
            }
            else
            {
                RtnFlag = false;
                return "";
            }
            return sRtn;
        }

        /// <summary>
        /// Adr picks the write byte, D2 for 0 to 15 and D0 above, and also the matching read byte,
        /// D3 or D1, for the optional check. Returns false at the first error, and true only after
        /// every frame is sent and any requested check passes.
        /// </summary>
        public bool WriteDriverInfo(int BankValue, byte Adr, byte DTR0, int sendadr, string Data, int WriteCheck, TranInterfaceWrapper InterFuncation, int Count, int leng)
        {
            byte bank;
            byte bankread;
            uint Recieve = 4;
            byte[] Array = null;
            string err = "";

            if (Adr <= 15)
            {
                bank = 0xD2;
                bankread = 0xD3;
            }
            else
            {
                bank = 0xD0;
                bankread = 0xD1;
            }
            InterFuncation.ProgrammTransmit("37", 0x00, 2, "C164", ref err, 0);
            if (err != "") return false;
            InterFuncation.ProgrammTransmit("37", 0x00, 2, "C3" + Adr.ToString("X").PadLeft(2, '0'), ref err, 0);
            if (err != "") return false;
            // Data is appended unchanged after C5, so it must already be a two-character hex byte
            // such as 3A to form a four-character frame.
            InterFuncation.ProgrammTransmit("37", 0x00, 2, "C5" + Data, ref err, 0);
            if (err != "") return false;
            // The write command frame is sent twice, and Comflag is set on the wrapper before each
            // send. Both sends must succeed for the method to go on.
            InterFuncation.Comflag = true;
            InterFuncation.ProgrammTransmit("37", 0x00, 2, sendadr.ToString("X").PadLeft(2, '0') + bank.ToString("X").PadLeft(2, '0'), ref err, 0);
            if (err != "") return false;
            InterFuncation.Comflag = true;
            InterFuncation.ProgrammTransmit("37", 0x00, 2, sendadr.ToString("X").PadLeft(2, '0') + bank.ToString("X").PadLeft(2, '0'), ref err, 0);
            if (err != "") return false;

            // A nonzero WriteCheck repeats the read sequence of ReadDriverInfo with the read byte.
            // A nonzero flag or any err fails the write. The comparison ignores case, so Data 3a
            // matches a reply of 3A.
            if (WriteCheck != 0)
            {
                string sRtn = "";
                InterFuncation.ProgrammTransmit("37", 0x00, 2, "C164", ref err, 0);
                if (err != "") return false;
                InterFuncation.ProgrammTransmit("37", 0x00, 2, "C3" + Adr.ToString("X").PadLeft(2, '0'), ref err, 0);
                if (err != "") return false;
                InterFuncation.ProgrammTransmit("37", 0x00, 2, sendadr.ToString("X").PadLeft(2, '0') + bankread.ToString("X").PadLeft(2, '0'), ref err, 0);
                if (err != "") return false;
                uint flag = InterFuncation.ReadfromTransmit("35", 0x00, 2, sendadr.ToString("X").PadLeft(2, '0') + "9D", out Recieve, out Array, out err, 1);
                if (flag == 0 && err == "")
                {
                    sRtn = ClassFuncationCom.GetStringHexBytes(Array);
                    if (sRtn.ToUpper() != Data.ToUpper()) return false;


                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 读灯具用户ID
        /// </summary>
        public string EEPByteReadUserID(byte Adr, int sendadr, ref bool RtnFlag, TranInterfaceWrapper InterFuncation)
        {
            // Uses the same frame order as ReadDriverInfo, but the command byte is always D6 and
            // Adr only fills the C3 frame. A failed read sets RtnFlag false and returns "".
            string sRtn = "";
            uint Recieve = 4;
            byte[] Array = null;
            string err = "";

            InterFuncation.ProgrammTransmit("37", 0x00, 2, "C164", ref err, 0);
            if (err != "") return "";
            InterFuncation.ProgrammTransmit("37", 0x00, 2, "C3" + Adr.ToString("X").PadLeft(2, '0'), ref err, 0);
            if (err != "") return "";
            InterFuncation.ProgrammTransmit("37", 0x00, 2, sendadr.ToString("X").PadLeft(2, '0') + "D6", ref err, 0);//先读取再转换编码无法改变DTR0
            if (err != "") return "";
            uint flag = InterFuncation.ReadfromTransmit("35", 0x00, 2, sendadr.ToString("X").PadLeft(2, '0') + "9D", out Recieve, out Array, out err, 1);
            if (flag == 0)
            {
                RtnFlag = true;
                sRtn = ClassFuncationCom.GetStringHexBytes(Array);
            }
            else
            {
                RtnFlag = false;
                sRtn = "";
            }
            return sRtn;
        }

        /// <summary>
        /// 向EEP写入MULChESZByte
        /// </summary>
        public bool WriteMulCHESZbyte(byte DTR1, int sendadr, int WriteCheck, string Data,  TranInterfaceWrapper InterFuncation)
        {
            // Sends DTR1 with X2 formatting, which gives two uppercase digits for every byte. The
            // D9 command frame is then sent twice, with Comflag set before each send, as in
            // WriteDriverInfo. No read-back is done.
            string err = "";
            InterFuncation.ProgrammTransmit("37", 0x00, 2,"C164",ref err, 0);
            if (err != "") return false;
            InterFuncation.ProgrammTransmit("37", 0x00, 2, "C3" + DTR1.ToString("X2"), ref err, 0);
            if (err != "") return false;
            InterFuncation.ProgrammTransmit("37", 0x00, 2, "C5" + Data, ref err, 0);//先写数据
            if (err != "") return false;
            InterFuncation.Comflag = true;
            InterFuncation.ProgrammTransmit("37", 0x00, 2, sendadr.ToString("X").PadLeft(2, '0') + "D9", ref err, 0);
            if (err != "") return false;

            InterFuncation.Comflag = true;
            InterFuncation.ProgrammTransmit("37", 0x00, 2, sendadr.ToString("X").PadLeft(2, '0') + "D9", ref err, 0);
            if (err != "") return false;
            return true;
        }
        /// <summary>
        /// 向EEP读取EEP中的MULChESZByte
        /// </summary>
        public string ReadMULChESZByte(byte DTR1, int sendadr, ref bool RtnFlag, TranInterfaceWrapper InterFuncation)
        {
            // Reads with the fixed command D8 after the C3 frame carrying DTR1. On success it
            // returns the reply as hex text with RtnFlag set true.
            string sRtn = "";
            uint Recieve = 4;
            byte[] Array = null;
            string err = "";

            InterFuncation.ProgrammTransmit("37", 0x00, 2, "C164", ref err, 0);
            if (err != "") return "";
            InterFuncation.ProgrammTransmit("37", 0x00, 2, "C3" + DTR1.ToString("X2"), ref err, 0);
            if (err != "") return "";
            InterFuncation.ProgrammTransmit("37", 0x00, 2, sendadr.ToString("X").PadLeft(2, '0') + "D8", ref err, 0);//先读取再转换编码无法改变DTR0
            if (err != "") return "";
            uint flag = InterFuncation.ReadfromTransmit("35", 0x00, 2, sendadr.ToString("X").PadLeft(2, '0') + "9D", out Recieve, out Array, out err, 1);
            if (flag == 0)
            {
                RtnFlag = true;
                sRtn = ClassFuncationCom.GetStringHexBytes(Array);
            }
            else
            {
                RtnFlag = false;
                return "";
            }
            return sRtn;
        }


    }

}
