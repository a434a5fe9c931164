/*
 * Shows the outcome of a write in a fixed dialog: with a null or empty error it shows a translated
 * success message in green, otherwise the error text itself in red, untranslated. The OK button is
 * the AcceptButton and carries DialogResult.OK, so Enter or a click closes a dialog opened with
 * ShowDialog and returns OK.
 */
using System.Drawing;
using System.Windows.Forms;
using DALRIVIK.ClassLib;

namespace SDD_AAPN
{
    /// <summary>
    /// 结果窗口的类型
    /// </summary>
    public enum winState
    {
        /// <summary>
        /// 写入
        /// </summary>
        wr
    }

    /// <summary>
    /// 写入结果窗口：错误信息为空时显示成功，否则显示错误信息
    /// </summary>
    public class FormResult : Form
    {
        public FormResult(string error, winState state)
        {
            InitializeComponent();
            this.Text = TransCtr.Translate("Result");
            buttonOK.Text = TransCtr.Translate("OK");
            if (string.IsNullOrEmpty(error))
            {
                labelResult.ForeColor = Color.Green;
                labelResult.Text = TransCtr.Translate("Write succeeded!");
            }
            else
            {
                labelResult.ForeColor = Color.Red;
                labelResult.Text = error;
            }
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.Label labelResult;
        private System.Windows.Forms.Button buttonOK;

        private void InitializeComponent()
        {
            this.labelResult = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelResult
            // 
            this.labelResult.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.labelResult.Location = new System.Drawing.Point(12, 12);
            this.labelResult.Name = "labelResult";
            this.labelResult.Size = new System.Drawing.Size(296, 50);
            this.labelResult.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(122, 70);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(76, 26);
            // 
            // FormResult
            // 
            this.AcceptButton = this.buttonOK;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.ClientSize = new System.Drawing.Size(320, 108);
            this.Controls.Add(this.labelResult);
            this.Controls.Add(this.buttonOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormResult";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
