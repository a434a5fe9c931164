/*
 * Defines the operations the program needs from an NFC or serial reader wrapper: scanning and
 * connecting, passwords, system information, programming writes and reads with uint status codes,
 * FTDI device listing and opening, and the fixed end, error and reset frames. FTDIWapper
 * implements it, and many members there are fixed-result stubs.
 */
using System.Collections.Generic;
namespace Communication
{
    /// <summary>
    /// Same shape as the delegate in the lower-case communication namespace, but it is a separate
    /// type in Communication.
    /// </summary>
    public delegate void ChangedEventHandler();
    public interface INfcFEIGWapper
    {
        Dictionary<string, string> DicScanReader { get; }
        string UiSelectReader { get; set; }
        string ReaderNameInterface { get; }
        string GetSerialName { get; set; }
        bool Comflag { get; set; }
        List<string> FEIGDeviceName { get; }
        uint FEIG_Scan();
        uint FrontConnect();
        int FrontDisConnect();
        uint GetSystemInformation(out string ReaderUID, out int Memsize, out int NfcIcRef);
        uint PresentPassword(byte PasswordNumber, string Password);
        uint WritePassword(byte PasswordNumber, string Password);
        /// <summary>
        /// In FTDIWapper this returns 0 for an acknowledged write and 0xFF when there is no reply
        /// or the send fails.
        /// </summary>
        uint ProgrammTransmit(string CodeID, uint EepromAdr, uint length, string data, ref string Errflag);
        /// <summary>
        /// In FTDIWapper, BlockSize is always 0 and ReadData holds the reply payload.
        /// </summary>
        uint ReadfromTransmit(string CodeID, uint EepromAdr, uint Length, string wdata, out uint BlockSize, out byte[] ReadData, out string Errflag);
        void SetFEIGReaderSpecificCfg();
        void SetFEIGReaderSpecificCfgCPR();
        string GetCOMPortName();
        string[] GetFIDIDeviceList(ref string Errstr);
        void OpenSerialNumber(ref string Errstr);
        string ClosePort();
        void EndFrame();
        void EndLineFrame();
        void ErrorEndFrame();
        void ErrorSeriesEndFrame();
        void EndOffLineFrame();
        void ResetFrame();
    }
}
