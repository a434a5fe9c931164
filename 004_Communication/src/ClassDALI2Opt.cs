/*
 * Sends command frames, written as hex strings, through a TranInterfaceWrapper: ProgrammTransmit
 * carries frames whose reply is not needed, and ReadfromTransmit sends a frame and hands back the
 * reply bytes. ReadDriverInfo and WriteDriverInfo are meant to be called once per location with
 * Count stepping from 0 up to leng. Count 0 sends the opening sequence, and Count equal to leng
 * sends the closing frames. The other three methods select, transfer one value and finish within a
 * single call. A non-empty Errflag after a checked frame ends the method, and the wrapper's
 * Comflag is raised around the repeated address frames.
 */
using System;
using CommonControl;
using System.Threading;
namespace Communication
{
    /// <summary>
    /// DALI2的一些功能
    /// （基本接口，DALI2.0新功能接口）
    /// </summary>
    public class ClassDALI2Opt : DALIOptInterface
    {
        /// <summary>
        /// 主要主用于驱动内部信息的交互
        /// </summary>
        /// <param name="BankValue">库号</param>
        /// <param name="Adr">驱动地址</param>
        /// <param name="sendadr">写入时候地址</param>
        /// <param name="RtnFlag">执行是否成功</param>
        /// <param name="InterFuncation">写入</param>
        /// <param name="DTR0">开始读取地址</param>
        /// <param name="Count">开始0 读指令数组 结束是Count - 2</param>
        /// <param name="leng">总长度</param>
        public string ReadDriverInfo(int BankValue, byte Adr, byte DTR0, int sendadr, ref bool RtnFlag, TranInterfaceWrapper InterFuncation, int Count, int leng)
        {
            string ReadData = "";
            uint BlockSize = 4;
            byte[] ReadByte = null;
            string Errflag = "";
            // RtnFlag is cleared on entry, so every early return below reports failure to the
            // caller.
            RtnFlag = false;
            // Count 0 marks the first call of a run, and only then are the bank and start offset
            // sent. Calls with Count above 0 rely on the device state left by that first call.
            if (Count == 0)
            {
                // Each setup frame is checked before the next one is sent.
                InterFuncation.ProgrammTransmit("37", 0, 2, "C164", ref Errflag, 0);
                if (Errflag != "")
                    return "";
                InterFuncation.ProgrammTransmit("37", 0, 2, "A388", ref Errflag, 0);
                if (Errflag != "")
                    return "";
                // Comflag stays raised for both copies of the address frame and is lowered before
                // the bank frame. An error on the first copy lowers it before returning.
                InterFuncation.Comflag = true;
                InterFuncation.ProgrammTransmit("37", 0, 2, sendadr.ToString("X2") + "23", ref Errflag, 0);
                if (Errflag != "")
                {
                    InterFuncation.Comflag = false;
                    return "";
                }
                   // The same frame is sent a second time. Its error is only checked after Comflag
                   // has been lowered, so the flag is not left raised on any return from this
                   // block.
                   InterFuncation.ProgrammTransmit("37", 0, 2, sendadr.ToString("X2") + "23", ref Errflag, 0);
                InterFuncation.Comflag = false;
                if (Errflag != "")
                    return "";
                // The bank number goes out as two hex digits after C3, so BankValue 1 gives C301.
                // The next frame carries DTR0 the same way after A3.
                InterFuncation.ProgrammTransmit("37", 0, 2, "C3" + BankValue.ToString("X2"), ref Errflag, 0);
                if (Errflag != "")
                    return "";
                InterFuncation.ProgrammTransmit("37", 0, 2, "A3" + DTR0.ToString("X2"), ref Errflag, 0);
                if (Errflag != "")
                    return "";
            }
            // Runs on every call, first or not. It sends sendadr followed by C5, and on result 0
            // GetStringHexBytes turns the reply bytes into ReadData. A non-zero result only clears
            // RtnFlag and leaves ReadData empty.
            uint temret = (InterFuncation.ReadfromTransmit("35", 0, 2, sendadr.ToString("X").PadLeft(2, '0') + "C5", out BlockSize, out ReadByte, out Errflag, 1));
            if (temret == 0)
            {
                RtnFlag = true;
                ReadData = ClassFuncationCom.GetStringHexBytes(ReadByte);
            }
            else
            {
                RtnFlag = false;
            }
            // Count equal to leng marks the last call. With leng 0, a single call does both the
            // opening and the closing sequence.
            if (Count == leng)
            {
                // The teardown frames still run when the read above failed, and their error
                // overrides the read result by returning an empty string and clearing RtnFlag.
                InterFuncation.ProgrammTransmit("37", 0, 2, "A300", ref Errflag, 0);
                if (Errflag != "")
                {
                    RtnFlag = false;
                    return "";
                }
                // The address frame is sent twice in a row, and only Errflag as left by the second
                // send is checked.
                InterFuncation.ProgrammTransmit("37", 0, 2, sendadr.ToString("X2") + "23", ref Errflag, 0);
                   InterFuncation.ProgrammTransmit("37", 0, 2, sendadr.ToString("X2") + "23", ref Errflag, 0);
                if (Errflag != "")
                {
                    RtnFlag = false;
                    return "";
                }
            }
            return ReadData;
        }
        /// <summary>
        /// 主要主用于驱动内部信息的交互
        /// </summary>
        /// <param name="BankValue">库号</param>
        /// <param name="Adr">驱动地址</param>
        /// <param name="DTR0">存储读取地址</param>
        /// <param name="sendadr">发送指令地址</param>
        /// <param name="Data">写入的数据</param>
        /// <param name="WriteCheck">是否进行写入确认</param>
        /// <param name="InterFuncation">调用接口</param>
        /// <param name="Count">数组值开始0 Count = 数组值- 2;</param>
        /// <param name="leng">总长度</param>
        public bool WriteDriverInfo(int BankValue, byte Adr, byte DTR0, int sendadr, string Data, int WriteCheck, TranInterfaceWrapper InterFuncation, int Count, int leng)
        {
            // RtnFlag becomes true only after the echoed data matches, so every return before that
            // point reports false.
            bool RtnFlag = false;
            string Reval = "";
            uint BlockSize = 4;
            byte[] ReadByte = null;
            string Errflag = "";
            uint temret = 0;
            if (Count == 0)
            {
                // A failed setup frame ends the write before any data is sent.
                InterFuncation.ProgrammTransmit("37", 0, 2, "C164", ref Errflag, 0);
                if (Errflag != "")
                    return false;
                InterFuncation.ProgrammTransmit("37", 0, 2, "A388", ref Errflag, 0);
                if (Errflag != "")
                    return false;
                // Comflag is raised for the repeated address frames and the repeated 81 frames.
                // Every error return inside that span lowers it first.
                InterFuncation.Comflag = true;
                InterFuncation.ProgrammTransmit("37", 0, 2, sendadr.ToString("X2") + "23", ref Errflag, 0);
                if (Errflag != "")
                {
                    InterFuncation.Comflag = false;
                    return false;
                }
                   InterFuncation.ProgrammTransmit("37", 0, 2, sendadr.ToString("X2") + "23", ref Errflag, 0);
                if (Errflag != "")
                {
                    InterFuncation.Comflag = false;
                    return false;
                }
                // A 10 ms pause separates the pair of address frames from the pair of 81 frames.
                Thread.Sleep(10);
                InterFuncation.ProgrammTransmit("37", 0, 2, sendadr.ToString("X2") + "81", ref Errflag, 0);
                if (Errflag != "")
                {
                    InterFuncation.Comflag = false;
                    return false;
                }
                   InterFuncation.ProgrammTransmit("37", 0, 2, sendadr.ToString("X2") + "81", ref Errflag, 0);
                InterFuncation.Comflag = false;
                if (Errflag != "")
                    return false;
                InterFuncation.ProgrammTransmit("37", 0, 2, "C3" + BankValue.ToString("X2"), ref Errflag, 0);
                if (Errflag != "")
                    return false;
                // A302 is sent before the check read below. That read sends C788, and the first
                // reply byte must be 0x88, the same byte that was sent, or the write is abandoned
                // with false.
                InterFuncation.ProgrammTransmit("37", 0, 2, "A302", ref Errflag, 0);
                if (Errflag != "")
                    return false;

                temret = (InterFuncation.ReadfromTransmit("35", 0, 2, "C788", out BlockSize, out ReadByte, out Errflag, 1));
                if (temret == 0)
                {
                    if (ReadByte[0] != 0x88)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                // DTR0 is only sent on the first call, so later calls carry on from the state it
                // set.
                InterFuncation.ProgrammTransmit("37", 0, 2, "A3" + DTR0.ToString("X2"), ref Errflag, 0);
                if (Errflag != "")
                    return false;
            }
                // Each call writes one value by sending C7 plus Data through ReadfromTransmit,
                // then compares the reply as hex text with Data, ignoring case. For example, Data
                // "1a" and reply byte 0x1A match. A mismatch or a failed exchange returns false at
                // once, which skips the closing frames.
                temret = (InterFuncation.ReadfromTransmit("35", 0, 2, "C7" + Data, out BlockSize, out ReadByte, out Errflag, 1));
                if (temret == 0)
                {
                    Reval = ClassFuncationCom.GetStringHexBytes(ReadByte);
                    if (Reval.ToUpper() == Data.ToUpper())
                    {
                        RtnFlag = true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                // The closing frames on the last call are sent without checking Errflag, so a
                // failure there does not change the returned result.
                if (Count == leng)
                {
                    InterFuncation.ProgrammTransmit("37", 0, 2, "A300", ref Errflag, 0);
                    InterFuncation.ProgrammTransmit("37", 0, 2, sendadr.ToString("X2") + "23", ref Errflag, 0);
                       InterFuncation.ProgrammTransmit("37", 0, 2, sendadr.ToString("X2") + "23", ref Errflag, 0);
                }
            return RtnFlag;
        }
        /// <summary>
        /// EEP字节读写
        /// </summary>
        public string EEPByteReadUserID(byte Adr, int sendadr, ref bool RtnFlag, TranInterfaceWrapper InterFuncation)
        {
            string ReadData = "";
            uint BlockSize = 4;
            byte[] ReadByte = null;
            string Errflag = "";
            //发送库号
            InterFuncation.ProgrammTransmit("37", 0, 2, "C164", ref Errflag, 0);
            if (Errflag != "")
                return "";
            //发送地址
            InterFuncation.ProgrammTransmit("37", 0, 2, "C3" + Adr.ToString("X").PadLeft(2, '0'), ref Errflag, 0);
            if (Errflag != "")
                return "";
            //发送读取
            InterFuncation.ProgrammTransmit("37", 0, 2, sendadr.ToString("X").PadLeft(2, '0') + "D6", ref Errflag, 0);
            if (Errflag != "")
                return "";
            // The reply to the frame ending in 9D is the value returned as text. RtnFlag is only
            // assigned from here on, so the early returns above leave it as the caller set it.
            uint temret = (InterFuncation.ReadfromTransmit("35", 0, 2, sendadr.ToString("X").PadLeft(2, '0') + "9D", out BlockSize, out ReadByte, out Errflag, 1));
            if (temret == 0)
            {
                RtnFlag = true;
                ReadData = ClassFuncationCom.GetStringHexBytes(ReadByte);
            }
            else
            {
                RtnFlag = false;
                ReadData = "";
            }
            return ReadData;
        }
        /// <summary>
        /// 执行（混合地址器件 MULCHESZ 部分）
        /// </summary>
        public bool WriteMulCHESZbyte(byte DTR1, int sendadr, int WriteCheck, string Data, TranInterfaceWrapper InterFuncation)
        {
            bool RtnFlag = false;
            string ReadData = "";
            uint BlockSize = 4;
            byte[] ReadByte = null;
            string Errflag = "";
            //发送库号
            InterFuncation.ProgrammTransmit("37", 0, 2, "C164", ref Errflag, 0);
            if (Errflag != "")
                return false;
            //发送地址
            InterFuncation.ProgrammTransmit("37", 0, 2, "C3" + DTR1.ToString("X").PadLeft(2, '0'), ref Errflag, 0);
            if (Errflag != "")
                return false;
            //发送数据。
            InterFuncation.ProgrammTransmit("37", 0, 2, "C5" + Data, ref Errflag, 0);
            if (Errflag != "")
                return false;
            InterFuncation.Comflag = true;
            //发送并且
            InterFuncation.ProgrammTransmit("37", 0, 2, sendadr.ToString("X").PadLeft(2, '0') + "D9", ref Errflag, 0);
            if (Errflag != "")
                return false;
            InterFuncation.Comflag = true;
            //发送并且
            InterFuncation.ProgrammTransmit("37", 0, 2, sendadr.ToString("X").PadLeft(2, '0') + "D9", ref  Errflag, 0);
            if (Errflag != "")
                return false;
            // WriteCheck 0 skips the read-back and returns true once the frames are sent. Any
            // other value repeats the selection, reads back through D8 and 9D, and requires the
            // reply to equal Data, ignoring case.
            if (WriteCheck != 0)
            {
                string Reval="";
                //发送库号
                InterFuncation.ProgrammTransmit("37", 0, 2, "C164", ref Errflag, 0);
                if (Errflag != "")
                    return false;
                //发送地址
                InterFuncation.ProgrammTransmit("37", 0, 2, "C3" + DTR1.ToString("X").PadLeft(2, '0'), ref Errflag, 0);
                if (Errflag != "")
                    return false;
                //发送读取
                InterFuncation.ProgrammTransmit("37", 0, 2, sendadr.ToString("X").PadLeft(2, '0') + "D8", ref Errflag, 0);
                if (Errflag != "")
                    return false;

                uint temret = (InterFuncation.ReadfromTransmit("35", 0, 2, sendadr.ToString("X").PadLeft(2, '0') + "9D", out BlockSize, out ReadByte, out Errflag, 1));
                // Unlike the other read-backs in this class, this one also requires Errflag to be
                // empty before the reply is accepted.
                if (temret == 0 && Errflag=="")
                {
                    Reval = ClassFuncationCom.GetStringHexBytes(ReadByte);
                    if (Reval.ToUpper() != Data.ToUpper())
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }

            }
            RtnFlag = true;
            return RtnFlag;
        }
        /// <summary>
        /// 读取混合地址
        /// </summary>
        public string ReadMULChESZByte(byte DTR1, int sendadr, ref bool RtnFlag, TranInterfaceWrapper InterFuncation)
        {
            string ReadData = "";
            uint BlockSize = 4;
            byte[] ReadByte = null;
            string Errflag = "";
            //发送库号
            InterFuncation.ProgrammTransmit("37", 0, 2, "C164", ref Errflag, 0);
            if (Errflag != "")
                return "";
            //发送地址
            InterFuncation.ProgrammTransmit("37", 0, 2, "C3" + DTR1.ToString("X").PadLeft(2, '0'), ref Errflag, 0);
            if (Errflag != "")
                return "";
            //发送读取
            InterFuncation.ProgrammTransmit("37", 0, 2, sendadr.ToString("X").PadLeft(2, '0') + "D8", ref Errflag, 0);
            if (Errflag != "")
                return "";
            // Follows the same read sequence as the check in WriteMulCHESZbyte: the fixed frame,
            // C3 plus DTR1, sendadr plus D8, then the 9D frame whose reply is returned as text. On
            // failure RtnFlag is cleared and an empty string is returned, while the early returns
            // above leave RtnFlag untouched.
            uint temret = (InterFuncation.ReadfromTransmit("35", 0, 2, sendadr.ToString("X").PadLeft(2, '0') + "9D", out BlockSize, out ReadByte, out Errflag, 1));
            if (temret == 0)
            {
                RtnFlag = true;
                ReadData = ClassFuncationCom.GetStringHexBytes(ReadByte);
            }
            else
            {
                RtnFlag = false;
                ReadData = "";
            }
            return ReadData;
        }
    }
}
