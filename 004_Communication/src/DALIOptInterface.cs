namespace Communication
{
    /// <summary>
    /// Driver memory operations built on a TranInterfaceWrapper transport. Each method receives the
    /// transport to use rather than holding one.
    /// </summary>
    public interface DALIOptInterface
    {
        string ReadDriverInfo(int BankValue, byte Adr, byte DTR0, int sendadr, ref bool RtnFlag, TranInterfaceWrapper InterFuncation, int Count, int leng);
        bool WriteDriverInfo(int BankValue, byte Adr, byte DTR0, int sendadr, string Data, int WriteCheck, TranInterfaceWrapper InterFuncation, int Count, int leng);

        /// <summary>
        /// Driver operation--Read manufacturer info
        /// </summary>
        /// <param name="Adr"></param>
        /// <param name="sendadr"></param>
        /// <param name="RtnFlag"></param>
        /// <param name="InterFuncation"></param>
        /// <returns></returns>
        string EEPByteReadUserID(byte Adr, int sendadr, ref bool RtnFlag, TranInterfaceWrapper InterFuncation);

        /// <summary>
        /// Driver operation--Write ChESZ
        /// </summary>
        /// <param name="DTR1"></param>
        /// <param name="sendadr"></param>
        /// <param name="WriteCheck"></param>
        /// <param name="Data"></param>
        /// <param name="InterFuncation"></param>
        /// <returns></returns>
        bool WriteMulCHESZbyte(byte DTR1, int sendadr, int WriteCheck, string Data, TranInterfaceWrapper InterFuncation);

        /// <summary>
        /// Driver operation--Read ChESZ
        /// </summary>
        /// <param name="DTR1"></param>
        /// <param name="sendadr"></param>
        /// <param name="RtnFlag"></param>
        /// <param name="InterFuncation"></param>
        /// <returns></returns>
        string ReadMULChESZByte(byte DTR1, int sendadr, ref bool RtnFlag, TranInterfaceWrapper InterFuncation);
    }
}
