/*
 * A user control whose static Translate reads its own embedded resources: BottomTranslate builds
 * the base name Common.Language.TransControlCtr, which matches this type's resource file.
 */
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace Common.Language
{
    public class TransControlCtr : UserControl
    {
        private System.ComponentModel.IContainer components;

        public TransControlCtr()
        {
            InitializeComponent();
        }

      
        /// <summary>
        /// 调用方法
        /// </summary>
        public static string Translate(string key)
        {
            string str = key;
            string rStr = ClassTranslate.BottomTranslate("TransControlCtr", key);
            // Misses already come back as key from BottomTranslate; an empty result also falls
            // back to key.
            if (rStr != "")
            {
                str = rStr;
            }
            return str;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransControlCtr));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "TransCtr";
            this.ResumeLayout(false);
        }
    }//类结束
}
