using System.Collections.Generic;

namespace CommonControl
{
    /// <summary>
    /// 通讯记录及版本检查的公共变量
    /// </summary>
    public static class CommonClass
    {
        /// <summary>
        /// 最后写出的帧，GlobalClass.ISClient为"ALL"时由Communication.Comport记录
        /// </summary>
        public static string PCWrite = "";

        /// <summary>
        /// 最后读回的帧，记录条件同PCWrite
        /// </summary>
        public static string ProgrammeRead = "";

        /// <summary>
        /// true时接收前只等10ms，否则80ms
        /// </summary>
        public static bool FlagTime = false;

        /// <summary>
        /// 文件名与应有版本，扩展名为DB时比对数据库版本（ComClassUI.CheckDllVer）
        /// </summary>
        public static Dictionary<string, string> DllFileCheck = new Dictionary<string, string>();
    }
}
