/*
 * Provides text translation for the UI: callers pass English text as the key, and Translate
 * returns the matching entry from this control's embedded resources for the language selected by
 * Languageflag. Because Languageflag is static, changing it affects every later Translate call in
 * the process. The UserControl itself only applies its designer resources and disposes its
 * container.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Resources;
using System.Globalization;

namespace CommonControl
{
    /// <summary>
    /// Translate languange
    /// </summary>
    public class TransCtr : System.Windows.Forms.UserControl
    {
        #region Variable
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// 语言标准FLAG（0=ENGLISH,1=CHINESE,2=TURKEY,3=GERMAN）
        /// </summary>
        public static int Languageflag = 0;
        #endregion


        #region Construct
        /// <summary>
        /// constructor method
        /// </summary>
        public TransCtr()
        {
            InitializeComponent();
        }
        #endregion

        #region Method

        /// <summary>
        /// Looks up the key after trimming it and removing CRLF pairs, so a multi-line caption can
        /// match a single-line resource name; when no entry exists, the original, untrimmed key is
        /// returned. A null key throws unless the flag is 0 or an unknown value.
        /// </summary>
        public static string Translate(string key)
        {
            string CONTROLTEXT = "";

            // A new ResourceManager over this assembly's CommonControl.TransCtr resources is built
            // on every call.
            ResourceManager resource = new ResourceManager("CommonControl.TransCtr", System.Reflection.Assembly.GetExecutingAssembly());

            // Flag 0 (English) and any value outside 0 to 3 skip the lookup and return the key
            // unchanged.
            if (Languageflag == 0)
            {
                return key;
            }
            else if (Languageflag == 1)
            {
                // GetString with a culture falls back to parent and neutral resources, so a
                // missing zh-CN entry can still return neutral text before the null check is
                // reached.
                CONTROLTEXT = resource.GetString(key.Trim().Replace("\r\n", ""), new CultureInfo("zh-CN"));
                if (CONTROLTEXT == null)
                {
                    CONTROLTEXT = key;
                }
                return CONTROLTEXT;
            }
            else if (Languageflag == 2)
            {
                CONTROLTEXT = resource.GetString(key.Trim().Replace("\r\n", ""), new CultureInfo("tr"));
                if (CONTROLTEXT == null)
                {
                    CONTROLTEXT = key;
                }
                else if (CONTROLTEXT.Length > 70)
                {
                    // Turkish text longer than 70 characters gets one line break after the 70th
                    // character: a 100-character string becomes 70 characters, CRLF, then 30
                    // characters, and a 150-character string still gets only one break, leaving an
                    // 80-character second line.
                    string temp = CONTROLTEXT;
                    CONTROLTEXT = temp.Substring(0, 70) + "\r\n" + temp.Substring(70);
                }
                return CONTROLTEXT;
            }
            else if (Languageflag == 3)
            {
                // German uses the same lookup and null fallback as Chinese, but without the line
                // splitting.
                CONTROLTEXT = resource.GetString(key.Trim().Replace("\r\n", ""), new CultureInfo("de"));
                if (CONTROLTEXT == null)
                {
                    CONTROLTEXT = key;
                }
                return CONTROLTEXT;
            }
            else
            {
                return key;
            }

        }
        #endregion


        #region Dispose
        /// <summary>
        /// Dispose all via use resource.
        /// </summary>
        /// <param name="disposing">Flag, if connect dispose</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container only on an explicit Dispose, and then lets the base
            // UserControl free its own resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransCtr));
            this.SuspendLayout();
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "TransCtr";
            this.ResumeLayout(false);

        }


        #endregion

    }
}
