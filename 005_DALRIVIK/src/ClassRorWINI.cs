using System.Text;
using System.Runtime.InteropServices;

namespace DALRIVIK
{
   /// <summary>
   /// Thin P/Invoke wrappers over the Win32 profile-string functions; CharSet.Unicode binds the
   /// wide-character entry points.
   /// </summary>
   public static class ClassRorWINI
    {
        /// <summary>
        /// INI写入方式
        /// </summary>
        /// <param name="section">[头]</param>
        /// <param name="key">子目录</param>
        /// <param name="val">子目录下的内容String型</param>
        /// <param name="filePath">文件保存路径及名称</param>
        /// <returns></returns>
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int WritePrivateProfileString(string section, string key,
                string val, string filePath);

        /// <summary> 
        /// INI读取方式
        /// </summary> 
        /// <param name="section"></param> 
        /// <param name="KeyName">键名</param> 
        /// <param name="dealfValue"></param> 
        /// <param name="sb"></param> 
        /// <param name="size"></param> 
        /// <param name="file"></param> 
        /// <returns>读取长度</returns> 
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString", CharSet = CharSet.Unicode, SetLastError = true)] 
        public static extern uint GetPrivateProfileString(string section, string KeyName, string dealfValue,  StringBuilder sb, int size,  string file);  
    }
}
