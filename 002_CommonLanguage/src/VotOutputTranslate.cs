/*
 * A user control whose static Translate reads its own embedded resources: BottomTranslate builds
 * the base name Common.Language.VotOutputTranslate, which matches this type's resource file and
 * ClassTranslate's UserVoltage mapping.
 */
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace Common.Language
{
    public class VotOutputTranslate : UserControl
    {
        private System.ComponentModel.IContainer components;

        public VotOutputTranslate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 调用方法
        /// </summary>
        public static string Translate(string key)
        {
            string str = key;
            string rStr = ClassTranslate.BottomTranslate("VotOutputTranslate", key);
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VotOutputTranslate));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "CurOutputTranslate";
            this.ResumeLayout(false);
        }
    }
}
