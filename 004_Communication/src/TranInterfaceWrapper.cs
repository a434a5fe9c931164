using System.Collections.Generic;
using System.Linq;

namespace Communication
{
    /// <summary>
    /// Transport contract shared by the reader and serial back ends. Members a back end does not
    /// support return 0xFF (or -1) or do nothing.
    /// </summary>
    public interface TranInterfaceWrapper
    {
        #region ---FEIG- interfaces member---
        //Dictionary for list of FEIG Scan name (For scan)
        Dictionary<string, string> DicScanReader { get; }

        /// <summary>
        /// COM or Readernamebtnuid selected in UI
        /// </summary>
        string UiSelectReader { get; set; }

        //information abour scan reader for now , name of reader
        string ReaderNameInterface { get; }

        /// <summary>
        /// Set FEIG cotroller setting no relation with reader
        /// </summary>
        void SetFEIGReaderSpecificCfg();

        /// <summary>
        /// the name of the COM
        /// </summary>
        string GetSerialName { get; set; }

        #endregion

        /// <summary>
        /// flag
        /// </summary>
        bool Comflag { get; set; }

        /// <summary>
        /// Set SW1000 com
        /// </summary>
        /// <param name="comname"></param>
        /// <param name="parity"></param>
        /// <param name="databits"></param>
        /// <param name="stopbits"></param>
        void Setcom(string comname, int parity, int databits, int stopbits);

        /// <summary>
        /// DMX512 send command
        /// </summary>
        /// <param name="dicChannel"></param>
        /// <returns></returns>
        uint DMX512_SendDimCmd(Dictionary<int, byte> dicChannel);

        /// <summary>
        /// Set password
        /// </summary>
        /// <param name="PasswordNumber"></param>
        /// <param name="Password"></param>
        /// <returns></returns>
        uint WritePassword(byte PasswordNumber, string Password);

        /// <summary>
        /// NFC 
        /// </summary>
        /// <param name="flag"></param>
        void SetNFCChip(int flag);

        /// <summary>
        /// Check password
        /// </summary>
        /// <param name="PasswordNumber"></param>
        /// <param name="Password"></param>
        /// <returns></returns>
        uint PresentPassword(byte PasswordNumber, string Password);

        /// <summary>
        /// Get System information
        /// </summary>
        /// <param name="ReaderUID"></param>
        /// <param name="Memsize"></param>
        /// <param name="NfcIcRef"></param>
        /// <returns></returns>
        uint GetSystemInformation(out string ReaderUID, out int Memsize, out int NfcIcRef);

        /// <summary>
        /// FEIG_Scan
        /// </summary>
        /// <returns>Flag</returns>
        uint FEIG_Scan();

        /// <summary>
        /// Front connect
        /// </summary>
        /// <returns></returns>
        uint FrontConnect();

        int FrontDisConnect();

        #region - Override Function -
        //MM RIM-TRx
        /// <summary>
        /// Program transmit
        /// </summary>
        /// <param name="codecmd">Command ID</param>
        /// <param name="EepromAdr">Start address of EEPROM</param>
        /// <param name="length">the length</param>
        /// <param name="data">the data for uploading</param>
        /// <param name="Errflag">Errflag</param>
        /// <param name="flag">flag</param>
        /// <returns></returns>
        uint ProgrammTransmit(string codecmd, uint EepromAdr, uint length, string data, ref string Errflag, int flag);

        /// <summary>
        /// Read from eeprom
        /// </summary>
        /// <param name="CodeID">Command ID</param>
        /// <param name="EepromAdr">Initial address</param>
        /// <param name="Length">Read length</param>
        /// <param name="WriteData">Write data</param>
        /// <param name="BlockSize"></param>
        /// <param name="ReadData">Read data</param>
        /// <param name="Errflag">Err information</param>
        /// <param name="flag">flag</param>
        /// <returns></returns>
        uint ReadfromTransmit(string CodeID, uint EepromAdr, uint Length, string WriteData, out uint BlockSize, out byte[] ReadData, out string Errflag, int flag);

        string GetCOMPortName();

        /// <summary>
        /// Returns the serial numbers of attached devices, or null with Errstr set when none are
        /// found.
        /// </summary>
        string[] GetFIDIDeviceList(ref string Errstr);

        void OpenSerialNumber(ref string Errstr);

        /// <summary>
        /// Close serial port or FTDI connection
        /// </summary>
        string ClosePort();

        /// <summary>
        /// Each of the frames below closes the device after sending; the next transmit reopens it.
        /// </summary>
        void EndFrame();

        void EndCommandFrame();

        void EndOffLineFrame();

        void ResetFrame();

        void ErrorEndFrame();

        void ErrorSeriesEndFrame();

        void LineEndFrame();

        void LineOtherEndFrame();

        /// <summary>
        /// responseStatus must be 16 or more on entry for the command to be sent; it returns the
        /// result level, where 16 means success.
        /// </summary>
        string DaliCommandDownLoad(string daliData, bool dalitwice, bool daliExpectedResponse, ref byte responseStatus);
        #endregion

        
    }
}
