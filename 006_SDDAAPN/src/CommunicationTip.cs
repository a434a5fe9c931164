/*
 * Shows a progress dialog during serial communication: Come displays it and handles pending
 * messages once so it paints at once, DoTask runs the handler attached to Task on a background
 * thread, and SetUpdateProBar moves the bar. With no handler attached, the thread does nothing.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DALRIVIK.ClassLib;

namespace SDD_AAPN
{
    /// <summary>
    /// 通讯进度窗口：Come()显示窗口，DoTask()在后台线程执行Task
    /// </summary>
    public class CommunicationTip : Form
    {
        public event GlobalClass.FormStateEventDelegate Task;

        public CommunicationTip()
        {
            InitializeComponent();
            labelTip.Text = TransCtr.Translate("Communicating, please wait...");
        }

        public void Come()
        {
            this.Show();
            Application.DoEvents();
        }

        public void DoTask()
        {
            Thread thread = new Thread(new ThreadStart(delegate()
            {
                if (Task != null)
                {
                    Task();
                }
            }));
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Adds step to the bar, or starts it over at step when IsReset is true; the bar stops at
        /// full.
        /// </summary>
        public void SetUpdateProBar(int step, bool IsReset)
        {
            int value = IsReset ? step : progressBar1.Value + step;
            // Clamping keeps the ProgressBar setter from throwing: with the bar at 90, a step of
            // 20 gives 100, not 110, and a negative result gives 0.
            progressBar1.Value = Math.Min(Math.Max(value, 0), progressBar1.Maximum);
        }

        #region Windows Form Designer generated code

        protected System.Windows.Forms.Label labelTip;
        private System.Windows.Forms.ProgressBar progressBar1;

        private void InitializeComponent()
        {
            this.labelTip = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // labelTip
            // 
            this.labelTip.Location = new System.Drawing.Point(12, 12);
            this.labelTip.Name = "labelTip";
            this.labelTip.Size = new System.Drawing.Size(296, 20);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 40);
            this.progressBar1.Maximum = 100;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(296, 20);
            // 
            // CommunicationTip
            // 
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.ClientSize = new System.Drawing.Size(320, 72);
            this.ControlBox = false;
            this.Controls.Add(this.labelTip);
            this.Controls.Add(this.progressBar1);
            this.Name = "CommunicationTip";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SDD_AAPN";
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
