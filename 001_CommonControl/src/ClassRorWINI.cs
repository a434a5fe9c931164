using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;

namespace CommonControl
{
    /// <summary>
    /// c#中使用Kernel32操作Ini文件【比较完整】
    /// </summary>
    public static class ClassRorWINI
    {
        /// <summary>
        /// A null key deletes the whole section, and a null value deletes just that key.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int WritePrivateProfileString(string section, string key, string val, string filePath);
        /// <summary>
        /// INI 문자 열을 읽는 동안 프로세스 할 수 있습니다.
        /// </summary>
        /// <param name="section"></param>
        /// <param name="KeyName"></param>
        /// <param name="dealfValue"></param>
        /// <param name="sb"></param>
        /// <param name="size"></param>
        /// <param name="file"></param>
        /// <returns></returns>
        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern uint GetPrivateProfileString(string section, string KeyName, string dealfValue, StringBuilder sb, int size, String file);
        
        /// <summary>
        /// Retrieves all the keys (entry names) in the specified section.
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="def"></param>
        /// <param name="retVal"></param>
        /// <param name="size"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        public extern static uint GetPrivateProfileStringA(string section, string key, string def, byte[] retVal, int size, string filePath);
                
        /// <summary>
        /// 读取Ini文件指定项的string值
        /// </summary>
        /// <param name="iniFile">含有完整路径的文件名</param>
        /// <param name="section">节点名称</param>
        /// <param name="key">键名称</param>
        /// <param name="defaultValue">默认值</param>
        /// <returns></returns>
        public static string INIGetStringValue(string iniFile, string section, string key, string defaultValue)
        {
            string result = defaultValue;
            // A null section or key would make the API list names instead of returning one value,
            // so both are required here.
            if (string.IsNullOrEmpty(section))
            {
                throw new ArgumentException("必须指定节点名称", "section");
            }
            if(string.IsNullOrEmpty(key))
            {
                throw new ArgumentException("必须指定键名称(key)", "key");
            }

            // Values longer than 10,239 characters come back truncated to fit this buffer and its
            // terminating null.
            StringBuilder temp = new StringBuilder(1024 * 10);
            uint i = GetPrivateProfileString(section, key, defaultValue, temp, 1024 * 10, iniFile);
            // Zero means nothing was copied. A key that exists with an empty value therefore also
            // yields defaultValue, never an empty string.
            if(i != 0)
            {
                result = temp.ToString();
            }
            temp = null;
            return result;
        }

        

        /// <summary>
        /// Retrieves a list of keys from the specific section in the specified initialization file.
        /// This procedure will work with most configurations, but will only handle a maximum 
        /// file size of just under 64K
        /// </summary>
        /// <param name="iniFilename">Ini file to query</param>
        /// <param name="SectionName">Section in ini file</param>
        /// <returns>List of keys</returns>
        public static List<string> ReadKeys(String SectionName, String iniFilename)
        {
            List<string> alTemp = new List<string>();

            byte[] btContent = new byte[65536];
            // A null key asks for every key name in the section, each ending in a null byte, with
            // an extra null at the end. This import sets no CharSet, so the ANSI entry point is
            // used and names arrive as single bytes.
            uint uiLength = GetPrivateProfileStringA(SectionName, null, null, btContent, btContent.Length, iniFilename);

            int iOld = 0;
            //Look for the null characters that separate the entries
            for (int i = 0; i < uiLength; i++)
            {
                // The returned length leaves out only the final null. "a\0bc\0\0" returns 5, and
                // the nulls at 1 and 4 give "a" and "bc". A missing section returns 0 and an empty
                // list.
                if (btContent[i] == 0)
                {
                    // Decoding with the system ANSI code page matches the ANSI call above.
                    alTemp.Add(Encoding.Default.GetString(btContent, iOld, i - iOld));
                    iOld = i + 1;
                }
            }

            return alTemp;
        }

        /// <summary>
        /// Retrieves a list of keys from the specific section in the specified initialization file.
        /// This procedure will work with most configurations, but will only handle a maximum 
        /// file size of just under 64K
        /// </summary>
        /// <param name="iniFile">Ini file to query</param>
        /// <param name="SectionName">Section in ini file</param>
        /// <returns>List of keys</returns>
        public static List<string> ReadSectionKeys(String SectionName, String iniFile)
        {
            // Section comes first and file second here, the opposite order to INIGetStringValue.
            return ReadKeys(SectionName, iniFile);
        }
    }
}
