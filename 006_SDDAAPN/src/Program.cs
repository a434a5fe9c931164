/*
 * Starts the Windows Forms application with visual styles and GDI (TextRenderer) text as the
 * default for controls, then runs the SDDMain window; the message loop and the program end when it
 * closes.
 */
using System;
using System.Windows.Forms;
using DALRIVIK.ClassLib;

namespace SDD_AAPN
{
    static class Program
    {
        /// <summary>
        /// 程序入口：第一个参数（如-FACTORY）存入GlobalClass.ISClient
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                GlobalClass.ISClient = args[0];
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new SDDMain());
        }
    }
}
