/*
 * Supplies UI text in English or Chinese from one static language flag shared by the whole
 * process. Translate looks a key up in the zh-CN resources when the flag is 1 and otherwise
 * returns the key, while ReturnString picks between two supplied strings.
 */
namespace DALRIVIK.ClassLib
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Resources;
    using System.Text;
    using System.Windows.Forms;

    public class TransCtr : UserControl
    {
        /// <summary>
        /// Read by every static member; any value other than 0 or 1 behaves as English throughout.
        /// </summary>
        public static int Languageflag;
        private IContainer components;

        /// <summary>
        /// true selects English (Languageflag 0), false Chinese (Languageflag 1).
        /// </summary>
        public static bool IsEnglish
        {
            get { return Languageflag != 1; }
            set { Languageflag = value ? 0 : 1; }
        }

        public TransCtr()
        {
            this.InitializeComponent();
        }

        public static string Translate(string key)
        {
            string str = "";
            ResourceManager manager = new ResourceManager("DALRIVIK.ClassLib.TransCtr", System.Reflection.Assembly.GetExecutingAssembly());
            if (Languageflag == 0)
            {
                return key;
            }
            if (Languageflag == 1)
            {
                // The lookup key is trimmed and has CRLF removed, but a missing entry falls back
                // to the original key unchanged. Either way every & in the result then becomes
                // CRLF, so an unlisted "Open&File" comes back as "Open", CRLF, "File".
                str = manager.GetString(key.Trim().Replace("\r\n", ""), new CultureInfo("zh-CN"));
                if (str == null)
                {
                    str = key;
                }
                return str.Replace("&", "\r\n");
            }
            return key;
        }

        /// <summary>
        /// Picks the text of the current language: chinese when Languageflag is 1, english
        /// otherwise.
        /// </summary>
        public static string ReturnString(string english, string chinese)
        {
            return Languageflag == 1 ? chinese : english;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(TransCtr));
            base.SuspendLayout();
            manager.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Name = "TransCtr";
            base.ResumeLayout(false);
        }
    }
}
